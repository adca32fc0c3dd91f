/*
 * Hosts a variable list of AddressV5 sub-controls in a panel, loads and saves them as an XML
 * fragment under the "_addresses" key, and validates and prints them. The constructor reads a
 * property table into flags: address type, optional, publish question, multiple, legend, phone
 * validation and SME text. Each new address inherits these flags. ControlLoad lays out the labels
 * with the shared Graphics and fixes PanelY, and LoadAddressControls re-stacks the addresses below
 * it whenever the list changes. Each address gets a random key in its Tag, and its error providers
 * are registered under that key plus "_ADDR" so they can be dropped together. SetData rebuilds the
 * whole list, while GetData writes back only non-empty addresses, numbered from 1.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TELVEVEL.Common;

using NordaTro.CustomControls;

namespace NordaTro
{
	public class AddressControlV5 : BaseControl
	{
		#region Components

		private System.Windows.Forms.Label lblHeaderText;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel pnlAddresses;
		private System.Windows.Forms.Button btnAdd;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Graphics from the constructor, used only to measure label text in ControlLoad; Print
        /// works with its own Graphics parameter.
        /// </summary>
        private Graphics g;
        #endregion
		#region Variables

		/// <summary>
		/// Ordered list of AddressV5 entries. Its order sets the on-screen stacking, the print
		/// order and the key numbering in GetData, and Autofill always writes into element 0.
		/// </summary>
		private ArrayList arrAddr = new ArrayList();
        private Hashtable htFields = new Hashtable();

		/// <summary>
		/// Stays ContractingAuthority unless the "Type" property is "1" (Contractor) or "2"
		/// (Contractor21).
		/// </summary>
		private AddressV5.AType addrType = AddressV5.AType.ContractingAuthority;

		/// <summary>
		/// Top of the address panel, fixed by ControlLoad below the title, header and optional
		/// publish control; LoadAddressControls measures ControlHeight from it.
		/// </summary>
		private int PanelY = 0;
		/// <summary>
		/// Defaults that SetProperties changes only on one exact string value each, so any other
		/// value keeps these settings.
		/// </summary>
		private bool isRequired = true, hasPublish = false, hasLegend = true;
        /// <summary>
        /// When multiple is true the Add button is shown and each address may delete itself
        /// (CanDelete); when false the control keeps exactly one address.
        /// </summary>
        private bool multiple = true, phoneValidateTED = true;
        /// <summary>
        /// Stays null unless an "SMEText" property is given; it is copied to every address created
        /// afterwards.
        /// </summary>
        private string smeAddText = null;

        /// <summary>
        /// Created only when hasPublish is set, so every use of pbl sits behind a hasPublish check.
        /// </summary>
        private Publish pbl;
		#endregion

		#region Constructor, dispose, set properties

		/// <summary>
		/// SetProperties must run before the publish block and the Add button setup, because both
		/// read the flags it sets.
		/// </summary>
		public AddressControlV5(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
            // Creates the labels and the button that SetProperties and the code below write to.
            InitializeComponent();

            this.g = g;
            SetProperties(htProperties);
            this.htFields = htFields;

            if (hasPublish)
            {
                pbl = new Publish();
                this.Controls.Add(pbl);
                // Child index 0 moves the publish control to the front of the z-order.
                this.Controls.SetChildIndex(pbl, 0);
                ErrorProviderControl errProviderPublish = new ErrorProviderControl(this, null, pbl);
                errProviders.Add("Publish", errProviderPublish);
            }

            // The "Addresses" provider hangs on the title label; ValidateData reports the
            // empty-list error through it.
            ErrorProviderControl errProviderAddresses = new ErrorProviderControl(this, lblTitle);
            errProviderAddresses.FieldName = "Адреси";
            errProviders.Add("Addresses", errProviderAddresses);

            btnAdd.Visible = multiple;
            // A required or single-address control starts with one blank address, so there is
            // always an entry to fill in.
            if (isRequired || !multiple) AddAddressControl(null);
        }

        /// <summary>
        /// Copies the known keys into the first address, creating one if the list is empty. Keys
        /// that are missing or null leave their field unchanged, and several names differ from the
        /// address properties, such as "Town" to City and "ForTheAttentionOf" to ContactPerson.
        /// </summary>
        public void Autofill(Hashtable htData)
        {
            if (htData == null || htData.Count == 0) return;

            if (arrAddr.Count == 0) AddAddressControl(null);

            AddressV5 addr = arrAddr[0] as AddressV5;
            if (htData.ContainsKey("OfficialName") && htData["OfficialName"] != null) addr.OfficialName = htData["OfficialName"].ToString();
            if (htData.ContainsKey("Number") && htData["Number"] != null) addr.NatNumber = htData["Number"].ToString();
            if (htData.ContainsKey("PostalAddress") && htData["PostalAddress"] != null) addr.PostalAddress = htData["PostalAddress"].ToString();
            if (htData.ContainsKey("Town") && htData["Town"] != null) addr.City = htData["Town"].ToString();
            if (htData.ContainsKey("PostalCode") && htData["PostalCode"] != null) addr.PostalCode = htData["PostalCode"].ToString();
            if (htData.ContainsKey("Country") && htData["Country"] != null) addr.CountryName = htData["Country"].ToString();
            if (htData.ContainsKey("NUTS") && htData["NUTS"] != null) addr.NUTS = htData["NUTS"].ToString();
            if (htData.ContainsKey("ForTheAttentionOf") && htData["ForTheAttentionOf"] != null) addr.ContactPerson = htData["ForTheAttentionOf"].ToString();
            if (htData.ContainsKey("Telephone") && htData["Telephone"] != null) addr.Telephone = htData["Telephone"].ToString();
            if (htData.ContainsKey("Email") && htData["Email"] != null) addr.Email = htData["Email"].ToString();
            if (htData.ContainsKey("Fax") && htData["Fax"] != null) addr.Fax = htData["Fax"].ToString();
            if (htData.ContainsKey("URL1") && htData["URL1"] != null) addr.URL1 = htData["URL1"].ToString();
            if (htData.ContainsKey("URL2") && htData["URL2"] != null) addr.URL2 = htData["URL2"].ToString();
        }

		/// <summary>
		/// Counts every entry, blank ones included, unlike GetData and Print, which skip empty
		/// addresses.
		/// </summary>
		public int AddressesCount
		{
			get { return arrAddr.Count; }
		}

		/// <summary>
		/// Title and HeaderText go straight into the labels. The other properties are compared as
		/// strings against "1" or "0", so a value such as "true" has no effect.
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if (htProperties.ContainsKey("HeaderText"))
			{
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			}

			if (htProperties.ContainsKey("Type"))
			{
				if (htProperties["Type"].ToString() == "1") this.addrType = AddressV5.AType.Contractor;
                if (htProperties["Type"].ToString() == "2") this.addrType = AddressV5.AType.Contractor21;
			}

			if (htProperties.ContainsKey("Optional") && htProperties["Optional"].ToString() == "1")
			{
				this.isRequired = false;
			}

			if (htProperties.ContainsKey("HasPublish") && htProperties["HasPublish"].ToString() == "1")
			{
				this.hasPublish = true;
			}

			if (htProperties.ContainsKey("Multiple") && htProperties["Multiple"].ToString() == "0")
			{
				this.multiple = false;
			}

            if (htProperties.ContainsKey("HasLegend") && htProperties["HasLegend"].ToString() == "0")
            {
                this.hasLegend = false;
            }

            if (htProperties.ContainsKey("PhoneValidateTED") && htProperties["PhoneValidateTED"].ToString() == "0")
            {
                phoneValidateTED = false;
            }

            if (htProperties.ContainsKey("SMEText"))
            {
                smeAddText = htProperties["SMEText"].ToString();
            }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}

            // A handler built with new compares equal by target and method, so these -= calls
            // detach the handlers added in the designer code and in AddAddressControl.
            btnAdd.Click -= new EventHandler(btnAdd_Click);

            foreach (AddressV5 addr in arrAddr)
            {
                addr.OnDeleteEvent -= new AddressV5.DeleteEvent(addres_OnDeleteEvent);
            }

            // The child list is copied before Clear so each address can still be disposed after it
            // leaves the panel. Only the addresses are taken: after validation the panel also holds
            // the icons of their error providers.
            List<AddressV5> list = pnlAddresses.Controls.OfType<AddressV5>().ToList();
            pnlAddresses.Controls.Clear();
            foreach (AddressV5 item in list)
            {
                item.Dispose();
            }
            list.Clear();
            
            base.Dispose(disposing);
		}
		#endregion

		#region Get/Set Data, Validate

		/// <summary>
		/// Replaces all current addresses with those in the stored XML. A missing "_addresses" key
		/// gives an empty root, which clears the list; in single mode one blank address is then
		/// added.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
            string xmlData = "";

            if (htData.ContainsKey("_addresses"))
            {
                xmlData = Utils.EscapeXml(htData["_addresses"].ToString());
            }

            // Wrapping the fragment in one root element lets several address elements and the
            // publish element parse as a single document.
            xmlData = string.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", xmlData);

            XmlDocument doc = new XmlDocument();
            // LoadXml throws on malformed XML before any address has been removed.
            doc.LoadXml(xmlData);

            XmlNode node;

            if (this.hasPublish)
            {
                node = doc.SelectSingleNode("root/publish/@value");
                if (node != null)
                {
                    // Any value other than "1" or "0" leaves the publish answer as it was.
                    if (node.InnerText == "1") pbl.Value = YesNo.Yes;
                    if (node.InnerText == "0") pbl.Value = YesNo.No;
                }
            }

            XmlNodeList nodeList = doc.SelectNodes("root/address");
            // Every entry goes through RemoveAddressControl, so the error-provider keys of all of
            // them are dropped. Clear then leaves the list empty.
            while (arrAddr.Count > 0)
            {
                AddressV5 addr = (AddressV5)arrAddr[0];
                RemoveAddressControl(addr);
            }

            arrAddr.Clear();
            foreach (XmlNode nd in nodeList)
            {
                node = nd as XmlNode;
                if (node != null) AddAddressControl(node);
            }

            // Keeps the single-address rule when the XML held no address.
            if (!multiple && arrAddr.Count == 0) AddAddressControl(null);

            // Re-stacks the new entries in the panel and resizes the parent.
            ReloadAll(new EventArgs());
		}

		/// <summary>
		/// Builds the same fragment that SetData reads. An unanswered publish question writes no
		/// publish element.
		/// </summary>
		public override Hashtable GetData()
		{
            StringBuilder xmlData = new StringBuilder();

            if (this.hasPublish)
            {
                if (pbl.Value == YesNo.Yes) xmlData.Append("<publish value=\"1\" />");
                if (pbl.Value == YesNo.No) xmlData.Append("<publish value=\"0\" />");
            }

            // Keys count only the non-empty addresses. With three addresses where the second is
            // blank, the first and third are written with keys 1 and 2.
            int i = 1;
            foreach (AddressV5 addr in arrAddr)
            {
                if(!addr.IsEmpty())
                {
                    xmlData.Append(string.Format("<address key=\"{0}\">{1}</address>", i, addr.GetXmlData()));
                    i++;
                }
            }

			return new Hashtable() { { "_addresses", xmlData.ToString() } };
		}

		/// <summary>
		/// Checks every condition without stopping at the first failure, so all errors are shown at
		/// once.
		/// </summary>
		public override bool ValidateData()
		{
            bool isValid = true;

            // Runs each registered provider's own check, including those the addresses added
            // through GetErrorProviders.
            foreach (ErrorProviderControl err in errProviders.Values)
            {
                if (!err.Validate())
                {
                    isValid = false;
                }
            }

            if (isRequired && arrAddr.Count == 0)
            {
                ((ErrorProviderControl)errProviders["Addresses"]).AddCustomError(Resources.ResMan.GetString("errCtrlAddrV5Empty"));
                isValid = false;
            }

            if (hasPublish)
            {
                // The publish answer is required only once at least one address exists.
                if (pbl.Value == YesNo.NotSelected && arrAddr.Count > 0)
                {
                    ((ErrorProviderControl)errProviders["Publish"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errPublish"));
                    isValid = false;
                }
            }

            string errKey;
			string nKey;
            foreach (AddressV5 addr in arrAddr)
            {
                // Matches the key under which AddAddressControl registered this address's
                // provider.
                errKey = addr.Tag.ToString() + "_ADDR";

                if (!addr.IsCorrect())
                {
                    ((ErrorProviderControl)errProviders[errKey]).AddCustomError(Resources.ResMan.GetString("errCtrlAddrV5Required"));
                    isValid = false;
                }
                else
                {
                    // Country GR is compared as EL, so an address in GR expects NUTS codes that
                    // start with EL.
                    nKey = !addr.CountryCode.Equals("GR") ? addr.CountryCode : "EL";

                    if (addr.NUTS.Length > 0)
                    {
                        // Codes starting with "00" pass for any country. For country BG, "BG411"
                        // passes, while "RO111" adds the NUTS-country error.
                        if (!addr.NUTS.StartsWith("00") && !addr.NUTS.StartsWith(nKey))
                        {
                            ((ErrorProviderControl)errProviders[errKey]).AddCustomError(Resources.ResMan.GetString("errCtrlAddrV5NUTSCountry"));
                            isValid = false;
                        }
                    }
                }
            }

            // SetErrors runs only after every check, so it also covers the custom errors added
            // above.
            foreach (ErrorProviderControl err in errProviders.Values)
            {
                err.SetErrors();
            }
            return isValid;
        }
		#endregion

        #region Control Load, draw

        /// <summary>
        /// Lays elements out top-down from Y=20, each followed by a 10-pixel gap. For example, a
        /// 16-high title and a 32-high header put the header at 46 and the publish control at 88,
        /// which gives PanelY = 88 + 33 = 121.
        /// </summary>
        public override void ControlLoad()
        {
            ControlHeight = 20;

            int controlWidth = 700;

            Font headerFont = new Font(this.Font, FontStyle.Bold);
            SizeF size = g.MeasureString(lblTitle.Text, headerFont, controlWidth);

            lblTitle.Font = headerFont;
            lblTitle.Size = new Size(controlWidth, (int)size.Height);
            lblTitle.Location = new Point(20, ControlHeight);
            ControlHeight += 10 + lblTitle.Height;

            SizeF size1 = g.MeasureString(lblHeaderText.Text, Font, controlWidth);
            lblHeaderText.Font = Font;
            lblHeaderText.Size = new Size(controlWidth, (int)size1.Height);
            lblHeaderText.Location = new Point(20, ControlHeight);
            ControlHeight += 10 + lblHeaderText.Height;

            if (hasPublish)
            {
                pbl.Location = new Point(20, ControlHeight);
                ControlHeight += 10 + 23;
            }

            pnlAddresses.Width = controlWidth;
            PanelY = ControlHeight;
            // LoadAddressControls resets ControlHeight from PanelY and adds the Add button; the 10
            // after it is the bottom margin.
            LoadAddressControls();
            ControlHeight += 10;

            BaseDraw();
        }

        /// <summary>
        /// Prints the title, a rule line, the header, the optional publish answer, another rule
        /// line and then each address. Every nested IsClipped check stops output once a part no
        /// longer fits avHeight.
        /// </summary>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            int pWidth = width - 2 * Offset;
            int checkWidth = pWidth/5;

            IsClipped = false;
            PrintHeight = 0;
            int pHeight;

            pHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, pWidth, avHeight), LabelFontBold, ref IsClipped);
            PrintHeight += pHeight;
            avHeight -= pHeight;
            if (!IsClipped)
            {
                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
                pHeight = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, pWidth, avHeight), LabelFont, ref IsClipped);
                PrintHeight += pHeight;
                avHeight -= pHeight;
                if (!IsClipped)
                {
                    if (hasPublish)
                    {
                        Size s = Printing.PrintYesNoPublish(g, new Point(p.X + Offset, p.Y + Offset + PrintHeight), pbl.Value, avHeight, ref IsClipped);
                        PrintHeight += s.Height;
                        avHeight -= s.Height;
                    }
                    if(!IsClipped)
                    {
                        g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
                        foreach (AddressV5 addr in arrAddr)
                        {
                            // Blank addresses are left off the page, matching GetData.
                            if (addr.IsEmpty()) continue;

                            // Each address advances PrintHeight and avHeight by reference; a false
                            // return ends the loop.
                            if (!addr.Print(g, p, width, ref avHeight, ref PrintHeight, ref IsClipped))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            // Bottom padding is added only when something was printed.
            PrintHeight += PrintHeight > 0 ? Offset : 0;
            Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
        }

        /// <summary>
        /// In data-only mode only the list is re-stacked. Otherwise the parent is resized and the
        /// control redrawn. LoadAddressControls recomputes ControlHeight from PanelY, so the extra
        /// 10 added here does not pile up across calls.
        /// </summary>
        private void ReloadAll(EventArgs e)
        {
            LoadAddressControls();

            if (!DataOnly)
            {
                this.Parent.Height = ControlHeight;
                ControlHeight += 10;

                BaseDraw();
                ControlResize(e);
            }
        }


        #endregion

		#region Address controls

		/// <summary>
		/// Empties the panel and re-adds the addresses in list order, each directly below the
		/// previous one. With heights 200 and 250 they land at Y 0 and 200, the panel is 450 high,
		/// and ControlHeight becomes PanelY + 460, with the Add button placed there.
		/// </summary>
		private void LoadAddressControls()
		{
			pnlAddresses.SuspendLayout();

			pnlAddresses.Controls.Clear();

            int i = 1, Yposition = 0;
            foreach (AddressV5 ad in arrAddr)
            {
                pnlAddresses.Controls.Add(ad);
                pnlAddresses.Controls.SetChildIndex(ad, 0);
                ad.Location = new Point(0, Yposition);
                Yposition += ad.Height;
                i++;
            }
            pnlAddresses.Height = Yposition;

			pnlAddresses.Location = new Point(20, PanelY);
			pnlAddresses.ResumeLayout();

			ControlHeight = PanelY + pnlAddresses.Height + 10;
			if (btnAdd.Visible)
			{
				btnAdd.Location = new Point(20, ControlHeight);
				ControlHeight += btnAdd.Height + 10;
			}
		}

		/// <summary>
		/// The key is the hash of a new GUID string in hex, at most 8 digits, and is stored in the
		/// Tag. FillXmlData runs only when an XML node is given, so null yields a blank address.
		/// </summary>
		private string AddAddressControl(XmlNode n)
		{
            string elementKey = Guid.NewGuid().ToString().GetHashCode().ToString("x");

			AddressV5 addr = new AddressV5(addrType);
			addr.Tag = elementKey;
            if (n != null)
            {
                addr.FillXmlData(n);
            }
            addr.SMEAdditionalText = smeAddText;
            addr.HasLegend = hasLegend;
            addr.PhoneValidateTED = phoneValidateTED;
            addr.CanDelete = multiple;
			addr.OnDeleteEvent += new AddressV5.DeleteEvent(addres_OnDeleteEvent);
			arrAddr.Add(addr);

			string errElementKey;
			ErrorProviderControl errProviderAddress;

			// Registers the address's own provider under key + "_ADDR" and passes that prefix to
			// the address for its field providers; RemoveAddressControl later drops every key
			// starting with it.
			errElementKey = elementKey + "_ADDR";
			errProviderAddress = new ErrorProviderControl(this, addr);
			errProviderAddress.FieldName = errElementKey;
			errProviders.Add(errElementKey, errProviderAddress);
			addr.GetErrorProviders(errElementKey, ref errProviders);

			btnAdd.Enabled = true;

            return elementKey;
		}

		/// <summary>
		/// Removes the entry from the list and its providers from the table, but not from the
		/// panel; the following ReloadAll or LoadAddressControls takes it off the screen.
		/// </summary>
		private void RemoveAddressControl(AddressV5 addr)
		{
			int i = arrAddr.IndexOf(addr);
			arrAddr.RemoveAt(i);

			btnAdd.Enabled = true;

			// Keys are collected first, because removing from a Hashtable while enumerating its
			// Keys throws InvalidOperationException.
			ArrayList keysToRemove = new ArrayList();
			string k;
			foreach (object key in errProviders.Keys)
			{
				k = (string)key;
				if (k.StartsWith(addr.Tag.ToString() + "_ADDR"))
				{
					keysToRemove.Add(k);
				}
			}

			foreach (object key in keysToRemove)
			{
				k = (string)key;
				errProviders.Remove(k);
			}
		}

        /// <summary>
        /// After a delete the list is re-stacked and focus moves to the last remaining address, if
        /// one is left.
        /// </summary>
        private void addres_OnDeleteEvent(object source, EventArgs e)
        {
            AddressV5 addr = (AddressV5)source;
            RemoveAddressControl(addr);

            ReloadAll(e);

            if (arrAddr.Count > 0)
            {
                ((AddressV5)arrAddr[arrAddr.Count - 1]).SetInitialFocus();
            }
        }
		#endregion

        /// <summary>
        /// Appends a blank address, re-stacks the list and focuses the new entry, which is always
        /// the last one.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddAddressControl(null);

            ReloadAll(e);

            ((AddressV5)arrAddr[arrAddr.Count - 1]).SetInitialFocus();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddressControlV5));
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlAddresses = new System.Windows.Forms.Panel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Location = new System.Drawing.Point(10, 12);
            this.pnlControlPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlControlPanel.Size = new System.Drawing.Size(850, 185);
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(215, 216);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Size = new System.Drawing.Size(504, 23);
            this.lblHeaderText.TabIndex = 19;
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(7, 208);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(100, 23);
            this.lblTitle.TabIndex = 18;
            // 
            // pnlAddresses
            // 
            this.pnlAddresses.Location = new System.Drawing.Point(7, 256);
            this.pnlAddresses.Name = "pnlAddresses";
            this.pnlAddresses.Size = new System.Drawing.Size(690, 40);
            this.pnlAddresses.TabIndex = 17;
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAdd.Location = new System.Drawing.Point(15, 328);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 16;
            this.btnAdd.Text = "Добави";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // AddressControlV5
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlAddresses);
            this.Controls.Add(this.btnAdd);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "AddressControlV5";
            this.Size = new System.Drawing.Size(879, 388);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.Controls.SetChildIndex(this.pnlAddresses, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
