/*
 * Edits one form section: a scope text, a price with a currency, an optional price range with its
 * own currency, and two optional yes/no groups keyed YesNo and Publish. The constructor reads
 * display properties first and then field definitions. The definitions decide which inputs exist,
 * their default values and which error providers guard them. SetData and GetData move values in
 * and out under the same field-name keys. ValidateData runs per-field checks and then cross-field
 * checks. ControlLoad lays the inputs out from top to bottom with the Graphics passed to the
 * constructor, and Print draws the same sections on a page while it tracks the height used.
 */
using System;
using System.Drawing;
using System.Collections;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro {
	public class ScopeAndPriceControlV4 : BaseControl {
		#region Fields
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox txtScope;
		private System.Windows.Forms.Label lblPrice;
		private System.Windows.Forms.TextBox txtPrice;
		private System.Windows.Forms.Label lblRangeLo;
		private System.Windows.Forms.TextBox txtRangeLo;
		private System.Windows.Forms.Label lblRangeHi;
		private System.Windows.Forms.TextBox txtRangeHi;
		private System.Windows.Forms.Label lblHeaderText;
		private System.Windows.Forms.Label lblYesNoTitle;
		private System.Windows.Forms.Label lblYesNoText;
		private System.Windows.Forms.Label lblPublish;

		/// <summary>
		/// Width budget for measuring wrapped labels in ControlLoad, which sets it to 700 and later
		/// narrows it to the space left of the YesNo group.
		/// </summary>
		private int titleWidth;
		/// <summary>
		/// Graphics handed to the constructor and used only by ControlLoad to measure label text;
		/// Print receives its own Graphics parameter of the same name, which hides this field
		/// there.
		/// </summary>
		private System.Drawing.Graphics g;

		/// <summary>
		/// Both selectors are created in the constructor whatever fields are configured, so
		/// validation, layout and printing can read their Value, Label and CurrencyText without a
		/// null check.
		/// </summary>
		private NordaTro.CustomControls.CurrencySelector priceCurrency;
		private NordaTro.CustomControls.CurrencySelector priceRangeCurrency;
		/// <summary>
		/// yn and ynPublish stay null until SetFields finds a YesNo or Publish field definition;
		/// hasYesNo and hasPublish become true at the same moment.
		/// </summary>
		private NordaTro.CustomControls.YesNoGroup yn;
		private NordaTro.CustomControls.YesNoGroup ynPublish;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Field definitions keyed by field name, replaced wholesale by SetFields; GetData returns
		/// a key only when it is present here.
		/// </summary>
		private Hashtable htFields = new Hashtable();

		// Scope rows
		private int scopeNumRows = 1;
		// Has scope
		private bool hasScope = false;
		// Has YesNo
		private bool hasYesNo = false;
		// Has range
		private bool hasRange = true;
		// Has publish
		private bool hasPublish = false;
		// Print publish field
		private bool publishPrintDisable = false;
		// is ESspecific
		private bool isESspecific = false;
		#endregion

		#region Constructor and Destructor
		/// <summary>
		/// The order matters: the currency selectors must exist before SetFields attaches error
		/// providers to them or hides the range selector. SetProperties must run before SetFields
		/// because SetFields reads hasRange, which SetProperties decides.
		/// </summary>
		public ScopeAndPriceControlV4(Graphics g, Hashtable htProperties, Hashtable htFields) {
			InitializeComponent();
			this.g = g;

			this.priceCurrency = new NordaTro.CustomControls.CurrencySelector();
			this.priceCurrency.TabStop = false;			
			this.Controls.Add(this.priceCurrency);
			// Index 0 brings the selector to the front of the z-order, above the designer-created
			// controls.
			this.Controls.SetChildIndex(this.priceCurrency, 0);

			this.priceRangeCurrency = new NordaTro.CustomControls.CurrencySelector();
			this.priceRangeCurrency.TabStop = false;			
			this.Controls.Add(this.priceRangeCurrency);
			this.Controls.SetChildIndex(this.priceRangeCurrency, 0);

			SetProperties(htProperties);
			SetFields(htFields);
		}

		/// <summary>
		/// Each key is optional, and a missing key keeps the designer or field default.
		/// ScopeNumRows goes through int.Parse, so text that is not an integer throws here and
		/// stops construction.
		/// </summary>
		private void SetProperties(Hashtable htProperties) {
			if (htProperties.ContainsKey("Title"))	{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if (htProperties.ContainsKey("ScopeNumRows")) {
				scopeNumRows = int.Parse(htProperties["ScopeNumRows"].ToString());
			}

			if (htProperties.ContainsKey("HeaderText")) {
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			}

			if (htProperties.ContainsKey("LabelPrice")) {
				lblPrice.Text = htProperties["LabelPrice"].ToString();
			}

			// Either flag set to "1" picks the alternative wording set and marks the control with
			// isESspecific, which later swaps the print and layout order of the two YesNo labels.
			// Both branches overwrite lblPrice.Text, so a LabelPrice value read just above never
			// survives this step.
			if (((htProperties.ContainsKey("ES_Specific")) && (htProperties["ES_Specific"].ToString() == "1")) || ((htProperties.ContainsKey("MIL_Specific")) && (htProperties["MIL_Specific"].ToString() == "1")))  {
                lblYesNoTitle.Text = "Настоящата поръчка е разделена на обособени позиции:";
                lblYesNoText.Text = "Обособени позиции (за информация относно обособените позиции използвайте приложение Б толкова пъти, колкото е броят на обособените позиции)";
				lblPrice.Text = "";
				lblRangeLo.Text = "или Обхват: между";
				lblRangeHi.Text = "и";
				this.isESspecific = true;
			} else {
				lblYesNoTitle.Text = "Обособени позиции";
				lblYesNoText.Text = "(за информация относно обособените позиции използвайте Приложение Б толкова пъти, колкото е броят на обособените позиции)";
				lblPrice.Text = "(в цифри):";
				lblRangeLo.Text = "или от: ";
				lblRangeHi.Text = "до";
			}
			
			// Only the exact text "0" turns the range off; a missing key or any other value leaves
			// the range row active.
			if (htProperties.ContainsKey("HasRange")) {
				if (htProperties["HasRange"].ToString() == "0")
					this.hasRange = false;
			}

			// Only the exact text "1" turns on the masking of printed amounts that Print applies
			// when Publish is answered No.
			if (htProperties.ContainsKey("PublishPrintDisable")) {
				if (htProperties["PublishPrintDisable"].ToString() == "1")
					this.publishPrintDisable = true;
			}
		}

		/// <summary>
		/// For each known key, this copies the default value into the input and registers an error
		/// provider under that same key, because ValidateData looks the providers up by key.
		/// Required is the inverse of the definition's Optional flag.
		/// </summary>
		private void SetFields(Hashtable htFlds) {
			htFields = htFlds;

			if (htFields.ContainsKey("Scope")) {
				FieldData fd = (FieldData) htFields["Scope"];
				txtScope.Text = fd.DefValue;

				CustomControls.ErrorProviderControl ep = new CustomControls.ErrorProviderControl(this, txtScope);
				ep.Required = !fd.Optional;
				ep.FieldName = fd.Name;
				errProviders.Add("Scope", ep);
				
				hasScope = htFields.ContainsKey("Scope");
			}

			if (htFields.ContainsKey("Price")) {
				FieldData fd = (FieldData) htFields["Price"];
				txtPrice.Text = fd.DefValue;

				CustomControls.ErrorProviderControl ep = new CustomControls.ErrorProviderControl(this, txtPrice);
				// Price must parse as a decimal and must not fall below the minimum "0", which is
				// passed as text.
				ep.Decimal = true;
				ep.MinValue = "0";
				ep.Required = !fd.Optional;
				ep.FieldName = fd.Name;
				errProviders.Add("Price", ep);
			}

			if (htFields.ContainsKey("PriceCurr")) {
				FieldData fd = (FieldData) htFields["PriceCurr"];

				CustomControls.ErrorProviderControl ep = new CustomControls.ErrorProviderControl(this, priceCurrency);
				ep.Required = !fd.Optional;
				ep.FieldName = fd.Name;
				errProviders.Add("PriceCurr", ep);
			}

			// The range inputs get defaults and providers only when hasRange is set; otherwise
			// they are hidden. GetData still returns range keys whenever they are defined in
			// htFields, even while hidden.
			if (hasRange) {
				if (htFields.ContainsKey("PriceRangeLo")) {
					FieldData fd = (FieldData) htFields["PriceRangeLo"];
					txtRangeLo.Text = fd.DefValue;

					CustomControls.ErrorProviderControl ep = new CustomControls.ErrorProviderControl(this, txtRangeLo);
					ep.Decimal = true;
					ep.Required = !fd.Optional;
					ep.FieldName = fd.Name;
					errProviders.Add("PriceRangeLo", ep);
				}

				if (htFields.ContainsKey("PriceRangeHi")) {
					FieldData fd = (FieldData) htFields["PriceRangeHi"];
					txtRangeHi.Text =  fd.DefValue;

					CustomControls.ErrorProviderControl ep = new CustomControls.ErrorProviderControl(this, txtRangeHi);
					ep.Decimal = true;
					ep.Required = !fd.Optional;
					ep.FieldName = fd.Name;
					errProviders.Add("PriceRangeHi", ep);
				}

				if (htFields.ContainsKey("PriceRangeCurr")) {
					FieldData fd = (FieldData) htFields["PriceRangeCurr"];

					CustomControls.ErrorProviderControl ep = new CustomControls.ErrorProviderControl(this, priceRangeCurrency);
					ep.Required = !fd.Optional;
					ep.FieldName = fd.Name;
					errProviders.Add("PriceRangeCurr", ep);
				}
			} else {
				lblRangeHi.Visible = false;
				txtRangeHi.Visible = false;
				lblRangeLo.Visible = false;
				txtRangeLo.Visible = false;
				priceRangeCurrency.Visible = false;
			}

			if (htFields.ContainsKey("YesNo")) {
				FieldData fd = (FieldData) htFields["YesNo"];
				hasYesNo = htFields.ContainsKey("YesNo");

				yn = new CustomControls.YesNoGroup();
				yn.TabStop = false;
				this.Controls.Add(yn);
				this.Controls.SetChildIndex(yn, 0);

				CustomControls.ErrorProviderControl ep = new CustomControls.ErrorProviderControl(this, yn);
				ep.Required = !fd.Optional;
				ep.FieldName = fd.Name;
				errProviders.Add("YesNo", ep);

				// DefValue is compared with the enum's numeric value as text. A default matching
				// neither Yes nor No leaves the group at whatever value it starts with.
				if (fd.DefValue == YesNo.Yes.GetHashCode().ToString()) { 
					yn.Value = YesNo.Yes;
				} 

				if (fd.DefValue == YesNo.No.GetHashCode().ToString()) { 
					yn.Value = YesNo.No;
				} 
			}

			if (htFields.ContainsKey("Publish")) {
				FieldData fd = (FieldData) htFields["Publish"];
				hasPublish = htFields.ContainsKey("Publish");
				
				ynPublish = new CustomControls.YesNoGroup();
				ynPublish.TabStop = false;
				this.Controls.Add(ynPublish);
				this.Controls.SetChildIndex(ynPublish, 0);

				CustomControls.ErrorProviderControl ep = new CustomControls.ErrorProviderControl(this, ynPublish);
				ep.Required = !fd.Optional;
				ep.FieldName = fd.Name;
				errProviders.Add("Publish", ep);

				if (fd.DefValue == YesNo.Yes.GetHashCode().ToString()) { 
					ynPublish.Value = YesNo.Yes;
				} 

				if (fd.DefValue == YesNo.No.GetHashCode().ToString()) { 
					ynPublish.Value = YesNo.No;
				} 
			} else {
				// With no Publish field, the publish label is hidden, and hasPublish stays false,
				// so layout and print skip the publish group.
				this.lblPublish.Visible = false;
			}
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lblTitle = new System.Windows.Forms.Label();
			this.txtScope = new System.Windows.Forms.TextBox();
			this.lblPrice = new System.Windows.Forms.Label();
			this.txtPrice = new System.Windows.Forms.TextBox();
			this.lblRangeLo = new System.Windows.Forms.Label();
			this.txtRangeLo = new System.Windows.Forms.TextBox();
			this.lblRangeHi = new System.Windows.Forms.Label();
			this.txtRangeHi = new System.Windows.Forms.TextBox();
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.lblYesNoTitle = new System.Windows.Forms.Label();
			this.lblYesNoText = new System.Windows.Forms.Label();
			this.lblPublish = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(648, 23);
			this.lblTitle.TabIndex = 0;
			// 
			// txtScope
			// 
			this.txtScope.Location = new System.Drawing.Point(8, 40);
			this.txtScope.MaxLength = 4000;
			this.txtScope.Multiline = true;
			this.txtScope.Name = "txtScope";
			this.txtScope.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtScope.Size = new System.Drawing.Size(648, 48);
			this.txtScope.TabIndex = 1;
			// 
			// lblPrice
			// 
			this.lblPrice.Location = new System.Drawing.Point(8, 112);
			this.lblPrice.Name = "lblPrice";
			this.lblPrice.Size = new System.Drawing.Size(328, 24);
			this.lblPrice.TabIndex = 2;
			this.lblPrice.Text = "(посочете само цифри):";
			// 
			// txtPrice
			// 
			this.txtPrice.Location = new System.Drawing.Point(344, 112);
			this.txtPrice.MaxLength = 15;
			this.txtPrice.Name = "txtPrice";
			this.txtPrice.Size = new System.Drawing.Size(80, 20);
			this.txtPrice.TabIndex = 3;
			// 
			// lblRangeLo
			// 
			this.lblRangeLo.Location = new System.Drawing.Point(8, 144);
			this.lblRangeLo.Name = "lblRangeLo";
			this.lblRangeLo.Size = new System.Drawing.Size(100, 16);
			this.lblRangeLo.TabIndex = 4;
			this.lblRangeLo.Text = "или обхват: между";
			// 
			// txtRangeLo
			// 
			this.txtRangeLo.Location = new System.Drawing.Point(120, 136);
			this.txtRangeLo.MaxLength = 15;
			this.txtRangeLo.Name = "txtRangeLo";
			this.txtRangeLo.Size = new System.Drawing.Size(80, 20);
			this.txtRangeLo.TabIndex = 5;
			// 
			// lblRangeHi
			// 
			this.lblRangeHi.Location = new System.Drawing.Point(232, 120);
			this.lblRangeHi.Name = "lblRangeHi";
			this.lblRangeHi.Size = new System.Drawing.Size(24, 23);
			this.lblRangeHi.TabIndex = 6;
			this.lblRangeHi.Text = "и";
			// 
			// txtRangeHi
			// 
			this.txtRangeHi.Location = new System.Drawing.Point(256, 120);
			this.txtRangeHi.MaxLength = 15;
			this.txtRangeHi.Name = "txtRangeHi";
			this.txtRangeHi.Size = new System.Drawing.Size(80, 20);
			this.txtRangeHi.TabIndex = 7;
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(0, 80);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.Size = new System.Drawing.Size(632, 16);
			this.lblHeaderText.TabIndex = 0;
			// 
			// lblYesNoTitle
			// 
			this.lblYesNoTitle.Location = new System.Drawing.Point(16, 272);
			this.lblYesNoTitle.Name = "lblYesNoTitle";
			this.lblYesNoTitle.Size = new System.Drawing.Size(136, 16);
			this.lblYesNoTitle.TabIndex = 0;
			this.lblYesNoTitle.Text = "Разделяне на партиди";
			// 
			// lblYesNoText
			// 
			this.lblYesNoText.Location = new System.Drawing.Point(8, 320);
			this.lblYesNoText.Name = "lblYesNoText";
			this.lblYesNoText.Size = new System.Drawing.Size(584, 16);
			this.lblYesNoText.TabIndex = 1;
			this.lblYesNoText.Text = "(за информация относно партидите използвайте Приложение Б толкова пъти, колкото е" +
				" броят на партидите)";
			// 
			// lblPublish
			// 
			this.lblPublish.Location = new System.Drawing.Point(16, 368);
			this.lblPublish.Name = "lblPublish";
			this.lblPublish.Size = new System.Drawing.Size(336, 23);
			this.lblPublish.TabIndex = 8;
            this.lblPublish.Text = "Съгласни ли сте тази информация да бъде публикувана в РОП?";
			// 
			// ScopeAndPriceControlV4
			// 
			this.Controls.Add(this.lblPublish);
			this.Controls.Add(this.lblYesNoText);
			this.Controls.Add(this.lblYesNoTitle);
			this.Controls.Add(this.lblHeaderText);
			this.Controls.Add(this.txtRangeHi);
			this.Controls.Add(this.lblRangeHi);
			this.Controls.Add(this.txtRangeLo);
			this.Controls.Add(this.lblRangeLo);
			this.Controls.Add(this.txtPrice);
			this.Controls.Add(this.lblPrice);
			this.Controls.Add(this.txtScope);
			this.Controls.Add(this.lblTitle);
			this.Name = "ScopeAndPriceControlV4";
			this.Size = new System.Drawing.Size(901, 451);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.txtScope, 0);
			this.Controls.SetChildIndex(this.lblPrice, 0);
			this.Controls.SetChildIndex(this.txtPrice, 0);
			this.Controls.SetChildIndex(this.lblRangeLo, 0);
			this.Controls.SetChildIndex(this.txtRangeLo, 0);
			this.Controls.SetChildIndex(this.lblRangeHi, 0);
			this.Controls.SetChildIndex(this.txtRangeHi, 0);
			this.Controls.SetChildIndex(this.lblHeaderText, 0);
			this.Controls.SetChildIndex(this.lblYesNoTitle, 0);
			this.Controls.SetChildIndex(this.lblYesNoText, 0);
			this.Controls.SetChildIndex(this.lblPublish, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Validation runs in three steps. First, every registered provider runs its own checks.
		/// Next, cross-field rules add custom errors to specific providers. Finally, SetErrors is
		/// called on every provider, so custom errors added after the first loop still show. The
		/// result is false if any step failed.
		/// </summary>
		public override bool ValidateData() {
			bool result = true;
			CustomControls.ErrorProviderControl ep;
			foreach (Object epo in errProviders.Values) {
				ep = (CustomControls.ErrorProviderControl) epo;
				if (ep.Validate() == false) {
					result = false;
				}
			}

			// A price and its currency must come together. For example, price "1200" with no
			// currency flags PriceCurr with the no-currency message, and an empty price with a
			// chosen currency flags PriceCurr with the no-price message. Trim means a price of
			// only spaces counts as empty.
			if ((txtPrice.Text.Trim().Length > 0) && (priceCurrency.Value.Equals(""))) {
				((CustomControls.ErrorProviderControl) errProviders["PriceCurr"]).AddCustomError(ResMan.GetString("errCtrlPriceNoCurr"));
				result = false;
			}	

			if ((txtPrice.Text.Trim().Length == 0) && (!priceCurrency.Value.Equals(""))) {
				((CustomControls.ErrorProviderControl) errProviders["PriceCurr"]).AddCustomError(ResMan.GetString("errCtrlPriceNoPrice"));
				result = false;
			}

			// Cross-checks run only when at least one range bound has text. The first two branches
			// catch a single missing bound; for example, low "100" with empty high flags the high
			// field. Only when both bounds are present can the third branch compare them.
			if ((this.hasRange) && ((txtRangeLo.Text.Trim().Length > 0) || (txtRangeHi.Text.Trim().Length > 0))) {
				if ((txtRangeLo.Text.Trim().Length == 0) && (txtRangeHi.Text.Trim().Length > 0)) {
					((CustomControls.ErrorProviderControl) errProviders["PriceRangeLo"]).AddCustomError(ResMan.GetString("errCtrlSAPNoRange"));
					result = false;
				} else if ((txtRangeLo.Text.Trim().Length > 0) && (txtRangeHi.Text.Trim().Length == 0)) {
					((CustomControls.ErrorProviderControl) errProviders["PriceRangeHi"]).AddCustomError(ResMan.GetString("errCtrlSAPNoRange"));
					result = false;
				} else if (Validation.IsDecimal(txtRangeLo.Text) && Validation.IsDecimal(txtRangeHi.Text) && Validation.CompareDecimals(txtRangeLo.Text, txtRangeHi.Text, "GTE")) {
					((CustomControls.ErrorProviderControl) errProviders["PriceRangeHi"]).AddCustomError(ResMan.GetString("errCtrlSAPRange"));
					result = false;
				}

				// Once any bound is filled, the range currency is required. If the price currency
				// is also chosen, the two must match, and a mismatch is reported on both
				// providers.
				if (priceRangeCurrency.Value.Equals("")) {
					((CustomControls.ErrorProviderControl) errProviders["PriceRangeCurr"]).AddCustomError(ResMan.GetString("errCtrlPriceNoCurr"));
					result = false;
				} else {
					if ( (!priceCurrency.Value.Equals("")) && (!priceRangeCurrency.Value.Equals(priceCurrency.Value))) {
						((CustomControls.ErrorProviderControl) errProviders["PriceCurr"]).AddCustomError(ResMan.GetString("errCtrlValueCurrencyEQ"));
						((CustomControls.ErrorProviderControl) errProviders["PriceRangeCurr"]).AddCustomError(ResMan.GetString("errCtrlValueCurrencyEQ"));
						result = false;
					}					
				}
			}

			// A chosen range currency with both bounds empty is flagged, in the same way as a
			// price currency without a price.
			if ((this.hasRange) && ((txtRangeLo.Text.Trim().Length == 0) && (txtRangeHi.Text.Trim().Length == 0)) && (!priceRangeCurrency.Value.Equals(""))) {
				((CustomControls.ErrorProviderControl) errProviders["PriceRangeCurr"]).AddCustomError(ResMan.GetString("errCtrlPriceNoPrice"));
				result = false;
			}
			
			foreach (Object epo in errProviders.Values) {
				ep = (CustomControls.ErrorProviderControl) epo;
				ep.SetErrors();
			}
		
			return result;
		}

		/// <summary>
		/// Keys absent from htData leave their inputs untouched. The YesNo and Publish values
		/// arrive as the enum's numeric text, and anything else, including an empty string, resets
		/// the group to NotSelected.
		/// </summary>
		public override void SetData(Hashtable htData) {
			if (htData.ContainsKey("Scope")) {
				txtScope.Text = htData["Scope"].ToString();
			}

			if (htData.ContainsKey("Price")) {
				txtPrice.Text = htData["Price"].ToString();
			}

			if (htData.ContainsKey("PriceCurr")) {
				priceCurrency.Value = htData["PriceCurr"].ToString();
			}

			if (htData.ContainsKey("PriceRangeLo")) {
				txtRangeLo.Text = htData["PriceRangeLo"].ToString();
			}

			if (htData.ContainsKey("PriceRangeHi")) {
				txtRangeHi.Text = htData["PriceRangeHi"].ToString();
			}

			if (htData.ContainsKey("PriceRangeCurr")) {
				priceRangeCurrency.Value = htData["PriceRangeCurr"].ToString();
			}

			if (htData.ContainsKey("YesNo")) {
				if (htData["YesNo"].ToString() == YesNo.Yes.GetHashCode().ToString()) { 
					yn.Value = YesNo.Yes;
				} else if (htData["YesNo"].ToString() == YesNo.No.GetHashCode().ToString()) { 
					yn.Value = YesNo.No;
				} else {
					yn.Value = YesNo.NotSelected;
				}
			}

			// ynPublish exists only when a Publish field was defined, hence the null guard before
			// writing to it.
			if ((htData.ContainsKey("Publish")) && (ynPublish != null)) {
				if (htData["Publish"].ToString() == YesNo.Yes.GetHashCode().ToString()) { 
					ynPublish.Value = YesNo.Yes;
				} else if (htData["Publish"].ToString() == YesNo.No.GetHashCode().ToString()) { 
					ynPublish.Value = YesNo.No;
				} else {
					ynPublish.Value = YesNo.NotSelected;
				}
			}
		}
			
		/// <summary>
		/// Keys come from the field definitions, not from visibility, and every value is the raw
		/// text or currency value, with no trimming or parsing.
		/// </summary>
		public override Hashtable GetData() {
			Hashtable result = new Hashtable();
			if (htFields.ContainsKey("Scope")) {
				result.Add("Scope", txtScope.Text);
			}

			if (htFields.ContainsKey("Price")) {
				result.Add("Price", txtPrice.Text);
			}

			if (htFields.ContainsKey("PriceCurr")) {
				result.Add("PriceCurr", priceCurrency.Value);
			}

			if (htFields.ContainsKey("PriceRangeLo")) {
				result.Add("PriceRangeLo",  txtRangeLo.Text);
			}

			if (htFields.ContainsKey("PriceRangeHi")) {
				result.Add("PriceRangeHi", txtRangeHi.Text);
			}

			if (htFields.ContainsKey("PriceRangeCurr")) {
				result.Add("PriceRangeCurr", priceRangeCurrency.Value);
			}

			if (htFields.ContainsKey("YesNo")) {
				// An unanswered group is stored as an empty string. SetData maps anything that is
				// neither the Yes nor the No number back to NotSelected, so the round trip keeps NotSelected.
				result.Add("YesNo", yn.Value == YesNo.NotSelected ? "" : yn.Value.GetHashCode().ToString());
			}

			if (htFields.ContainsKey("Publish")) {
				result.Add("Publish", ynPublish.Value == YesNo.NotSelected ? "" : ynPublish.Value.GetHashCode().ToString());
			}
			return result;
		}

		/// <summary>
		/// Each section is drawn with Printing.PrintString, which returns the height it used. That
		/// height is added to PrintHeight and taken off phHeight, the space still free. The method
		/// returns as soon as IsClipped reports overflow, and the finally block still pads and
		/// frames whatever was printed.
		/// </summary>
		public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset) {
			int phHeight = Height;
			// Offset is reserved on both sides, so a Width of 700 with an Offset of 10 leaves 680
			// for text.
			int phWidth = Width - 2 * Offset;
			this.IsClipped = false;
			this.PrintHeight = 0;

			int lblWidth = phWidth;

			try {
				// Print title
				int lblHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle(P.X + Offset, P.Y + Offset, lblWidth, phHeight), this.LabelFontBold, ref IsClipped);
				PrintHeight = PrintHeight + lblHeight;
				phHeight = phHeight - lblHeight;
				if (IsClipped) { return; }

				// scopeNumRows is passed as a row limit, which matches the row count used for the
				// on-screen scope box.
				if (hasScope) {
					// Print scope
					lblHeight = Printing.PrintString(g, txtScope.Text, new Rectangle(P.X + Offset, P.Y  + Offset + PrintHeight, phWidth, phHeight), this.TextFont, scopeNumRows, ref IsClipped);
					PrintHeight = PrintHeight + lblHeight;
					phHeight = phHeight - lblHeight;
					if (IsClipped) { return; }
				}

				// Print header
				lblHeight = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, lblWidth, phHeight), this.LabelFont, ref IsClipped);
				PrintHeight = PrintHeight + lblHeight;
				phHeight = phHeight - lblHeight;
				if (IsClipped) { return; }
			
				// Print price
				System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
				// When the printing switch is on and Publish is answered No, the price amount and
				// currency text are replaced by a blank line, and only the currency label remains.
				if ((hasPublish) && (publishPrintDisable) && (ynPublish.Value == YesNo.No)) {
					sb1.Append(lblPrice.Text);
					sb1.Append(" ________   ");
					sb1.Append(priceCurrency.Label);
				} else { 
					sb1.Append(lblPrice.Text);
					sb1.Append(" ");
					sb1.Append(Utils.getPrintString(txtPrice.Text));
					sb1.Append("   ");
					sb1.Append(priceCurrency.Label);
					sb1.Append(priceCurrency.CurrencyText);
				}

				lblHeight = Printing.PrintString(g, sb1.ToString(), new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, phWidth, phHeight), this.LabelFont, ref IsClipped);
				PrintHeight = PrintHeight + lblHeight;
				phHeight = phHeight - lblHeight;
				if (IsClipped) { return; }

				// Print publish
				if (hasPublish) {
					// The publish question is narrowed by GroupYesNoOffset, so the yes/no boxes
					// drawn at the right edge sit beside it on the same line.
					lblHeight = Printing.PrintString(g, lblPublish.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, phWidth - GroupYesNoOffset, phHeight), this.LabelFont, ref IsClipped);
					Printing.PrintYesNoGroup(g, new Point(P.X + Width - GroupYesNoOffset,P.Y  + Offset + PrintHeight), ynPublish.Value);

					PrintHeight = PrintHeight + lblHeight;
					phHeight = phHeight - lblHeight;
					if (IsClipped) { return; }
				}

				if (hasRange) {
					// Print range
					System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
					// Uses the same masking rule as the price row, so both range bounds print as
					// blanks when publication is refused.
					if ((hasPublish) && (publishPrintDisable) && (ynPublish.Value == YesNo.No)) {
						sb2.Append(lblRangeLo.Text);
						sb2.Append(" ________ ");
						sb2.Append(lblRangeHi.Text);
						sb2.Append(" ________   ");
						sb2.Append(priceRangeCurrency.Label);
					} else { 
						sb2.Append(lblRangeLo.Text);
						sb2.Append(" ");
						sb2.Append(Utils.getPrintString(txtRangeLo.Text));
						sb2.Append(" ");
						sb2.Append(lblRangeHi.Text);
						sb2.Append(" ");
						sb2.Append(Utils.getPrintString(txtRangeHi.Text));
						sb2.Append("   ");
						sb2.Append(priceRangeCurrency.Label);
						sb2.Append(priceRangeCurrency.CurrencyText);
					}
					lblHeight = Printing.PrintString(g, sb2.ToString(), new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, phWidth, phHeight), this.LabelFont, ref IsClipped);
					PrintHeight = PrintedHeight + lblHeight + Offset;
					// The range row also takes an extra Offset gap from the space left below it.
					phHeight = phHeight - lblHeight - Offset;
					if (IsClipped) { return; }
				}

				if (hasYesNo) {
					// Print YesNoGroup
					int titleWidth = phWidth;
					// The ES or MIL variant prints the long text in bold first and then the short
					// title beside the boxes. The default variant prints the title in bold beside
					// the boxes first and then the long text below.
					if (this.isESspecific) {
						lblHeight = Printing.PrintString(g, lblYesNoText.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, phWidth, phHeight), this.LabelFontBold, ref IsClipped);
						PrintHeight = PrintHeight + lblHeight;
						phHeight = phHeight - lblHeight;

						Printing.PrintYesNoGroup(g, new Point(P.X + Width - GroupYesNoOffset, P.Y + Offset + PrintHeight), yn.Value);

						titleWidth = phWidth - GroupYesNoOffset;
						lblHeight = Printing.PrintString(g, lblYesNoTitle.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, titleWidth, phHeight), this.LabelFont, ref IsClipped);
						PrintHeight = PrintHeight + lblHeight;
						phHeight = phHeight - lblHeight;

					} else {
						Printing.PrintYesNoGroup(g, new Point(P.X + Width - GroupYesNoOffset, P.Y + Offset + PrintHeight), yn.Value);

						titleWidth = phWidth - GroupYesNoOffset;
						lblHeight = Printing.PrintString(g, lblYesNoTitle.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, titleWidth, phHeight), this.LabelFontBold, ref IsClipped);
						PrintHeight = PrintHeight + lblHeight;
						phHeight = phHeight - lblHeight;

						lblHeight = Printing.PrintString(g, lblYesNoText.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, phWidth, phHeight), this.LabelFont, ref IsClipped);
						PrintHeight = PrintHeight + lblHeight;
						phHeight = phHeight - lblHeight;
					}

					if (IsClipped) { return; }
				}
			} finally {
				// Adds a bottom margin only if something was printed, so an empty print stays at
				// height 0. The frame starts at TopOffset, so its height is PrintHeight minus
				// TopOffset.
				PrintHeight = PrintHeight + (PrintHeight > 0 ?  Offset : 0);
				
				// Получава се като PrintHeight - TopOffset. TopOffset показва височината до сечението.
				Printing.PrintRectangle(g, P.X, P.Y + TopOffset , Width, PrintHeight - TopOffset);
			}
		}

		#endregion

		#region Лейаут
		/// <summary>
		/// Builds a vertical stack that starts at y 20. Each row advances ControlHeight by its own
		/// height plus a 10-pixel gap. For example, a title measured 16 high moves the next row to
		/// 20 + 16 + 10 = 46. The Graphics from the constructor must be set, because every label is
		/// sized with MeasureString.
		/// </summary>
		public override void ControlLoad() {
			titleWidth = 700;	
			this.ControlHeight = 20;
			// Title
			Font fontBold = new Font(this.Font, FontStyle.Bold);
			Font font = new Font(this.Font, FontStyle.Regular);
			SizeF lblSize = g.MeasureString(lblTitle.Text, fontBold, titleWidth);
			lblTitle.Font = fontBold;
			lblTitle.Size = new Size((int) titleWidth, (int) lblSize.Height);
			lblTitle.Location = new Point(20, this.ControlHeight);
			this.ControlHeight = this.ControlHeight + lblTitle.Height + 10;
			
			// Scope
			if(hasScope) {
				// The scope box is 16 pixels per configured row, so 3 rows give a height of 48.
				txtScope.Size = new Size(700, (scopeNumRows) * 16);
				txtScope.Location = new Point(20,this.ControlHeight);
				this.ControlHeight += txtScope.Height + 10;
			} else {
				txtScope.Visible = false;
			}

			// Поръчка: цена
			// HeaderText
			lblSize = g.MeasureString(lblHeaderText.Text, font, titleWidth);
			lblHeaderText.Font = font;
			lblHeaderText.Size = new Size((int) lblSize.Width + 10, (int) lblSize.Height);
			lblHeaderText.Location = new Point(20, this.ControlHeight);
			this.ControlHeight = this.ControlHeight + lblHeaderText.Height  + 10;

			// The price row is chained left to right: the label sized to its text plus 10, then
			// the price box, then the currency selector, then the publish label and group. Each x
			// position is the previous control's x plus its width.
			lblSize = g.MeasureString(lblPrice.Text, font);
			lblPrice.Font = font;
			lblPrice.Size = new Size((int) lblSize.Width + 10, (int) lblSize.Height);
			lblPrice.Location = new Point(20, this.ControlHeight);

			// Price
			txtPrice.Location = new Point(20 + lblPrice.Width , this.ControlHeight);

			// Currency
			int nextX = txtPrice.Location.X + txtPrice.Size.Width;
			priceCurrency.Location = new Point(nextX, this.ControlHeight);
			
			// Publish
			if (hasPublish) {
				nextX = nextX + priceCurrency.Size.Width; 
				lblPublish.Location = new Point(nextX, this.ControlHeight);
				nextX = nextX + lblPublish.Size.Width;
				ynPublish.Location = new Point(nextX, this.ControlHeight);
			}

			this.ControlHeight = this.ControlHeight + txtPrice.Height + 10;						

			// Range
			if (hasRange) {
				lblSize = g.MeasureString(lblRangeLo.Text, font);
				int nextXPos = 20;
				lblRangeLo.Font = font;
				lblRangeLo.Size = new Size((int) lblSize.Width + 10, (int) lblSize.Height);
				lblRangeLo.Location = new Point(20, this.ControlHeight);
				nextXPos = nextXPos + lblRangeLo.Width;

				txtRangeLo.Location = new Point(nextXPos, this.ControlHeight);
				nextXPos = nextXPos + txtRangeLo.Width;

				SizeF lblSize2 = g.MeasureString(lblRangeHi.Text, font);
				lblRangeHi.Font = font;
				lblRangeHi.Size = new Size((int) lblSize2.Width + 10, (int) lblSize2.Height);
				lblRangeHi.Location = new Point(nextXPos + 10, this.ControlHeight);
				nextXPos = nextXPos + lblRangeHi.Width + 10;

				txtRangeHi.Location = new Point(nextXPos, this.ControlHeight);
				nextXPos = nextXPos + txtRangeHi.Width;

				priceRangeCurrency.Location = new Point(nextXPos, this.ControlHeight);

				this.ControlHeight = this.ControlHeight + lblRangeLo.Height + 10;
			}

			// YesNo title
			// YesNo group
			if (hasYesNo) {
				yn.Visible = true;

				// The group is right-aligned within a 720-pixel line. For example, a group 120
				// wide is placed at x 600, and the title wraps within 580.
				int lblYesNoWidth = 720 - yn.Width;

				titleWidth = lblYesNoWidth - 20;

				// The ES or MIL variant puts the bold long text above the group and its title. The
				// default variant puts the title beside the group and the bold long text below it,
				// the same order Print uses.
				if (this.isESspecific) {
					// OБособени позиции
					SizeF lblSize2 = g.MeasureString(lblYesNoText.Text, fontBold, 720);
					lblYesNoText.Font = fontBold;
					lblYesNoText.Size = new Size((int) 700 , (int) lblSize2.Height);
					lblYesNoText.Location = new Point(20, this.ControlHeight + 10);
					this.ControlHeight += lblYesNoText.Height + 10;

					yn.Location = new Point(lblYesNoWidth, this.ControlHeight);
					lblSize = g.MeasureString(lblYesNoTitle.Text, font, titleWidth);
					lblYesNoTitle.Font = font;
					lblYesNoTitle.Size = new Size((int) titleWidth, (int) lblSize.Height);
					lblYesNoTitle.Location = new Point(20, this.ControlHeight);
				} else {
					yn.Location = new Point(lblYesNoWidth, this.ControlHeight + 10);

					// Обособени...
					lblSize = g.MeasureString(lblYesNoTitle.Text, font, titleWidth);
					lblYesNoTitle.Font = font;
					lblYesNoTitle.Size = new Size((int) titleWidth, (int) lblSize.Height);
					lblYesNoTitle.Location = new Point(20, this.ControlHeight+10);
					this.ControlHeight = this.ControlHeight + lblYesNoTitle.Height+ 10;

					SizeF lblSize2 = g.MeasureString(lblYesNoText.Text, fontBold, 720);
					lblYesNoText.Font = fontBold;
					lblYesNoText.Size = new Size((int) 700 , (int) lblSize2.Height);
					lblYesNoText.Location = new Point(20, this.ControlHeight);
				}
				// Only the long text's height is added here; the title beside the group in the ES
				// branch adds no height of its own.
				this.ControlHeight = this.ControlHeight + lblYesNoText.Height;
            } else {
				this.lblYesNoTitle.Visible = false;
				this.lblYesNoText.Visible = false;
			}

			// Adds a final 20-pixel bottom margin before BaseDraw uses ControlHeight.
			this.ControlHeight = this.ControlHeight + 20;
			base.BaseDraw();
		}
		#endregion
	}
}
