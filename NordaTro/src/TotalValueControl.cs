/*
 * Builds a form section for entering a contract's total value as either one amount or a
 * lowest/highest offer range, with an optional initial value, a currency selector and an optional
 * publish choice. The constructor reads display properties and a field map, and the field map
 * decides which inputs get validators and which keys GetData returns. ValidateData runs each
 * field's own validator, then adds cross-field rules, and only then applies all errors.
 * ControlLoad stacks the visible parts vertically and accumulates ControlHeight. Print lays out
 * the same parts on a page and stops as soon as one is clipped.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NordaTro
{
	public class TotalValueControl : BaseControl
	{
		private System.Windows.Forms.Label lblFooter;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblValueSubText;
		private System.Windows.Forms.Label lblOfferLow;
		private System.Windows.Forms.TextBox txtOfferLow;
		private System.Windows.Forms.Label lblOfferHigh;
		private System.Windows.Forms.TextBox txtOfferHigh;
		private System.Windows.Forms.Label lblOfferExt;
		private System.Windows.Forms.TextBox txtInitalValue;
		private System.Windows.Forms.Label lblInitialValue;
		private System.Windows.Forms.Label lblInitalValueSubText;

		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Kept only for measuring text in ControlLoad; Print gets its own Graphics parameter,
		/// which hides this field there.
		/// </summary>
		private System.Drawing.Graphics g;

		/// <summary>
		/// Replaced by the constructor's map in SetFields; GetData returns only the keys present
		/// here.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// Set only when the "Required" property is "1". It asks ValidateData to demand at least
		/// one of Value, OfferLow or OfferHigh.
		/// </summary>
		private bool required = false;
		private NordaTro.CustomControls.CurrencySelector currency;
		private NordaTro.CustomControls.Publish pbl;
		/// <summary>
		/// Guards every use of pbl, which is created only when a "Publish" field is configured.
		/// </summary>
		private bool hasPublish= false;
		
		public TotalValueControl(System.Drawing.Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Add any constructor code after InitializeComponent call
			this.g = g;
			// The currency selector must exist before SetFields. Setting a text box's Text there
			// raises TextChanged, and each handler calls enableCurrency, which reads currency.
			currency = new NordaTro.CustomControls.CurrencySelector();
			// Starts disabled; enableCurrency turns it on as soon as any amount box holds text.
			currency.Enabled = false;
			Controls.Add(currency);
			Controls.SetChildIndex(currency,0);
			SetProperties(htProperties);
			SetFields(htFields);
		}
		
		private void SetProperties(Hashtable htProperties)
		{
			// A missing Title, FooterText, ValueSubText or InitialValueSubText hides that label. A
			// missing ValueText or InitialValueText keeps the label's designer text.
			if(htProperties.ContainsKey("Title"))
				lblTitle.Text = htProperties["Title"].ToString();
			else
				lblTitle.Visible = false;
			// A "|" in the footer text marks a line break, so "a|b" shows on two lines.
			if(htProperties.ContainsKey("FooterText"))		
				lblFooter.Text = htProperties["FooterText"].ToString().Replace("|",Environment.NewLine);
			else
				lblFooter.Visible = false;
			if(htProperties.ContainsKey("ValueSubText"))		
				lblValueSubText.Text = htProperties["ValueSubText"].ToString();
			else
				lblValueSubText.Visible = false;
			if(htProperties.ContainsKey("ValueText"))		
				lblValue.Text = htProperties["ValueText"].ToString();
			if(htProperties.ContainsKey("InitialValueText"))		
				lblInitialValue.Text = htProperties["InitialValueText"].ToString();
			if(htProperties.ContainsKey("InitialValueSubText"))		
				lblInitalValueSubText.Text = htProperties["InitialValueSubText"].ToString();
			else
				lblInitalValueSubText.Visible = false;
			// Any value other than exactly "1" leaves required false.
			if(htProperties.ContainsKey("Required")
				&& htProperties["Required"].ToString() == "1")
				required = true;
		}

		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;

			TELVEVEL.Common.FieldData fld;

			// Each numeric field is filled with its default and registered under its own key with
			// a decimal validator that has a minimum of "0" and is required unless the field is
			// optional. Only a missing InitialValue hides its inputs; the other inputs stay
			// visible when their field is absent.
			if(htFields.ContainsKey("InitialValue")) 
			{
				fld = (TELVEVEL.Common.FieldData)htFields["InitialValue"];
				txtInitalValue.Text = fld.DefValue;
				NordaTro.CustomControls.ErrorProviderControl ctrlProvider = new NordaTro.CustomControls.ErrorProviderControl(this,txtInitalValue);
				ctrlProvider.Decimal = true;
				ctrlProvider.MinValue = "0";
				ctrlProvider.FieldName = fld.Name;
				ctrlProvider.Required = !fld.Optional;
				errProviders.Add("InitialValue", ctrlProvider);
			}
			else 
			{
				lblInitialValue.Visible = false;
				txtInitalValue.Visible = false;
				lblInitalValueSubText.Visible = false;
			}

			if(htFields.ContainsKey("Value")) 
			{
				fld = (TELVEVEL.Common.FieldData)htFields["Value"];
				txtValue.Text = fld.DefValue;
				NordaTro.CustomControls.ErrorProviderControl ctrlProvider = new NordaTro.CustomControls.ErrorProviderControl(this,txtValue);
				ctrlProvider.Decimal = true;
				ctrlProvider.MinValue = "0";
				ctrlProvider.FieldName = fld.Name;
				ctrlProvider.Required = !fld.Optional;
				errProviders.Add("Value", ctrlProvider);
			}

			if(htFields.ContainsKey("OfferLow")) 
			{
				fld = (TELVEVEL.Common.FieldData)htFields["OfferLow"];
				txtOfferLow.Text = fld.DefValue;
				NordaTro.CustomControls.ErrorProviderControl ctrlProvider = new NordaTro.CustomControls.ErrorProviderControl(this,txtOfferLow);
				ctrlProvider.Decimal = true;
				ctrlProvider.MinValue = "0";
				ctrlProvider.FieldName = fld.Name;
				ctrlProvider.Required = !fld.Optional;
				errProviders.Add("OfferLow", ctrlProvider);
			}

			if(htFields.ContainsKey("OfferHigh")) 
			{
				fld = (TELVEVEL.Common.FieldData)htFields["OfferHigh"];
				txtOfferHigh.Text = fld.DefValue;
				NordaTro.CustomControls.ErrorProviderControl ctrlProvider = new NordaTro.CustomControls.ErrorProviderControl(this,txtOfferHigh);
				ctrlProvider.Decimal = true;
				ctrlProvider.MinValue = "0";
				ctrlProvider.FieldName = fld.Name;
				ctrlProvider.Required = !fld.Optional;
				errProviders.Add("OfferHigh", ctrlProvider);
			}

			// Currency gets a validator without decimal or minimum settings, only the required
			// flag.
			if(htFields.ContainsKey("Currency")) 
			{
				fld = (TELVEVEL.Common.FieldData)htFields["Currency"];
				currency.Value = fld.DefValue;
				NordaTro.CustomControls.ErrorProviderControl ctrlProvider = new NordaTro.CustomControls.ErrorProviderControl(this, currency);
				ctrlProvider.FieldName = fld.Name;
				ctrlProvider.Required = !fld.Optional;
				errProviders.Add("Currency", ctrlProvider);
			}
			if(htFields.ContainsKey("Publish")) 
			{
				// Inserted at child index 0 to put it at the front of the z-order, like the
				// currency selector in the constructor.
				pbl = new NordaTro.CustomControls.Publish();
				Controls.Add(pbl);
				Controls.SetChildIndex(pbl,0);
				hasPublish= true;
				// Registered so ValidateData can attach the "errPublish" message; no input control
				// is passed, only the Publish control.
				NordaTro.CustomControls.ErrorProviderControl ctrlProvider = new NordaTro.CustomControls.ErrorProviderControl(this, null, pbl);
				errProviders.Add("Publish", ctrlProvider);
			}
		}

		/// <summary>
		/// Returns false when any rule fails, and it still runs every later rule so that all errors
		/// are collected before they are set.
		/// </summary>
		public override bool ValidateData()
		{
			bool result = true;

			// First pass: each provider's own checks (decimal, minimum, required) for its single
			// field.
			foreach(object obj in errProviders.Values)
			{
				NordaTro.CustomControls.ErrorProviderControl ctrlProvider = (NordaTro.CustomControls.ErrorProviderControl)obj;
				if(!ctrlProvider.Validate())
				{
					result = false;
				}
			}

			if(required)
			{
				// With required set, leaving all three boxes empty marks all three with the same
				// message.
				if(txtValue.Text.Length == 0 && txtOfferLow.Text.Length == 0 && txtOfferHigh.Text.Length == 0) 
				{
					((NordaTro.CustomControls.ErrorProviderControl)errProviders["Value"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTotalValueRequired"));
					((NordaTro.CustomControls.ErrorProviderControl)errProviders["OfferHigh"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTotalValueRequired"));
					((NordaTro.CustomControls.ErrorProviderControl)errProviders["OfferLow"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTotalValueRequired"));
					result = false;
				}
			}

			// A single Value and an offer range exclude each other. For example, Value "100" with
			// OfferLow "80" flags Value and OfferLow but not the empty OfferHigh.
			if(txtValue.Text.Length > 0 && (txtOfferLow.Text.Length > 0 || txtOfferHigh.Text.Length > 0)) 
			{
				((NordaTro.CustomControls.ErrorProviderControl)errProviders["Value"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTotalValueMixed"));
				if(txtOfferLow.Text.Length > 0)
					((NordaTro.CustomControls.ErrorProviderControl)errProviders["OfferLow"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTotalValueMixed"));
				if(txtOfferHigh.Text.Length > 0)
					((NordaTro.CustomControls.ErrorProviderControl)errProviders["OfferHigh"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTotalValueMixed"));
				result = false;
			}

			// The range rules apply only when no single Value is given: one end without the other
			// flags the missing end.
			if(txtValue.Text.Length == 0) 
			{
				if(txtOfferLow.Text.Length > 0 && txtOfferHigh.Text.Length == 0) 
				{
					((NordaTro.CustomControls.ErrorProviderControl)errProviders["OfferHigh"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTotalValueOfferHigh"));
					result = false;
				}
				if(txtOfferLow.Text.Length == 0 && txtOfferHigh.Text.Length > 0) 
				{
					((NordaTro.CustomControls.ErrorProviderControl)errProviders["OfferLow"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTotalValueOfferLow"));
					result = false;
				}
				// Runs only when both ends parse as decimals. A pair such as low "500" and high
				// "300" satisfies the "GTE" comparison and flags OfferLow.
				if(TELVEVEL.Common.Validation.IsDecimal(txtOfferLow.Text) && TELVEVEL.Common.Validation.IsDecimal(txtOfferHigh.Text)
					&& TELVEVEL.Common.Validation.CompareDecimals(txtOfferLow.Text, txtOfferHigh.Text, "GTE")) 
				{
					((NordaTro.CustomControls.ErrorProviderControl)errProviders["OfferLow"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTotalValueOffersCompare"));
					result = false;
				}
			}
			// A publish choice is needed once any of Value, OfferLow or OfferHigh has text. The
			// initial value does not count here.
			if(hasPublish && pbl.Value == TELVEVEL.Common.YesNo.NotSelected && (txtValue.Text.Length >0 || txtOfferLow.Text.Length >0 || txtOfferHigh.Text.Length >0)) 
			{
				((NordaTro.CustomControls.ErrorProviderControl)errProviders["Publish"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errPublish"));
				result = false;
			}
			// SetErrors is called on every provider only after all rules have run, so the custom
			// errors added above are included.
			foreach(object obj in errProviders.Values)
			{
				NordaTro.CustomControls.ErrorProviderControl ctrlProvider = (NordaTro.CustomControls.ErrorProviderControl)obj;
				ctrlProvider.SetErrors();
			}
			return result;
		}

		/// <summary>
		/// Missing or null keys leave the current contents unchanged, so a partial map updates only
		/// the fields it names.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if(htData.ContainsKey("InitialValue") && htData["InitialValue"] != null) 
			{
				txtInitalValue.Text = htData["InitialValue"].ToString();
			}
			if(htData.ContainsKey("Value") && htData["Value"] != null) 
			{
				txtValue.Text = htData["Value"].ToString();
			}
			if(htData.ContainsKey("OfferLow") && htData["OfferLow"] != null) 
			{
				txtOfferLow.Text = htData["OfferLow"].ToString();
			}
			if(htData.ContainsKey("OfferHigh") && htData["OfferHigh"] != null) 
			{
				txtOfferHigh.Text = htData["OfferHigh"].ToString();
			}
			if(htData.ContainsKey("Currency") && htData["Currency"] != null) 
			{
				currency.Value = htData["Currency"].ToString();
			}
			if(htData.ContainsKey("Publish")  && htData["Publish"] != null) 
			{
				// Publish arrives as the enum's numeric text. Any other text, including an empty
				// string, maps to NotSelected.
				if(htData["Publish"].ToString() == ((int) TELVEVEL.Common.YesNo.Yes).ToString())
					pbl.Value = TELVEVEL.Common.YesNo.Yes;
				else if (htData["Publish"].ToString() == ((int) TELVEVEL.Common.YesNo.No).ToString())
						pbl.Value = TELVEVEL.Common.YesNo.No;
					else pbl.Value = TELVEVEL.Common.YesNo.NotSelected;
			}
		}

		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();

			// The text boxes are returned as raw strings, empty when blank. Validation is
			// separate, so callers should call ValidateData first.
			if(htFields.ContainsKey("InitialValue")) 
			{
				htData.Add("InitialValue", txtInitalValue.Text);
			}
			if(htFields.ContainsKey("Value")) 
			{
				htData.Add("Value", txtValue.Text);
			}
			if(htFields.ContainsKey("OfferLow")) 
			{
				htData.Add("OfferLow", txtOfferLow.Text);
			}
			if(htFields.ContainsKey("OfferHigh")) 
			{
				htData.Add("OfferHigh", txtOfferHigh.Text);
			}
			if(htFields.ContainsKey("Currency")) 
			{
				htData.Add("Currency", currency.Value);
			}
			if(htFields.ContainsKey("Publish")) 
			{
				// NotSelected is stored as an empty string and other values as their integer text,
				// which is the form SetData reads back.
				htData.Add("Publish", (pbl.Value == TELVEVEL.Common.YesNo.NotSelected) ? "":((int) pbl.Value).ToString());
			}
			return htData;
		}

		/// <summary>
		/// Lays out top to bottom from y = 20. Each block is placed at the current ControlHeight,
		/// which then grows by the block's height plus 10 pixels of spacing.
		/// </summary>
		public override void ControlLoad()
		{
			// Labels are given this full width, and MeasureString wraps their text at it to get
			// the height.
			int fieldMaxWidth = 700;
			ControlHeight = 20;
			
			Font boldFont = new Font(this.Font, FontStyle.Bold);
			Font italicFont = new Font(this.Font, FontStyle.Italic);
			
			SizeF sizeEntry;

			if(lblTitle.Visible)
			{
				sizeEntry = g.MeasureString(lblTitle.Text, boldFont, fieldMaxWidth);
				lblTitle.Font = boldFont;
				lblTitle.Size = new Size(fieldMaxWidth, (int)sizeEntry.Height);
				lblTitle.Location = new Point(20,ControlHeight);
				ControlHeight += lblTitle.Height + 10;
			}

			// The publish row is not measured. It gets a fixed 23-pixel height plus 10 pixels
			// above it.
			int toolHeight = 23;
			if(hasPublish)
			{
				pbl.Location = new Point(20,ControlHeight+10);
				ControlHeight = ControlHeight+10+toolHeight;
			}
			
			// Its text box is placed 10 pixels past the measured label text. A label 200 wide
			// starting at x = 20 ends at 220, so the box goes at 230.
			if(txtInitalValue.Visible)
			{
				sizeEntry = g.MeasureString(lblInitialValue.Text, this.Font, fieldMaxWidth);
				lblInitialValue.Font = this.Font;
				lblInitialValue.Size = new Size(fieldMaxWidth, (int)sizeEntry.Height);
				lblInitialValue.Location = new Point(20,ControlHeight);
				txtInitalValue.Location = new Point(30 + (int)sizeEntry.Width,ControlHeight);
				ControlHeight += lblInitialValue.Height + 10;

				if(lblInitalValueSubText.Visible)
				{
					sizeEntry = g.MeasureString(lblInitalValueSubText.Text, italicFont, fieldMaxWidth);
					lblInitalValueSubText.Font = italicFont;
					lblInitalValueSubText.Size = new Size(fieldMaxWidth, (int)sizeEntry.Height);
					lblInitalValueSubText.Location = new Point(20,ControlHeight);
					ControlHeight += lblInitalValueSubText.Height + 10;
				}
			}

			// The value label is bold only when no title is shown, so it takes the title's place
			// as the heading.
			Font fontLbl = lblTitle.Visible ? this.Font : boldFont;
			sizeEntry = g.MeasureString(lblValue.Text, fontLbl, fieldMaxWidth);
			lblValue.Font = fontLbl;
			lblValue.Size = new Size(fieldMaxWidth, (int)sizeEntry.Height);
			lblValue.Location = new Point(20,ControlHeight);
			txtValue.Location = new Point(30 + (int)sizeEntry.Width,ControlHeight);
			ControlHeight += lblValue.Height + 10;

			if(lblValueSubText.Visible)
			{
				sizeEntry = g.MeasureString(lblValueSubText.Text, italicFont, fieldMaxWidth);
				lblValueSubText.Font = italicFont;
				lblValueSubText.Size = new Size(fieldMaxWidth, (int)sizeEntry.Height);
				lblValueSubText.Location = new Point(20,ControlHeight);
				ControlHeight += lblValueSubText.Height + 10;
			}

			// The offer row runs left to right, and locX carries the x position from each part to
			// the next.
			int locX = 20;
			sizeEntry = g.MeasureString(lblOfferLow.Text, this.Font, fieldMaxWidth);
			lblOfferLow.Font = this.Font;
			lblOfferLow.Size = new Size(fieldMaxWidth, (int)sizeEntry.Height);
			lblOfferLow.Location = new Point(locX,ControlHeight);
			locX += lblOfferLow.Width + 10;
			
			txtOfferLow.Location = new Point(locX,ControlHeight);
			locX += txtOfferLow.Width ;
			sizeEntry = g.MeasureString(lblOfferHigh.Text, this.Font, fieldMaxWidth);
			lblOfferHigh.Font = this.Font;
			lblOfferHigh.Size = new Size(fieldMaxWidth, (int)sizeEntry.Height);
			lblOfferHigh.Location = new Point(locX,ControlHeight);
			locX += lblOfferHigh.Width;

			txtOfferHigh.Location = new Point(locX,ControlHeight);
			locX += txtOfferHigh.Width ;
			sizeEntry = g.MeasureString(lblOfferExt.Text, this.Font, fieldMaxWidth);
			lblOfferExt.Font = this.Font;
			lblOfferExt.Size = new Size(fieldMaxWidth, (int)sizeEntry.Height);
			lblOfferExt.Location = new Point(locX,ControlHeight);
			// The whole offer row advances by one text box height, so labels taller than the box
			// are not allowed for.
			ControlHeight += txtOfferLow.Height + 10;

			currency.Location = new Point(20,ControlHeight);
			ControlHeight += currency.Height + 10;

			if(lblFooter.Visible) 
			{
				sizeEntry = g.MeasureString(lblFooter.Text, italicFont, fieldMaxWidth);
				lblFooter.Font = italicFont;
				lblFooter.Size = new Size(fieldMaxWidth, (int)sizeEntry.Height);
				lblFooter.Location = new Point(20,ControlHeight);
				ControlHeight = ControlHeight + lblFooter.Height + 10;
			}
			// Adds 10 pixels of bottom padding before BaseDraw, which is called last, once
			// ControlHeight holds the final height.
			ControlHeight += 10;

			BaseDraw();
		}

		/// <summary>
		/// Connected to the four amount boxes through their TextChanged handlers. Clearing every
		/// box disables the selector again.
		/// </summary>
		private void enableCurrency()
		{
			currency.Enabled = txtValue.Text.Length > 0 || txtOfferLow.Text.Length > 0
				|| txtOfferHigh.Text.Length > 0 || txtInitalValue.Text.Length > 0;
		}
		#region Component Designer generated code
	
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The four TextChanged handlers attached in InitializeComponent are removed whether or
			// not disposing is true.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			txtInitalValue.TextChanged -= new EventHandler(txtInitalValue_TextChanged);
			txtValue.TextChanged -= new EventHandler(txtValue_TextChanged);
			txtOfferLow.TextChanged -= new EventHandler(txtOfferLow_TextChanged);
			txtOfferHigh.TextChanged -= new EventHandler(txtOfferHigh_TextChanged);

			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblFooter = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.lblValue = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblValueSubText = new System.Windows.Forms.Label();
			this.lblOfferLow = new System.Windows.Forms.Label();
			this.txtOfferLow = new System.Windows.Forms.TextBox();
			this.lblOfferHigh = new System.Windows.Forms.Label();
			this.txtOfferHigh = new System.Windows.Forms.TextBox();
			this.lblOfferExt = new System.Windows.Forms.Label();
			this.txtInitalValue = new System.Windows.Forms.TextBox();
			this.lblInitialValue = new System.Windows.Forms.Label();
			this.lblInitalValueSubText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblFooter
			// 
			this.lblFooter.Location = new System.Drawing.Point(12, 344);
			this.lblFooter.Name = "lblFooter";
			this.lblFooter.Size = new System.Drawing.Size(130, 18);
			this.lblFooter.TabIndex = 9;
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(75, 264);
			this.txtValue.MaxLength = 15;
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(104, 21);
			this.txtValue.TabIndex = 8;
			this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
			// 
			// lblValue
			// 
			this.lblValue.Location = new System.Drawing.Point(12, 267);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(72, 23);
			this.lblValue.TabIndex = 7;
			this.lblValue.Text = "Стойност:";
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(12, 181);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(100, 23);
			this.lblTitle.TabIndex = 6;
			// 
			// lblValueSubText
			// 
			this.lblValueSubText.Location = new System.Drawing.Point(12, 290);
			this.lblValueSubText.Name = "lblValueSubText";
			this.lblValueSubText.Size = new System.Drawing.Size(806, 21);
			this.lblValueSubText.TabIndex = 10;
			this.lblValueSubText.Text = "(Моля, посочете общата стойност на обществената поръчка. За информация относно и" +
				"ндивидуални поръчки, моля, използвайте раздел V)";
			// 
			// lblOfferLow
			// 
			this.lblOfferLow.AutoSize = true;
			this.lblOfferLow.Location = new System.Drawing.Point(15, 324);
			this.lblOfferLow.Name = "lblOfferLow";
			this.lblOfferLow.Size = new System.Drawing.Size(139, 18);
			this.lblOfferLow.TabIndex = 11;
			this.lblOfferLow.Text = "или Най-ниска оферта:";
			// 
			// txtOfferLow
			// 
			this.txtOfferLow.Location = new System.Drawing.Point(160, 321);
			this.txtOfferLow.MaxLength = 15;
			this.txtOfferLow.Name = "txtOfferLow";
			this.txtOfferLow.Size = new System.Drawing.Size(104, 21);
			this.txtOfferLow.TabIndex = 12;
			this.txtOfferLow.TextChanged += new System.EventHandler(this.txtOfferLow_TextChanged);
			// 
			// lblOfferHigh
			// 
			this.lblOfferHigh.AutoSize = true;
			this.lblOfferHigh.Location = new System.Drawing.Point(279, 324);
			this.lblOfferHigh.Name = "lblOfferHigh";
			this.lblOfferHigh.Size = new System.Drawing.Size(130, 18);
			this.lblOfferHigh.TabIndex = 13;
			this.lblOfferHigh.Text = "/ Най-висока оферта:";
			// 
			// txtOfferHigh
			// 
			this.txtOfferHigh.Location = new System.Drawing.Point(415, 321);
			this.txtOfferHigh.MaxLength = 15;
			this.txtOfferHigh.Name = "txtOfferHigh";
			this.txtOfferHigh.Size = new System.Drawing.Size(104, 21);
			this.txtOfferHigh.TabIndex = 14;
			this.txtOfferHigh.TextChanged += new System.EventHandler(this.txtOfferHigh_TextChanged);
			// 
			// lblOfferExt
			// 
			this.lblOfferExt.AutoSize = true;
			this.lblOfferExt.Location = new System.Drawing.Point(525, 324);
			this.lblOfferExt.Name = "lblOfferExt";
			this.lblOfferExt.Size = new System.Drawing.Size(142, 18);
			this.lblOfferExt.TabIndex = 15;
			this.lblOfferExt.Text = "които са взети предвид";
			// 
			// txtInitalValue
			// 
			this.txtInitalValue.Location = new System.Drawing.Point(472, 201);
			this.txtInitalValue.MaxLength = 15;
			this.txtInitalValue.Name = "txtInitalValue";
			this.txtInitalValue.Size = new System.Drawing.Size(104, 21);
			this.txtInitalValue.TabIndex = 17;
			this.txtInitalValue.TextChanged += new System.EventHandler(this.txtInitalValue_TextChanged);
			// 
			// lblInitialValue
			// 
			this.lblInitialValue.Location = new System.Drawing.Point(12, 204);
			this.lblInitialValue.Name = "lblInitialValue";
			this.lblInitialValue.Size = new System.Drawing.Size(454, 23);
			this.lblInitialValue.TabIndex = 16;
			this.lblInitialValue.Text = "Първоначална обща прогнозна стойност на поръчката/обособената позиция:";
			// 
			// lblInitalValueSubText
			// 
			this.lblInitalValueSubText.Location = new System.Drawing.Point(12, 227);
			this.lblInitalValueSubText.Name = "lblInitalValueSubText";
			this.lblInitalValueSubText.Size = new System.Drawing.Size(792, 21);
			this.lblInitalValueSubText.TabIndex = 18;
			this.lblInitalValueSubText.Text = "(за рамкови споразумения или динамични системи за покупки – прогнозна обща макси" +
				"мална стойност за цялата продължителност на";
			// 
			// TotalValueControl
			// 
			this.Controls.Add(this.lblInitalValueSubText);
			this.Controls.Add(this.txtInitalValue);
			this.Controls.Add(this.lblInitialValue);
			this.Controls.Add(this.lblOfferExt);
			this.Controls.Add(this.txtOfferHigh);
			this.Controls.Add(this.lblOfferHigh);
			this.Controls.Add(this.txtOfferLow);
			this.Controls.Add(this.lblOfferLow);
			this.Controls.Add(this.lblValueSubText);
			this.Controls.Add(this.lblFooter);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.lblTitle);
			this.Name = "TotalValueControl";
			this.Size = new System.Drawing.Size(850, 389);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblValue, 0);
			this.Controls.SetChildIndex(this.txtValue, 0);
			this.Controls.SetChildIndex(this.lblFooter, 0);
			this.Controls.SetChildIndex(this.lblValueSubText, 0);
			this.Controls.SetChildIndex(this.lblOfferLow, 0);
			this.Controls.SetChildIndex(this.txtOfferLow, 0);
			this.Controls.SetChildIndex(this.lblOfferHigh, 0);
			this.Controls.SetChildIndex(this.txtOfferHigh, 0);
			this.Controls.SetChildIndex(this.lblOfferExt, 0);
			this.Controls.SetChildIndex(this.lblInitialValue, 0);
			this.Controls.SetChildIndex(this.txtInitalValue, 0);
			this.Controls.SetChildIndex(this.lblInitalValueSubText, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The four handlers below all do the same thing and exist so that each box can be wired on
		/// its own.
		/// </summary>
		private void txtValue_TextChanged(object sender, System.EventArgs e)
		{
			enableCurrency();
		}

		private void txtOfferLow_TextChanged(object sender, System.EventArgs e)
		{
			enableCurrency();
		}

		private void txtOfferHigh_TextChanged(object sender, System.EventArgs e)
		{
			enableCurrency();
		}

		private void txtInitalValue_TextChanged(object sender, System.EventArgs e)
		{
			enableCurrency();
		}

		/// <summary>
		/// Prints each block at p.Y + Offset + PrintHeight and subtracts its height from avHeight.
		/// It returns as soon as a block is clipped, so PrintHeight then holds the height that fit
		/// and no frame is drawn.
		/// </summary>
		public override void Print(System.Drawing.Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			// The offer and currency rows use columns a quarter of the inner width. With width 800
			// and Offset 10, the inner width is 780 and each column is 195.
			int totalValueWidth = width - Offset*2;
			int halfOfferWidth = totalValueWidth*25/100;
			IsClipped = false;
			PrintHeight = 0;

			SizeF size = new SizeF();
			int entrySize;
			if(lblTitle.Visible)
			{
				entrySize = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, totalValueWidth, avHeight), LabelFontBold, ref IsClipped);
				PrintHeight += entrySize;
				avHeight -= entrySize;
				if(IsClipped) return;
			}

			if(hasPublish)
			{
				Size entrySizePbl = TELVEVEL.Common.Printing.PrintYesNoPublish(g, new Point(p.X+Offset, p.Y+Offset+PrintHeight), pbl.Value, avHeight, ref IsClipped);
				PrintHeight += entrySizePbl.Height;
				avHeight -= entrySizePbl.Height;
				if(IsClipped) return;
			}
			if(txtInitalValue.Visible)
			{
				// The label is printed first so that size gets its width, and the value is printed
				// just to its right. Only the label's height advances the row.
				int initialValueSize = TELVEVEL.Common.Printing.PrintString(g, lblInitialValue.Text, new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, totalValueWidth, avHeight), LabelFont, ref IsClipped,ref size);
				int initalValueTextSize = TELVEVEL.Common.Printing.PrintString(g, txtInitalValue.Text, new Rectangle(p.X+Offset + (int) size.Width, p.Y+Offset+PrintHeight, totalValueWidth-(int) size.Width, avHeight), TextFont, ref IsClipped);

				PrintHeight += initialValueSize;
				avHeight -= initialValueSize;
				if(IsClipped) return;
			}
			
			int valueSize = TELVEVEL.Common.Printing.PrintString(g, lblValue.Text, new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, totalValueWidth, avHeight), LabelFont, ref IsClipped,ref size);
			int valueTextSize = TELVEVEL.Common.Printing.PrintString(g, txtValue.Text, new Rectangle(p.X+Offset + (int) size.Width, p.Y+Offset+PrintHeight, totalValueWidth-(int) size.Width, avHeight), TextFont, ref IsClipped);

			PrintHeight += valueSize;
			avHeight -= valueSize;
			if(IsClipped) return;
			
			if(lblValueSubText.Visible)
			{
				entrySize = TELVEVEL.Common.Printing.PrintString(g, lblValueSubText.Text, new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, totalValueWidth, avHeight), LabelFontItalic, ref IsClipped);
				PrintHeight += entrySize;
				avHeight -= entrySize;
				if(IsClipped) return;
			}

			// Label, low value, label and high value fill four quarter-width columns. Only the
			// first label's height advances PrintHeight.
			int offerLowSize = TELVEVEL.Common.Printing.PrintString(g, lblOfferLow.Text, new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, halfOfferWidth, avHeight), LabelFont, ref IsClipped);
			int offerLowValSize = TELVEVEL.Common.Printing.PrintString(g, txtOfferLow.Text, new Rectangle(p.X+Offset+halfOfferWidth, p.Y+Offset+PrintHeight, halfOfferWidth, avHeight), TextFont, ref IsClipped);
			int offerHighSize = TELVEVEL.Common.Printing.PrintString(g, lblOfferHigh.Text, new Rectangle(p.X+Offset+2*halfOfferWidth, p.Y+Offset+PrintHeight, halfOfferWidth, avHeight), LabelFont, ref IsClipped);
			int offerHighValSize = TELVEVEL.Common.Printing.PrintString(g, txtOfferHigh.Text, new Rectangle(p.X+Offset+3*halfOfferWidth, p.Y+Offset+PrintHeight, halfOfferWidth, avHeight), TextFont, ref IsClipped);

			PrintHeight += offerLowSize;
			avHeight -= offerLowSize;
			if(IsClipped) return;
			int offerSize = TELVEVEL.Common.Printing.PrintString(g, lblOfferExt.Text, new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, totalValueWidth, avHeight), LabelFont, ref IsClipped);
			PrintHeight += offerSize;
			avHeight -= offerSize;
			if(IsClipped) return;

			// Currency uses the same quarter-width columns, with the selector's label first and
			// its text second.
			int currencySize = TELVEVEL.Common.Printing.PrintString(g, currency.Label, new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, halfOfferWidth, avHeight), LabelFont, ref IsClipped);
			int currencyTextSize = TELVEVEL.Common.Printing.PrintString(g, currency.CurrencyText, new Rectangle(p.X+Offset+halfOfferWidth, p.Y+Offset+PrintHeight, halfOfferWidth, avHeight), TextFont, ref IsClipped);
			PrintHeight += currencySize;
			avHeight -= currencySize;
			if(IsClipped) return;
			if(lblFooter.Visible) 
			{
				entrySize = TELVEVEL.Common.Printing.PrintString(g, lblFooter.Text, new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, totalValueWidth, avHeight), LabelFontItalic, ref IsClipped);
				PrintHeight += entrySize;
				avHeight -= entrySize;
				if(IsClipped) return;
			}
			// Adds bottom padding only when something was printed. The frame then starts at p.Y +
			// topOffset and is topOffset shorter than PrintHeight.
			PrintHeight += PrintHeight > 0 ? Offset : 0;
			TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}
	}
}
