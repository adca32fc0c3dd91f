/*
 * Builds a form section with a multiline scope box, a single price with its currency, an optional
 * low-to-high price range with its own currency, and an optional yes/no group. It also lays the
 * section out, validates it, moves its values in and out of hashtables and prints it. The
 * constructor runs SetProperties before SetFields, because SetFields reads the hasRange flag that
 * SetProperties may clear. Both run before ControlLoad, which sizes and places controls from the
 * hasScope, hasRange and hasYesNo flags they set. Each configured field gets an
 * ErrorProviderControl in errProviders under the field's own key, and validation, data transfer
 * and printing all work from those keys and flags.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using NordaTro.CustomControls;
using TELVEVEL.Common;

namespace NordaTro
{
	/// <summary>
	/// Summary description for ScopeAndPriceControl.
	/// </summary>
	public class ScopeAndPriceControl : BaseControl
	{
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

		/// <summary>
		/// Wrap width in pixels for measuring the title. ControlLoad sets it to 700 and later
		/// narrows it for the yes/no title.
		/// </summary>
		private int titleWidth;
		/// <summary>
		/// Kept from the constructor and used only by ControlLoad to measure label text; Print and
		/// PrintContent use the Graphics passed to them.
		/// </summary>
		private Graphics g;
		/// <summary>
		/// Built in the constructor rather than InitializeComponent; priceCurrency goes with the
		/// single price and priceRangeCurrency with the range.
		/// </summary>
		CurrencySelector priceCurrency;
		CurrencySelector priceRangeCurrency;
		/// <summary>
		/// Created only in SetFields when the field table has a YesNo key, so it is null otherwise.
		/// </summary>
		private YesNoGroup yn;
		/// <summary>
		/// Replaced in SetFields by the caller's table; GetData returns a value only for the keys
		/// found here.
		/// </summary>
		Hashtable htFields = new Hashtable();

		/// <summary>
		/// hasScope and hasYesNo start false and become true in SetFields when their keys exist.
		/// hasRange starts true and SetProperties clears it. scopeNumRows gives the scope box 16
		/// pixels of height per row.
		/// </summary>
		bool hasScope = false;
		int scopeNumRows = 1;
		bool hasYesNo = false;
		bool hasRange = true;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must create the labels before SetProperties writes their text. The
		/// currency pickers must exist before SetFields attaches error providers to them or hides
		/// priceRangeCurrency.
		/// </summary>
		public ScopeAndPriceControl(
			System.Drawing.Graphics g, 
			Hashtable htProperties, 
			Hashtable htFields)
		{
			InitializeComponent();
			this.g = g;
			priceCurrency = new CurrencySelector();
			priceCurrency.TabStop = false;
			this.Controls.Add(priceCurrency);
			// Index 0 brings the picker to the front of the child order, in the same way
			// InitializeComponent orders its controls.
			this.Controls.SetChildIndex(priceCurrency, 0);

			priceRangeCurrency = new CurrencySelector();
			priceRangeCurrency.TabStop = false;
			this.Controls.Add(priceRangeCurrency);
			this.Controls.SetChildIndex(priceRangeCurrency, 0);
			
			SetProperties(htProperties);
			SetFields(htFields);
		}

		/// <summary>
		/// Reads optional display settings, and a missing key leaves the existing text or default
		/// in place. ScopeNumRows must be integer text, or int.Parse throws.
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if (htProperties.ContainsKey("ScopeNumRows"))
			{
				scopeNumRows = int.Parse(htProperties["ScopeNumRows"].ToString());
			}
			
			if (htProperties.ContainsKey("HeaderText"))
			{
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			}
			if (htProperties.ContainsKey("LabelPrice"))
			{
				lblPrice.Text = htProperties["LabelPrice"].ToString();
			}
			// Only the exact text "1" selects the first set of yes/no and range label texts; any
			// other value or a missing key selects the second set.
			if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
			{
				lblYesNoTitle.Text = "Разделяне на обособени позиции";
				lblYesNoText.Text = "(за информация относно обособените позиции използвайте приложение Б толкова пъти, колкото е броят на обособените позиции)";
				lblPrice.Text = "";
				lblRangeLo.Text = "или обхват: между";
				lblRangeHi.Text = "и";
			}
			else
			{
				lblYesNoTitle.Text = "Обособени позиции";
				lblYesNoText.Text = "(за информация относно обособените позиции използвайте Приложение Б толкова пъти, колкото е броят на обособените позиции)";
				lblPrice.Text = "(в цифри):";
				lblRangeLo.Text = "или от: ";
				lblRangeHi.Text = "до";
			}
			// Only "0" turns the range off. A missing key or any other value keeps the default of
			// true.
			if (htProperties.ContainsKey("HasRange") && htProperties["HasRange"].ToString() == "0")
			{
				hasRange = false;
			}
		}
		
		/// <summary>
		/// For each key present, seeds the control with the field's DefValue and registers a
		/// provider under that key. The provider is Required when the field is not Optional and
		/// Decimal for the three amount boxes. Keys that are absent get no provider.
		/// </summary>
		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;

			FieldData fldData;

			if (htFields.ContainsKey("Scope"))
			{
				fldData = (FieldData) htFields["Scope"];
				txtScope.Text = fldData.DefValue;
				
				ErrorProviderControl errProv;
				errProv = new ErrorProviderControl(this, this.txtScope);
				errProv.Required = !fldData.Optional;
				errProv.FieldName = fldData.Name;
				errProviders.Add("Scope", errProv);

				// Set inside the key check, so it is true here and stays false when there is no
				// Scope key.
				hasScope = htFields.ContainsKey("Scope");
			}

			if (htFields.ContainsKey("Price"))
			{
				fldData = (FieldData) htFields["Price"];
				txtPrice.Text = fldData.DefValue;
				
				ErrorProviderControl errProv;
				errProv = new ErrorProviderControl(this, this.txtPrice);
				errProv.Decimal = true;
				errProv.Required = !fldData.Optional;
				errProv.FieldName = fldData.Name;
				errProviders.Add("Price", errProv);
			}

			if (htFields.ContainsKey("PriceCurr"))
			{
				fldData = (FieldData) htFields["PriceCurr"];

				ErrorProviderControl errProv;
				errProv = new ErrorProviderControl(this, this.priceCurrency);
				errProv.Required = !fldData.Optional;
				errProv.FieldName = fldData.Name;
				errProviders.Add("PriceCurr", errProv);
			}

			// When the range is off, the range fields get no providers even if the table lists
			// them, and the range controls are hidden instead.
			if (hasRange)
			{
				if (htFields.ContainsKey("PriceRangeLo"))
				{
					fldData = (FieldData) htFields["PriceRangeLo"];
					txtRangeLo.Text = fldData.DefValue;
				
					ErrorProviderControl errProv;
					errProv = new ErrorProviderControl(this, this.txtRangeLo);
					errProv.Decimal = true;
					errProv.Required = !fldData.Optional;
					errProv.FieldName = fldData.Name;
					errProviders.Add("PriceRangeLo", errProv);
				}

				if (htFields.ContainsKey("PriceRangeHi"))
				{
					fldData = (FieldData) htFields["PriceRangeHi"];
					txtRangeHi.Text = fldData.DefValue;

					ErrorProviderControl errProv;
					errProv = new ErrorProviderControl(this, this.txtRangeHi);
					errProv.Decimal = true;
					errProv.Required = !fldData.Optional;
					errProv.FieldName = fldData.Name;
					errProviders.Add("PriceRangeHi", errProv);
				}

				if (htFields.ContainsKey("PriceRangeCurr"))
				{
					fldData = (FieldData) htFields["PriceRangeCurr"];

					ErrorProviderControl errProv;
					errProv = new ErrorProviderControl(this, this.priceRangeCurrency);
					errProv.Required = !fldData.Optional;
					errProv.FieldName = fldData.Name;
					errProviders.Add("PriceRangeCurr", errProv);
				}
			}
			else
			{
				lblRangeHi.Visible = false;
				txtRangeHi.Visible = false;
				lblRangeLo.Visible = false;
				txtRangeLo.Visible = false;
				priceRangeCurrency.Visible = false;
			}

			// The group is created and added only here, and hasYesNo becomes true with it.
			if (htFields.ContainsKey("YesNo"))
			{
				fldData = (FieldData) htFields["YesNo"];
				hasYesNo = htFields.ContainsKey("YesNo");
				yn = new YesNoGroup();
				yn.TabStop = false;
				this.Controls.Add(yn);
				this.Controls.SetChildIndex(yn, 0);
				
				ErrorProviderControl errProv;
				errProv = new ErrorProviderControl(this, this.yn);
				errProv.Required = !fldData.Optional;
				errProv.FieldName = fldData.Name;
				errProviders.Add("YesNo", errProv);

				// DefValue is compared with the enum's number as text. Any other value, including
				// an empty one, leaves yn.Value as the new YesNoGroup set it.
				if (fldData.DefValue == ((int)YesNo.Yes).ToString())
				{
					yn.Value = YesNo.Yes;
				}

				if (fldData.DefValue == ((int)YesNo.No).ToString())
				{
					yn.Value = YesNo.No;
				}
			}
		}

		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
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
			this.SuspendLayout();
			// 
			// pnlControlPanel
			// 
			this.pnlControlPanel.Name = "pnlControlPanel";
			this.pnlControlPanel.Size = new System.Drawing.Size(850, 190);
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
			this.txtScope.Name = "txtScope";
			this.txtScope.Size = new System.Drawing.Size(648, 48);
			this.txtScope.TabIndex = 1;
			this.txtScope.Multiline = true;
			this.txtScope.ScrollBars = ScrollBars.Vertical;
			this.txtScope.Text = "";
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
			this.txtPrice.Text = "";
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
			this.txtRangeLo.Size = new System.Drawing.Size(90, 20);
			this.txtRangeLo.TabIndex = 5;
			this.txtRangeLo.Text = "";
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
			this.txtRangeHi.Size = new System.Drawing.Size(90, 20);
			this.txtRangeHi.TabIndex = 7;
			this.txtRangeHi.Text = "";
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
			this.lblYesNoTitle.Location = new System.Drawing.Point(8, 152);
			this.lblYesNoTitle.Name = "lblYesNoTitle";
			this.lblYesNoTitle.Size = new System.Drawing.Size(120, 16);
			this.lblYesNoTitle.TabIndex = 0;
			this.lblYesNoTitle.Text = "Разделяне на партиди";
			// 
			// lblYesNoText
			// 
			this.lblYesNoText.Location = new System.Drawing.Point(8, 176);
			this.lblYesNoText.Name = "lblYesNoText";
			this.lblYesNoText.Size = new System.Drawing.Size(336, 16);
			this.lblYesNoText.TabIndex = 1;
			this.lblYesNoText.Text = "(за информация относно партидите използвайте Приложение Б толкова пъти, колкото е броят на партидите)";
			// 
			// ScopeAndPriceControl
			// 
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
			this.Name = "ScopeAndPriceControl";
			this.Size = new System.Drawing.Size(664, 208);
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
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// First runs each provider's own checks, then adds cross-field errors, and only at the end
		/// calls SetErrors on every provider so both kinds show together. retVal only turns false
		/// and never stops the checks, so every error is collected in one pass.
		/// </summary>
		public override bool ValidateData()
		{
			bool retVal = true;
			foreach (ErrorProviderControl errProv in errProviders.Values)
			{
				if (!errProv.Validate())
				{
					retVal = false;
				}
			}

			// A price and a range exclude each other. With a price entered, text in either range
			// box is flagged, and the price needs a currency.
			if (txtPrice.Text.Trim().Length > 0)
			{
				if (hasRange)
				{
					if (txtRangeLo.Text.Trim().Length > 0)
					{
						((ErrorProviderControl)errProviders["PriceRangeLo"]).AddCustomError(Resources.ResMan.GetString("errCtrlSAPJustOne"));
						retVal = false;
					}
					
					if (txtRangeHi.Text.Trim().Length > 0)
					{
						((ErrorProviderControl)errProviders["PriceRangeHi"]).AddCustomError(Resources.ResMan.GetString("errCtrlSAPJustOne"));
						retVal = false;
					}
				}

				// An empty Value means that no currency has been chosen.
				if (priceCurrency.Value.Equals(""))
				{
					((ErrorProviderControl)errProviders["PriceCurr"]).AddCustomError(Resources.ResMan.GetString("errCtrlPriceNoCurr"));
					retVal = false;
				}
			}
			else
			{
				// With no price, a range needs both ends, and the empty end is flagged; for
				// example, Lo empty with Hi "500" flags PriceRangeLo. When both ends hold
				// decimals, they go to CompareDecimals with "GTE", and a true result is flagged on
				// PriceRangeHi. Text that is not a decimal is left to the providers' Decimal
				// check.
				if (hasRange && (txtRangeLo.Text.Trim().Length > 0 || txtRangeHi.Text.Trim().Length > 0))
				{
					if (txtRangeLo.Text.Trim().Length == 0 && txtRangeHi.Text.Trim().Length > 0)
					{
						((ErrorProviderControl)errProviders["PriceRangeLo"]).AddCustomError(Resources.ResMan.GetString("errCtrlSAPNoRange"));
						retVal = false;
					}
					else if (txtRangeLo.Text.Trim().Length > 0 && txtRangeHi.Text.Trim().Length == 0)
					{
						((ErrorProviderControl)errProviders["PriceRangeHi"]).AddCustomError(Resources.ResMan.GetString("errCtrlSAPNoRange"));
						retVal = false;
					}
					else if (Validation.IsDecimal(txtRangeLo.Text) && 
						Validation.IsDecimal(txtRangeHi.Text) &&
						Validation.CompareDecimals(txtRangeLo.Text, txtRangeHi.Text, "GTE"))
					{
						((ErrorProviderControl)errProviders["PriceRangeHi"]).AddCustomError(Resources.ResMan.GetString("errCtrlSAPRange"));
						retVal = false;
					}

					// Any entered range end also requires the range currency.
					if (priceRangeCurrency.Value.Equals(""))
					{
						((ErrorProviderControl)errProviders["PriceRangeCurr"]).AddCustomError(Resources.ResMan.GetString("errCtrlPriceNoCurr"));
						retVal = false;
					}
				}
			}

			// The reverse checks: a currency chosen with no amount is flagged on that currency's
			// provider. This applies to the price, and to the range when it is on.
			if (txtPrice.Text.Trim().Length == 0 && !priceCurrency.Value.Equals(""))
			{
				((ErrorProviderControl)errProviders["PriceCurr"]).AddCustomError(Resources.ResMan.GetString("errCtrlPriceNoPrice"));
				retVal = false;
			}
	
			if (hasRange && txtRangeLo.Text.Trim().Length == 0 && txtRangeHi.Text.Trim().Length == 0 && !priceRangeCurrency.Value.Equals(""))
			{
				((ErrorProviderControl)errProviders["PriceRangeCurr"]).AddCustomError(Resources.ResMan.GetString("errCtrlPriceNoPrice"));
				retVal = false;
			}

			// Shows both the providers' own errors and the custom errors added above.
			foreach (ErrorProviderControl errProv in errProviders.Values)
			{
				errProv.SetErrors();
			}

			return retVal;
		}

		/// <summary>
		/// Loads saved values for each key present, and a missing key leaves the control unchanged.
		/// Unlike GetData it does not consult the field table, and it fills the range boxes even
		/// when they are hidden.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if (htData.ContainsKey("Scope"))
			{
				txtScope.Text = htData["Scope"].ToString();
			}
			if (htData.ContainsKey("Price"))
			{
				txtPrice.Text = htData["Price"].ToString();
			}
			if (htData.ContainsKey("PriceCurr"))
			{
				priceCurrency.Value = htData["PriceCurr"].ToString();
			}
			if (htData.ContainsKey("PriceRangeLo"))
			{
				txtRangeLo.Text = htData["PriceRangeLo"].ToString();
			}
			if (htData.ContainsKey("PriceRangeHi"))
			{
				txtRangeHi.Text = htData["PriceRangeHi"].ToString();
			}
			if (htData.ContainsKey("PriceRangeCurr"))
			{
				priceRangeCurrency.Value = htData["PriceRangeCurr"].ToString();
			}
			if (htData.ContainsKey("YesNo"))
			{
				// A stored value that is not the Yes or No number resets the group to NotSelected.
				if (htData["YesNo"].ToString() == ((int)YesNo.Yes).ToString())
				{
					yn.Value = YesNo.Yes;
				}
				else if (htData["YesNo"].ToString() == ((int)YesNo.No).ToString())
				{
					yn.Value = YesNo.No;
				}
				else
				{
					yn.Value = YesNo.NotSelected;
				}
			}
		}

		/// <summary>
		/// Builds the returned keys from the field table, not from hasRange, so configured range
		/// keys are returned with whatever text their hidden boxes hold.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();
			if (htFields.ContainsKey("Scope"))
			{
				htData.Add("Scope", txtScope.Text);
			}
			if (htFields.ContainsKey("Price"))
			{
				htData.Add("Price", txtPrice.Text);
			}
			if (htFields.ContainsKey("PriceCurr"))
			{
				htData.Add("PriceCurr", priceCurrency.Value);
			}
			if (htFields.ContainsKey("PriceRangeLo"))
			{
				htData.Add("PriceRangeLo", txtRangeLo.Text);
			}
			if (htFields.ContainsKey("PriceRangeHi"))
			{
				htData.Add("PriceRangeHi", txtRangeHi.Text);
			}
			if (htFields.ContainsKey("PriceRangeCurr"))
			{
				htData.Add("PriceRangeCurr", priceRangeCurrency.Value);
			}
			if (htFields.ContainsKey("YesNo"))
			{
				// NotSelected is saved as an empty string. Any other answer is saved as its enum
				// number, in the same form SetData reads back.
				htData.Add("YesNo", yn.Value == YesNo.NotSelected ? "" : ((int)yn.Value).ToString());
			}
			return htData;
		}
		
		/// <summary>
		/// Resets IsClipped and PrintHeight, lets PrintContent add each printed part's height, then
		/// adds one Offset of padding if anything printed. Finally it frames the area from P.Y +
		/// TopOffset down to that height. For example, content 120 high with an Offset of 5 gives
		/// PrintHeight 125 and a frame 125 - TopOffset tall.
		/// </summary>
		public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
		{
			IsClipped = false;
			PrintHeight = 0;

			PrintContent(g, P, Width, Height);

			PrintHeight = PrintHeight + (PrintHeight > 0 ? Offset : 0);

			Printing.PrintRectangle(g,
				P.X, 
				P.Y + TopOffset, 
				Width, 
				PrintHeight - TopOffset);
		}

		/// <summary>
		/// Prints the title, optional scope, header, price line, optional range line and optional
		/// yes/no block from top to bottom. Each part starts PrintHeight below the top, after which
		/// PrintHeight grows and currHeight, the space left, shrinks by what it used. It returns at
		/// the first clipped part and leaves IsClipped set for Print.
		/// </summary>
		private void PrintContent(Graphics g, Point P, int Width, int Height)
		{
			int currHeight = Height;
			// Leaves an Offset margin on both sides, and every part starts at P.X + Offset.
			int currWidth = Width - 2 * Offset;

			int printWidth;
			printWidth = currWidth ;

			// print title
			int titleHeight = Printing.PrintString(
				g, 
				lblTitle.Text, 
				new Rectangle(P.X+Offset, P.Y+Offset, printWidth, currHeight),
				this.LabelFontBold, 
				ref IsClipped);

			PrintHeight = PrintHeight + titleHeight;
			currHeight = currHeight - titleHeight;

			if (IsClipped)
			{
				return;
			}

			// print scope multiline textbox
			int scopeHeight;
			if (hasScope)
			{
				// scopeNumRows goes to the PrintString overload that takes a row count.
				scopeHeight = Printing.PrintString (
					g,
					txtScope.Text,
					new Rectangle (P.X+Offset, P.Y+Offset+PrintHeight, currWidth, currHeight),
					this.TextFont, 
					scopeNumRows,
					ref IsClipped);
				PrintHeight = PrintHeight + scopeHeight;
				currHeight = currHeight - scopeHeight;

				if (IsClipped)
				{
					return;
				}
			}

			int headerTextHeight = Printing.PrintString(
				g, 
				lblHeaderText.Text, 
				new Rectangle(P.X+Offset, P.Y+Offset+PrintHeight, printWidth, currHeight),
				this.LabelFont, 
				ref IsClipped);

			PrintHeight = PrintHeight + headerTextHeight;
			currHeight = currHeight - headerTextHeight;


			if (IsClipped)
			{
				return;
			}

			// One line made of the label, the price text through Utils.getPrintString, three
			// spaces, then the picker's Label and CurrencyText.
			System.Text.StringBuilder price = new System.Text.StringBuilder();
			price.Append(lblPrice.Text);
			price.Append(" ");
			price.Append(Utils.getPrintString(txtPrice.Text));
			price.Append("   ");
			price.Append(priceCurrency.Label);
			price.Append(priceCurrency.CurrencyText);
			
			int priceHeight = Printing.PrintString(
				g,
				price.ToString(),
				new Rectangle(P.X+Offset, P.Y+Offset+PrintHeight, currWidth, currHeight),
				this.LabelFont,
				ref IsClipped);
			PrintHeight = PrintHeight + priceHeight;
			currHeight = currHeight - priceHeight;

			if (IsClipped)
			{
				return;
			}

			if (hasRange)
			{
				// Same layout as the price line: the low label, the low amount, the high label,
				// the high amount, then the range currency.
				System.Text.StringBuilder priceRange = new System.Text.StringBuilder();
				priceRange.Append(lblRangeLo.Text);
				priceRange.Append(" ");
				priceRange.Append(Utils.getPrintString(txtRangeLo.Text));
				priceRange.Append(" ");
				priceRange.Append(lblRangeHi.Text);
				priceRange.Append(" ");
				priceRange.Append(Utils.getPrintString(txtRangeHi.Text));
				priceRange.Append("   ");
				priceRange.Append(priceRangeCurrency.Label);
				priceRange.Append(priceRangeCurrency.CurrencyText);

				int priceRangeHeight = Printing.PrintString(
					g, 
					priceRange.ToString(),
					new Rectangle(P.X+Offset, P.Y + Offset + PrintHeight, currWidth, currHeight),
					this.LabelFont,
					ref IsClipped);
				PrintHeight = PrintedHeight + priceRangeHeight + Offset;
				currHeight = currHeight - priceRangeHeight - Offset;

				if (IsClipped)
				{
					return;
				}
			}

			// print YesNo
			if (hasYesNo)
			{
				int yesNoTitleWidth;
				yesNoTitleWidth = currWidth ;

				if (hasYesNo)
				{
					// The yes/no boxes are drawn GroupYesNoOffset in from the right edge. The
					// title's wrap width shrinks by the same amount so the text stays to their
					// left.
					Printing.PrintYesNoGroup(
						g,
						new Point (P.X + Width - GroupYesNoOffset, P.Y+Offset+PrintHeight),
						yn.Value);

					yesNoTitleWidth = currWidth - GroupYesNoOffset;
				}

				int yesNoTitleHeight = Printing.PrintString (
					g, 
					lblYesNoTitle.Text,
					new Rectangle (P.X + Offset, P.Y + Offset+PrintHeight, yesNoTitleWidth, currHeight),
					this.LabelFontBold,
					ref IsClipped);

				PrintHeight = PrintHeight + yesNoTitleHeight;
				currHeight = currHeight - yesNoTitleHeight;

				// Clipping is checked only after both the title and the text have printed.
				int yesNoTextHeight = Printing.PrintString (
					g, 
					lblYesNoText.Text,
					new Rectangle (P.X + Offset, P.Y + Offset+PrintHeight, currWidth, currHeight),
					this.LabelFont,
					ref IsClipped);

				PrintHeight = PrintHeight + yesNoTextHeight;
				currHeight = currHeight - yesNoTextHeight;

				if (IsClipped)
				{
					return;
				}
			}		
		}

		/// <summary>
		/// Stacks the visible rows from y = 20. Each row sits at the running ControlHeight, which
		/// then grows by the row's height plus 10, and hidden parts are made invisible. For
		/// example, a title measured 18 high puts the next row at 20 + 18 + 10 = 48. Ends with 20
		/// of bottom padding and BaseDraw.
		/// </summary>
		public override void ControlLoad(){
			this.titleWidth = 700;
			ControlHeight = 20;
			Font boldFont;
			boldFont = new Font(Font, FontStyle.Bold);
			SizeF sz;
			sz = g.MeasureString(lblTitle.Text, boldFont,titleWidth);
			lblTitle.Font = boldFont;
			lblTitle.Size = new Size(titleWidth, (int)sz.Height);
			lblTitle.Location = new Point(20,ControlHeight);
			ControlHeight += lblTitle.Height+10;

			if (hasScope)
			{
				// Sixteen pixels per row, so 3 rows give a box 48 high and move the next row 58
				// lower.
				txtScope.Size = new Size(700, (scopeNumRows * 16));
				txtScope.Location = new Point(20, ControlHeight);
				ControlHeight += txtScope.Height + 10;
			}
			else
			{
				txtScope.Visible = false;
			}

			// -- normal font
			Font normalFont;
			normalFont = new Font(Font, FontStyle.Regular);

			//title 2
			SizeF sz2 = g.MeasureString(lblHeaderText.Text, normalFont, titleWidth);
			lblHeaderText.Font = normalFont;
			lblHeaderText.Size = new Size((int)sz2.Width + 10, (int)sz2.Height);
			lblHeaderText.Location = new Point(20,ControlHeight);
			ControlHeight += lblHeaderText.Height + 10;

			// --- PRICE LINE
			SizeF szPrice = g.MeasureString(lblPrice.Text, normalFont);
			lblPrice.Font = normalFont;
			lblPrice.Size = new Size(((int)szPrice.Width + 10),(int)szPrice.Height);
			lblPrice.Location = new Point(20,ControlHeight);
			txtPrice.Location = new Point(20 + lblPrice.Width,ControlHeight);
			int x = 390;
			priceCurrency.Location = new Point(x, ControlHeight);
			ControlHeight += txtPrice.Height + 10;

			if (hasRange)
			{
				// --- RANGE LINE
				SizeF szRange = g.MeasureString (lblRangeLo.Text, normalFont);
				int labelWidth = 20;
				lblRangeLo.Font = normalFont;
				lblRangeLo.Size = new Size((int)szRange.Width + 10,(int)szRange.Height);
				lblRangeLo.Location = new Point (20, ControlHeight);
				labelWidth += lblRangeLo.Width;
				txtRangeLo.Location = new Point(labelWidth, ControlHeight);

				labelWidth += txtRangeLo.Width;
				SizeF hi = g.MeasureString(lblRangeHi.Text, normalFont);
				lblRangeHi.Font = normalFont;
				lblRangeHi.Size = new Size((int)hi.Width + 10,(int)hi.Height);
				lblRangeHi.Location = new Point(labelWidth + 10,ControlHeight);
				labelWidth += lblRangeHi.Width + 10;
				txtRangeHi.Location = new Point(labelWidth,ControlHeight); 
				priceRangeCurrency.Location = new Point(x, ControlHeight);
				ControlHeight += lblRangeLo.Height + 10;
			}

			// ---- YesNo line
			if (hasYesNo)
			{
				yn.Visible = true;
				// Right-aligns the group to end at x = 720 and gives the title the space to its
				// left. For example, a group 100 wide sits at 620, and the title gets 600.
				int yesNoX = 720 - yn.Width;
				yn.Location = new Point (yesNoX, ControlHeight + 10);
				titleWidth = yesNoX - 20;
				boldFont = new Font(Font, FontStyle.Bold);
				sz = g.MeasureString(lblYesNoTitle.Text, boldFont, titleWidth);
				lblYesNoTitle.Font = boldFont;
				lblYesNoTitle.Size = new Size(titleWidth, (int)sz.Height);
				lblYesNoTitle.Location = new Point (20, ControlHeight+10);
				ControlHeight += lblYesNoTitle.Height+10;

				normalFont = new Font(Font, FontStyle.Regular);
				SizeF sz4 = g.MeasureString(lblYesNoText.Text, normalFont, 720);
				lblYesNoText.Font = normalFont;
				lblYesNoText.Size = new Size(700, (int)sz4.Height);
				lblYesNoText.Location = new Point (20, ControlHeight);
				ControlHeight += lblYesNoText.Height;
			}
			else
			{
				// With no yes/no group, the designer labels are hidden and add no height.
				lblYesNoTitle.Visible = false;
				lblYesNoText.Visible = false;
			}
			ControlHeight += 20;
			BaseDraw();
		}
	}
}
