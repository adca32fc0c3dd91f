/*
 * Builds and runs a form section where the user enters monetary amounts: an optional initial
 * value, a final value or a lowest/highest offer range (each with currency, a VAT choice and a VAT
 * rate), and an optional count of years or months. The constructor fixes the call order: designer
 * layout, then the VAT options table, then SetProperties (visibility flags and label texts), then
 * InitializeControls (currency selectors and section-level error providers), and last SetFields.
 * SetFields must come last because it attaches error providers to those selectors and creates the
 * VAT radio lists. The four members of this area share errProviders plus three hashtables keyed by
 * field name: ValidateData, SetData/GetData, Print and ControlLoad. These tables group the VAT
 * choices, VAT rates and currencies so that ValidateData can require them to agree across
 * sections.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELVEVEL.Common;
using System.Data;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;
using System.Collections;

namespace NordaTro
{
    /// <summary>
    /// Summary description for ValueControl.
    /// </summary>
    public class ValueControl : BaseControl
    {
        /// <summary>
        /// Field definitions keyed by field name. SetFields replaces this instance with the
        /// caller's table, and GetData emits a key only when it is present here.
        /// </summary>
        private System.Collections.Hashtable htFields=new Hashtable();
        private Label lblTitle;
        private Panel pnlLabels;
        private Label lblSubTitle;
        private Label lblExclVAT;
        private Label lblVAT;
        private Label lblVATValue;
        private Panel pnlInitialValue;
        private Label lblInitValue;
        private TextBox txtInitValue;


        /// <summary>
        /// hasInitialValue, hasFinalValue and hasNum are always overwritten by SetProperties from
        /// the "1" flags, so these initializers never survive construction. ValidateData and
        /// ControlLoad branch on them.
        /// </summary>
        private bool hasInitialValue=false;
        private bool hasFinalValue=true;
        private bool hasNum=false;
        /// <summary>
        /// Replaced in the constructor by the "VAT" nomenclature table. Its Key and Value columns
        /// feed every VAT radio list, and Print also reads an ID column from each row.
        /// </summary>
        private DataTable tblVAT = new DataTable();

        private TextBox txtInitValueVAT;
        private Label lblOr;
        private Label lblLowestOffer;
        private TextBox txtLowestOffer;
        private Label lblHighestOffer;
        private TextBox txtHighestOffer;
        private Label lblOfferText;
        private TextBox txtOfferValueVAT;
        private TextBox txtNumYears;
        private Label lblNumYears;
        private Label lblNumTitle;
        private Panel pnlNum;
        private Label lblNumOr;
        private Label lblNumMonths;
        private TextBox txtNumMonths;
        private Label lblInitialValueTitle;
        private Panel pnlFinalValue;
        private Label lblFinalValueTitle;
        private Label lblFinalValue;
        private TextBox txtFinalValue;
        private TextBox txtFinalValueVAT;
        private Label lblInitVatAt;
        private Label lblFinalVatAt;
        private Label lblOfferVatAt;
        private Label lblCurrencyRate;
        private TextBox txtCurrencyRate;
        /// <summary>
        /// Graphics passed to the constructor. ControlLoad uses it to measure wrapped label
        /// heights, and SetFields hands it to each VAT radio list it creates.
        /// </summary>
        private Graphics g;
        /// <summary>
        /// True only when both the initial and final sections are shown. Only then do Print and
        /// ControlLoad output the bold per-section titles.
        /// </summary>
        private bool showValueTitles=false;
        /// <summary>
        /// When false, ValidateData demands that at least one of the initial, final, lowest or
        /// highest amount boxes holds non-blank text.
        /// </summary>
        private bool isOptional = false;

        /// <summary>
        /// Each of these three tables maps a field name to its control. The same names are keys in
        /// errProviders, so a cross-section mismatch can be reported on exactly the controls that
        /// hold a value.
        /// </summary>
        Hashtable htCurrencyControls = new Hashtable();
        Hashtable htVATControls = new Hashtable();
        Hashtable htVATRateControls = new Hashtable();
        /// <summary>
        /// InitializeControls creates the three currency selectors unconditionally. They are placed
        /// even when no currency field is configured, and only fields present in htFields get an
        /// error provider.
        /// </summary>
        private CustomControls.CurrencySelector initValueCurrency;
        private CustomControls.CurrencySelector finalValueCurrency;
        private CustomControls.CurrencySelector offerValueCurrency;
        /// <summary>
        /// The three VAT radio lists exist only after SetFields has seen the matching field key
        /// (TotalValueVAT, InitValueVAT, RangeValueVAT).
        /// </summary>
        private RadioButtonList rblFinalVAT;
        private RadioButtonList rblInitialVAT;

        /// <summary>
        /// Has no designer text, so it shows only what the "OfferAnd" property supplies. Print
        /// skips it when the text is empty.
        /// </summary>
        private Label lblOfferAnd;
        private RadioButtonList rblRangeVAT;
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Order matters here: tblVAT must be loaded before SetFields binds radio lists to it. The
        /// currency selectors from InitializeControls must also exist before SetFields registers
        /// them.
        /// </summary>
        public ValueControl(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            this.g=g;
            // Overwrites the empty table created by the field initializer with the shared VAT
            // options.
            tblVAT = TELVEVEL.Common.CommonData.Instance.GetNom("VAT");
            // Set control properties
            SetProperties(htProperties);
            // Initialize one-value controls
            InitializeControls();
            // Set Field property
            SetFields(htFields);
        }

        /// <summary>
        /// Adds the three currency selectors to their panels and registers the section-level error
        /// providers. Those providers have no input control; ValidateData attaches custom messages
        /// to them for errors that span several boxes.
        /// </summary>
        private void InitializeControls()
        {
            #region Initial Value

            initValueCurrency = new CustomControls.CurrencySelector();
            pnlInitialValue.Controls.Add(initValueCurrency);
            // Child index 0 puts the selector at the front of the panel's z-order, so it draws
            // over any designer control it overlaps.
            pnlInitialValue.Controls.SetChildIndex(initValueCurrency, 0);

            #endregion

            #region Final Value

            finalValueCurrency = new CustomControls.CurrencySelector();
            pnlFinalValue.Controls.Add(finalValueCurrency);
            pnlFinalValue.Controls.SetChildIndex(finalValueCurrency, 0);

            offerValueCurrency = new CustomControls.CurrencySelector();
            pnlFinalValue.Controls.Add(offerValueCurrency);
            pnlFinalValue.Controls.SetChildIndex(offerValueCurrency, 0);
            #endregion


            // initialize error providers
            // Value
            ErrorProviderControl errProvDescr = new ErrorProviderControl(this,null,lblTitle);
            // Hashtable.Add throws ArgumentException on a repeated key. These section keys
            // ("Value", "InitialValue", "FinalValue") must therefore stay distinct from the
            // per-field keys added later in SetFields.
            errProviders.Add("Value",errProvDescr);
            // InitialValue
            errProvDescr = new ErrorProviderControl(this,null,pnlInitialValue);
            // Anchored to the whole initial-value panel. ValidateData uses it for the all-or-none
            // error on value, currency and VAT.
            errProviders.Add("InitialValue",errProvDescr);
            // FinalValue
            errProvDescr = new ErrorProviderControl(this,null,pnlFinalValue);
            // Anchored to the final-value panel. It carries both the single-value and the range
            // all-or-none errors.
            errProviders.Add("FinalValue",errProvDescr);
        }


        /// <summary>
        /// Sets the properties of the control
        /// </summary>
        /// <param name="htProperties"></param>
        private void SetProperties(Hashtable htProperties)
        {
            // Title
            if (htProperties.ContainsKey("Title"))
            {
                // Properties are read through ToString, so any object type works as a value.
                // Absent keys leave the designer text untouched.
                lblTitle.Text = htProperties["Title"].ToString();
            }
            // Offer and
            if (htProperties.ContainsKey("OfferAnd"))
            {
                // This is the only source of lblOfferAnd's text. Print and ControlLoad both depend
                // on whether it stays empty.
                lblOfferAnd.Text = htProperties["OfferAnd"].ToString();
            }
            // SubTItle
            if (htProperties.ContainsKey("SubTitle"))
            {
                // An empty subtitle makes ControlLoad leave lblSubTitle unsized and contributes
                // zero height to the labels row.
                lblSubTitle.Text = htProperties["SubTitle"].ToString();
            }
            // HasInitialValue
            if (htProperties.ContainsKey("HasInitialValue") && htProperties["HasInitialValue"].ToString().Equals("1"))
            {
                // The initial section is enabled only when the property's string form is exactly
                // "1". A missing key, "0", "true" or "1 " all hide it.
                hasInitialValue=true;
                pnlInitialValue.Visible=true;
            }
            else
            {
                // Hiding the panel also stops Print from drawing the section, because Print tests
                // pnlInitialValue.Visible rather than this flag.
                hasInitialValue=false;
                pnlInitialValue.Visible=false;
            }

            // HasFinalValue
            if (htProperties.ContainsKey("HasFinalValue") && htProperties["HasFinalValue"].ToString().Equals("1"))
            {
                // Same "1" rule as above. Setting pnlFinalValue.Visible here is what Print checks
                // later.
                hasFinalValue=true;
                pnlFinalValue.Visible=true;
            }
            else
            {
                // With both flags cleared, ValidateData skips the per-section checks. The
                // isOptional empty check and the cross-section consistency checks still run.
                hasFinalValue=false;
                pnlFinalValue.Visible=false;
            }
            // HasNumbers
            if (htProperties.ContainsKey("HasNumbers") && htProperties["HasNumbers"].ToString().Equals("1"))
            {
                // Turns on the years/months row. ValidateData then forbids filling both of its
                // boxes.
                hasNum=true;
                pnlNum.Visible=true;
            }
            else
            {
                // The years and months boxes still get error providers in SetFields if their
                // fields are configured, even while this panel is hidden.
                hasNum=false;
                pnlNum.Visible=false;
            }
            // IsOptional
            if (htProperties.ContainsKey("IsOptional") && htProperties["IsOptional"].ToString().Equals("1"))
            {
                // Only the exact string "1" makes the control optional; anything else keeps the
                // "at least one amount" rule.
                isOptional = true;
            }
            else
            {
                // Reset explicitly so the field is always tied to the properties table and not to
                // the initializer.
                isOptional = false;
            }

            // Three mutually exclusive text sets. "ES_Specific" wins when both flags are "1", then
            // "ES_Specific_N", then the default set.
            if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString()=="1")
            {
                // Only this branch and the next replace the section titles with these texts. The
                // default branch below sets its own.
                lblFinalValueTitle.Text = "Обща крайна стойност на поръчката";
                lblInitialValueTitle.Text = "Първоначална обща прогнозна стойност на поръчката (в приложимите случаи)";
                lblExclVAT.Text = "Без да се включва ДДС";
                lblVAT.Text = "Включва се ДДС";
                lblNumTitle.Text = "В зависимост от това дали се сочи годишна или месечна стoйност моля, посочете:";
            }
            else if(htProperties.ContainsKey("ES_Specific_N") && htProperties["ES_Specific_N"].ToString()=="1")
            {
                // Same titles as the first branch, but with a different VAT label text.
                lblFinalValueTitle.Text = "Обща крайна стойност на поръчката";
                lblInitialValueTitle.Text = "Първоначална обща прогнозна стойност на поръчката (в приложимите случаи)";
                lblExclVAT.Text = "Без да се включва ДДС";
                lblVAT.Text = "С включен ДДС";
                // Only this branch rewrites lblVATValue. The other two keep the designer text for
                // that column header.
                lblVATValue.Text = "Ставка на ДДС(%)";
                lblNumTitle.Text = "В зависимост от това дали се сочи годишна или месечна стoйност моля, посочете:";
            }
            else
            {
                // Default label texts, used when neither flag equals "1".
                lblFinalValueTitle.Text = "Крайна обща стойност на договора";
                lblInitialValueTitle.Text = "Първоначална прогнозна обща стойност на договора (когато е приложимо)";
                lblExclVAT.Text = "без да включва ДДС";
                lblVAT.Text = "включва ДДС";
                lblNumTitle.Text = "В зависимост от това дали се сочи годишна или месечна стoйност (моля, посочете):";
            }

            // Explicit text properties are applied after the flag branches, so they override
            // whichever text set was chosen above.
            if(htProperties.ContainsKey("VATText"))
                this.lblVAT.Text = htProperties["VATText"].ToString();
            // Overrides the "excluding VAT" column header, including any set by the branches
            // above.
            if(htProperties.ContainsKey("ExclVATText"))
                this.lblExclVAT.Text = htProperties["ExclVATText"].ToString();
            // Sets the currency-rate caption. Whether the rate row appears at all is decided later
            // by SetFields.
            if(htProperties.ContainsKey("CurrencyRateText"))
                this.lblCurrencyRate.Text = htProperties["CurrencyRateText"].ToString();
            // LoValueText and HiValueText rename the two range row labels. Print copies these
            // label texts as they are.
            if(htProperties.ContainsKey("LoValueText"))
                lblLowestOffer.Text = htProperties["LoValueText"].ToString();
            if(htProperties.ContainsKey("HiValueText"))
                lblHighestOffer.Text = htProperties["HiValueText"].ToString();
            // Applied last among the title texts, so NumText beats all three flag branches.
            if(htProperties.ContainsKey("NumText"))
                lblNumTitle.Text = htProperties["NumText"].ToString();
            // Show Value titles
            showValueTitles = hasInitialValue && hasFinalValue;
        }

        /// <summary>
        /// Sets the field properties of the control
        /// </summary>
        /// <param name="htFlds"></param>
        private void SetFields(Hashtable htFlds)
        {
            // Keeps the caller's table for GetData, which emits a key only for fields listed here.
            htFields = htFlds;
			
            // Every entry read below is cast to FieldData. A value of another type would make the
            // cast throw InvalidCastException.
            FieldData fld;

            // Initial value
            if (htFields.ContainsKey("InitValue"))
            {
                // The field's default value becomes the initial text. SetData may later overwrite
                // it.
                fld = (FieldData) htFields["InitValue"];
                // DefValue is copied into the box, so GetData returns it unchanged if the user
                // never edits it.
                txtInitValue.Text = fld.DefValue;
                ErrorProviderControl ep = new ErrorProviderControl(this,txtInitValue);
                // Amount boxes are validated as decimals. Required is the inverse of the field's
                // Optional flag, so non-optional fields must be filled.
                ep.Decimal = true;
                ep.FieldName = fld.Name;
                // Required mirrors FieldData.Optional for this box only. The all-or-none rule in
                // ValidateData is checked separately.
                ep.Required = !fld.Optional;
                // The key matches the field name, so ValidateData can fetch this provider with
                // errProviders["InitValue"].
                errProviders.Add("InitValue",ep);
            }

            // Initial value vat rate
            if (htFields.ContainsKey("InitValueVATRate"))
            {
                // VAT-rate fields use the VAT check of the error provider instead of the decimal
                // check.
                fld = (FieldData) htFields["InitValueVATRate"];
                txtInitValueVAT.Text = fld.DefValue;
                // Validates the rate text box itself, independently of which VAT option is chosen
                // in the radio list.
                ErrorProviderControl ep = new ErrorProviderControl(this,txtInitValueVAT);
                ep.VAT = true;
                ep.FieldName = fld.Name;
                ep.Required = !fld.Optional;
                errProviders.Add("InitValueVATRate",ep);
                // Registering the box in htVATRateControls makes its text take part in the
                // cross-section "same VAT rate" check.
                htVATRateControls.Add("InitValueVATRate", txtInitValueVAT);
            }

            // CurrencyRate
            if (htFields.ContainsKey("CurrencyRate"))
            {
                // The currency-rate row is shown only when this field exists. ValidateData, Print
                // and ControlLoad all read txtCurrencyRate.Visible as the flag for that.
                fld = (FieldData) htFields["CurrencyRate"];
                txtCurrencyRate.Text = fld.DefValue;
                // Showing the box here is what later makes ValidateData apply the BGN / non-BGN
                // rate rules.
                txtCurrencyRate.Visible = true;
                lblCurrencyRate.Visible = true;
                ErrorProviderControl ep = new ErrorProviderControl(this,txtCurrencyRate);
                ep.Decimal = true;
                ep.FieldName = fld.Name;
                // Required follows the field definition. ValidateData adds its own rules on
                // whether the rate must be present, depending on the chosen currency.
                ep.Required = !fld.Optional;
                errProviders.Add("CurrencyRate",ep);
            }
            else
            {
                // Without the field, both the rate box and its caption are hidden. The rate row
                // then disappears from layout, validation and printing.
                txtCurrencyRate.Visible = false;
                lblCurrencyRate.Visible = false;
            }

            // Final value
            if (htFields.ContainsKey("TotalValue"))
            {
                // The final single amount maps to the "TotalValue" field key, not to a key named
                // after the text box.
                fld = (FieldData) htFields["TotalValue"];
                txtFinalValue.Text = fld.DefValue;
                ErrorProviderControl ep = new ErrorProviderControl(this,txtFinalValue);
                ep.Decimal = true;
                ep.FieldName = fld.Name;
                ep.Required = !fld.Optional;
                // ValidateData relies on this key existing for the final-value rules that look up
                // errProviders by field name.
                errProviders.Add("TotalValue",ep);
            }

            // Final value vat rate
            if (htFields.ContainsKey("TotalValueVATRate"))
            {
                // Like InitValueVATRate, but for the final value.
                fld = (FieldData) htFields["TotalValueVATRate"];
                txtFinalValueVAT.Text = fld.DefValue;
                ErrorProviderControl ep = new ErrorProviderControl(this,txtFinalValueVAT);
                ep.VAT = true;
                ep.FieldName = fld.Name;
                ep.Required = !fld.Optional;
                errProviders.Add("TotalValueVATRate",ep);
                // Joins the same rate group as the initial and range rates, so all entered rates
                // must match.
                htVATRateControls.Add("TotalValueVATRate", txtFinalValueVAT);
            }

            // LoValue
            if (htFields.ContainsKey("LoValue"))
            {
                // Lowest offer of the range. ValidateData requires it and HiValue to be filled
                // together.
                fld = (FieldData) htFields["LoValue"];
                txtLowestOffer.Text = fld.DefValue;
                ErrorProviderControl ep = new ErrorProviderControl(this,txtLowestOffer);
                ep.Decimal = true;
                ep.FieldName = fld.Name;
                ep.Required = !fld.Optional;
                // Target for the "lowest missing" and "range order" custom errors in ValidateData.
                errProviders.Add("LoValue",ep);
            }

            // HiValue
            if (htFields.ContainsKey("HiValue"))
            {
                // Highest offer of the range. It shares the decimal validation of the other
                // amounts.
                fld = (FieldData) htFields["HiValue"];
                txtHighestOffer.Text = fld.DefValue;
                ErrorProviderControl ep = new ErrorProviderControl(this,txtHighestOffer);
                ep.Decimal = true;
                ep.FieldName = fld.Name;
                ep.Required = !fld.Optional;
                // Target for the "highest missing" and "range order" custom errors in
                // ValidateData.
                errProviders.Add("HiValue",ep);
            }

            // Range value vat rate
            if (htFields.ContainsKey("RangeValueVATRate"))
            {
                // VAT rate for the offer range, shown on the same row as the highest offer.
                fld = (FieldData) htFields["RangeValueVATRate"];
                txtOfferValueVAT.Text = fld.DefValue;
                ErrorProviderControl ep = new ErrorProviderControl(this,txtOfferValueVAT);
                ep.VAT = true;
                ep.FieldName = fld.Name;
                ep.Required = !fld.Optional;
                errProviders.Add("RangeValueVATRate",ep);
                // Third member of the rate group, alongside the initial and final rates.
                htVATRateControls.Add("RangeValueVATRate", txtOfferValueVAT);
            }

            // Num years
            if (htFields.ContainsKey("NumYears"))
            {
                // Years and months are validated as integers. The designer caps both boxes at two
                // characters.
                fld = (FieldData) htFields["NumYears"];
                txtNumYears.Text = fld.DefValue;
                ErrorProviderControl ep = new ErrorProviderControl(this,txtNumYears);
                ep.Integer = true;
                ep.FieldName = fld.Name;
                ep.Required = !fld.Optional;
                // When the number row is shown, ValidateData adds a custom error here if months
                // are also filled.
                errProviders.Add("NumYears",ep);
            }

            // Num months
            if (htFields.ContainsKey("NumMonths"))
            {
                // Mirrors NumYears for the months box.
                fld = (FieldData) htFields["NumMonths"];
                txtNumMonths.Text = fld.DefValue;
                ErrorProviderControl ep = new ErrorProviderControl(this,txtNumMonths);
                ep.Integer = true;
                ep.FieldName = fld.Name;
                ep.Required = !fld.Optional;
                // Target for the same "both filled" error as NumYears.
                errProviders.Add("NumMonths",ep);
            }

            // Initial value vat
            if (htFields.ContainsKey("InitValueVAT"))
            {
                // The radio list is built only now, so it exists only when the field is
                // configured. It is bound to the shared VAT table using its Key column for values
                // and its Value column for captions.
                rblInitialVAT = new RadioButtonList(g, 150, 3, this.Font, Align.Top);
                rblInitialVAT.HasClearShort = true;
                // Key and Value are the column names in tblVAT. Print later matches
                // rblInitialVAT.Value against Key to find the chosen option.
                rblInitialVAT.Bind(tblVAT, "Key", "Value", null, null);
                pnlInitialValue.Controls.Add(rblInitialVAT);
                // Front of the panel's z-order, like the currency selectors.
                pnlInitialValue.Controls.SetChildIndex(rblInitialVAT, 0);
                fld = (FieldData) htFields["InitValueVAT"];
                // error provider
                ErrorProviderControl ep = new ErrorProviderControl(this, rblInitialVAT);
                ep.FieldName=fld.Name;
                errProviders.Add("InitValueVAT",ep);
                // Joins htVATControls so the chosen VAT option must match the other sections'
                // choices.
                htVATControls.Add("InitValueVAT", rblInitialVAT);
            }

            // Final value vat
            if (htFields.ContainsKey("TotalValueVAT"))
            {
                // Same construction as the initial VAT list, placed in the final-value panel.
                rblFinalVAT = new RadioButtonList(g, 150, 3, this.Font, Align.Top);
                rblFinalVAT.HasClearShort = true;
                rblFinalVAT.Bind(tblVAT, "Key", "Value", null, null);
                pnlFinalValue.Controls.Add(rblFinalVAT);
                pnlFinalValue.Controls.SetChildIndex(rblFinalVAT, 0);
                // The field entry is read only for its Name, which becomes the provider's field
                // name.
                fld = (FieldData) htFields["TotalValueVAT"];
                // error provider
                ErrorProviderControl ep = new ErrorProviderControl(this, rblFinalVAT);
                ep.FieldName=fld.Name;
                errProviders.Add("TotalValueVAT",ep);
                // Second member of the VAT-choice group.
                htVATControls.Add("TotalValueVAT", rblFinalVAT);
            }
            
            // Range value vat
            if (htFields.ContainsKey("RangeValueVAT"))
            {
                // Range VAT list. It also lives in pnlFinalValue and is moved to the highest-offer
                // row by ControlLoad.
                rblRangeVAT = new RadioButtonList(g, 150, 3, this.Font, Align.Top);
                rblRangeVAT.HasClearShort = true;
                rblRangeVAT.Bind(tblVAT, "Key", "Value", null, null);
                pnlFinalValue.Controls.Add(rblRangeVAT);
                pnlFinalValue.Controls.SetChildIndex(rblRangeVAT, 0);
                fld = (FieldData) htFields["RangeValueVAT"];
                // error provider
                ErrorProviderControl ep = new ErrorProviderControl(this, rblRangeVAT);
                ep.FieldName=fld.Name;
                errProviders.Add("RangeValueVAT",ep);
                // Third member of the VAT-choice group.
                htVATControls.Add("RangeValueVAT", rblRangeVAT);
            }

            // InitialValue Currency
            if (htFields.ContainsKey("InitValueCurr"))
            {
                // Currency error providers wrap the selectors created in InitializeControls. The
                // selector must already exist when this runs.
                fld = (FieldData) htFields["InitValueCurr"];
                // error provider
                ErrorProviderControl ep = new ErrorProviderControl(this, initValueCurrency);
                ep.FieldName=fld.Name;
                ep.Required=!fld.Optional;
                errProviders.Add("InitValueCurr",ep);
                // Registering the selector makes its currency take part in the cross-section "same
                // currency" check.
                htCurrencyControls.Add("InitValueCurr", initValueCurrency);
            }

            // FinalValue Currency
            if (htFields.ContainsKey("TotalValueCurr"))
            {
                // Final-value currency uses the field key "TotalValueCurr".
                fld = (FieldData) htFields["TotalValueCurr"];
                // error provider
                ErrorProviderControl ep = new ErrorProviderControl(this, finalValueCurrency);
                ep.FieldName=fld.Name;
                ep.Required=!fld.Optional;
                errProviders.Add("TotalValueCurr",ep);
                // Second member of the currency group.
                htCurrencyControls.Add("TotalValueCurr", finalValueCurrency);
            }

             // Offer Currency
            if (htFields.ContainsKey("RangeValueCurr"))
            {
                // Range currency, shown on the highest-offer row.
                fld = (FieldData) htFields["RangeValueCurr"];
                // error provider
                ErrorProviderControl ep = new ErrorProviderControl(this, offerValueCurrency);
                ep.FieldName=fld.Name;
                ep.Required=!fld.Optional;
                errProviders.Add("RangeValueCurr",ep);
                // Third member of the currency group.
                htCurrencyControls.Add("RangeValueCurr", offerValueCurrency);
            }
        }
		

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Standard dispose pattern: the component container is released only on an explicit
            // Dispose, never from a finalizer pass.
            if( disposing )
            {
                if(components != null) components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			lblTitle = new System.Windows.Forms.Label();
			pnlLabels = new System.Windows.Forms.Panel();
			lblVATValue = new System.Windows.Forms.Label();
			lblVAT = new System.Windows.Forms.Label();
			lblExclVAT = new System.Windows.Forms.Label();
			lblSubTitle = new System.Windows.Forms.Label();
			pnlInitialValue = new System.Windows.Forms.Panel();
			txtCurrencyRate = new System.Windows.Forms.TextBox();
			lblCurrencyRate = new System.Windows.Forms.Label();
			lblInitVatAt = new System.Windows.Forms.Label();
			lblInitialValueTitle = new System.Windows.Forms.Label();
			txtInitValueVAT = new System.Windows.Forms.TextBox();
			txtInitValue = new System.Windows.Forms.TextBox();
			lblInitValue = new System.Windows.Forms.Label();
			pnlFinalValue = new System.Windows.Forms.Panel();
			lblOfferAnd = new System.Windows.Forms.Label();
			lblOfferVatAt = new System.Windows.Forms.Label();
			lblFinalValueTitle = new System.Windows.Forms.Label();
			txtOfferValueVAT = new System.Windows.Forms.TextBox();
			lblOfferText = new System.Windows.Forms.Label();
			txtHighestOffer = new System.Windows.Forms.TextBox();
			lblHighestOffer = new System.Windows.Forms.Label();
			txtLowestOffer = new System.Windows.Forms.TextBox();
			lblLowestOffer = new System.Windows.Forms.Label();
			lblOr = new System.Windows.Forms.Label();
			txtFinalValueVAT = new System.Windows.Forms.TextBox();
			txtFinalValue = new System.Windows.Forms.TextBox();
			lblFinalValue = new System.Windows.Forms.Label();
			lblFinalVatAt = new System.Windows.Forms.Label();
			pnlNum = new System.Windows.Forms.Panel();
			txtNumMonths = new System.Windows.Forms.TextBox();
			lblNumMonths = new System.Windows.Forms.Label();
			lblNumOr = new System.Windows.Forms.Label();
			txtNumYears = new System.Windows.Forms.TextBox();
			lblNumYears = new System.Windows.Forms.Label();
			lblNumTitle = new System.Windows.Forms.Label();
			pnlLabels.SuspendLayout();
			pnlInitialValue.SuspendLayout();
			pnlFinalValue.SuspendLayout();
			pnlNum.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			lblTitle.Location = new System.Drawing.Point(8, 8);
			lblTitle.Name = "lblTitle";
			lblTitle.Size = new System.Drawing.Size(100, 23);
			lblTitle.TabIndex = 0;
			// 
			// pnlLabels
			// 
			pnlLabels.Controls.Add(lblVATValue);
			pnlLabels.Controls.Add(lblVAT);
			pnlLabels.Controls.Add(lblExclVAT);
			pnlLabels.Controls.Add(lblSubTitle);
			pnlLabels.Location = new System.Drawing.Point(8, 40);
			pnlLabels.Name = "pnlLabels";
			pnlLabels.Size = new System.Drawing.Size(816, 40);
			pnlLabels.TabIndex = 1;
			// 
			// lblVATValue
			// 
			lblVATValue.Location = new System.Drawing.Point(670, 16);
			lblVATValue.Name = "lblVATValue";
			lblVATValue.Size = new System.Drawing.Size(132, 29);
			lblVATValue.TabIndex = 3;
			lblVATValue.Text = "Стойност на ДДС (в %)";
			// 
			// lblVAT
			// 
			lblVAT.Location = new System.Drawing.Point(576, 16);
			lblVAT.Name = "lblVAT";
			lblVAT.Size = new System.Drawing.Size(58, 40);
			lblVAT.TabIndex = 2;
			lblVAT.Text = "вклю- чва ДДС";
			// 
			// lblExclVAT
			// 
			lblExclVAT.Location = new System.Drawing.Point(512, 16);
			lblExclVAT.Name = "lblExclVAT";
			lblExclVAT.Size = new System.Drawing.Size(56, 40);
			lblExclVAT.TabIndex = 1;
			lblExclVAT.Text = "без да включва ДДС";
			// 
			// lblSubTitle
			// 
			lblSubTitle.Location = new System.Drawing.Point(8, 8);
			lblSubTitle.Name = "lblSubTitle";
			lblSubTitle.Size = new System.Drawing.Size(100, 23);
			lblSubTitle.TabIndex = 0;
			// 
			// pnlInitialValue
			// 
			pnlInitialValue.Controls.Add(txtCurrencyRate);
			pnlInitialValue.Controls.Add(lblCurrencyRate);
			pnlInitialValue.Controls.Add(lblInitVatAt);
			pnlInitialValue.Controls.Add(lblInitialValueTitle);
			pnlInitialValue.Controls.Add(txtInitValueVAT);
			pnlInitialValue.Controls.Add(txtInitValue);
			pnlInitialValue.Controls.Add(lblInitValue);
			pnlInitialValue.Location = new System.Drawing.Point(8, 88);
			pnlInitialValue.Name = "pnlInitialValue";
			pnlInitialValue.Size = new System.Drawing.Size(816, 64);
			pnlInitialValue.TabIndex = 2;
			// 
			// txtCurrencyRate
			// 
			txtCurrencyRate.Location = new System.Drawing.Point(328, 32);
			txtCurrencyRate.MaxLength = 6;
			txtCurrencyRate.Name = "txtCurrencyRate";
			txtCurrencyRate.Size = new System.Drawing.Size(100, 21);
			txtCurrencyRate.TabIndex = 8;
			// 
			// lblCurrencyRate
			// 
			lblCurrencyRate.Location = new System.Drawing.Point(192, 32);
			lblCurrencyRate.Name = "lblCurrencyRate";
			lblCurrencyRate.Size = new System.Drawing.Size(128, 16);
			lblCurrencyRate.TabIndex = 7;
			lblCurrencyRate.Text = "Разменен курс към BGN:";
			// 
			// lblInitVatAt
			// 
			lblInitVatAt.Location = new System.Drawing.Point(664, 32);
			lblInitVatAt.Name = "lblInitVatAt";
			lblInitVatAt.Size = new System.Drawing.Size(24, 16);
			lblInitVatAt.TabIndex = 6;
			lblInitVatAt.Text = "при";
			// 
			// lblInitialValueTitle
			// 
			lblInitialValueTitle.Location = new System.Drawing.Point(8, 8);
			lblInitialValueTitle.Name = "lblInitialValueTitle";
			lblInitialValueTitle.Size = new System.Drawing.Size(400, 16);
			lblInitialValueTitle.TabIndex = 5;
			lblInitialValueTitle.Text = "Първоначална прогнозна съвкупна стойност на поръчката (в приложимите случаи)";
			// 
			// txtInitValueVAT
			// 
			txtInitValueVAT.Location = new System.Drawing.Point(696, 32);
			txtInitValueVAT.MaxLength = 6;
			txtInitValueVAT.Name = "txtInitValueVAT";
			txtInitValueVAT.Size = new System.Drawing.Size(96, 21);
			txtInitValueVAT.TabIndex = 4;
			// 
			// txtInitValue
			// 
			txtInitValue.Location = new System.Drawing.Point(64, 32);
			txtInitValue.MaxLength = 15;
			txtInitValue.Name = "txtInitValue";
			txtInitValue.Size = new System.Drawing.Size(104, 21);
			txtInitValue.TabIndex = 1;
			// 
			// lblInitValue
			// 
			lblInitValue.Location = new System.Drawing.Point(8, 32);
			lblInitValue.Name = "lblInitValue";
			lblInitValue.Size = new System.Drawing.Size(72, 23);
			lblInitValue.TabIndex = 0;
			lblInitValue.Text = "Стойност:";
			// 
			// pnlFinalValue
			// 
			pnlFinalValue.Controls.Add(lblOfferAnd);
			pnlFinalValue.Controls.Add(lblOfferVatAt);
			pnlFinalValue.Controls.Add(lblFinalValueTitle);
			pnlFinalValue.Controls.Add(txtOfferValueVAT);
			pnlFinalValue.Controls.Add(lblOfferText);
			pnlFinalValue.Controls.Add(txtHighestOffer);
			pnlFinalValue.Controls.Add(lblHighestOffer);
			pnlFinalValue.Controls.Add(txtLowestOffer);
			pnlFinalValue.Controls.Add(lblLowestOffer);
			pnlFinalValue.Controls.Add(lblOr);
			pnlFinalValue.Controls.Add(txtFinalValueVAT);
			pnlFinalValue.Controls.Add(txtFinalValue);
			pnlFinalValue.Controls.Add(lblFinalValue);
			pnlFinalValue.Controls.Add(lblFinalVatAt);
			pnlFinalValue.Location = new System.Drawing.Point(8, 160);
			pnlFinalValue.Name = "pnlFinalValue";
			pnlFinalValue.Size = new System.Drawing.Size(816, 144);
			pnlFinalValue.TabIndex = 3;
			// 
			// lblOfferAnd
			// 
			lblOfferAnd.Location = new System.Drawing.Point(448, 80);
			lblOfferAnd.Name = "lblOfferAnd";
			lblOfferAnd.Size = new System.Drawing.Size(16, 23);
			lblOfferAnd.TabIndex = 20;
			// 
			// lblOfferVatAt
			// 
			lblOfferVatAt.Location = new System.Drawing.Point(664, 96);
			lblOfferVatAt.Name = "lblOfferVatAt";
			lblOfferVatAt.Size = new System.Drawing.Size(24, 16);
			lblOfferVatAt.TabIndex = 19;
			lblOfferVatAt.Text = "при";
			// 
			// lblFinalValueTitle
			// 
			lblFinalValueTitle.Location = new System.Drawing.Point(8, 8);
			lblFinalValueTitle.Name = "lblFinalValueTitle";
			lblFinalValueTitle.Size = new System.Drawing.Size(192, 23);
			lblFinalValueTitle.TabIndex = 18;
			lblFinalValueTitle.Text = "Съвкупна крайна стойност на поръчката";
			// 
			// txtOfferValueVAT
			// 
			txtOfferValueVAT.Location = new System.Drawing.Point(696, 88);
			txtOfferValueVAT.MaxLength = 6;
			txtOfferValueVAT.Name = "txtOfferValueVAT";
			txtOfferValueVAT.Size = new System.Drawing.Size(100, 21);
			txtOfferValueVAT.TabIndex = 17;
			// 
			// lblOfferText
			// 
			lblOfferText.Location = new System.Drawing.Point(8, 120);
			lblOfferText.Name = "lblOfferText";
			lblOfferText.Size = new System.Drawing.Size(136, 23);
			lblOfferText.TabIndex = 14;
			lblOfferText.Text = "които са взети предвид";
			// 
			// txtHighestOffer
			// 
			txtHighestOffer.Location = new System.Drawing.Point(312, 96);
			txtHighestOffer.MaxLength = 15;
			txtHighestOffer.Name = "txtHighestOffer";
			txtHighestOffer.Size = new System.Drawing.Size(100, 21);
			txtHighestOffer.TabIndex = 13;
			// 
			// lblHighestOffer
			// 
			lblHighestOffer.Location = new System.Drawing.Point(208, 96);
			lblHighestOffer.Name = "lblHighestOffer";
			lblHighestOffer.Size = new System.Drawing.Size(150, 23);
			lblHighestOffer.TabIndex = 12;
			lblHighestOffer.Text = "най-висока оферта";
			// 
			// txtLowestOffer
			// 
			txtLowestOffer.Location = new System.Drawing.Point(96, 96);
			txtLowestOffer.MaxLength = 15;
			txtLowestOffer.Name = "txtLowestOffer";
			txtLowestOffer.Size = new System.Drawing.Size(100, 21);
			txtLowestOffer.TabIndex = 11;
			// 
			// lblLowestOffer
			// 
			lblLowestOffer.Location = new System.Drawing.Point(8, 96);
			lblLowestOffer.Name = "lblLowestOffer";
			lblLowestOffer.Size = new System.Drawing.Size(150, 23);
			lblLowestOffer.TabIndex = 10;
			lblLowestOffer.Text = "най-ниска оферта";
			// 
			// lblOr
			// 
			lblOr.Location = new System.Drawing.Point(8, 72);
			lblOr.Name = "lblOr";
			lblOr.Size = new System.Drawing.Size(24, 23);
			lblOr.TabIndex = 9;
			lblOr.Text = "или";
			// 
			// txtFinalValueVAT
			// 
			txtFinalValueVAT.Location = new System.Drawing.Point(696, 40);
			txtFinalValueVAT.MaxLength = 6;
			txtFinalValueVAT.Name = "txtFinalValueVAT";
			txtFinalValueVAT.Size = new System.Drawing.Size(100, 21);
			txtFinalValueVAT.TabIndex = 8;
			// 
			// txtFinalValue
			// 
			txtFinalValue.Location = new System.Drawing.Point(64, 40);
			txtFinalValue.MaxLength = 15;
			txtFinalValue.Name = "txtFinalValue";
			txtFinalValue.Size = new System.Drawing.Size(104, 21);
			txtFinalValue.TabIndex = 6;
			// 
			// lblFinalValue
			// 
			lblFinalValue.Location = new System.Drawing.Point(8, 40);
			lblFinalValue.Name = "lblFinalValue";
			lblFinalValue.Size = new System.Drawing.Size(72, 23);
			lblFinalValue.TabIndex = 5;
			lblFinalValue.Text = "Стойност:";
			// 
			// lblFinalVatAt
			// 
			lblFinalVatAt.Location = new System.Drawing.Point(664, 48);
			lblFinalVatAt.Name = "lblFinalVatAt";
			lblFinalVatAt.Size = new System.Drawing.Size(24, 16);
			lblFinalVatAt.TabIndex = 7;
			lblFinalVatAt.Text = "при";
			// 
			// pnlNum
			// 
			pnlNum.Controls.Add(txtNumMonths);
			pnlNum.Controls.Add(lblNumMonths);
			pnlNum.Controls.Add(lblNumOr);
			pnlNum.Controls.Add(txtNumYears);
			pnlNum.Controls.Add(lblNumYears);
			pnlNum.Controls.Add(lblNumTitle);
			pnlNum.Location = new System.Drawing.Point(8, 312);
			pnlNum.Name = "pnlNum";
			pnlNum.Size = new System.Drawing.Size(816, 64);
			pnlNum.TabIndex = 4;
			// 
			// txtNumMonths
			// 
			txtNumMonths.Location = new System.Drawing.Point(292, 32);
			txtNumMonths.MaxLength = 2;
			txtNumMonths.Name = "txtNumMonths";
			txtNumMonths.Size = new System.Drawing.Size(100, 21);
			txtNumMonths.TabIndex = 5;
			// 
			// lblNumMonths
			// 
			lblNumMonths.Location = new System.Drawing.Point(208, 32);
			lblNumMonths.Name = "lblNumMonths";
			lblNumMonths.Size = new System.Drawing.Size(84, 23);
			lblNumMonths.TabIndex = 4;
			lblNumMonths.Text = "брой месеци";
			// 
			// lblNumOr
			// 
			lblNumOr.Location = new System.Drawing.Point(168, 32);
			lblNumOr.Name = "lblNumOr";
			lblNumOr.Size = new System.Drawing.Size(32, 23);
			lblNumOr.TabIndex = 3;
			lblNumOr.Text = "или";
			// 
			// txtNumYears
			// 
			txtNumYears.Location = new System.Drawing.Point(88, 32);
			txtNumYears.MaxLength = 2;
			txtNumYears.Name = "txtNumYears";
			txtNumYears.Size = new System.Drawing.Size(56, 21);
			txtNumYears.TabIndex = 2;
			// 
			// lblNumYears
			// 
			lblNumYears.Location = new System.Drawing.Point(8, 32);
			lblNumYears.Name = "lblNumYears";
			lblNumYears.Size = new System.Drawing.Size(72, 23);
			lblNumYears.TabIndex = 1;
			lblNumYears.Text = "брой години";
			// 
			// lblNumTitle
			// 
			lblNumTitle.Location = new System.Drawing.Point(8, 8);
			lblNumTitle.Name = "lblNumTitle";
			lblNumTitle.Size = new System.Drawing.Size(448, 23);
			lblNumTitle.TabIndex = 0;
			lblNumTitle.Text = "В зависимост от това дали се сочи годишна или месечна стoйност (моля, посочете):";
			// 
			// ValueControl
			// 
			Controls.Add(lblTitle);
			Controls.Add(pnlLabels);
			Controls.Add(pnlInitialValue);
			Controls.Add(pnlFinalValue);
			Controls.Add(pnlNum);
			Name = "ValueControl";
			Size = new System.Drawing.Size(872, 416);
			Controls.SetChildIndex(pnlControlPanel, 0);
			Controls.SetChildIndex(pnlNum, 0);
			Controls.SetChildIndex(pnlFinalValue, 0);
			Controls.SetChildIndex(pnlInitialValue, 0);
			Controls.SetChildIndex(pnlLabels, 0);
			Controls.SetChildIndex(lblTitle, 0);
			pnlLabels.ResumeLayout(false);
			pnlInitialValue.ResumeLayout(false);
			pnlInitialValue.PerformLayout();
			pnlFinalValue.ResumeLayout(false);
			pnlFinalValue.PerformLayout();
			pnlNum.ResumeLayout(false);
			pnlNum.PerformLayout();
			ResumeLayout(false);

		}
        #endregion

        #region BaseControl members

        /// <summary>
        /// Validates the contents of the control
        /// </summary>
        /// <returns></returns>
        public override bool ValidateData()
        {
            // Every check below runs even after an earlier failure, so one call collects all
            // errors. res only ever moves from true to false.
            bool res = true;

            // First, each registered provider applies its own per-field rules (required, decimal,
            // integer, VAT).
            foreach (ErrorProviderControl errProvider in errProviders.Values)
            {
                // A single failing provider is enough to make the whole control invalid, but the
                // loop keeps going so every field is validated.
                if(!errProvider.Validate())
                    res = false;
            }

            // check if at least one value has data
            if (!isOptional && txtInitValue.Text.Trim().Length==0 && txtFinalValue.Text.Trim().Length==0 && txtLowestOffer.Text.Trim().Length==0 &&  txtHighestOffer.Text.Trim().Length==0)
            {
                ((ErrorProviderControl)errProviders["Value"]).AddCustomError(ResMan.GetString("errCtrlValueEmpty"));
                // Reached when the control is not optional and the initial, final, lowest and
                // highest boxes are all blank after trimming. The error goes on the "Value"
                // provider anchored to the title.
                res=false;
            }

            // validate initial value
            if (hasInitialValue)
            {
                // Trimmed, so a box containing only spaces counts as empty here.
                bool hasValue = txtInitValue.Text.Trim().Length>0;
                // An empty selector value counts as "no currency".
                bool hasCurrency = initValueCurrency.Value.Length>0;
                // A selected index of -1 counts as no VAT choice.
                bool hasVAT = rblInitialVAT.SelectedIndex!=-1;
                // The value, currency and VAT choice are passed together to Utils.AllOrNone. A
                // false result puts the panel-level "fields" error on the whole initial section.
                if (!Utils.AllOrNone(hasValue, hasCurrency, hasVAT))
                {
                    ((ErrorProviderControl)errProviders["InitialValue"]).AddCustomError(ResMan.GetString("errCtrlValueFields"));
                    res=false;
                }
                // Index 0 is treated as the option that excludes VAT, so a filled rate with it is
                // rejected. Any later index requires a rate in the next check.
                if(rblInitialVAT.SelectedIndex==0 && txtInitValueVAT.Text.Trim().Length>0)
                {
                    ((ErrorProviderControl)errProviders["InitValueVATRate"]).AddCustomError(ResMan.GetString("errCtrlValueExclVAT"));
                    res=false;
                }
                // Example: the second option (index 1) with a blank rate box puts errCtrlValueVAT
                // on the rate field.
                if(rblInitialVAT.SelectedIndex>0 && txtInitValueVAT.Text.Trim().Length==0)
                {
                    ((ErrorProviderControl)errProviders["InitValueVATRate"]).AddCustomError(ResMan.GetString("errCtrlValueVAT"));
                    res=false;
                }
                // Same condition as the index-0 check above, but the message goes on the radio
                // list. Both controls therefore show an error for that combination.
                if (txtInitValueVAT.Text.Trim().Length>0 && rblInitialVAT.SelectedIndex==0)
                {
                    ((ErrorProviderControl)errProviders["InitValueVAT"]).AddCustomError(ResMan.GetString("errCtrlValueVATNotSelected"));
                    res=false;
                }
                // The currency-rate rules apply only when SetFields showed the rate row, that is,
                // when a CurrencyRate field exists.
                if (txtCurrencyRate.Visible)
                {
                    // Example: currency "EUR" with an empty rate box is an error. This test uses
                    // the untrimmed length, so a rate of only spaces passes it.
                    if(hasCurrency && !initValueCurrency.Value.Equals("BGN") && txtCurrencyRate.Text.Length==0)
                    {
                        ((ErrorProviderControl)errProviders["CurrencyRate"]).AddCustomError(ResMan.GetString("errCtrlValueCurrencyRate"));
                        res=false;
                    }
                    // Example: currency "BGN" with a rate of "1.95" is an error, because no rate
                    // may be given for BGN.
                    if(hasCurrency && initValueCurrency.Value.Equals("BGN") && txtCurrencyRate.Text.Length>0)
                    {
                        ((ErrorProviderControl)errProviders["CurrencyRate"]).AddCustomError(ResMan.GetString("errCtrlValueCurrencyRateNo"));
                        res=false;
                    }
                }
            }

            // validate final value
            if (hasFinalValue)
            {
                // validate specific or range value
                bool hasValue = txtFinalValue.Text.Trim().Length>0;
                // Same all-or-none rule as the initial section, applied to the single final
                // amount.
                bool hasCurrency = finalValueCurrency.Value.Length>0;
                // Uses the same -1 convention for "no VAT choice" as the initial section.
                bool hasVAT = rblFinalVAT.SelectedIndex!=-1;
                if (!Utils.AllOrNone(hasValue, hasCurrency, hasVAT))
                {
                    ((ErrorProviderControl)errProviders["FinalValue"]).AddCustomError(ResMan.GetString("errCtrlValueFields"));
                    // Reported on the final-value panel provider, shared with the range error
                    // below.
                    res=false;
                }
                // Validate range values
                bool hasLowValue = txtLowestOffer.Text.Trim().Length>0;
                // The range needs four things together: both bounds, the offer currency and the
                // range VAT choice.
                bool hasHighValue = txtHighestOffer.Text.Trim().Length>0;
                bool hasOfferCurrency = offerValueCurrency.Value.Length>0;
                bool hasRangeVAT = rblRangeVAT.SelectedIndex!=-1;
                // Example: a low and high value with no offer currency makes AllOrNone receive
                // true, true, false, and the range "fields" error is added.
                if (!Utils.AllOrNone(hasLowValue, hasHighValue, hasOfferCurrency, hasRangeVAT))
                {
                    ((ErrorProviderControl)errProviders["FinalValue"]).AddCustomError(ResMan.GetString("errCtrlRangeValueFields"));
                    // May be added alongside the single-value error, so the panel can show two
                    // messages.
                    res=false;
                }
                // Same index-0 and rate pairing as for the initial section, applied to the final
                // VAT list and rate box.
                if(rblFinalVAT.SelectedIndex==0 && txtFinalValueVAT.Text.Trim().Length>0)
                {
                    ((ErrorProviderControl)errProviders["TotalValueVATRate"]).AddCustomError(ResMan.GetString("errCtrlValueExclVAT"));
                    res=false;
                }
                // A final VAT option other than index 0 requires a final rate.
                if(rblFinalVAT.SelectedIndex>0 && txtFinalValueVAT.Text.Trim().Length==0)
                {
                    ((ErrorProviderControl)errProviders["TotalValueVATRate"]).AddCustomError(ResMan.GetString("errCtrlValueVAT"));
                    res=false;
                }
                // Repeats the index-0 condition, this time marking the final radio list.
                if (txtFinalValueVAT.Text.Trim().Length>0 && rblFinalVAT.SelectedIndex==0)
                {
                    ((ErrorProviderControl)errProviders["TotalValueVAT"]).AddCustomError(ResMan.GetString("errCtrlValueVATNotSelected"));
                    res=false;
                }
                // The same three-way VAT and rate rules, applied to the range list and the offer
                // rate box.
                if(rblRangeVAT.SelectedIndex==0 && txtOfferValueVAT.Text.Trim().Length>0)
                {
                    ((ErrorProviderControl)errProviders["RangeValueVATRate"]).AddCustomError(ResMan.GetString("errCtrlValueExclVAT"));
                    res=false;
                }
                // A range VAT option other than index 0 requires the offer rate.
                if(rblRangeVAT.SelectedIndex>0 && txtOfferValueVAT.Text.Trim().Length==0)
                {
                    ((ErrorProviderControl)errProviders["RangeValueVATRate"]).AddCustomError(ResMan.GetString("errCtrlValueVAT"));
                    res=false;
                }
                // Repeats the index-0 condition, marking the range radio list.
                if (txtOfferValueVAT.Text.Trim().Length>0 && rblRangeVAT.SelectedIndex==0)
                {
                    ((ErrorProviderControl)errProviders["RangeValueVAT"]).AddCustomError(ResMan.GetString("errCtrlValueVATNotSelected"));
                    res=false;
                }
                // A lowest offer without a highest offer flags the highest box.
                if(txtLowestOffer.Text.Trim().Length>0 && txtHighestOffer.Text.Trim().Length==0)
                {
                    ((ErrorProviderControl)errProviders["HiValue"]).AddCustomError(ResMan.GetString("errCtrlValueHighest"));
                    res=false;
                }
                // A highest offer without a lowest offer flags the lowest box.
                if(txtLowestOffer.Text.Trim().Length==0 && txtHighestOffer.Text.Trim().Length>0)
                {
                    ((ErrorProviderControl)errProviders["LoValue"]).AddCustomError(ResMan.GetString("errCtrlValueLowest"));
                    res=false;
                }
                // check the range of numbers
                if(Validation.IsDecimal(txtLowestOffer.Text) && Validation.IsDecimal(txtHighestOffer.Text) && Validation.CompareDecimals(txtLowestOffer.Text,txtHighestOffer.Text,"GTE"))
                {
                    ((ErrorProviderControl)errProviders["LoValue"]).AddCustomError(ResMan.GetString("errCtrlValueOffer"));
                    ((ErrorProviderControl)errProviders["HiValue"]).AddCustomError(ResMan.GetString("errCtrlValueOffer"));
                    // Both bounds are marked, so the user sees the error on each side of the
                    // range.
                    res=false;
                }
            }
            // validate VAT distribution
            string firstVAT=null;
            // The first non-null VAT choice becomes the reference, and lists with no choice are
            // ignored. Hashtable order is unspecified, but the outcome is the same for any order.
            bool diffInVAT=false;
            // Only radio lists created by SetFields are in this table, so unconfigured VAT fields
            // never take part.
            foreach (RadioButtonList rbl in htVATControls.Values)
            {
                // A null Value means nothing was chosen on that list.
                if(rbl.Value!=null)
                {
                    // The first answered list sets firstVAT. Each later answered list is compared
                    // against it.
                    if(firstVAT==null)
                        firstVAT=rbl.Value;
                    else if(rbl.Value!=firstVAT)
                    {
                        // One mismatch is enough. The loop stops, and all answered lists are
                        // marked below.
                        diffInVAT=true;
                        break;
                    }
                }
            }
            // Example: initial VAT key "1" and final VAT key "2" both get errCtrlValueVatEQ. A
            // range list left blank stays unmarked.
            if (diffInVAT)
            {
                res=false;
                // Keys here are field names, so they index errProviders directly.
                foreach (string fldName in htVATControls.Keys)
                {
                    // Only lists that hold a choice are marked. Blank ones are left without this
                    // error.
                    if(((RadioButtonList)htVATControls[fldName]).Value!=null)
                    {
                        ((ErrorProviderControl)errProviders[fldName]).AddCustomError(ResMan.GetString("errCtrlValueVatEQ"));
                    }
                }
            }

            // validate VAT rates distribution
            string firstVATRate=null;
            // Rates are compared as raw strings. For example, "20" and "20.0" count as different,
            // and the rate boxes holding them are flagged.
            bool diffInVATRate=false;
            // Only rate boxes registered by SetFields are compared.
            foreach (TextBox rbl in htVATRateControls.Values)
            {
                // The untrimmed length is tested, so a box with only spaces joins the comparison
                // with its spaces.
                if(rbl.Text.Length>0)
                {
                    // The first non-empty rate becomes the reference value.
                    if(firstVATRate==null)
                        firstVATRate=rbl.Text;
                    else if(rbl.Text!=firstVATRate)
                    {
                        // A single differing rate stops the scan.
                        diffInVATRate=true;
                        break;
                    }
                }
            }
            // Every non-empty rate box gets errCtrlValueVATValuesEQ, including the one that set
            // the reference.
            if (diffInVATRate)
            {
                res=false;
                // The keys are shared with errProviders, where SetFields registered each rate
                // field.
                foreach (string fldName in htVATRateControls.Keys)
                {
                    // Empty rate boxes are skipped when marking, as they were when comparing.
                    if(((TextBox)htVATRateControls[fldName]).Text.Length>0)
                    {
                        ((ErrorProviderControl)errProviders[fldName]).AddCustomError(ResMan.GetString("errCtrlValueVATValuesEQ"));
                    }
                }
            }

            // validate currency distribution
            string firstCurrency=null;
            // Same reference-and-compare scheme for the currency selectors that are registered and
            // non-empty.
            bool diffInCurr=false;
            // Only selectors whose currency field exists are in htCurrencyControls, even though
            // all three selectors are always on screen.
            foreach (CurrencySelector rbl in htCurrencyControls.Values)
            {
                // An empty selector value is treated as "no currency" and ignored.
                if(rbl.Value.Length>0)
                {
                    // The first chosen currency becomes the reference code.
                    if (firstCurrency==null)
                        firstCurrency = rbl.Value;
                    else if(rbl.Value != firstCurrency)
                    {
                        // One currency that differs is enough to stop the scan.
                        diffInCurr=true;
                        break;
                    }
                }
            }
            // Example: initial currency "BGN" and final currency "EUR" mark both selectors with
            // errCtrlValueCurrencyEQ.
            if (diffInCurr)
            {
                res=false;
                // Iterates field names so each chosen selector's own provider gets the message.
                foreach (string fldName in htCurrencyControls.Keys)
                {
                    // Selectors with no currency are left unmarked.
                    if (((CurrencySelector)htCurrencyControls[fldName]).Value.Length>0)
                    {
                        ((ErrorProviderControl)errProviders[fldName]).AddCustomError(ResMan.GetString("errCtrlValueCurrencyEQ"));
                    }
                }
            }
            
            // validate num years and num months
            if(hasNum)
            {
                // Years and months exclude each other. Filling both marks both, while leaving both
                // blank is not an error here.
                if(txtNumMonths.Text.Trim().Length>0 && txtNumYears.Text.Trim().Length>0)
                {
                    ((ErrorProviderControl)errProviders["NumMonths"]).AddCustomError(ResMan.GetString("errCtrlValueNum"));
                    ((ErrorProviderControl)errProviders["NumYears"]).AddCustomError(ResMan.GetString("errCtrlValueNum"));
                    // Only checked while the number row is enabled by HasNumbers.
                    res=false;
                }
            }
			
            // Errors are pushed to the screen only after all checks, so custom errors from every
            // rule show together.
            foreach (ErrorProviderControl errProvider in errProviders.Values)
            {
                // Each provider displays what its own Validate call and any AddCustomError calls
                // collected.
                errProvider.SetErrors();
            }
			
            // False if any per-field validation or custom rule failed.
            return res;
        }

        /// <summary>
        /// Sets the data of the control from a hashtable
        /// </summary>
        /// <param name="htData"></param>
        public override void SetData(Hashtable htData)
        {
            // Initial value
            if(htData.ContainsKey("InitValue"))
                txtInitValue.Text = htData["InitValue"].ToString();
            // Only keys present in htData overwrite a control. Absent keys keep the current text
            // or selection, for example the DefValue set by SetFields.
            if(htData.ContainsKey("InitValueCurr"))
                initValueCurrency.Value=htData["InitValueCurr"].ToString();
            // The VAT choice arrives as one delimited string and is split by the radio list using
            // FldDelimiter.
            if(htData.ContainsKey("InitValueVAT"))
                rblInitialVAT.SetSeparatedValue(htData["InitValueVAT"].ToString(),FldDelimiter);
            // The rate is restored as plain text, with no format check until ValidateData.
            if(htData.ContainsKey("InitValueVATRate"))
                txtInitValueVAT.Text = htData["InitValueVATRate"].ToString();
            // The rate text is restored even when the rate row is hidden.
            if(htData.ContainsKey("CurrencyRate"))
                txtCurrencyRate.Text = htData["CurrencyRate"].ToString();

            // Final value
            if(htData.ContainsKey("TotalValue"))
                txtFinalValue.Text = htData["TotalValue"].ToString();
            // Assigning Value lets the selector show the stored currency code.
            if(htData.ContainsKey("TotalValueCurr"))
                finalValueCurrency.Value=htData["TotalValueCurr"].ToString();
            // Same delimited-string restore as the initial VAT list.
            if(htData.ContainsKey("TotalValueVAT"))
                rblFinalVAT.SetSeparatedValue(htData["TotalValueVAT"].ToString(),FldDelimiter);
            // The final VAT rate text is copied back as is.
            if(htData.ContainsKey("TotalValueVATRate"))
                txtFinalValueVAT.Text = htData["TotalValueVATRate"].ToString();
            // The range bounds are restored as raw text. Their order is checked only in
            // ValidateData.
            if(htData.ContainsKey("LoValue"))
                txtLowestOffer.Text = htData["LoValue"].ToString();
            // Highest bound of the range, copied as is.
            if(htData.ContainsKey("HiValue"))
                txtHighestOffer.Text = htData["HiValue"].ToString();
            // Currency of the offer range.
            if(htData.ContainsKey("RangeValueCurr"))
                offerValueCurrency.Value=htData["RangeValueCurr"].ToString();
            // Range VAT choice, restored like the other two lists.
            if(htData.ContainsKey("RangeValueVAT"))
                rblRangeVAT.SetSeparatedValue(htData["RangeValueVAT"].ToString(),FldDelimiter);
            // Range VAT rate, restored as text.
            if(htData.ContainsKey("RangeValueVATRate"))
                txtOfferValueVAT.Text = htData["RangeValueVATRate"].ToString();
			
            // Num
            if(htData.ContainsKey("NumYears"))
                txtNumYears.Text = htData["NumYears"].ToString();
            // Years and months are restored independently. Both may be filled after a load, and
            // only ValidateData objects to that.
            if(htData.ContainsKey("NumMonths"))
                txtNumMonths.Text = htData["NumMonths"].ToString();
        }

        /// <summary>
        /// Returns the data of the control in a hashtable
        /// </summary>
        /// <returns></returns>
        public override Hashtable GetData()
        {
            // A new table on every call. Only fields listed in htFields appear, so the key set
            // always follows the field configuration.
            Hashtable htData = new Hashtable();
            // Box texts are returned untrimmed, exactly as typed.
            if (htFields.ContainsKey("InitValue"))
            {
                // Raw text of the initial amount, not a parsed decimal.
                htData.Add("InitValue", txtInitValue.Text);
            }
            // The selector's current code. It is empty when nothing has been chosen.
            if (htFields.ContainsKey("InitValueCurr"))
            {
                // Reads the selector created in InitializeControls.
                htData.Add("InitValueCurr", initValueCurrency.Value);
            }
            // Radio-list choices are serialized with GetSeparatedValue using "^" as the separator.
            if (htFields.ContainsKey("InitValueVAT"))
            {
                // The serialized VAT choice for the initial section.
                htData.Add("InitValueVAT", rblInitialVAT.GetSeparatedValue("^"));
            }
            // Rate text for the initial value.
            if (htFields.ContainsKey("InitValueVATRate"))
            {
                // Copied straight from the text box.
                htData.Add("InitValueVATRate", txtInitValueVAT.Text);
            }
            // Returned whenever the field exists, which is also when the rate row is visible.
            if (htFields.ContainsKey("CurrencyRate"))
            {
                // Raw rate text.
                htData.Add("CurrencyRate", txtCurrencyRate.Text);
            }
            // The final single amount is stored under "TotalValue".
            if (htFields.ContainsKey("TotalValue"))
            {
                // Raw text of the final amount.
                htData.Add("TotalValue", txtFinalValue.Text);
            }
            // Final-value currency code.
            if (htFields.ContainsKey("TotalValueCurr"))
            {
                // May be empty if no currency was picked.
                htData.Add("TotalValueCurr", finalValueCurrency.Value);
            }
            // Final VAT choice, "^"-separated like the others.
            if (htFields.ContainsKey("TotalValueVAT"))
            {
                // Serialized final VAT choice.
                htData.Add("TotalValueVAT", rblFinalVAT.GetSeparatedValue("^"));
            }
            // Final VAT rate text.
            if (htFields.ContainsKey("TotalValueVATRate"))
            {
                // Copied straight from the text box.
                htData.Add("TotalValueVATRate", txtFinalValueVAT.Text);
            }
            // Lower range bound.
            if (htFields.ContainsKey("LoValue"))
            {
                // Raw text, possibly empty.
                htData.Add("LoValue", txtLowestOffer.Text);
            }
            // Upper range bound.
            if (htFields.ContainsKey("HiValue"))
            {
                // Raw text, possibly empty.
                htData.Add("HiValue", txtHighestOffer.Text);
            }
            // Offer-range currency code.
            if (htFields.ContainsKey("RangeValueCurr"))
            {
                // May be empty if no currency was picked.
                htData.Add("RangeValueCurr", offerValueCurrency.Value);
            }
            // Range VAT choice.
            if (htFields.ContainsKey("RangeValueVAT"))
            {
                // Serialized with the same "^" separator.
                htData.Add("RangeValueVAT", rblRangeVAT.GetSeparatedValue("^"));
            }
            // Range VAT rate text.
            if (htFields.ContainsKey("RangeValueVATRate"))
            {
                // Copied straight from the text box.
                htData.Add("RangeValueVATRate", txtOfferValueVAT.Text);
            }
            // Year count as typed.
            if (htFields.ContainsKey("NumYears"))
            {
                // Raw text, at most two characters per the designer limit.
                htData.Add("NumYears", txtNumYears.Text);
            }
            // Month count as typed.
            if (htFields.ContainsKey("NumMonths"))
            {
                // Raw text, at most two characters per the designer limit.
                htData.Add("NumMonths", txtNumMonths.Text);
            }
            // The caller owns the returned table, since a new one is built each time.
            return htData;
        }

        /// <summary>
        /// Print the current state of the control
        /// </summary>
        /// <param name="g">GDI object</param>
        /// <param name="p">Print coordinates</param>
        /// <param name="width">Available print width</param>
        /// <param name="avHeight">Available print height</param>
        public override void Print(System.Drawing.Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            // The column widths are integer percentages of the inner width. Example with empWidth
            // 700: labWidth 427, excl-VAT and VAT 84 each, "at" 35, rate 70, which add up to 700.
            int empWidth = width-2*Offset;
            // The label area is split again below. Example with labWidth 427: first 106, second
            // 145, third 68, fourth 106, totalling 425 because each division truncates.
            int labWidth = empWidth*61/100;
            int exclVATWidth = empWidth*12/100;
            int VATWidth = empWidth*12/100;
            int vatWidth = empWidth*5/100;
            int vatValueWidth = empWidth*10/100;
            // These four sub-columns hold the caption, amount, currency label and currency text of
            // each value row.
            int firstColWidth = labWidth*25/100;
            int secondColWidth = labWidth*34/100;
            int thirdColWidth = labWidth*16/100;
            int fourthColWidth = labWidth*25/100;
			
            // Clipping state and height are reset so one control can be printed across pages.
            // Every PrintString call reports height used, and the ref flag is read as "did not
            // fit".
            this.IsClipped = false;

            // PrintHeight grows downward from the control's origin. avHeight shrinks by the same
            // amounts, so the two always add up to the space given.
            PrintHeight = 0;
            // The finally block adds the closing padding and draws the border even when a clipped
            // section returns early.
            try
            {
            #region Title
            // The title spans the full inner width in bold. Its height moves the cursor down.
            int titleUsed = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X+Offset,p.Y+Offset,empWidth,avHeight), LabelFontBold, ref this.IsClipped);
            // PrintHeight and avHeight are always updated in pairs.
            this.PrintHeight+= titleUsed;
            // Less space remains for the rows that follow.
            avHeight-=titleUsed;
            #endregion
			
            // If even the title did not fit, nothing else is attempted on this page.
            if (this.IsClipped)
                return;
			
            #region Def labels
            // Each header cell gets its own clip flag. The row counts as clipped if any cell was.
            bool clippedSubTitle=false;
            bool clippedExclVAT=false;
            bool clippedVAT=false;
            bool clippedVATValue=false;
            // The subtitle takes the label column, and the three VAT headers sit to its right in
            // their fixed percentage columns.
            int subTitleUsed = Printing.PrintString(g, lblSubTitle.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,labWidth,avHeight), LabelFont, ref clippedSubTitle);
            int exclVATUsed = Printing.PrintString(g, lblExclVAT.Text, new Rectangle(p.X+Offset+labWidth,p.Y+Offset+PrintHeight,exclVATWidth,avHeight), LabelFont, ref clippedExclVAT);
            // Removes "- " sequences from the VAT header before printing, such as the one in the
            // designer's lblVAT text.
            int VATUsed = Printing.PrintString(g, lblVAT.Text.Replace("- ",""), new Rectangle(p.X+Offset+labWidth+exclVATWidth,p.Y+Offset+PrintHeight,VATWidth,avHeight), LabelFont, ref clippedVAT);
            // The VAT-value header spans both the "at" column and the rate column.
            int VATValueUsed = Printing.PrintString(g, lblVATValue.Text, new Rectangle(p.X+Offset+labWidth+exclVATWidth+VATWidth,p.Y+Offset+PrintHeight,vatWidth+vatValueWidth,avHeight), LabelFont, ref clippedVATValue);
            // A single clipped header cell marks the whole row as clipped.
            IsClipped = clippedSubTitle || clippedExclVAT || clippedVAT || clippedVATValue;
            // Row height is the tallest of the four header cells, so cells of different heights
            // still end on one line.
            this.PrintHeight += Utils.Max(subTitleUsed, exclVATUsed, VATUsed, VATValueUsed);
            // The same maximum is taken from the remaining height.
            avHeight -= Utils.Max(subTitleUsed, exclVATUsed, VATUsed, VATValueUsed);
            #endregion
			
            // Stops before the separator line if the header row was cut.
            if (this.IsClipped)
                return;

            // Print Bottom line
            g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y+Offset+PrintHeight, p.X+width, p.Y+Offset+PrintHeight);
			
            #region Initial Value
            // Tests the panel's visibility, which SetProperties set together with hasInitialValue.
            if (pnlInitialValue.Visible)
            {
                // An Offset gap is left between the separator line and the section.
                this.PrintHeight += this.Offset;
                // The gap is charged against the remaining height.
                avHeight-=Offset;
                // Section titles print only when both sections are shown.
                if(showValueTitles)
                {
                    // Bold title across the full inner width.
                    int titleUsed2 = TELVEVEL.Common.Printing.PrintString(g, lblInitialValueTitle.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,empWidth,avHeight), LabelFontBold, ref this.IsClipped);
                    // Moves the cursor past the title.
                    PrintHeight+= titleUsed2;
                    // Charges the title height.
                    avHeight-=titleUsed2;
                    // A cut title ends printing here.
                    if (this.IsClipped)
                        return;
                }
                // Three flags cover the caption/amount cells, the currency cells and the VAT cells
                // of this row.
                bool clippedSec = false;
                bool clippedThird = false;
                bool clippedFirstThird = false;
                // The caption and the amount share clippedSec. The overload with the extra 1
                // argument is used for typed values.
                int sec = Printing.PrintString(g, lblInitValue.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,firstColWidth,avHeight), LabelFont, ref clippedSec);
                int thirdSec = Printing.PrintString(g, txtInitValue.Text, new Rectangle(p.X+Offset+firstColWidth,p.Y+Offset+PrintHeight,secondColWidth,avHeight), TextFont, 1, ref clippedSec);
                // Prints the selector's label and its currency text in the third and fourth
                // sub-columns.
                int third = Printing.PrintString(g, initValueCurrency.Label, new Rectangle(p.X+Offset+firstColWidth+secondColWidth,p.Y+Offset+PrintHeight,thirdColWidth,avHeight), LabelFont, ref clippedThird);
                int thirdUsed = Printing.PrintString(g, initValueCurrency.CurrencyText, new Rectangle(p.X+Offset+firstColWidth+secondColWidth+thirdColWidth,p.Y+Offset+PrintHeight,fourthColWidth,avHeight), TextFont, ref clippedThird);

                // Three lists are built from tblVAT: every option caption, the index of the chosen
                // option, and the captions of rows whose ID column reads "TEXT" in upper case.
                ArrayList allOptions=new ArrayList();
                // Holds at most one index, that of the row whose Key matches the chosen Value.
                ArrayList SelectedIndexes = new ArrayList();
                // Filled only from rows whose ID is "TEXT".
                ArrayList optionsInfo = new ArrayList();
                // Walks every VAT option row in table order.
                foreach (DataRow row in this.tblVAT.Rows)
                {
                    // Row captions are added in table order, so indexes match the on-screen list.
                    allOptions.Add(row["Value"]);
                    // The chosen Value is compared with each row's Key. The index is then found
                    // with IndexOf on the caption, so two rows sharing a caption both resolve to
                    // the first one.
                    if (this.rblInitialVAT.Value == row["Key"].ToString())
                        SelectedIndexes.Add(allOptions.IndexOf(row["Value"]));
                    // ID is compared case-insensitively through ToUpper.
                    if (row["ID"].ToString().ToUpper().Equals("TEXT"))
                        optionsInfo.Add(row["Value"]);
                }

                // The VAT options are drawn across the excl-VAT and VAT columns, with the chosen
                // one marked. The height this call uses is not counted in the row height below.
                TELVEVEL.Common.Printing.PrintButtonList(g, new Rectangle(p.X+Offset+labWidth,p.Y+Offset+PrintHeight,exclVATWidth + VATWidth,avHeight), 2, Align.Top, allOptions, SelectedIndexes, optionsInfo, -1, null, ref clippedFirstThird);
                // The "at" label's height is not kept, though it shares the VAT clip flag.
                TELVEVEL.Common.Printing.PrintString(g, lblInitVatAt.Text, new Rectangle(p.X+Offset+labWidth+exclVATWidth+VATWidth,p.Y+Offset+PrintHeight,vatWidth,avHeight), LabelFont, ref clippedFirstThird);
                // The rate value fills the last column.
                int fifthUsed = TELVEVEL.Common.Printing.PrintString(g, txtInitValueVAT.Text, new Rectangle(p.X+Offset+labWidth+exclVATWidth+VATWidth+vatWidth,p.Y+Offset+PrintHeight,vatValueWidth,avHeight), TextFont, 1, ref clippedFirstThird);
				
                // Any cut cell in the row marks the control clipped.
                this.IsClipped = clippedSec || clippedThird || clippedFirstThird;
                // Row height is the tallest of the five measured cells.
                this.PrintHeight+= Utils.Max(thirdSec, thirdUsed, fifthUsed, sec, third);
                // The same maximum is taken from the remaining height.
                avHeight-= Utils.Max(thirdSec, thirdUsed, fifthUsed, sec, third);
                // Padding below the value row.
                this.PrintHeight += this.Offset;
                // Padding is charged too.
                avHeight-=Offset;
                // Returns before the optional currency-rate row if this row was cut.
                if (this.IsClipped)
                    return;
                // The rate row appears only when SetFields showed the rate box.
                if(txtCurrencyRate.Visible)
                {
                    // The caption spans the first two sub-columns, and its height is not counted.
                    // The value spans the last two sub-columns.
                    TELVEVEL.Common.Printing.PrintString(g, lblCurrencyRate.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,firstColWidth+secondColWidth,avHeight), LabelFont, ref this.IsClipped);
                    // Only this cell's height moves the cursor.
                    int currencyRateHeight = TELVEVEL.Common.Printing.PrintString(g, txtCurrencyRate.Text, new Rectangle(p.X+Offset+firstColWidth+secondColWidth,p.Y+Offset+PrintHeight,thirdColWidth+fourthColWidth,avHeight), TextFont, 1, ref this.IsClipped);
                    // Adds the rate row's height.
                    this.PrintHeight += currencyRateHeight;
                    // Charges the same height.
                    avHeight-= currencyRateHeight;
                    // Padding below the rate row.
                    this.PrintHeight += this.Offset;
                    // Padding is charged too.
                    avHeight-=Offset;
                    // Stops if the rate row was cut.
                    if (this.IsClipped)
                        return;
                }

                // Print Bottom line
                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y+Offset+PrintHeight, p.X+width, p.Y+Offset+PrintHeight);
            }
            #endregion
			
			
            #region Final Value
            // Final section: the single value row, then the "or" line, then the lowest and highest
            // offer rows, then a closing text line.
            if (pnlFinalValue.Visible)
            {
                // Gap above the final section.
                this.PrintHeight += this.Offset;
                // Charged against the remaining height.
                avHeight-=Offset;
                // Title only when both sections are visible.
                if(showValueTitles)
                {
                    // Bold title at full width.
                    int titleUsed2 = TELVEVEL.Common.Printing.PrintString(g, lblFinalValueTitle.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,empWidth,avHeight), LabelFontBold, ref this.IsClipped);
                    // Cursor moves past the title.
                    PrintHeight+= titleUsed2;
                    // Charges the title height.
                    avHeight-=titleUsed2;
                    // A cut title ends printing here.
                    if (this.IsClipped)
                        return;
                }
                // Same three-flag scheme as the initial value row.
                bool clippedSec = false;
                bool clippedThird = false;
                bool clippedFirstThird = false;
                // Caption and final amount share one flag.
                int sec = Printing.PrintString(g, lblFinalValue.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,firstColWidth,avHeight), LabelFont, ref clippedSec);
                int thirdSec = Printing.PrintString(g, txtFinalValue.Text, new Rectangle(p.X+Offset+firstColWidth,p.Y+Offset+PrintHeight,secondColWidth,avHeight), TextFont, 1, ref clippedSec);
                // Final currency label and text.
                int third = Printing.PrintString(g, finalValueCurrency.Label, new Rectangle(p.X+Offset+firstColWidth+secondColWidth,p.Y+Offset+PrintHeight,thirdColWidth,avHeight), LabelFont, ref clippedThird);
                int thirdUsed = Printing.PrintString(g, finalValueCurrency.CurrencyText, new Rectangle(p.X+Offset+firstColWidth+secondColWidth+thirdColWidth,p.Y+Offset+PrintHeight,fourthColWidth,avHeight), TextFont, ref clippedThird);

                // Option lists rebuilt for the final VAT choice, the same way as for the initial
                // row.
                ArrayList allOptions=new ArrayList();
                // At most the one chosen index.
                ArrayList SelectedIndexes = new ArrayList();
                // Rows whose ID reads "TEXT".
                ArrayList optionsInfo = new ArrayList();
                // Same walk over tblVAT rows.
                foreach (DataRow row in this.tblVAT.Rows)
                {
                    // Captions in table order.
                    allOptions.Add(row["Value"]);
                    // Matches rblFinalVAT.Value against each row's Key.
                    if (this.rblFinalVAT.Value == row["Key"].ToString())
                        SelectedIndexes.Add(allOptions.IndexOf(row["Value"]));
                    // Case-insensitive ID test.
                    if (row["ID"].ToString().ToUpper().Equals("TEXT"))
                        optionsInfo.Add(row["Value"]);
                }

                // VAT options for the final value, drawn across two columns.
                TELVEVEL.Common.Printing.PrintButtonList(g, new Rectangle(p.X+Offset+labWidth,p.Y+Offset+PrintHeight,exclVATWidth + VATWidth,avHeight), 2, Align.Top, allOptions, SelectedIndexes, optionsInfo, -1, null, ref clippedFirstThird);
                // The "at" label's height is not counted.
                TELVEVEL.Common.Printing.PrintString(g, lblFinalVatAt.Text, new Rectangle(p.X+Offset+labWidth+exclVATWidth+VATWidth,p.Y+Offset+PrintHeight,vatWidth,avHeight), LabelFont, ref clippedFirstThird);
                // The final VAT rate goes in the last column.
                int fifthUsed = TELVEVEL.Common.Printing.PrintString(g, txtFinalValueVAT.Text, new Rectangle(p.X+Offset+labWidth+exclVATWidth+VATWidth+vatWidth,p.Y+Offset+PrintHeight,vatValueWidth,avHeight), TextFont, 1, ref clippedFirstThird);
				
                // Combined clip state of the row.
                this.IsClipped = clippedSec || clippedThird || clippedFirstThird;
                // Tallest of the five cells.
                this.PrintHeight+= Utils.Max(thirdSec, thirdUsed, fifthUsed, sec, third);
                // The same amount is taken from the remaining height.
                avHeight-= Utils.Max(thirdSec, thirdUsed, fifthUsed, sec, third);
                // Padding after the value row.
                this.PrintHeight += this.Offset;
                // Padding is charged.
                avHeight-=Offset;
                // Stops before the range part if the row was cut.
                if (this.IsClipped)
                    return;

                // The "or" line separates the single value from the range.
                int lblOrUsed = TELVEVEL.Common.Printing.PrintString(g, lblOr.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,firstColWidth,avHeight), LabelFont, ref this.IsClipped);
                // Moves past the "or" line.
                this.PrintHeight+=lblOrUsed;
                // Charges its height.
                avHeight-=lblOrUsed;
                // Stops if the "or" line was cut.
                if (this.IsClipped)
                    return;

                // The lowest offer row has only its caption and amount. Currency and VAT for the
                // range are printed on the highest row.
                int lblLowUsed = TELVEVEL.Common.Printing.PrintString(g, lblLowestOffer.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,firstColWidth,avHeight), LabelFont, ref this.IsClipped);
                // Raw lowest-offer text.
                int txtLowUsed = TELVEVEL.Common.Printing.PrintString(g, txtLowestOffer.Text, new Rectangle(p.X+Offset+firstColWidth,p.Y+Offset+PrintHeight,secondColWidth, avHeight), TextFont, 1, ref this.IsClipped);
                // Taller of the two cells.
                this.PrintHeight+= Utils.Max(lblLowUsed, txtLowUsed);
                // The same amount is taken from the remaining height.
                avHeight-=Utils.Max(lblLowUsed, txtLowUsed);
                // Stops if the lowest row was cut.
                if (this.IsClipped)
                    return;

                // The connecting word gets its own line only when the "OfferAnd" property supplied
                // text.
                if(lblOfferAnd.Text.Length>0)
                {
                    // Printed in the first column.
                    int lblAndUsed = Printing.PrintString(g, lblOfferAnd.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,firstColWidth,avHeight), LabelFont, ref this.IsClipped);
                    // Moves past the connecting line.
                    this.PrintHeight+=lblAndUsed;
                    // Charges its height.
                    avHeight-=lblAndUsed;
                    // Stops if it was cut.
                    if (this.IsClipped)
                        return;
                }

                // The highest row groups its clip flags by labels, typed texts and VAT cells.
                bool clippedLabel=false;
                bool clippedTxt=false;
                bool clippedLastButton=false;

                // Caption and amount of the highest offer.
                int lblHighUsed = TELVEVEL.Common.Printing.PrintString(g, lblHighestOffer.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,firstColWidth,avHeight), LabelFont, ref clippedLabel);
                // Raw highest-offer text.
                int txtHighUsed = TELVEVEL.Common.Printing.PrintString(g, txtHighestOffer.Text, new Rectangle(p.X+Offset+firstColWidth,p.Y+Offset+PrintHeight,secondColWidth, avHeight), TextFont, 1, ref clippedTxt);
                // The offer currency is printed on the highest row, matching ControlLoad's
                // on-screen placement.
                int offerValCurrLblUsed = TELVEVEL.Common.Printing.PrintString(g, offerValueCurrency.Label, new Rectangle(p.X+Offset+firstColWidth+secondColWidth,p.Y+Offset+PrintHeight,thirdColWidth,avHeight), LabelFont, ref clippedLabel);
                // Offer currency text.
                int offerValCurrUsed = TELVEVEL.Common.Printing.PrintString(g, offerValueCurrency.CurrencyText, new Rectangle(p.X+Offset+firstColWidth+secondColWidth+thirdColWidth,p.Y+Offset+PrintHeight,fourthColWidth,avHeight), TextFont, ref clippedTxt);

                // The same option lists, built for the range VAT choice.
                ArrayList allRangeOptions=new ArrayList();
                // At most the one chosen range index.
                ArrayList SelectedRangeIndexes = new ArrayList();
                // Rows whose ID reads "TEXT".
                ArrayList dataRangeOptions = new ArrayList();
                // Same walk over tblVAT rows.
                foreach (DataRow row in this.tblVAT.Rows)
                {
                    // Captions in table order.
                    allRangeOptions.Add(row["Value"]);
                    // Matches rblRangeVAT.Value against each row's Key.
                    if (this.rblRangeVAT.Value == row["Key"].ToString())
                        SelectedRangeIndexes.Add(allRangeOptions.IndexOf(row["Value"]));
                    // Case-insensitive ID test.
                    if (row["ID"].ToString().ToUpper().Equals("TEXT"))
                        dataRangeOptions.Add(row["Value"]);
                }

                // Range VAT options in the two VAT columns.
                TELVEVEL.Common.Printing.PrintButtonList(g, new Rectangle(p.X+Offset+labWidth,p.Y+Offset+PrintHeight,exclVATWidth + VATWidth,avHeight), 2, Align.Top, allRangeOptions, SelectedRangeIndexes, dataRangeOptions, -1, null, ref clippedLastButton);
                // "at" label for the range, height not counted.
                TELVEVEL.Common.Printing.PrintString(g, lblOfferVatAt.Text, new Rectangle(p.X+Offset+labWidth+exclVATWidth+VATWidth,p.Y+Offset+PrintHeight,vatWidth,avHeight), LabelFont, ref clippedLastButton);
                // The range VAT rate goes in the last column.
                int rangeVatUsed = TELVEVEL.Common.Printing.PrintString(g, txtOfferValueVAT.Text, new Rectangle(p.X+Offset+labWidth+exclVATWidth+VATWidth+vatWidth,p.Y+Offset+PrintHeight,vatValueWidth,avHeight), TextFont, 1, ref clippedLastButton);

                // Combined clip state of the highest row.
                IsClipped = clippedLabel || clippedTxt || clippedLastButton;
                // Tallest of the five cells.
                PrintHeight+= Utils.Max(lblHighUsed, txtHighUsed, offerValCurrLblUsed, offerValCurrUsed, rangeVatUsed);
                // The same amount is taken from the remaining height.
                avHeight-= Utils.Max(lblHighUsed, txtHighUsed, offerValCurrLblUsed, offerValCurrUsed, rangeVatUsed);
                // Padding after the highest row.
                PrintHeight += Offset;
                // Padding is charged.
                avHeight -= Offset;
                // Stops before the closing text if the row was cut.
                if (IsClipped)
                    return;

                // The closing text spans the whole inner width.
                int lblOfferTextUsed = TELVEVEL.Common.Printing.PrintString(g, lblOfferText.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,empWidth,avHeight), LabelFont, ref this.IsClipped);
                // Moves past the closing text.
                PrintHeight+=lblOfferTextUsed;
                // Charges its height.
                avHeight-=lblOfferTextUsed;

                // Stops before the separator if the text was cut.
                if (this.IsClipped)
                    return;

                // Print Bottom line
                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y+Offset+PrintHeight, p.X+width, p.Y+Offset+PrintHeight);
            }
            #endregion
			
            #region Num
            // The number row is printed in its own percentage columns, independent of the value
            // columns. Example with empWidth 700: years caption 105, box 70, "or" 35, months
            // caption 105, box 70.
            if (pnlNum.Visible)
            {
                // Gap above the number section.
                this.PrintHeight += this.Offset;
                // Charged against the remaining height.
                avHeight-=Offset;
                // The number title is always bold here, regardless of showValueTitles.
                int titleUsed2 = TELVEVEL.Common.Printing.PrintString(g, lblNumTitle.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,empWidth,avHeight), LabelFontBold, ref this.IsClipped);
                // Moves past the title.
                PrintHeight+= titleUsed2;
                // Charges the title height.
                avHeight-=titleUsed2;
                // A cut title ends printing.
                if (this.IsClipped)
                    return;
                
                // lblMonthsWid is only used to offset the months box. The months caption itself is
                // printed with the years caption width wid, which is also 15 percent.
                int wid = empWidth * 15/100;
                int txtWid = empWidth*10/100;
                int orWid = empWidth*5/100;
                int lblMonthsWid = empWidth*15/100;
                int txtMonthsWid = empWidth*10/100;

                // All five cells share this.IsClipped, so any cut one marks the control.
                int numLblYearsUsed = TELVEVEL.Common.Printing.PrintString(g, lblNumYears.Text, new Rectangle(p.X+Offset,p.Y+Offset+PrintHeight,wid,avHeight), LabelFont, ref this.IsClipped);
                // Years box after its caption.
                int numTxtYearsUsed = TELVEVEL.Common.Printing.PrintString(g, txtNumYears.Text, new Rectangle(p.X+Offset+wid,p.Y+Offset+PrintHeight,txtWid,avHeight), TextFont, 1, ref this.IsClipped);
                // "or" label between the two counts.
                int numLblOrUsed = TELVEVEL.Common.Printing.PrintString(g, lblNumOr.Text, new Rectangle(p.X+Offset+wid+txtWid,p.Y+Offset+PrintHeight,orWid,avHeight), LabelFont, ref this.IsClipped);
                // Months caption.
                int numLblMonthsUsed = TELVEVEL.Common.Printing.PrintString(g, lblNumMonths.Text, new Rectangle(p.X+Offset+wid+txtWid+orWid,p.Y+Offset+PrintHeight,wid,avHeight), LabelFont, ref this.IsClipped);
                // Months box in the last column.
                int numTxtMonthsUsed = TELVEVEL.Common.Printing.PrintString(g, txtNumMonths.Text, new Rectangle(p.X+Offset+wid+txtWid+orWid+lblMonthsWid,p.Y+Offset+PrintHeight,txtMonthsWid,avHeight), TextFont, 1, ref this.IsClipped);

                // Tallest cell of the row.
                this.PrintHeight+= Utils.Max(numLblYearsUsed, numTxtYearsUsed, numLblOrUsed, numLblMonthsUsed, numTxtMonthsUsed);
                // The same amount is taken from the remaining height.
                avHeight-=Utils.Max(numLblYearsUsed, numTxtYearsUsed, numLblOrUsed, numLblMonthsUsed, numTxtMonthsUsed);
                // Padding after the row.
                this.PrintHeight += this.Offset;
                // Padding is charged.
                avHeight-=Offset;
                // Stops before the separator if the row was cut.
                if (this.IsClipped)
                    return;
                // Print Bottom line
                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y+Offset+PrintHeight, p.X+width, p.Y+Offset+PrintHeight);
            }
            #endregion
            }
            finally
            {
                // The closing Offset padding is added only when something was printed, so a
                // control that printed nothing keeps a height of zero.
                this.PrintHeight += this.PrintHeight > 0 ? this.Offset : 0;
                // The border starts at topOffset and its height excludes that offset, so it frames
                // only the part below it.
                TELVEVEL.Common.Printing.PrintRectangle(g,p.X,p.Y+topOffset,width,PrintHeight-topOffset);
            }
        }


        /// <summary>
        /// Draws the control in the control area of the report pages
        /// </summary>
        public override void ControlLoad()
        {
            // ControlHeight works as the vertical cursor for the on-screen layout. It starts 20
            // pixels down, and each section adds its height plus a 10-pixel gap.
            ControlHeight = 20;

            // Bold and italic variants of the control font, used for titles and the subtitle.
            Font lblFontBold = new Font(this.Font,FontStyle.Bold);
            Font lblFontItalic = new Font(this.Font,FontStyle.Italic);


            // Fixed 700-pixel layout width. The columns come out as labWidth 441, excl-VAT 56, VAT
            // 77 and VAT value 126, with sub-columns of 110, 110 and 220.
            int usefulWidth = 700;
            // labWidth is the left area for captions, amounts and currencies.
            int labWidth = usefulWidth*63/100;
            int exclVATWidth = usefulWidth*8/100;
            int VATWidth = usefulWidth*11/100;
            int VATValueWidth = usefulWidth*18/100;
            // firstColWidth is both the caption width and the x of the amount box. The currency
            // selector starts at first plus second column.
            int firstColWidth = labWidth*25/100;
            int secondColWidth = labWidth*25/100;
            int thirdColWidth = labWidth*50/100;

            // Amount boxes are 100 wide, VAT rate and currency rate boxes half that, and
            // year/month boxes 50.
            int txtStdWidth = 100;
            int txtNumWidth = 50;

            #region Title

            // The title is measured wrapped to the full width. Its float height is truncated to an
            // int for the label size.
            SizeF szF = g.MeasureString(lblTitle.Text,lblFontBold, usefulWidth);
            // Bold font for the title.
            lblTitle.Font=lblFontBold;
            // Label width is the full layout width, height as measured.
            lblTitle.Size = new Size(usefulWidth, (int)szF.Height);
            // Placed at x 20, the left margin used by every section.
            lblTitle.Location = new Point(20, ControlHeight);
            // Title height plus a 10-pixel gap.
            ControlHeight+= lblTitle.Height+10;

            #endregion

            #region Labels
            // The labels row is always shown on screen.
            pnlLabels.Visible=true;

            // The row height starts at zero and becomes the tallest header.
            int pnlLabelsHeight=0;
            // Stays zero when there is no subtitle.
            int lablesHt = 0;
            // The subtitle is sized only when it has non-blank text. Otherwise it adds nothing to
            // the row height.
            if(lblSubTitle.Text.Trim().Length>0)
            {
                // Made visible only in this branch.
                lblSubTitle.Visible=true;
                // Italic font for the subtitle.
                lblSubTitle.Font=lblFontItalic;
                // Measured 10 pixels narrower than the label column, leaving a gap before the VAT
                // headers.
                SizeF szFV = g.MeasureString(lblSubTitle.Text,lblFontItalic, (labWidth-10));
                // Sized to the measured height.
                lblSubTitle.Size = new Size((labWidth-10), (int)szFV.Height);
                // Top-left of the labels panel.
                lblSubTitle.Location = new Point(0,0);
                // Contributes its height to the row.
                lablesHt = lblSubTitle.Height;
            }

            // The three headers are moved to the layout columns but keep their designer sizes, so
            // their designer heights feed the row height.
            lblExclVAT.Location = new Point(labWidth,0);
            // VAT header after the excl-VAT column.
            lblVAT.Location = new Point(labWidth+exclVATWidth,0);
            // VAT-value header after the VAT column.
            lblVATValue.Location = new Point(labWidth+exclVATWidth+VATWidth,0);

            // Row height is the tallest of the subtitle and the three headers.
            pnlLabelsHeight = Utils.Max(new int[]{lablesHt,
                                                     lblExclVAT.Height,
                                                     lblVAT.Height,
                                                     lblVATValue.Height});

            // Placed at the current cursor.
            pnlLabels.Location = new Point(20,ControlHeight);
            // Panel sized to the full width and row height.
            pnlLabels.Size = new Size(usefulWidth, pnlLabelsHeight);
            // Row height plus the gap.
            ControlHeight+= pnlLabelsHeight + 10;

            #endregion

            #region Initial Value
            // Laid out only when the initial section is enabled. Positions inside the panel are
            // relative to its top-left corner.
            if(hasInitialValue)
            {
                // Height inside the panel, built row by row.
                int pnlInitialValueHeight = 0;

                // Title only when both sections are shown.
                if(showValueTitles)
                {
                    // Shown, measured and placed at the panel top.
                    lblInitialValueTitle.Visible=true;
                    // Bold title measured at full width.
                    SizeF szF2 = g.MeasureString(lblInitialValueTitle.Text,lblFontBold, usefulWidth);
                    // Bold font for the title.
                    lblInitialValueTitle.Font=lblFontBold;
                    // Sized to the measured height.
                    lblInitialValueTitle.Size = new Size(usefulWidth, (int)szF2.Height);
                    // Top of the panel.
                    lblInitialValueTitle.Location = new Point(0,0);
                    // Title height plus 10 becomes the y of the value row.
                    pnlInitialValueHeight= pnlInitialValueHeight+lblInitialValueTitle.Height+10;
                }
                else
                {
                    // Hidden so it does not overlap the value row at y 0.
                    lblInitialValueTitle.Visible=false;
                }
				
                //lblInitValue
                lblInitValue.Location = new Point(0,pnlInitialValueHeight);
                // Amount box at x 110.
                txtInitValue.Location = new Point(firstColWidth,pnlInitialValueHeight);
                // Amount box 100 wide.
                txtInitValue.Size=new Size(txtStdWidth,23);
                // Currency selector at x 220.
                initValueCurrency.Location = new Point(firstColWidth+secondColWidth,pnlInitialValueHeight);
                // The VAT list starts at labWidth, that is x 441.
                rblInitialVAT.Location = new Point(labWidth,pnlInitialValueHeight);
                // "at" label at x 441+56+77+20 = 594, 30 wide, so the rate box lands at x 624 and
                // is 50 wide.
                lblInitVatAt.Location = new Point(labWidth+exclVATWidth+VATWidth+20,pnlInitialValueHeight);
                // 30 wide, which also sets the rate box offset.
                lblInitVatAt.Size = new Size(30,23);
                // Placed right after the "at" label.
                txtInitValueVAT.Location = new Point(labWidth+exclVATWidth+VATWidth+20+lblInitVatAt.Width,pnlInitialValueHeight);
                // Half the standard width.
                txtInitValueVAT.Size = new Size(txtStdWidth/2,23);

                // Each row is a fixed 23 pixels tall, whatever the controls' real heights.
                pnlInitialValueHeight+=23;

                // The optional rate row adds a 10-pixel gap and another 23-pixel row.
                if(txtCurrencyRate.Visible)
                {
                    // Gap before the rate row.
                    pnlInitialValueHeight += 10;
                    // Caption at the left.
                    lblCurrencyRate.Location= new Point(0,pnlInitialValueHeight);
                    // The rate box starts right after the caption's current width, 128 in the
                    // designer.
                    txtCurrencyRate.Location = new Point(lblCurrencyRate.Width,pnlInitialValueHeight);
                    // Half the standard width.
                    txtCurrencyRate.Size=new Size(txtStdWidth/2,23);
                    // Adds the rate row height.
                    pnlInitialValueHeight += 23;
                }

                // Placed at the cursor with the left margin.
                pnlInitialValue.Location = new Point(20,ControlHeight);
                // Full width, computed height.
                pnlInitialValue.Size = new Size(usefulWidth, pnlInitialValueHeight);
                // Panel height plus the gap.
                ControlHeight+= pnlInitialValueHeight + 10;
            }
            #endregion


            #region Final Value
            // The final panel holds five 23-pixel rows: value, "or", lowest, highest and closing
            // text. That is 115 pixels before any title.
            if(hasFinalValue)
            {
                // Height inside the panel, built row by row.
                int pnlFinalValueHeight = 0;

                // Title only when both sections are shown.
                if(showValueTitles)
                {
                    // Shown, measured and placed at the panel top.
                    lblFinalValueTitle.Visible=true;
                    // Bold title measured at full width.
                    SizeF szF2 = g.MeasureString(lblFinalValueTitle.Text,lblFontBold, usefulWidth);
                    // Bold font for the title.
                    lblFinalValueTitle.Font=lblFontBold;
                    // Sized to the measured height.
                    lblFinalValueTitle.Size = new Size(usefulWidth, (int)szF2.Height);
                    // Top of the panel.
                    lblFinalValueTitle.Location = new Point(0,0);
                    // Title height plus 10 becomes the y of the value row.
                    pnlFinalValueHeight= pnlFinalValueHeight+lblFinalValueTitle.Height+10;
                }
                else
                {
                    // Hidden so it does not overlap the value row.
                    lblFinalValueTitle.Visible=false;
                }
				
                // The value row uses the same column positions as the initial section.
                lblFinalValue.Location = new Point(0,pnlFinalValueHeight);
                // Amount box in the second column.
                txtFinalValue.Location = new Point(firstColWidth,pnlFinalValueHeight);
                // Amount box 100 wide.
                txtFinalValue.Size=new Size(txtStdWidth,23);
                // Currency selector after the amount columns.
                finalValueCurrency.Location = new Point(firstColWidth+secondColWidth,pnlFinalValueHeight);
                // Final VAT list at labWidth.
                rblFinalVAT.Location = new Point(labWidth,pnlFinalValueHeight);
                // "at" label at the same x as in the initial section.
                lblFinalVatAt.Location = new Point(labWidth+exclVATWidth+VATWidth+20,pnlFinalValueHeight);
                // 30 wide.
                lblFinalVatAt.Size = new Size(30,23);
                // Rate box right after the "at" label.
                txtFinalValueVAT.Location = new Point(labWidth+exclVATWidth+VATWidth+20+lblFinalVatAt.Width,pnlFinalValueHeight);
                // Half the standard width.
                txtFinalValueVAT.Size=new Size(txtStdWidth/2,23);

                // Next row.
                pnlFinalValueHeight+=23;

                // "or" on its own row.
                lblOr.Location = new Point(0,pnlFinalValueHeight);
                // Next row.
                pnlFinalValueHeight+=23;

                // Lowest-offer caption.
                lblLowestOffer.Location = new Point(0,pnlFinalValueHeight);
                // Lowest amount box.
                txtLowestOffer.Location = new Point(firstColWidth,pnlFinalValueHeight);
                // 100 wide.
                txtLowestOffer.Size=new Size(txtStdWidth,23);
                // The connecting word sits right after the lowest box, at x 110+100 = 210.
                lblOfferAnd.Location = new Point(firstColWidth+txtStdWidth,pnlFinalValueHeight);
                // Next row.
                pnlFinalValueHeight+=23;

                // Highest-offer caption.
                lblHighestOffer.Location = new Point(0,pnlFinalValueHeight);
                // Highest amount box.
                txtHighestOffer.Location = new Point(firstColWidth,pnlFinalValueHeight);
                // 100 wide.
                txtHighestOffer.Size=new Size(txtStdWidth,23);
                // The highest row also carries the range VAT list, its rate and the offer
                // currency, matching the printed layout.
                rblRangeVAT.Location = new Point(labWidth,pnlFinalValueHeight);
                // "at" label for the range.
                lblOfferVatAt.Location = new Point(labWidth+exclVATWidth+VATWidth+20,pnlFinalValueHeight);
                // 30 wide.
                lblOfferVatAt.Size = new Size(30,23);
                // Range rate box after the "at" label.
                txtOfferValueVAT.Location = new Point(labWidth+exclVATWidth+VATWidth+20+lblOfferVatAt.Width,pnlFinalValueHeight);
                // Half the standard width.
                txtOfferValueVAT.Size=new Size(txtStdWidth/2,23);
                // Offer currency in the same column as the other currencies.
                offerValueCurrency.Location = new Point(firstColWidth+secondColWidth,pnlFinalValueHeight);


                // Next row.
                pnlFinalValueHeight+=23;


                // Closing text on the last row.
                lblOfferText.Location = new Point(0,pnlFinalValueHeight);
                // Final row height.
                pnlFinalValueHeight+=23;

                // Placed at the cursor with the left margin.
                pnlFinalValue.Location = new Point(20,ControlHeight);
                // Full width, computed height.
                pnlFinalValue.Size = new Size(usefulWidth, pnlFinalValueHeight);
                // Panel height plus the gap.
                ControlHeight+= pnlFinalValueHeight + 10;
            }
            #endregion

            #region Num
            // The number row is laid out left to right using the controls' own widths. With
            // designer widths: years caption 72, box at x 72 (50 wide), "or" at 122, months
            // caption at 154, months box at 238.
            if(hasNum)
            {
                // Height inside the panel.
                int pnlNumHeight = 0;

                // The number title is always shown and bold when the section is on.
                SizeF szF3 = g.MeasureString(lblNumTitle.Text,lblFontBold, usefulWidth);
                // Bold font for the title.
                lblNumTitle.Font=lblFontBold;
                // Sized to the measured height.
                lblNumTitle.Size = new Size(usefulWidth, (int)szF3.Height);
                // Top of the panel.
                lblNumTitle.Location = new Point(0,0);
                // Title height plus 10 becomes the row's y.
                pnlNumHeight= pnlNumHeight+lblNumTitle.Height+10;

                // Horizontal cursor for the row.
                int numStart=0;

                // Years caption at the start of the row.
                lblNumYears.Location = new Point(numStart,pnlNumHeight);
                // Advances by the caption's width.
                numStart+=lblNumYears.Width;
                // Years box next.
                txtNumYears.Location = new Point(numStart,pnlNumHeight);
                // The box is resized before its width is added, so the new 50-pixel width drives
                // the next position.
                txtNumYears.Size=new Size(txtNumWidth,23);
                // Advances past the box.
                numStart+=txtNumYears.Width;
                // "or" label next.
                lblNumOr.Location = new Point(numStart,pnlNumHeight);
                // Advances by its width.
                numStart+=lblNumOr.Width;
                // Months caption next.
                lblNumMonths.Location = new Point(numStart,pnlNumHeight);
                // Advances by its width.
                numStart+=lblNumMonths.Width;
                // Months box at the end.
                txtNumMonths.Location = new Point(numStart,pnlNumHeight);
                // 50 wide.
                txtNumMonths.Size=new Size(txtNumWidth,23);
                // Single row height.
                pnlNumHeight+=23;

                // Placed at the cursor with the left margin.
                pnlNum.Location = new Point(20,ControlHeight);
                // Full width, computed height.
                pnlNum.Size = new Size(usefulWidth, pnlNumHeight);
                // Panel height plus the gap.
                ControlHeight+= pnlNumHeight + 10;
            }
            #endregion

            // Extra bottom padding on top of the last section's gap.
            ControlHeight+=10;

            // Runs only after ControlHeight holds the full laid-out height of every visible
            // section.
            base.BaseDraw();
        }

        #endregion
    }

}
