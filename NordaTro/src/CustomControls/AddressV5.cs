/*
 * Edits one address block and carries it to validation, an XML fragment and a printed grid. The
 * block holds name, national number, postal details, phone, fax and email, plus either a contact
 * person with two URLs or a single URL with an SME answer. The constructor builds the designer
 * controls, adds a NUTSCode selector, the country list and two SME inputs, then SetupLayout hides
 * and moves fields by AType once. GetErrorProviders, IsEmpty, IsCorrect, FillXmlData, GetXmlData
 * and Print each branch on AddressType in the same three ways, so a field added to one type has to
 * be added to every matching branch. All values live in the child controls, which the public
 * properties read and write directly.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using TELVEVEL.Common;

namespace NordaTro.CustomControls
{
    public partial class AddressV5 : UserControl
    {
        /// <summary>
        /// Selects which field layout the control uses. ContractingAuthority shows the contact
        /// person and the two URL boxes. Contractor and Contractor21 hide those and show a single
        /// URL plus an SME input: a YesNoGroup for Contractor and a CheckBox for Contractor21.
        /// </summary>
        public enum AType
        {
            ContractingAuthority,
            Contractor,
            Contractor21
        };

        #region Events
        /// <summary>
        /// Signature for OnDeleteEvent; source is the AddressV5 whose delete button was clicked.
        /// </summary>
        public delegate void DeleteEvent(Object source, EventArgs e);

        /// <summary>
        /// Raised only by btnDelete_Click. This control does not remove itself, so any removal from
        /// a surrounding list is up to the subscriber.
        /// </summary>
        public event DeleteEvent OnDeleteEvent;
        #endregion

        /// <summary>
        /// NUTS selector created in the constructor and added to the UserControl itself, not to
        /// panel1. The NUTS property, IsEmpty, IsCorrect and the _NUTS error provider all go
        /// through it.
        /// </summary>
        public NUTSCode nuts;
        /// <summary>
        /// SME answer for AType.Contractor. It is created for every type, but SetupLayout shows it
        /// only for Contractor; the SME property reads and writes its Value.
        /// </summary>
        public YesNoGroup yn;
        /// <summary>
        /// SME flag for AType.Contractor21, shown only for that type and backed by the SME21
        /// property; GetXmlData saves it as "1" when checked.
        /// </summary>
        public CheckBox chkSME;
        /// <summary>
        /// Chosen in the constructor. SetupLayout runs only there, so assigning a different type
        /// later changes the branches taken by validation, XML and printing without re-laying out
        /// the controls.
        /// </summary>
        public AType AddressType;

        /// <summary>
        /// Chains to the typed constructor with AType.ContractingAuthority.
        /// </summary>
        public AddressV5()
            : this(AType.ContractingAuthority) 
        { 
        }

        /// <summary>
        /// Read only when GetErrorProviders builds the phone and fax providers: true turns on
        /// PhoneTED checks, false turns on Phone checks. Changing it afterwards does not touch
        /// providers already created.
        /// </summary>
        public bool phoneValidateTED = true;

        /// <summary>
        /// Construction order matters: designer controls first, then the added NUTS, YesNoGroup and
        /// CheckBox, and SetupLayout last, because SetupLayout moves and shows yn and chkSME and
        /// reads yn.Width, which need those fields to exist.
        /// </summary>
        public AddressV5(AType type)
            : base()
        {
            // Creates panel1, the labels, text boxes, cbCountry and ttClear, and wires the
            // designer event handlers; every statement below uses these fields.
            InitializeComponent();

            this.AddressType = type;

            // Layout stays suspended while children are added and moved, and is resumed once at
            // the end of the constructor.
            this.SuspendLayout();

            this.nuts = new NUTSCode(false, false);
            // Placed at (192, 101), just below lblNUTS at (191, 84) and between txtCity and
            // txtPostalCode, so it fills the NUTS cell of the city row.
            this.nuts.Location = new Point(192, 101);
            this.Controls.Add(nuts);
            // The selector belongs to the UserControl, not panel1; child index 0 puts it at the
            // front of the z-order so panel1 does not cover it.
            this.Controls.SetChildIndex(nuts, 0);

            // The tooltip is registered only on the delete button; Dispose clears it with
            // RemoveAll.
            this.ttClear.SetToolTip(this.btnDelete, "Изтриване на адрес");

            #region Countries data
            CommonData cd = CommonData.Instance;

            // Country rows come from the nomenclature keyed "COUNTRY_ISO_3166-2". The view sorts
            // them by the display column Value, and ToTable copies them in that order, so the
            // combo lists entries alphabetically by shown text.
            DataView dv = new DataView(CommonData.Instance.GetNom("COUNTRY_ISO_3166-2"));
            dv.Sort = " Value ASC ";

            this.cbCountry.DataSource = dv.ToTable();
            // Key is the code that GetXmlData writes and IsCorrect compares; Value is the text
            // shown in the list.
            this.cbCountry.ValueMember = "Key";
            this.cbCountry.DisplayMember = "Value";
            // Defaults to "BG", the one code for which IsCorrect requires the national number from
            // contractors. These assignments can raise SelectedIndexChanged, whose handler moves
            // focus to txtContactPerson.
            this.cbCountry.SelectedValue = "BG";

            #endregion 

            // yn and chkSME are created for every type so the SME properties, IsEmpty and Print
            // can always reference them; both start hidden and out of the tab order until
            // SetupLayout shows the one matching AddressType.
            yn = new YesNoGroup();
            yn.showClearLink();
            yn.TabStop = false;
            yn.Visible = false;

            this.panel1.Controls.Add(yn);
            // Index 0 brings each added control in front of panel1's designer children.
            this.panel1.Controls.SetChildIndex(yn, 0);

            chkSME = new CheckBox();
            chkSME.TabStop = false;
            chkSME.Visible = false;

            this.panel1.Controls.Add(chkSME);
            this.panel1.Controls.SetChildIndex(chkSME, 0);

            // Runs after yn and chkSME exist because it positions them and reads yn.Width.
            SetupLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Applies the per-type layout once, from the constructor. Contractor types hide the URL
        /// group and the contact person, move email up into the freed row and put the single URL
        /// where email was, then shrink the control to height 240. ContractingAuthority keeps the
        /// designer positions and uses height 314. The designer height of 397 is overridden in both
        /// branches.
        /// </summary>
        private void SetupLayout()
        {
            if (this.AddressType == AType.Contractor || this.AddressType == AType.Contractor21)
            {
                this.lblMulURL.Visible = false;

                this.lblCaURL.Visible = false;
                this.txtCaURL.Visible = false;
                this.lblBuyerURL.Visible = false;
                this.txtBuyerURL.Visible = false;

                this.lblContactPerson.Visible = false;
                this.txtContactPerson.Visible = false;

                // Email takes the contact person's row, with the label at y 125 and the box at y
                // 144. The URL label and box take email's former row at y 166 and y 183.
                this.lblEmail.Location = this.lblContactPerson.Location;
                this.txtEmail.Location = this.txtContactPerson.Location;

                this.lblURL.Location = new Point(5, 166);
                this.lblURL.Visible = true;

                this.txtURL.Location = new Point(5, 183);
                this.txtURL.Visible =true;

                if (this.AddressType == AType.Contractor)
                {
                    // Contractor: the label sits at x 5 and the yes/no group at x 118, both on row
                    // y 210.
                    this.lblSME.Location = new Point(5, 210);
                    this.lblSME.Visible = true;

                    yn.Location = new Point(118, 210);
                    yn.Visible = true;
                }
                else
                {
                    // Contractor21: the checkbox sits at x 5, the label is shifted right by the
                    // checkbox width plus 5 pixels, and the label text gains a ⁸ marker that Print
                    // also outputs.
                    chkSME.Location = new Point(5, 210);
                    chkSME.Visible = true;
                    this.lblSME.Text = "Изпълнителят е МСП ⁸";
                    this.lblSME.Location = new Point(chkSME.Width + 5, 210);
                    this.lblSME.Visible = true;
                }

                // lblSMEAdditional stays hidden until SMEAdditionalText is set. Its x is 118 +
                // yn.Width + 5 for both contractor types, the position just after the yes/no
                // group's slot, whether or not yn is shown.
                this.lblSMEAdditional.Font = new Font(this.Font, FontStyle.Italic);
                this.lblSMEAdditional.Location = new Point(118 + yn.Width + 5, 210);

                // The delete button sits outside panel1, at x 652, to the right of the panel's
                // 647-pixel width. It goes to y 110 here and to y 143 in the other branch.
                this.btnDelete.Location = new Point(652, 110);

                // Panel is 239 high and the control 240, leaving one pixel below the panel border;
                // the other branch uses 313 and 314 in the same way.
                this.panel1.Size = new Size(647, 249-10);
                this.Size = new Size(681, 250-10);
            }
            else
            {
                this.btnDelete.Location = new Point(652, 143);

                this.panel1.Size = new Size(647, 313);
                this.Size = new Size(681, 314);
            }
        }

        /// <summary>
        /// Focuses the official-name box, which is tab stop 1.
        /// </summary>
        public void SetInitialFocus()
        {
            this.txtName.Focus();
        }

        /// <summary>
        /// Creates one ErrorProviderControl per validated input and adds it to errProviders under
        /// prefix plus a fixed suffix such as _Name or _URL. Ten entries are common to all types;
        /// contractors add _URL and _SME, ContractingAuthority adds _CPerson, _URL1 and _URL2.
        /// Hashtable.Add throws ArgumentException on an existing key, so each instance needs its
        /// own prefix in a shared table and can be registered only once. Set PhoneValidateTED
        /// before calling.
        /// </summary>
        public void GetErrorProviders(String prefix, ref Hashtable errProviders)
        {
            // Each provider is tied to this control and to the input it marks; FieldName repeats
            // the field's label caption without the colon.
            ErrorProviderControl epName = new ErrorProviderControl(this, this.txtName);
            epName.DisableQuotes = true;
            epName.FieldName = "Официално наименование";
            errProviders.Add(prefix + "_Name", epName);

            ErrorProviderControl epNatN = new ErrorProviderControl(this, this.txtNatNumber);
            epNatN.EIK = true;
            epNatN.FieldName = "Национален регистрационен номер";
            errProviders.Add(prefix + "_NatNumber", epNatN);

            ErrorProviderControl epAddress = new ErrorProviderControl(this, this.txtAddress);
            epAddress.DisableQuotes = true;
            epAddress.FieldName = "Пощенски адрес";
            errProviders.Add(prefix + "_Address", epAddress);

            ErrorProviderControl epCity = new ErrorProviderControl(this, this.txtCity);
            epCity.DisableQuotes = true;
            epCity.FieldName = "Град";
            errProviders.Add(prefix + "_City", epCity);

            ErrorProviderControl epNUTS = new ErrorProviderControl(this, this.nuts);
            epNUTS.FieldName = "код NUTS";
            errProviders.Add(prefix + "_NUTS", epNUTS);

            ErrorProviderControl epPCode = new ErrorProviderControl(this, this.txtPostalCode);
            epPCode.DisableQuotes = true;
            epPCode.FieldName = "Пощенски код";
            errProviders.Add(prefix + "_PCode", epPCode);

            ErrorProviderControl epCountry = new ErrorProviderControl(this, this.cbCountry);
            epCountry.FieldName = "Държава";
            errProviders.Add(prefix + "_Country", epCountry);

            ErrorProviderControl epPhone = new ErrorProviderControl(this, this.txtPhone);
            // Exactly one of PhoneTED and Phone is set, selected by phoneValidateTED; the fax
            // provider uses the same pair.
            epPhone.PhoneTED = phoneValidateTED;
            epPhone.Phone = !phoneValidateTED;
            epPhone.FieldName = "Телефон";
            errProviders.Add(prefix + "_Telephone", epPhone);

            ErrorProviderControl epEmail = new ErrorProviderControl(this, this.txtEmail);
            epEmail.EmailTED = true;
            epEmail.FieldName = "Електронна поща";
            errProviders.Add(prefix + "_Email", epEmail);

            ErrorProviderControl epFax = new ErrorProviderControl(this,this.txtFax);
            epFax.PhoneTED = phoneValidateTED;
            epFax.Phone = !phoneValidateTED;
            epFax.FieldName = "Факс";
            errProviders.Add(prefix + "_Fax", epFax);

            if (this.AddressType == AType.Contractor)
            {
                // Contractor validates the single URL box and attaches the SME provider to the
                // yes/no group itself.
                ErrorProviderControl epURL = new ErrorProviderControl(this, this.txtURL);
                epURL.URL = true;
                epURL.FieldName = "Интернет адрес (URL)";
                errProviders.Add(prefix + "_URL", epURL);

                ErrorProviderControl epSME = new ErrorProviderControl(this,this.yn);
                epSME.FieldName = "Изпълнителят е МСП";
                errProviders.Add(prefix + "_SME", epSME);
            }
            else if (this.AddressType == AType.Contractor21)
            {
                ErrorProviderControl epURL = new ErrorProviderControl(this, this.txtURL);
                epURL.URL = true;
                epURL.FieldName = "Интернет адрес (URL)";
                errProviders.Add(prefix + "_URL", epURL);

                // Contractor21 attaches the SME provider to lblSME rather than to chkSME, so a
                // mark for this key appears against the label.
                ErrorProviderControl epSME = new ErrorProviderControl(this, this.lblSME);
                epSME.FieldName = "Изпълнителят е МСП";
                errProviders.Add(prefix + "_SME", epSME);
            }
            else
            {
                // ContractingAuthority validates the contact person and both URL boxes; txtURL
                // gets no provider for this type.
                ErrorProviderControl epCP = new ErrorProviderControl(this, this.txtContactPerson);
                epCP.DisableQuotes = true;
                epCP.FieldName = "Лице за контакт";
                errProviders.Add(prefix + "_CPerson", epCP);

                ErrorProviderControl epURL1 = new ErrorProviderControl(this, this.txtCaURL);
                epURL1.URL = true;
                epURL1.FieldName = "Основен адрес (URL)";
                errProviders.Add(prefix + "_URL1", epURL1);

                ErrorProviderControl epURL2 = new ErrorProviderControl(this, this.txtBuyerURL);
                epURL2.URL = true;
                epURL2.FieldName = "Адрес на профила на купувача (URL)";
                errProviders.Add(prefix + "_URL2", epURL2);
            }
        }


        /// <summary>
        /// True only when every input shown for the current type is blank: zero-length text, an
        /// empty NUTS value, and for Contractor no yes/no answer or for Contractor21 an unchecked
        /// box. Country is never checked, so the default "BG" selection does not make a fresh
        /// control count as non-empty.
        /// </summary>
        public bool IsEmpty()
        {
            if (this.AddressType == AType.Contractor)
            {
                return this.txtName.Text.Length == 0 &&
                    this.txtNatNumber.Text.Length == 0 &&
                    this.txtAddress.Text.Length == 0 &&
                    this.txtCity.Text.Length == 0 &&
                    this.nuts.Value.Length == 0 &&
                    this.txtPostalCode.Text.Length == 0 &&
                    this.txtPhone.Text.Length == 0 &&
                    this.txtFax.Text.Length == 0 &&
                    this.txtEmail.Text.Length == 0 &&
                    this.txtURL.Text.Length == 0 &&
                    this.yn.Value == YesNo.NotSelected;
            }
            else if (this.AddressType == AType.Contractor21)
            {
                return this.txtName.Text.Length == 0 &&
                    this.txtNatNumber.Text.Length == 0 &&
                    this.txtAddress.Text.Length == 0 &&
                    this.txtCity.Text.Length == 0 &&
                    this.nuts.Value.Length == 0 &&
                    this.txtPostalCode.Text.Length == 0 &&
                    this.txtPhone.Text.Length == 0 &&
                    this.txtFax.Text.Length == 0 &&
                    this.txtEmail.Text.Length == 0 &&
                    this.txtURL.Text.Length == 0 &&
                    !this.chkSME.Checked;
            }
            else
            {
                return this.txtName.Text.Length == 0 &&
                    this.txtNatNumber.Text.Length == 0 &&
                    this.txtAddress.Text.Length == 0 &&
                    this.txtCity.Text.Length == 0 &&
                    this.nuts.Value.Length == 0 &&
                    this.txtPostalCode.Text.Length == 0 &&
                    this.txtPhone.Text.Length == 0 &&
                    this.txtContactPerson.Text.Length == 0 && 
                    this.txtFax.Text.Length == 0 &&
                    this.txtEmail.Text.Length == 0 &&
                    this.txtCaURL.Text.Length == 0 &&
                    this.txtBuyerURL.Text.Length == 0;
            }
        }

        /// <summary>
        /// Checks presence only: each required field must have at least one character, with no
        /// format checks. ContractingAuthority requires all twelve values, NUTS included.
        /// Contractors require name, address, city, NUTS, postal code, phone, fax and email, plus
        /// the national number only when the country code is "BG", and an answered yes/no group for
        /// Contractor. The contractor URL is not required.
        /// </summary>
        public bool IsCorrect()
        {
            if (this.AddressType == AType.Contractor || AddressType == AType.Contractor21)
            {
                // b2 is the SME requirement: Contractor must have Yes or No chosen; Contractor21
                // always passes, since its checkbox has no unanswered state.
                bool b2 = (this.AddressType == AType.Contractor ? this.yn.Value != YesNo.NotSelected : true);

                // A null CountryCode, when nothing is selected, fails this comparison and takes
                // the branch without the national number. For example, country "DE" with an empty
                // number can still return true.
                if (this.CountryCode == "BG")
                    return this.txtName.Text.Length > 0 &&
                        this.txtNatNumber.Text.Length > 0 &&
                    this.txtAddress.Text.Length > 0 &&
                    this.txtCity.Text.Length > 0 &&
                    this.nuts.Value.Length > 0 &&
                    this.txtPostalCode.Text.Length > 0 &&
                    this.txtPhone.Text.Length > 0 &&
                    this.txtFax.Text.Length > 0 &&
                    this.txtEmail.Text.Length > 0 && b2;
                else
                    return this.txtName.Text.Length > 0 &&
                    this.txtAddress.Text.Length > 0 &&
                    this.txtCity.Text.Length > 0 &&
                    this.nuts.Value.Length > 0 &&
                    this.txtPostalCode.Text.Length > 0 &&
                    this.txtPhone.Text.Length > 0 &&
                    this.txtFax.Text.Length > 0 &&
                    this.txtEmail.Text.Length > 0 && b2;
            }
            else
            {
                return this.txtName.Text.Length > 0 &&
                    this.txtNatNumber.Text.Length > 0 &&
                    this.txtAddress.Text.Length > 0 &&
                    this.txtCity.Text.Length > 0 &&
                    this.nuts.Value.Length > 0 &&
                    this.txtPostalCode.Text.Length > 0 &&
                    this.txtPhone.Text.Length > 0 &&
                    this.txtContactPerson.Text.Length > 0 &&
                    this.txtFax.Text.Length > 0 &&
                    this.txtEmail.Text.Length > 0 &&
                    this.txtCaURL.Text.Length > 0 &&
                    this.txtBuyerURL.Text.Length > 0;
            }
        }

        /// <summary>
        /// Loads fields from a node whose child elements match GetXmlData for the same AddressType.
        /// A node with no children leaves every control unchanged, so the country stays at "BG".
        /// Each lookup casts SelectSingleNode's result and reads InnerText, so a missing element
        /// yields null and a NullReferenceException; the node has to carry every element of its
        /// type's set. Setting CountryCode can fire SelectedIndexChanged and move focus.
        /// </summary>
        public void FillXmlData(XmlNode e)
        {
            if (e.HasChildNodes)
            {
                this.OfficialName = ((XmlElement)e.SelectSingleNode("OfficialName")).InnerText;
                this.NatNumber = ((XmlElement)e.SelectSingleNode("Number")).InnerText;
                this.PostalAddress = ((XmlElement)e.SelectSingleNode("PostalAddress")).InnerText;
                this.City = ((XmlElement)e.SelectSingleNode("City")).InnerText;

                this.NUTS = ((XmlElement)e.SelectSingleNode("NUTS")).InnerText;

                this.PostalCode = ((XmlElement)e.SelectSingleNode("PostalCode")).InnerText;
                this.CountryCode = ((XmlElement)e.SelectSingleNode("Country")).InnerText;
                this.Telephone = ((XmlElement)e.SelectSingleNode("Telephone")).InnerText;
                this.Email = ((XmlElement)e.SelectSingleNode("Email")).InnerText;
                this.Fax = ((XmlElement)e.SelectSingleNode("Fax")).InnerText;

                if (this.AddressType == AType.Contractor)
                {
                    this.URL = ((XmlElement)e.SelectSingleNode("URL")).InnerText;
                    // SME is stored as the integer value of YesNo. Any other text, including
                    // empty, loads as NotSelected.
                    if (((XmlElement)e.SelectSingleNode("SME")).InnerText == ((int)YesNo.Yes).ToString())
                        this.SME = YesNo.Yes;
                    else if (((XmlElement)e.SelectSingleNode("SME")).InnerText == ((int)YesNo.No).ToString())
                        this.SME = YesNo.No;
                    else
                        this.SME = YesNo.NotSelected;
                }
                else if (this.AddressType == AType.Contractor21)
                {
                    this.URL = ((XmlElement)e.SelectSingleNode("URL")).InnerText;
                    // Only the exact text "1" checks the box; empty or any other text leaves it
                    // unchecked, matching GetXmlData's "1"-or-empty output.
                    this.SME21 = ((XmlElement)e.SelectSingleNode("SME")).InnerText == "1";
                }
                else
                {
                    // ContractingAuthority reads ContactPerson, URL1 and URL2 in place of the URL
                    // and SME elements.
                    this.ContactPerson = ((XmlElement)e.SelectSingleNode("ContactPerson")).InnerText;
                    this.URL1 = ((XmlElement)e.SelectSingleNode("URL1")).InnerText;
                    this.URL2 = ((XmlElement)e.SelectSingleNode("URL2")).InnerText;
                }
            }
        }

        /// <summary>
        /// Builds the child elements as a plain string with no root. Field text is inserted as-is,
        /// with no XML escaping; the controls that store the fragment pass it through
        /// Utils.EscapeXml before FillXmlData reads it. The element set depends on AddressType and
        /// must match FillXmlData.
        /// </summary>
        public String GetXmlData()
        {
            // Elements are appended in a fixed order; FillXmlData finds them by name, so it does
            // not depend on that order. An OfficialName of Alfa becomes
            // <OfficialName>Alfa</OfficialName>.
            StringBuilder xml = new StringBuilder();
            xml.Append(String.Format("<OfficialName>{0}</OfficialName>", this.OfficialName));
            xml.Append(String.Format("<Number>{0}</Number>", this.NatNumber));
            xml.Append(String.Format("<PostalAddress>{0}</PostalAddress>", this.PostalAddress));
            xml.Append(String.Format("<City>{0}</City>", this.City));
            xml.Append(String.Format("<NUTS>{0}</NUTS>", this.NUTS));
            xml.Append(String.Format("<PostalCode>{0}</PostalCode>", this.PostalCode));
            // CountryCode is null when nothing is selected; String.Format writes a null argument
            // as an empty string, giving <Country></Country>.
            xml.Append(String.Format("<Country>{0}</Country>", this.CountryCode));
            xml.Append(String.Format("<Telephone>{0}</Telephone>", this.Telephone));
            xml.Append(String.Format("<Email>{0}</Email>", this.Email));
            xml.Append(String.Format("<Fax>{0}</Fax>", this.Fax));
            if (this.AddressType == AType.Contractor)
            {
                xml.Append(String.Format("<URL>{0}</URL>", this.URL));
                // NotSelected is written as an empty element, so it reads back as NotSelected.
                xml.Append(String.Format("<SME>{0}</SME>", this.SME == YesNo.NotSelected ? "" : ((int)this.SME).ToString()));
            }
            else if (this.AddressType == AType.Contractor21)
            {
                xml.Append(String.Format("<URL>{0}</URL>", this.URL));
                // Checked writes "1" and unchecked writes an empty element; FillXmlData reads back
                // only "1" as checked.
                xml.Append(String.Format("<SME>{0}</SME>", this.SME21 ? "1" : ""));
            }
            else
            {
                xml.Append(String.Format("<ContactPerson>{0}</ContactPerson>", this.ContactPerson));
                xml.Append(String.Format("<URL1>{0}</URL1>", this.URL1));
                xml.Append(String.Format("<URL2>{0}</URL2>", this.URL2));
            }

            return xml.ToString();
        }

        /// <summary>
        /// Draws the address as a bordered grid starting at p, width pixels wide. PrintHeight is
        /// the running y offset below p.Y + Printing.Offset and avHeight the space left; both are
        /// updated after every row and passed back by ref. Each row prints labels, then values. As
        /// soon as a row leaves IsClipped set, the method returns false, keeping the rows already
        /// counted in PrintHeight. Returns true when the whole grid fits.
        /// </summary>
        public bool Print(System.Drawing.Graphics g, System.Drawing.Point p, int width,
         ref int avHeight, ref int PrintHeight, ref bool IsClipped)
        {
            // w is the inner width between the two offsets and s one fifth of it, the column unit.
            // Name, contact person, email and URL cells span 3s; number, phone and fax span 2s;
            // city spans 2s; NUTS, postal code and country take s each. With width 640 and an
            // Offset of 10, w = 620 and s = 124. Integer division drops any remainder: w = 623
            // also gives s = 124 and leaves 3 pixels unused at the right.
            int w = width - 2 * Printing.Offset;
            int s = w / 5;

            // h1 keeps the top of the first row so the divider at 3s can span both its label and
            // value lines.
            int h1 = PrintHeight;

            int h2 = Printing.PrintString(g, lblName.Text,
                new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 3, avHeight),
                Printing.LabelFont, ref IsClipped);

            int h3 = Printing.PrintString(g, lblNatNumber.Text,
                new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                Printing.LabelFont, ref IsClipped);

            // The row's height is the taller of its two cells, so a wrapped name pushes the next
            // row down by the full wrap.
            int h = Math.Max(h2, h3);
            PrintHeight += h;
            avHeight -= h;

            if (IsClipped)
                return false;
            else
            {
                int h13 = 0;

                // An empty value prints a newline so the cell still takes one text-line height and
                // the row does not collapse; the same rule holds for every value cell below.
                string t11 = this.OfficialName.Length > 0 ? this.OfficialName : "\n";
                int h11 = Printing.PrintString(g, t11,
                    new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 3, avHeight),
                    Printing.TextFont, ref IsClipped);

                String t12 = this.NatNumber.Length > 0 ? this.NatNumber : "\n";
                int h12 = Printing.PrintString(g, t12,
                    new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                    Printing.TextFont, ref IsClipped);

                h13 = Math.Max(h11, h12);
                PrintHeight += h13;
                avHeight -= h13;

                if (IsClipped)
                    return false;
                else
                {
                    // The horizontal rule closes the row, and the vertical one at p.X + s * 3 runs
                    // from h1 to here. Dividers lack the Offset that the text cells add, so each
                    // sits Offset pixels left of the next cell's text.
                    g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, p.X + width, p.Y + Printing.Offset + PrintHeight);

                    g.DrawLine(new Pen(Printing.BorderColor, 1), p.X + s * 3, p.Y + Printing.Offset + h1, p.X + s * 3, p.Y + Printing.Offset + PrintHeight);

                    int h15 = Printing.PrintString(g, lblAddress.Text,
                        new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, w, avHeight),
                        Printing.LabelFont, ref IsClipped);
                    PrintHeight += h15;
                    avHeight -= h15;

                    if (IsClipped)
                        return false;
                    else
                    {
                        String t16 = this.PostalAddress.Length > 0 ? this.PostalAddress : "\n";
                        int h16 = Printing.PrintString(g, t16,
                            new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, w, avHeight),
                            Printing.TextFont, ref IsClipped);
                        PrintHeight += h16;
                        avHeight -= h16;

                        if (IsClipped)
                            return false;
                        else
                        {
                            g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, p.X + width, p.Y + Printing.Offset + PrintHeight);

                            // h20 keeps the top of the city, NUTS, postal code and country block
                            // for its three dividers at 2s, 3s and 4s.
                            int h20 = PrintHeight;

                            int h21 = Printing.PrintString(g, lblCity.Text,
                               new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                               Printing.LabelFont, ref IsClipped);

                            int h21b = Printing.PrintString(g, lblNUTS.Text,
                               new Rectangle(p.X + Printing.Offset + s * 2, p.Y + Printing.Offset + PrintHeight, s , avHeight),
                               Printing.LabelFont, ref IsClipped);

                            int h22 = Printing.PrintString(g, lblPostalCode.Text,
                               new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s, avHeight),
                               Printing.LabelFont, ref IsClipped);

                            int h23 = Printing.PrintString(g, lblCountry.Text,
                               new Rectangle(p.X + Printing.Offset + s * 4, p.Y + Printing.Offset + PrintHeight, s, avHeight),
                               Printing.LabelFont, ref IsClipped);

                            // The label row advances by h21, the City label's height; the other
                            // three label heights do not enter the row height.
                            PrintHeight += h21;
                            avHeight -= h21;

                            if (IsClipped)
                                return false;
                            else
                            {
                                int h26 = 0;

                                string t21 = this.City.Length > 0 ? this.City : "\n";
                                int h24 = Printing.PrintString(g, t21,
                                   new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                                   Printing.TextFont, ref IsClipped);

                                string t21b = this.NUTS.Length > 0 ? this.NUTS : "\n";
                                int h24b = Printing.PrintString(g, t21b,
                                   new Rectangle(p.X + Printing.Offset + s * 2, p.Y + Printing.Offset + PrintHeight, s , avHeight),
                                   Printing.TextFont, ref IsClipped);


                                string t22 = this.PostalCode.Length > 0 ? this.PostalCode : "\n";
                                int h25 = Printing.PrintString(g, t22,
                                    new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s, avHeight),
                                    Printing.TextFont, ref IsClipped);

                                // Only CountryCode is also checked for null, since it returns null
                                // with no selection; the other values come from text boxes or the
                                // NUTS selector.
                                string t23 = this.CountryCode != null && this.CountryCode.Length > 0 ? this.CountryCode : "\n";
                                int h26pom = Printing.PrintString(g, t23,
                                    new Rectangle(p.X + Printing.Offset + s * 4, p.Y + Printing.Offset + PrintHeight, s, avHeight),
                                    Printing.TextFont, ref IsClipped);

                                h26 = Utils.Max(new int[] {h24, h24b,  h25, h26pom});


                                PrintHeight += h26;
                                avHeight -= h26;

                                if (IsClipped)
                                    return false;
                                else
                                {
                                    g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, p.X + width, p.Y + Printing.Offset + PrintHeight);

                                    g.DrawLine(new Pen(Printing.BorderColor, 1), p.X + s * 2, p.Y + Printing.Offset + h20, p.X + s * 2, p.Y + Printing.Offset + PrintHeight);
                                    g.DrawLine(new Pen(Printing.BorderColor, 1), p.X + s * 3, p.Y + Printing.Offset + h20, p.X + s * 3, p.Y + Printing.Offset + PrintHeight);
                                    g.DrawLine(new Pen(Printing.BorderColor, 1), p.X + s * 4, p.Y + Printing.Offset + h20, p.X + s * 4, p.Y + Printing.Offset + PrintHeight);


                                    int h30, h31, h32, h33, h34;

                                    // Contractor types print email|phone, URL|fax and an SME row;
                                    // ContractingAuthority prints contact person|phone, email|fax
                                    // and then the full-width URL section.
                                    if (this.AddressType == AType.Contractor || this.AddressType == AType.Contractor21)
                                    {
                                        h30 = PrintHeight;

                                        h31 = Printing.PrintString(g, lblEmail.Text,
                                          new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 3, avHeight),
                                          Printing.LabelFont, ref IsClipped);

                                        h32 = Printing.PrintString(g, lblPhone.Text,
                                            new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                                            Printing.LabelFont, ref IsClipped);

                                        // This label row advances by h32, the Phone label's
                                        // height; h31 does not enter it.
                                        PrintHeight += h32;
                                        avHeight -= h32;

                                        if (IsClipped)
                                            return false;
                                        else
                                        {

                                            int h34_1 = 0;

                                            String t31 = this.Email.Length > 0 ? this.Email : "\n";
                                            int h33_1 = Printing.PrintString(g, t31,
                                                new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 3, avHeight),
                                                Printing.TextFont, ref IsClipped);

                                            String t32 = this.Telephone.Length > 0 ? this.Telephone : "\n";
                                            int h34_1_1 = Printing.PrintString(g, t32,
                                                   new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                                                   Printing.TextFont, ref IsClipped);

                                            h34_1 = Math.Max(h33_1, h34_1_1);

                                            PrintHeight += h34_1;
                                            avHeight -= h34_1;
                                            if (IsClipped)
                                                return false;
                                            else
                                            {
                                                g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, p.X + width, p.Y + Printing.Offset + PrintHeight);

                                                g.DrawLine(new Pen(Printing.BorderColor, 1), p.X + s * 3, p.Y + Printing.Offset + h30, p.X + s * 3, p.Y + Printing.Offset + PrintHeight);

                                                // h33 keeps the top of the URL and fax block for its
                                                // divider at 3s.
                                                h33 = PrintHeight;

                                                h31 = Printing.PrintString(g, lblURL.Text,
                                                      new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 3, avHeight),
                                                      Printing.LabelFont, ref IsClipped);

                                                h34 = Printing.PrintString(g, lblFax.Text,
                                                    new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                                                    Printing.LabelFont, ref IsClipped);

                                                // The URL and fax label row advances by h34, the Fax
                                                // label's height.
                                                PrintHeight += h34;
                                                avHeight -= h34;

                                                if (IsClipped)
                                                    return false;
                                                else
                                                {

                                                    int h35_1 = 0;

                                                    String t33m = this.URL.Length > 0 ? this.URL : "\n";
                                                    int h34_1_1_1 = Printing.PrintString(g, t33m,
                                                        new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 3, avHeight),
                                                        Printing.TextFont, ref IsClipped);

                                                    String t34 = this.Fax.Length > 0 ? this.Fax : "\n";
                                                    int h36 = Printing.PrintString(g, t34,
                                                        new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                                                        Printing.TextFont, ref IsClipped);

                                                    h35_1 = Math.Max(h34_1_1_1, h36);

                                                    PrintHeight += h35_1;
                                                    avHeight -= h35_1;
                                                    if (IsClipped)
                                                        return false;
                                                    else
                                                    {
                                                        g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, p.X + width, p.Y + Printing.Offset + PrintHeight);

                                                        g.DrawLine(new Pen(Printing.BorderColor, 1), p.X + s * 3, p.Y + Printing.Offset + h33, p.X + s * 3, p.Y + Printing.Offset + PrintHeight);

                                                        int h36_1 = 0;
                                                        // Contractor prints the SME caption across the full
                                                        // width, and PrintYesNoGroup draws the yes/no boxes
                                                        // GroupYesNoOffset in from the right edge on the
                                                        // same line; only the caption's height advances the
                                                        // row. Contractor21 prints a single box-and-text
                                                        // entry through PrintBoxText with the checkbox
                                                        // state.
                                                        if (this.AddressType == AType.Contractor)
                                                        {
                                                            h36_1 = Printing.PrintString(g, lblSME.Text,
                                                                new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, w, avHeight),
                                                                Printing.LabelFont, ref IsClipped);

                                                            Printing.PrintYesNoGroup(g, new Point(p.X + width - Printing.GroupYesNoOffset, p.Y + Printing.Offset + PrintHeight), yn.Value);
                                                        }
                                                        else
                                                        {
                                                            h36_1 = Printing.PrintBoxText(g, new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, w, avHeight),
                                                               chkSME.Checked, lblSME.Text, ref IsClipped);
                                                        }

                                                        PrintHeight += h36_1;
                                                        avHeight -= h36_1;
                                                        if (IsClipped)
                                                            return false;
                                                        else
                                                        {
                                                            // Visible is true after SMEAdditionalText got a
                                                            // non-null value; WinForms also reports false while
                                                            // any parent control is hidden, and then this line
                                                            // is not printed.
                                                            if (lblSMEAdditional.Visible)
                                                            {
                                                                int h36_2 = Printing.PrintString(g, lblSMEAdditional.Text,
                                                                    new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, w, avHeight),
                                                                    Printing.LabelFontItalic, ref IsClipped);

                                                                PrintHeight += h36_2;
                                                                avHeight -= h36_2;
                                                                if (IsClipped)
                                                                    return false;
                                                            }

                                                            // The closing rule is drawn after the optional
                                                            // italic line, so it sits under whichever came last.
                                                            g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, p.X + width, p.Y + Printing.Offset + PrintHeight);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // h40 keeps the top of the contact person and phone block
                                        // for its divider at 3s.
                                        int h40 = PrintHeight;

                                        int h41 = Printing.PrintString(g, lblContactPerson.Text,
                                          new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 3, avHeight),
                                          Printing.LabelFont, ref IsClipped);

                                        h32 = Printing.PrintString(g, lblPhone.Text,
                                            new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                                            Printing.LabelFont, ref IsClipped);

                                        // This label row advances by h32, the Phone label's
                                        // height.
                                        PrintHeight += h32;
                                        avHeight -= h32;

                                        if (IsClipped)
                                            return false;
                                        else
                                        {
                                            int h43 = 0;
                                            int h42 = 0;
                                            int h43_1 = 0;

                                            String t41 = this.ContactPerson.Length > 0 ? this.ContactPerson : "\n";
                                            h42 = Printing.PrintString(g, t41,
                                                new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 3, avHeight),
                                                Printing.TextFont, ref IsClipped);

                                            String t42 = this.Telephone.Length > 0 ? this.Telephone : "\n";
                                            h43_1 = Printing.PrintString(g, t42,
                                                   new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                                                   Printing.TextFont, ref IsClipped);

                                            h43 = Math.Max(h42, h43_1);

                                            PrintHeight += h43;
                                            avHeight -= h43;
                                            if (IsClipped)
                                                return false;
                                            else
                                            {
                                                g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, p.X + width, p.Y + Printing.Offset + PrintHeight);

                                                g.DrawLine(new Pen(Printing.BorderColor, 1), p.X + s * 3, p.Y + Printing.Offset + h40, p.X + s * 3, p.Y + Printing.Offset + PrintHeight);

                                                h34 = PrintHeight;

                                                h31 = Printing.PrintString(g, lblEmail.Text,
                                                      new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 3, avHeight),
                                                      Printing.LabelFont, ref IsClipped);

                                                int h36 = Printing.PrintString(g, lblFax.Text,
                                                    new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                                                    Printing.LabelFont, ref IsClipped);

                                                // This label row advances by h31, the Email label's
                                                // height; h36 does not enter it.
                                                PrintHeight += h31;
                                                avHeight -= h31;

                                                if (IsClipped)
                                                    return false;
                                                else
                                                {
                                                    int h34_2 = 0;
                                                    int h36_1 = 0;
                                                    int h34_1_2 = 0;

                                                    String t33m = this.Email.Length > 0 ? this.Email : "\n";
                                                    h34_2 = Printing.PrintString(g, t33m,
                                                        new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, s * 3, avHeight),
                                                        Printing.TextFont, ref IsClipped);

                                                    String t34 = this.Fax.Length > 0 ? this.Fax : "\n";
                                                    h36_1 = Printing.PrintString(g, t34,
                                                        new Rectangle(p.X + Printing.Offset + s * 3, p.Y + Printing.Offset + PrintHeight, s * 2, avHeight),
                                                        Printing.TextFont, ref IsClipped);

                                                    h34_1_2 = Math.Max(h34_2, h36_1);

                                                    PrintHeight += h34_1_2;
                                                    avHeight -= h34_1_2;
                                                    if (IsClipped)
                                                        return false;
                                                    else
                                                    {
                                                        g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, p.X + width, p.Y + Printing.Offset + PrintHeight);

                                                        g.DrawLine(new Pen(Printing.BorderColor, 1), p.X + s * 3, p.Y + Printing.Offset + h34, p.X + s * 3, p.Y + Printing.Offset + PrintHeight);

                                                        int h40_1 = 0;

                                                        // The URL section is full width: the bold heading,
                                                        // then each URL label and each value on its own row,
                                                        // with no vertical dividers.
                                                        h40_1 = Printing.PrintString(g, lblMulURL.Text,
                                                            new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, w, avHeight),
                                                            Printing.LabelFont, ref IsClipped);

                                                        PrintHeight += h40_1;
                                                        avHeight -= h40_1;
                                                        if (IsClipped)
                                                            return false;
                                                        else
                                                        {
                                                            int h44 = Printing.PrintString(g, lblCaURL.Text,
                                                                new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, w, avHeight),
                                                                Printing.LabelFont, ref IsClipped);

                                                            PrintHeight += h44;
                                                            avHeight -= h44;
                                                            if (IsClipped)
                                                                return false;
                                                            else
                                                            {
                                                                String t44 = this.URL1.Length > 0 ? this.URL1 : "\n";
                                                                int h45 = Printing.PrintString(g, t44,
                                                                    new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, w, avHeight),
                                                                    Printing.TextFont, ref IsClipped);

                                                                PrintHeight += h45;
                                                                avHeight -= h45;
                                                                if (IsClipped)
                                                                    return false;
                                                                else
                                                                {
                                                                    int h46 = Printing.PrintString(g, lblBuyerURL.Text,
                                                                        new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, w, avHeight),
                                                                        Printing.LabelFont, ref IsClipped);

                                                                    PrintHeight += h46;
                                                                    avHeight -= h46;
                                                                    if (IsClipped)
                                                                        return false;
                                                                    else
                                                                    {
                                                                        String t46 = this.URL2.Length > 0 ? this.URL2 : "\n";
                                                                        int h47 = Printing.PrintString(g, t46,
                                                                            new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, w, avHeight),
                                                                            Printing.TextFont, ref IsClipped);

                                                                        PrintHeight += h47;
                                                                        avHeight -= h47;
                                                                        if (IsClipped)
                                                                            return false;
                                                                        else
                                                                        {
                                                                            g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, p.X + width, p.Y + Printing.Offset + PrintHeight);

                                                                            // Only the ContractingAuthority path returns here;
                                                                            // contractor paths that fit fall through to the
                                                                            // return true below.
                                                                            return true;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }                                                    
                                                }
                                            }
                                        }
                                    }

                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Write-only. Any non-null string, empty included, becomes the text and shows the label;
        /// null hides it and keeps the old text. Print includes the line only while the label reads
        /// as visible.
        /// </summary>
        public String SMEAdditionalText
        {
            set
            {
                if (value != null)
                {
                    lblSMEAdditional.Text = value;
                    lblSMEAdditional.Visible = true;
                }
                else
                {
                    lblSMEAdditional.Visible = false;
                }
            }
        }

        /// <summary>
        /// Write-only. Assigning false removes the last character of lblNatNumber's text, which in
        /// the designer text is the trailing ² marker. Each further false removes one more
        /// character, an empty text makes Substring throw ArgumentOutOfRangeException, and true
        /// changes nothing. Print outputs the label text, so the change shows there too.
        /// </summary>
        public bool HasLegend
        {
            set
            {
                if (value == false)
                {
                    lblNatNumber.Text = lblNatNumber.Text.Substring(0, lblNatNumber.Text.Length - 1);
                }
            }
        }

        /// <summary>
        /// Write-only setter for phoneValidateTED; it has effect only if set before
        /// GetErrorProviders, which reads the flag once.
        /// </summary>
        public bool PhoneValidateTED
        {
            set
            {
                this.phoneValidateTED = value;
            }
        }

        /// <summary>
        /// Shows or hides the delete button; while hidden, OnDeleteEvent cannot be raised from the
        /// UI.
        /// </summary>
        public bool CanDelete
        {
            set
            {
                btnDelete.Visible = value;
            }
        }

        #region Properties

        /// <summary>
        /// These properties keep no state of their own; each reads or writes a child control
        /// directly, so FillXmlData, GetXmlData and Print see exactly what is on screen.
        /// </summary>
        public String OfficialName
        {
            get { return this.txtName.Text; }
            set { this.txtName.Text = value; }
        }

        public String NatNumber
        {
            get { return this.txtNatNumber.Text; }
            set { this.txtNatNumber.Text = value; }
        }

        public String PostalAddress
        {
            get { return this.txtAddress.Text; }
            set { this.txtAddress.Text = value; }
        }

        /// <summary>
        /// Reads and writes the NUTSCode selector's Value instead of a text box.
        /// </summary>
        public String NUTS
        {
            get { return this.nuts.Value; }
            set
            {
                this.nuts.Value = value;
            }
        }

        public String City
        {
            get { return this.txtCity.Text; }
            set { this.txtCity.Text = value; }
        }

        public String PostalCode
        {
            get { return this.txtPostalCode.Text; }
            set { this.txtPostalCode.Text = value; }
        }

        /// <summary>
        /// Returns null when nothing is selected; Print then leaves the cell blank.
        /// </summary>
        public String CountryCode
        {
            get { return (String)this.cbCountry.SelectedValue; }
            set { this.cbCountry.SelectedValue = value; }
        }

        public String CountryName
        {
            get { return this.cbCountry.SelectedItem.ToString(); }
            set { this.cbCountry.SelectedItem = value; }
        }

        public String ContactPerson
        {
            get { return this.txtContactPerson.Text; }
            set { this.txtContactPerson.Text = value; }
        }

        public String Telephone
        {
            get { return this.txtPhone.Text; }
            set { this.txtPhone.Text = value; }
        }

        public String Email
        {
            get { return this.txtEmail.Text; }
            set { this.txtEmail.Text = value; }
        }

        public String Fax
        {
            get { return this.txtFax.Text; }
            set { this.txtFax.Text = value; }
        }

        public String URL1
        {
            get { return this.txtCaURL.Text; }
            set { this.txtCaURL.Text = value; }
        }

        public String URL2
        {
            get { return this.txtBuyerURL.Text; }
            set { this.txtBuyerURL.Text = value; }
        }

        public String URL
        {
            get { return this.txtURL.Text; }
            set { this.txtURL.Text = value; }
        }

        /// <summary>
        /// Backed by yn, the Contractor input; GetXmlData writes its integer value, or an empty
        /// element for NotSelected.
        /// </summary>
        public YesNo SME
        {
            get { return this.yn.Value; }
            set { this.yn.Value = value; }
        }

        /// <summary>
        /// Backed by chkSME, the Contractor21 input; it keeps its value for other types but is not
        /// saved there.
        /// </summary>
        public bool SME21
        {
            get { return this.chkSME.Checked; }
            set { this.chkSME.Checked = value; }
        }
        #endregion
              
        /// <summary>
        /// Disposes the designer container only when disposing is true. Then, on every call, it
        /// unhooks the two handlers wired in InitializeComponent and clears the tooltip. ttClear
        /// was created with components, so components.Dispose already covers it; setting the field
        /// to null makes a second Dispose skip the tooltip block.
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

            // Removing with a new delegate works because delegate equality compares target and
            // method.
            btnDelete.Click -= new EventHandler(this.btnDelete_Click);
            this.cbCountry.SelectedIndexChanged -= new EventHandler(this.cbCountry_SelectedIndexChanged);

            if (ttClear != null)
            {
                ttClear.RemoveAll();
                ttClear.Dispose();
                ttClear = null;
            }
            base.Dispose(disposing);
        }

        #region Events handling

        /// <summary>
        /// Forwards the click as OnDeleteEvent, with this control as source; with no subscribers
        /// nothing happens.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (OnDeleteEvent != null) OnDeleteEvent(this, e);
        }

        /// <summary>
        /// Runs on every selection change and moves focus to the contact person box. That includes
        /// the default "BG" set in the constructor and CountryCode assignments from FillXmlData.
        /// </summary>
        private void cbCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.txtContactPerson.Focus();
        }

        /// <summary>
        /// Lets through control characters such as Backspace and any character Char.IsDigit
        /// accepts, which includes decimal digits of other scripts; Handled = true drops the rest.
        /// Only typed keys are filtered: text assigned through NatNumber or FillXmlData bypasses
        /// this check, and typing is capped by MaxLength 13.
        /// </summary>
        private void txtNatNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        #endregion
    }
}
