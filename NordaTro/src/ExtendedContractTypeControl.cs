/*
 * Builds a Windows Forms section where the user picks one of three contract types, works, supplies
 * or services, and fills that type's column. Each column is a bordered panel that can hold a
 * sub-type list, a location text box and a NUTS code; the services column can also hold a service
 * category and a yes/no notice answer. The constructor sets captions from a property table, then
 * creates only the optional controls whose keys appear in the field table, and records has* flags
 * that GetData, ValidateData, ControlLoad and Print check before using those controls. SetData and
 * GetData move a single stored Location and NUTS value into and out of the column that
 * ContractType selects. ValidateData sets Required flags per column, runs every registered error
 * provider and then adds cross-column errors, while ControlLoad and Print lay out the same
 * three-column grid on screen and on paper.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using TELVEVEL.Common;
using NordaTro.CustomControls;

namespace NordaTro
{
    /// <summary>
    /// Overrides ValidateData, SetData, GetData, Print and ControlLoad, and works with members not
    /// declared in this class, such as the errProviders table, comData, FldDelimiter, Offset,
    /// PrintHeight, IsClipped and ControlHeight, so these come from BaseControl or its ancestors.
    /// </summary>
    public class ExtendedContractTypeControl : BaseControl
    {
        #region components

        /// <summary>
        /// Shows the Title property in bold across the full width. SetFields attaches the
        /// ContractType error provider to it.
        /// </summary>
        private Label lblTitle;
        private Label lblHeaderText;
        /// <summary>
        /// The three contract-type buttons are direct children of this control. With the WinForms
        /// default AutoCheck they form one group, so checking one clears the other two, and
        /// ValidateData, SetData, GetData and Print can treat at most one as checked.
        /// </summary>
        private RadioButton rbWorks;
        private RadioButton rbSupplies;
        private RadioButton rbServices;
        private Label lblWorksLocation;
        private TextBox txtWorksLocation;
        private Label lblSuppliesLocation;
        private TextBox txtSuppliesLocation;
        private Label lblServicesLocation;
        private TextBox txtServicesLocation;
        /// <summary>
        /// Shows the Notice property beneath the service category control. It is visible only when
        /// ServiceCategory is configured, and Print repeats its text in the services column.
        /// </summary>
        private Label lblServicesCat;
        /// <summary>
        /// Each panel is one contract type's column. SetFields adds the optional controls to it at
        /// child index 0, and ControlLoad then positions and sizes it.
        /// </summary>
        private Panel pnlWorks;
        private Panel pnlSupplies;
        private Panel pnlServices;
        /// <summary>
        /// rblWorks and rblSupplies are created in SetFields only when WorksRadio or SuppliesRadio
        /// is configured, so each stays null otherwise. hasWorks and hasSupplies record whether
        /// they exist.
        /// </summary>
        private RadioButtonList rblWorks;
        private RadioButtonList rblSupplies;
        /// <summary>
        /// Exists only when NoticeRadio is configured, which hasYN records. Every read of it in
        /// GetData, ValidateData, ControlLoad and Print is guarded by that flag.
        /// </summary>
        private YesNoGroup yn;
        /// <summary>
        /// Exists only when ServiceCategory is configured, which hasSvrCat records. Dispose
        /// releases it explicitly.
        /// </summary>
        private ServiceCategory sCat;
        /// <summary>
        /// The three code controls are created together from the single NUTS field, so the one
        /// hasNUTS flag covers all of them.
        /// </summary>
        private NUTSCode ncWorks;
        private NUTSCode ncSupplies;
        private NUTSCode ncServices;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The Graphics passed to the constructor. ControlLoad measures text with it, and each
        /// radio list receives it when it is created. Inside Print a parameter with the same name
        /// hides this field, so printing uses the caller's surface.
        /// </summary>
        private Graphics g;

        #endregion

        /// <summary>
        /// Width of each column panel. It stays 0 until the constructor sets it, and the radio-list
        /// widths, the panel and button positions, and the caption and text-box widths in
        /// ControlLoad are all derived from it.
        /// </summary>
        private int pnlWidth = 0;
        /// <summary>
        /// Row count for the location text boxes. ControlLoad converts it into their pixel height.
        /// </summary>
        private int textRows = 2;
        /// <summary>
        /// The has* flags are set only in SetFields, which runs once from the constructor, so they
        /// stay fixed for the control's lifetime.
        /// </summary>
        private bool hasLocation = false;
        private bool hasNUTS = false;
        private bool hasYN = false;
        private bool hasSvrCat = false;
        private bool hasWorks = false;
        private bool hasSupplies = false;
        /// <summary>
        /// reqLocation and reqNUTS hold the inverse of each field's Optional setting. ValidateData
        /// combines them with the checked radio button to set each provider's Required flag.
        /// </summary>
        private bool reqLocation = false;
        private bool reqNUTS = false;
        private bool isEU = false;
        /// <summary>
        /// Starts as an empty table, and SetFields replaces it with the caller's table by
        /// reference. GetData later checks that table for the ContractType key.
        /// </summary>
        private Hashtable htFields = new Hashtable();
        /// <summary>
        /// Filled in SetFields from the nomenclature. Bind reads its Key and Value columns and
        /// Print also reads ID, so the table must supply all three. Both tables stay empty when
        /// their radio field is absent.
        /// </summary>
        private DataTable tblWorks = new DataTable();
        private DataTable tblSupplies = new DataTable();

        /// <summary>
        /// htProperties is applied before htFields so that isEU is already set when SetFields
        /// builds the service category control.
        /// </summary>
        public ExtendedContractTypeControl(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            // Must run first, because it creates every designer control that InitControls,
            // SetProperties and SetFields then write to.
            InitializeComponent();

            // Stored before SetFields, which passes it to each RadioButtonList it creates.
            this.g = g;
            // pnlWidth must be set before SetFields, because the radio lists are sized from it
            // (226 - 20 = 206).
            this.pnlWidth = 226;

            // InitControls runs before SetProperties, so the captions chosen from ES_Specific
            // replace its defaults rather than the other way round.
            InitControls();
            SetProperties(htProperties);
            SetFields(htFields);
        }
        
        /// <summary>
        /// Gives the three column panels a single-line border and fills in default location
        /// captions.
        /// </summary>
        private void InitControls()
        {
            pnlWorks.BorderStyle = BorderStyle.FixedSingle;
            pnlSupplies.BorderStyle = BorderStyle.FixedSingle;
            pnlServices.BorderStyle = BorderStyle.FixedSingle;

            lblWorksLocation.Text = "Основна площадка или местоположение на строителството";
            lblSuppliesLocation.Text = "Основно място на доставка";
            lblServicesLocation.Text = "Основно място на изпълнение";
        }

        /// <summary>
        /// Applies captions from the property table. htProperties must not be null, because
        /// ContainsKey is called on it directly. Title, Notice and HeaderText are optional, and a
        /// missing key leaves that label's existing text in place.
        /// </summary>
        private void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("Title"))
                lblTitle.Text = htProperties["Title"].ToString();
            // The Notice text goes to the label shown beneath the service category control, and
            // Print reuses it in the services column.
            if (htProperties.ContainsKey("Notice"))
                lblServicesCat.Text = htProperties["Notice"].ToString();
            if (htProperties.ContainsKey("HeaderText"))
                lblHeaderText.Text = htProperties["HeaderText"].ToString();
            // Only the exact string "1" turns on ES_Specific. Any other value selects the non-EU
            // location captions.
            if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
            {
                this.isEU = true;
                lblWorksLocation.Text = "Основна площадка или място на изпълнение на строителството";
                lblSuppliesLocation.Text = "Основно място на доставка";
                lblServicesLocation.Text = "Основно място на предоставяне на услугите";
            }
            else
            {
                this.isEU = false;
                lblWorksLocation.Text = "Място на изпълнение на строителството";
                lblSuppliesLocation.Text = "Място на изпълнение на доставката";
                lblServicesLocation.Text = "Място на изпълнение на услугата";
            }
            // Only "1" hides the lettered prefixes on the three radio buttons.
            if (htProperties.ContainsKey("HideLetters") && htProperties["HideLetters"].ToString() == "1")
            {
                // Whichever branch runs, all three captions are replaced. ControlLoad later sizes
                // all three buttons from the works caption set here.
                rbWorks.Text = "Строителство";
                rbSupplies.Text = "Доставки";
                rbServices.Text = "Услуги";
            }
            else
            {
                rbWorks.Text = "(а) Строителство";
                rbSupplies.Text = "(б) Доставки";
                rbServices.Text = "(в) Услуги";
            }
        }

        /// <summary>
        /// Every optional part is created only when its key is present in htFlds. The has* flags
        /// recorded here guard every later access to those controls.
        /// </summary>
        private void SetFields(Hashtable htFlds)
        {
            // Keeps the caller's table so that GetData can look up ContractType later.
            htFields = htFlds;

            // Reused by each optional block below, and each block loads its own entry before
            // reading it.
            FieldData fdata;

            // ContractType is assumed to be in htFlds. Without it the cast of a null entry throws
            // when .Name is read.
            errProviders.Add("ContractType", new ErrorProviderControl(this, null, lblTitle));
            ((ErrorProviderControl)errProviders["ContractType"]).FieldName = ((FieldData)htFields["ContractType"]).Name;

            if (htFields.ContainsKey("WorksRadio"))
            {
                fdata = (FieldData)htFields["WorksRadio"];
                hasWorks = true;

                // GetNom is asked for the nomenclature named by the field's NomName. The returned
                // table becomes the list source here, and Print walks it again.
                tblWorks = comData.GetNom(fdata.NomName);
                rblWorks = new RadioButtonList(g, pnlWidth - 20, 1, this.Font, Align.Left);
                rblWorks.HasClear = true;
                // Placed at the top left of pnlWorks. ControlLoad does not move it, but reads its
                // CtrlHeight to size the panel.
                rblWorks.Location = new Point(0, 0);
                rblWorks.Bind(tblWorks, "Key", "Value", null, null);
                rblWorks.Tag = fdata.Name;
                // The field default goes through the same SetSeparatedValue and FldDelimiter path
                // that SetData uses for stored values.
                rblWorks.SetSeparatedValue(fdata.DefValue, FldDelimiter);

                pnlWorks.Controls.Add(rblWorks);
                // Child index 0 puts the list at the front of the panel's z-order, above the
                // designer-added location controls.
                pnlWorks.Controls.SetChildIndex(rblWorks, 0);

                // Registered under the key "WorksRadio". ValidateData fetches providers by these
                // exact keys and casts them, so a renamed key gives a null provider and a
                // NullReferenceException on first use.
                errProviders.Add("WorksRadio", new ErrorProviderControl(this, rblWorks));
                ((ErrorProviderControl)errProviders["WorksRadio"]).FieldName = fdata.Name;
            }

            // Mirrors the works block for the supplies column, with its own table, list, flag and
            // provider.
            if (htFields.ContainsKey("SuppliesRadio"))
            {
                fdata = (FieldData)htFields["SuppliesRadio"];
                hasSupplies = true;

                tblSupplies = comData.GetNom(fdata.NomName);
                rblSupplies = new RadioButtonList(g, pnlWidth - 20, 1, this.Font, Align.Left);
                rblSupplies.HasClear = true;
                rblSupplies.Location = new Point(0, 0);
                rblSupplies.Bind(tblSupplies, "Key", "Value", null, null);
                rblSupplies.Tag = fdata.Name;
                rblSupplies.SetSeparatedValue(fdata.DefValue, FldDelimiter);

                pnlSupplies.Controls.Add(rblSupplies);
                pnlSupplies.Controls.SetChildIndex(rblSupplies, 0);

                errProviders.Add("SuppliesRadio", new ErrorProviderControl(this, rblSupplies));
                ((ErrorProviderControl)errProviders["SuppliesRadio"]).FieldName = fdata.Name;
            }

            // One Location field drives the caption and text box of all three columns. Only one
            // column's text is stored, and ContractType selects which one in GetData and SetData.
            if (htFields.ContainsKey("Location"))
            {
                hasLocation = true;
                fdata = (FieldData)htFields["Location"];

                // Only visibility is switched here. The text boxes always exist, which is why
                // ValidateData can read their Text without a hasLocation check.
                lblWorksLocation.Visible = true;
                lblSuppliesLocation.Visible = true;
                lblServicesLocation.Visible = true;
                txtWorksLocation.Visible = true;
                txtSuppliesLocation.Visible = true;
                txtServicesLocation.Visible = true;

                // reqLocation keeps only whether the field is mandatory. ValidateData later
                // narrows it to the checked column.
                reqLocation = !fdata.Optional;

                // Three providers, one per text box, all report under the single Location field
                // name.
                errProviders.Add("WorksLocation", new ErrorProviderControl(this, txtWorksLocation));
                ((ErrorProviderControl)errProviders["WorksLocation"]).FieldName = fdata.Name;
                errProviders.Add("SuppliesLocation", new ErrorProviderControl(this, txtSuppliesLocation));
                ((ErrorProviderControl)errProviders["SuppliesLocation"]).FieldName = fdata.Name;
                errProviders.Add("ServicesLocation", new ErrorProviderControl(this, txtServicesLocation));
                ((ErrorProviderControl)errProviders["ServicesLocation"]).FieldName = fdata.Name;
            }
            else
            {
                // Without a Location field the six controls stay hidden, and ControlLoad and Print
                // skip the location rows because hasLocation stays false.
                lblWorksLocation.Visible = false;
                lblSuppliesLocation.Visible = false;
                lblServicesLocation.Visible = false;
                txtWorksLocation.Visible = false;
                txtSuppliesLocation.Visible = false;
                txtServicesLocation.Visible = false;
            }
            
            // A single NUTS field definition drives three code controls, one per column, and all
            // three providers report under the same field name.
            if (htFields.ContainsKey("NUTS"))
            {
                hasNUTS = true;
                fdata = (FieldData)htFields["NUTS"];

                // Each code control is added at child index 0 of its own panel. ControlLoad places
                // all three on the same row.
                ncWorks = new NUTSCode();
                pnlWorks.Controls.Add(ncWorks);
                pnlWorks.Controls.SetChildIndex(ncWorks, 0);

                ncSupplies = new NUTSCode();
                pnlSupplies.Controls.Add(ncSupplies);
                pnlSupplies.Controls.SetChildIndex(ncSupplies, 0);

                ncServices = new NUTSCode();
                pnlServices.Controls.Add(ncServices);
                pnlServices.Controls.SetChildIndex(ncServices, 0);

                reqNUTS = !fdata.Optional;

                errProviders.Add("WorksNUTS", new ErrorProviderControl(this, ncWorks));
                ((ErrorProviderControl)errProviders["WorksNUTS"]).FieldName = fdata.Name;
                errProviders.Add("SuppliesNUTS", new ErrorProviderControl(this, ncSupplies));
                ((ErrorProviderControl)errProviders["SuppliesNUTS"]).FieldName = fdata.Name;
                errProviders.Add("ServicesNUTS", new ErrorProviderControl(this, ncServices));
                ((ErrorProviderControl)errProviders["ServicesNUTS"]).FieldName = fdata.Name;
            }

            // The category control, its Notice caption and the optional yes/no group all live in
            // the services column.
            if (htFields.ContainsKey("ServiceCategory"))
            {
                lblServicesCat.Visible = true;
                fdata = (FieldData)htFields["ServiceCategory"];
                hasSvrCat = true;

                // Placed at the top of pnlServices. ControlLoad stacks the caption and the yes/no
                // group below sCat.Height.
                sCat = new ServiceCategory();
                sCat.Location = new Point(0, 0);
                // The category caption text is set only when isEU is true; otherwise the control
                // keeps its own caption.
                if (isEU)
                {
                    sCat.CategoryText = "Категория услуги:";
                }
                pnlServices.Controls.Add(sCat);
                pnlServices.Controls.SetChildIndex(sCat, 0);

                errProviders.Add("ServiceCategory", new ErrorProviderControl(this, sCat));
                ((ErrorProviderControl)errProviders["ServiceCategory"]).Integer = true;
                ((ErrorProviderControl)errProviders["ServiceCategory"]).FieldName = fdata.Name;
            }
            else
            {
                lblServicesCat.Visible = false;
            }

            // The yes/no group is created from NoticeRadio alone, but ControlLoad positions it and
            // Print draws it only when ServiceCategory is also configured.
            if (htFields.ContainsKey("NoticeRadio"))
            {
                fdata = (FieldData)htFields["NoticeRadio"];
                hasYN = true;

                yn = new YesNoGroup();
                // Kept out of the tab order.
                yn.TabStop = false;
                yn.showClearLink();
                pnlServices.Controls.Add(yn);
                pnlServices.Controls.SetChildIndex(yn, 0);

                errProviders.Add("NoticeRadio", new ErrorProviderControl(this, yn));
                ((ErrorProviderControl)errProviders["NoticeRadio"]).FieldName = fdata.Name;
            }
        }

        /// <summary>
        /// Designer components are released only on an explicit dispose, but sCat is released on
        /// either path before the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }

            // sCat is added to pnlServices, so the panel may also dispose it. It is nulled here
            // after disposal.
            if (sCat != null)
            {
                sCat.Dispose();
                sCat = null;
            }

            base.Dispose(disposing);
        }
        
        #region Component Designer generated code
        
        /// <summary>
        /// ControlLoad sets the location and size of the title, header, radio buttons and panels
        /// again, and of the location and category controls when their fields are configured. The
        /// coordinates set here therefore apply only until ControlLoad runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.pnlWorks = new System.Windows.Forms.Panel();
            this.txtWorksLocation = new System.Windows.Forms.TextBox();
            this.lblWorksLocation = new System.Windows.Forms.Label();
            this.pnlSupplies = new System.Windows.Forms.Panel();
            this.txtSuppliesLocation = new System.Windows.Forms.TextBox();
            this.lblSuppliesLocation = new System.Windows.Forms.Label();
            this.pnlServices = new System.Windows.Forms.Panel();
            this.txtServicesLocation = new System.Windows.Forms.TextBox();
            this.lblServicesLocation = new System.Windows.Forms.Label();
            this.rbWorks = new System.Windows.Forms.RadioButton();
            this.rbSupplies = new System.Windows.Forms.RadioButton();
            this.rbServices = new System.Windows.Forms.RadioButton();
            this.lblServicesCat = new System.Windows.Forms.Label();
            this.pnlWorks.SuspendLayout();
            this.pnlSupplies.SuspendLayout();
            this.pnlServices.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(384, 23);
            this.lblTitle.TabIndex = 0;
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(8, 40);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Size = new System.Drawing.Size(384, 23);
            this.lblHeaderText.TabIndex = 1;
            // 
            // pnlWorks
            // 
            this.pnlWorks.Controls.Add(this.txtWorksLocation);
            this.pnlWorks.Controls.Add(this.lblWorksLocation);
            this.pnlWorks.Location = new System.Drawing.Point(8, 112);
            this.pnlWorks.Name = "pnlWorks";
            this.pnlWorks.Size = new System.Drawing.Size(296, 152);
            this.pnlWorks.TabIndex = 2;
            // 
            // txtWorksLocation
            // 
            this.txtWorksLocation.Location = new System.Drawing.Point(8, 80);
            this.txtWorksLocation.Multiline = true;
            this.txtWorksLocation.Name = "txtWorksLocation";
            this.txtWorksLocation.Size = new System.Drawing.Size(280, 64);
            this.txtWorksLocation.MaxLength = 4000;
            this.txtWorksLocation.TabIndex = 1;
            this.txtWorksLocation.Text = "";
            this.txtWorksLocation.ScrollBars = ScrollBars.Vertical;
            // 
            // lblWorksLocation
            // 
            this.lblWorksLocation.Location = new System.Drawing.Point(8, 48);
            this.lblWorksLocation.Name = "lblWorksLocation";
            this.lblWorksLocation.TabIndex = 0;
            // 
            // pnlSupplies
            // 
            this.pnlSupplies.Controls.Add(this.txtSuppliesLocation);
            this.pnlSupplies.Controls.Add(this.lblSuppliesLocation);
            this.pnlSupplies.Location = new System.Drawing.Point(312, 112);
            this.pnlSupplies.Name = "pnlSupplies";
            this.pnlSupplies.Size = new System.Drawing.Size(256, 152);
            this.pnlSupplies.TabIndex = 3;
            // 
            // txtSuppliesLocation
            // 
            this.txtSuppliesLocation.Location = new System.Drawing.Point(8, 80);
            this.txtSuppliesLocation.Multiline = true;
            this.txtSuppliesLocation.Name = "txtSuppliesLocation";
            this.txtSuppliesLocation.Size = new System.Drawing.Size(240, 64);
            this.txtSuppliesLocation.MaxLength = 4000;
            this.txtSuppliesLocation.TabIndex = 1;
            this.txtSuppliesLocation.Text = "";
            this.txtSuppliesLocation.ScrollBars = ScrollBars.Vertical;
            // 
            // lblSuppliesLocation
            // 
            this.lblSuppliesLocation.Location = new System.Drawing.Point(8, 48);
            this.lblSuppliesLocation.Name = "lblSuppliesLocation";
            this.lblSuppliesLocation.TabIndex = 0;
            // 
            // pnlServices
            // 
            this.pnlServices.Controls.Add(this.lblServicesCat);
            this.pnlServices.Controls.Add(this.txtServicesLocation);
            this.pnlServices.Controls.Add(this.lblServicesLocation);
            this.pnlServices.Location = new System.Drawing.Point(576, 112);
            this.pnlServices.Name = "pnlServices";
            this.pnlServices.Size = new System.Drawing.Size(256, 152);
            this.pnlServices.TabIndex = 4;
            // 
            // txtServicesLocation
            // 
            this.txtServicesLocation.Location = new System.Drawing.Point(8, 80);
            this.txtServicesLocation.Multiline = true;
            this.txtServicesLocation.Name = "txtServicesLocation";
            this.txtServicesLocation.Size = new System.Drawing.Size(240, 64);
            this.txtServicesLocation.MaxLength = 4000;
            this.txtServicesLocation.TabIndex = 1;
            this.txtServicesLocation.Text = "";
            this.txtServicesLocation.ScrollBars = ScrollBars.Vertical;
            // 
            // lblServicesLocation
            // 
            this.lblServicesLocation.Location = new System.Drawing.Point(8, 48);
            this.lblServicesLocation.Name = "lblServicesLocation";
            this.lblServicesLocation.TabIndex = 0;
            // 
            // rbWorks
            // 
            this.rbWorks.Location = new System.Drawing.Point(16, 80);
            this.rbWorks.Name = "rbWorks";
            this.rbWorks.Size = new System.Drawing.Size(112, 24);
            this.rbWorks.TabIndex = 5;
            this.rbWorks.Text = "";
            // 
            // rbSupplies
            // 
            this.rbSupplies.Location = new System.Drawing.Point(320, 80);
            this.rbSupplies.Name = "rbSupplies";
            this.rbSupplies.TabIndex = 6;
            this.rbSupplies.Text = "";
            // 
            // rbServices
            // 
            this.rbServices.Location = new System.Drawing.Point(576, 80);
            this.rbServices.Name = "rbServices";
            this.rbServices.TabIndex = 7;
            this.rbServices.Text = "";
            // 
            // lblServicesCat
            // 
            this.lblServicesCat.Location = new System.Drawing.Point(8, 8);
            this.lblServicesCat.Name = "lblServicesCat";
            this.lblServicesCat.TabIndex = 2;
            // 
            // ExtendedContractTypeControl
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.pnlWorks);
            this.Controls.Add(this.pnlSupplies);
            this.Controls.Add(this.pnlServices);
            this.Controls.Add(this.rbWorks);
            this.Controls.Add(this.rbSupplies);
            this.Controls.Add(this.rbServices);
            this.Name = "ExtendedContractTypeControl";
            this.Size = new System.Drawing.Size(888, 312);
            this.Controls.SetChildIndex(this.rbServices, 0);
            this.Controls.SetChildIndex(this.rbSupplies, 0);
            this.Controls.SetChildIndex(this.rbWorks, 0);
            this.Controls.SetChildIndex(this.pnlServices, 0);
            this.Controls.SetChildIndex(this.pnlSupplies, 0);
            this.Controls.SetChildIndex(this.pnlWorks, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.pnlWorks.ResumeLayout(false);
            this.pnlSupplies.ResumeLayout(false);
            this.pnlServices.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        #endregion

        #region implementation of abstract methods and overridden virtual methods

        /// <summary>
        /// Returns false when any provider's own check or any cross-column rule below fails. The
        /// Required flags are recomputed on every call, so if the user switches the checked type
        /// between calls, the requirement moves to the new column.
        /// </summary>
        public override bool ValidateData()
        {
            // Starts true and is only ever cleared, so a single failure anywhere makes the whole
            // result false.
            bool flag = true;

            // Location and NUTS are mandatory only in the column of the checked contract type.
            // This must run before the Validate loop below, which reads Required.
            if (this.hasLocation)
            {
                ((ErrorProviderControl)errProviders["WorksLocation"]).Required = rbWorks.Checked && reqLocation;
                ((ErrorProviderControl)errProviders["SuppliesLocation"]).Required = rbSupplies.Checked && reqLocation;
                ((ErrorProviderControl)errProviders["ServicesLocation"]).Required = rbServices.Checked && reqLocation;
            }

            // Example: with NUTS mandatory and rbSupplies checked, only SuppliesNUTS becomes
            // Required, and the works and services codes are set to not required.
            if (this.hasNUTS)
            {
                ((ErrorProviderControl)errProviders["WorksNUTS"]).Required = rbWorks.Checked && reqNUTS;
                ((ErrorProviderControl)errProviders["SuppliesNUTS"]).Required = rbSupplies.Checked && reqNUTS;
                ((ErrorProviderControl)errProviders["ServicesNUTS"]).Required = rbServices.Checked && reqNUTS;
            }
				
            // Validate runs over every registered provider first, and the custom errors below are
            // added afterwards. SetErrors then shows both kinds together at the end.
            foreach (ErrorProviderControl errProv in errProviders.Values)
            {
                // Every provider is validated even after an earlier one fails, so all messages are
                // collected in one pass.
                if (!errProv.Validate())
                    flag = false;
            }

            // The title's provider carries the "no contract type" error because there is no single
            // control to attach it to.
            if (!rbWorks.Checked && !rbSupplies.Checked && !rbServices.Checked)
            {
                ((ErrorProviderControl)errProviders["ContractType"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNoContractType"));
                flag = false;
            }

            // Each contract type owns one column. Its own sub-type must be chosen, and every entry
            // in the two other columns must be empty, so GetData never has to discard stray
            // values.
            if (rbWorks.Checked)
            {
                // A null Value means no sub-type is chosen. The message is formatted with the
                // list's Tag, which SetFields set to the field name.
                if (hasWorks && rblWorks.Value == null)
                {
                    ((ErrorProviderControl)errProviders["WorksRadio"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errRadioNotSelected"), rblWorks.Tag.ToString()));
                    flag = false;
                }
                // A supplies sub-type chosen while works is checked is reported on the supplies
                // list itself, not on the works column.
                if (hasSupplies && rblSupplies.Value != null)
                {
                    ((ErrorProviderControl)errProviders["SuppliesRadio"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTRadioNoMatch"));
                    flag = false;
                }
                // Location and NUTS are checked against the other columns without a hasLocation
                // guard. A hidden text box keeps an empty Text, so it never trips.
                if (txtSuppliesLocation.Text.Trim().Length > 0)
                {
                    ((ErrorProviderControl)errProviders["SuppliesLocation"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTLocationNoMatch"));
                    flag = false;
                }
                if (txtServicesLocation.Text.Trim().Length > 0)
                {
                    ((ErrorProviderControl)errProviders["ServicesLocation"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTLocationNoMatch"));
                    flag = false;
                }
                // The NUTS checks need hasNUTS because the code controls are null without it,
                // unlike the location text boxes.
                if (hasNUTS && ncSupplies.Value.Length > 0)
                {
                    ((ErrorProviderControl)errProviders["SuppliesNUTS"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNutsNoMatch"));
                    flag = false;
                }
                if (hasNUTS && ncServices.Value.Length > 0)
                {
                    ((ErrorProviderControl)errProviders["ServicesNUTS"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNutsNoMatch"));
                    flag = false;
                }
                // Works may not carry a service category or a notice answer either, since both
                // belong to the services column.
                if (hasSvrCat && sCat.Value.Length > 0)
                {
                    ((ErrorProviderControl)errProviders["ServiceCategory"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTSrvCatNoMatch"));
                    flag = false;
                }
                if (hasYN && yn.Value != YesNo.NotSelected)
                {
                    ((ErrorProviderControl)errProviders["NoticeRadio"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNoticeNoMatch"));
                    flag = false;
                }
            }
            // The supplies rules mirror the works rules, with the roles of the two columns
            // swapped.
            if (rbSupplies.Checked)
            {
                if (hasSupplies && rblSupplies.Value == null)
                {
                    ((ErrorProviderControl)errProviders["SuppliesRadio"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errRadioNotSelected"), rblSupplies.Tag.ToString()));
                    flag = false;
                }
                if (hasWorks && rblWorks.Value != null)
                {
                    ((ErrorProviderControl)errProviders["WorksRadio"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTRadioNoMatch"));
                    flag = false;
                }
                if (txtWorksLocation.Text.Trim().Length > 0)
                {
                    ((ErrorProviderControl)errProviders["WorksLocation"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTLocationNoMatch"));
                    flag = false;
                }
                if (txtServicesLocation.Text.Trim().Length > 0)
                {
                    ((ErrorProviderControl)errProviders["ServicesLocation"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTLocationNoMatch"));
                    flag = false;
                }
                if (hasNUTS && ncWorks.Value.Length > 0)
                {
                    ((ErrorProviderControl)errProviders["WorksNUTS"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNutsNoMatch"));
                    flag = false;
                }
                if (hasNUTS && ncServices.Value.Length > 0)
                {
                    ((ErrorProviderControl)errProviders["ServicesNUTS"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNutsNoMatch"));
                    flag = false;
                }
                if (hasSvrCat && sCat.Value.Length > 0)
                {
                    ((ErrorProviderControl)errProviders["ServiceCategory"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTSrvCatNoMatch"));
                    flag = false;
                }
                if (hasYN && yn.Value != YesNo.NotSelected)
                {
                    ((ErrorProviderControl)errProviders["NoticeRadio"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNoticeNoMatch"));
                    flag = false;
                }
            }
            // The services column has no sub-type list, so the category check takes its place, and
            // the works and supplies lists, locations and codes must all be empty.
            if (rbServices.Checked)
            {
                // sCat is read only when the ServiceCategory field is configured.
                if (hasSvrCat && sCat.Value.Length == 0)
                {
                    ((ErrorProviderControl)errProviders["ServiceCategory"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNoSrvCat"));
                    flag = false;
                }
                if (hasWorks && rblWorks.Value != null)
                {
                    ((ErrorProviderControl)errProviders["WorksRadio"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTRadioNoMatch"));
                    flag = false;
                }
                if (hasSupplies && rblSupplies.Value != null)
                {
                    ((ErrorProviderControl)errProviders["SuppliesRadio"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTRadioNoMatch"));
                    flag = false;
                }
                if (txtWorksLocation.Text.Trim().Length > 0)
                {
                    ((ErrorProviderControl)errProviders["WorksLocation"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTLocationNoMatch"));
                    flag = false;
                }
                if (txtSuppliesLocation.Text.Trim().Length > 0)
                {
                    ((ErrorProviderControl)errProviders["SuppliesLocation"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTLocationNoMatch"));
                    flag = false;
                }
                if (hasNUTS && ncWorks.Value.Length > 0)
                {
                    ((ErrorProviderControl)errProviders["WorksNUTS"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNutsNoMatch"));
                    flag = false;
                }
                if (hasNUTS && ncSupplies.Value.Length > 0)
                {
                    ((ErrorProviderControl)errProviders["SuppliesNUTS"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNutsNoMatch"));
                    flag = false;
                }
                // Service categories 17 to 27 require the notice answer whenever the group is
                // visible; 16 is the last value that still counts as below 17.
                if (hasSvrCat && hasYN && sCat.IsInteger() && sCat.IntValue >= 17 && sCat.IntValue <= 27 && yn.Visible && yn.Value == YesNo.NotSelected)
                {
                    ((ErrorProviderControl)errProviders["NoticeRadio"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNoticeNoReq"), "17", "27"));
                    // Both notice rules report through the same message key, formatted with the
                    // bounds 17 and 27.
                    flag = false;
                }
                // Below category 17 the notice answer must stay empty. Non-integer categories skip
                // both of these checks and fall to IsValueValid instead.
                if (hasSvrCat && hasYN && sCat.IsInteger() && sCat.IntValue < 17 && yn.Visible && yn.Value != YesNo.NotSelected)
                {
                    ((ErrorProviderControl)errProviders["NoticeRadio"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlECTNoticeNoReq"), "17", "27"));
                    flag = false;
                }
                // Traced cases with the group visible: category 5 answered Yes fails the rule
                // above, 20 left unanswered fails the rule before it, 17 answered passes both, and
                // any value above 27 passes both whatever the answer. IsValueValid is asked about
                // the category in every case.
                if (hasSvrCat && !sCat.IsValueValid())
                {
                    ((ErrorProviderControl)errProviders["ServiceCategory"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errServiceCategory"));
                    flag = false;
                }
            }

            // Errors become visible only here, after every rule above has had its chance to add
            // one.
            foreach (ErrorProviderControl errProv in errProviders.Values)
                errProv.SetErrors();

            // Reached only after SetErrors, so the caller receives the result with all messages
            // already on screen.
            return flag;
        }

        /// <summary>
        /// Loads stored values into the controls. htData should carry WorksRadio, SuppliesRadio,
        /// NoticeRadio or ServiceCategory only when the matching field was configured, because the
        /// control each one writes to exists only then.
        /// </summary>
        public override void SetData(Hashtable htData)
        {
            if (htData.ContainsKey("WorksRadio"))
                rblWorks.SetSeparatedValue(htData["WorksRadio"].ToString(), FldDelimiter);
            if (htData.ContainsKey("SuppliesRadio"))
                rblSupplies.SetSeparatedValue(htData["SuppliesRadio"].ToString(), FldDelimiter);

            // The notice flag is stored as the integer value of YesNo.Yes or YesNo.No. Anything else,
            // including "", loads as NotSelected.
            if (htData.ContainsKey("NoticeRadio"))
            {
                // The comparison is between strings, so the stored text must match the enum's
                // integer text exactly. Surrounding spaces or any other format fall through to
                // NotSelected.
                if (htData["NoticeRadio"].ToString() == ((int)YesNo.Yes).ToString())
                    yn.Value = YesNo.Yes;
                else if (htData["NoticeRadio"].ToString() == ((int)YesNo.No).ToString())
                    yn.Value = YesNo.No;
                else
                    yn.Value = YesNo.NotSelected;
            }
            if (htData.ContainsKey("ServiceCategory"))
                sCat.Value = htData["ServiceCategory"].ToString();

            // Location and NUTS are stored as one value each. The contract type decides which
            // column receives them, so they are read before the switch.
            string location = null, nuts = null;
            // When ContractType is empty or matches no case, these values are read but written to
            // no control.
            if (htData.ContainsKey("Location"))
                location = htData["Location"].ToString();
            if (htData.ContainsKey("NUTS"))
                nuts = htData["NUTS"].ToString();

            // ContractType is stored as 0 for works, 1 for supplies and 2 for services. Any other
            // number clears all three radio buttons. Text that is not a number makes int.Parse
            // throw.
            if (htData.ContainsKey("ContractType") && htData["ContractType"].ToString().Length > 0)
            {
                // A stored value of 1 checks rbSupplies and fills only the supplies location and
                // NUTS controls.
                switch (int.Parse(htData["ContractType"].ToString()))
                {
                    // Only the selected column's location and code controls are written. The other
                    // two columns keep whatever they already held.
                    case 0:
                        rbWorks.Checked = true;
                        if (hasLocation)
                            txtWorksLocation.Text = location;
                        if (hasNUTS)
                            ncWorks.Value = nuts;
                        break;
                    case 1:
                        rbSupplies.Checked = true;
                        if (hasLocation)
                            txtSuppliesLocation.Text = location;
                        if (hasNUTS)
                            ncSupplies.Value = nuts;
                        break;
                    case 2:
                        rbServices.Checked = true;
                        if (hasLocation)
                            txtServicesLocation.Text = location;
                        if (hasNUTS)
                            ncServices.Value = nuts;
                        break;
                    // Example: a stored "3" or "-1" parses but matches no case, so all three
                    // buttons are cleared and neither location nor NUTS is applied.
                    default:
                        rbWorks.Checked = false;
                        rbSupplies.Checked = false;
                        rbServices.Checked = false;
                        break;
                }
            }
            else
            {
                // A missing or empty ContractType also leaves every type unchecked, and the
                // location and NUTS values go unused.
                rbWorks.Checked = false;
                rbSupplies.Checked = false;
                rbServices.Checked = false;
            }
        }

        /// <summary>
        /// GetData returns the mirror of SetData: one Location and one NUTS taken from the checked
        /// column, and a ContractType of "0", "1", "2" or "" when nothing is checked.
        /// </summary>
        public override Hashtable GetData()
        {
            // A new table is built on every call, so the caller can keep or change it without
            // affecting the control.
            Hashtable htData = new Hashtable();

            // The sub-type lists are joined with "^" here, while SetData and SetFields split them
            // with FldDelimiter. Both must agree for values to round-trip.
            if (hasWorks)
                htData.Add("WorksRadio", rblWorks.GetSeparatedValue("^"));
            if (hasSupplies)
                htData.Add("SuppliesRadio", rblSupplies.GetSeparatedValue("^"));
            // NotSelected is written as an empty string, so SetData reads it back as NotSelected.
            if (hasYN)
                htData.Add("NoticeRadio", (yn.Value == YesNo.NotSelected ? "" : ((int)yn.Value).ToString()));
            // The category is passed through as the control's raw Value text.
            if (hasSvrCat)
                htData.Add("ServiceCategory", sCat.Value);

            // Both stay null unless a type is checked, ContractType is configured, and the
            // matching field exists.
            string nuts = null, location = null;
            // ContractType is emitted only when that field was configured. Location and NUTS are
            // emitted even when no type is checked, and then hold null.
            if (htFields.ContainsKey("ContractType"))
            {
                // The chain takes the first checked button in works, supplies, services order,
                // which matches the single checked button that the radio group allows.
                if (rbWorks.Checked)
                {
                    htData.Add("ContractType", 0.ToString());
                    if (hasLocation)
                        location = txtWorksLocation.Text;
                    if (hasNUTS)
                        nuts = ncWorks.Value;
                }
                else if (rbSupplies.Checked)
                {
                    htData.Add("ContractType", 1.ToString());
                    if (hasLocation)
                        location = txtSuppliesLocation.Text;
                    if (hasNUTS)
                        nuts = ncSupplies.Value;
                }
                else if (rbServices.Checked)
                {
                    htData.Add("ContractType", 2.ToString());
                    if (hasLocation)
                        location = txtServicesLocation.Text;
                    if (hasNUTS)
                        nuts = ncServices.Value;
                }
                else
                    htData.Add("ContractType", "");
            }

            if (hasLocation)
                htData.Add("Location", location);
            if (hasNUTS)
                htData.Add("NUTS", nuts);

            return htData;
        }

        /// <summary>
        /// The page is split into three equal columns, width / 3 each. For width 900 the columns
        /// start at offsets 0, 300 and 600 past p.X, and their text is 300 - 2*Offset wide. On any
        /// clip the method prints the footer and returns, so PrintHeight then covers only what was
        /// drawn.
        /// </summary>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            // The title and header span the full width less Offset on each side, while the columns
            // below use the narrower per-column width.
            int cellWidth = width - 2 * Offset;
            // This is integer division, so for width 901 each column is 300 wide and the extra
            // pixel is left over past the last column.
            int pnlCol1Width = width / 3;
            int cnxCol1Width = pnlCol1Width - 2 * Offset;
            // Each column tracks its own clip state, so a clipped works list does not stop the
            // supplies and services columns, which start at the same height, from being drawn.
            bool worksClipped = false;
            bool suppliesClipped = false;
            bool servicesClipped = false;
            // Both are state on the control that a previous pass may have changed, so they are
            // reset at the start of each pass.
            IsClipped = false;
            PrintHeight = 0;

            // PrintString returns the height it used and sets IsClipped when the text does not fit
            // into avHeight. Every row below subtracts its height from avHeight in the same way.
            int titleHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, cellWidth, avHeight), LabelFontBold, ref IsClipped);
            PrintHeight += titleHeight;
            avHeight -= titleHeight;
            if (IsClipped) { PrintFooter(g, p, width, topOffset); return; }

            // An empty header takes no vertical space at all.
            if (lblHeaderText.Text.Length > 0)
            {
                int hdrHeight = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, cellWidth, avHeight), LabelFont, ref IsClipped);
                PrintHeight += hdrHeight;
                avHeight -= hdrHeight;
                if (IsClipped) { PrintFooter(g, p, width, topOffset); return; }
            }

            // A horizontal rule across the whole width, below the title block.
            g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
            // print control text
            int printHeight0 = PrintHeight;
            // All three headings are printed before the clip check, so a clip in any one of them
            // ends the section after the row.
            Size asize = Printing.PrintBox(g, new Point(p.X + Offset, p.Y + Offset + PrintHeight + 2), rbWorks.Checked, avHeight, ref IsClipped);
            // Each caption starts just after its check box, offset by the width that PrintBox
            // returned.
            int rbWHeight = Printing.PrintString(g, rbWorks.Text, new Rectangle(p.X + Offset + asize.Width, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), LabelFontBold, ref IsClipped);
            Size bsize = Printing.PrintBox(g, new Point(p.X + Offset + pnlCol1Width, p.Y + Offset + PrintHeight + 2), rbSupplies.Checked, avHeight, ref IsClipped);
            int rbSHeight = Printing.PrintString(g, rbSupplies.Text, new Rectangle(p.X + Offset + pnlCol1Width + bsize.Width, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), LabelFontBold, ref IsClipped);
            Size csize = Printing.PrintBox(g, new Point(p.X + Offset + 2 * pnlCol1Width, p.Y + Offset + PrintHeight + 2), rbServices.Checked, avHeight, ref IsClipped);
            int rbIHeight = Printing.PrintString(g, rbServices.Text, new Rectangle(p.X + Offset + 2 * pnlCol1Width + csize.Width, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), LabelFontBold, ref IsClipped);
            // The heading row is as tall as the tallest of the three captions.
            PrintHeight += Utils.Max(rbWHeight, rbSHeight, rbIHeight);
            avHeight -= Utils.Max(rbWHeight, rbSHeight, rbIHeight);
            // Vertical dividers at one and two column widths span only this row, and each later
            // row draws its own pair.
            g.DrawLine(new Pen(BorderColor, 1), p.X + pnlCol1Width, p.Y + Offset + printHeight0, p.X + pnlCol1Width, p.Y + Offset + PrintHeight);
            g.DrawLine(new Pen(BorderColor, 1), p.X + 2 * pnlCol1Width, p.Y + Offset + printHeight0, p.X + 2 * pnlCol1Width, p.Y + Offset + PrintHeight);
            if (IsClipped) { PrintFooter(g, p, width, topOffset); return; }

            g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
            // print works list
            int offsetHeight = PrintHeight;
            int worksHeight = 0;
            // The works and supplies lists are printed in full even when another column clips, and
            // they share the top position saved in offsetHeight.
            if (hasWorks)
            {
                // aList collects the display texts in table order, checkedItems holds the position
                // of the selected row, and textItems holds the display texts of rows whose ID is
                // TEXT.
                ArrayList aList = new ArrayList();
                ArrayList checkedItems = new ArrayList();
                ArrayList textItems = new ArrayList();
                foreach (DataRow dr in tblWorks.Rows)
                {
                    aList.Add(dr["Value"]);
                    // Value is compared with the row's Key, but the position recorded is the index
                    // of the first row with the same display text. Duplicate texts therefore mark
                    // the first one.
                    if (rblWorks.Value == dr["Key"].ToString())
                        checkedItems.Add(aList.IndexOf(dr["Value"]));
                    // Rows whose ID is "TEXT", compared without regard to case, are passed to
                    // PrintButtonList separately as text items.
                    if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
                        textItems.Add(dr["Value"]);
                }
                // PrintButtonList receives all of the remaining height and reports overflow only
                // through worksClipped.
                worksHeight = Printing.PrintButtonList(g, new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, cnxCol1Width, avHeight), aList, checkedItems, textItems, ref worksClipped);
            }
            // print supplies list
            int suppliesHeight = 0;
            if (hasSupplies)
            {
                // Same collection as for works, against the supplies table and list, drawn in the
                // second column.
                ArrayList aList1 = new ArrayList();
                ArrayList checkedItems1 = new ArrayList();
                ArrayList textItems1 = new ArrayList();
                foreach (DataRow dr in tblSupplies.Rows)
                {
                    aList1.Add(dr["Value"]);
                    if (rblSupplies.Value == dr["Key"].ToString())
                        checkedItems1.Add(aList1.IndexOf(dr["Value"]));
                    if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
                        textItems1.Add(dr["Value"]);
                }
                suppliesHeight = Printing.PrintButtonList(g, new Rectangle(p.X + Offset + pnlCol1Width, p.Y + PrintHeight + Offset, cnxCol1Width, avHeight), aList1, checkedItems1, textItems1, ref suppliesClipped);
            }
            // print services list
            int servicesHeight = 0;
            // The services column spends its own copy of the remaining height, so it does not
            // shrink the space left for the works and supplies columns, which start at the same y.
            int tAvHeight = avHeight;
            // Without a category field the services column prints nothing here and contributes 0
            // to the row height.
            if (hasSvrCat)
            {
                // The heading embeds the category control's raw Value text.
                string headerTxt = string.Format("Категория услуга  No {0}", sCat.Value);
                int hdrHeight = Printing.PrintString(g, headerTxt, new Rectangle(p.X + Offset + 2 * pnlCol1Width, p.Y + Offset + PrintHeight + servicesHeight, cnxCol1Width, tAvHeight), LabelFont, ref servicesClipped);
                tAvHeight -= hdrHeight;
                servicesHeight += hdrHeight;
                // Each later piece prints only while the column is not clipped, because tAvHeight
                // may already be used up.
                if (!servicesClipped)
                {
                    int ncoHeight = Printing.PrintString(g, lblServicesCat.Text, new Rectangle(p.X + Offset + 2 * pnlCol1Width, p.Y + Offset + PrintHeight + servicesHeight, cnxCol1Width, tAvHeight), LabelFont, ref servicesClipped);
                    tAvHeight -= ncoHeight;
                    servicesHeight += ncoHeight;
                }
                if (hasYN && !servicesClipped)
                {
                    // PrintYesNoGroup draws the current answer and returns the size it used, and
                    // only that height counts here.
                    Size aSize = Printing.PrintYesNoGroup(g, new Point(p.X + Offset + 2 * pnlCol1Width, p.Y + Offset + PrintHeight + servicesHeight), yn.Value, tAvHeight, ref servicesClipped);
                    tAvHeight -= aSize.Height;
                    servicesHeight += aSize.Height;
                }
            }
            // When any column is clipped, the row advances only by the shortest column height,
            // which marks where printing was cut off.
            IsClipped = (worksClipped || suppliesClipped || servicesClipped);
            if (IsClipped)
            {
                // Example: column heights of 120, 80 and 60 advance PrintHeight by 60. A column
                // that printed nothing, such as services without a category, makes the minimum 0.
                PrintHeight += Utils.Min(worksHeight, suppliesHeight, servicesHeight);
                avHeight -= Utils.Min(worksHeight, suppliesHeight, servicesHeight);
                g.DrawLine(new Pen(BorderColor, 1), p.X + pnlCol1Width, p.Y + Offset + offsetHeight, p.X + pnlCol1Width, p.Y + Offset + PrintHeight);
                g.DrawLine(new Pen(BorderColor, 1), p.X + 2 * pnlCol1Width, p.Y + Offset + offsetHeight, p.X + 2 * pnlCol1Width, p.Y + Offset + PrintHeight);
                PrintFooter(g, p, width, topOffset);
                return;
            }
            // With nothing clipped, the row height is the tallest of the three columns, so the
            // column dividers reach the bottom of the longest list.
            PrintHeight += Utils.Max(worksHeight, suppliesHeight, servicesHeight);
            // Example: column heights of 120, 80 and 60 advance PrintHeight by 120.
            avHeight -= Utils.Max(worksHeight, suppliesHeight, servicesHeight);
            g.DrawLine(new Pen(BorderColor, 1), p.X + pnlCol1Width, p.Y + Offset + offsetHeight, p.X + pnlCol1Width, p.Y + Offset + PrintHeight);
            g.DrawLine(new Pen(BorderColor, 1), p.X + 2 * pnlCol1Width, p.Y + Offset + offsetHeight, p.X + 2 * pnlCol1Width, p.Y + Offset + PrintHeight);
            // A closing rule across the full width, under the list row.
            g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

            // The location block has two rows, captions then texts, and each row has its own
            // dividers and its own clip check.
            if (hasLocation)
            {
                int printHeight1 = PrintHeight;
                int wHeight = Printing.PrintString(g, lblWorksLocation.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), LabelFont, ref IsClipped);
                int sHeight = Printing.PrintString(g, lblSuppliesLocation.Text, new Rectangle(p.X + Offset + pnlCol1Width, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), LabelFont, ref IsClipped);
                int iHeight = Printing.PrintString(g, lblServicesLocation.Text, new Rectangle(p.X + Offset + 2 * pnlCol1Width, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), LabelFont, ref IsClipped);
                PrintHeight += Utils.Max(wHeight, sHeight, iHeight);
                avHeight -= Utils.Max(wHeight, sHeight, iHeight);
                g.DrawLine(new Pen(BorderColor, 1), p.X + pnlCol1Width, p.Y + Offset + printHeight1, p.X + pnlCol1Width, p.Y + Offset + PrintHeight);
                g.DrawLine(new Pen(BorderColor, 1), p.X + 2 * pnlCol1Width, p.Y + Offset + printHeight1, p.X + 2 * pnlCol1Width, p.Y + Offset + PrintHeight);
                if (IsClipped) { PrintFooter(g, p, width, topOffset); return; }

                int printHeight2 = PrintHeight;
                // The location texts are printed with a limit of 2, the same row count the
                // on-screen boxes use through textRows.
                int wTxtHeight = Printing.PrintString(g, txtWorksLocation.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), TextFont, 2, ref IsClipped);
                int sTxtHeight = Printing.PrintString(g, txtSuppliesLocation.Text, new Rectangle(p.X + Offset + pnlCol1Width, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), TextFont, 2, ref IsClipped);
                int iTxtHeight = Printing.PrintString(g, txtServicesLocation.Text, new Rectangle(p.X + Offset + 2 * pnlCol1Width, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), TextFont, 2, ref IsClipped);
                PrintHeight += Utils.Max(wTxtHeight, sTxtHeight, iTxtHeight);
                avHeight -= Utils.Max(wTxtHeight, sTxtHeight, iTxtHeight);
                g.DrawLine(new Pen(BorderColor, 1), p.X + pnlCol1Width, p.Y + Offset + printHeight2, p.X + pnlCol1Width, p.Y + Offset + PrintHeight);
                g.DrawLine(new Pen(BorderColor, 1), p.X + 2 * pnlCol1Width, p.Y + Offset + printHeight2, p.X + 2 * pnlCol1Width, p.Y + Offset + PrintHeight);
                if (IsClipped) { PrintFooter(g, p, width, topOffset); return; }
            }

            // The caption is printed in all three columns, each followed by whatever code that
            // column's control holds, even when the code is empty. No clip check follows, because
            // the footer comes next either way.
            if (hasNUTS)
            {
                int printHeight3 = PrintHeight;
                string wNuts = string.Format("код NUTS: {0}", ncWorks.Value);
                int wnHeight = Printing.PrintString(g, wNuts, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), LabelFont, ref IsClipped);
                string sNuts = string.Format("код NUTS: {0}", ncSupplies.Value);
                int snHeight = Printing.PrintString(g, sNuts, new Rectangle(p.X + Offset + pnlCol1Width, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), LabelFont, ref IsClipped);
                string iNuts = string.Format("код NUTS: {0}", ncServices.Value);
                int inHeight = Printing.PrintString(g, iNuts, new Rectangle(p.X + Offset + 2 * pnlCol1Width, p.Y + Offset + PrintHeight, cnxCol1Width, avHeight), LabelFont, ref IsClipped);
                PrintHeight += Utils.Max(wnHeight, snHeight, inHeight);
                avHeight -= Utils.Max(wnHeight, snHeight, inHeight);
                g.DrawLine(new Pen(BorderColor, 1), p.X + pnlCol1Width, p.Y + Offset + printHeight3, p.X + pnlCol1Width, p.Y + Offset + PrintHeight);
                g.DrawLine(new Pen(BorderColor, 1), p.X + 2 * pnlCol1Width, p.Y + Offset + printHeight3, p.X + 2 * pnlCol1Width, p.Y + Offset + PrintHeight);
            }

            // Normal exit. Every path through Print ends by calling PrintFooter, so the frame is
            // always drawn.
            PrintFooter(g, p, width, topOffset);
        }

        /// <summary>
        /// Finishes a Print pass by padding PrintHeight and drawing the section's frame.
        /// </summary>
        private void PrintFooter(Graphics g, Point p, int width, int topOffset)
        {
            // The bottom padding is added only when something was printed. The box is drawn from
            // topOffset down, so it starts below any part of the section already printed before
            // it.
            PrintHeight += PrintHeight > 0 ? Offset : 0;
            // Example: a padded PrintHeight of 200 and a topOffset of 50 give a frame that starts
            // at p.Y + 50 and is 150 tall.
            Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
        }

        /// <summary>
        /// Layout runs top to bottom, and ControlHeight accumulates the y position. The three
        /// panels share one height so their rows line up.
        /// </summary>
        public override void ControlLoad()
        {
            // Starts below a 20 px top margin, and each block below adds its height plus a gap.
            ControlHeight = 20;
            // The title and header wrap at 700 px regardless of the panels, which for pnlWidth 226
            // span x 20 to 718.
            int totalWidth = 700;

            // draw title and header text
            Font boldFont = new Font(this.Font, FontStyle.Bold);
            Font italicFont = new Font(this.Font, FontStyle.Italic);
            // MeasureString with a width limit wraps the text, so the label height grows with the
            // line count. The int cast drops the fractional part.
            SizeF aTitleSize = g.MeasureString(lblTitle.Text, boldFont, totalWidth);
            lblTitle.Font = boldFont;
            lblTitle.Size = new Size(totalWidth, (int)aTitleSize.Height);
            lblTitle.Location = new Point(20, ControlHeight);// 20
            ControlHeight += lblTitle.Height;
            SizeF aHeaderSize = g.MeasureString(lblHeaderText.Text, italicFont, totalWidth);
            lblHeaderText.Font = italicFont;
            lblHeaderText.Size = new Size(totalWidth, (int)aHeaderSize.Height);
            lblHeaderText.Location = new Point(20, ControlHeight);
            // A 10 px gap before the radio-button row.
            ControlHeight = ControlHeight + lblHeaderText.Height + 10;

            // measure radiobutton control and setup panels
            SizeF textSize = g.MeasureString(rbWorks.Text, boldFont, pnlWidth);
            // All three radio buttons are sized from the measured works caption, plus 23 for the
            // button glyph and 10 for padding. Longer supplies or services captions are therefore
            // cut.
            rbWorks.Size = new Size((int)textSize.Width + 10 + 23, (int)textSize.Height);
            rbWorks.Location = new Point(25, ControlHeight);
            rbWorks.Font = boldFont;
            rbSupplies.Size = new Size((int)textSize.Width + 10 + 23, (int)textSize.Height);
            // For pnlWidth 226 the buttons sit at x 25, 261 and 497, just right of the panel left
            // edges at 20, 256 and 492.
            rbSupplies.Location = new Point(40 + pnlWidth - 5, ControlHeight);
            rbSupplies.Font = boldFont;
            rbServices.Size = new Size((int)textSize.Width + 10 + 23, (int)textSize.Height);
            rbServices.Location = new Point(50 + 2 * pnlWidth - 5, ControlHeight);
            rbServices.Font = boldFont;
            // The panels start 10 px below the radio-button row.
            ControlHeight = ControlHeight + (int)textSize.Height + 10;

            // draw panels and subcontrols
            int pnlHeight = 0;
            int wsHeight = 0;
            // Each panel starts 10 px after the previous one ends: works spans 20 to 246, so
            // supplies starts at 256.
            pnlWorks.Location = new Point(20, ControlHeight);
            // Without a works list, this column's top block counts as 0 px tall.
            if (hasWorks)
                wsHeight = rblWorks.CtrlHeight;
            int spHeight = 0;
            pnlSupplies.Location = new Point(30 + pnlWidth, ControlHeight);
            if (hasSupplies)
                spHeight = rblSupplies.CtrlHeight;
            int maxHeight = Math.Max(wsHeight, spHeight);
            int svHeight = 0;
            pnlServices.Location = new Point(40 + 2 * pnlWidth, ControlHeight);
            if (hasSvrCat)
            {
                // The services column stacks the category control, the notice caption and the
                // yes/no group. The panel's top block is as tall as the tallest of this stack and
                // the two lists.
                svHeight += sCat.Height;
                // The caption is pnlWidth - 10 wide and placed at x 5, so it keeps a 5 px margin
                // on each side of the panel.
                SizeF ncoSize = g.MeasureString(lblServicesCat.Text, italicFont, pnlWidth - 10);
                lblServicesCat.Font = italicFont;
                lblServicesCat.Size = new Size(pnlWidth - 10, (int)ncoSize.Height);
                lblServicesCat.Location = new Point(5, svHeight);
                svHeight += (int)ncoSize.Height;
                if (hasYN)
                {
                    // The yes/no group is right-aligned 20 px inside the panel.
                    yn.Location = new Point(pnlWidth - yn.Width - 20, svHeight);
                    svHeight += yn.Height;
                }
            }
            // Example: a works list of 120, a supplies list of 90 and a services stack of 100 give
            // a pnlHeight of 130 after the 10 px gap.
            pnlHeight += 10 + Math.Max(maxHeight, svHeight);

            if (hasLocation)
            {
                int textHeight = 0;
                SizeF lblWl = g.MeasureString(lblWorksLocation.Text, this.Font, pnlWidth - 10);
                lblWorksLocation.Size = new Size(pnlWidth - 10, (int)lblWl.Height);
                lblWorksLocation.Location = new Point(5, pnlHeight);
                SizeF lblSl = g.MeasureString(lblSuppliesLocation.Text, this.Font, pnlWidth - 10);
                lblSuppliesLocation.Size = new Size(pnlWidth - 10, (int)lblSl.Height);
                lblSuppliesLocation.Location = new Point(5, pnlHeight);
                // The three location captions share one row, so the row takes the height of the
                // tallest caption.
                textHeight = Math.Max((int)lblWl.Height, (int)lblSl.Height);
                SizeF lblIl = g.MeasureString(lblServicesLocation.Text, this.Font, pnlWidth - 10);
                lblServicesLocation.Size = new Size(pnlWidth - 10, (int)lblIl.Height);
                lblServicesLocation.Location = new Point(5, pnlHeight);
                textHeight = Math.Max(textHeight, (int)lblIl.Height);
                pnlHeight += textHeight + 10;
                // With textRows at 2, the boxes are 32 px tall, at 16 px per row.
                int txtHeight = textRows * 16;
                // The text boxes are pnlWidth - 30 wide, 196 px for 226, and start 5 px in from
                // the panel edge.
                txtWorksLocation.Size = new Size(pnlWidth - 30, txtHeight);
                txtWorksLocation.Location = new Point(5, pnlHeight);
                txtSuppliesLocation.Size = new Size(pnlWidth - 30, txtHeight);
                txtSuppliesLocation.Location = new Point(5, pnlHeight);
                txtServicesLocation.Size = new Size(pnlWidth - 30, txtHeight);
                txtServicesLocation.Location = new Point(5, pnlHeight);
                pnlHeight += txtHeight + 10;
            }

            if (hasNUTS)
            {
                ncWorks.Location = new Point(5, pnlHeight);
                ncSupplies.Location = new Point(5, pnlHeight);
                ncServices.Location = new Point(5, pnlHeight);
                // All three NUTS controls share one row, so the works control's height stands for
                // all of them.
                pnlHeight += ncWorks.Height + 10;
            }

            // All three panels get the full computed height, even when their own content is
            // shorter.
            pnlWorks.Size = new Size(pnlWidth, pnlHeight);
            pnlSupplies.Size = new Size(pnlWidth, pnlHeight);
            pnlServices.Size = new Size(pnlWidth, pnlHeight);

            // 10 is added after the panels and another 10 as footer space before BaseDraw.
            ControlHeight = ControlHeight + pnlHeight + 10;
            // control footer
            ControlHeight += 10;

            // Called last, once ControlHeight holds the control's final height.
            BaseDraw();
        }

        #endregion

    }
}
