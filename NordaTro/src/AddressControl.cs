/*
 * A WinForms address block that builds its input rows from two hashtables, lets the user edit
 * them, exchanges their values as a keyed hashtable, validates them, and both lays them out on
 * screen and prints them. The constructor runs InitializeComponent, then SetProperties, which
 * stores label texts and option flags, then InitComponents and SetFields, which decide which rows
 * exist, fill defaults and register one ErrorProviderControl per field in errProviders. GetData
 * and SetData map the same field keys to and from the controls. ValidateData combines per-field
 * checks with cross-field rules. ControlLoad and Print walk the rows in the same order to stack
 * them vertically, and changes in the three radio lists are forwarded through
 * OnAddressSelectedEvent.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;
using ROPCommon = TELVEVEL.Common;

namespace NordaTro
{
    /// <summary>
    /// Uses members inherited from BaseControl (errProviders, comData, FldDelimiter, Offset,
    /// PrintHeight, IsClipped, the print fonts, BorderColor, ControlHeight and BaseDraw), so every
    /// method here reads or writes that shared state as well as its own fields.
    /// </summary>
    public class AddressControl : BaseControl
    {
        #region Fields
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label lblCity;
        private System.Windows.Forms.Label lblPostalCode;
        private System.Windows.Forms.Label lblCountry;
        private System.Windows.Forms.Label lblContactPoint;
        private System.Windows.Forms.Label lblContactPerson;
        private System.Windows.Forms.Label lblPhone;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Label lblFax;
        private System.Windows.Forms.Label lblURL;
        private System.Windows.Forms.Label lblMulURL;
        private System.Windows.Forms.Label lblCaURL;
        private System.Windows.Forms.Label lblBuyerURL;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.TextBox txtCity;
        private System.Windows.Forms.TextBox txtPostalCode;
        private System.Windows.Forms.TextBox txtCountry;
        private System.Windows.Forms.TextBox txtContactPoint;
        private System.Windows.Forms.TextBox txtContactPerson;
        private System.Windows.Forms.TextBox txtPhone;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.TextBox txtFax;
        private System.Windows.Forms.TextBox txtURL;
        private System.Windows.Forms.TextBox txtCaURL;
        private System.Windows.Forms.TextBox txtBuyerURL;
        /// <summary>
        /// Holds the one-URL layout (lblURL, txtURL). pnlMulURL holds the layout with two to four
        /// URL rows. After SetFields at most one of showSingleURL and showMulURL is true, so at
        /// most one of these panels is shown by ControlLoad.
        /// </summary>
        private System.Windows.Forms.Panel pnlSingleURL;
        private System.Windows.Forms.Panel pnlMulURL;
        /// <summary>
        /// The three address panels are hidden by InitComponents and made visible again only when
        /// SetFields finds the matching HasInfoAddress, HasDocAddress or HasBidAddress key.
        /// ControlLoad and Print test their Visible flag to decide whether to include them.
        /// </summary>
        private System.Windows.Forms.Label lblInfoAddress;
        private System.Windows.Forms.Panel pnlInfoAddress;
        private System.Windows.Forms.Panel pnlDocAddress;
        private System.Windows.Forms.Label lblDocAddress;
        private System.Windows.Forms.Panel pnlBidAddress;
        private System.Windows.Forms.Label lblBidAddress;

        /// <summary>
        /// Shown only when SetProperties finds an AddressesLabel property. ControlLoad and Print
        /// place it between the info-address panel and the doc-address panel, in a bold font.
        /// </summary>
        private System.Windows.Forms.Label lblAddressesLabel;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// These controls start hidden in the designer. SetFields shows the URL3 pair, the URL4
        /// pair and the sub text only when those field keys are configured, and GetData,
        /// ControlLoad and Print then test txtEInfoURL.Visible and txtEOfferURL.Visible.
        /// </summary>
        private System.Windows.Forms.Label lblEInfo;
        private System.Windows.Forms.TextBox txtEInfoURL;
        private System.Windows.Forms.Label lblEOffer;
        private System.Windows.Forms.TextBox txtEOfferURL;
        private System.Windows.Forms.Label lblMulURLSub;
        /// <summary>
        /// Hidden until SetFields sees a Number field. Its error provider is stored under
        /// "NatNumber", not "Number", which matters to callers of AddSkipControlValidation.
        /// </summary>
        private System.Windows.Forms.TextBox txtNatNumber;
        private System.Windows.Forms.Label lblNatNumber;
        /// <summary>
        /// Used instead of txtCountry when the Country field carries a NomName. countryCB records
        /// that choice, and GetData, SetData, ValidateData, ControlLoad and Print all branch on it.
        /// </summary>
        private System.Windows.Forms.ComboBox cbCountry;
        /// <summary>
        /// Replaced in SetFields by the table passed to the constructor. GetData then emits a value
        /// only for keys present in this table, so the configured field set and the output keys
        /// always match.
        /// </summary>
        private Hashtable htFields = new Hashtable();
        /// <summary>
        /// Created only in SetFields when the matching Has...Address key exists. Otherwise these
        /// stay null, which is why Dispose checks them before unsubscribing.
        /// </summary>
        private NordaTro.CustomControls.RadioButtonList rblInfoAddress;
        private NordaTro.CustomControls.RadioButtonList rblDocAddress;
        private NordaTro.CustomControls.RadioButtonList rblBidAddress;
        
        /// <summary>
        /// Filled from comData.GetNom with the nomenclature behind each radio list. Print reads
        /// their Key, Value and ID columns again to rebuild the printed option list.
        /// </summary>
        private DataTable tblInfoAddress = new DataTable();
        private DataTable tblDocAddress = new DataTable();
        private DataTable tblBidAddress = new DataTable();

        /// <summary>
        /// Graphics passed to the constructor. ControlLoad uses it for MeasureString and SetFields
        /// hands it to each RadioButtonList. Print receives its own Graphics parameter with the
        /// same name, which hides this field inside Print.
        /// </summary>
        private Graphics g;
        /// <summary>
        /// Start false. SetFields sets showSingleURL when only URL1 is configured and showMulURL as
        /// soon as URL2, URL3 or URL4 is present. Because each later URL block clears
        /// showSingleURL, the two are never both true, and GetData never adds "URL1" twice.
        /// </summary>
        private bool showSingleURL = false;
        private bool showMulURL = false;
        /// <summary>
        /// Set only when the ContactPoints or ForTheAttentionOf field exists. ControlLoad and Print
        /// test these flags, not the controls' Visible state, to decide whether to lay out and
        /// print those rows.
        /// </summary>
        private bool hasContactPoint = false;
        private bool hasContactPerson = false;
        /// <summary>
        /// Enable the all-or-none checks in ValidateData. checkRequired includes the phone,
        /// checkRequiredExclPhone leaves it out, and either can be on independently.
        /// </summary>
        private bool checkRequired = false;
        private bool checkRequiredExclPhone = false;
        /// <summary>
        /// When set, the matching radio list gets a clear option even if its field is required. An
        /// optional field gets one anyway.
        /// </summary>
        private bool infoAddresClear = false;
        private bool docAddresClear = false;
        private bool bidAddresClear = false;
        /// <summary>
        /// Defaults to true, so the multi-URL sub text appears with URL3 or URL4 unless the
        /// ShowURLSubText property is "0".
        /// </summary>
        private bool showURLSubText = true;
        /// <summary>
        /// Set when the ValidationFormat property is "TED". It switches the phone, fax and email
        /// providers to their TED variants and replaces the non-TED cross-field rules in
        /// ValidateData with a single all-or-nothing rule.
        /// </summary>
        private bool isTEDValidationFormat = false;
        /// <summary>
        /// True when the country is edited through cbCountry rather than txtCountry.
        /// </summary>
        private bool countryCB = false;
        /// <summary>
        /// Set by the HasClear property. It shows the clear button and label, shifts the title in
        /// ControlLoad, and lets GetData return an empty table when every visible text box is
        /// empty.
        /// </summary>
        private bool hasClear = false;
        
        /// <summary>
        /// Created at field initialisation so InitComponents can configure and add them. They are
        /// not part of the designer layout.
        /// </summary>
        private System.Windows.Forms.Button btnClear = new Button();
        private System.Windows.Forms.Label lblClear = new Label();

        /// <summary>
        /// Tooltip for btnClear that shows the same resource text as lblClear.
        /// </summary>
        private System.Windows.Forms.ToolTip ttClear;


        // Skip field validation
        private ArrayList skipControlValidation = new ArrayList();
        #endregion

        #region Init
        /// <summary>
        /// The order of these calls matters. SetProperties sets hasClear, isTEDValidationFormat,
        /// showURLSubText and the clear flags, which InitComponents and SetFields then read.
        /// SetFields runs last so the field names it writes into the labels replace the texts that
        /// SetProperties chose.
        /// </summary>
        public AddressControl(System.Drawing.Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            InitializeComponent();
            this.g = g;
            SetProperties(htProperties);
            InitComponents();
            SetFields(htFields);
        }

        /// <summary>
        /// Hides the three address panels and creates the clear button and label. Their positions
        /// are set later in ControlLoad.
        /// </summary>
        private void InitComponents()
        {
            #region Signs
            // Start hidden so only the address panels that SetFields re-enables are laid out and
            // printed.
            pnlInfoAddress.Visible = false;
            pnlDocAddress.Visible = false;
            pnlBidAddress.Visible = false;
            #endregion

            #region "Clear" button

            // Builds a 12×12 flat image button wired to Clear_Click. It is enabled and visible
            // only when hasClear was set by SetProperties, which is why InitComponents must run
            // after SetProperties.
            btnClear.Image = TELVEVEL.Common.Resources.ResMan.GetImage("clear_7.png");
            btnClear.FlatStyle = FlatStyle.Flat;
            btnClear.ImageAlign = ContentAlignment.MiddleCenter;
            btnClear.BackColor = SystemColors.Control;
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(12, 12);
            btnClear.Click += new EventHandler(Clear_Click);
            btnClear.Enabled = hasClear;
            btnClear.Visible = hasClear;
                
            // SetChildIndex with 0 moves the control to the front of the z-order so nothing else
            // on the control covers it.
            this.Controls.Add(btnClear);
            this.Controls.SetChildIndex(btnClear, 0);
   
            lblClear.Text = TELVEVEL.Common.Resources.ResMan.GetString("clearTextAddress");
            lblClear.Visible = hasClear;
                
            this.Controls.Add(lblClear);
            this.Controls.SetChildIndex(lblClear, 0);

            ttClear = new ToolTip();
            ttClear.SetToolTip(btnClear, TELVEVEL.Common.Resources.ResMan.GetString("clearTextAddress"));
            #endregion
        }

        /// <summary>
        /// Reads optional display texts and option flags. A missing key leaves the designer text or
        /// the field default in place. The boolean options switch on only for the exact string "1",
        /// or "0" for ShowURLSubText and "TED" for ValidationFormat, so any other value, such as
        /// "true", is ignored.
        /// </summary>
        private void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("Title"))
            {
                lblTitle.Text = htProperties["Title"].ToString(); 
            }
            if (htProperties.ContainsKey("URL1Text"))
            {
                lblCaURL.Text = htProperties["URL1Text"].ToString();
            }
            if (htProperties.ContainsKey("URL2Text"))
            {
                lblBuyerURL.Text = htProperties["URL2Text"].ToString();
            }
            if (htProperties.ContainsKey("URL3Text"))
            {
                lblEInfo.Text = htProperties["URL3Text"].ToString();
            }
            if (htProperties.ContainsKey("URL4Text"))
            {
                lblEOffer.Text = htProperties["URL4Text"].ToString();
            }
            if (htProperties.ContainsKey("SingleURLText"))
            {
                lblURL.Text = htProperties["SingleURLText"].ToString();
            }
            if (htProperties.ContainsKey("InfoAddressText"))
            {
                lblInfoAddress.Text = htProperties["InfoAddressText"].ToString();
            }
            if (htProperties.ContainsKey("DocAddressText"))
            {
                lblDocAddress.Text = htProperties["DocAddressText"].ToString();
            }
            if (htProperties.ContainsKey("BidAddressText"))
            {
                lblBidAddress.Text = htProperties["BidAddressText"].ToString();
            }
            // The only property here that also controls visibility. Without it the label stays
            // hidden, and ControlLoad and Print skip it.
            if (htProperties.ContainsKey("AddressesLabel"))
            {
                lblAddressesLabel.Text = htProperties["AddressesLabel"].ToString();
                lblAddressesLabel.Visible = true;
            }
            else
            {
                lblAddressesLabel.Visible = false;
            }
            // This text is overwritten by SetFields when an OfficialName field is configured,
            // because SetFields copies fld.Name into the same label.
            if (htProperties.ContainsKey("OfficialName"))
            {
                lblName.Text = htProperties["OfficialName"].ToString(); 
            }
            // Picks one of two fixed sets of texts for the address, contact point, contact person,
            // email and multi-URL labels. Only the value "1" selects the first set. As with
            // OfficialName, SetFields later replaces the texts of those labels whose fields are
            // configured.
            if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
            {
                lblAddress.Text = "Пощенски адрес:";
                lblContactPoint.Text = "Адрес за контакти:";
                lblContactPerson.Text = "На вниманието на:";
                lblEmail.Text = "Адрес на електронна поща:";
                lblMulURL.Text = "Интернет адрес/и (в приложимите случаи)";
            }
            else
            {
                lblAddress.Text = "Адрес:";
                lblContactPoint.Text = "За контакти:";
                lblContactPerson.Text = "Лице/а за контакт:";
                lblEmail.Text = "Електронна поща:";
                lblMulURL.Text = "Интернет адрес/и (когато е приложимо)";
            }
            // These flags are consumed only when SetFields builds the matching radio list, where
            // each is ORed with the field's Optional flag.
            if (htProperties.ContainsKey("InfoAddressClear") &&
                    htProperties["InfoAddressClear"].ToString().Equals("1"))
                infoAddresClear = true;
            if (htProperties.ContainsKey("DocAddressClear") &&
                    htProperties["DocAddressClear"].ToString().Equals("1"))
                docAddresClear = true;
            if (htProperties.ContainsKey("BidAddressClear") &&
                    htProperties["BidAddressClear"].ToString().Equals("1"))
                bidAddresClear = true;
            if (htProperties.ContainsKey("ShowURLSubText") &&
                    htProperties["ShowURLSubText"].ToString() == "0")
                showURLSubText = false;
            // ValidateFields and ValidateFieldsExclPhone are read independently. If both are "1",
            // ValidateData runs both all-or-none checks.
            if (htProperties.ContainsKey("ValidateFields") &&
                    htProperties["ValidateFields"].ToString().Equals("1"))
                checkRequired = true;
            if (htProperties.ContainsKey("ValidateFieldsExclPhone") &&
                    htProperties["ValidateFieldsExclPhone"].ToString().Equals("1"))
                checkRequiredExclPhone = true;
            if (htProperties.ContainsKey("HasClear") &&
                    htProperties["HasClear"].ToString() == "1")
                hasClear = true;

	        if (htProperties.ContainsKey("ValidationFormat") &&
                    htProperties["ValidationFormat"].ToString() == "TED")
                isTEDValidationFormat = true;

        }

        /// <summary>
        /// For each configured field key, fills the control with fld.DefValue, takes the label text
        /// from fld.Name, and registers an ErrorProviderControl in errProviders with Required set
        /// to the inverse of fld.Optional. Keys that are not present either hide their row or leave
        /// it at designer defaults. errProviders.Add is a Hashtable add, so calling this twice on
        /// the same instance would fail on duplicate keys.
        /// </summary>
        private void SetFields(Hashtable htFlds)
        {
            htFields = htFlds;

            FieldData fld;

            // Passed unchanged as the second constructor argument of each RadioButtonList created
            // below.
            int paddingInPanel = 446;

            // DisableQuotes is set on the free-text providers. The phone, fax and email providers
            // instead get a format flag.
            if (htFields.ContainsKey("OfficialName"))
            {
                fld = (FieldData)htFields["OfficialName"];
                txtName.Text = fld.DefValue;
                lblName.Text = fld.Name;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtName);
                errCtrl.DisableQuotes = true;
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errProviders.Add("OfficialName", errCtrl);

            }
            // The national number row is hidden in the designer and appears only through this
            // block. Its provider gets the EIK flag and is keyed "NatNumber".
            if (htFields.ContainsKey("Number"))
            {
                fld = (FieldData)htFields["Number"];
                txtNatNumber.Text = fld.DefValue;
                txtNatNumber.Visible = true;
                lblNatNumber.Text = fld.Name;
                lblNatNumber.Visible = true;
                ErrorProviderControl errCtrlNat = new ErrorProviderControl(this, txtNatNumber);
                errCtrlNat.EIK = true;
                errCtrlNat.Required = !fld.Optional;
                errCtrlNat.FieldName = fld.Name;
                errProviders.Add("NatNumber", errCtrlNat);
            }
            if (htFields.ContainsKey("PostalAddress"))
            {
                fld = (FieldData)htFields["PostalAddress"];
                txtAddress.Text = fld.DefValue;
                lblAddress.Text = fld.Name;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtAddress);
                errCtrl.DisableQuotes = true;
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errProviders.Add("PostalAddress", errCtrl);
            }

            // Town, PostalCode and Country hide their own row when missing. ControlLoad and Print
            // lay out the combined city/postal/country row if any one of the three text boxes is
            // still visible.
            if (htFields.ContainsKey("Town"))
            {
                fld = (FieldData)htFields["Town"];
                txtCity.Text = fld.DefValue;
                lblCity.Text = fld.Name;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtCity);
                errCtrl.DisableQuotes = true;
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errProviders.Add("Town", errCtrl);
            }
            else
            {
                txtCity.Visible = false;
                lblCity.Visible = false;
            }

            if (htFields.ContainsKey("PostalCode"))
            {
                fld = (FieldData) htFields["PostalCode"];
                txtPostalCode.Text = fld.DefValue;
                lblPostalCode.Text = fld.Name;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtPostalCode);
                errCtrl.DisableQuotes = true;
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errProviders.Add("PostalCode", errCtrl);
            }
            else
            {
                txtPostalCode.Visible = false;
                lblPostalCode.Visible = false;
            }

            // With a NomName the country becomes a sorted drop-down of nomenclature rows, using
            // Key as the stored value and Value as the display text. Without one it stays a
            // free-text box.
            if (htFields.ContainsKey("Country"))
            {
                fld = (FieldData) htFields["Country"];
                txtCountry.Text = fld.DefValue;
                lblCountry.Text = fld.Name;
                ErrorProviderControl errCtrl;
                if (fld.NomName != null)
                {
                    // Sorting the DataView by Value and copying it with ToTable gives the combo
                    // box a table already in alphabetical display order.
                    DataView dv = new DataView(comData.GetNom(fld.NomName));
                    dv.Sort = " Value ASC ";
                    cbCountry.DataSource = dv.ToTable();
                    cbCountry.ValueMember = "Key";
                    cbCountry.DisplayMember = "Value";

                    // The default country is selected only when it is non-empty and txtName
                    // already holds text. txtName is filled from the OfficialName default earlier
                    // in this method, so moving this block above the OfficialName block would
                    // change the result. Otherwise SelectedIndex -1 leaves no country selected.
                    if (fld.DefValue != "" && txtName.Text.Length > 0)
                        cbCountry.SelectedValue = fld.DefValue;
                    else
                        cbCountry.SelectedIndex = -1;
                   
                    cbCountry.Visible = true;
                    cbCountry.Enabled = true;
                    txtCountry.Visible = false;
                    countryCB = true;
                    // The provider is bound to the combo box, and DisableQuotes is set only on the
                    // text-box branch.
                    errCtrl = new ErrorProviderControl(this,cbCountry);
                }
                else
                {
                    errCtrl = new ErrorProviderControl(this, txtCountry);
                    errCtrl.DisableQuotes = true;
                }
                errCtrl.Required = !fld.Optional;
                
                
                errCtrl.FieldName = fld.Name;
                errProviders.Add("Country", errCtrl);
            }
            else
            {
                txtCountry.Visible = false;
                lblCountry.Visible = false;
            }

            // hasContactPoint records presence for ControlLoad and Print.
            if (htFields.ContainsKey("ContactPoints"))
            {
                fld = (FieldData) htFields["ContactPoints"];
                txtContactPoint.Text = fld.DefValue;
                lblContactPoint.Text = fld.Name;
                hasContactPoint = true;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtContactPoint);
                errCtrl.DisableQuotes = true;
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errProviders.Add("ContactPoints", errCtrl);
            }
            else
            {
                txtContactPoint.Visible = false;
                lblContactPoint.Visible = false;
            }

            // There is no else branch. ControlLoad hides the contact-person row itself when
            // hasContactPerson is false.
            if (htFields.ContainsKey("ForTheAttentionOf"))
            {
                fld = (FieldData) htFields["ForTheAttentionOf"];
                txtContactPerson.Text = fld.DefValue;
                lblContactPerson.Text = fld.Name;
                hasContactPerson = true;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtContactPerson);
                errCtrl.DisableQuotes = true;
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errProviders.Add("ForTheAttentionOf", errCtrl);
            }

            // The TED format flag chosen in SetProperties selects PhoneTED here and for the fax.
            // Otherwise the plain Phone check is used.
            if (htFields.ContainsKey("Telephone"))
            {
                fld = (FieldData) htFields["Telephone"];
                txtPhone.Text = fld.DefValue;
                lblPhone.Text = fld.Name;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtPhone);
				errCtrl.Required = !fld.Optional;

				if (isTEDValidationFormat)
					errCtrl.PhoneTED = true;
				else
					errCtrl.Phone = true;

                errCtrl.FieldName = fld.Name;
                errProviders.Add("Telephone", errCtrl);
            }
            else
            {
                txtPhone.Visible = false;
                lblPhone.Visible = false;
            }

            // There is no else branch, so the email row stays visible even when the field is not
            // configured. GetData then omits the Email key.
            if (htFields.ContainsKey("Email"))
            {
                fld = (FieldData) htFields["Email"];
                txtEmail.Text = fld.DefValue;
                lblEmail.Text = fld.Name;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtEmail);
                errCtrl.Required = !fld.Optional;
				if (isTEDValidationFormat)
					errCtrl.EmailTED = true;
				else
					errCtrl.Email = true;

                errCtrl.FieldName = fld.Name;
                errProviders.Add("Email", errCtrl);
            }

            if (htFields.ContainsKey("Fax"))
            {
                fld = (FieldData) htFields["Fax"];
                txtFax.Text = fld.DefValue;
                lblFax.Text = fld.Name;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtFax);
                errCtrl.Required = !fld.Optional;
				if (isTEDValidationFormat)
					errCtrl.PhoneTED = true;
				else
					errCtrl.Phone = true;
                errCtrl.FieldName = fld.Name;
                errProviders.Add("Fax", errCtrl);
            }
            // URL1 feeds two text boxes because the same value appears either in the single-URL
            // panel (txtURL) or as the first row of the multi-URL panel (txtCaURL). The two
            // providers are keyed "URL11" and "URL12". For example, URL1 alone leaves
            // showSingleURL true, while URL1 plus URL3 ends with showMulURL true because the URL3
            // block runs later.
            if (htFields.ContainsKey("URL1"))
            {
                fld = (FieldData)htFields["URL1"];
                txtURL.Text = fld.DefValue;
                ErrorProviderControl errCtrl1 = new ErrorProviderControl(this, txtURL);
                errCtrl1.DisableQuotes = true;
                errCtrl1.Required = !fld.Optional;
                errCtrl1.FieldName = fld.Name;
                errCtrl1.URL = true;
                errProviders.Add("URL11", errCtrl1);
                txtCaURL.Text = fld.DefValue;
                ErrorProviderControl errCtrl2 = new ErrorProviderControl(this, txtCaURL);
                errCtrl2.Required = !fld.Optional;
                errCtrl2.FieldName = fld.Name;
                errCtrl2.URL = true;
                errProviders.Add("URL12", errCtrl2);
                showSingleURL = true;
                showMulURL = false;
            }
            // Any of URL2, URL3 or URL4 switches the layout to the multi-URL panel, whose first
            // two rows (txtCaURL and txtBuyerURL) are always shown in that mode.
            if (htFields.ContainsKey("URL2"))
            {
                fld = (FieldData)htFields["URL2"];
                txtBuyerURL.Text = fld.DefValue;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtBuyerURL);
                errCtrl.DisableQuotes = true;
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errCtrl.URL = true;
                errProviders.Add("URL2", errCtrl);
                showSingleURL = false;
                showMulURL = true;
            }
            // URL3 and URL4 also reveal their own label and box and the sub text, which follows
            // showURLSubText.
            if (htFields.ContainsKey("URL3"))
            {
                fld = (FieldData)htFields["URL3"];
                txtEInfoURL.Text = fld.DefValue;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtEInfoURL);
                errCtrl.DisableQuotes = true;
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errCtrl.URL = true;
                errProviders.Add("URL3", errCtrl);
                showSingleURL = false;
                showMulURL = true;
                lblEInfo.Visible = true;
                txtEInfoURL.Visible = true;
                lblMulURLSub.Visible = showURLSubText;
            }
            if (htFields.ContainsKey("URL4"))
            {
                fld = (FieldData)htFields["URL4"];
                txtEOfferURL.Text = fld.DefValue;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, txtEOfferURL);
                errCtrl.DisableQuotes = true;
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errCtrl.URL = true;
                errProviders.Add("URL4", errCtrl);
                showSingleURL = false;
                showMulURL = true;
                lblEOffer.Visible = true;
                txtEOfferURL.Visible = true;
                lblMulURLSub.Visible = showURLSubText;
            }
            // Builds the info-address radio list from the field's nomenclature, preselects
            // fld.DefValue split by FldDelimiter, hooks the change handler that raises
            // OnAddressSelectedEvent, and places the list in front inside its panel. The provider
            // is attached to the list itself, so Required applies to the radio selection.
            if (htFields.ContainsKey("HasInfoAddress"))
            {
                fld = (FieldData)htFields["HasInfoAddress"];
                tblInfoAddress = comData.GetNom(fld.NomName);
                rblInfoAddress = new RadioButtonList(g, paddingInPanel, 1, this.Font, Align.Left);
                rblInfoAddress.HasClear = infoAddresClear || fld.Optional;
                rblInfoAddress.Bind(tblInfoAddress, "Key", "Value", null, null);
                rblInfoAddress.SetSeparatedValue(fld.DefValue, FldDelimiter);
                rblInfoAddress.OnCheckedChangedEvent += new RadioButtonList.CheckedChangedEvent(rblInfoAddress_OnCheckedChangedEvent);
                pnlInfoAddress.Controls.Add(rblInfoAddress);
                pnlInfoAddress.Controls.SetChildIndex(rblInfoAddress, 0);
                pnlInfoAddress.Visible = true;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, rblInfoAddress);
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errProviders.Add("HasInfoAddress", errCtrl);
            }
            // The same steps as the info-address list, using the doc-address table, panel, clear
            // flag and handler.
            if (htFields.ContainsKey("HasDocAddress"))
            {
                fld = (FieldData)htFields["HasDocAddress"];
                tblDocAddress = comData.GetNom(fld.NomName);
                rblDocAddress = new RadioButtonList(g, paddingInPanel, 1, this.Font, Align.Left);
                rblDocAddress.HasClear = docAddresClear || fld.Optional;
                rblDocAddress.Bind(tblDocAddress, "Key", "Value", null, null);
                rblDocAddress.SetSeparatedValue(fld.DefValue, FldDelimiter);
                rblDocAddress.OnCheckedChangedEvent += new RadioButtonList.CheckedChangedEvent(rblDocAddress_OnCheckedChangedEvent);
                pnlDocAddress.Controls.Add(rblDocAddress);
                pnlDocAddress.Controls.SetChildIndex(rblDocAddress, 0);
                pnlDocAddress.Visible = true;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, rblDocAddress);
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errProviders.Add("HasDocAddress", errCtrl);
            }
            // The same steps again for the bid-address list.
            if (htFields.ContainsKey("HasBidAddress"))
            {
                fld = (FieldData)htFields["HasBidAddress"];
                tblBidAddress = comData.GetNom(fld.NomName);
                rblBidAddress = new RadioButtonList(g, paddingInPanel, 1, this.Font, Align.Left);
                rblBidAddress.HasClear = bidAddresClear || fld.Optional;
                rblBidAddress.Bind(tblBidAddress, "Key", "Value", null, null);
                rblBidAddress.SetSeparatedValue(fld.DefValue, FldDelimiter);
                rblBidAddress.OnCheckedChangedEvent += new RadioButtonList.CheckedChangedEvent(rblBidAddress_OnCheckedChangedEvent);
                pnlBidAddress.Controls.Add(rblBidAddress);
                pnlBidAddress.Controls.SetChildIndex(rblBidAddress, 0);
                pnlBidAddress.Visible = true;
                ErrorProviderControl errCtrl = new ErrorProviderControl(this, rblBidAddress);
                errCtrl.Required = !fld.Optional;
                errCtrl.FieldName = fld.Name;
                errProviders.Add("HasBidAddress", errCtrl);
            }
        }
        #endregion
        #region IDisposable implementation
        /// <summary>
        /// Disposes designer components only when disposing is true, but always detaches the event
        /// handlers before handing over to the base class.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            // Unsubscribing with a new delegate instance works because delegate removal matches on
            // target and method, not on the instance.
            btnClear.Click-=new EventHandler(Clear_Click);

            // Each radio list exists only if SetFields created it, so each is checked for null
            // before removing its handler.
            if (rblInfoAddress != null)
                rblInfoAddress.OnCheckedChangedEvent -= new RadioButtonList.CheckedChangedEvent(rblInfoAddress_OnCheckedChangedEvent);
            if (rblDocAddress != null)
                rblDocAddress.OnCheckedChangedEvent -= new RadioButtonList.CheckedChangedEvent(rblDocAddress_OnCheckedChangedEvent);
            if (rblBidAddress != null)
                rblBidAddress.OnCheckedChangedEvent -= new RadioButtonList.CheckedChangedEvent(rblBidAddress_OnCheckedChangedEvent);
            
            base.Dispose( disposing );
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Sets designer defaults for every control. ControlLoad later overwrites the size and
        /// position of the rows it shows, so these coordinates matter mainly for controls that
        /// ControlLoad leaves alone.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.lblCity = new System.Windows.Forms.Label();
            this.txtCity = new System.Windows.Forms.TextBox();
            this.lblPostalCode = new System.Windows.Forms.Label();
            this.txtPostalCode = new System.Windows.Forms.TextBox();
            this.lblCountry = new System.Windows.Forms.Label();
            this.txtCountry = new System.Windows.Forms.TextBox();
            this.lblContactPoint = new System.Windows.Forms.Label();
            this.txtContactPoint = new System.Windows.Forms.TextBox();
            this.lblContactPerson = new System.Windows.Forms.Label();
            this.txtContactPerson = new System.Windows.Forms.TextBox();
            this.lblPhone = new System.Windows.Forms.Label();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.lblFax = new System.Windows.Forms.Label();
            this.txtFax = new System.Windows.Forms.TextBox();
            this.pnlSingleURL = new System.Windows.Forms.Panel();
            this.txtURL = new System.Windows.Forms.TextBox();
            this.lblURL = new System.Windows.Forms.Label();
            this.pnlMulURL = new System.Windows.Forms.Panel();
            this.lblMulURLSub = new System.Windows.Forms.Label();
            this.lblEOffer = new System.Windows.Forms.Label();
            this.txtEOfferURL = new System.Windows.Forms.TextBox();
            this.lblEInfo = new System.Windows.Forms.Label();
            this.txtEInfoURL = new System.Windows.Forms.TextBox();
            this.lblMulURL = new System.Windows.Forms.Label();
            this.lblBuyerURL = new System.Windows.Forms.Label();
            this.txtBuyerURL = new System.Windows.Forms.TextBox();
            this.lblCaURL = new System.Windows.Forms.Label();
            this.txtCaURL = new System.Windows.Forms.TextBox();
            this.pnlInfoAddress = new System.Windows.Forms.Panel();
            this.lblInfoAddress = new System.Windows.Forms.Label();
            this.pnlDocAddress = new System.Windows.Forms.Panel();
            this.lblDocAddress = new System.Windows.Forms.Label();
            this.pnlBidAddress = new System.Windows.Forms.Panel();
            this.lblBidAddress = new System.Windows.Forms.Label();
            this.lblAddressesLabel = new System.Windows.Forms.Label();
            this.lblNatNumber = new System.Windows.Forms.Label();
            this.txtNatNumber = new System.Windows.Forms.TextBox();
            this.cbCountry = new System.Windows.Forms.ComboBox();
            this.pnlSingleURL.SuspendLayout();
            this.pnlMulURL.SuspendLayout();
            this.pnlInfoAddress.SuspendLayout();
            this.pnlDocAddress.SuspendLayout();
            this.pnlBidAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(16, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(432, 23);
            this.lblTitle.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 40);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(204, 24);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "Официално наименование:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(8, 64);
            this.txtName.MaxLength = 300;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(424, 21);
            this.txtName.TabIndex = 2;
            // 
            // lblAddress
            // 
            this.lblAddress.Location = new System.Drawing.Point(16, 96);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(160, 16);
            this.lblAddress.TabIndex = 3;
            this.lblAddress.Text = "Пощенски адрес:";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(8, 120);
            this.txtAddress.MaxLength = 400;
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(424, 21);
            this.txtAddress.TabIndex = 4;
            // 
            // lblCity
            // 
            this.lblCity.Location = new System.Drawing.Point(8, 216);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new System.Drawing.Size(71, 16);
            this.lblCity.TabIndex = 5;
            this.lblCity.Text = "Град:";
            // 
            // txtCity
            // 
            this.txtCity.Location = new System.Drawing.Point(8, 240);
            this.txtCity.MaxLength = 100;
            this.txtCity.Name = "txtCity";
            this.txtCity.Size = new System.Drawing.Size(176, 21);
            this.txtCity.TabIndex = 6;
            // 
            // lblPostalCode
            // 
            this.lblPostalCode.Location = new System.Drawing.Point(208, 216);
            this.lblPostalCode.Name = "lblPostalCode";
            this.lblPostalCode.Size = new System.Drawing.Size(100, 16);
            this.lblPostalCode.TabIndex = 7;
            this.lblPostalCode.Text = "Пощенски код:";
            // 
            // txtPostalCode
            // 
            this.txtPostalCode.Location = new System.Drawing.Point(208, 240);
            this.txtPostalCode.MaxLength = 20;
            this.txtPostalCode.Name = "txtPostalCode";
            this.txtPostalCode.Size = new System.Drawing.Size(100, 21);
            this.txtPostalCode.TabIndex = 8;
            // 
            // lblCountry
            // 
            this.lblCountry.Location = new System.Drawing.Point(336, 216);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(100, 16);
            this.lblCountry.TabIndex = 9;
            this.lblCountry.Text = "Държава:";
            // 
            // txtCountry
            // 
            this.txtCountry.Location = new System.Drawing.Point(336, 240);
            this.txtCountry.MaxLength = 200;
            this.txtCountry.Name = "txtCountry";
            this.txtCountry.Size = new System.Drawing.Size(100, 21);
            this.txtCountry.TabIndex = 10;
            // 
            // lblContactPoint
            // 
            this.lblContactPoint.Location = new System.Drawing.Point(8, 272);
            this.lblContactPoint.Name = "lblContactPoint";
            this.lblContactPoint.Size = new System.Drawing.Size(152, 16);
            this.lblContactPoint.TabIndex = 11;
            this.lblContactPoint.Text = "Адрес за контакти:";
            // 
            // txtContactPoint
            // 
            this.txtContactPoint.Location = new System.Drawing.Point(8, 296);
            this.txtContactPoint.MaxLength = 400;
            this.txtContactPoint.Name = "txtContactPoint";
            this.txtContactPoint.Size = new System.Drawing.Size(176, 21);
            this.txtContactPoint.TabIndex = 12;
            // 
            // lblContactPerson
            // 
            this.lblContactPerson.Location = new System.Drawing.Point(8, 328);
            this.lblContactPerson.Name = "lblContactPerson";
            this.lblContactPerson.Size = new System.Drawing.Size(152, 16);
            this.lblContactPerson.TabIndex = 13;
            this.lblContactPerson.Text = "На вниманието на:";
            // 
            // txtContactPerson
            // 
            this.txtContactPerson.Location = new System.Drawing.Point(8, 352);
            this.txtContactPerson.MaxLength = 300;
            this.txtContactPerson.Name = "txtContactPerson";
            this.txtContactPerson.Size = new System.Drawing.Size(424, 21);
            this.txtContactPerson.TabIndex = 16;
            // 
            // lblPhone
            // 
            this.lblPhone.Location = new System.Drawing.Point(208, 272);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(100, 16);
            this.lblPhone.TabIndex = 15;
            this.lblPhone.Text = "Телефон:";
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new System.Drawing.Point(208, 296);
            this.txtPhone.MaxLength = 100;
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(224, 21);
            this.txtPhone.TabIndex = 14;
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(8, 384);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(176, 16);
            this.lblEmail.TabIndex = 17;
            this.lblEmail.Text = "Адрес на електронна поща:";
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(8, 408);
            this.txtEmail.MaxLength = 200;
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(176, 21);
            this.txtEmail.TabIndex = 18;
            // 
            // lblFax
            // 
            this.lblFax.Location = new System.Drawing.Point(208, 384);
            this.lblFax.Name = "lblFax";
            this.lblFax.Size = new System.Drawing.Size(100, 16);
            this.lblFax.TabIndex = 19;
            this.lblFax.Text = "Факс:";
            // 
            // txtFax
            // 
            this.txtFax.Location = new System.Drawing.Point(208, 408);
            this.txtFax.MaxLength = 100;
            this.txtFax.Name = "txtFax";
            this.txtFax.Size = new System.Drawing.Size(224, 21);
            this.txtFax.TabIndex = 20;
            // 
            // pnlSingleURL
            // 
            this.pnlSingleURL.Controls.Add(this.txtURL);
            this.pnlSingleURL.Controls.Add(this.lblURL);
            this.pnlSingleURL.Location = new System.Drawing.Point(8, 440);
            this.pnlSingleURL.Name = "pnlSingleURL";
            this.pnlSingleURL.Size = new System.Drawing.Size(432, 64);
            this.pnlSingleURL.TabIndex = 21;
            // 
            // txtURL
            // 
            this.txtURL.Location = new System.Drawing.Point(8, 32);
            this.txtURL.MaxLength = 500;
            this.txtURL.Name = "txtURL";
            this.txtURL.Size = new System.Drawing.Size(416, 21);
            this.txtURL.TabIndex = 1;
            // 
            // lblURL
            // 
            this.lblURL.Location = new System.Drawing.Point(8, 8);
            this.lblURL.Name = "lblURL";
            this.lblURL.Size = new System.Drawing.Size(144, 16);
            this.lblURL.TabIndex = 0;
            this.lblURL.Text = "Интернет адрес (URL):";
            // 
            // pnlMulURL
            // 
            this.pnlMulURL.Controls.Add(this.lblMulURLSub);
            this.pnlMulURL.Controls.Add(this.lblEOffer);
            this.pnlMulURL.Controls.Add(this.txtEOfferURL);
            this.pnlMulURL.Controls.Add(this.lblEInfo);
            this.pnlMulURL.Controls.Add(this.txtEInfoURL);
            this.pnlMulURL.Controls.Add(this.lblMulURL);
            this.pnlMulURL.Controls.Add(this.lblBuyerURL);
            this.pnlMulURL.Controls.Add(this.txtBuyerURL);
            this.pnlMulURL.Controls.Add(this.lblCaURL);
            this.pnlMulURL.Controls.Add(this.txtCaURL);
            this.pnlMulURL.Location = new System.Drawing.Point(8, 512);
            this.pnlMulURL.Name = "pnlMulURL";
            this.pnlMulURL.Size = new System.Drawing.Size(432, 280);
            this.pnlMulURL.TabIndex = 22;
            // 
            // lblMulURLSub
            // 
            this.lblMulURLSub.Location = new System.Drawing.Point(16, 256);
            this.lblMulURLSub.Name = "lblMulURLSub";
            this.lblMulURLSub.Size = new System.Drawing.Size(400, 16);
            this.lblMulURLSub.TabIndex = 9;
            this.lblMulURLSub.Text = "Моля, използвайте приложение А за предоставяне на по-подробна информация.";
            this.lblMulURLSub.Visible = false;
            // 
            // lblEOffer
            // 
            this.lblEOffer.Location = new System.Drawing.Point(8, 200);
            this.lblEOffer.Name = "lblEOffer";
            this.lblEOffer.Size = new System.Drawing.Size(216, 16);
            this.lblEOffer.TabIndex = 7;
            this.lblEOffer.Visible = false;
            // 
            // txtEOfferURL
            // 
            this.txtEOfferURL.Location = new System.Drawing.Point(8, 224);
            this.txtEOfferURL.MaxLength = 500;
            this.txtEOfferURL.Name = "txtEOfferURL";
            this.txtEOfferURL.Size = new System.Drawing.Size(416, 21);
            this.txtEOfferURL.TabIndex = 8;
            this.txtEOfferURL.Visible = false;
            // 
            // lblEInfo
            // 
            this.lblEInfo.Location = new System.Drawing.Point(8, 144);
            this.lblEInfo.Name = "lblEInfo";
            this.lblEInfo.Size = new System.Drawing.Size(216, 16);
            this.lblEInfo.TabIndex = 5;
            this.lblEInfo.Visible = false;
            // 
            // txtEInfoURL
            // 
            this.txtEInfoURL.Location = new System.Drawing.Point(8, 168);
            this.txtEInfoURL.MaxLength = 500;
            this.txtEInfoURL.Name = "txtEInfoURL";
            this.txtEInfoURL.Size = new System.Drawing.Size(416, 21);
            this.txtEInfoURL.TabIndex = 6;
            this.txtEInfoURL.Visible = false;
            // 
            // lblMulURL
            // 
            this.lblMulURL.Location = new System.Drawing.Point(8, 8);
            this.lblMulURL.Name = "lblMulURL";
            this.lblMulURL.Size = new System.Drawing.Size(278, 16);
            this.lblMulURL.TabIndex = 0;
            this.lblMulURL.Text = "Интернет адрес/и (в приложимите случаи)";
            // 
            // lblBuyerURL
            // 
            this.lblBuyerURL.Location = new System.Drawing.Point(8, 88);
            this.lblBuyerURL.Name = "lblBuyerURL";
            this.lblBuyerURL.Size = new System.Drawing.Size(216, 16);
            this.lblBuyerURL.TabIndex = 3;
            // 
            // txtBuyerURL
            // 
            this.txtBuyerURL.Location = new System.Drawing.Point(8, 112);
            this.txtBuyerURL.MaxLength = 500;
            this.txtBuyerURL.Name = "txtBuyerURL";
            this.txtBuyerURL.Size = new System.Drawing.Size(416, 21);
            this.txtBuyerURL.TabIndex = 4;
            // 
            // lblCaURL
            // 
            this.lblCaURL.Location = new System.Drawing.Point(8, 32);
            this.lblCaURL.Name = "lblCaURL";
            this.lblCaURL.Size = new System.Drawing.Size(160, 16);
            this.lblCaURL.TabIndex = 1;
            // 
            // txtCaURL
            // 
            this.txtCaURL.Location = new System.Drawing.Point(8, 56);
            this.txtCaURL.MaxLength = 500;
            this.txtCaURL.Name = "txtCaURL";
            this.txtCaURL.Size = new System.Drawing.Size(416, 21);
            this.txtCaURL.TabIndex = 2;
            // 
            // pnlInfoAddress
            // 
            this.pnlInfoAddress.Controls.Add(this.lblInfoAddress);
            this.pnlInfoAddress.Location = new System.Drawing.Point(8, 808);
            this.pnlInfoAddress.Name = "pnlInfoAddress";
            this.pnlInfoAddress.Size = new System.Drawing.Size(432, 48);
            this.pnlInfoAddress.TabIndex = 23;
            // 
            // lblInfoAddress
            // 
            this.lblInfoAddress.Location = new System.Drawing.Point(8, 8);
            this.lblInfoAddress.Name = "lblInfoAddress";
            this.lblInfoAddress.Size = new System.Drawing.Size(100, 23);
            this.lblInfoAddress.TabIndex = 0;
            // 
            // pnlDocAddress
            // 
            this.pnlDocAddress.Controls.Add(this.lblDocAddress);
            this.pnlDocAddress.Location = new System.Drawing.Point(8, 904);
            this.pnlDocAddress.Name = "pnlDocAddress";
            this.pnlDocAddress.Size = new System.Drawing.Size(432, 48);
            this.pnlDocAddress.TabIndex = 24;
            // 
            // lblDocAddress
            // 
            this.lblDocAddress.Location = new System.Drawing.Point(8, 8);
            this.lblDocAddress.Name = "lblDocAddress";
            this.lblDocAddress.Size = new System.Drawing.Size(100, 23);
            this.lblDocAddress.TabIndex = 0;
            // 
            // pnlBidAddress
            // 
            this.pnlBidAddress.Controls.Add(this.lblBidAddress);
            this.pnlBidAddress.Location = new System.Drawing.Point(8, 960);
            this.pnlBidAddress.Name = "pnlBidAddress";
            this.pnlBidAddress.Size = new System.Drawing.Size(432, 48);
            this.pnlBidAddress.TabIndex = 25;
            // 
            // lblBidAddress
            // 
            this.lblBidAddress.Location = new System.Drawing.Point(8, 8);
            this.lblBidAddress.Name = "lblBidAddress";
            this.lblBidAddress.Size = new System.Drawing.Size(100, 23);
            this.lblBidAddress.TabIndex = 0;
            // 
            // lblAddressesLabel
            // 
            this.lblAddressesLabel.Location = new System.Drawing.Point(16, 872);
            this.lblAddressesLabel.Name = "lblAddressesLabel";
            this.lblAddressesLabel.Size = new System.Drawing.Size(100, 24);
            this.lblAddressesLabel.TabIndex = 0;
            // 
            // lblNatNumber
            // 
            this.lblNatNumber.Location = new System.Drawing.Point(8, 168);
            this.lblNatNumber.Name = "lblNatNumber";
            this.lblNatNumber.Size = new System.Drawing.Size(335, 24);
            this.lblNatNumber.TabIndex = 26;
            this.lblNatNumber.Text = "Национален идентификационен № (ако е известен):";
            this.lblNatNumber.Visible = false;
            // 
            // txtNatNumber
            // 
            this.txtNatNumber.Location = new System.Drawing.Point(8, 192);
            this.txtNatNumber.MaxLength = 13;
            this.txtNatNumber.Name = "txtNatNumber";
            this.txtNatNumber.Size = new System.Drawing.Size(176, 21);
            this.txtNatNumber.TabIndex = 27;
            this.txtNatNumber.Visible = false;
            // 
            // cbCountry
            // 
            this.cbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountry.Enabled = false;
            this.cbCountry.FormattingEnabled = true;
            this.cbCountry.Location = new System.Drawing.Point(336, 264);
            this.cbCountry.Name = "cbCountry";
            this.cbCountry.Size = new System.Drawing.Size(202, 24);
            this.cbCountry.TabIndex = 55;
            this.cbCountry.Visible = false;
            // 
            // AddressControl
            // 
            this.Controls.Add(this.cbCountry);
            this.Controls.Add(this.lblNatNumber);
            this.Controls.Add(this.txtNatNumber);
            this.Controls.Add(this.lblAddressesLabel);
            this.Controls.Add(this.pnlBidAddress);
            this.Controls.Add(this.pnlDocAddress);
            this.Controls.Add(this.pnlInfoAddress);
            this.Controls.Add(this.pnlMulURL);
            this.Controls.Add(this.pnlSingleURL);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.lblCity);
            this.Controls.Add(this.txtCity);
            this.Controls.Add(this.lblPostalCode);
            this.Controls.Add(this.txtPostalCode);
            this.Controls.Add(this.lblCountry);
            this.Controls.Add(this.txtCountry);
            this.Controls.Add(this.lblContactPoint);
            this.Controls.Add(this.txtContactPoint);
            this.Controls.Add(this.lblContactPerson);
            this.Controls.Add(this.txtContactPerson);
            this.Controls.Add(this.lblPhone);
            this.Controls.Add(this.txtPhone);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.lblFax);
            this.Controls.Add(this.txtFax);
            this.Name = "AddressControl";
            this.Size = new System.Drawing.Size(560, 1032);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.txtFax, 0);
            this.Controls.SetChildIndex(this.lblFax, 0);
            this.Controls.SetChildIndex(this.txtEmail, 0);
            this.Controls.SetChildIndex(this.lblEmail, 0);
            this.Controls.SetChildIndex(this.txtPhone, 0);
            this.Controls.SetChildIndex(this.lblPhone, 0);
            this.Controls.SetChildIndex(this.txtContactPerson, 0);
            this.Controls.SetChildIndex(this.lblContactPerson, 0);
            this.Controls.SetChildIndex(this.txtContactPoint, 0);
            this.Controls.SetChildIndex(this.lblContactPoint, 0);
            this.Controls.SetChildIndex(this.txtCountry, 0);
            this.Controls.SetChildIndex(this.lblCountry, 0);
            this.Controls.SetChildIndex(this.txtPostalCode, 0);
            this.Controls.SetChildIndex(this.lblPostalCode, 0);
            this.Controls.SetChildIndex(this.txtCity, 0);
            this.Controls.SetChildIndex(this.lblCity, 0);
            this.Controls.SetChildIndex(this.txtAddress, 0);
            this.Controls.SetChildIndex(this.lblAddress, 0);
            this.Controls.SetChildIndex(this.txtName, 0);
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.pnlSingleURL, 0);
            this.Controls.SetChildIndex(this.pnlMulURL, 0);
            this.Controls.SetChildIndex(this.pnlInfoAddress, 0);
            this.Controls.SetChildIndex(this.pnlDocAddress, 0);
            this.Controls.SetChildIndex(this.pnlBidAddress, 0);
            this.Controls.SetChildIndex(this.lblAddressesLabel, 0);
            this.Controls.SetChildIndex(this.txtNatNumber, 0);
            this.Controls.SetChildIndex(this.lblNatNumber, 0);
            this.Controls.SetChildIndex(this.cbCountry, 0);
            this.pnlSingleURL.ResumeLayout(false);
            this.pnlSingleURL.PerformLayout();
            this.pnlMulURL.ResumeLayout(false);
            this.pnlMulURL.PerformLayout();
            this.pnlInfoAddress.ResumeLayout(false);
            this.pnlDocAddress.ResumeLayout(false);
            this.pnlBidAddress.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Empties every TextBox directly on the control and every TextBox one level inside a
        /// panel, including hidden ones, and deselects the country combo box. The radio lists are
        /// not reset here.
        /// </summary>
        public override void ClearData()
        {
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl is TextBox)
                    ctrl.Text = "";
                // The URL boxes live inside pnlSingleURL and pnlMulURL, so panels are searched one
                // level deep. Deeper nesting would not be reached.
                if (ctrl is Panel)
                {
                    foreach (Control c in ctrl.Controls)
                    {
                        if (c is TextBox)
                            c.Text = "";
                    }
                }
            }
            // Index -1 clears the combo box selection, so GetData then yields a null country when
            // countryCB is true.
            cbCountry.SelectedIndex = -1;
        }
        #region IXMLUpdateble Members
        /// <summary>
        /// ctrlName must be an errProviders key such as "NatNumber" or "URL12", not a field key
        /// like "Number". Unknown names are ignored. The list is cleared at the end of
        /// ValidateData, so a skip lasts for one validation only.
        /// </summary>
        public override void AddSkipControlValidation(string ctrlName)
        {
            if (errProviders.ContainsKey(ctrlName))
            {
                skipControlValidation.Add((ErrorProviderControl)errProviders[ctrlName]);
            }
        }
        /// <summary>
        /// Returns one entry per configured field key with the current control value. The radio
        /// lists are joined with "^".
        /// </summary>
        public override Hashtable GetData()
        {
            Hashtable htData = new Hashtable();

            // With the clear option enabled, an untouched block is reported as an empty table
            // rather than a table of empty strings. checkFieldsValue looks only at visible,
            // enabled text boxes, so a selected country in the combo box or a radio choice does
            // not prevent this early return.
            if (hasClear)
            {
                bool allEmpty=true;
                bool allFilled=false;
                bool anyValue=false;

                checkFieldsValue(out allEmpty, out allFilled, out anyValue);
                
                if (allEmpty)
                    return htData;
            }

            if (htFields.ContainsKey("OfficialName"))
            {
                htData.Add("OfficialName", txtName.Text);
            }
            if (htFields.ContainsKey("Number"))
            {
                htData.Add("Number", txtNatNumber.Text);
            }
            if (htFields.ContainsKey("PostalAddress"))
            {
                htData.Add("PostalAddress", txtAddress.Text);
            }
            if (htFields.ContainsKey("Town"))
            {
                htData.Add("Town", txtCity.Text);
            }
            if (htFields.ContainsKey("PostalCode"))
            {
                htData.Add("PostalCode", txtPostalCode.Text);
            }
            // The combo box yields its Key column through SelectedValue, cast to string. With no
            // selection SelectedValue is null, so a null value is stored under "Country".
            if (htFields.ContainsKey("Country"))
            {
                if (countryCB)
                {
                    htData.Add("Country", (string)cbCountry.SelectedValue);
                }
                else
                {
                    htData.Add("Country", txtCountry.Text);
                }
            }
            if (htFields.ContainsKey("ContactPoints"))
            {
                htData.Add("ContactPoints", txtContactPoint.Text);
            }
            if (htFields.ContainsKey("ForTheAttentionOf"))
            {
                htData.Add("ForTheAttentionOf", txtContactPerson.Text);
            }
            if (htFields.ContainsKey("Telephone"))
            {
                htData.Add("Telephone", txtPhone.Text);
            }
            if (htFields.ContainsKey("Email"))
            {
                htData.Add("Email", txtEmail.Text);
            }
            if (htFields.ContainsKey("Fax"))
            {
                htData.Add("Fax", txtFax.Text);
            }
            // Only one of the two URL branches runs because the flags are exclusive. Both write
            // the key "URL1", taken from whichever panel is in use.
            if (showSingleURL)
            {
                htData.Add("URL1", txtURL.Text);
            }
            if (showMulURL)
            {
                htData.Add("URL1", txtCaURL.Text);
                htData.Add("URL2", txtBuyerURL.Text);
                // URL3 and URL4 are emitted only when their boxes were made visible by SetFields,
                // which happens exactly when those field keys are configured.
                if (txtEInfoURL.Visible)
                {
                    htData.Add("URL3", txtEInfoURL.Text);
                }
                if (txtEOfferURL.Visible)
                {
                    htData.Add("URL4", txtEOfferURL.Text);
                }
            }
            // Each radio list is read with the literal "^" separator, while SetFields and SetData
            // split with FldDelimiter.
            if (htFields.ContainsKey("HasInfoAddress"))
            {
                htData.Add("HasInfoAddress", rblInfoAddress.GetSeparatedValue("^"));
            }
            if (htFields.ContainsKey("HasDocAddress"))
            {
                htData.Add("HasDocAddress", rblDocAddress.GetSeparatedValue("^"));
            }
            if (htFields.ContainsKey("HasBidAddress"))
            {
                htData.Add("HasBidAddress", rblBidAddress.GetSeparatedValue("^"));
            }

            return htData;
        }

        /// <summary>
        /// Writes values back into the controls. An empty table clears everything first. Otherwise
        /// only keys that are present with a non-null value are written, and all other controls
        /// keep their current content.
        /// </summary>
        public override void SetData(Hashtable htData)
        {
            if (htData.Count == 0)
            {
                this.ClearData();
            }

            if (htData.ContainsKey("OfficialName") && htData["OfficialName"] != null)
            {
                txtName.Text = htData["OfficialName"].ToString();
            }
            if (htData.ContainsKey("Number") && htData["Number"] != null)
            {
                txtNatNumber.Text = htData["Number"].ToString();
            }
            if (htData.ContainsKey("PostalAddress") && htData["PostalAddress"] != null)
            {
                txtAddress.Text = htData["PostalAddress"].ToString();
            }
            if (htData.ContainsKey("Town") && htData["Town"] != null)
            {
                txtCity.Text = htData["Town"].ToString();
            }
            if (htData.ContainsKey("PostalCode") && htData["PostalCode"] != null)
            {
                txtPostalCode.Text = htData["PostalCode"].ToString();
            }
            // In combo-box mode the value is matched against the Key column through SelectedValue.
            // If no row has that key, the current selection is left as it is.
            if (htData.ContainsKey("Country") && htData["Country"] != null)
            {
                if (countryCB)
                {
                    cbCountry.SelectedValue = htData["Country"].ToString();
                }
                else
                {
                    txtCountry.Text = htData["Country"].ToString();
                }
            }
            if (htData.ContainsKey("ContactPoints") && htData["ContactPoints"] != null)
            {
                txtContactPoint.Text = htData["ContactPoints"].ToString();
            }
            if (htData.ContainsKey("ForTheAttentionOf") && htData["ForTheAttentionOf"] != null)
            {
                txtContactPerson.Text = htData["ForTheAttentionOf"].ToString();
            }
            if (htData.ContainsKey("Telephone") && htData["Telephone"] != null)
            {
                txtPhone.Text = htData["Telephone"].ToString();
            }
            if (htData.ContainsKey("Email") && htData["Email"] != null)
            {
                txtEmail.Text = htData["Email"].ToString();
            }
            if (htData.ContainsKey("Fax") && htData["Fax"] != null)
            {
                txtFax.Text = htData["Fax"].ToString();
            }
            // URL1 goes to both possible homes, txtURL and txtCaURL, mirroring how SetFields seeds
            // both from the same default.
            if (htData.ContainsKey("URL1") && htData["URL1"] != null)
            {
                txtURL.Text = htData["URL1"].ToString();
                txtCaURL.Text = htData["URL1"].ToString();
            }
            if (htData.ContainsKey("URL2") && htData["URL2"] != null)
            {
                txtBuyerURL.Text = htData["URL2"].ToString();
            }
            if (htData.ContainsKey("URL3") && htData["URL3"] != null)
            {
                txtEInfoURL.Text = htData["URL3"].ToString();
            }
            if (htData.ContainsKey("URL4") && htData["URL4"] != null)
            {
                txtEOfferURL.Text = htData["URL4"].ToString();
            }
            // These calls go straight to the radio lists, so the Has...Address keys should only
            // arrive for lists that SetFields created.
            if (htData.ContainsKey("HasInfoAddress"))
            {
                rblInfoAddress.SetSeparatedValue(htData["HasInfoAddress"].ToString(), 
                    FldDelimiter);
            }
            if (htData.ContainsKey("HasDocAddress"))
            {
                rblDocAddress.SetSeparatedValue(htData["HasDocAddress"].ToString(), 
                    FldDelimiter);
            }
            if (htData.ContainsKey("HasBidAddress"))
            {
                rblBidAddress.SetSeparatedValue(htData["HasBidAddress"].ToString(),
                    FldDelimiter);
            }

        }
        #endregion

        #region Нова постна валидация
        /// <summary>
        /// Summarises the visible, enabled text boxes on the control and one level inside visible
        /// panels. allEmpty means none has text, allFilled means none is empty, and anyValue means
        /// at least one has text. For example, three such boxes with two filled give allEmpty
        /// false, allFilled false and anyValue true. With no qualifying boxes the result is
        /// allEmpty true and allFilled true.
        /// </summary>
        private void checkFieldsValue(out bool allEmpty,out bool allFilled,out bool anyValue)
        {
            // These out values are assigned here, so the initial values chosen by the callers
            // never matter.
            allEmpty=true;
            allFilled=true;
            anyValue=false;

            foreach (Control ctrl in this.Controls)
            {
                if (ctrl is TextBox && ctrl.Visible && ctrl.Enabled)
                {
                    if (ctrl.Text.Length > 0)
                    {
                        allEmpty = false;
                        anyValue = true;
                    }
                    else
                        allFilled = false;
                }
                // The combo box and the radio lists are not TextBoxes and never affect these
                // flags. Only text boxes count.
                if (ctrl is Panel && ctrl.Visible)
                {
                    foreach (Control c in ctrl.Controls)
                    {
                        if (c is TextBox && c.Visible && c.Enabled)
                        {
                            if (c.Text.Length > 0)
                            {
                                allEmpty = false;
                                anyValue = true;
                            }
                            else
                                allFilled = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region Нова постна валидация
        /// <summary>
        /// First runs each provider's own check, then adds cross-field errors to the OfficialName
        /// provider, then calls SetErrors on every provider so all messages appear together.
        /// Returns false if any check failed.
        /// </summary>
        public override bool ValidateData()
        {
            bool valid = true;

            foreach (ErrorProviderControl errCtrl in errProviders.Values)
            {
                // Skipped providers are left out of Validate but still take part in the SetErrors
                // pass below.
                if (skipControlValidation.Contains(errCtrl))
                {
                    continue;    
                }
                if (!errCtrl.Validate())
                {
                    valid = false;
                }
            }

            bool allEmpty=true;
            bool allFilled=false;
            bool anyValue = false;

            // The presence summary is computed after the per-field checks and is shared by both
            // validation formats.
            checkFieldsValue(out allEmpty, out allFilled, out anyValue);

            if (isTEDValidationFormat)
            {
                // In TED format the block must be either completely empty or completely filled.
                // For example, a name and address with an empty phone triggers the error.
                if (!allEmpty && !allFilled)
                {
                    ((ErrorProviderControl)errProviders["OfficialName"]).AddCustomError(ROPCommon.Resources.ResMan.GetString("errCtrlAddrV5Required"));
                    valid = false;
                }
            }
            else
            {
                // Presence is measured by text length, with the country taken from whichever
                // control countryCB selects. An empty txtCountry or a combo box with SelectedIndex
                // -1 counts as missing.
                bool hasName = (txtName.Text.Length > 0);
                bool hasPostalAddress = (txtAddress.Text.Length > 0);
                bool hasTown = (txtCity.Text.Length > 0);
                bool hasPostalCode = (txtPostalCode.Text.Length > 0);
                bool hasTelephone = (txtPhone.Text.Length > 0);
                bool hasCountry =(!(countryCB) && (txtCountry.Text.Length>0)) ||
							(countryCB && cbCountry.SelectedIndex > -1);

                // Each enabled option passes its presence flags to Utils.AllOrNone. An option that
                // is off counts as passed, so a false result from either check adds its own
                // message.
                if (checkRequired || checkRequiredExclPhone)
                {
                    bool assertA = false;
                    if (checkRequired)
                        assertA = TELVEVEL.Common.Utils.AllOrNone(hasName, hasPostalAddress, hasTown, hasPostalCode, hasCountry, hasTelephone);
                    else assertA = true;

                    if (!assertA)
                    {
                        ((ErrorProviderControl)errProviders["OfficialName"]).AddCustomError(ResMan.GetString("errCtrlAddressAtLeast"));
                        valid = false;
                    }
                    bool assertB = false;
                    if (checkRequiredExclPhone)
                        assertB = TELVEVEL.Common.Utils.AllOrNone(hasName, hasPostalAddress, hasTown, hasPostalCode, hasCountry);
                    else assertB = true;

                    if (!assertB)
                    {
                        ((ErrorProviderControl)errProviders["OfficialName"]).AddCustomError(ResMan.GetString("errCtrlAddressAtLeastExclPhone"));
                        valid = false;
                    }
                }

                // Any text in any visible box, for example only a phone number, requires the
                // official name as well, even when neither all-or-none option is on.
                if (hasName == false && anyValue == true)
                {
                    ((ErrorProviderControl)errProviders["OfficialName"]).AddCustomError(ResMan.GetString("errCtrlAddressNotFull"));
                    valid = false;
                }
            }
            
            // SetErrors runs on every provider, including skipped ones, so they still publish
            // their display state.
            foreach (ErrorProviderControl errCtrl in errProviders.Values)
            {
                errCtrl.SetErrors();
            }
            
            // The skip list is consumed by this call. A later validation checks every field again
            // unless AddSkipControlValidation is called anew.
            skipControlValidation.Clear();
            return valid;
        }
        #endregion
        #region IPrintable Members

        /// <summary>
        /// Prints the same rows as ControlLoad, top to bottom, into a column width wide at p.
        /// PrintString returns the height it used, which is added to PrintHeight and subtracted
        /// from avHeight. When PrintString reports clipping, the do/while(false) block is left with
        /// break so the frame is still drawn.
        /// </summary>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            // wdh1 is the usable width inside the side offsets, wdh2 half of it and wdh4 a
            // quarter. For example, width 600 with an Offset of 10 gives wdh1 580, wdh2 290 and
            // wdh4 145.
            int wdh1 = width - 2 * Offset;
            int wdh2 = wdh1 / 2;
            int wdh4 = wdh1 / 4;

            // These inherited members are reset so each print starts from the top and callers can
            // read the final height and clipping state afterwards.
            IsClipped = false;
            PrintHeight = 0;
            int newY;

            // do { ... } while (false) runs once. It exists so that any break jumps to the common
            // closing code below.
            do
            {
                newY = ROPCommon.Printing.PrintString(g, lblTitle.Text, new Rectangle(
                       p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFontBold, ref IsClipped);
                PrintHeight += newY;
                avHeight -= newY;
                if (IsClipped)
                    break;


                // Horizontal rules span the full width from p.X, while text is indented by Offset.
                g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                    p.X + width, p.Y + Offset + PrintHeight);


                newY = ROPCommon.Printing.PrintString(g,
                    lblName.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                PrintHeight += newY;
                avHeight -= newY;
                if (IsClipped)
                    break;

                // An empty value prints as a newline so the row still takes one line of height and
                // the rule below does not touch the label.
                string text = (txtName.Text.Length > 0 ? txtName.Text : "\n");
                newY = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                    p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), TextFont, ref IsClipped);
                PrintHeight += newY;
                avHeight -= newY;
                if (IsClipped)
                    break;

                g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                    p.X + width, p.Y + Offset + PrintHeight);

                // txtNatNumber.Visible stands for "Number field configured", since only SetFields
                // shows it.
                if (txtNatNumber.Visible)
                {
                    newY = ROPCommon.Printing.PrintString(g,
                        lblNatNumber.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    text = (txtNatNumber.Text.Length > 0 ? txtNatNumber.Text : "\n");
                    newY = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                        p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), TextFont, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                        p.X + width, p.Y + Offset + PrintHeight);
                }

                newY = ROPCommon.Printing.PrintString(g,
                    lblAddress.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                PrintHeight += newY;
                avHeight -= newY;
                if (IsClipped)
                    break;

                text = (txtAddress.Text.Length > 0 ? txtAddress.Text : "\n");
                newY = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                    p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), TextFont, ref IsClipped);
                PrintHeight += newY;
                avHeight -= newY;
                if (IsClipped)
                    break;

                g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                    p.X + width, p.Y + Offset + PrintHeight);


                // hgt stores the top of this row so the vertical column dividers below can be
                // drawn from there to the row's final bottom.
                int hgt = PrintHeight;
                int hgt1 = 0, hgt2 = 0, hgt3 = 0;

                // Labels go in three columns (half, quarter, quarter). The label step advances by
                // the city label's height only, while the value step advances by the tallest of
                // the three values.
                if (txtCity.Visible || txtCountry.Visible || txtPostalCode.Visible)
                {
                    hgt1 = ROPCommon.Printing.PrintString(g,
                        lblCity.Text, new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, wdh2, avHeight), LabelFont, ref IsClipped);
                    hgt2 = ROPCommon.Printing.PrintString(g,
                        lblPostalCode.Text, new Rectangle(p.X + Offset + wdh2, p.Y + Offset + PrintHeight, wdh4, avHeight),
                        LabelFont, ref IsClipped);
                    hgt3 = ROPCommon.Printing.PrintString(g,   
                        lblCountry.Text, new Rectangle(p.X + Offset + wdh2 + wdh4, p.Y + Offset + PrintHeight, wdh4, avHeight), 
                    LabelFont, ref IsClipped);
                    PrintHeight += hgt1;
                    avHeight -= hgt1;
                    if (IsClipped)
                        break;

                    newY = 0;

                    text = (txtCity.Text.Length > 0 ? txtCity.Text : "\n");
                    hgt1 = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                        p.X + Offset, p.Y + Offset + PrintHeight, wdh2, avHeight), TextFont, ref IsClipped);

                    text = (txtPostalCode.Text.Length > 0 ? txtPostalCode.Text : "\n");
                    hgt2 = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                        p.X + Offset + wdh2, p.Y + Offset + PrintHeight, wdh4, avHeight), TextFont, ref IsClipped);
                        newY = Math.Max(hgt1, hgt2);
                    // In combo-box mode the printed country is SelectedValue, meaning the Key
                    // column, not the text shown in the drop-down. An empty or missing value falls
                    // back to "\n".
                    string country = "\n";
                    if (countryCB && cbCountry.SelectedValue != null
                        && ((string)cbCountry.SelectedValue).Length>0)
                    {
                        country = (string)cbCountry.SelectedValue;
                    }
                    if (!countryCB && txtCountry.Text.Length>0) 
                    {
                        country = txtCountry.Text;
                    }
                    hgt3 = Printing.PrintString(g, country, 
                        new Rectangle(p.X + Offset + wdh2 + wdh4, p.Y + Offset + PrintHeight, wdh4, avHeight), 
                        TextFont, ref IsClipped);
                        newY = Math.Max(newY, hgt3);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;


                    g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                        p.X + width, p.Y + Offset + PrintHeight);
                }

                // The dividers are drawn even when the row above was skipped. In that case hgt
                // equals PrintHeight and the lines have zero length.
                g.DrawLine(new Pen(BorderColor), p.X + wdh2, p.Y + Offset + hgt,
                    p.X + wdh2, p.Y + Offset + PrintHeight);
                g.DrawLine(new Pen(BorderColor), p.X + wdh2 + wdh4, p.Y + Offset + hgt,
                    p.X + wdh2 + wdh4, p.Y + Offset + PrintHeight);


                hgt = PrintHeight;

                // The contact point label and value use the left half and the phone uses the right
                // half. The label step advances by the phone label's height.
                if (hasContactPoint || txtPhone.Visible)
                {
                    if (hasContactPoint)
                    {
                        hgt1 = ROPCommon.Printing.PrintString(g,
                            lblContactPoint.Text, new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, wdh2, avHeight), LabelFont, ref IsClipped);
                    }
                    hgt2 = ROPCommon.Printing.PrintString(g,
                        lblPhone.Text, new Rectangle(p.X+Offset+wdh2, p.Y+Offset+PrintHeight, wdh2, avHeight), LabelFont, ref IsClipped);
                    PrintHeight += hgt2;
                    avHeight -= hgt2;
                    if (IsClipped)
                        break;

                    newY = 0;
                    // hgt1 is reset so that, without a contact point, only the phone height
                    // decides how far the value row advances.
                    hgt1 = 0;

                    if (hasContactPoint)
                    {
                        text = (txtContactPoint.Text.Length > 0 ? txtContactPoint.Text : "\n");
                        hgt1 = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                            p.X + Offset, p.Y + Offset + PrintHeight, wdh2, avHeight), TextFont, ref IsClipped);
                    }

                    text = (txtPhone.Text.Length > 0 ? txtPhone.Text : "\n");
                    hgt2 = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                        p.X + Offset + wdh2, p.Y + Offset + PrintHeight, wdh2, avHeight), TextFont, ref IsClipped);
                    newY = Math.Max(hgt1, hgt2);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                        p.X + width, p.Y + Offset + PrintHeight);
                }

                g.DrawLine(new Pen(BorderColor), p.X + wdh2, p.Y + Offset + hgt,
                    p.X + wdh2, p.Y + Offset + PrintHeight);


                // The contact-person row spans the full width and is printed only when the field
                // exists.
                if (hasContactPerson)
                {
                    newY = ROPCommon.Printing.PrintString(g,
                        lblContactPerson.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight),
                        LabelFont, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    text = (txtContactPerson.Text.Length > 0 ? txtContactPerson.Text : "\n");
                    newY = ROPCommon.Printing.PrintString(g, text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, 
                        wdh1, avHeight), TextFont, ref IsClipped);
                        PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                        p.X + width, p.Y + Offset + PrintHeight);
                }

                // The email/fax row is always printed, matching ControlLoad, which always lays it
                // out. The label step advances by the email label's height.
                hgt = PrintHeight;

                hgt1 = ROPCommon.Printing.PrintString(g,
                    lblEmail.Text, new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, wdh2, avHeight), LabelFont, ref IsClipped);
                hgt2 = ROPCommon.Printing.PrintString(g,
                    lblFax.Text, new Rectangle(p.X+Offset+wdh2, p.Y+Offset+PrintHeight, wdh2, avHeight), LabelFont, ref IsClipped);
                    PrintHeight += hgt1;
                    avHeight -= hgt1;
                    if (IsClipped)
                    break;

                newY = 0;

                text = (txtEmail.Text.Length > 0 ? txtEmail.Text : "\n");
                hgt1 = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                    p.X + Offset, p.Y + Offset + PrintHeight, wdh2, avHeight), TextFont, ref IsClipped);

                text = (txtFax.Text.Length > 0 ? txtFax.Text : "\n");
                hgt2 = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                    p.X + Offset + wdh2, p.Y + Offset + PrintHeight, wdh2, avHeight), TextFont, ref IsClipped);
                newY = Math.Max(hgt1, hgt2);
                PrintHeight += newY;
                avHeight -= newY;
                if (IsClipped)
                    break;

                g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                    p.X + width, p.Y + Offset + PrintHeight);

                g.DrawLine(new Pen(BorderColor), p.X + wdh2, p.Y + Offset + hgt,
                    p.X + wdh2, p.Y + Offset + PrintHeight);
                
                // The URL sections follow the same exclusive flags as GetData, so only one of them
                // prints.
                if (showSingleURL)
                {
                    newY = ROPCommon.Printing.PrintString(g,
                        lblURL.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    text = (txtURL.Text.Length > 0 ? txtURL.Text : "\n");
                    newY = ROPCommon.Printing.PrintString(g, text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight,
                        wdh1, avHeight), TextFont, ref IsClipped);
                        PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                        p.X + width, p.Y + Offset + PrintHeight);

                }
                if (showMulURL)
                {
                    newY = ROPCommon.Printing.PrintString(g,
                        lblMulURL.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    newY = ROPCommon.Printing.PrintString(g,
                        lblCaURL.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    text = (txtCaURL.Text.Length > 0 ? txtCaURL.Text : "\n");
                    newY = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                        p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), TextFont, ref IsClipped);
                        PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    newY = ROPCommon.Printing.PrintString(g,
                        lblBuyerURL.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    text = (txtBuyerURL.Text.Length > 0 ? txtBuyerURL.Text : "\n");
                    newY = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                        p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), TextFont, ref IsClipped);
                        PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    if (txtEInfoURL.Visible)
                    {
                        newY = ROPCommon.Printing.PrintString(g,
                            lblEInfo.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                        PrintHeight += newY;
                        avHeight -= newY;
                        if (IsClipped)
                            break;

                        text = (txtEInfoURL.Text.Length > 0 ? txtEInfoURL.Text : "\n");
                        newY = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                            p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), TextFont, ref IsClipped);
                            PrintHeight += newY;
                        avHeight -= newY;
                        if (IsClipped)
                            break;
                    }

                    if (txtEOfferURL.Visible)
                    {
                        newY = ROPCommon.Printing.PrintString(g,
                            lblEOffer.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                        PrintHeight += newY;
                        avHeight -= newY;
                        if (IsClipped)
                            break;

                        text = (txtEOfferURL.Text.Length > 0 ? txtEOfferURL.Text : "\n");
                        newY = ROPCommon.Printing.PrintString(g, text, new Rectangle(
                            p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), TextFont, ref IsClipped);
                            PrintHeight += newY;
                        avHeight -= newY;
                        if (IsClipped)
                            break;
                    }

                    // The sub text is printed after the URL rows, using its visibility as set in
                    // SetFields.
                    if (lblMulURLSub.Visible)
                    {
                        newY = ROPCommon.Printing.PrintString(g,
                            lblMulURLSub.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                        PrintHeight += newY;
                        avHeight -= newY;
                        if (IsClipped)
                            break;
                    }

                    g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                        p.X + width, p.Y + Offset + PrintHeight);
                }

                // Each address panel prints its caption and then the radio options rebuilt from
                // its nomenclature table, indented by 4 × Offset.
                if (pnlInfoAddress.Visible)
                {
                    newY = ROPCommon.Printing.PrintString(g,
                        lblInfoAddress.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    // list holds every option text in table order, selected holds the position of
                    // the current choice, and txts holds the options whose ID column is "TEXT" in
                    // any letter case. All three are handed to PrintButtonList.
                    ArrayList list = new ArrayList();
                    ArrayList selected = new ArrayList();
                    ArrayList txts = new ArrayList();
                    foreach (DataRow row in tblInfoAddress.Rows)
                    {
                        list.Add(row["Value"]);
                        if (rblInfoAddress.Value == row["Key"].ToString())
                        {
                            // IndexOf returns the first match, so if two rows share the same Value
                            // text, the first one's position is marked.
                            selected.Add(list.IndexOf(row["Value"]));
                        }
                        if (row["ID"].ToString().ToUpper().Equals("TEXT"))
                        {
                            txts.Add(row["Value"]);
                        }
                    }
                    newY = ROPCommon.Printing.PrintButtonList(g, new Rectangle(p.X + 4 * Offset, p.Y + PrintHeight + Offset, width - 4 * Offset, avHeight),
                        list, selected, txts, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                        p.X + width, p.Y + Offset + PrintHeight);
                }

                // The shared caption is printed between the info and doc address panels, in the
                // same place as on screen.
                if (lblAddressesLabel.Visible)
                {
                    newY = ROPCommon.Printing.PrintString(g,
                        lblAddressesLabel.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFontBold, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;
                }


                // Same printing steps as the info-address panel, using the doc-address table and
                // list.
                if (pnlDocAddress.Visible)
                {
                    newY = ROPCommon.Printing.PrintString(g,
                        lblDocAddress.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    ArrayList list = new ArrayList();
                    ArrayList selected = new ArrayList();
                    ArrayList txts = new ArrayList();
                    foreach (DataRow row in tblDocAddress.Rows)
                    {
                        list.Add(row["Value"]);
                        if (rblDocAddress.Value == row["Key"].ToString())
                        {
                            selected.Add(list.IndexOf(row["Value"]));
                        }
                        if (row["ID"].ToString().ToUpper().Equals("TEXT"))
                        {
                            txts.Add(row["Value"]);
                        }
                    }
                    newY = ROPCommon.Printing.PrintButtonList(g, new Rectangle(p.X + 4 * Offset, p.Y + PrintHeight + Offset, width - 4 * Offset, avHeight),
                        list, selected, txts, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                        p.X + width, p.Y + Offset + PrintHeight);
                }

                // Same printing steps again for the bid-address panel.
                if (pnlBidAddress.Visible)
                {
                    newY = ROPCommon.Printing.PrintString(g,
                        lblBidAddress.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wdh1, avHeight), LabelFont, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    ArrayList list = new ArrayList();
                    ArrayList selected = new ArrayList();
                    ArrayList txts = new ArrayList();
                    foreach (DataRow row in tblBidAddress.Rows)
                    {
                        list.Add(row["Value"]);
                        if (rblBidAddress.Value == row["Key"].ToString())
                        {
                            selected.Add(list.IndexOf(row["Value"]));
                        }
                        if (row["ID"].ToString().ToUpper().Equals("TEXT"))
                        {
                            txts.Add(row["Value"]);
                        }
                    }
                    newY = ROPCommon.Printing.PrintButtonList(g, new Rectangle(p.X + 4 * Offset, p.Y + PrintHeight + Offset, width - 4 * Offset, avHeight),
                        list, selected, txts, ref IsClipped);
                    PrintHeight += newY;
                    avHeight -= newY;
                    if (IsClipped)
                        break;

                    g.DrawLine(new Pen(BorderColor), p.X, p.Y + Offset + PrintHeight,
                        p.X + width, p.Y + Offset + PrintHeight);
                }
            } while (false);

            // Adds a bottom margin only if something was printed, so an empty result keeps height
            // 0.
            PrintHeight += (PrintHeight > 0 ? Offset : 0);
            // The frame starts topOffset below p.Y and is shortened by the same amount, so the
            // part above topOffset is left without a frame.
            ROPCommon.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
            
        }

        /// <summary>
        /// Lays out the visible rows in a fixed 700-pixel column starting at x = 20, growing
        /// ControlHeight by each measured label height plus 23 for a text box and 10 for spacing.
        /// It then calls BaseDraw. It relies on the Visible states and flags left by SetFields, so
        /// it must run after construction.
        /// </summary>
        public override void ControlLoad()
        {
            ControlHeight=20;
            // wdh1 is 700, wdh2 is 350 and wdh4 is 175. The two- and three-column rows place their
            // second column at x = 20 + wdh2 = 370 and the third at 20 + 525 = 545.
            int wdh1 = 700;
            int wdh2 = wdh1 / 2;
            int wdh4 = wdh2 / 2;
            Font fntHeader = new Font(this.Font, FontStyle.Bold);


            int btnPaddingRight = wdh1;
            SizeF newsize;
            // The clear label sits at the right edge and the button to its left, and the title's
            // wrap width shrinks by the space they take. For example, a label measured 80 wide
            // gets width 85, the button goes to x = 615 and the label to x = 635, and
            // btnPaddingRight becomes 700 − (80 + 10 + 12) = 598.
            if (hasClear)
            {
                newsize = g.MeasureString(lblClear.Text, this.Font, wdh1);
                lblClear.Font = this.Font;
                lblClear.Size = new Size((int)newsize.Width + 5, (int)newsize.Height);

                btnPaddingRight -= ((int)newsize.Width + 10 + btnClear.Width);
                btnClear.Location = new System.Drawing.Point(wdh1 - lblClear.Width,ControlHeight);
                lblClear.Location = new System.Drawing.Point(wdh1 - lblClear.Width + 20, ControlHeight);

            }

            // The title is measured against the reduced width so that its height allows for
            // wrapping beside the clear button. It is still sized to the full 700.
            newsize = g.MeasureString(lblTitle.Text, fntHeader, btnPaddingRight);
            lblTitle.Font = fntHeader;
            lblTitle.Size = new System.Drawing.Size(wdh1, (int)newsize.Height);
            lblTitle.Location = new System.Drawing.Point(20, ControlHeight);
            // Rows below are placed from ControlHeight, so each step must add its height before
            // the next row is positioned.
            ControlHeight = ControlHeight + lblTitle.Height + 10;

            newsize = g.MeasureString(lblName.Text, this.Font, wdh1);
            lblName.Font = this.Font;
            lblName.Size = new System.Drawing.Size(wdh1, (int)newsize.Height);
            lblName.Location = new System.Drawing.Point(20, ControlHeight);
            ControlHeight += lblName.Height;
            txtName.Size = new System.Drawing.Size(wdh1, 23);
            txtName.Location = new System.Drawing.Point(20, ControlHeight);
            ControlHeight += 23;
            ControlHeight += 10;

            if (txtNatNumber.Visible)
            {
                newsize = g.MeasureString(lblNatNumber.Text, this.Font, wdh1);
                lblNatNumber.Font = this.Font;
                lblNatNumber.Size = new System.Drawing.Size(wdh1, (int)newsize.Height);
                lblNatNumber.Location = new System.Drawing.Point(20, ControlHeight);
                ControlHeight += lblNatNumber.Height;
                txtNatNumber.Size = new System.Drawing.Size(wdh4 - 20, 23);
                txtNatNumber.Location = new System.Drawing.Point(20, ControlHeight);
                ControlHeight += 23;
                ControlHeight += 10;
            }

            newsize = g.MeasureString(lblAddress.Text, this.Font, wdh1);
            lblAddress.Font = this.Font;
            lblAddress.Size = new System.Drawing.Size(wdh1, (int)newsize.Height);
            lblAddress.Location = new System.Drawing.Point(20, ControlHeight);
            ControlHeight += lblAddress.Height;
            txtAddress.Size = new System.Drawing.Size(wdh1, 23);
            txtAddress.Location = new System.Drawing.Point(20, ControlHeight);
            ControlHeight += 23;
            ControlHeight += 10;

            // The three labels share one line, and the text boxes start below the tallest of them.
            // The country slot holds either the combo box or the text box, depending on countryCB.
            if (txtCity.Visible || txtCountry.Visible || txtPostalCode.Visible)
            {
                newsize = g.MeasureString(lblCity.Text, this.Font, wdh2);
                lblCity.Font = this.Font;
                lblCity.Size = new System.Drawing.Size(wdh2, (int)newsize.Height);
                lblCity.Location = new System.Drawing.Point(20, ControlHeight);
                SizeF newsize1 = g.MeasureString(lblPostalCode.Text, this.Font, wdh4);
                lblPostalCode.Font = this.Font;
                lblPostalCode.Size = new System.Drawing.Size(wdh4, (int)newsize1.Height);
                lblPostalCode.Location = new System.Drawing.Point(20 + wdh2, ControlHeight);
                int newHghtMax = Math.Max(lblCity.Height, lblPostalCode.Height);
                SizeF newsize2 = g.MeasureString(lblCountry.Text, this.Font, wdh4);
                lblCountry.Font = this.Font;
                lblCountry.Size = new System.Drawing.Size(wdh4, (int)newsize2.Height);
                lblCountry.Location = new System.Drawing.Point(20 + wdh2 + wdh4, ControlHeight);
                ControlHeight += Math.Max(newHghtMax, lblCountry.Height);
                txtCity.Size = new System.Drawing.Size(wdh2 - 20, 23);
                txtCity.Location = new System.Drawing.Point(20, ControlHeight);
                txtPostalCode.Size = new System.Drawing.Size(wdh4 - 20, 23);
                txtPostalCode.Location = new System.Drawing.Point(20 + wdh2, ControlHeight);
                if (countryCB)
                {
                    cbCountry.Size = new Size(wdh4, 23);
                    cbCountry.Location = new System.Drawing.Point(20 + wdh2 + wdh4, ControlHeight);
                }
                else
                {
                    txtCountry.Size = new System.Drawing.Size(wdh4, 23);
                    txtCountry.Location = new System.Drawing.Point(20 + wdh2 + wdh4, ControlHeight);
                }
                ControlHeight += 23;
                ControlHeight += 10;
            }

            // When there is no contact point, its label and box are hidden here and only the phone
            // occupies the right half.
            if (hasContactPoint || txtPhone.Visible)
            {
                if (hasContactPoint)
                {
                    newsize = g.MeasureString(lblContactPoint.Text, this.Font, wdh2);
                    lblContactPoint.Font = this.Font;
                    lblContactPoint.Size = new System.Drawing.Size(wdh2, (int)newsize.Height);
                    lblContactPoint.Location = new System.Drawing.Point(20, ControlHeight);
                }
                else
                {
                    lblContactPoint.Visible = false;
                }
                SizeF newsize1 = g.MeasureString(lblPhone.Text, this.Font, wdh2);
                lblPhone.Font = this.Font;
                lblPhone.Size = new System.Drawing.Size(wdh2, (int)newsize1.Height);
                lblPhone.Location = new System.Drawing.Point(20 + wdh2, ControlHeight);
                ControlHeight += Math.Max(lblContactPoint.Height, lblPhone.Height);
                if (hasContactPoint)
                {
                    txtContactPoint.Size = new System.Drawing.Size(wdh2 - 20, 23);
                    txtContactPoint.Location = new System.Drawing.Point(20, ControlHeight);
                }
                else
                {
                    txtContactPoint.Visible = false;
                }
                txtPhone.Size = new System.Drawing.Size(wdh2, 23);
                txtPhone.Location = new System.Drawing.Point(20 + wdh2, ControlHeight);
                ControlHeight += 23;
                ControlHeight += 10;
            }

            // This is where the contact-person row is hidden when the field is absent, since
            // SetFields has no else branch for it.
            if (hasContactPerson)
            {
                newsize = g.MeasureString(lblContactPerson.Text, this.Font, wdh1);
                lblContactPerson.Font = this.Font;
                lblContactPerson.Size = new System.Drawing.Size(wdh1, (int)newsize.Height);
                lblContactPerson.Location = new System.Drawing.Point(20, ControlHeight);
                ControlHeight += lblContactPerson.Height;
                txtContactPerson.Size = new System.Drawing.Size(wdh1, 23);
                txtContactPerson.Location = new System.Drawing.Point(20, ControlHeight);
                ControlHeight += 23;
                ControlHeight += 10;
            }
            else
            {
                lblContactPerson.Visible = false;
                txtContactPerson.Visible = false;
            }

            // The email and fax row is always laid out, whether or not those fields are
            // configured.
            newsize = g.MeasureString(lblEmail.Text, this.Font, wdh2);
            lblEmail.Font = this.Font;
            lblEmail.Size = new System.Drawing.Size(wdh2, (int)newsize.Height);
            lblEmail.Location = new System.Drawing.Point(20, ControlHeight);
            SizeF newsize3 = g.MeasureString(lblFax.Text, this.Font, wdh2);
            lblFax.Font = this.Font;
            lblFax.Size = new System.Drawing.Size(wdh2, (int)newsize3.Height);
            lblFax.Location = new System.Drawing.Point(20 + wdh2, ControlHeight);
            ControlHeight += Math.Max(lblEmail.Height, lblFax.Height);
            txtEmail.Size = new System.Drawing.Size(wdh2 - 20, 23);
            txtEmail.Location = new System.Drawing.Point(20, ControlHeight);
            txtFax.Size = new System.Drawing.Size(wdh2, 23);
            txtFax.Location = new System.Drawing.Point(20 + wdh2, ControlHeight);
            ControlHeight += 23;
            ControlHeight += 10;

            // Panel children are positioned relative to the panel, so curY counts from 0 and the
            // panel's final height is curY. URL boxes are wdh1 − wdh4 = 525 wide.
            if (showSingleURL)
            {
                pnlSingleURL.Visible = true;
                txtURL.Visible = true;
                int curY = 0;
                newsize = g.MeasureString(lblURL.Text, this.Font, wdh1);
                lblURL.Font = this.Font;
                lblURL.Size = new System.Drawing.Size(wdh1, (int)newsize.Height);
                lblURL.Location = new System.Drawing.Point(0, 0);
                curY += lblURL.Height;
                txtURL.Size = new System.Drawing.Size(wdh1 - wdh4, 23);
                txtURL.Location = new System.Drawing.Point(0, curY);
                curY += 23;
                pnlSingleURL.Size = new System.Drawing.Size(wdh1, curY);
                pnlSingleURL.Location = new System.Drawing.Point(20, ControlHeight);
                ControlHeight += curY;
                ControlHeight += 10;
            }
            else
            {
                pnlSingleURL.Visible = false;
                txtURL.Visible = false;
            }

            // The first two URL rows are always shown in multi mode. Rows three and four and the
            // sub text follow the visibility set in SetFields.
            if (showMulURL)
            {
                pnlMulURL.Visible = true;
                txtCaURL.Visible = true;
                txtBuyerURL.Visible = true;
                int curY = 0;
                newsize = g.MeasureString(lblMulURL.Text, this.Font, wdh1);
                lblMulURL.Font = this.Font;
                lblMulURL.Size = new System.Drawing.Size(wdh1, (int)newsize.Height);
                lblMulURL.Location = new System.Drawing.Point(0, 0);
                curY += lblMulURL.Height;
                SizeF newsize1 = g.MeasureString(lblCaURL.Text, this.Font, wdh1);
                lblCaURL.Font = this.Font;
                lblCaURL.Size = new System.Drawing.Size(wdh1, (int)newsize1.Height);
                lblCaURL.Location = new System.Drawing.Point(0, curY);
                curY += lblCaURL.Height;
                txtCaURL.Size = new System.Drawing.Size(wdh1 - wdh4, 23);
                txtCaURL.Location = new System.Drawing.Point(0, curY);
                curY += 23;
                SizeF newsize2 = g.MeasureString(lblBuyerURL.Text, this.Font, wdh1);
                lblBuyerURL.Font = this.Font;
                lblBuyerURL.Size = new System.Drawing.Size(wdh1, (int)newsize2.Height);
                lblBuyerURL.Location = new System.Drawing.Point(0, curY);
                curY += lblBuyerURL.Height;
                txtBuyerURL.Size = new System.Drawing.Size(wdh1 - wdh4, 23);
                txtBuyerURL.Location = new System.Drawing.Point(0, curY);
                curY += 23;
                if (txtEInfoURL.Visible)
                {
                    SizeF newsize4 = g.MeasureString(lblEInfo.Text, this.Font, wdh1);
                    lblEInfo.Font = this.Font;
                    lblEInfo.Size = new System.Drawing.Size(wdh1, (int)newsize4.Height);
                    lblEInfo.Location = new System.Drawing.Point(0, curY);
                    curY += lblEInfo.Height;
                    txtEInfoURL.Size = new System.Drawing.Size(wdh1 - wdh4, 23);
                    txtEInfoURL.Location = new System.Drawing.Point(0, curY);
                    curY += 23;
                }
                if (txtEOfferURL.Visible)
                {
                    SizeF newsize4 = g.MeasureString(lblEOffer.Text, this.Font, wdh1);
                    lblEOffer.Font = this.Font;
                    lblEOffer.Size = new System.Drawing.Size(wdh1, (int)newsize4.Height);
                    lblEOffer.Location = new System.Drawing.Point(0, curY);
                    curY += lblEOffer.Height;
                    txtEOfferURL.Size = new System.Drawing.Size(wdh1 - wdh4, 23);
                    txtEOfferURL.Location = new System.Drawing.Point(0, curY);
                    curY += 23;
                }
                if (lblMulURLSub.Visible)
                {
                    SizeF newsize5 = g.MeasureString(lblMulURLSub.Text, this.Font, wdh1);
                    lblMulURLSub.Font = this.Font;
                    lblMulURLSub.Size = new System.Drawing.Size(wdh1, (int)newsize5.Height);
                    lblMulURLSub.Location = new System.Drawing.Point(0, curY);
                    curY += lblMulURLSub.Height;
                }
                pnlMulURL.Size = new System.Drawing.Size(wdh1, curY);
                pnlMulURL.Location = new System.Drawing.Point(20, ControlHeight);
                ControlHeight += curY;
                ControlHeight += 10;
            }
            else
            {
                pnlMulURL.Visible = false;
                txtCaURL.Visible = false;
                txtBuyerURL.Visible = false;
            }
            // Caption at (10, 10) inside the bordered panel, then the radio list at x = wdh1 / 3 =
            // 233, with a height taken from the list's CtrlHeight.
            if (pnlInfoAddress.Visible)
            {
                int curY = 0;
                newsize = g.MeasureString(lblInfoAddress.Text, this.Font, wdh1 - 20);
                lblInfoAddress.Font = this.Font;
                lblInfoAddress.Size = new System.Drawing.Size(wdh1 - 20, (int)newsize.Height);
                lblInfoAddress.Location = new System.Drawing.Point(10, 10);
                curY += lblInfoAddress.Height;
                curY += 10;



                rblInfoAddress.Location = new System.Drawing.Point(wdh1 / 3, curY);
                rblInfoAddress.Visible = true;
                curY += rblInfoAddress.CtrlHeight;
                curY += 10;
                pnlInfoAddress.Size = new System.Drawing.Size(wdh1, curY);
                pnlInfoAddress.Location = new System.Drawing.Point(20, ControlHeight);
                pnlInfoAddress.BorderStyle = BorderStyle.FixedSingle;
                ControlHeight += curY;
                ControlHeight += 10;
            }

            // Uses the bold header font, like the title.
            if (lblAddressesLabel.Visible)
            {
                newsize = g.MeasureString(lblAddressesLabel.Text, fntHeader, wdh1);
                lblAddressesLabel.Font = fntHeader;
                lblAddressesLabel.Size = new System.Drawing.Size(wdh1, (int)newsize.Height);
                lblAddressesLabel.Location = new System.Drawing.Point(20, ControlHeight);
                ControlHeight += lblAddressesLabel.Height;
                ControlHeight += 10;
            }

            // Same layout as the info-address panel.
            if (pnlDocAddress.Visible)
            {
                int curY = 0;
                newsize = g.MeasureString(lblDocAddress.Text, this.Font, wdh1 - 20);
                lblDocAddress.Font = this.Font;
                lblDocAddress.Size = new System.Drawing.Size(wdh1 - 20, (int)newsize.Height);
                lblDocAddress.Location = new System.Drawing.Point(10, 10);
                curY += lblDocAddress.Height;
                curY += 10;


                rblDocAddress.Location = new System.Drawing.Point(wdh1 / 3, curY);
                rblDocAddress.Visible = true;
                curY += rblDocAddress.CtrlHeight;
                curY += 10;
                pnlDocAddress.Size = new System.Drawing.Size(wdh1, curY);
                pnlDocAddress.Location = new System.Drawing.Point(20, ControlHeight);
                pnlDocAddress.BorderStyle = BorderStyle.FixedSingle;
                ControlHeight += curY;
                ControlHeight += 10;
            }

            // Same layout as the info-address panel.
            if (pnlBidAddress.Visible)
            {
                int curY = 0;
                newsize = g.MeasureString(lblBidAddress.Text, this.Font, wdh1 - 20);
                lblBidAddress.Font = this.Font;
                lblBidAddress.Size = new System.Drawing.Size(wdh1 - 20, (int)newsize.Height);
                lblBidAddress.Location = new System.Drawing.Point(10, 10);
                curY += lblBidAddress.Height;
                curY += 10;


                rblBidAddress.Location = new System.Drawing.Point(wdh1 / 3, curY);
                rblBidAddress.Visible = true;
                curY += rblBidAddress.CtrlHeight;
                curY += 10;
                pnlBidAddress.Size = new System.Drawing.Size(wdh1, curY);
                pnlBidAddress.Location = new System.Drawing.Point(20, ControlHeight);
                pnlBidAddress.BorderStyle = BorderStyle.FixedSingle;
                ControlHeight += curY;
                ControlHeight += 10;
            }
            // Adds a bottom margin and hands the final ControlHeight to BaseDraw.
            ControlHeight += 20;
            BaseDraw();
        }
        #endregion

        #region Address event
        /// <summary>
        /// Raised by the three radio-list handlers. The AddressEventArgs carries which list changed
        /// ("Address2", "Address3" or "Address4") and whether its second option is now selected.
        /// </summary>
        public delegate void AddressSelectedEvent(object source, AddressEventArgs e);
        public event AddressSelectedEvent OnAddressSelectedEvent;

        /// <summary>
        /// Only index 1, the second entry in the list's order, gives true. Any other index,
        /// including no selection, gives false. The event is raised only if someone has subscribed.
        /// </summary>
        private void rblInfoAddress_OnCheckedChangedEvent(object source, EventArgs e)
        {
            bool address2 = rblInfoAddress.SelectedIndex == 1;

            if (OnAddressSelectedEvent != null)
                OnAddressSelectedEvent(this, new AddressEventArgs("Address2", address2));
        }

        /// <summary>
        /// The same rule as the info-address handler, reported as "Address3".
        /// </summary>
        private void rblDocAddress_OnCheckedChangedEvent(object source, EventArgs e)
        {
            bool address3 = rblDocAddress.SelectedIndex == 1;

            if (OnAddressSelectedEvent != null)
                OnAddressSelectedEvent(this, new AddressEventArgs("Address3", address3));
        }

        /// <summary>
        /// The same rule again, reported as "Address4".
        /// </summary>
        private void rblBidAddress_OnCheckedChangedEvent(object source, EventArgs e)
        {
            bool address4 = rblBidAddress.SelectedIndex == 1;

            if (OnAddressSelectedEvent != null)
                OnAddressSelectedEvent(this, new AddressEventArgs("Address4", address4));
        }
        #endregion

        /// <summary>
        /// Wired only to btnClear in InitComponents. It performs the same reset as ClearData, which
        /// leaves the radio lists unchanged.
        /// </summary>
        private void Clear_Click(object sender, EventArgs e)
        {
            this.ClearData();
        }


    }
}
