/*
 * Edits and prints the options and renewal part of a notice: a description, an options timetable
 * in months or days, a renewal count or min/max range, and a renewal timetable, with an optional
 * yes/no answer. The constructor applies string properties first, which set label wording and
 * switch each group on or off. It then applies field definitions, which create one
 * ErrorProviderControl per defined key of an enabled group and set default values. SetData and
 * GetData move values in and out by the same keys, ValidateData runs the per-field checks and then
 * the cross-field rules before showing errors, and ControlLoad and Print lay out the same rows on
 * screen and on paper. The flags hasOptions, hasRenewal and hasYesNo are fixed during
 * construction, and every later method reads them to decide which rows and keys it touches.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Collections;
using TELVEVEL.Common;
using NordaTro.CustomControls;

#endregion

namespace NordaTro
{
    /// <summary>
    /// Form section for the options/renewal part of a notice. HasOptions and HasRenewal choose
    /// which of the two field groups exist, and an optional YesNo field gates what each group may
    /// hold. Field keys used in htFields, errProviders, SetData and GetData must stay identical.
    /// </summary>
    public class OptionsControl : NordaTro.BaseControl
    {
        #region Fields

        /// <summary>
        /// Bold heading. Its text comes from the "Title" property, ControlLoad sizes it to its
        /// measured height, and Print draws it first.
        /// </summary>
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDescription;
        /// <summary>
        /// Multiline and capped at 4000 characters by the designer. A "yes" answer requires it to
        /// be non-blank, and a "no" answer requires it to be blank.
        /// </summary>
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblTimetable;
        private System.Windows.Forms.Label lblMonths;
        /// <summary>
        /// Limited to 2 characters by the designer. It is checked as an integer, and ValidateData
        /// rejects it when txtDays is also filled.
        /// </summary>
        private System.Windows.Forms.TextBox txtMonths;
        private System.Windows.Forms.Label lblDays;
        /// <summary>
        /// Limited to 4 characters. It is the alternative to txtMonths, so the two may not both
        /// hold text.
        /// </summary>
        private System.Windows.Forms.TextBox txtDays;
        private System.Windows.Forms.Label lblAdditional;
        private System.Windows.Forms.Label lblNumber;
        /// <summary>
        /// Fixed renewal count. Under ValidateData's one-of rule it excludes the min/max range, and
        /// vice versa.
        /// </summary>
        private System.Windows.Forms.TextBox txtNumber;
        private System.Windows.Forms.Label lblMinNumber;
        /// <summary>
        /// Lower end of the renewal range. When both ends are integers, it must be strictly below
        /// txtMaxNumber.
        /// </summary>
        private System.Windows.Forms.TextBox txtMinNumber;
        private System.Windows.Forms.Label lblMaxNumber;
        private System.Windows.Forms.TextBox txtMaxNumber;
        private System.Windows.Forms.Label lblRenewal;
        private System.Windows.Forms.Label lblRenMonths;
        private System.Windows.Forms.Label lblRenAdditional;
        /// <summary>
        /// Renewal counterpart of txtDays, with the same 4-character limit and the same exclusion
        /// rule against its months field.
        /// </summary>
        private System.Windows.Forms.TextBox txtRenDays;
        private System.Windows.Forms.Label lblRenDays;
        /// <summary>
        /// Renewal counterpart of txtMonths, limited to 2 characters.
        /// </summary>
        private System.Windows.Forms.TextBox txtRenMonths;
        /// <summary>
        /// One-pixel black panel that separates the two groups on screen. It is shown only when
        /// both groups are enabled.
        /// </summary>
        private System.Windows.Forms.Panel pnlLine;
        /// <summary>
        /// Hidden in the designer, and SetFields shows it once a YesNo field exists. Whether its
        /// text is empty decides if the yes/no group shares the title's row or gets a row of its
        /// own.
        /// </summary>
        private System.Windows.Forms.Label lblYesNo;
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent, so the designer code
        /// never refers to it.
        /// </summary>
        private NordaTro.CustomControls.YesNoGroup yn;
        /// <summary>
        /// The surface used to measure label text in ControlLoad. It must be set before ControlLoad
        /// runs.
        /// </summary>
        private Graphics g;

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// This empty table is replaced by the constructor's argument in SetFields. GetData tests
        /// its keys, so this table decides which values are returned.
        /// </summary>
        private Hashtable htFields = new Hashtable();

        /// <summary>
        /// Both groups are on by default. Only an explicit "0" in the properties turns one off, and
        /// that happens before SetFields runs.
        /// </summary>
        private bool hasOptions = true;
        /// <summary>
        /// Set only in SetProperties. SetFields, SetData, GetData, ValidateData, Print and
        /// ControlLoad all read it.
        /// </summary>
        private bool hasRenewal = true;
        /// <summary>
        /// Set only when htFields defines "YesNo". It controls whether the yes/no group is shown,
        /// laid out and printed.
        /// </summary>
        private bool hasYesNo = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Properties are applied before fields. SetFields reads hasOptions and hasRenewal, so
        /// reversing the two calls would register providers for a group that is switched off.
        /// </summary>
        public OptionsControl(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            // Builds the designer controls first, because SetProperties and SetFields write to
            // their Text properties.
            InitializeComponent();

            // Kept for ControlLoad's text measuring. Print uses the Graphics passed to it, not
            // this one.
            this.g = g;

            this.yn = new NordaTro.CustomControls.YesNoGroup();
            this.yn.showClearLink();
            // Keeps the group itself out of the Tab key order.
            this.yn.TabStop = false;

            // Added after InitializeComponent, so it is not part of the designer's child ordering.
            this.Controls.Add(this.yn);
            // Index 0 puts the yes/no group at the top of the z-order, so the full-width title
            // label does not cover it.
            this.Controls.SetChildIndex(this.yn, 0);

            this.SetProperties(htProperties);
            this.SetFields(htFields);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets label texts and the two group switches from string properties. Keys that are
        /// missing leave the designer defaults unchanged.
        /// </summary>
        private void SetProperties(Hashtable htProperties)
        {
            // htProperties must not be null. Every value read here goes through ToString, so a
            // present key with a null value throws.
            if (htProperties.ContainsKey("Title"))
            {
                this.lblTitle.Text = htProperties["Title"].ToString();
            }


            // Either flag set to "1" selects the alternate wording. Otherwise the else branch
            // wording applies. Neither branch changes lblMaxNumber, and only this branch sets
            // lblDescription.
            if ((htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1") ||
                (htProperties.ContainsKey("MIL_Specific") && htProperties["MIL_Specific"].ToString() == "1"))
            {
                this.lblDescription.Text = "(ако да) Описание на тези опции:";
                this.lblTimetable.Text = "(ако това е известно) Прогнозен график за използване на тези опции:";
                this.lblMonths.Text = "в месеци:";
                this.lblDays.Text = "или в дни:";
                this.lblAdditional.Text = "(считано от датата на възлагане на поръчката)";
                this.lblMinNumber.Text = "или обхват: между";
                this.lblRenewal.Text = "(ако това е известно) в случай на подновяеми поръчки за доставки или услуги, прогнозен график за последващи поръчки:";
                this.lblRenMonths.Text = "в месеци:";
                this.lblRenDays.Text = "или в дни:";
                this.lblRenAdditional.Text = "(считано от датата на възлагане на поръчката)";
                this.lblNumber.Text = "Брой на възможните подновявания (ако има такива):";
            }
            else
            {
                this.lblTimetable.Text = "Опции се предвижда да се използват:";
                this.lblMonths.Text = "след:";
                this.lblDays.Text = "месеца или:";
                this.lblAdditional.Text = "дни от сключване на договора (ако е известно)";
                this.lblMinNumber.Text = "или: между";
                this.lblRenewal.Text = "В случай на повторение прогнозен график (ако е известно):";
                this.lblRenMonths.Text = "след:";
                this.lblRenDays.Text = "месеца или :";
                this.lblRenAdditional.Text = "дни от сключване на договора";
                this.lblNumber.Text = "Брой на възможните повторения (ако има такива):";
            }

            // Only the literal "0" disables a group. Any other value, or a missing key, keeps it
            // enabled.
            if (htProperties.ContainsKey("HasOptions") && htProperties["HasOptions"].ToString() == "0")
            {
                // With options off, ControlLoad hides the options rows, SetData and GetData skip
                // the options keys, and ValidateData drops the options rules.
                this.hasOptions = false;
            }

            if (htProperties.ContainsKey("HasRenewal") && htProperties["HasRenewal"].ToString() == "0")
            {
                // With renewal off, the same happens to the renewal rows, keys and rules. When
                // both flags are off, only the title and any yes/no group remain.
                this.hasRenewal = false;
            }

            // A non-empty YesNoText gives the yes/no group its own labelled row in ControlLoad and
            // Print. An empty or absent one keeps the group on the title row.
            if (htProperties.ContainsKey("YesNoText"))
            {
                this.lblYesNo.Text = htProperties["YesNoText"].ToString();
            }

            // These explicit overrides run after the wording branch, so they win over both sets of
            // built-in texts.
            if (htProperties.ContainsKey("RenewalText"))
            {
                // Example: with ES_Specific "1" and a RenewalText, the renewal heading shows the
                // RenewalText, not the alternate wording.
                this.lblRenewal.Text = htProperties["RenewalText"].ToString();
            }

            if (htProperties.ContainsKey("NumberText"))
            {
                this.lblNumber.Text = htProperties["NumberText"].ToString();
            }
        }


        /// <summary>
        /// Registers one ErrorProviderControl per field present in htFlds, under the same key.
        /// ValidateData later looks these up by key.
        /// </summary>
        private void SetFields(Hashtable htFlds)
        {
            // The caller's table is stored by reference and read again by GetData. It must not be
            // null, because ContainsKey is called on it next.
            this.htFields = htFlds;
            FieldData fldData;
            // The same variable is reused for each field. Each provider is stored in errProviders
            // before the variable is reassigned.
            ErrorProviderControl epc = null;

            // yes/no field - required?
            if (htFields.ContainsKey("YesNo"))
            {
                // Each value must be a FieldData, or the cast throws.
                fldData = (FieldData)htFields["YesNo"];

                // hasYesNo comes from the field definition, while the label text comes from the
                // YesNoText property. Either one can be present without the other.
                this.hasYesNo = true;
                this.lblYesNo.Visible = true;

                // This provider watches the yn group itself rather than a TextBox.
                epc = new ErrorProviderControl(this, yn);
                // Required is the inverse of the field's Optional flag, and every provider in this
                // method follows the same rule.
                epc.Required = !fldData.Optional;
                epc.FieldName = fldData.Name;
                // Each branch uses its own key, so no key is registered twice in one call.
                this.errProviders.Add("YesNo", epc);

                // The default is compared with the enum's numeric value as text. A default that
                // matches neither "yes" nor "no" leaves the group unset.
                if (fldData.DefValue == ((int)YesNo.Yes).ToString())
                {
                    // DefValue must hold the enum member's integer text, not its name. A default
                    // of "Yes" matches neither check.
                    yn.Value = YesNo.Yes;
                }
                if (fldData.DefValue == ((int)YesNo.No).ToString())
                {
                    yn.Value = YesNo.No;
                }
            }

            // Fields of a disabled group get no provider and no default value, even when htFields
            // lists them.
            if (this.hasOptions)
            {
                if (htFields.ContainsKey("Description"))
                {
                    fldData = (FieldData)htFields["Description"];

                    // Unlike Months and Days, the default is assigned even when it is null, and
                    // the TextBox then shows empty text.
                    this.txtDescription.Text = fldData.DefValue;

                    epc = new ErrorProviderControl(this, this.txtDescription);
                    epc.Required = !fldData.Optional;
                    epc.FieldName = fldData.Name;
                    errProviders.Add("Description", epc);
                }

                if (htFields.ContainsKey("Months"))
                {
                    fldData = (FieldData)htFields["Months"];

                    // A null default keeps the TextBox's current text rather than assigning null.
                    if (fldData.DefValue != null)
                    {
                        this.txtMonths.Text = fldData.DefValue;
                    }

                    epc = new ErrorProviderControl(this, this.txtMonths);
                    // Integer marks the field for numeric checking by the provider. Empty text is
                    // left to the Required setting.
                    epc.Integer = true;
                    epc.Required = !fldData.Optional;
                    epc.FieldName = fldData.Name;
                    errProviders.Add("Months", epc);
                }

                if (htFields.ContainsKey("Days"))
                {
                    fldData = (FieldData)htFields["Days"];

                    if (fldData.DefValue != null)
                    {
                        this.txtDays.Text = fldData.DefValue;
                    }

                    epc = new ErrorProviderControl(this, this.txtDays);
                    epc.Integer = true;
                    epc.Required = !fldData.Optional;
                    epc.FieldName = fldData.Name;
                    errProviders.Add("Days", epc);
                    
                }
            }

            if (this.hasRenewal)
            {
                if (htFields.ContainsKey("Number"))
                {
                    fldData = (FieldData)htFields["Number"];

                    // As with Description, the default is assigned without a null check.
                    this.txtNumber.Text = fldData.DefValue;

                    epc = new ErrorProviderControl(this, this.txtNumber);
                    epc.Integer = true;
                    epc.Required = !fldData.Optional;
                    epc.FieldName = fldData.Name;
                    errProviders.Add("Number", epc);
                }

                // MinNumber and MaxNumber form a range. ValidateData checks their order and that
                // both ends are present.
                if (htFields.ContainsKey("MinNumber"))
                {
                    fldData = (FieldData)htFields["MinNumber"];

                    this.txtMinNumber.Text = fldData.DefValue;

                    epc = new ErrorProviderControl(this, this.txtMinNumber);
                    epc.Integer = true;
                    epc.Required = !fldData.Optional;
                    epc.FieldName = fldData.Name;
                    errProviders.Add("MinNumber", epc);
                }

                if (htFields.ContainsKey("MaxNumber"))
                {
                    fldData = (FieldData)htFields["MaxNumber"];

                    this.txtMaxNumber.Text = fldData.DefValue;

                    epc = new ErrorProviderControl(this, this.txtMaxNumber);
                    epc.Integer = true;
                    epc.Required = !fldData.Optional;
                    epc.FieldName = fldData.Name;
                    errProviders.Add("MaxNumber", epc);
                }

                if (htFields.ContainsKey("RenMonths"))
                {
                    fldData = (FieldData)htFields["RenMonths"];

                    if (fldData.DefValue != null)
                    {
                        this.txtRenMonths.Text = fldData.DefValue;
                    }

                    epc = new ErrorProviderControl(this, this.txtRenMonths);
                    epc.Integer = true;
                    epc.Required = !fldData.Optional;
                    epc.FieldName = fldData.Name;
                    errProviders.Add("RenMonths", epc);
                    
                }

                if (htFields.ContainsKey("RenDays"))
                {
                    fldData = (FieldData)htFields["RenDays"];

                    if (fldData.DefValue != null)
                    {
                        this.txtRenDays.Text = fldData.DefValue;
                    }

                    epc = new ErrorProviderControl(this, this.txtRenDays);
                    epc.Integer = true;
                    epc.Required = !fldData.Optional;
                    epc.FieldName = fldData.Name;
                    errProviders.Add("RenDays", epc);
                    
                }
            }
         
        }


        /// <summary>
        /// Loads saved values. Keys for a disabled group are ignored. A YesNo value that is neither
        /// the yes nor the no code leaves the current choice unchanged.
        /// </summary>
        public override void SetData(Hashtable htData)
         {
            // Values are compared as the enum's integer text, which is the same form GetData
            // writes, so a saved table loads back. An unanswered group was saved as "", which
            // matches neither check and leaves yn as it is.
            if (htData.ContainsKey("YesNo"))
            {
                if (htData["YesNo"].ToString() == ((int)YesNo.Yes).ToString())
                {
                    yn.Value = YesNo.Yes;
                }
                if (htData["YesNo"].ToString() == ((int)YesNo.No).ToString())
                {
                    yn.Value = YesNo.No;
                }
            }

            // Unlike GetData, these checks test htData and not htFields, so a saved key loads into
            // its box even when no field definition listed it.
            if (this.hasOptions)
            {
                if (htData.ContainsKey("Description"))
                {
                    // A present key must hold a non-null value, since ToString is called on it.
                    this.txtDescription.Text = htData["Description"].ToString();
                }

                if (htData.ContainsKey("Months"))
                {
                    this.txtMonths.Text = htData["Months"].ToString();
                }

                if (htData.ContainsKey("Days"))
                {
                    this.txtDays.Text = htData["Days"].ToString();
                }
            }

            if (this.hasRenewal)
            {
                if (htData.ContainsKey("Number"))
                {
                    this.txtNumber.Text = htData["Number"].ToString();
                }

                if (htData.ContainsKey("MinNumber"))
                {
                    this.txtMinNumber.Text = htData["MinNumber"].ToString();
                }

                if (htData.ContainsKey("MaxNumber"))
                {
                    this.txtMaxNumber.Text = htData["MaxNumber"].ToString();
                }

                if (htData.ContainsKey("RenMonths"))
                {
                    this.txtRenMonths.Text = htData["RenMonths"].ToString();
                }

                if (htData.ContainsKey("RenDays"))
                {
                    this.txtRenDays.Text = htData["RenDays"].ToString();
                }
            }
        }


        /// <summary>
        /// Returns only the keys defined in htFields, and only for enabled groups, so the result
        /// mirrors what SetFields registered. Values are the raw, untrimmed text.
        /// </summary>
        public override Hashtable GetData()
        {
            // A new table is built on every call, so callers can change it without affecting the
            // control.
            Hashtable htData = new Hashtable();

            // This is gated by the htFields key alone, which is the same key that set hasYesNo in
            // SetFields.
            if (htFields.ContainsKey("YesNo"))
            {
                // An unanswered group is stored as an empty string instead of the numeric code for
                // NotSelected.
                htData.Add("YesNo", yn.Value == YesNo.NotSelected ? "" : ((int)yn.Value).ToString());
            }

            if (this.hasOptions)
            {
                if (htFields.ContainsKey("Description"))
                {
                    // Blank boxes are returned as empty strings rather than being left out.
                    htData.Add("Description", this.txtDescription.Text);
                }

                if (htFields.ContainsKey("Months"))
                {
                    htData.Add("Months", this.txtMonths.Text);
                }

                if (htFields.ContainsKey("Days"))
                {
                    htData.Add("Days", this.txtDays.Text);
                }
            }

            if (this.hasRenewal)
            {
                if (htFields.ContainsKey("Number"))
                {
                    htData.Add("Number", this.txtNumber.Text);
                }

                if (htFields.ContainsKey("MinNumber"))
                {
                    htData.Add("MinNumber", this.txtMinNumber.Text);
                }

                if (htFields.ContainsKey("MaxNumber"))
                {
                    htData.Add("MaxNumber", this.txtMaxNumber.Text);
                }

                if (htFields.ContainsKey("RenMonths"))
                {
                    htData.Add("RenMonths", this.txtRenMonths.Text);
                }

                if (htFields.ContainsKey("RenDays"))
                {
                    htData.Add("RenDays", this.txtRenDays.Text);
                }
            }

            // Example: with only the options group enabled, all three options keys defined and
            // Months "6", the result is Description "", Months "6" and Days "".
            return htData;
        }


        /// <summary>
        /// Runs every check without stopping at the first failure, so all problems are collected.
        /// Errors are shown together only at the end, through SetErrors.
        /// </summary>
        public override bool ValidateData()
        {
            // Starts true and is only ever set to false, never back.
            bool isValid = true;

            // Per-field checks (required, integer) come first. The cross-field rules below add
            // custom errors to the same providers.
            foreach (ErrorProviderControl epc in this.errProviders.Values)
            {
                // Validate is called on every provider even after one fails, so each field gets
                // its own result.
                if (!epc.Validate())
                {
                    isValid = false;
                }
            }

            // Cross-field yes/no rules apply only once a choice has been made. An unanswered group
            // adds no error here.
            if (yn.Value != YesNo.NotSelected)
            {
                // Together these two cases reduce to hasOptions. When options exist, the yes/no
                // answer governs the options fields, not the renewal fields.
                if ((hasOptions && hasRenewal) || (hasOptions && !hasRenewal)) 
                {
                    // A "yes" answer requires a non-blank description. Whitespace-only text counts
                    // as empty because of Trim.
                    if (yn.Value == YesNo.Yes && this.txtDescription.Text.Trim().Length == 0)
                    {
                        ((ErrorProviderControl)this.errProviders["Description"]).AddCustomError(Resources.ResMan.GetString("errFldYes"));
                        isValid = false;
                    }

                    // A "no" answer requires the description, months and days to all be blank.
                    if (yn.Value == YesNo.No)
                    {
                        // Example: a "no" answer with Description " " and Months "6" passes
                        // Description, because Trim leaves it empty, and adds errFldNo to Months
                        // only.
                        if (this.txtDescription.Text.Trim().Length > 0)
                        {
                            ((ErrorProviderControl)this.errProviders["Description"]).AddCustomError(Resources.ResMan.GetString("errFldNo"));
                            isValid = false;
                        }

                        if (this.txtMonths.Text.Trim().Length > 0)
                        {
                            ((ErrorProviderControl)this.errProviders["Months"]).AddCustomError(Resources.ResMan.GetString("errFldNo"));
                            isValid = false;
                        }
                        if (this.txtDays.Text.Trim().Length > 0)
                        {
                            ((ErrorProviderControl)this.errProviders["Days"]).AddCustomError(Resources.ResMan.GetString("errFldNo"));
                            isValid = false;
                        }
                    }
                }
                else if (!hasOptions && hasRenewal)
                {
                    // When only the renewal group exists, a "yes" answer adds no rule here. A "no"
                    // answer requires all five renewal fields to be blank.
                    if (yn.Value == YesNo.No)
                    {
                        if (this.txtNumber.Text.Trim().Length > 0)
                        {
                            ((ErrorProviderControl)this.errProviders["Number"]).AddCustomError(Resources.ResMan.GetString("errFldNo"));
                            isValid = false;
                        }
                        if (this.txtMinNumber.Text.Trim().Length > 0)
                        {
                            ((ErrorProviderControl)this.errProviders["MinNumber"]).AddCustomError(Resources.ResMan.GetString("errFldNo"));
                            isValid = false;
                        }
                        if (this.txtMaxNumber.Text.Trim().Length > 0)
                        {
                            ((ErrorProviderControl)this.errProviders["MaxNumber"]).AddCustomError(Resources.ResMan.GetString("errFldNo"));
                            isValid = false;
                        }
                        if (this.txtRenDays.Text.Trim().Length > 0)
                        {
                            ((ErrorProviderControl)this.errProviders["RenDays"]).AddCustomError(Resources.ResMan.GetString("errFldNo"));
                            isValid = false;
                        }
                        if (this.txtRenMonths.Text.Trim().Length > 0)
                        {
                            ((ErrorProviderControl)this.errProviders["RenMonths"]).AddCustomError(Resources.ResMan.GetString("errFldNo"));
                            isValid = false;
                        }
                    }
                }
            }

            // Months and days are alternatives. Filling both marks both fields. Example: months
            // "6" with days "180" fails, while months "6" alone passes.
            if (this.hasOptions)
            {
                if (this.txtDays.Text.Trim().Length > 0 && this.txtMonths.Text.Trim().Length > 0)
                {
                    ((ErrorProviderControl)this.errProviders["Days"]).AddCustomError(Resources.ResMan.GetString("errCtrlOptMonthsDays"));
                    ((ErrorProviderControl)this.errProviders["Months"]).AddCustomError(Resources.ResMan.GetString("errCtrlOptMonthsDays"));
                    isValid = false;
                }
            }

            if (this.hasRenewal)
            {
                // The one-of rule runs only if at least one count field is filled, so leaving all
                // three blank is accepted here.
                if (this.txtNumber.Text.Trim().Length > 0 ||
                    this.txtMinNumber.Text.Trim().Length > 0 ||
                    this.txtMaxNumber.Text.Trim().Length > 0)
                {
                   
                    // one and only one must be populated Number XOR (MinNumber OR MaxNumber)
                    if (!((this.txtNumber.Text.Trim().Length > 0) ^ 
                          ((this.txtMinNumber.Text.Trim().Length > 0) || (this.txtMaxNumber.Text.Trim().Length > 0))))
                    {
                        ((ErrorProviderControl)this.errProviders["Number"]).AddCustomError(Resources.ResMan.GetString("errCtrlBNJustOne"));
                        // The error always goes on Number. Min and Max are marked only if they
                        // hold text.
                        if (this.txtMinNumber.Text.Trim().Length > 0)
                        {
                            ((ErrorProviderControl)this.errProviders["MinNumber"]).AddCustomError(Resources.ResMan.GetString("errCtrlBNJustOne"));
                        }
                        if (this.txtMaxNumber.Text.Trim().Length > 0)
                        {
                            ((ErrorProviderControl)this.errProviders["MaxNumber"]).AddCustomError(Resources.ResMan.GetString("errCtrlBNJustOne"));
                        }
                        // Example: Number "2" with Min "1" gives true XOR true, which is false, so
                        // this branch runs. Number "" with Min "1" and Max "4" gives false XOR
                        // true and passes.
                        isValid = false;
                    }
                }

                // if min and max are populated => min must be < max
                if (Validation.IsInteger(this.txtMinNumber.Text.ToString()) && this.txtMinNumber.Text.Trim().Length > 0 &&
                    Validation.IsInteger(this.txtMaxNumber.Text.ToString()) && this.txtMaxNumber.Text.Trim().Length > 0)
                {
                    // The range must be strictly increasing. Min "5" with Max "5" fails, as does
                    // "7" with "3". "2" with "5" passes.
                    if (int.Parse(this.txtMinNumber.Text) >= int.Parse(this.txtMaxNumber.Text))
                    {
                        ((ErrorProviderControl)this.errProviders["MinNumber"]).AddCustomError(Resources.ResMan.GetString("errCtrlBNRange"));
                        ((ErrorProviderControl)this.errProviders["MaxNumber"]).AddCustomError(Resources.ResMan.GetString("errCtrlBNRange"));
                        isValid = false;
                    }
                }

                // A range needs both ends. Each missing end gets its own error on the empty field.
                if (this.txtMinNumber.Text.Trim().Length > 0 && this.txtMaxNumber.Text.Trim().Length == 0)
                {
                    ((ErrorProviderControl)this.errProviders["MaxNumber"]).AddCustomError(Resources.ResMan.GetString("errCtrlBNMax"));
                    // Example: Min "3" with Max blank adds errCtrlBNMax to MaxNumber. The order
                    // check above was skipped because Max is blank.
                    isValid = false;
                }
                if (this.txtMaxNumber.Text.Trim().Length > 0 && this.txtMinNumber.Text.Trim().Length == 0)
                {
                    ((ErrorProviderControl)this.errProviders["MinNumber"]).AddCustomError(Resources.ResMan.GetString("errCtrlBNMin"));
                    isValid = false;
                }

                // Renewal months and days are alternatives, like the options pair above.
                if (this.txtRenDays.Text.Trim().Length > 0 && this.txtRenMonths.Text.Trim().Length > 0)
                {
                    ((ErrorProviderControl)this.errProviders["RenDays"]).AddCustomError(Resources.ResMan.GetString("errCtrlOptMonthsDays"));
                    ((ErrorProviderControl)this.errProviders["RenMonths"]).AddCustomError(Resources.ResMan.GetString("errCtrlOptMonthsDays"));
                    isValid = false;
                }
            }

            // Pushes the collected errors to the UI only after all rules have run, so each field
            // shows every message added to it.
            foreach (ErrorProviderControl epc in this.errProviders.Values)
            {
                // SetErrors is called on every provider, failed or not, so each field's display
                // matches this run.
                epc.SetErrors();
            }

            // True only if no provider check and no cross-field rule failed.
            return isValid;
        }


        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs whether or not disposing is true, so the base control always gets to release
            // its own resources.
            base.Dispose(disposing);
        }
        #endregion

        #region prodPreview
        /// <summary>
        /// Prints a framed summary at P. PrintHeight accumulates from the top, and availableHeight
        /// shrinks by the same amounts. Once IsClipped is set, later blocks are skipped.
        /// </summary>
        public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
        {
            // Each block's rectangle gets availableHeight as its height, so later blocks receive
            // only the space earlier ones left.
            int availableHeight = Height;
            // Content is inset by Offset on both sides. Example: Width 700 and Offset 10 give 680.
            int availableWidth = Width - 2 * Offset;
            // Reset on every call. PrintString sets it through ref when text does not fit, and
            // every later block checks it before printing.
            this.IsClipped = false;
            // This is a member rather than a local, so the total height stays readable after Print
            // returns.
            PrintHeight = 0;

            int labelHeight = 0;

            // yes/no ctrl
            if (this.hasYesNo)
            {
                // When the yes/no has its own label, the title prints full width first. The group
                // is then aligned with the label line below it.
                if (this.lblYesNo.Text.Length > 0)
                {
                    // PrintString returns the height it used. That height is added to PrintHeight
                    // and taken off availableHeight.
                    labelHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblTitle.Text,
                        new Rectangle(P.X + Offset, P.Y + Offset, availableWidth, availableHeight),
                        this.LabelFontBold, ref IsClipped);
                    PrintHeight += labelHeight;
                    availableHeight -= labelHeight;
                    
                    // The group and its label are drawn only if the title fit. The label is
                    // narrowed by GroupYesNoOffset to keep clear of the group.
                    if (!IsClipped)
                    {
                        // The group is placed GroupYesNoOffset in from the right edge, on the row
                        // where the yes/no label starts.
                        TELVEVEL.Common.Printing.PrintYesNoGroup(g, new Point(P.X + Width - GroupYesNoOffset, P.Y + Offset + PrintHeight), yn.Value);
                        int labelYnHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblYesNo.Text,
                            new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, availableWidth - GroupYesNoOffset, availableHeight),
                            this.LabelFont, ref IsClipped);
                        PrintHeight += labelYnHeight;
                        availableHeight -= labelYnHeight;
                    }
                }
                else
                {
                    // Without a label, the group sits on the title line, so the title is narrowed
                    // instead.
                    TELVEVEL.Common.Printing.PrintYesNoGroup(g, new Point(P.X + Width - GroupYesNoOffset, P.Y + Offset), yn.Value);
                    labelHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblTitle.Text,
                        new Rectangle(P.X + Offset, P.Y + Offset, availableWidth - GroupYesNoOffset, availableHeight),
                        this.LabelFontBold, ref IsClipped);
                    PrintHeight += labelHeight;
                    availableHeight -= labelHeight;
                }
            }
            else
            {
                // Without a yes/no field, the title alone takes the full inset width.
                labelHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblTitle.Text,
                    new Rectangle(P.X + Offset, P.Y + Offset, availableWidth, availableHeight),
                    this.LabelFontBold, ref IsClipped);
                PrintHeight += labelHeight;
                availableHeight -= labelHeight;
            }


            // A clipped title skips the whole options group.
            if (hasOptions && !IsClipped)
            {
                int labelDescHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblDescription.Text,
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, availableWidth, availableHeight),
                    this.LabelFont, ref IsClipped);
                PrintHeight += labelDescHeight;
                availableHeight -= labelDescHeight;

                if (!IsClipped)
                {
                    // The entered text uses TextFont, while the labels around it use LabelFont, so
                    // values stand apart from captions.
                    int controlHeight = TELVEVEL.Common.Printing.PrintString(g, this.txtDescription.Text,
                        new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, availableWidth, availableHeight),
                        this.TextFont, 2, ref IsClipped);
                    PrintHeight += controlHeight;
                    availableHeight -= controlHeight;
                }

                if (!IsClipped)
                {
                    int labelTimetableHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblTimetable.Text,
                        new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, availableWidth, availableHeight),
                        this.LabelFont, ref IsClipped);
                    PrintHeight += labelTimetableHeight;
                    availableHeight -= labelTimetableHeight;
                }

                if (!IsClipped)
                {
                    // The months and days values are printed inline between their labels, with the
                    // trailing note at the end, as one wrapped string.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(this.lblMonths.Text);
                    sb.Append(" ");
                    // Each value goes through getPrintString before it is joined. The row is then
                    // one string that wraps as a whole.
                    sb.Append(Utils.getPrintString(this.txtMonths.Text));
                    sb.Append(" ");
                    sb.Append(this.lblDays.Text);
                    sb.Append("  ");
                    sb.Append(Utils.getPrintString(this.txtDays.Text));
                    sb.Append("  ");
                    sb.Append(this.lblAdditional.Text);

                    int optHeight = TELVEVEL.Common.Printing.PrintString(g, sb.ToString(),
                        new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, availableWidth, availableHeight),
                        this.LabelFont, ref IsClipped);
                    PrintHeight += optHeight;
                    availableHeight -= optHeight;

                }
            }


            // The separator is drawn only when both groups are printed. Offset then adds spacing
            // below it.
            if (hasOptions && hasRenewal && !IsClipped)
            {
                // The line spans the inset width at the current PrintHeight, from P.X + Offset to
                // P.X + Offset + availableWidth.
                g.DrawLine(new Pen(this.BorderColor), P.X + Offset, P.Y + Offset + this.PrintHeight, P.X + Offset + availableWidth, P.Y + Offset + PrintHeight);
                PrintHeight += Offset;
            }


            // The renewal block follows the on-screen order: the count and range row, then the
            // heading, then the months/days row.
            if (hasRenewal && !IsClipped)
            {
                // The count, minimum and maximum are printed as a single line in field order, each
                // value passed through getPrintString.
                int controlHeight = TELVEVEL.Common.Printing.PrintString(g, String.Format("{0} {1} {2} {3} {4} {5}",
                           this.lblNumber.Text,
                           Utils.getPrintString(this.txtNumber.Text),
                           this.lblMinNumber.Text,
                           Utils.getPrintString(this.txtMinNumber.Text),
                           this.lblMaxNumber.Text,
                           Utils.getPrintString(this.txtMaxNumber.Text)),
                        new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, availableWidth, availableHeight),
                        this.LabelFont, ref IsClipped);

                PrintHeight = this.PrintedHeight + controlHeight + Offset;
                availableHeight = availableHeight - controlHeight - Offset;

                if (!IsClipped)
                {
                    int labelRenewalHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblRenewal.Text,
                        new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, availableWidth, availableHeight),
                        this.LabelFont, ref IsClipped);
                    PrintHeight += labelRenewalHeight;
                    availableHeight -= labelRenewalHeight;
                }

                if (!IsClipped)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(this.lblRenMonths.Text);
                    sb.Append(" ");
                    sb.Append(Utils.getPrintString(this.txtRenMonths.Text));
                    sb.Append(" ");
                    sb.Append(this.lblRenDays.Text);
                    sb.Append("  ");
                    sb.Append(Utils.getPrintString(this.txtRenDays.Text));
                    sb.Append("  ");
                    sb.Append(this.lblRenAdditional.Text);

                    int renHeight = TELVEVEL.Common.Printing.PrintString(g, sb.ToString(),
                        new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, availableWidth, availableHeight),
                        this.LabelFont, ref IsClipped);
                    PrintHeight += renHeight;
                    availableHeight -= renHeight;

                }
            }


            // Bottom padding is added only when something was printed. An empty summary keeps a
            // height of 0.
            PrintHeight += PrintHeight > 0 ? Offset : 0;

            // The frame starts TopOffset below P, so its height subtracts TopOffset to end at the
            // same bottom edge.
            TELVEVEL.Common.Printing.PrintRectangle(g, P.X, P.Y + TopOffset, Width, PrintHeight - TopOffset);
        }
        #endregion
        
        #region control load
        /// <summary>
        /// Lays the fields out top to bottom at x = 20. ControlHeight grows as each row is placed,
        /// and the groups that are off are hidden.
        /// </summary>
        public override void ControlLoad()
        {
            // Starts 20 pixels down. Each row below adds its height plus spacing, so ControlHeight
            // ends as the control's full height.
            this.ControlHeight = 20;
            // Fixed layout width for full-width rows. It does not follow the control's actual
            // width.
            int controlWidth = 700;
            int adjControlWidth = controlWidth;
            // With an unlabelled yes/no group, the title shares its row with the group, so the
            // title loses yn.Width. Example: 700 minus yn.Width.
            if (this.hasYesNo)
            {
                if (this.lblYesNo.Text.Length == 0)
                {
                    adjControlWidth -= yn.Width;
                }
            }

            // Records the title row's top. The group stays on this row unless a yes/no label moves
            // it down.
            int lastHeight = this.ControlHeight;
            // A new bold Font is built from the control's Font on every call.
            Font labelFontBold = new Font(this.Font, FontStyle.Bold);
            // MeasureString with a width wraps the text at that width, so the height covers every
            // wrapped line. The int cast drops the fraction, so 31.7 becomes 31.
            SizeF size = g.MeasureString(this.lblTitle.Text, labelFontBold, adjControlWidth);
            this.lblTitle.Font = labelFontBold;
            this.lblTitle.Size = new Size(adjControlWidth, (int)size.Height);
            this.lblTitle.Location = new Point(20, ControlHeight);
            // 10 pixels of spacing follow the title.
            this.ControlHeight = this.ControlHeight + this.lblTitle.Height + 10;

            if (this.hasYesNo)
            {
                this.yn.Visible = true;

                if (this.lblYesNo.Text.Length > 0)
                {
                    // With a label, the group moves to the label's row, and the label text is
                    // measured at the width left beside the group.
                    lastHeight = this.ControlHeight;

                    SizeF sizeLy = g.MeasureString(this.lblYesNo.Text, this.Font, controlWidth - yn.Width);
                    this.lblYesNo.Size = new Size(controlWidth, (int)sizeLy.Height);
                    this.lblYesNo.Location = new Point(20, ControlHeight);
                    
                    // The label's row adds its measured height plus 10, just as the title row did.
                    this.ControlHeight = this.ControlHeight + (int)sizeLy.Height + 10;
                }

                // The group is aligned to the control's right edge (ControlWidth), not to the 700
                // layout width.
                yn.Location = new Point(
                    ControlWidth - yn.Width - 20,
                    lastHeight);
            }


            // Regular-weight copy of the control's Font, applied to every label below.
            Font labelFont = new Font(this.Font, FontStyle.Regular);
            // Running x position for the inline rows. Each label or box moves it right.
            int parW = 0;
            if (this.hasOptions)
            {

                SizeF sizeD = g.MeasureString(this.lblDescription.Text, this.Font, controlWidth);
                this.lblDescription.Font = labelFont;
                this.lblDescription.Size = new Size(controlWidth, (int)sizeD.Height);
                this.lblDescription.Location = new Point(20, ControlHeight);
                this.ControlHeight += (int)sizeD.Height;

                // Fixed 32-pixel height. The designer's vertical scroll bar handles longer text.
                this.txtDescription.Size = new Size(controlWidth, 32);
                this.txtDescription.Location = new Point(20, ControlHeight);

                this.ControlHeight = this.ControlHeight + this.txtDescription.Height + 10;


                SizeF sizeT = g.MeasureString(this.lblTimetable.Text, this.Font, controlWidth);
                this.lblTimetable.Font = labelFont;
                this.lblTimetable.Size = new Size(controlWidth, (int)sizeT.Height);
                this.lblTimetable.Location = new Point(20, ControlHeight);

                this.ControlHeight = this.ControlHeight + (int)sizeT.Height + 10;

                // Each inline row runs left to right from x = 20. parW is advanced by each label
                // width plus 10 of padding, and the text boxes keep their designer widths.
                parW = 20;

                // Measured without a width limit, so the label stays on one line and is sized to
                // its text plus 10.
                SizeF sizeLMonths = g.MeasureString(this.lblMonths.Text, labelFont);
                this.lblMonths.Font = labelFont;
                this.lblMonths.Size = new Size((int)sizeLMonths.Width + 10, (int)sizeLMonths.Height);
                this.lblMonths.Location = new Point(parW, this.ControlHeight);
                // Example: if lblMonths measures 40 wide, it becomes 50 wide, and txtMonths starts
                // at x = 20 + 50 = 70.
                parW += this.lblMonths.Width;

                this.txtMonths.Location = new Point(parW, this.ControlHeight);
                // txtMonths is 32 wide in the designer, so in that example lblDays starts at 70 +
                // 32 + 10 = 112.
                parW += this.txtMonths.Width + 10;

                SizeF sizeLDays = g.MeasureString(this.lblDays.Text, labelFont);
                this.lblDays.Font = labelFont;
                this.lblDays.Size = new Size((int)sizeLDays.Width + 10, (int)sizeLDays.Height);
                this.lblDays.Location = new Point(parW, this.ControlHeight);
                parW += this.lblDays.Width;

                this.txtDays.Location = new Point(parW, this.ControlHeight);
                parW += this.txtDays.Width + 10;

                SizeF sizeLA = g.MeasureString(this.lblAdditional.Text, labelFont);
                this.lblAdditional.Font = labelFont;
                this.lblAdditional.Size = new Size((int)sizeLA.Width + 10, (int)sizeLA.Height);
                this.lblAdditional.Location = new Point(parW, this.ControlHeight);

                // Row height follows lblAdditional's measured height, not the height of the text
                // boxes.
                this.ControlHeight = this.ControlHeight + this.lblAdditional.Height + 10;
            }
            else
            {
                // These rows are hidden rather than removed, and ControlHeight does not grow for
                // them.
                this.lblDescription.Visible = false;
                this.txtDescription.Visible = false;
                this.lblTimetable.Visible = false;
                this.lblMonths.Visible = false;
                this.txtMonths.Visible = false;
                this.lblDays.Visible = false;
                this.txtDays.Visible = false;
                this.lblAdditional.Visible = false;
            }

            // line between opt and ren
            if (hasOptions && hasRenewal)
            {
                // The panel is narrowed from its designer width of 800 to the 700 layout width.
                this.pnlLine.Width = controlWidth;
                this.pnlLine.Location = new Point(20, this.ControlHeight);
                // Only 5 is added, which places the next row just under the one-pixel line.
                this.ControlHeight += 5;
            }
            else
            {
                this.pnlLine.Visible = false;
            }

            if (this.hasRenewal)
            {
                // Back to the left margin for the count and range row.
                parW = 20;
                SizeF sizeLNum = g.MeasureString(this.lblNumber.Text, labelFont);
                this.lblNumber.Font = labelFont;
                this.lblNumber.Size = new Size((int)sizeLNum.Width + 10, (int)sizeLNum.Height);
                this.lblNumber.Location = new Point(parW, this.ControlHeight);
                parW += this.lblNumber.Width;

                this.txtNumber.Location = new Point(parW, this.ControlHeight);
                parW += this.txtNumber.Width + 10;

                SizeF sizeLMin = g.MeasureString(this.lblMinNumber.Text, labelFont);
                this.lblMinNumber.Font = labelFont;
                this.lblMinNumber.Size = new Size((int)sizeLMin.Width + 10, (int)sizeLMin.Height);
                this.lblMinNumber.Location = new Point(parW, this.ControlHeight);
                parW += this.lblMinNumber.Width;

                this.txtMinNumber.Location = new Point(parW, this.ControlHeight);
                // No gap is added here. The gap comes from the +10 on the "and" label's position
                // on the next line.
                parW += this.txtMinNumber.Width;

                SizeF sizeLMax = g.MeasureString(this.lblMaxNumber.Text, labelFont);
                this.lblMaxNumber.Font = labelFont;
                this.lblMaxNumber.Size = new Size((int)sizeLMax.Width + 10, (int)sizeLMax.Height);
                this.lblMaxNumber.Location = new Point(parW + 10, ControlHeight);
                parW += this.lblMaxNumber.Width + 10;

                // Example: if txtMinNumber ends at x = 300 and lblMaxNumber measures 8, the label
                // sits at 310 and is 18 wide, so txtMaxNumber starts at 300 + 18 + 10 = 328.
                this.txtMaxNumber.Location = new Point(parW, ControlHeight);
                // The row height follows txtNumber, the tallest element in this row.
                ControlHeight = ControlHeight + this.txtNumber.Height + 10;

                // Wraps at 700, like the other full-width headings.
                SizeF sizeRt = g.MeasureString(this.lblRenewal.Text, this.Font, controlWidth);
                this.lblRenewal.Font = labelFont;
                this.lblRenewal.Size = new Size(controlWidth, (int)sizeRt.Height);
                this.lblRenewal.Location = new Point(20, ControlHeight);
                this.ControlHeight = this.ControlHeight + (int)sizeRt.Height + 10;

                parW = 20;

                SizeF sizeLRMonths = g.MeasureString(this.lblRenMonths.Text, labelFont);
                this.lblRenMonths.Font = labelFont;
                this.lblRenMonths.Size = new Size((int)sizeLRMonths.Width + 10, (int)sizeLRMonths.Height);
                this.lblRenMonths.Location = new Point(parW, this.ControlHeight);
                parW += this.lblRenMonths.Width;

                this.txtRenMonths.Location = new Point(parW, this.ControlHeight);
                parW += this.txtRenMonths.Width + 10;

                SizeF sizeLRDays = g.MeasureString(this.lblRenDays.Text, labelFont);
                this.lblRenDays.Font = labelFont;
                this.lblRenDays.Size = new Size((int)sizeLRDays.Width + 10, (int)sizeLRDays.Height);
                this.lblRenDays.Location = new Point(parW, this.ControlHeight);
                parW += this.lblRenDays.Width;

                this.txtRenDays.Location = new Point(parW, this.ControlHeight);
                parW += this.txtRenDays.Width + 10;

                SizeF sizeLRA = g.MeasureString(this.lblRenAdditional.Text, labelFont);
                this.lblRenAdditional.Font = labelFont;
                this.lblRenAdditional.Size = new Size((int)sizeLRA.Width + 10, (int)sizeLRA.Height);
                this.lblRenAdditional.Location = new Point(parW, this.ControlHeight);

                // As with the options row, the measured trailing label sets this row's height.
                this.ControlHeight = this.ControlHeight + this.lblRenAdditional.Height + 10;
            }
            else
            {
                // Hidden renewal rows add nothing to ControlHeight, so a control with only the
                // options group is shorter.
                this.lblNumber.Visible = false;
                this.txtNumber.Visible = false;
                this.lblMinNumber.Visible = false;
                this.txtMinNumber.Visible = false;
                this.lblMaxNumber.Visible = false;
                this.txtMaxNumber.Visible = false;

                this.lblRenewal.Visible = false;
                this.lblRenMonths.Visible = false;
                this.txtRenMonths.Visible = false;
                this.lblRenDays.Visible = false;
                this.txtRenDays.Visible = false;
                this.lblRenAdditional.Visible = false;
            }

            // Bottom padding, followed by BaseDraw, which uses the final ControlHeight.
            this.ControlHeight += 20;

            // redraw
            this.BaseDraw();
        }
        #endregion

        #endregion

        #region Generated Code

        /// <summary>
        /// Designer code that creates the labels, text boxes and separator with default sizes and
        /// positions, many of which ControlLoad later replaces. Setting each child's index to 0 in
        /// turn leaves lblYesNo, the last one set, at the top of the z-order until the constructor
        /// places yn above it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblTimetable = new System.Windows.Forms.Label();
            this.lblMonths = new System.Windows.Forms.Label();
            this.txtMonths = new System.Windows.Forms.TextBox();
            this.lblDays = new System.Windows.Forms.Label();
            this.txtDays = new System.Windows.Forms.TextBox();
            this.lblAdditional = new System.Windows.Forms.Label();
            this.lblNumber = new System.Windows.Forms.Label();
            this.txtNumber = new System.Windows.Forms.TextBox();
            this.lblMinNumber = new System.Windows.Forms.Label();
            this.txtMinNumber = new System.Windows.Forms.TextBox();
            this.lblMaxNumber = new System.Windows.Forms.Label();
            this.txtMaxNumber = new System.Windows.Forms.TextBox();
            this.lblRenewal = new System.Windows.Forms.Label();
            this.lblRenAdditional = new System.Windows.Forms.Label();
            this.txtRenDays = new System.Windows.Forms.TextBox();
            this.lblRenDays = new System.Windows.Forms.Label();
            this.txtRenMonths = new System.Windows.Forms.TextBox();
            this.lblRenMonths = new System.Windows.Forms.Label();
            this.pnlLine = new System.Windows.Forms.Panel();
            this.lblYesNo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Name = "pnlControlPanel";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(432, 16);
            this.lblTitle.TabIndex = 0;
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(8, 24);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(176, 16);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "Ако да, описание на тези опции:";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(8, 40);
            this.txtDescription.MaxLength = 4000;
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(432, 32);
            this.txtDescription.TabIndex = 2;
            this.txtDescription.Text = "";
            // 
            // lblTimetable
            // 
            this.lblTimetable.Location = new System.Drawing.Point(8, 80);
            this.lblTimetable.Name = "lblTimetable";
            this.lblTimetable.Size = new System.Drawing.Size(224, 16);
            this.lblTimetable.TabIndex = 3;
            this.lblTimetable.Text = "Ако е известен, временният график за прибягване до тези опции:";
            // 
            // lblMonths
            // 
            this.lblMonths.Location = new System.Drawing.Point(8, 96);
            this.lblMonths.Name = "lblMonths";
            this.lblMonths.Size = new System.Drawing.Size(32, 16);
            this.lblMonths.TabIndex = 4;
            this.lblMonths.Text = "в месеци:";
            // 
            // txtMonths
            // 
            this.txtMonths.Location = new System.Drawing.Point(40, 96);
            this.txtMonths.MaxLength = 2;
            this.txtMonths.Name = "txtMonths";
            this.txtMonths.Size = new System.Drawing.Size(32, 20);
            this.txtMonths.TabIndex = 5;
            this.txtMonths.Text = "";
            // 
            // lblDays
            // 
            this.lblDays.Location = new System.Drawing.Point(80, 96);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(72, 16);
            this.lblDays.TabIndex = 6;
            this.lblDays.Text = "или дни:";
            // 
            // txtDays
            // 
            this.txtDays.Location = new System.Drawing.Point(152, 96);
            this.txtDays.MaxLength = 4;
            this.txtDays.Name = "txtDays";
            this.txtDays.Size = new System.Drawing.Size(32, 20);
            this.txtDays.TabIndex = 7;
            this.txtDays.Text = "";
            // 
            // lblAdditional
            // 
            this.lblAdditional.Location = new System.Drawing.Point(192, 96);
            this.lblAdditional.Name = "lblAdditional";
            this.lblAdditional.Size = new System.Drawing.Size(256, 16);
            this.lblAdditional.TabIndex = 8;
            this.lblAdditional.Text = "(от възлагането на поръчката)";
            // 
            // lblNumber
            // 
            this.lblNumber.Location = new System.Drawing.Point(8, 120);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(280, 16);
            this.lblNumber.TabIndex = 9;
            this.lblNumber.Text = "Брой на възможните подновявания (ако има такива):";
            // 
            // txtNumber
            // 
            this.txtNumber.Location = new System.Drawing.Point(280, 120);
            this.txtNumber.MaxLength = 10;
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Size = new System.Drawing.Size(32, 20);
            this.txtNumber.TabIndex = 10;
            this.txtNumber.Text = "";
            // 
            // lblMinNumber
            // 
            this.lblMinNumber.Location = new System.Drawing.Point(320, 120);
            this.lblMinNumber.Name = "lblMinNumber";
            this.lblMinNumber.Size = new System.Drawing.Size(64, 16);
            this.lblMinNumber.TabIndex = 11;
            this.lblMinNumber.Text = "или обхват: между";
            // 
            // txtMinNumber
            // 
            this.txtMinNumber.Location = new System.Drawing.Point(384, 120);
            this.txtMinNumber.MaxLength = 10;
            this.txtMinNumber.Name = "txtMinNumber";
            this.txtMinNumber.Size = new System.Drawing.Size(32, 20);
            this.txtMinNumber.TabIndex = 12;
            this.txtMinNumber.Text = "";
            // 
            // lblMaxNumber
            // 
            this.lblMaxNumber.Location = new System.Drawing.Point(416, 120);
            this.lblMaxNumber.Name = "lblMaxNumber";
            this.lblMaxNumber.Size = new System.Drawing.Size(8, 16);
            this.lblMaxNumber.TabIndex = 13;
            this.lblMaxNumber.Text = "и";
            // 
            // txtMaxNumber
            // 
            this.txtMaxNumber.Location = new System.Drawing.Point(432, 120);
            this.txtMaxNumber.MaxLength = 10;
            this.txtMaxNumber.Name = "txtMaxNumber";
            this.txtMaxNumber.Size = new System.Drawing.Size(32, 20);
            this.txtMaxNumber.TabIndex = 14;
            this.txtMaxNumber.Text = "";
            // 
            // lblRenewal
            // 
            this.lblRenewal.Location = new System.Drawing.Point(8, 144);
            this.lblRenewal.Name = "lblRenewal";
            this.lblRenewal.Size = new System.Drawing.Size(328, 16);
            this.lblRenewal.TabIndex = 15;
            this.lblRenewal.Text = "Ако е известно, в случай на подновявани поръчки за доставки или услуги, прогнозе" +
                "н график за последващи поръчки:";
            // 
            // lblRenAdditional
            // 
            this.lblRenAdditional.Location = new System.Drawing.Point(192, 160);
            this.lblRenAdditional.Name = "lblRenAdditional";
            this.lblRenAdditional.Size = new System.Drawing.Size(168, 16);
            this.lblRenAdditional.TabIndex = 20;
            this.lblRenAdditional.Text = "(от възлагането на поръчката)";
            // 
            // txtRenDays
            // 
            this.txtRenDays.Location = new System.Drawing.Point(152, 160);
            this.txtRenDays.MaxLength = 4;
            this.txtRenDays.Name = "txtRenDays";
            this.txtRenDays.Size = new System.Drawing.Size(32, 20);
            this.txtRenDays.TabIndex = 19;
            this.txtRenDays.Text = "";
            // 
            // lblRenDays
            // 
            this.lblRenDays.Location = new System.Drawing.Point(80, 160);
            this.lblRenDays.Name = "lblRenDays";
            this.lblRenDays.Size = new System.Drawing.Size(72, 16);
            this.lblRenDays.TabIndex = 18;
            this.lblRenDays.Text = "или дни:";
            // 
            // txtRenMonths
            // 
            this.txtRenMonths.Location = new System.Drawing.Point(40, 160);
            this.txtRenMonths.MaxLength = 2;
            this.txtRenMonths.Name = "txtRenMonths";
            this.txtRenMonths.Size = new System.Drawing.Size(32, 20);
            this.txtRenMonths.TabIndex = 17;
            this.txtRenMonths.Text = "";
            // 
            // lblRenMonths
            // 
            this.lblRenMonths.Location = new System.Drawing.Point(8, 160);
            this.lblRenMonths.Name = "lblRenMonths";
            this.lblRenMonths.Size = new System.Drawing.Size(32, 16);
            this.lblRenMonths.TabIndex = 16;
            this.lblRenMonths.Text = "в месеци:";
            // 
            // pnlLine
            // 
            this.pnlLine.BackColor = System.Drawing.Color.Black;
            this.pnlLine.Location = new System.Drawing.Point(24, 232);
            this.pnlLine.Name = "pnlLine";
            this.pnlLine.Size = new System.Drawing.Size(800, 1);
            this.pnlLine.TabIndex = 21;
            // 
            // lblYesNo
            // 
            this.lblYesNo.Location = new System.Drawing.Point(24, 264);
            this.lblYesNo.Name = "lblYesNo";
            this.lblYesNo.Size = new System.Drawing.Size(360, 23);
            this.lblYesNo.TabIndex = 22;
            this.lblYesNo.Visible = false;
            // 
            // OptionsControl
            // 
            this.Controls.Add(this.lblYesNo);
            this.Controls.Add(this.lblRenAdditional);
            this.Controls.Add(this.txtRenDays);
            this.Controls.Add(this.lblRenDays);
            this.Controls.Add(this.txtRenMonths);
            this.Controls.Add(this.lblRenMonths);
            this.Controls.Add(this.lblRenewal);
            this.Controls.Add(this.txtMaxNumber);
            this.Controls.Add(this.lblMaxNumber);
            this.Controls.Add(this.txtMinNumber);
            this.Controls.Add(this.lblMinNumber);
            this.Controls.Add(this.txtNumber);
            this.Controls.Add(this.lblNumber);
            this.Controls.Add(this.lblAdditional);
            this.Controls.Add(this.txtDays);
            this.Controls.Add(this.lblDays);
            this.Controls.Add(this.txtMonths);
            this.Controls.Add(this.lblMonths);
            this.Controls.Add(this.lblTimetable);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlLine);
            this.Name = "OptionsControl";
            this.Size = new System.Drawing.Size(760, 432);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.pnlLine, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblDescription, 0);
            this.Controls.SetChildIndex(this.txtDescription, 0);
            this.Controls.SetChildIndex(this.lblTimetable, 0);
            this.Controls.SetChildIndex(this.lblMonths, 0);
            this.Controls.SetChildIndex(this.txtMonths, 0);
            this.Controls.SetChildIndex(this.lblDays, 0);
            this.Controls.SetChildIndex(this.txtDays, 0);
            this.Controls.SetChildIndex(this.lblAdditional, 0);
            this.Controls.SetChildIndex(this.lblNumber, 0);
            this.Controls.SetChildIndex(this.txtNumber, 0);
            this.Controls.SetChildIndex(this.lblMinNumber, 0);
            this.Controls.SetChildIndex(this.txtMinNumber, 0);
            this.Controls.SetChildIndex(this.lblMaxNumber, 0);
            this.Controls.SetChildIndex(this.txtMaxNumber, 0);
            this.Controls.SetChildIndex(this.lblRenewal, 0);
            this.Controls.SetChildIndex(this.lblRenMonths, 0);
            this.Controls.SetChildIndex(this.txtRenMonths, 0);
            this.Controls.SetChildIndex(this.lblRenDays, 0);
            this.Controls.SetChildIndex(this.txtRenDays, 0);
            this.Controls.SetChildIndex(this.lblRenAdditional, 0);
            this.Controls.SetChildIndex(this.lblYesNo, 0);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
