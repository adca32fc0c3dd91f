/*
 * Builds a WinForms form section for a framework agreement: a radio list bound to a database
 * nomenclature, participant count or maximum, duration in years or months, an optional
 * justification, an estimated price or a price range (each with a currency), and a free-text
 * frequency. The constructor runs the designer setup, adds the radio list and two currency
 * selectors, then applies SetProperties before SetFields, because SetFields loads the nomenclature
 * named by a property. SetData and GetData move values in and out under the same field keys, and
 * GetData returns only the keys configured in the fields table. ValidateData combines per-field
 * checks with cross-field rules. ControlLoad lays the parts out top to bottom and Print draws the
 * same sequence onto a page, stopping once output is clipped.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro

{
    /// <summary>
    /// Заповядан контрол "Рамково споразумение"
    /// </summary>
	public class FrameworkControl : BaseControl
	{
		#region components and variables
		// Windows controls
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.TextBox txtMaxNumber;
		private System.Windows.Forms.Label lblParticipants;
		private System.Windows.Forms.Label lblDuration;
		private System.Windows.Forms.Label lblYears;
		private System.Windows.Forms.TextBox txtYears;
		private System.Windows.Forms.Label lblMonths;
		private System.Windows.Forms.TextBox txtMonths;
		private System.Windows.Forms.Label lblJustification;
		private System.Windows.Forms.TextBox txtJustification;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.Label lblPrice;
		private System.Windows.Forms.TextBox txtPrice;
		private System.Windows.Forms.Label lblRangeLo;
		private System.Windows.Forms.TextBox txtRangeLo;
		private System.Windows.Forms.Label lblRangeHi;
		private System.Windows.Forms.TextBox txtRangeHi;
		private System.Windows.Forms.Label lblFrequency;
		private System.Windows.Forms.TextBox txtFrequency;
		private System.Windows.Forms.Label lblMaxNumber;
		/// <summary>
		/// Black one-pixel-high panels used as horizontal separators; ControlLoad sets their width
		/// and position.
		/// </summary>
		private System.Windows.Forms.Panel pnlLine1;
		private System.Windows.Forms.Panel pnlLine2;
		/// <summary>
		/// Graphics object passed into the constructor; ControlLoad uses it to measure label text,
		/// and the radio list receives it at creation.
		/// </summary>
		private Graphics g;
		/// <summary>
		/// Created in the constructor rather than in InitializeComponent, together with the two
		/// currency selectors, so they are added after the designer controls.
		/// </summary>
		private NordaTro.CustomControls.RadioButtonList rblFramework;
		private NordaTro.CustomControls.CurrencySelector priceCurrency;
		private NordaTro.CustomControls.CurrencySelector priceRangeCurrency;

        // Others
        /// <summary>
        /// От типа на рамковото споразумение зависи дали ще има под контрол "поле за обосновка"
        /// </summary>
        private bool hasJustification = false;
        /// <summary>
        /// Номенклатура налична в базата данни - възможностите за избор на рамково споразумение
        /// </summary>
		private string frameworkNom = "";
        /// <summary>
        /// Номенклатурата, съответстваща на frameworkNom
        /// </summary>
		private DataTable frameworkTable = new DataTable();
        /// <summary>
        /// Info за полетата, определени за този контрол
        /// </summary>
		private Hashtable htFields = new Hashtable();
        /// <summary>
        /// Макс. срок на валидност на рамково споразумение - зависи от вида на процедурата
        /// </summary>
        private int frameworkYears = 4;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// Конструктор на контрола
		/// </summary>
		/// <param name="g">Подаваният Graphics</param>
		/// <param name="htProperties">Колекция с нестандартните параметри</param>
		/// <param name="htFields">Колекция с полетата на контрола</param>
		public FrameworkControl(Graphics g, System.Collections.Hashtable htProperties, Hashtable htFields)
		{
			// Must run first: SetProperties and SetFields write to the designer labels and text
			// boxes, which do not exist until this call creates them.
			InitializeComponent();
			
			// Graphics
			this.g = g;
			
			// Radio buttons controls
			this.rblFramework = new CustomControls.RadioButtonList(g, 700, 3, this.Font, Align.Left);
			this.rblFramework.HasClear = true;
			this.Controls.Add(this.rblFramework);
			// Child index 0 brings the radio list to the front of the z-order, above the designer
			// controls added earlier.
			this.Controls.SetChildIndex(this.rblFramework, 0);
			
			// Price currency control
			priceCurrency = new CustomControls.CurrencySelector();
			// The currency selectors are taken out of the tab order, so Tab moves only through the
			// designer text boxes.
			priceCurrency.TabStop = false;
			this.Controls.Add(priceCurrency);
			this.Controls.SetChildIndex(priceCurrency, 0);

			// Price currency control
			priceRangeCurrency = new CustomControls.CurrencySelector();
			priceRangeCurrency.TabStop = false;
			this.Controls.Add(priceRangeCurrency);
			this.Controls.SetChildIndex(priceRangeCurrency, 0);

			// Set control properties and data fields
			SetProperties(htProperties);
			// SetFields calls comData.GetNom(frameworkNom), and frameworkNom is filled from the
			// "FrameworkNom" property in SetProperties. Reversing these two calls would bind the
			// radio list using the empty default name.
			SetFields(htFields);
		}       

		/// <summary>
		/// Задаване необходимите стойности на нестандартни
		///	параметри от външната програма
		/// </summary>
		/// <param name="htProperties">Колекция за съответните стойности</param>
		private void SetProperties(Hashtable htProperties)
		{
			// Title
			if(htProperties.ContainsKey("Title"))
			{
				// Each property is optional; when a key is missing, the label keeps its designer
				// text.
				lblTitle.Text = htProperties["Title"].ToString();
			}

			// Framework Nomenclature
			if(htProperties.ContainsKey("FrameworkNom"))
			{
				// Holds the nomenclature name until SetFields loads the matching table.
				frameworkNom = htProperties["FrameworkNom"].ToString();
			}
            
			// Price label text
			if(htProperties.ContainsKey("ExpensesText"))
			{
				lblPrice.Text = htProperties["ExpensesText"].ToString();
			}
			if(htProperties.ContainsKey("ValueText"))
			{
				// lblValue has no designer text, so the value heading stays blank unless this
				// property is supplied.
				lblValue.Text = htProperties["ValueText"].ToString();
			}

			// Frequency label text
			if(htProperties.ContainsKey("FrequencyText"))
			{
				// lblFrequency also has no designer text; this property is its only source.
				lblFrequency.Text = htProperties["FrequencyText"].ToString();
			}

            // If ES Specific (в този случай има някои разлики в текста)
            if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
            {
                // ES_Specific is checked before MIL_Specific, so if both are "1" only this branch
                // runs and the year limit stays at 4.
                lblMaxNumber.Text = "или (в приложимите случаи) максимален брой";
                lblDuration.Text = "Срок на действие на рамковото споразумение:";
                lblYears.Text = "Продължителност в години: ";
                lblMonths.Text = "или в месеци: ";
                lblPrice.Text = "Прогнозна стойност, без да се включва ДДС: ";
                lblRangeLo.Text = "или обхват: между";
                lblRangeHi.Text = "и";
                lblJustification.Text = "Обосноваване на рамково споразумение, чийто срок на действие надвишава четири години:";
            }
            // If MIL Specific (в този случай има някои разлики в текста)
            else if (htProperties.ContainsKey("MIL_Specific") && htProperties["MIL_Specific"].ToString() == "1")
            {
                lblMaxNumber.Text = "или (в приложимите случаи) максимален брой";
                lblDuration.Text = "Срок на действие на рамковото споразумение:";
                lblYears.Text = "Продължителност в години: ";
                lblMonths.Text = "или в месеци: ";
                lblPrice.Text = "Прогнозна стойност, без да се включва ДДС: ";
                lblRangeLo.Text = "или обхват: между";
                lblRangeHi.Text = "и";
                // Only this branch raises the duration limit. ValidateData then needs a
                // justification above 7 years or 84 months instead of 4 years or 48 months.
                lblJustification.Text = "Обосноваване на рамково споразумение, чийто срок на действие надвишава максимума от седем години:";
                frameworkYears = 7;
            }
            // If the normal Specific
            else
            {
                // This branch leaves lblJustification with its designer text and frameworkYears at
                // 4.
                lblMaxNumber.Text = "или (когато е приложимо) максимален брой";
                lblDuration.Text = "Срок на рамковото споразумение:";
                lblYears.Text = "Срок в години: ";
                lblMonths.Text = "или в месеци: ";
                lblPrice.Text = "Прогнозна стойност без ДДС (в цифри): ";
                lblRangeLo.Text = "или от: ";
                lblRangeHi.Text = "до";
            }
		}

		/// <summary>
		/// Задаване необходимите стойности на параметрите
		/// </summary>
		/// <param name="htFlds">Колекция за съответните стойности</param>
		private void SetFields(Hashtable htFlds)
		{
			// Keeps the caller's table; GetData checks it later to decide which keys to return.
			htFields = htFlds;

			// Framework Nomenclature (necessary to be set early)
			FieldData fldSetting;
			if(htFields.ContainsKey("Framework"))
			{
				fldSetting = (FieldData)htFields["Framework"];
				// The table is kept in frameworkTable because Print rebuilds the option list from
				// its Key, Value and ID columns.
				frameworkTable = comData.GetNom(frameworkNom);
				rblFramework.Bind(frameworkTable);
				// Each configured field gets an ErrorProviderControl stored in errProviders under
				// the field's key. ValidateData looks these keys up directly when a cross-field
				// rule fires, so a rule can attach its message only if the matching field was
				// configured here.
				ErrorProviderControl errProv = new ErrorProviderControl(this, rblFramework);
				errProv.Required = !fldSetting.Optional;
				errProv.FieldName = fldSetting.Name;
				errProviders.Add("Framework", errProv);
			}

            // Number (Брой)
			if(htFields.ContainsKey("Number"))
			{
				fldSetting = (FieldData)htFields["Number"];
				// DefValue pre-fills the box; SetData may overwrite it later.
				txtNumber.Text = fldSetting.DefValue;
				ErrorProviderControl errProv = new ErrorProviderControl(this, txtNumber);
				// Integer marks the box for whole-number checking by the provider's own Validate;
				// the same flag is set for MaxNumber, Years and Months.
				errProv.Integer = true;
				errProv.Required = !fldSetting.Optional;
				errProv.FieldName = fldSetting.Name;
				errProviders.Add("Number", errProv);
			}

            // MaxNumber (или максимален брой)
			if(htFields.ContainsKey("MaxNumber"))
			{
				fldSetting = (FieldData)htFields["MaxNumber"];
				txtMaxNumber.Text = fldSetting.DefValue;
				ErrorProviderControl errProv = new ErrorProviderControl(this, txtMaxNumber);
				errProv.Integer = true;
				errProv.Required = !fldSetting.Optional;
				errProv.FieldName = fldSetting.Name;
				errProviders.Add("MaxNumber", errProv);
			}

            // Years (Продължителност в години)
			if(htFields.ContainsKey("Years"))
			{
				fldSetting = (FieldData)htFields["Years"];
				txtYears.Text = fldSetting.DefValue;
				ErrorProviderControl errProv = new ErrorProviderControl(this, txtYears);
				errProv.Integer = true;
				errProv.Required = !fldSetting.Optional;
				errProv.FieldName = fldSetting.Name;
				errProviders.Add("Years", errProv);
			}

            // Months (или в месеци)
			if(htFields.ContainsKey("Months"))
			{
				fldSetting = (FieldData)htFields["Months"];
				txtMonths.Text = fldSetting.DefValue;
				ErrorProviderControl errProv = new ErrorProviderControl(this, txtMonths);
				errProv.Integer = true;
				errProv.Required = !fldSetting.Optional;
				errProv.FieldName = fldSetting.Name;
				errProviders.Add("Months", errProv);
			}

            // Justification (Обосноваване на рамково споразумение, чийто срок на действие надвишава 4 години)
            if (htFields.ContainsKey("Justification"))
            {
                fldSetting = (FieldData)htFields["Justification"];
                txtJustification.Text = fldSetting.DefValue;
                ErrorProviderControl errProv = new ErrorProviderControl(this, txtJustification);
                errProv.Required = !fldSetting.Optional;
                errProv.FieldName = fldSetting.Name;
                errProviders.Add("Justification", errProv);

                // Set only when a Justification field is configured. It controls the over-limit
                // duration rule in ValidateData, whether ControlLoad shows or hides the
                // justification box, and whether Print outputs it.
                hasJustification = true;
            }

            // Price
			if(htFields.ContainsKey("Price"))
			{
				fldSetting = (FieldData)htFields["Price"];
				txtPrice.Text = fldSetting.DefValue;
				ErrorProviderControl errProv = new ErrorProviderControl(this, txtPrice);
				// Price and both range bounds use Decimal checking rather than Integer, so
				// fractional amounts pass.
				errProv.Decimal = true;
				errProv.Required = !fldSetting.Optional;
				errProv.FieldName = fldSetting.Name;
				errProviders.Add("Price", errProv);
			}
			
            // PriceCurr
			if(htFields.ContainsKey("PriceCurr"))
			{
				fldSetting = (FieldData)htFields["PriceCurr"];
				// The currency selectors get no DefValue; they start with whatever value the
				// selector holds by default.
				ErrorProviderControl errProv = new ErrorProviderControl(this, priceCurrency);
				errProv.Required = !fldSetting.Optional;
				errProv.FieldName = fldSetting.Name;
				errProviders.Add("PriceCurr", errProv);
			}

            // PriceRangeLo
			if(htFields.ContainsKey("PriceRangeLo"))
			{
				fldSetting = (FieldData)htFields["PriceRangeLo"];
				txtRangeLo.Text = fldSetting.DefValue;
				ErrorProviderControl errProv = new ErrorProviderControl(this, txtRangeLo);
				errProv.Decimal = true;
				errProv.Required = !fldSetting.Optional;
				errProv.FieldName = fldSetting.Name;
				errProviders.Add("PriceRangeLo", errProv);
			}

            // PriceRangeHi
			if(htFields.ContainsKey("PriceRangeHi"))
			{
				fldSetting = (FieldData)htFields["PriceRangeHi"];
				txtRangeHi.Text = fldSetting.DefValue;
				ErrorProviderControl errProv = new ErrorProviderControl(this, txtRangeHi);
				errProv.Decimal = true;
				errProv.Required = !fldSetting.Optional;
				errProv.FieldName = fldSetting.Name;
				errProviders.Add("PriceRangeHi", errProv);
			}

            // PriceRangeCurr
			if(htFields.ContainsKey("PriceRangeCurr"))
			{
				fldSetting = (FieldData)htFields["PriceRangeCurr"];
				ErrorProviderControl errProv = new ErrorProviderControl(this, priceRangeCurrency);
				errProv.Required = !fldSetting.Optional;
				errProv.FieldName = fldSetting.Name;
				errProviders.Add("PriceRangeCurr", errProv);
			}

            // Frequency
			if(htFields.ContainsKey("Frequency"))
			{
				fldSetting = (FieldData)htFields["Frequency"];
				// Frequency gets neither the Integer nor the Decimal flag, so only the Required
				// rule applies to it.
				txtFrequency.Text = fldSetting.DefValue;
				ErrorProviderControl errProv = new ErrorProviderControl(this, txtFrequency);
				errProv.Required = !fldSetting.Optional;
				errProv.FieldName = fldSetting.Name;
				errProviders.Add("Frequency", errProv);
			}
		}
	
		/// <summary>
		/// Проверка за грешки
		/// </summary>
		public override bool ValidateData()
		{
			// Starts true and is only ever set to false. Every check below runs even after a
			// failure, so all messages are collected in one pass.
			bool result = true;

			// Проверки стандартни от ErrorProviderControl
			foreach(ErrorProviderControl errProv in errProviders.Values)
			{
				// Each provider runs its own Required, Integer or Decimal check first; the custom
				// errors below are added to the same providers.
				if(!errProv.Validate())
				{
					result = false;
				}
			}

#region Проверки на полетата самите

			// Strong type of Framework
			if(rblFramework.SelectedIndex == 1 &&
				(txtNumber.Text.Trim().Length > 0 ||
				txtMaxNumber.Text.Trim().Length > 0))
			{
				((ErrorProviderControl)errProviders["Framework"]).AddCustomError(ResMan.GetString("errCtrlFrameOption"));
				// When the option at index 1 is selected, both participant boxes must be empty;
				// the error is attached to the radio list.
				result = false;
			}
			// MAX > NUMBER ?
			if(txtNumber.Text.Trim().Length > 0 &&
				txtMaxNumber.Text.Trim().Length > 0 &&
				Validation.IsInteger(txtNumber.Text) &&
				Validation.IsInteger(txtMaxNumber.Text) &&
				int.Parse(txtNumber.Text) >= int.Parse(txtMaxNumber.Text))
			{
				((ErrorProviderControl)errProviders["MaxNumber"]).AddCustomError(ResMan.GetString("errCtrlFrameMaxNumber"));
				// The maximum must be strictly greater than the count. For example, Number 5 with
				// MaxNumber 5 fails because 5 >= 5, while 5 with 6 passes. The IsInteger guards
				// keep int.Parse from seeing non-numeric text.
				result = false;
			}

			// Number and MaxNumber when Closed
			if(rblFramework.SelectedIndex == 0)
			{
				// At least one must be specified
				if(txtNumber.Text.Trim().Length == 0 &&
					txtMaxNumber.Text.Trim().Length == 0)
				{
                    ((ErrorProviderControl)errProviders["MaxNumber"]).AddCustomError(string.Format(ResMan.GetString("errCtrlFrameNumberOption"), ""));
					// With index 0 selected, at least one of the two counts is needed. The error
					// goes on MaxNumber, and the format placeholder is filled with an empty
					// string.
					result = false;
				}
				// Number >= 3
				if(txtNumber.Text.Trim().Length > 0 &&
					Validation.IsInteger(txtNumber.Text) && 
					int.Parse(txtNumber.Text) < 3)
				{
					((ErrorProviderControl)errProviders["Number"]).AddCustomError(ResMan.GetString("errCtrlFrameNumber3"));
					// Values below 3 fail: 2 is rejected and 3 is accepted. Empty or non-integer
					// text is skipped here and left to the provider's own checks.
					result = false;
				}
				// MaxNumber >= 3
				if(txtMaxNumber.Text.Trim().Length > 0 &&
					Validation.IsInteger(txtMaxNumber.Text) && 
					int.Parse(txtMaxNumber.Text) < 3)
				{
					((ErrorProviderControl)errProviders["MaxNumber"]).AddCustomError(ResMan.GetString("errCtrlFrameMaxNumber3"));
					// The same lower bound of 3 applies to the maximum, with its own message key.
					result = false;
				}
			}

			// Years and/or Months are required
			if((rblFramework.SelectedIndex == 0 ||
				rblFramework.SelectedIndex == 1) &&
				(txtYears.Text.Trim().Length == 0 &&
				txtMonths.Text.Trim().Length == 0))
			{
				((ErrorProviderControl)errProviders["Months"]).AddCustomError(ResMan.GetString("errCtrlFrameYearsMonths"));
				// A duration is required only when index 0 or 1 is selected; for any other index,
				// such as no selection, both boxes may stay empty.
				result = false;
			}
			// Years
			if(hasJustification)
			{
				// A justification is demanded when either entry exceeds the limit. With
				// frameworkYears 4: Years "5" gives 5 > 4 and needs one; Months "48" gives 48 >
				// 48, which is false, so none is needed; Months "49" needs one. With the MIL limit
				// of 7, the month threshold becomes 84.
				if(((txtYears.Text.Trim().Length > 0 &&
					Validation.IsInteger(txtYears.Text) &&
					int.Parse(txtYears.Text) > frameworkYears) ||
					(txtMonths.Text.Trim().Length > 0 &&
					Validation.IsInteger(txtMonths.Text) &&
					int.Parse(txtMonths.Text) > (frameworkYears * 12))) &&
					txtJustification.Text.Trim().Length == 0)
				{
					((ErrorProviderControl)errProviders["Justification"]).AddCustomError(string.Format(ResMan.GetString("errCtrlFrameYears"), frameworkYears));
					// frameworkYears is formatted into the message, so the text names whichever
					// limit (4 or 7) is active.
					result = false;
				}
			}
			// There can not be both Years and Months
			if(txtYears.Text.Trim().Length > 0 &&
				txtMonths.Text.Trim().Length > 0)
			{
				((ErrorProviderControl)errProviders["Months"]).AddCustomError(ResMan.GetString("errCtrlFrameYearsMonths"));
				// Years and months are mutually exclusive. This reuses the same message key as the
				// missing-duration rule and also attaches it to Months.
				result = false;
			}

			// Price or Range must be specified
			if(txtPrice.Text.Trim().Length > 0)
			{
				// When a single price is given, neither range bound may be filled, and the price
				// must have a currency.
				if(txtRangeLo.Text.Trim().Length > 0)
				{
					((ErrorProviderControl)errProviders["PriceRangeLo"]).AddCustomError(ResMan.GetString("errCtrlSAPJustOne"));
					result = false;
				}
				if(txtRangeHi.Text.Trim().Length > 0)
				{
					((ErrorProviderControl)errProviders["PriceRangeHi"]).AddCustomError(ResMan.GetString("errCtrlSAPJustOne"));
					result = false;
				}
				// An empty Value on the selector is treated as "no currency chosen".
				if(priceCurrency.Value.Equals(""))
				{
					((ErrorProviderControl)errProviders["PriceCurr"]).AddCustomError(ResMan.GetString("errCtrlPriceNoCurr"));
					result = false;
				}
			}
			else
			{
				// This branch runs only when there is no price and at least one range bound is
				// filled.
				if(txtRangeLo.Text.Trim().Length > 0 ||
					txtRangeHi.Text.Trim().Length > 0)
				{
					// Check the Range
					if(txtRangeLo.Text.Length == 0 &&
						txtRangeHi.Text.Length > 0)
					{
						((ErrorProviderControl)errProviders["PriceRangeLo"]).AddCustomError(ResMan.GetString("errCtrlSAPNoRange"));
						// Each half-filled range reports on its empty side: only Hi filled flags
						// Lo, and only Lo filled flags Hi.
						result = false;
					}
					else if(txtRangeLo.Text.Trim().Length > 0 &&
						txtRangeHi.Text.Trim().Length == 0)
					{
						((ErrorProviderControl)errProviders["PriceRangeHi"]).AddCustomError(ResMan.GetString("errCtrlSAPNoRange"));
						result = false;
					}
					else if(
						Validation.IsDecimal(txtRangeLo.Text) && 
						Validation.IsDecimal(txtRangeHi.Text) && 
						decimal.Parse(txtRangeLo.Text) >= decimal.Parse(txtRangeHi.Text))
					{
						((ErrorProviderControl)errProviders["PriceRangeHi"]).AddCustomError(ResMan.GetString("errCtrlSAPRange"));
						// Both bounds must parse, and Lo must be strictly lower. For example, 100
						// to 100 fails, while 100 to 200 passes.
						result = false;
					}
					// Check Currency
					if(priceRangeCurrency.Value.Equals(""))
					{
						((ErrorProviderControl)errProviders["PriceRangeCurr"]).AddCustomError(ResMan.GetString("errCtrlPriceNoCurr"));
						// A range, whether complete or not, still needs its own currency, which is
						// checked separately from the price currency.
						result = false;
					}
				}
			}
			// Missing one of fields
			if(txtPrice.Text.Trim().Length == 0 &&
				!priceCurrency.Value.Equals(""))
			{
				((ErrorProviderControl)errProviders["PriceCurr"]).AddCustomError(ResMan.GetString("errCtrlPriceNoPrice"));
				// A currency without a price is also an error, so price and currency must be
				// filled together or left empty together.
				result = false;
			}
			if(txtRangeLo.Text.Trim().Length == 0 &&
				txtRangeHi.Text.Trim().Length == 0 &&
				!priceRangeCurrency.Value.Equals(""))
			{
				((ErrorProviderControl)errProviders["PriceRangeCurr"]).AddCustomError(ResMan.GetString("errCtrlPriceNoPrice"));
				// Same pairing for the range: a currency chosen while both bounds are empty is
				// rejected.
				result = false;
			}
#endregion
			
			// Message and returned status
			foreach(ErrorProviderControl errProv in errProviders.Values)
			{
				// Runs after all custom errors are added, so each provider shows its standard and
				// cross-field messages together.
				errProv.SetErrors();
			}
			return result;
		}

		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components stays null because InitializeComponent never assigns it, so this
				// guard skips the call.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblNumber = new System.Windows.Forms.Label();
            this.txtNumber = new System.Windows.Forms.TextBox();
            this.lblMaxNumber = new System.Windows.Forms.Label();
            this.txtMaxNumber = new System.Windows.Forms.TextBox();
            this.lblParticipants = new System.Windows.Forms.Label();
            this.lblDuration = new System.Windows.Forms.Label();
            this.lblYears = new System.Windows.Forms.Label();
            this.txtYears = new System.Windows.Forms.TextBox();
            this.lblMonths = new System.Windows.Forms.Label();
            this.txtMonths = new System.Windows.Forms.TextBox();
            this.lblJustification = new System.Windows.Forms.Label();
            this.txtJustification = new System.Windows.Forms.TextBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblPrice = new System.Windows.Forms.Label();
            this.txtPrice = new System.Windows.Forms.TextBox();
            this.lblRangeLo = new System.Windows.Forms.Label();
            this.txtRangeLo = new System.Windows.Forms.TextBox();
            this.lblRangeHi = new System.Windows.Forms.Label();
            this.txtRangeHi = new System.Windows.Forms.TextBox();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.txtFrequency = new System.Windows.Forms.TextBox();
            this.pnlLine1 = new System.Windows.Forms.Panel();
            this.pnlLine2 = new System.Windows.Forms.Panel();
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
            this.lblTitle.Size = new System.Drawing.Size(368, 16);
            this.lblTitle.TabIndex = 21;
            // 
            // lblNumber
            // 
            this.lblNumber.Location = new System.Drawing.Point(8, 24);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(40, 16);
            this.lblNumber.TabIndex = 20;
            this.lblNumber.Text = "Брой:";
            // 
            // txtNumber
            // 
            this.txtNumber.Location = new System.Drawing.Point(48, 24);
            this.txtNumber.MaxLength = 3;
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Size = new System.Drawing.Size(42, 20);
            this.txtNumber.TabIndex = 0;
            this.txtNumber.Text = "";
            // 
            // lblMaxNumber
            // 
            this.lblMaxNumber.Location = new System.Drawing.Point(104, 24);
            this.lblMaxNumber.Name = "lblMaxNumber";
            this.lblMaxNumber.Size = new System.Drawing.Size(235, 16);
            this.lblMaxNumber.TabIndex = 19;
            this.lblMaxNumber.Text = "или, в приложимите случаи, максимален брой";
            // 
            // txtMaxNumber
            // 
            this.txtMaxNumber.Location = new System.Drawing.Point(336, 24);
            this.txtMaxNumber.MaxLength = 3;
            this.txtMaxNumber.Name = "txtMaxNumber";
            this.txtMaxNumber.Size = new System.Drawing.Size(48, 20);
            this.txtMaxNumber.TabIndex = 1;
            this.txtMaxNumber.Text = "";
            // 
            // lblParticipants
            // 
            this.lblParticipants.Location = new System.Drawing.Point(8, 48);
            this.lblParticipants.Name = "lblParticipants";
            this.lblParticipants.Size = new System.Drawing.Size(376, 16);
            this.lblParticipants.TabIndex = 18;
            this.lblParticipants.Text = "на участниците в предвиденото рамково споразумение";
            // 
            // lblDuration
            // 
            this.lblDuration.Location = new System.Drawing.Point(8, 72);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(192, 16);
            this.lblDuration.TabIndex = 17;
            this.lblDuration.Text = "Срок на действие на рамковото споразумение:";
            // 
            // lblYears
            // 
            this.lblYears.Location = new System.Drawing.Point(8, 88);
            this.lblYears.Name = "lblYears";
            this.lblYears.Size = new System.Drawing.Size(88, 16);
            this.lblYears.TabIndex = 16;
            this.lblYears.Text = "Срок на действие в години: ";
            // 
            // txtYears
            // 
            this.txtYears.Location = new System.Drawing.Point(92, 88);
            this.txtYears.MaxLength = 2;
            this.txtYears.Name = "txtYears";
            this.txtYears.Size = new System.Drawing.Size(32, 20);
            this.txtYears.TabIndex = 2;
            this.txtYears.Text = "";
            // 
            // lblMonths
            // 
            this.lblMonths.Location = new System.Drawing.Point(128, 88);
            this.lblMonths.Name = "lblMonths";
            this.lblMonths.Size = new System.Drawing.Size(80, 16);
            this.lblMonths.TabIndex = 15;
            this.lblMonths.Text = "или в месеци";
            // 
            // txtMonths
            // 
            this.txtMonths.Location = new System.Drawing.Point(208, 88);
            this.txtMonths.MaxLength = 3;
            this.txtMonths.Name = "txtMonths";
            this.txtMonths.Size = new System.Drawing.Size(32, 20);
            this.txtMonths.TabIndex = 3;
            this.txtMonths.Text = "";
            // 
            // lblJustification
            // 
            this.lblJustification.Location = new System.Drawing.Point(8, 192);
            this.lblJustification.Name = "lblJustification";
            this.lblJustification.Size = new System.Drawing.Size(400, 16);
            this.lblJustification.TabIndex = 14;
            this.lblJustification.Text = "Обосноваване на рамково споразумение, чийто срок  надвишава четири години:";
            // 
            // txtJustification
            // 
            this.txtJustification.Location = new System.Drawing.Point(8, 208);
            this.txtJustification.MaxLength = 4000;
            this.txtJustification.Multiline = true;
            this.txtJustification.Name = "txtJustification";
            this.txtJustification.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtJustification.Size = new System.Drawing.Size(400, 40);
            this.txtJustification.TabIndex = 4;
            this.txtJustification.Text = "";
            // 
            // lblValue
            // 
            this.lblValue.Location = new System.Drawing.Point(8, 120);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(400, 32);
            this.lblValue.TabIndex = 13;
            // 
            // lblPrice
            // 
            this.lblPrice.Location = new System.Drawing.Point(8, 136);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new System.Drawing.Size(224, 16);
            this.lblPrice.TabIndex = 12;
            this.lblPrice.Text = "Прогнозни разноски, без да се включва ДДС: ";
            // 
            // txtPrice
            // 
            this.txtPrice.Location = new System.Drawing.Point(224, 136);
            this.txtPrice.MaxLength = 15;
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(48, 20);
            this.txtPrice.TabIndex = 5;
            this.txtPrice.Text = "";
            // 
            // lblRangeLo
            // 
            this.lblRangeLo.Location = new System.Drawing.Point(8, 160);
            this.lblRangeLo.Name = "lblRangeLo";
            this.lblRangeLo.Size = new System.Drawing.Size(48, 16);
            this.lblRangeLo.TabIndex = 11;
            this.lblRangeLo.Text = "или обхват: между";
            // 
            // txtRangeLo
            // 
            this.txtRangeLo.Location = new System.Drawing.Point(48, 160);
            this.txtRangeLo.MaxLength = 15;
            this.txtRangeLo.Name = "txtRangeLo";
            this.txtRangeLo.Size = new System.Drawing.Size(48, 20);
            this.txtRangeLo.TabIndex = 6;
            this.txtRangeLo.Text = "";
            // 
            // lblRangeHi
            // 
            this.lblRangeHi.Location = new System.Drawing.Point(104, 160);
            this.lblRangeHi.Name = "lblRangeHi";
            this.lblRangeHi.Size = new System.Drawing.Size(24, 16);
            this.lblRangeHi.TabIndex = 10;
            this.lblRangeHi.Text = "и";
            // 
            // txtRangeHi
            // 
            this.txtRangeHi.Location = new System.Drawing.Point(128, 160);
            this.txtRangeHi.MaxLength = 15;
            this.txtRangeHi.Name = "txtRangeHi";
            this.txtRangeHi.Size = new System.Drawing.Size(48, 20);
            this.txtRangeHi.TabIndex = 7;
            this.txtRangeHi.Text = "";
            // 
            // lblFrequency
            // 
            this.lblFrequency.Location = new System.Drawing.Point(8, 192);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Size = new System.Drawing.Size(400, 16);
            this.lblFrequency.TabIndex = 9;
            // 
            // txtFrequency
            // 
            this.txtFrequency.Location = new System.Drawing.Point(8, 208);
            this.txtFrequency.MaxLength = 4000;
            this.txtFrequency.Multiline = true;
            this.txtFrequency.Name = "txtFrequency";
            this.txtFrequency.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtFrequency.Size = new System.Drawing.Size(400, 40);
            this.txtFrequency.TabIndex = 8;
            this.txtFrequency.Text = "";
            // 
            // pnlLine1
            // 
            this.pnlLine1.BackColor = System.Drawing.Color.Black;
            this.pnlLine1.Location = new System.Drawing.Point(24, 232);
            this.pnlLine1.Name = "pnlLine1";
            this.pnlLine1.Size = new System.Drawing.Size(800, 1);
            this.pnlLine1.TabIndex = 22;
            // 
            // pnlLine2
            // 
            this.pnlLine2.BackColor = System.Drawing.Color.Black;
            this.pnlLine2.Location = new System.Drawing.Point(24, 232);
            this.pnlLine2.Name = "pnlLine2";
            this.pnlLine2.Size = new System.Drawing.Size(800, 1);
            this.pnlLine2.TabIndex = 23;
            // 
            // FrameworkControl
            // 
            this.Controls.Add(this.txtFrequency);
            this.Controls.Add(this.lblFrequency);
            this.Controls.Add(this.txtRangeHi);
            this.Controls.Add(this.lblRangeHi);
            this.Controls.Add(this.txtRangeLo);
            this.Controls.Add(this.lblRangeLo);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.lblPrice);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.txtJustification);
            this.Controls.Add(this.lblJustification);
            this.Controls.Add(this.txtMonths);
            this.Controls.Add(this.lblMonths);
            this.Controls.Add(this.txtYears);
            this.Controls.Add(this.lblYears);
            this.Controls.Add(this.lblDuration);
            this.Controls.Add(this.lblParticipants);
            this.Controls.Add(this.txtMaxNumber);
            this.Controls.Add(this.lblMaxNumber);
            this.Controls.Add(this.txtNumber);
            this.Controls.Add(this.lblNumber);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlLine1);
            this.Controls.Add(this.pnlLine2);
            this.Name = "FrameworkControl";
            this.Size = new System.Drawing.Size(672, 256);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.pnlLine2, 0);
            this.Controls.SetChildIndex(this.pnlLine1, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblNumber, 0);
            this.Controls.SetChildIndex(this.txtNumber, 0);
            this.Controls.SetChildIndex(this.lblMaxNumber, 0);
            this.Controls.SetChildIndex(this.txtMaxNumber, 0);
            this.Controls.SetChildIndex(this.lblParticipants, 0);
            this.Controls.SetChildIndex(this.lblDuration, 0);
            this.Controls.SetChildIndex(this.lblYears, 0);
            this.Controls.SetChildIndex(this.txtYears, 0);
            this.Controls.SetChildIndex(this.lblMonths, 0);
            this.Controls.SetChildIndex(this.txtMonths, 0);
            this.Controls.SetChildIndex(this.lblJustification, 0);
            this.Controls.SetChildIndex(this.txtJustification, 0);
            this.Controls.SetChildIndex(this.lblValue, 0);
            this.Controls.SetChildIndex(this.lblPrice, 0);
            this.Controls.SetChildIndex(this.txtPrice, 0);
            this.Controls.SetChildIndex(this.lblRangeLo, 0);
            this.Controls.SetChildIndex(this.txtRangeLo, 0);
            this.Controls.SetChildIndex(this.lblRangeHi, 0);
            this.Controls.SetChildIndex(this.txtRangeHi, 0);
            this.Controls.SetChildIndex(this.lblFrequency, 0);
            this.Controls.SetChildIndex(this.txtFrequency, 0);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Задаване на данните на контрола от подадената колекция
		/// </summary>
		/// <param name="htData"></param>
		public override void SetData(Hashtable htData)
		{
			// Only keys present in htData are written; fields without a key keep their current
			// text or default.
			if(htData.ContainsKey("Framework"))
			{
				// The radio list is set by its key string, the same form GetData returns.
				rblFramework.Value = htData["Framework"].ToString();
			}
			if(htData.ContainsKey("Number"))
			{
				txtNumber.Text = htData["Number"].ToString();
			}
			if(htData.ContainsKey("MaxNumber"))
			{
				txtMaxNumber.Text = htData["MaxNumber"].ToString();
			}
			if(htData.ContainsKey("Years"))
			{
				txtYears.Text = htData["Years"].ToString();
			}
			if(htData.ContainsKey("Months"))
			{
				txtMonths.Text = htData["Months"].ToString();
			}
			if(htData.ContainsKey("Justification"))
			{
				txtJustification.Text = htData["Justification"].ToString();
			}
			if(htData.ContainsKey("Price"))
			{
				txtPrice.Text = htData["Price"].ToString();
			}
			if(htData.ContainsKey("PriceCurr"))
			{
				priceCurrency.Value = htData["PriceCurr"].ToString();
			}
			if(htData.ContainsKey("PriceRangeLo"))
			{
				txtRangeLo.Text = htData["PriceRangeLo"].ToString();
			}
			if(htData.ContainsKey("PriceRangeHi"))
			{
				txtRangeHi.Text = htData["PriceRangeHi"].ToString();
			}
			if(htData.ContainsKey("PriceRangeCurr"))
			{
				priceRangeCurrency.Value = htData["PriceRangeCurr"].ToString();
			}
			if(htData.ContainsKey("Frequency"))
			{
				txtFrequency.Text = htData["Frequency"].ToString();
			}
		}

		/// <summary>
		/// тази метода ни дава  възможност да ни се върнат вързаните данни 
		/// </summary>
		/// <returns></returns>
		public override Hashtable GetData()
		{
			// A key appears in the result only if that field was configured in SetFields. The
			// returned values are the raw, untrimmed text of the boxes.
			Hashtable htResult = new Hashtable();

			// Framework type
			if(htFields.ContainsKey("Framework"))
			{
				// A null selection is returned as an empty string, so the key is always present
				// once the field is configured.
				string Framework = (rblFramework.Value != null) ? rblFramework.Value : "";
				htResult.Add("Framework", Framework);
			}
			// Number
			if(htFields.ContainsKey("Number"))
			{
				htResult.Add("Number", txtNumber.Text);
			}
			// MaxNumber
			if(htFields.ContainsKey("MaxNumber"))
			{
				htResult.Add("MaxNumber", txtMaxNumber.Text);
			}
			// Years
			if(htFields.ContainsKey("Years"))
			{
				htResult.Add("Years", txtYears.Text);
			}
			// Months
			if(htFields.ContainsKey("Months"))
			{
				htResult.Add("Months", txtMonths.Text);
			}
			// Justification
			if(htFields.ContainsKey("Justification"))
			{
				htResult.Add("Justification", txtJustification.Text);
			}
			// Price
			if(htFields.ContainsKey("Price"))
			{
				htResult.Add("Price", txtPrice.Text);
			}
			// PriceCurr
			if(htFields.ContainsKey("PriceCurr"))
			{
				// Currencies are returned as the selector's Value, the same string SetData
				// accepts.
				htResult.Add("PriceCurr", priceCurrency.Value);
			}
			// PriceRangeLo
			if(htFields.ContainsKey("PriceRangeLo"))
			{
				htResult.Add("PriceRangeLo", txtRangeLo.Text);
			}
			// PriceRangeHi
			if(htFields.ContainsKey("PriceRangeHi"))
			{
				htResult.Add("PriceRangeHi", txtRangeHi.Text);
			}
			// PriceRangeCurr
			if(htFields.ContainsKey("PriceRangeCurr"))
			{
				htResult.Add("PriceRangeCurr", priceRangeCurrency.Value);
			}
			// Frequency
			if(htFields.ContainsKey("Frequency"))
			{
				htResult.Add("Frequency", txtFrequency.Text);
			}

			// Return collection
			return htResult;
		}

		/// <summary>
		/// Извеждане на контрола за печат
		/// </summary>
		/// <param name="g">Graphic</param>
		/// <param name="P">Контрола да бъде изведен на тази позиция</param>
		/// <param name="Width">Контрола да бъде изведен с тази ширина</param>
		/// <param name="Height">Контрола да бъде изведен с тази височина</param>
		/// <param name="TopOffset">TopOffset за горе/долу рамка на контролите</param>
		public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
		{
			// locHeight is the space left on the page; each printed part subtracts its height.
			// PrintHeight adds up what was used, measured from P.Y.
			int locHeight = Height;
			// Leaves an Offset margin on both the left and right sides.
			int locWidth = Width - 2 * Offset;
			// Reset here because every block below runs only while IsClipped is false. The first
			// part that overflows therefore stops all later parts.
			IsClipped = false;
			PrintHeight = 0;
			int partHeight;

            partHeight = Printing.PrintString(g, lblTitle.Text, 
				new Rectangle(P.X + Offset, P.Y + Offset, locWidth, locHeight), 
				LabelFontBold, ref IsClipped);
            PrintHeight += partHeight;
            locHeight -= partHeight;

            // Framework type
            if (!IsClipped)
            {
                ArrayList frameworkList = new ArrayList();
                ArrayList indexList = new ArrayList();
                ArrayList txtList = new ArrayList();
                // One pass over the nomenclature builds three lists: all display values, the
                // position of the selected row, and the values of rows whose ID is "TEXT" in any
                // letter case.
                foreach (DataRow dr in frameworkTable.Rows)
                {
                    frameworkList.Add(dr["Value"]);
                    if (rblFramework.Value == dr["Key"].ToString())
                    {
                        // IndexOf returns the first equal display value, so two rows with
                        // identical Value text would both resolve to the first position.
                        indexList.Add(frameworkList.IndexOf(dr["Value"]));
                    }
                    if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
                    {
                        txtList.Add(dr["Value"]);
                    }
                }

                partHeight = Printing.PrintButtonList(g, new Rectangle(P.X + Offset, P.Y + PrintHeight + Offset, locWidth, locHeight),
                    2, Align.Left, frameworkList, indexList, txtList, -1, "", ref IsClipped);
                PrintHeight += partHeight;
                locHeight -= partHeight;
            }

            // Number of participants
            if (!IsClipped)
            {
                // Number, maximum and the trailing label are printed as one sentence in half the
                // available width.
                partHeight = Printing.PrintString(g, lblNumber.Text + " " + Utils.getPrintString(txtNumber.Text) +
                    " " + lblMaxNumber.Text + " " + Utils.getPrintString(txtMaxNumber.Text) + " " + lblParticipants.Text,
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, locWidth / 2, locHeight),
                    LabelFont, ref IsClipped);
                PrintHeight += partHeight;
                locHeight -= partHeight;
            }

            if (!IsClipped)
            {
                // Line
                g.DrawLine(new Pen(BorderColor), P.X + Offset, P.Y + Offset + PrintHeight, P.X + Offset + locWidth, P.Y + Offset + PrintHeight);
                // The separator gap is added to PrintHeight but not subtracted from locHeight, so
                // the remaining-height figure drifts by Offset per separator.
                PrintHeight += Offset;
                // Duration
                partHeight = Printing.PrintString(g, lblDuration.Text, 
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, locWidth, locHeight),
                    LabelFontBold, ref IsClipped);
                PrintHeight += partHeight;
                locHeight -= partHeight;
            }

            if (!IsClipped)
            {
                partHeight = Printing.PrintString(g, lblYears.Text + " " + Utils.getPrintString(txtYears.Text) +
                    " " + lblMonths.Text + " " + Utils.getPrintString(txtMonths.Text),
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, locWidth, locHeight),
                    LabelFont, ref IsClipped);
                PrintHeight += partHeight;
                locHeight -= partHeight;
            }

            // Justification
            if (!IsClipped && hasJustification)
            {
                // The justification label and text are printed only when the field is configured,
                // matching ControlLoad, which hides them otherwise.
                partHeight = Printing.PrintString(g, lblJustification.Text,
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, locWidth, locHeight),
                    LabelFont, ref IsClipped);
                PrintHeight += partHeight;
                locHeight -= partHeight;
            }
            if (!IsClipped && hasJustification)
            {
                // The justification text is printed in TextFont with an extra argument of 2, the
                // same call form used for the frequency text.
                partHeight = Printing.PrintString(g, txtJustification.Text,
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, locWidth, locHeight),
                    TextFont, 2, ref IsClipped);
                PrintHeight += partHeight;
                locHeight -= partHeight;
            }

            if (!IsClipped)
            {
                // Line
                g.DrawLine(new Pen(BorderColor), P.X + Offset, P.Y + Offset + PrintHeight, P.X + Offset + locWidth, P.Y + Offset + PrintHeight);
                PrintHeight += Offset;
                // Value (Прогнозна стойност)
                partHeight = Printing.PrintString(g, lblValue.Text, 
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, locWidth, locHeight),
                    LabelFontBold, ref IsClipped);
                PrintHeight += partHeight;
                locHeight -= partHeight;
            }

            if (!IsClipped)
            {
                // Price and currency share one line; the currency part is the selector's Label
                // followed by its CurrencyText.
                partHeight = Printing.PrintString(g, lblPrice.Text + " " + Utils.getPrintString(txtPrice.Text) + "   " +
                    priceCurrency.Label + priceCurrency.CurrencyText,
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, locWidth, locHeight),
                    LabelFont, ref IsClipped);
                PrintHeight += partHeight;
                locHeight -= partHeight;
            }

            if (!IsClipped)
            {
                partHeight = Printing.PrintString(g, lblRangeLo.Text + " " + Utils.getPrintString(txtRangeLo.Text) + " " +
                    lblRangeHi.Text + " " + Utils.getPrintString(txtRangeHi.Text) + "   " +
                    priceRangeCurrency.Label + priceRangeCurrency.CurrencyText,
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, locWidth, locHeight),
                    LabelFont, ref IsClipped);
                // An extra Offset is added after the range line, before the frequency block.
                PrintHeight += partHeight + Offset;
                locHeight -= partHeight + Offset;
            }

            // Frequency
            if (!IsClipped)
            {
                partHeight = Printing.PrintString(g, lblFrequency.Text,
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, locWidth, locHeight),
                    LabelFontBold, ref IsClipped);
                PrintHeight += partHeight;
                locHeight -= partHeight;
            }

            if (!IsClipped)
            {
                partHeight = Printing.PrintString(g, txtFrequency.Text,
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, locWidth, locHeight),
                    TextFont, 2, ref IsClipped);
                PrintHeight += partHeight;
                locHeight -= partHeight;
            }

			// The bottom margin is added only if something was printed, so an empty result stays
			// at height 0.
			PrintHeight += (PrintHeight > 0) ? Offset : 0;
            // The frame starts TopOffset below P.Y, so its height is reduced by the same amount.
            Printing.PrintRectangle(g, P.X, P.Y + TopOffset, Width, PrintHeight - TopOffset);
		}

		/// <summary>
		/// Извеждане на контрола на заповяданата форма
		/// </summary>
		public override void ControlLoad()
		{			
			// 700 is the fixed width for the title, value heading and separator lines.
			// ControlHeight starts with a 20-pixel top margin and grows as each row is placed.
			int totalWidth = 700;
			ControlHeight = 20;
			Font fontBold = new Font(this.Font, FontStyle.Bold);
			Font font = new Font(this.Font, FontStyle.Regular);
			System.Drawing.SizeF drawSize;

			// lblTitle
			drawSize = g.MeasureString(lblTitle.Text, fontBold, totalWidth);
			lblTitle.Font = fontBold;
			// The title is measured with a width limit, so long text wraps and the label grows
			// taller instead of wider.
			lblTitle.Size = new Size(totalWidth, (int)drawSize.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight = ControlHeight + lblTitle.Height + 10;

			// rblFramework
			rblFramework.Location = new Point(20, ControlHeight);
			// The radio list's height comes from its own constructor (width 700, argument 3), not
			// from measuring here.
			ControlHeight = ControlHeight + rblFramework.Height + 10;

			// lblNumber + txtNumber
			int XPos = 20;
            drawSize = g.MeasureString(lblNumber.Text, font);
			lblNumber.Font = font;
			// Labels get their measured width plus 10 pixels of padding. For example, a measured
			// width of 35.6 becomes 35 + 10 = 45, so txtNumber starts at 20 + 45 = 65.
			lblNumber.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
			lblNumber.Location = new Point(XPos, ControlHeight);
			XPos = XPos + lblNumber.Width;
			txtNumber.Location = new Point(XPos, ControlHeight);
			XPos = XPos + txtNumber.Width;

			// lblMaxNumber + txtMaxNumber
            drawSize = g.MeasureString(lblMaxNumber.Text, font);
			lblMaxNumber.Font = font;
			lblMaxNumber.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
			lblMaxNumber.Location = new Point(XPos, ControlHeight);
			XPos = XPos + lblMaxNumber.Width;
			txtMaxNumber.Location = new Point(XPos, ControlHeight);
			// The participant row advances by the text box height, with no extra gap before the
			// next label.
			ControlHeight += txtNumber.Height;

			// lblParticipants
			drawSize = g.MeasureString(lblParticipants.Text, font);
			lblParticipants.Font = font;
			lblParticipants.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
			lblParticipants.Location = new Point(20, ControlHeight);
			ControlHeight = ControlHeight + lblParticipants.Height + 10;

			// Lines
			pnlLine1.Width = totalWidth;
			pnlLine1.Location = new Point(20, ControlHeight);
			// The separator is 1 pixel high, but 5 pixels are reserved for it.
			ControlHeight += 5;

			// lblDuration
			drawSize = g.MeasureString(lblDuration.Text, fontBold);
			lblDuration.Font = fontBold;
			lblDuration.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
			lblDuration.Location = new Point(20, ControlHeight);
			ControlHeight = ControlHeight + lblDuration.Height + 10;

			// lblYears + txtYears + lblMonths + txtMonths
			XPos = 20;
			drawSize = g.MeasureString(lblYears.Text, font);
			lblYears.Font = font;
			lblYears.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
			lblYears.Location = new Point(XPos, ControlHeight);
			XPos = XPos + lblYears.Width;
			txtYears.Location = new Point(XPos, ControlHeight);
			// A 10-pixel gap separates the years box from the months label.
			XPos = XPos + txtYears.Width + 10;

			// lblMonths + txtMonths
			drawSize = g.MeasureString(lblMonths.Text, font);
			lblMonths.Font = font;
			lblMonths.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
			lblMonths.Location = new Point(XPos, ControlHeight);
			XPos = XPos + lblMonths.Width;
			txtMonths.Location = new Point(XPos, ControlHeight);
			XPos = XPos + txtMonths.Width + 10;

			// The duration row advances by the label height plus 10, not by the text box height.
			ControlHeight = ControlHeight + lblYears.Height + 10;

			// lblJustification + txtJustification
			if(hasJustification)
			{
                drawSize = g.MeasureString(lblJustification.Text, font);
				lblJustification.Font = font;
				lblJustification.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
				lblJustification.Location = new Point(20, ControlHeight);
				ControlHeight += lblJustification.Height;

				// Widened to 700×48, replacing the designer size of 400×40.
				txtJustification.Size = new Size(700, 48);
				txtJustification.Location = new Point(20, ControlHeight);
				ControlHeight = ControlHeight + txtJustification.Height + 10;
			}
			else
			{
				// When no justification field is configured, both controls are hidden and take up
				// no height.
				lblJustification.Visible = false;
				txtJustification.Visible = false;
			}

			// Lines
			pnlLine2.Width = totalWidth;
			pnlLine2.Location = new Point(20, ControlHeight);
			ControlHeight += 5;

			// lblValue
			drawSize = g.MeasureString(lblValue.Text, fontBold, totalWidth);
			lblValue.Font = fontBold;
			// lblValue is measured with the 700-pixel limit, so long headings wrap to several
			// lines.
			lblValue.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
			lblValue.Location = new Point(20, ControlHeight);
			ControlHeight = ControlHeight + lblValue.Height + 10;

			// lblPrice + txtPrice + priceCurrency
			drawSize = g.MeasureString(lblPrice.Text, font);
			lblPrice.Font = font;
			lblPrice.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
			lblPrice.Location = new Point(20, ControlHeight);
			txtPrice.Location = new Point(20 + lblPrice.Width, ControlHeight);
			// Both currency selectors sit in a fixed column at x = 390, whatever the width of the
			// labels to their left.
			int XPrice = 390;
			priceCurrency.Location = new Point(XPrice, ControlHeight);
			ControlHeight = ControlHeight + txtPrice.Height + 10;

			// lblRange + txtRange + priceRangeCurrency
			drawSize = g.MeasureString(lblRangeLo.Text, font);
			XPos = 20;
			lblRangeLo.Font = font;
			lblRangeLo.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
			lblRangeLo.Location = new Point(20, ControlHeight);
			XPos = XPos + lblRangeLo.Width;
			txtRangeLo.Location = new Point(XPos, ControlHeight);
			XPos = XPos + txtRangeLo.Width;

			drawSize = g.MeasureString(lblRangeHi.Text, font);
			lblRangeHi.Font = font;
			lblRangeHi.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
			// The range Hi label is placed 10 pixels after the Lo box; XPos then moves past the
			// label and that gap to position txtRangeHi.
			lblRangeHi.Location = new Point(XPos + 10, ControlHeight);
			XPos = XPos + lblRangeHi.Width + 10;
			txtRangeHi.Location = new Point(XPos, ControlHeight);

			// Aligned under priceCurrency using the same fixed column.
			priceRangeCurrency.Location = new Point(XPrice, ControlHeight);
			ControlHeight = ControlHeight + lblRangeLo.Height + 10;

			// lblFrequency + txtFrequency
			drawSize = g.MeasureString(lblFrequency.Text, font);
			lblFrequency.Font = font;
			lblFrequency.Size = new Size((int)drawSize.Width + 10, (int)drawSize.Height);
			lblFrequency.Location = new Point(20, ControlHeight);
			ControlHeight += lblFrequency.Height;

			// Widened to 700×32, replacing the designer size of 400×40.
			txtFrequency.Size = new Size(700, 32);
			txtFrequency.Location = new Point(20, ControlHeight);
			ControlHeight = ControlHeight + txtFrequency.Height + 10;

			// Adds a 20-pixel bottom margin before the base class draws the control with the final
			// ControlHeight.
			ControlHeight += 20;
            // Base draw control
            BaseDraw();
		}
	}
}
