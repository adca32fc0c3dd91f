/*
 * A WinForms form section for communication settings: document access, where extra information can
 * be obtained, where tenders are sent, and an optional e-communication URL. The constructor reads
 * configuration flags, builds three option lists bound to nomenclature tables, and registers an
 * error provider for each section in the shared errProviders table. SetData parses the stored XML
 * fragment into the lists, address editors and URL box, and GetData serializes them back. Every
 * change to the address lists ends in ReloadAll, which re-runs the vertical layout and resizes the
 * parent. Print draws the same sections in the same order as the screen layout.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TELVEVEL.Common;
using NordaTro.CustomControls;

namespace NordaTro {

    /// <summary>
    /// Sections can be hidden through the "Has..." properties; hidden sections are still created
    /// but skipped by layout, validation, serialization and printing.
    /// </summary>
    public class CommunicationControl : BaseControl {

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.CheckBox chkECommunication;
        private System.Windows.Forms.Panel pnlAddresses;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Panel pnlEComm;
        private System.Windows.Forms.TextBox txtECommURL;
        private System.Windows.Forms.Panel pnlInfoAddresses;
        private System.Windows.Forms.Button btnAddInfoAddress;
        private System.Windows.Forms.Label lblLine;
        private System.Windows.Forms.Label lblLine2;
        private System.Windows.Forms.Label lblLine3;
        private RadioButtonList rblDocsAccess;
        private RadioButtonList rblAddInfo;
        /// <summary>
        /// Despite the rbl prefix this is a MixedBoxList, whose FieldValue keys are option codes:
        /// "0" carries a URL text, "1" and "2" are plain choices.
        /// </summary>
        private MixedBoxList rblTendersContact;
        /// <summary>
        /// Graphics passed in by the host; used only to measure text and sizes while building and
        /// laying out the controls.
        /// </summary>
        private Graphics g;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Tender-contact address editors. The Add button is only enabled while this list is empty,
        /// so normally it holds at most one entry, and only the first entry is serialized.
        /// </summary>
        private ArrayList arrAddr = new ArrayList();
        /// <summary>
        /// Additional-information address editors, kept under the same one-entry rule as arrAddr.
        /// </summary>
        private ArrayList arrInfoAddr = new ArrayList();

        /// <summary>
        /// Required flags: when true, the matching list gets no clear option and its error provider
        /// is marked required.
        /// </summary>
        private bool reqDocAccess = false;
        private bool reqAddInformation = false;
        private bool reqTendersContact = false;

        /// <summary>
        /// Nomenclature names used to load the option tables; SetProperties can override these
        /// defaults.
        /// </summary>
        private string documentsAccessNom = "DOCUMENTS_URL";
        private string tendersContactNom = "TENDERS_CONTACT";

        /// <summary>
        /// Visibility flags: true unless the properties set the matching "Has..." key to "0".
        /// </summary>
        private bool hasDocAccess = true;
        private bool hasAddInformation = true;
        private bool hasTendersContact = true;

        /// <summary>
        /// Tells AddAddressControl which list a new address editor belongs to.
        /// </summary>
        public enum CommAddressType : int {
            InfoAddress = 0,
            TenderAddress = 1,
        }

        /// <summary>
        /// InitializeComponent must run first because SetProperties writes lblTitle, and
        /// SetProperties must run before CreateControls, which reads the nomenclature names and
        /// required flags.
        /// </summary>
        public CommunicationControl(Graphics g, Hashtable htProperties, Hashtable htFields) {
            this.InitializeComponent();

            this.g = g;

            this.SetProperties(htProperties);
            this.CreateControls();
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the fixed child controls; positions set here are overwritten by controlLoad at
        /// runtime.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommunicationControl));
            this.lblTitle = new System.Windows.Forms.Label();
            this.chkECommunication = new System.Windows.Forms.CheckBox();
            this.pnlAddresses = new System.Windows.Forms.Panel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.pnlEComm = new System.Windows.Forms.Panel();
            this.txtECommURL = new System.Windows.Forms.TextBox();
            this.pnlInfoAddresses = new System.Windows.Forms.Panel();
            this.btnAddInfoAddress = new System.Windows.Forms.Button();
            this.lblLine = new System.Windows.Forms.Label();
            this.lblLine2 = new System.Windows.Forms.Label();
            this.lblLine3 = new System.Windows.Forms.Label();
            this.pnlEComm.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(32, 197);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(0, 18);
            this.lblTitle.TabIndex = 2;
            // 
            // chkECommunication
            // 
            this.chkECommunication.AutoSize = true;
            this.chkECommunication.Location = new System.Drawing.Point(3, 3);
            this.chkECommunication.Name = "chkECommunication";
            this.chkECommunication.Size = new System.Drawing.Size(665, 40);
            this.chkECommunication.TabIndex = 5;
            this.chkECommunication.Text = "Електронната комуникация изисква използването на средства и устройства, които по принцип не са достъпни. \r\nВъзможен е неограничен и пълен пряк безплатен достъп на: (URL)";
            this.chkECommunication.UseVisualStyleBackColor = true;
            this.chkECommunication.CheckedChanged += new System.EventHandler(this.chkECommunication_CheckedChanged);
            // 
            // pnlAddresses
            // 
            this.pnlAddresses.Location = new System.Drawing.Point(35, 369);
            this.pnlAddresses.Name = "pnlAddresses";
            this.pnlAddresses.Size = new System.Drawing.Size(690, 40);
            this.pnlAddresses.TabIndex = 19;
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.Enabled = false;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAdd.Location = new System.Drawing.Point(43, 417);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 18;
            this.btnAdd.Text = "Добави";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // pnlEComm
            // 
            this.pnlEComm.Controls.Add(this.txtECommURL);
            this.pnlEComm.Controls.Add(this.chkECommunication);
            this.pnlEComm.Location = new System.Drawing.Point(35, 460);
            this.pnlEComm.Name = "pnlEComm";
            this.pnlEComm.Size = new System.Drawing.Size(825, 73);
            this.pnlEComm.TabIndex = 25;
            // 
            // txtECommURL
            // 
            this.txtECommURL.Enabled = false;
            this.txtECommURL.Location = new System.Drawing.Point(22, 42);
            this.txtECommURL.MaxLength = 200;
            this.txtECommURL.Name = "txtECommURL";
            this.txtECommURL.Size = new System.Drawing.Size(300, 21);
            this.txtECommURL.TabIndex = 7;
            // 
            // pnlInfoAddresses
            // 
            this.pnlInfoAddresses.Location = new System.Drawing.Point(35, 209);
            this.pnlInfoAddresses.Name = "pnlInfoAddresses";
            this.pnlInfoAddresses.Size = new System.Drawing.Size(690, 40);
            this.pnlInfoAddresses.TabIndex = 26;
            // 
            // btnAddInfoAddress
            // 
            this.btnAddInfoAddress.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddInfoAddress.Enabled = false;
            this.btnAddInfoAddress.Image = ((System.Drawing.Image)(resources.GetObject("btnAddInfoAddress.Image")));
            this.btnAddInfoAddress.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAddInfoAddress.Location = new System.Drawing.Point(43, 255);
            this.btnAddInfoAddress.Name = "btnAddInfoAddress";
            this.btnAddInfoAddress.Size = new System.Drawing.Size(75, 23);
            this.btnAddInfoAddress.TabIndex = 27;
            this.btnAddInfoAddress.Text = "Добави";
            this.btnAddInfoAddress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddInfoAddress.UseVisualStyleBackColor = false;
            this.btnAddInfoAddress.Click += new System.EventHandler(this.btnAddInfoAddress_Click);
            // 
            // lblLine
            // 
            this.lblLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLine.Location = new System.Drawing.Point(38, 198);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(350, 1);
            this.lblLine.TabIndex = 28;
            this.lblLine.Text = "MarginSize";
            // 
            // lblLine2
            // 
            this.lblLine2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLine2.Location = new System.Drawing.Point(321, 270);
            this.lblLine2.Name = "lblLine2";
            this.lblLine2.Size = new System.Drawing.Size(350, 1);
            this.lblLine2.TabIndex = 29;
            this.lblLine2.Text = "MarginSize";
            // 
            // lblLine3
            // 
            this.lblLine3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLine3.Location = new System.Drawing.Point(321, 446);
            this.lblLine3.Name = "lblLine3";
            this.lblLine3.Size = new System.Drawing.Size(350, 1);
            this.lblLine3.TabIndex = 30;
            this.lblLine3.Text = "MarginSize";
            // 
            // CommunicationControl
            // 
            this.Controls.Add(this.lblLine3);
            this.Controls.Add(this.lblLine2);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.pnlAddresses);
            this.Controls.Add(this.btnAddInfoAddress);
            this.Controls.Add(this.pnlInfoAddresses);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.pnlEComm);
            this.Controls.Add(this.lblTitle);
            this.Name = "CommunicationControl";
            this.Size = new System.Drawing.Size(992, 568);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.pnlEComm, 0);
            this.Controls.SetChildIndex(this.lblLine, 0);
            this.Controls.SetChildIndex(this.pnlInfoAddresses, 0);
            this.Controls.SetChildIndex(this.btnAddInfoAddress, 0);
            this.Controls.SetChildIndex(this.pnlAddresses, 0);
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.Controls.SetChildIndex(this.lblLine2, 0);
            this.Controls.SetChildIndex(this.lblLine3, 0);
            this.pnlEComm.ResumeLayout(false);
            this.pnlEComm.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Функция за установяване на свойствата на контрола
        /// </summary>
        private void SetProperties(Hashtable htProperties) {

            // Each key is optional, so a missing key keeps the field default. Only the exact text
            // "1" turns a Required flag on, and only "0" turns a Has flag off; any other value
            // leaves the default.
            if (htProperties.ContainsKey("Title"))
                this.lblTitle.Text = htProperties["Title"].ToString();
            if (htProperties.ContainsKey("DocumentsAccessRequired") && htProperties["DocumentsAccessRequired"].ToString() == "1")
                this.reqDocAccess = true;
            if (htProperties.ContainsKey("AdditionalInformationRequired") && htProperties["AdditionalInformationRequired"].ToString() == "1")
                this.reqAddInformation = true;
            if (htProperties.ContainsKey("TendersContactRequired") && htProperties["TendersContactRequired"].ToString() == "1")
                this.reqTendersContact = true;
            if (htProperties.ContainsKey("DocumentsAccessNom"))
                this.documentsAccessNom = htProperties["DocumentsAccessNom"].ToString();
            if (htProperties.ContainsKey("TendersContactNom"))
                this.tendersContactNom = htProperties["TendersContactNom"].ToString();
            if (htProperties.ContainsKey("HasDocumentsAccess") && htProperties["HasDocumentsAccess"].ToString() == "0")
                this.hasDocAccess = false;
            if (htProperties.ContainsKey("HasAdditionalInformation") && htProperties["HasAdditionalInformation"].ToString() == "0")
                this.hasAddInformation = false;
            if (htProperties.ContainsKey("HasTendersContact") && htProperties["HasTendersContact"].ToString() == "0")
                this.hasTendersContact = false;
        }

        /// <summary>
        /// Функция за създаване на контролите
        /// </summary>
        private void CreateControls() {

            // Built before the Has flags are checked, so every list exists even when its section
            // is hidden; controlLoad and Dispose rely on these lists being non-null.
            this.rblDocsAccess = new RadioButtonList(this.g, 700, 1, this.Font, Align.Left);
            DataTable dtDocsAccess = comData.GetNom(this.documentsAccessNom);
            // A required list offers no clear option, so once a choice is made it cannot be
            // emptied again.
            this.rblDocsAccess.HasClear = !this.reqDocAccess;
            this.rblDocsAccess.Bind(dtDocsAccess);
            this.rblDocsAccess.SetupErrorProviders(ref errProviders);
            this.Controls.Add(this.rblDocsAccess);
            this.Controls.SetChildIndex(this.rblDocsAccess, 0);

            // Keys registered here ("DocumentsAccess", "AdditionalInformation", "TendersContact",
            // "ECommunication") are looked up by name in ValidateData to attach custom errors.
            ErrorProviderControl epDocsAccess = new ErrorProviderControl(this, this.rblDocsAccess);
            epDocsAccess.Required = this.reqDocAccess;
            epDocsAccess.FieldName = "Адреси за достъп до документацията";
            errProviders.Add("DocumentsAccess", epDocsAccess);

            this.rblAddInfo = new RadioButtonList(this.g, 700, 1, this.Font, Align.Left);
            DataTable dtAddInfo = comData.GetNom("ADDITIONAL_INFO");
            this.rblAddInfo.HasClear = !this.reqAddInformation;
            this.rblAddInfo.Bind(dtAddInfo);
            this.rblAddInfo.SetupErrorProviders(ref errProviders);
            this.rblAddInfo.OnCheckedChangedEvent += new RadioButtonList.CheckedChangedEvent(this.rblAddInfo_OnCheckedChangedEvent);
            this.Controls.Add(this.rblAddInfo);
            this.Controls.SetChildIndex(this.rblAddInfo, 0);

            ErrorProviderControl epAddInfo = new ErrorProviderControl(this, this.rblAddInfo);
            epAddInfo.Required = this.reqAddInformation;
            epAddInfo.FieldName = "Получаване на допълнителна информация";
            errProviders.Add("AdditionalInformation", epAddInfo);

            // The tender list raises its own change event, which drives the Add button and offers
            // to remove an address that is no longer selected.
            this.rblTendersContact = new MixedBoxList(this.g, 700, this.Font, Align.Left);
            DataTable dtTendersContact = comData.GetNom(this.tendersContactNom);
            this.rblTendersContact.HasClear = !this.reqTendersContact;
            this.rblTendersContact.Bind(dtTendersContact);
            this.rblTendersContact.SetupErrorProviders(ref errProviders);
            this.rblTendersContact.OnCheckedChangedEvent += new MixedBoxList.CheckedChangedEvent(this.rblTendersContact_OnCheckedChangedEvent);
            this.Controls.Add(this.rblTendersContact);
            this.Controls.SetChildIndex(this.rblTendersContact, 0);

            ErrorProviderControl epTendersContact = new ErrorProviderControl(this, this.rblTendersContact);
            epTendersContact.Required = this.reqTendersContact;
            epTendersContact.FieldName = "Изпращане на оферти или заявления за участие";
            errProviders.Add("TendersContact", epTendersContact);

            // The URL box is not required on its own; ValidateData adds the empty-URL error only
            // when the checkbox is ticked.
            ErrorProviderControl epECommunication = new ErrorProviderControl(this, this.txtECommURL);
            epECommunication.URL = true;
            epECommunication.FieldName = "Електронна комуникация (URL)";
            errProviders.Add("ECommunication", epECommunication);
        }

        #region Controller

        /// <summary>
        /// Функция за разчитане на xml-a в контрола.
        /// </summary>
        /// <param name="htData">Параметър - в който се подава xml-a </param>
        public override void SetData(Hashtable htData) {

            // With no "_communication" entry, the document becomes an empty root and every section
            // keeps its current values.
            string xml = "";
            if (htData.ContainsKey("_communication")) {
                // The stored fragment has no single root, so it is escaped and wrapped in a root
                // element before parsing; malformed text makes LoadXml throw.
                xml = TELVEVEL.Common.Utils.EscapeXml(htData["_communication"].ToString());
            }
            xml = string.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", xml);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);

            XmlNode xmlN;
            if (this.hasDocAccess) {
                xmlN = xmlDoc.SelectSingleNode("root/documents");
                // Only one documents element is read; its key attribute is the selected option
                // code and its text becomes that option's value.
                if (xmlN != null && xmlN.Attributes["key"] != null) {
                    XmlAttribute attrKey = xmlN.Attributes["key"];
                    Hashtable htDocs = new Hashtable();
                    htDocs.Add(attrKey.Value, xmlN.InnerText);
                    this.rblDocsAccess.FieldValue = htDocs;
                }
            }

            if (this.hasAddInformation) {
                xmlN = xmlDoc.SelectSingleNode("root/add_info/selected");
                if (xmlN != null) {
                    this.rblAddInfo.Value = xmlN.InnerText;
                }
                // Stored addresses are added to the existing list without clearing it first.
                xmlN = xmlDoc.SelectSingleNode("root/add_info/address");
                if (xmlN != null) {
                    this.AddAddressControl(xmlN, CommAddressType.InfoAddress);
                }
            }

            if (this.hasTendersContact) {
                // Rebuilds the MixedBoxList value in the shape generateXML writes: the URL goes
                // under option "0", and the selected code becomes a key with a null value.
                Hashtable htTenders = new Hashtable();
                xmlN = xmlDoc.SelectSingleNode("root/tenders/url");
                if (xmlN != null) {
                    htTenders.Add("0", xmlN.InnerText);
                }
                xmlN = xmlDoc.SelectSingleNode("root/tenders/selected");
                if (xmlN != null) {
                    htTenders.Add(xmlN.InnerText, null);
                }
                this.rblTendersContact.FieldValue = htTenders;

                xmlN = xmlDoc.SelectSingleNode("root/tenders/address");
                if (xmlN != null) {
                    this.AddAddressControl(xmlN, CommAddressType.TenderAddress);
                }
            }

            // A present ecomm element ticks the checkbox; its CheckedChanged handler also enables
            // the URL box.
            xmlN = xmlDoc.SelectSingleNode("root/ecomm");
            if (xmlN != null) {
                this.chkECommunication.Checked = true;
                this.txtECommURL.Text = xmlN.InnerText;
            }

            // A single relayout after all sections are filled, so address editors added above get
            // positions and the parent grows to fit.
            this.ReloadAll(new EventArgs());
        }

        /// <summary>
        /// Функция за конвертиране на полетата от контрола
        /// </summary>
        /// <returns> hashtable - което е равностойно на полетата в базата</returns>
        public override Hashtable GetData() {
            // The whole section is stored as one XML string under the same key SetData reads.
            Hashtable result = new Hashtable();
            result.Add("_communication", this.generateXML());
            return result;
        }

        public override bool ValidateData() {
            // Every check runs even after a failure, so all errors are collected in one pass;
            // SetErrors at the end shows them together.
            bool valid = true;

            foreach (ErrorProviderControl ep in errProviders.Values) {
                if (!ep.Validate()) {
                    valid = false;
                }
            }

            if (this.hasDocAccess) {
                // Any selected option whose text is empty gets the URL-empty error; break stops
                // after the first so the error is added only once.
                foreach (string key in this.rblDocsAccess.FieldValue.Keys) {
                    if (this.rblDocsAccess.FieldValue[key].ToString().Length == 0) {
                        ((ErrorProviderControl)errProviders["DocumentsAccess"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlUrlEmpty"));
                        valid = false;
                        break;
                    }
                }
            }

            if (this.hasAddInformation) {
                // Option "2" means a separate address: at least one editor must exist, and each
                // must pass IsCorrect. Errors go to the editor's own provider under its tag plus
                // "_ADDR", the key AddAddressControl registered.
                if (this.rblAddInfo.FieldValue.ContainsKey("2")) {
                    if (this.arrInfoAddr.Count == 0) {
                        ((ErrorProviderControl)errProviders["AdditionalInformation"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlCommInfoAddr"));
                        valid = false;
                    } else {
                        foreach (AddressV5 addr in this.arrInfoAddr) {
                            string epKey = addr.Tag.ToString() + "_ADDR";
                            if (!addr.IsCorrect()) {
                                ((ErrorProviderControl)errProviders[epKey]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlAddrV5Required"));
                                valid = false;
                            }
                        }
                    }
                }
            }

            if (this.hasTendersContact) {
                // Option "0" carries a URL, so selecting it with empty text is an error.
                if (this.rblTendersContact.FieldValue.ContainsKey("0") && this.rblTendersContact.FieldValue["0"].ToString().Length == 0) {
                    ((ErrorProviderControl)errProviders["TendersContact"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlUrlEmpty"));
                    valid = false;
                }
                // Same address rule as the additional-information section, but against the tender
                // address list and the TendersContact provider.
                if (this.rblTendersContact.FieldValue.ContainsKey("2")) {
                    if (this.arrAddr.Count == 0) {
                        ((ErrorProviderControl)errProviders["TendersContact"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlCommTenderAddr"));
                        valid = false;
                    } else {
                        foreach (AddressV5 addr in this.arrAddr) {
                            string epKey = addr.Tag.ToString() + "_ADDR";
                            if (!addr.IsCorrect()) {
                                ((ErrorProviderControl)errProviders[epKey]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlAddrV5Required"));
                                valid = false;
                            }
                        }
                    }
                }
            }

            if (this.chkECommunication.Checked && this.txtECommURL.Text.Length == 0) {
                ((ErrorProviderControl)errProviders["ECommunication"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlUrlEmpty"));
                valid = false;
            }

            // Errors are pushed to the UI only after all checks, including custom errors added
            // above.
            foreach (ErrorProviderControl ep in errProviders.Values) {
                ep.SetErrors();
            }

            return valid;
        }

        /// <summary>
        /// Функция за автоматично попълване на адресите
        /// </summary>
        public void SetAutofillData(Hashtable htDataInfo, Hashtable htDataTenders) {
            // A null or empty table leaves that section unchanged; changed ensures at most one
            // relayout however many sections were filled.
            bool changed = false;
            AddressV5 addr;

            if (this.hasAddInformation) {
                if (htDataInfo != null && htDataInfo.Count > 0) {
                    // Forces the separate-address option, creates an editor if none exists, and
                    // overwrites fields of the first editor only.
                    this.rblAddInfo.Value = "2";
                    if (this.arrInfoAddr.Count == 0)
                        this.AddAddressControl(null, CommAddressType.InfoAddress);
                    addr = (AddressV5)this.arrInfoAddr[0];
                    this.Autofill(htDataInfo, addr);
                    changed = true;
                }
            }

            if (this.hasTendersContact) {
                if (htDataTenders != null && htDataTenders.Count > 0) {
                    // Replaces the whole tender value with option "2", dropping any URL stored
                    // under "0".
                    Hashtable htTenders = new Hashtable();
                    htTenders.Add("2", "");
                    this.rblTendersContact.FieldValue = htTenders;
                    if (this.arrAddr.Count == 0)
                        this.AddAddressControl(null, CommAddressType.TenderAddress);
                    addr = (AddressV5)this.arrAddr[0];
                    this.Autofill(htDataTenders, addr);
                    changed = true;
                }
            }

            // Relayout only when an editor may have been added or filled.
            if (changed)
                this.ReloadAll(new EventArgs());
        }
        #endregion

        #region Print
        /// <summary>
        /// Функция за печат на данните от контрола
        /// </summary>
        /// <param name="g">Графиката на контрола</param>
        /// <param name="p">Координати</param>
        /// <param name="width">Ширина на реда</param>
        /// <param name="avHeight">Височина на контрола</param>
        /// <param name="topOffset">Отстояние от горе</param>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset) {
            // PrintHeight runs from the top of this block and avHeight shrinks by each part's
            // height. Whenever a part reports clipping, the frame is closed and printing stops.
            int colWidth = width - 2 * Offset;
            IsClipped = false;
            PrintHeight = 0;

            // For example, a 20-pixel title leaves PrintHeight at 20 and avHeight reduced by 20
            // before the separator line is drawn.
            int res = Printing.PrintString(g, this.lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, colWidth, avHeight), LabelFontBold, ref IsClipped);
            PrintHeight += res;
            avHeight -= res;
            if (IsClipped) {
                this.FinishPrint(g, p, width, topOffset);
                return;
            }

            // Separator drawn across the full width, below the part just printed.
            g.DrawLine(new Pen(BorderColor, 1f), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

            int subHeight;
            if (this.hasDocAccess) {
                if (this.rblDocsAccess != null) {
                    // Sub-lists print at full width starting at the left offset and return their
                    // height and their own clipping flag through out.
                    subHeight = this.rblDocsAccess.Print(g, new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, width, avHeight), out IsClipped);
                    PrintHeight += subHeight;
                    avHeight -= subHeight;
                    if (IsClipped) {
                        this.FinishPrint(g, p, width, topOffset);
                        return;
                    }
                }
                g.DrawLine(new Pen(BorderColor, 1f), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
            }

            if (this.hasAddInformation) {
                if (this.rblAddInfo != null) {
                    // Uses PrintWithOther, unlike the other lists.
                    subHeight = this.rblAddInfo.PrintWithOther(g, new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, width, avHeight), out IsClipped);
                    PrintHeight += subHeight;
                    avHeight -= subHeight;
                    if (IsClipped) {
                        this.FinishPrint(g, p, width, topOffset);
                        return;
                    }
                }
                g.DrawLine(new Pen(BorderColor, 1f), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

                // Address editors update avHeight, PrintHeight and IsClipped through ref. Empty
                // editors are skipped, and a false return stops printing the rest of this list.
                foreach (AddressV5 addr in this.arrInfoAddr) {
                    if (addr.IsEmpty())
                        continue;
                    // Because this is a break, printing continues with the next section after the
                    // loop.
                    if (!addr.Print(g, p, width, ref avHeight, ref PrintHeight, ref IsClipped))
                        break;
                }
            }

            if (this.hasTendersContact) {
                if (this.rblTendersContact != null) {
                    subHeight = this.rblTendersContact.Print(g, new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, width, avHeight), out IsClipped);
                    PrintHeight += subHeight;
                    avHeight -= subHeight;
                    if (IsClipped) {
                        this.FinishPrint(g, p, width, topOffset);
                        return;
                    }
                }
                g.DrawLine(new Pen(BorderColor, 1f), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

                foreach (AddressV5 addr in this.arrAddr) {
                    if (addr.IsEmpty())
                        continue;
                    if (!addr.Print(g, p, width, ref avHeight, ref PrintHeight, ref IsClipped))
                        break;
                }
            }

            // The checkbox text has line feeds replaced by spaces, so it wraps as one paragraph
            // beside the printed box state.
            int boxHeight = Printing.PrintBoxText(g, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, colWidth, avHeight), this.chkECommunication.Checked, this.chkECommunication.Text.Replace("\n", " "), ref IsClipped);
            PrintHeight += boxHeight;
            avHeight -= boxHeight;
            if (IsClipped) {
                this.FinishPrint(g, p, width, topOffset);
                return;
            }

            // Prints whatever the URL box holds; the CheckedChanged handler clears it when the box
            // is unticked, so an unticked box normally prints no URL.
            if (this.txtECommURL.Text.Length > 0) {
                int urlHeight = Printing.PrintString(g, this.txtECommURL.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, colWidth, avHeight), TextFont, ref IsClipped);
                PrintHeight += urlHeight;
                avHeight -= urlHeight;
            }

            // Closes the frame around the complete block on the normal path.
            this.FinishPrint(g, p, width, topOffset);
        }

        private void FinishPrint(Graphics g, Point p, int width, int topOffset) {
            // Adds bottom padding only when something was printed. For example, PrintHeight 120
            // with Offset 5 gives 125, and the frame starting at topOffset is 125 - topOffset
            // tall.
            PrintHeight += PrintHeight > 0 ? Offset : 0;
            Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Builds the fragment SetData parses, e.g.
        /// &lt;add_info&gt;&lt;selected&gt;2&lt;/selected&gt;&lt;address type="1"
        /// key="1"&gt;...&lt;/address&gt;&lt;/add_info&gt;. Values are inserted as raw text.
        /// </summary>
        private string generateXML() {

            StringBuilder sb = new StringBuilder();

            if (this.hasDocAccess) {
                // One documents element is written for every key in FieldValue; SetData reads back
                // only the first.
                foreach (string key in this.rblDocsAccess.FieldValue.Keys) {
                    sb.Append(string.Format("<documents key=\"{0}\">{1}</documents>", key, this.rblDocsAccess.FieldValue[key].ToString()));
                }
            }

            if (this.hasAddInformation) {
                // add_info is written whenever the section is visible, even with nothing selected,
                // giving an empty selected element.
                sb.Append("<add_info>");
                sb.Append(string.Format("<selected>{0}</selected>", this.rblAddInfo.Value));
                if (this.arrInfoAddr.Count > 0) {
                    // Only the first editor is saved, matching the one-address rule enforced by
                    // the Add buttons.
                    sb.Append(string.Format("<address type=\"1\" key=\"1\">{0}</address>", ((AddressV5)this.arrInfoAddr[0]).GetXmlData()));
                }
                sb.Append("</add_info>");
            }

            if (this.hasTendersContact) {
                sb.Append("<tenders>");
                // URL text lives under option key "0" of the MixedBoxList.
                if (this.rblTendersContact.FieldValue.ContainsKey("0")) {
                    sb.Append(string.Format("<url>{0}</url>", (string)this.rblTendersContact.FieldValue["0"]));
                }
                // When both "1" and "2" are present, else-if makes "1" win.
                if (this.rblTendersContact.FieldValue.ContainsKey("1")) {
                    sb.Append("<selected>1</selected>");
                } else if (this.rblTendersContact.FieldValue.ContainsKey("2")) {
                    sb.Append("<selected>2</selected>");
                }
                if (this.arrAddr.Count > 0) {
                    sb.Append(string.Format("<address type=\"2\" key=\"1\">{0}</address>", ((AddressV5)this.arrAddr[0]).GetXmlData()));
                }
                sb.Append("</tenders>");
            }

            // The URL is saved only while the box is ticked; SetData uses the mere presence of
            // ecomm to re-tick it.
            if (this.chkECommunication.Checked) {
                sb.Append(string.Format("<ecomm>{0}</ecomm>", this.txtECommURL.Text));
            }

            return sb.ToString();
        }

        private void controlLoad() {

            // ControlHeight acts as a running y cursor: each visible part is placed at it and then
            // advances it.
            this.ControlHeight = 20;
            int colWidth = 700;

            Font fontBold = new Font(this.Font, FontStyle.Bold);
            SizeF titleSize = this.g.MeasureString(this.lblTitle.Text, fontBold, colWidth);
            this.lblTitle.Font = fontBold;
            this.lblTitle.Size = new Size(colWidth, (int)titleSize.Height);
            this.lblTitle.Location = new Point(20, this.ControlHeight);
            // For example, with a start of 20 and a title 18 pixels tall, the next part begins at
            // 20 + 10 + 18 = 48.
            this.ControlHeight = this.ControlHeight + 10 + this.lblTitle.Height;

            if (this.hasDocAccess) {
                this.rblDocsAccess.Location = new Point(20, this.ControlHeight);
                this.ControlHeight += this.rblDocsAccess.CtrlHeight + 10;
                this.lblLine.Width = 720;
                this.lblLine.Location = new Point(10, this.ControlHeight);
                this.ControlHeight += 10;
            } else {
                // Hidden sections take no vertical space; their controls are only made invisible.
                this.rblDocsAccess.Visible = false;
                this.lblLine.Visible = false;
            }

            if (this.hasAddInformation) {
                this.rblAddInfo.Location = new Point(20, this.ControlHeight);
                this.ControlHeight += this.rblAddInfo.CtrlHeight;
                this.pnlInfoAddresses.Width = colWidth;
                // LoadInfoAddressControls sets ControlHeight itself, placing the address panel and
                // Add button below the list; the separator goes after them.
                this.LoadInfoAddressControls(this.ControlHeight);
                this.lblLine2.Width = 720;
                this.lblLine2.Location = new Point(10, this.ControlHeight);
                this.ControlHeight += 10;
            } else {
                this.rblAddInfo.Visible = false;
                this.pnlInfoAddresses.Visible = false;
                this.lblLine2.Visible = false;
            }

            if (this.hasTendersContact) {
                this.rblTendersContact.Location = new Point(20, this.ControlHeight);
                this.ControlHeight += this.rblTendersContact.CtrlHeight;
                this.pnlAddresses.Width = colWidth;
                // Same pattern for the tender list: panel and button first, then the separator at
                // the new cursor.
                this.LoadAddressControls(this.ControlHeight);
                this.lblLine3.Width = 720;
                this.lblLine3.Location = new Point(10, this.ControlHeight);
                this.ControlHeight += 10;
            } else {
                this.rblTendersContact.Visible = false;
                this.pnlAddresses.Visible = false;
                this.lblLine3.Visible = false;
            }

            // The e-communication panel always shows and ends the stack with 20 pixels of bottom
            // margin.
            this.pnlEComm.Width = colWidth;
            this.pnlEComm.Location = new Point(20, this.ControlHeight);
            this.ControlHeight += this.pnlEComm.Height;
            this.ControlHeight += 20;
        }

        public override void ControlLoad() {

            // Layout must run before BaseDraw so drawing uses the final positions and
            // ControlHeight.
            this.controlLoad();
            this.BaseDraw();
        }

        /// <summary>
        /// Copies known keys onto the address editor, renaming as needed (Town to City, Number to
        /// NatNumber, ForTheAttentionOf to ContactPerson, Country to CountryName); missing or null
        /// entries leave the field as is.
        /// </summary>
        private void Autofill(Hashtable htData, AddressV5 addr) {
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
        /// Rebuilds the tender address panel from arrAddr on each layout, so editors removed from
        /// the list disappear here.
        /// </summary>
        private void LoadAddressControls(int panelY) {
            this.pnlAddresses.SuspendLayout();
            // Clearing first avoids double-adding editors already on the panel.
            this.pnlAddresses.Controls.Clear();

            int index = 1;
            int panHeight = 0;
            foreach (AddressV5 addr in this.arrAddr) {
                this.pnlAddresses.Controls.Add(addr);
                this.pnlAddresses.Controls.SetChildIndex(addr, 0);
                addr.Location = new Point(0, panHeight);
                panHeight += addr.Height;
                index++;
            }

            // Add is offered only while option "2" is chosen and no editor exists, so the button
            // cannot create a second address.
            this.btnAdd.Enabled = this.rblTendersContact.FieldValue.ContainsKey("2") && this.arrAddr.Count == 0;

            this.pnlAddresses.Height = panHeight;
            this.pnlAddresses.Location = new Point(20, panelY);
            this.pnlAddresses.ResumeLayout();

            // For example, panelY 100 with one 200-pixel editor gives a 200-pixel panel, the
            // button at y 310, and ControlHeight 310 + 23 + 10 = 343.
            this.ControlHeight = panelY + this.pnlAddresses.Height + 10;
            this.btnAdd.Location = new Point(20, this.ControlHeight);
            this.ControlHeight = this.ControlHeight + this.btnAdd.Height + 10;
        }

        /// <summary>
        /// Mirror of LoadAddressControls for the additional-information editors, keyed on the
        /// list's Value instead of its FieldValue keys.
        /// </summary>
        private void LoadInfoAddressControls(int panelY) {
            this.pnlInfoAddresses.SuspendLayout();
            this.pnlInfoAddresses.Controls.Clear();

            int index = 1;
            int panHeight = 0;
            foreach (AddressV5 addr in this.arrInfoAddr) {
                this.pnlInfoAddresses.Controls.Add(addr);
                this.pnlInfoAddresses.Controls.SetChildIndex(addr, 0);
                addr.Location = new Point(0, panHeight);
                panHeight += addr.Height;
                index++;
            }

            this.btnAddInfoAddress.Enabled = this.rblAddInfo.Value == "2" && this.arrInfoAddr.Count == 0;

            this.pnlInfoAddresses.Height = panHeight;
            this.pnlInfoAddresses.Location = new Point(20, panelY);
            this.pnlInfoAddresses.ResumeLayout();

            this.ControlHeight = panelY + this.pnlInfoAddresses.Height + 10;
            this.btnAddInfoAddress.Location = new Point(20, this.ControlHeight);
            this.ControlHeight = this.ControlHeight + this.btnAddInfoAddress.Height + 10;
        }

        private string AddAddressControl(XmlNode n, CommAddressType type) {
            // The tag is a hex string built from a new GUID's hash; it prefixes every
            // error-provider key for this editor so RemoveAddressControl can find them.
            string tag = Guid.NewGuid().ToString().GetHashCode().ToString("x");

            AddressV5 addr = new AddressV5();
            addr.Tag = tag;
            if (n != null) {
                // With a node, fields come from the stored XML; with null, the editor starts
                // empty.
                addr.FillXmlData(n);
            }
            // The editor raises its delete event itself; the handler removes it from whichever
            // list holds it.
            addr.OnDeleteEvent += new AddressV5.DeleteEvent(this.addres_OnDeleteEvent);

            if (type == CommAddressType.InfoAddress) {
                this.arrInfoAddr.Add(addr);
            } else {
                this.arrAddr.Add(addr);
            }

            // The editor gets its own provider plus any sub-providers it registers under the same
            // prefix, used by ValidateData for per-address errors.
            ErrorProviderControl ep = new ErrorProviderControl(this, addr);
            ep.FieldName = tag + "_ADDR";
            errProviders.Add(tag + "_ADDR", ep);
            addr.GetErrorProviders(tag + "_ADDR", ref errProviders);

            return tag;
        }

        private void RemoveAddressControl(AddressV5 addr) {
            int index = -1;

            // The editor is looked for in the tender list first, then in the info list, and
            // re-enables that list's Add button so a new address can be entered.
            index = this.arrAddr.IndexOf(addr);
            if (index != -1) {
                this.arrAddr.RemoveAt(index);
                this.btnAdd.Enabled = true;
            } else {
                index = this.arrInfoAddr.IndexOf(addr);
                if (index != -1) {
                    this.arrInfoAddr.RemoveAt(index);
                    this.btnAddInfoAddress.Enabled = true;
                }
            }

            // Keys are collected first and removed afterwards because a Hashtable cannot be
            // modified while it is enumerated. The editor stays on its panel until the next layout
            // clears and rebuilds it.
            ArrayList keysToRemove = new ArrayList();
            foreach (string key in errProviders.Keys) {
                if (key.StartsWith(addr.Tag.ToString() + "_ADDR")) {
                    keysToRemove.Add(key);
                }
            }
            foreach (string key in keysToRemove) {
                errProviders.Remove(key);
            }
        }

        /// <summary>
        /// Called after any change that alters heights: re-runs layout, then, unless in data-only
        /// mode, grows the parent to fit, redraws and resizes.
        /// </summary>
        private void ReloadAll(EventArgs e) {
            this.controlLoad();
            // The parent must be a Panel here; any other parent makes the cast throw.
            if (!this.DataOnly) {
                ((Panel)this.Parent).Height = this.ControlHeight;
                this.BaseDraw();
                this.ControlResize(e);
            }
        }
        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }

            // Handlers are detached whatever the disposing flag; a new delegate with the same
            // target and method removes the earlier subscription.
            this.btnAdd.Click -= new System.EventHandler(this.btnAdd_Click);
            foreach (AddressV5 addr in this.arrAddr) {
                addr.OnDeleteEvent -= new AddressV5.DeleteEvent(this.addres_OnDeleteEvent);
            }

            this.btnAddInfoAddress.Click -= new System.EventHandler(this.btnAddInfoAddress_Click);
            foreach (AddressV5 addr in this.arrInfoAddr) {
                addr.OnDeleteEvent -= new AddressV5.DeleteEvent(this.addres_OnDeleteEvent);
            }

            this.rblAddInfo.OnCheckedChangedEvent -= new RadioButtonList.CheckedChangedEvent(this.rblAddInfo_OnCheckedChangedEvent);
            this.rblTendersContact.OnCheckedChangedEvent -= new MixedBoxList.CheckedChangedEvent(this.rblTendersContact_OnCheckedChangedEvent);
            this.chkECommunication.CheckedChanged -= new System.EventHandler(this.chkECommunication_CheckedChanged);

            base.Dispose(disposing);
        }

        #region Event

        /// <summary>
        /// After adding, ReloadAll places the editor and disables the button because the list is no
        /// longer empty; focus then moves to the newly added editor.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            this.AddAddressControl(null, CommAddressType.TenderAddress);
            this.ReloadAll(e);
            ((AddressV5)this.arrAddr[this.arrAddr.Count - 1]).SetInitialFocus();
        }

        /// <summary>
        /// Same flow as btnAdd_Click for the additional-information editor.
        /// </summary>
        private void btnAddInfoAddress_Click(object sender, EventArgs e) {
            this.AddAddressControl(null, CommAddressType.InfoAddress);
            this.ReloadAll(e);
            ((AddressV5)this.arrInfoAddr[this.arrInfoAddr.Count - 1]).SetInitialFocus();
        }

        /// <summary>
        /// The event source is the editor being deleted; relayout follows so the panel no longer
        /// shows it.
        /// </summary>
        private void addres_OnDeleteEvent(object source, EventArgs e) {
            AddressV5 addr = (AddressV5)source;
            this.RemoveAddressControl(addr);
            this.ReloadAll(e);
        }

        private void chkECommunication_CheckedChanged(object sender, EventArgs e) {
            // Unticking clears the URL, so neither generateXML nor Print carries a stale address.
            this.txtECommURL.Enabled = this.chkECommunication.Checked;
            if (!this.chkECommunication.Checked) {
                this.txtECommURL.Text = "";
            }
        }

        private void rblTendersContact_OnCheckedChangedEvent(object source, EventArgs e) {
            // The button follows option "2" here without the empty-list check; the next layout
            // applies that check.
            this.btnAdd.Enabled = this.rblTendersContact.FieldValue.ContainsKey("2");
            // Leaving option "2" while an address exists asks whether to delete it; on No the
            // editor stays and is still saved by generateXML.
            if (!this.rblTendersContact.FieldValue.ContainsKey("2") && this.arrAddr.Count > 0) {
                if (MessageBoxEx.Show("Въведен е друг адрес, желаете ли да бъде изтрит?", "", MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes) {
                    this.RemoveAddressControl((AddressV5)this.arrAddr[0]);
                    this.ReloadAll(e);
                }
            }
        }

        /// <summary>
        /// Same handling for the additional-information list, comparing Value with "2" instead of
        /// checking FieldValue keys.
        /// </summary>
        private void rblAddInfo_OnCheckedChangedEvent(object source, EventArgs e) {
            this.btnAddInfoAddress.Enabled = this.rblAddInfo.Value == "2";
            if (this.rblAddInfo.Value != "2" && this.arrInfoAddr.Count > 0) {
                if (MessageBoxEx.Show("Въведен е друг адрес, желаете ли да бъде изтрит?", "", MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes) {
                    this.RemoveAddressControl((AddressV5)this.arrInfoAddr[0]);
                    this.ReloadAll(e);
                }
            }
        }
        #endregion
    }
}
