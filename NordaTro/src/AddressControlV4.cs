/*
 * Hosts a growing list of Address sub-controls stacked in a panel, with an add button below them,
 * and moves their contents in and out as one XML string under the "_addresses" key. SetData parses
 * that string and creates one Address per element, GetData writes the non-empty ones back, and
 * ValidateData reports errors through error-provider entries that share the key prefix each
 * Address gets when it is created. Layout depends on call order: ControlLoad measures the two
 * header labels and sets PanelY before LoadAddressControls stacks the addresses below them.
 * ReloadAll re-runs that stacking after every add, delete or load. Print renders the same fields
 * as a bordered table and stops all further output at the first clipped string.
 */
#region using

using System;
using System.Drawing;
using System.Xml;
using System.Collections;
using TELVEVEL.Common;
using NordaTro.CustomControls;
#endregion

namespace NordaTro
{
    public class AddressControlV4 : BaseControl
    {
        #region Private vars

        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Panel pnlAddresses;

        /// <summary>
        /// Graphics handed in by the caller and used only by ControlLoad to measure label text.
        /// Print draws on its own Graphics parameter, which hides this field.
        /// </summary>
        private Graphics g;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Address controls in display order. The last element is the one given focus after an add
        /// or a delete.
        /// </summary>
        private ArrayList arrAddr = new ArrayList();
        private Hashtable htFields = new Hashtable();
        /// <summary>
        /// Vertical offset at which the address panel starts. It stays 0 until ControlLoad sets it
        /// to the height of the title and header block.
        /// </summary>
        private int PanelY = 0;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblHeaderText;

        /// <summary>
        /// Passed to every new Address and read by Print to choose which fields are printed: the
        /// title block when false, the national number row when true.
        /// </summary>
        private bool shortFormat = false;

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because SetProperties writes to labels that it
        /// creates. The control-wide "Addresses" error entry is attached to lblTitle, so it is not
        /// tied to any single address.
        /// </summary>
        public AddressControlV4(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            this.g = g;

            this.SetProperties(htProperties);
            this.htFields = htFields;

            ErrorProviderControl epc = new ErrorProviderControl(this, lblTitle);
            epc.FieldName = "Addresses";
            this.errProviders.Add("Addresses", epc);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Keys that are missing leave the designer defaults in place. ShortFormat becomes true
        /// only for the exact text "1", so values such as "true" or "01" keep the long format.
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

            if (htProperties.ContainsKey("ShortFormat") && htProperties["ShortFormat"].ToString().Equals("1"))
            {
                shortFormat = true;
            }
        }

        /// <summary>
        /// Rebuilds the panel from arrAddr and recomputes ControlHeight. For example, with PanelY
        /// 80 and two addresses of height 200 and 150, the panel sits at y 80 with height 350.
        /// ControlHeight becomes 80 + 350 + 10 = 440, the button is placed at y 440, and
        /// ControlHeight ends at 440 + button height + 10.
        /// </summary>
        private void LoadAddressControls()
        {
            pnlAddresses.SuspendLayout();
            // The panel is cleared and refilled on each call, so an Address already removed from
            // arrAddr simply stops being shown. Layout is suspended so the controls are not
            // repositioned one at a time.
            pnlAddresses.Controls.Clear();

            int i = 1;
            int y = 0;

            foreach (Address a in this.arrAddr)
            {
                this.pnlAddresses.Controls.Add(a);
                this.pnlAddresses.Controls.SetChildIndex(a, 0);
                // Positions are set explicitly from the running total y, so the child-index change
                // above affects only z-order, not placement.
                a.Location = new Point(0, y);
                y = y + a.Height;
                i++;
            }

            this.pnlAddresses.Height = y;

            this.pnlAddresses.Location = new Point(20, PanelY);

            this.pnlAddresses.ResumeLayout();

            this.ControlHeight = PanelY + pnlAddresses.Height + 10;

            this.btnAdd.Location = new Point(20, ControlHeight);

            this.ControlHeight = this.ControlHeight + this.btnAdd.Height + 10;
        }

        /// <summary>
        /// Creates a blank address entry: every field and the title are null.
        /// </summary>
        private void AddAddressControl()
        {
            AddAddressControl(null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Parameter order differs from the Address property order: title comes last, and fax comes
        /// before email. Callers such as SetData must pass values in this exact order.
        /// </summary>
        private void AddAddressControl(string name, string number, string addr, string town, string pcode, string country, string cpoints, string cperson, string phone, string fax, string email, string url1, string url2, string title)
        {
            // The key is the 32-bit hash of a fresh GUID string, written as lowercase hex. A
            // negative hash prints in two's-complement form, so -1 becomes "ffffffff". The key
            // becomes both the control's Tag and the prefix of its error-provider keys.
            string key = System.Guid.NewGuid().ToString().GetHashCode().ToString("x");

            Address a = new Address(shortFormat);
            a.Tag = key;
            a.Title = title;
            a.OfficialName = name;
            a.NatNumber = number;
            a.PostalAddress = addr;
            a.Town = town;
            a.PostalCode = pcode;
            a.Country = country;
            a.ContactPoints = cpoints;
            a.ForTheAttentionOf = cperson;
            a.Telephone = phone;
            a.Fax = fax;
            a.Email = email;
            a.URL1 = url1;
            a.URL2 = url2;

            // The handler is detached again in Dispose. While attached, it keeps this control
            // referenced from each Address.
            a.OnDeleteEvent += new Address.DeleteEvent(addres_OnDeleteEvent);
            this.arrAddr.Add(a);

            // Registers an error entry for the whole address under key + "_ADDR". The shared
            // collection is then passed by ref with the same prefix. The delete handler removes
            // every key that starts with this prefix, so any entries added under it are removed
            // along with the address.
            ErrorProviderControl epc = new ErrorProviderControl(this, a);
            epc.FieldName = key + "_ADDR";
            this.errProviders.Add(key + "_ADDR", epc);
            a.GetErrorProviders(key + "_ADDR", ref this.errProviders);

            this.btnAdd.Enabled = true;
        }

        /// <summary>
        /// Writes one &lt;address&gt; element per non-empty Address, with the key attribute
        /// numbered from 1 in list order and counting only the addresses written. For three
        /// addresses where the second is empty, the keys are 1 and 2. Field values are inserted as
        /// they are, and the result has no root element; SetData adds one when reading.
        /// </summary>
        private string generateXML()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = 1;

            foreach (Address a in this.arrAddr)
            {
                if (!a.IsEmpty())
                {
                    sb.Append(String.Format("<address key=\"{0}\">", i));
                    sb.Append(String.Format("<title>{0}</title>", a.Title));
                    sb.Append(String.Format("<OfficialName>{0}</OfficialName>", a.OfficialName));
                    sb.Append(String.Format("<Number>{0}</Number>", a.NatNumber));
                    sb.Append(String.Format("<PostalAddress>{0}</PostalAddress>", a.PostalAddress));
                    sb.Append(String.Format("<Town>{0}</Town>", a.Town));
                    sb.Append(String.Format("<PostalCode>{0}</PostalCode>", a.PostalCode));
                    sb.Append(String.Format("<Country>{0}</Country>", a.Country));
                    sb.Append(String.Format("<ContactPoints>{0}</ContactPoints>", a.ContactPoints));
                    sb.Append(String.Format("<ForTheAttentionOf>{0}</ForTheAttentionOf>", a.ForTheAttentionOf));
                    sb.Append(String.Format("<Telephone>{0}</Telephone>", a.Telephone));
                    sb.Append(String.Format("<Email>{0}</Email>", a.Email));
                    sb.Append(String.Format("<Fax>{0}</Fax>", a.Fax));
                    sb.Append(String.Format("<URL1>{0}</URL1>", a.URL1));
                    sb.Append(String.Format("<URL2>{0}</URL2>", a.URL2));
                    // Email is written before Fax. SetData looks each child up by name, so element
                    // order does not matter on reload.
                    sb.Append(String.Format("</address>"));
                    i++;
                }
            }

            return sb.ToString();
        }

        #endregion

        #region public methods

        /// <summary>
        /// New addresses are appended to those already in arrAddr; the list is not cleared first. A
        /// missing "_addresses" key yields an empty root, so nothing is added, but ReloadAll still
        /// runs and relays out the control.
        /// </summary>
        public override void SetData(Hashtable htData)
        {
            string strXml = "";
            if (htData.ContainsKey("_addresses"))
            {
                strXml = Utils.EscapeXml(htData["_addresses"].ToString());
            }

            // The stored fragment has no single root, so it is wrapped in <root> before LoadXml.
            // Without the wrapper, two or more addresses would make the document invalid.
            strXml = String.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", strXml);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(strXml);

            foreach (XmlElement xmlNode in xmlDoc.SelectNodes("root/address"))
            {
                if (xmlNode != null)
                {
                    // Each address must contain all fourteen child elements. If one is missing,
                    // SelectSingleNode returns null and reading InnerText throws a
                    // NullReferenceException, which aborts the load partway through.
                    string title = xmlNode.SelectSingleNode("title").InnerText;

                    string name = xmlNode.SelectSingleNode("OfficialName").InnerText;
                    string number = xmlNode.SelectSingleNode("Number").InnerText;
                    string addr = xmlNode.SelectSingleNode("PostalAddress").InnerText;
                    string town = xmlNode.SelectSingleNode("Town").InnerText;
                    string pcode = xmlNode.SelectSingleNode("PostalCode").InnerText;
                    string country = xmlNode.SelectSingleNode("Country").InnerText;
                    string cpoints = xmlNode.SelectSingleNode("ContactPoints").InnerText;
                    string cperson = xmlNode.SelectSingleNode("ForTheAttentionOf").InnerText;
                    string phone = xmlNode.SelectSingleNode("Telephone").InnerText;
                    string email = xmlNode.SelectSingleNode("Email").InnerText;
                    string fax = xmlNode.SelectSingleNode("Fax").InnerText;
                    string url1 = xmlNode.SelectSingleNode("URL1").InnerText;
                    string url2 = xmlNode.SelectSingleNode("URL2").InnerText;

                    // Arguments follow the parameter order of AddAddressControl, so fax goes
                    // before email here even though they are read in the opposite order.
                    this.AddAddressControl(name, number, addr, town, pcode, country, cpoints, cperson, phone, fax, email, url1, url2, title);
                }
            }
            // Relays out the control once after all addresses are added, rather than after each
            // one.
            this.ReloadAll(new EventArgs());
        }

        /// <summary>
        /// Returns a fresh table with the single key "_addresses", the same key that SetData reads.
        /// </summary>
        public override Hashtable GetData()
        {
            return new Hashtable(){ { "_addresses", this.generateXML() } };
        }

        /// <summary>
        /// Runs in three passes. The first validates every registered error entry. The second adds
        /// a custom error to each non-empty address that fails IsCorrect. The third displays the
        /// errors. SetErrors has to come last so that the custom errors from the second pass are
        /// shown. Empty addresses are skipped by the correctness check. The result is false if any
        /// pass found a problem.
        /// </summary>
        public override bool ValidateData()
        {
            bool ret = true;

            foreach (ErrorProviderControl epc in this.errProviders.Values)
            {
                if (!epc.Validate())
                {
                    ret = false;
                }
            }

            foreach (Address a in this.arrAddr)
            {
                // Rebuilds the same key that AddAddressControl registered, so the cast lookup
                // below finds that address's entry.
                string key = a.Tag.ToString() + "_ADDR";
                if (!a.IsEmpty())
                {
                    if (!a.IsCorrect())
                    {
                        ((ErrorProviderControl)this.errProviders[key]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlAddrCorrectionEmpty"));
                        ret = false;
                    }
                }
            }

            foreach (ErrorProviderControl epc in this.errProviders.Values)
            {
                epc.SetErrors();
            }

            return ret;
        }

        #endregion

        #region Override Control methods
        /// <summary>
        /// Stacks the layout from the top. For example, a title measured at 18 px is placed at y
        /// 20, giving ControlHeight 48. A header measured at 36 px is placed at y 48, giving 94,
        /// and that value becomes PanelY. LoadAddressControls then recomputes ControlHeight from
        /// PanelY, and 10 is added at the end.
        /// </summary>
        public override void ControlLoad()
        {
            this.ControlHeight = 20;
            int LeftMargin = 700;

            Font fNewLabelFont = new Font(this.Font, FontStyle.Bold);
            // Measuring with a width limit of 700 wraps long titles, so the returned height covers
            // every wrapped line. The label is then sized to that height.
            SizeF fSize = g.MeasureString(this.lblTitle.Text, fNewLabelFont, LeftMargin);
            lblTitle.Font = fNewLabelFont;
            lblTitle.Size = new Size(LeftMargin, (int)fSize.Height);
            lblTitle.Location = new Point(20, this.ControlHeight);

            this.ControlHeight += 10 + lblTitle.Height;


            fSize = g.MeasureString(this.lblHeaderText.Text, this.Font, LeftMargin);
            lblHeaderText.Font = this.Font;
            lblHeaderText.Size = new Size(LeftMargin, (int)fSize.Height);
            lblHeaderText.Location = new Point(20, this.ControlHeight);

            this.ControlHeight += 10 + lblHeaderText.Height;

            this.pnlAddresses.Width = LeftMargin ;
            // PanelY must be set before LoadAddressControls, which places the panel at this
            // offset.
            this.PanelY = ControlHeight;
            LoadAddressControls();

            this.ControlHeight += 10;

            this.BaseDraw();
        }

        /// <summary>
        /// Prints into columns derived from the width. For example, with width 600 and Offset 10,
        /// lw is 580, the half column w is 290 and the quarter column w2 is 145. The town, postal
        /// code and country columns therefore start at 0, 290 and 435 past the left offset. Each
        /// printed string adds its height to PrintHeight and subtracts it from avHeight.
        /// </summary>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            int lw = width - 2 * Offset;
            int w = lw / 2;
            int w2 = lw / 4;

            // IsClipped and PrintHeight are reset on every call so that a previous page's state
            // does not carry over.
            IsClipped = false;
            PrintHeight = 0;

            int h = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), LabelFontBold, ref IsClipped);
            PrintHeight += h;
            avHeight -= h;

            if (!IsClipped)
            {
                // Horizontal rules are drawn across the full width at the current PrintHeight,
                // after each block is printed.
                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

                h = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), LabelFont, ref IsClipped);
                PrintHeight += h;
                avHeight -= h;

                if (!IsClipped)
                {
                    g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
                    foreach (Address a in this.arrAddr)
                    {
                        #region Proccess Address control
                        // Empty addresses are skipped entirely. A break anywhere below leaves the
                        // foreach loop, so one clipped string stops the printing of all remaining
                        // addresses.
                        if (!a.IsEmpty())
                        {
                            // The long format prints the title block. The short format prints the
                            // national number row instead, further down.
                            if (!this.shortFormat)
                            {
                                h = Printing.PrintString(g, a.lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), LabelFont, ref IsClipped);
                                PrintHeight += h;
                                avHeight -= h;
                                if (IsClipped)
                                {
                                    break;
                                }
                                // An empty value is replaced by a newline, so the field prints as
                                // a blank line rather than as an empty string.
                                string title = a.Title.Length > 0 ? a.Title : "\n";
                                int htitle = Printing.PrintString(g, title, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), TextFont, ref IsClipped);
                                PrintHeight += htitle;
                                avHeight -= htitle;
                                if (IsClipped)
                                {
                                    break;
                                }

                                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
                            }

                            h = Printing.PrintString(g, a.lblName.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), LabelFont, ref IsClipped);
                            PrintHeight += h;
                            avHeight -= h;
                            if (IsClipped)
                            {
                                break;
                            }
                            string offName = a.OfficialName.Length > 0 ? a.OfficialName : "\n";
                            int hofficialName = Printing.PrintString(g, offName, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), TextFont, ref IsClipped);
                            PrintHeight += hofficialName;
                            avHeight -= hofficialName;
                            if (IsClipped)
                            {
                                break;
                            }

                            g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

                            if (this.shortFormat)
                            {
                                h = Printing.PrintString(g, a.lblNatNumber.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), LabelFont, ref IsClipped);
                                PrintHeight += h;
                                avHeight -= h;
                                if (IsClipped)
                                {
                                    break;
                                }
                                string natNumber = a.NatNumber.Length > 0 ? a.NatNumber : "\n";
                                int hnatNumber = Printing.PrintString(g, natNumber, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), TextFont, ref IsClipped);
                                PrintHeight += hnatNumber;
                                avHeight -= hnatNumber;
                                if (IsClipped)
                                {
                                    break;
                                }

                                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
                            }
                            h = Printing.PrintString(g, a.lblAddress.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), LabelFont, ref IsClipped);
                            PrintHeight += h;
                            avHeight -= h;
                            if (IsClipped)
                            {
                                break;
                            }

                            string addr = a.PostalAddress.Length > 0 ? a.PostalAddress : "\n";
                            int haddr = Printing.PrintString(g, addr, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), TextFont, ref IsClipped);
                            PrintHeight += haddr;
                            avHeight -= haddr;
                            if (IsClipped)
                            {
                                break;
                            }

                            g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

                            // rowTop is the top of the town/postal code/country row. The vertical
                            // dividers drawn after the row run from here down to its bottom.
                            int rowTop = PrintHeight;
                            h = Printing.PrintString(g, a.lblCity.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, w, avHeight), LabelFont, ref IsClipped);
                            int h1 = Printing.PrintString(g, a.lblPostalCode.Text, new Rectangle(p.X + Offset + w, p.Y + Offset + PrintHeight, w2, avHeight), LabelFont, ref IsClipped);
                            int h2 = Printing.PrintString(g, a.lblCountry.Text, new Rectangle(p.X + Offset + w + w2, p.Y + Offset + PrintHeight, w2, avHeight), LabelFont, ref IsClipped);
                            PrintHeight += h;
                            avHeight -= h;

                            if (IsClipped)
                            {
                                break;
                            }

                            // The value row is as tall as its tallest cell. For example, heights
                            // of 15, 30 and 15 advance PrintHeight by 30.
                            int maxHeight = 0;

                            string city = a.Town.Length > 0 ? a.Town : "\n";
                            int h1v = Printing.PrintString(g, city, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, w, avHeight), TextFont, ref IsClipped);

                            string pcode = a.PostalCode.Length > 0 ? a.PostalCode : "\n";
                            int h2v = Printing.PrintString(g, pcode, new Rectangle(p.X + Offset + w, p.Y + Offset + PrintHeight, w2, avHeight), TextFont, ref IsClipped);

                            maxHeight = Math.Max(h1v, h2v);

                            string country = a.Country.Length > 0 ? a.Country : "\n";
                            int h3v = Printing.PrintString(g, country, new Rectangle(p.X + Offset + w + w2, p.Y + Offset + PrintHeight, w2, avHeight), TextFont, ref IsClipped);

                            maxHeight = Math.Max(maxHeight, h3v);

                            PrintHeight += maxHeight;
                            avHeight -= maxHeight;
                            if (IsClipped)
                            {
                                break;
                            }

                            g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
                            // The two vertical dividers sit at the column boundaries and span the
                            // label and value rows, from rowTop down to the current bottom.
                            g.DrawLine(new Pen(BorderColor, 1), p.X + w, p.Y + Offset + rowTop, p.X + w, p.Y + Offset + PrintHeight);
                            g.DrawLine(new Pen(BorderColor, 1), p.X + w + w2, p.Y + Offset + rowTop, p.X + w + w2, p.Y + Offset + PrintHeight);

                            if (!shortFormat)
                            {
                                // yyy1 marks the top of the contact-point and phone row for its
                                // divider. Here the phone label's height l2 advances PrintHeight,
                                // not the contact-point label's height h.
                                int yyy1 = PrintHeight;
                                h = Printing.PrintString(g, a.lblContactPoint.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, w, avHeight), LabelFont, ref IsClipped);
                                int l2 = Printing.PrintString(g, a.lblPhone.Text, new Rectangle(p.X + Offset + w, p.Y + Offset + PrintHeight, w, avHeight), LabelFont, ref IsClipped);
                                PrintHeight += l2;
                                avHeight -= l2;
                                if (IsClipped)
                                {
                                    break;
                                }
                                int maxHeight1 = 0;
                                int h1v1 = 0;
                                int h2v1 = 0;
                                string cpoints = a.ContactPoints.Length > 0 ? a.ContactPoints : "\n";
                                h1v1 = Printing.PrintString(g, cpoints, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, w, avHeight), TextFont, ref IsClipped);

                                string phone = a.Telephone.Length > 0 ? a.Telephone : "\n";
                                h2v1 = Printing.PrintString(g, phone, new Rectangle(p.X + Offset + w, p.Y + Offset + PrintHeight, w, avHeight), TextFont, ref IsClipped);

                                maxHeight1 = Math.Max(h1v1, h2v1);

                                PrintHeight += maxHeight1;
                                avHeight -= maxHeight1;
                                if (IsClipped)
                                {
                                    break;
                                }

                                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
                                g.DrawLine(new Pen(BorderColor, 1), p.X + w, p.Y + Offset + yyy1, p.X + w, p.Y + Offset + PrintHeight);

                                int hh = Printing.PrintString(g, a.lblContactPerson.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), LabelFont, ref IsClipped);
                                PrintHeight += hh;
                                avHeight -= hh;
                                if (IsClipped)
                                {
                                    break;
                                }
                                string cperson = a.ForTheAttentionOf.Length > 0 ? a.ForTheAttentionOf : "\n";
                                int hcperson = Printing.PrintString(g, cperson, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), TextFont, ref IsClipped);
                                PrintHeight += hcperson;
                                avHeight -= hcperson;
                                if (IsClipped)
                                {
                                    break;
                                }

                                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

                                // yyy2 marks the top of the email and fax row. The email label's
                                // height he advances PrintHeight.
                                int yyy2 = PrintHeight;
                                int he = Printing.PrintString(g, a.lblEmail.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, w, avHeight), LabelFont, ref IsClipped);
                                int hf = Printing.PrintString(g, a.lblFax.Text, new Rectangle(p.X + Offset + w, p.Y + Offset + PrintHeight, w, avHeight), LabelFont, ref IsClipped);
                                PrintHeight += he;
                                avHeight -= he;
                                if (IsClipped)
                                {
                                    break;
                                }
                                int maxHeight2 = 0;
                                int he1 = 0;
                                int hf1 = 0;
                                string email = a.Email.Length > 0 ? a.Email : "\n";
                                he1 = Printing.PrintString(g, email, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, w, avHeight), TextFont, ref IsClipped);

                                string fax = a.Fax.Length > 0 ? a.Fax : "\n";
                                hf1 = Printing.PrintString(g, fax, new Rectangle(p.X + Offset + w, p.Y + Offset + PrintHeight, w, avHeight), TextFont, ref IsClipped);

                                maxHeight2 = Math.Max(he1, hf1);

                                PrintHeight += maxHeight2;
                                avHeight -= maxHeight2;
                                if (IsClipped)
                                {
                                    break;
                                }

                                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
                                g.DrawLine(new Pen(BorderColor, 1), p.X + w, p.Y + Offset + yyy2, p.X + w, p.Y + Offset + PrintHeight);

                                // Prints a full-width label, then two label and value pairs for
                                // URL1 and URL2, each checked for clipping on its own.
                                int multi = Printing.PrintString(g, a.lblMulURL.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), LabelFont, ref IsClipped);
                                PrintHeight += multi;
                                avHeight -= multi;
                                if (IsClipped)
                                {
                                    break;
                                }

                                int canURL = Printing.PrintString(g, a.lblCaURL.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), LabelFont, ref IsClipped);
                                PrintHeight += canURL;
                                avHeight -= canURL;
                                if (IsClipped)
                                {
                                    break;
                                }
                                string url1 = a.URL1.Length > 0 ? a.URL1 : "\n";
                                int hurl1 = Printing.PrintString(g, url1, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), TextFont, ref IsClipped);
                                PrintHeight += hurl1;
                                avHeight -= hurl1;
                                if (IsClipped)
                                {
                                    break;
                                }

                                int buyURL = Printing.PrintString(g, a.lblBuyerURL.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), LabelFont, ref IsClipped);
                                PrintHeight += buyURL;
                                avHeight -= buyURL;
                                if (IsClipped)
                                {
                                    break;
                                }
                                string url2 = a.URL2.Length > 0 ? a.URL2 : "\n";
                                int hurl2 = Printing.PrintString(g, url2, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, lw, avHeight), TextFont, ref IsClipped);

                                PrintHeight += hurl2;
                                avHeight -= hurl2;
                                if (IsClipped)
                                {
                                    break;
                                }

                                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
                            }
                        }
                        #endregion
                    }
                }
            }

            // Offset is added as bottom padding only when something was printed. For example, with
            // PrintHeight 300, Offset 10 and topOffset 50, the frame starts at p.Y + 50 and is 260
            // tall.
            PrintHeight += (PrintHeight > 0 ? Offset : 0);
            Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
        }

        #endregion

        #region Dispose's Members

        /// <summary>
        /// The event handlers are detached whether or not disposing is true. A new delegate removes
        /// the earlier one because delegate equality compares the target and the method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            this.btnAdd.Click -= new EventHandler(btnAdd_Click);
            foreach (Address a in this.arrAddr)
            {
                a.OnDeleteEvent -= new Address.DeleteEvent(addres_OnDeleteEvent);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Control's methods
        /// <summary>
        /// The positions and sizes set here are placeholders. ControlLoad and LoadAddressControls
        /// overwrite the positions of the labels, the panel and the button.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddressControlV4));
            this.btnAdd = new System.Windows.Forms.Button();
            this.pnlAddresses = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAdd.Location = new System.Drawing.Point(24, 312);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.TabIndex = 12;
            this.btnAdd.Text = "Добави";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // pnlAddresses
            // 
            this.pnlAddresses.Location = new System.Drawing.Point(16, 240);
            this.pnlAddresses.Name = "pnlAddresses";
            this.pnlAddresses.Size = new System.Drawing.Size(690, 40);
            this.pnlAddresses.TabIndex = 13;
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(16, 192);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 14;
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(224, 200);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Size = new System.Drawing.Size(504, 23);
            this.lblHeaderText.TabIndex = 15;
            // 
            // AddressControlV4
            // 
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlAddresses);
            this.Controls.Add(this.btnAdd);
            this.Name = "AddressControlV4";
            this.Size = new System.Drawing.Size(850, 360);
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.Controls.SetChildIndex(this.pnlAddresses, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.ResumeLayout(false);

        }
        #endregion

        #region Addition Methods
        /// <summary>
        /// Evented methods
        /// </summary>
        private void ReloadAll(EventArgs e)
        {
            // Every add, delete or load passes through here so that the panel and the button are
            // restacked. When the control is not DataOnly, its Parent must be a Panel: a parent of
            // another type throws InvalidCastException, and a missing parent throws
            // NullReferenceException. The parent takes ControlHeight before the extra 10 is added.
            this.LoadAddressControls();

            if (!this.DataOnly)
            {
                ((System.Windows.Forms.Panel)this.Parent).Height = this.ControlHeight;
                this.ControlHeight += 10;
                this.BaseDraw();
                this.ControlResize(e);
            }
        }

        /// <summary>
        /// The new blank address is last in arrAddr, so after the relayout it receives focus.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            this.AddAddressControl();
            ReloadAll(e);
            ((Address)(this.arrAddr[arrAddr.Count - 1])).SetInitialFocus();
        }

        /// <summary>
        /// If the source is not in arrAddr, IndexOf returns -1 and RemoveAt throws. Matching error
        /// keys are collected first and removed afterwards, because removing them from the
        /// Hashtable while enumerating its keys would throw InvalidOperationException.
        /// </summary>
        private void addres_OnDeleteEvent(object source, EventArgs e)
        {
            Address a = (Address)source;
            int i = this.arrAddr.IndexOf(a);
            this.arrAddr.RemoveAt(i);
            this.btnAdd.Enabled = true;
            ArrayList arrRemKeys = new ArrayList();
            foreach (string k in this.errProviders.Keys)
            {
                if (k.StartsWith(a.Tag.ToString() + "_ADDR"))
                {
                    arrRemKeys.Add(k);
                }
            }
            foreach (string k in arrRemKeys)
            {
                this.errProviders.Remove(k);
            }

            // The removed control disappears because LoadAddressControls clears the panel and
            // re-adds only the controls still in arrAddr.
            ReloadAll(e);

            // Focus moves to the last remaining address, if there is one. With an empty list,
            // nothing receives focus.
            if (arrAddr.Count > 0)
            {
                ((Address)(this.arrAddr[arrAddr.Count - 1])).SetInitialFocus();
            }
        }
        #endregion

    }
}
