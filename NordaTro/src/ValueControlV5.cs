/*
 * Edits one numeric value, with an optional currency selector and an optional exchange-rate box,
 * on screen and in print. The constructor applies properties before fields, because SetFields
 * reads the allowZero flag that SetProperties sets. SetFields stores the field table, whose keys
 * decide which inputs are shown, validated and returned by GetData. ValidateData runs every
 * registered error provider and then checks the currency and rate against each other. ControlLoad
 * and Print both lay out only the visible parts. The currency change event keeps the rate box
 * enabled only for a currency other than BGN.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class ValueControlV5 : BaseControl
	{
	
		private Graphics g;
		/// <summary>
		/// Replaced by SetFields; GetData checks its keys to decide which entries to return.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		private CurrencySelector currency;
		/// <summary>
		/// Set only when the AllowZero property is "1". It makes zero an accepted value in the
		/// Value check.
		/// </summary>
		private bool allowZero = false;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Label lblValue;
		private Label lblFooter;
		private Label lblHeaderText;
		private TextBox txtCurrencyRate;
		private Label lblCurrencyRate;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ValueControlV5(Graphics g, Hashtable htProperties,  Hashtable htFields)
		{
			InitializeComponent();
			this.g = g;

			currency = new CurrencySelector();
			// Starts disabled; txtValue_TextChanged enables the selector once the value box has
			// text.
			currency.Enabled = false;
			currency.OnCurrencyChangeEvent += new CurrencySelector.CurrencyChangedEvent(OnCurrencyChangeEvent);

			Controls.Add(currency);
			// Child index 0 puts the selector at the front of the z-order.
			Controls.SetChildIndex(currency, 0);

			SetProperties(htProperties);
			SetFields(htFields);

		}

		/// <summary>
		/// Each missing caption key hides its label, and that visibility later decides what
		/// ControlLoad and Print lay out. When ValueText is absent, lblValue keeps its designer
		/// text.
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
			//case "Title":
			if(htProperties.ContainsKey("Title"))
				lblTitle.Text = htProperties["Title"].ToString();
			else
				lblTitle.Visible = false;
			//case "HeaderText":
			if(htProperties.ContainsKey("HeaderText"))
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			else
				lblHeaderText.Visible = false;
			//case "FooterText":
			if(htProperties.ContainsKey("FooterText"))
				lblFooter.Text = htProperties["FooterText"].ToString();
			else
				lblFooter.Visible = false;

			//case "ValueText":
			if(htProperties.ContainsKey("ValueText"))
				lblValue.Text = htProperties["ValueText"].ToString();
			//case "AllowZero"
			if(htProperties.ContainsKey("AllowZero") && htProperties["AllowZero"].ToString().Equals("1"))
				allowZero=true;
		}

		/// <summary>
		/// Each present field gets its default value and an ErrorProviderControl stored in
		/// errProviders under the field's key. The Currency field is handled before CurrencyRate,
		/// because the rate box's enabled state reads currency.Value.
		/// </summary>
		private void SetFields(Hashtable htFlds)
		{
			//Value field
			htFields = htFlds;
			if(htFields.ContainsKey("Value"))
			{
				FieldData f = (FieldData) htFields["Value"];
				//set default value
				txtValue.Text = f.DefValue;
				//initialize ErrorProvider
				ErrorProviderControl errorProvider = new ErrorProviderControl(this, txtValue);
				errorProvider.Decimal = true;
				// MinValueEqu with "0" is used when zero is allowed and MinValue with "0" when it
				// is not, so allowZero picks between the two bounds.
				if(allowZero)
					errorProvider.MinValueEqu = "0";
				else
					errorProvider.MinValue = "0";
				
				errorProvider.FieldName = f.Name;
				errorProvider.Required = !f.Optional;

				errProviders.Add("Value", errorProvider);
			}
			//CurrencyFiled
			if(htFields.ContainsKey("Currency"))
			{
				FieldData f = (FieldData) htFields["Currency"];
				currency.Value = f.DefValue;
				ErrorProviderControl errorProvider = new ErrorProviderControl(this, currency);
				errorProvider.FieldName = f.Name;
				errorProvider.Required = !f.Optional;
				errProviders.Add("Currency", errorProvider);
			}
			else
			{
				currency.Visible = false;
			}

            // The rate label and box are shown only when the field exists, and ValidateData uses
            // their visibility to know that a CurrencyRate provider is registered.
            if (htFields.ContainsKey("CurrencyRate"))
            {
                FieldData f = (FieldData)htFields["CurrencyRate"];
                txtCurrencyRate.Text = f.DefValue;
                txtCurrencyRate.Visible = true;
                // The rate box starts enabled only for a currency other than BGN.
                txtCurrencyRate.Enabled = currency.Value != "BGN";
                lblCurrencyRate.Visible = true;
                ErrorProviderControl errorProvider = new ErrorProviderControl(this, txtCurrencyRate);
                errorProvider.Decimal = true;
                errorProvider.FieldName = f.Name;
                errorProvider.Required = !f.Optional;
                errProviders.Add("CurrencyRate", errorProvider);
            }
            else
            {
                txtCurrencyRate.Visible = false;
                lblCurrencyRate.Visible = false;
            }

		}

		/// <summary>
		/// Every provider's Validate runs even after one fails, so all fields collect their errors.
		/// Then the cross checks run: a non-BGN currency needs a rate, and BGN must have none. For
		/// example, currency EUR with an empty rate adds the first custom error and returns false.
		/// SetErrors is called last so the custom errors are shown along with the rest.
		/// </summary>
		public override bool ValidateData()
		{
			bool valid = true;

			foreach(ErrorProviderControl err in errProviders.Values)
			{
				if(!err.Validate()){
					valid = false;
				}
			}

            if (txtCurrencyRate.Visible)
            {
                // The cast and lookup rely on SetFields having registered "CurrencyRate" whenever
                // the rate box is visible.
                if (!currency.Value.Equals("BGN") && txtCurrencyRate.Text.Length == 0)
                {
                    ((ErrorProviderControl)errProviders["CurrencyRate"]).AddCustomError(ResMan.GetString("errCtrlValueCurrencyRate"));
                    valid = false;
                }
                if (currency.Value.Equals("BGN") && txtCurrencyRate.Text.Length > 0)
                {
                    ((ErrorProviderControl)errProviders["CurrencyRate"]).AddCustomError(ResMan.GetString("errCtrlValueCurrencyRateNo"));
                    valid = false;
                }
            }
			foreach(ErrorProviderControl err in errProviders.Values)
			{
				err.SetErrors();
			}

			return valid;
		}

		/// <summary>
		/// Missing or null keys leave the current control values unchanged. An empty currency
		/// string is ignored, so the selector keeps its previous value.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			//Get value from hashtable and set value of:
			if(htData.ContainsKey("Value") && htData["Value"] != null )
			{
				txtValue.Text = htData["Value"].ToString();
			}

			if(htData.ContainsKey("Currency") && htData["Currency"] != null)
			{
				//currency data
				if(htData["Currency"].ToString().Length>0)
					currency.Value = htData["Currency"].ToString();
			}

            if (htData.ContainsKey("CurrencyRate") && htData["CurrencyRate"] != null)
            {
                //currencyRate data
                txtCurrencyRate.Text = htData["CurrencyRate"].ToString();
            }
		}

		/// <summary>
		/// Returns only keys listed in the field table, with values taken straight from the
		/// controls as text.
		/// </summary>
		public override Hashtable GetData()
		{
			//prepare hash for output
			Hashtable htOut = new Hashtable();

			if(htFields.ContainsKey("Value"))
			{
				htOut.Add("Value", txtValue.Text);
			}
			if(htFields.ContainsKey("Currency"))
			{
				htOut.Add("Currency", currency.Value);
			}
            if (htFields.ContainsKey("CurrencyRate"))
            {
                htOut.Add("CurrencyRate", txtCurrencyRate.Text);
            }
			return htOut;
		}

		#region RUN-TIME

		/// <summary>
		/// Starts at 10 and adds 10 more unless the border omits the top. Each visible block then
		/// adds its height plus 10, and the bottom padding is added unless the border omits the
		/// bottom.
		/// </summary>
		public override void ControlLoad()
		{
			ControlHeight = 10;

			// The top padding is added unless the border is NoTop or NoBottomTop.
			if(PanelBorderStyle != PanelBorder.NoTop && PanelBorderStyle != PanelBorder.NoBottomTop)
				ControlHeight += 10;

			Font fontLabel = new Font(this.Font, FontStyle.Bold);
			Font fontLabelItalic = new Font(this.Font, FontStyle.Italic);
			

			//Title field
			
			int labelWidth = 700;

			if(lblTitle.Visible)
			{
				SizeF sizeTitle = g.MeasureString(lblTitle.Text, fontLabel, labelWidth);
				lblTitle.Font = fontLabel;
				lblTitle.Size = new Size(labelWidth, (int) sizeTitle.Height );
				lblTitle.Location = new Point(20, ControlHeight);

				ControlHeight = ControlHeight + lblTitle.Height + 10;
			}
			//HeaderText 
			if(lblHeaderText.Visible)
			{
				SizeF sizeHeaderText= g.MeasureString(lblHeaderText.Text, this.Font, labelWidth);
				lblHeaderText.Font = this.Font;
				lblHeaderText.Size = new Size(labelWidth, (int) sizeHeaderText.Height );
				lblHeaderText.Location = new Point(20, ControlHeight);

				ControlHeight = ControlHeight + lblHeaderText.Height + 10;
			}

			//Value field
			Font valueFont = (lblTitle.Visible || lblHeaderText.Visible) ? this.Font : fontLabel;
			SizeF sizeValue = g.MeasureString(lblValue.Text, valueFont,labelWidth);
			lblValue.Font = valueFont;
			lblValue.Size = new Size(labelWidth, (int) sizeValue.Height );

			lblValue.Location = new Point(20, ControlHeight);
			// The text box starts 10 px after the measured caption width and the selector 10 px
			// after the text box. For example, a 60 px caption puts the box at x = 90 and, with
			// its designer width of 104, the selector at x = 204.
			txtValue.Location = new Point(30+(int)sizeValue.Width,ControlHeight);

			if(currency.Visible)
			{
				currency.Location = new Point(40+(int)sizeValue.Width+ txtValue.Width, ControlHeight);
			}

			// The value row takes a fixed 23 px plus a 10 px gap, whatever the caption's measured
			// height.
			ControlHeight = ControlHeight + 23 + 10;

            //Currency rate text
            if (txtCurrencyRate.Visible)
            {
                lblCurrencyRate.Location = new Point(20, ControlHeight);
                // The rate box starts right after the label's designer width and matches the value
                // box's width.
                txtCurrencyRate.Location = new Point(20 + lblCurrencyRate.Width, ControlHeight);
                txtCurrencyRate.Size = new Size(txtValue.Width, 23);
                ControlHeight = ControlHeight + 23 + 10;
            }
            
            //Footer text
            if(lblFooter.Visible)
			{
				SizeF sizeFooter =  g.MeasureString(lblFooter.Text, fontLabelItalic, labelWidth);
				lblFooter.Font = fontLabelItalic;
				lblFooter.Size = new Size(labelWidth, (int) sizeFooter.Height );
				lblFooter.Location = new Point(20, ControlHeight);

				ControlHeight = ControlHeight + lblFooter.Height + 10;
			}

			
			// The bottom padding is added unless the border is NoBottom or NoBottomTop.
			if(PanelBorderStyle != PanelBorder.NoBottom && PanelBorderStyle != PanelBorder.NoBottomTop )
				ControlHeight += 10;

			BaseDraw();
		}


		/// <summary>
		/// Splits the content width into columns of 45, 25, 20 and 10 percent for caption, value,
		/// currency caption and currency. For example, width 620 with Offset 10 gives 600, split as
		/// 270, 150, 120 and 60. Each later row prints only while nothing has been clipped, and
		/// avHeight shrinks by every height printed.
		/// </summary>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			//prepare
			int contWidth = width - 2*Offset;
			int labelWidth = contWidth*45/100;
			int textWidth = contWidth*25/100;
			int labelCurrencyWidth = contWidth*20/100;
			int currencyWidth = contWidth*10/100;



			//print first row with title
			IsClipped = false;
			PrintHeight = 0;

			//Title print
			if(lblTitle.Visible)
			{
				int titleHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle( p.X+Offset, p.Y+Offset+PrintHeight, contWidth, avHeight), LabelFontBold, ref IsClipped);
				PrintHeight += titleHeight;
				avHeight -= titleHeight;
			}
            //Header text
            if (!IsClipped && lblHeaderText.Visible)
            {
                int titleHeight = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, contWidth, avHeight), LabelFont, ref IsClipped);
                PrintHeight += titleHeight;
                avHeight -= titleHeight;
            }

            //Second rows
            if (!IsClipped)
            {
                Font valueFont = (lblTitle.Visible || lblHeaderText.Visible ) ? LabelFont : LabelFontBold;
                int valueHeight = Printing.PrintString(g, lblValue.Text, new Rectangle( p.X+Offset, p.Y+Offset+PrintHeight, labelWidth, avHeight), valueFont, ref IsClipped);
                int textHeight = Printing.PrintString(g, txtValue.Text, new Rectangle( p.X+Offset+labelWidth, p.Y+Offset+PrintHeight, textWidth, avHeight), TextFont, ref IsClipped);

                //print currency sign
                if(currency.Visible)
                {
                    int currencyLabelHeight = Printing.PrintString(g, currency.Label, new Rectangle( p.X+Offset+labelWidth+textWidth, p.Y+Offset+PrintHeight, labelCurrencyWidth, avHeight), LabelFont, ref IsClipped);
                    int currencyHeight = Printing.PrintString(g, currency.CurrencyText, new Rectangle( p.X + Offset + labelWidth + textWidth + labelCurrencyWidth, p.Y + Offset + PrintHeight, currencyWidth, avHeight), TextFont, ref IsClipped);
                }

                // The row advances by the caption's printed height only.
                PrintHeight += valueHeight;
                avHeight -= valueHeight;
            }

            //Currency rate row
            if (!IsClipped && txtCurrencyRate.Visible)
            {
                Printing.PrintString(g, lblCurrencyRate.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, labelWidth + textWidth, avHeight), LabelFont, ref IsClipped);
                int currencyRateHeight = Printing.PrintString(g, txtCurrencyRate.Text, new Rectangle(p.X + Offset + labelWidth + textWidth, p.Y + Offset + PrintHeight, labelCurrencyWidth+currencyWidth, avHeight), TextFont, 1,ref IsClipped);

                PrintHeight += currencyRateHeight;
                avHeight -= currencyRateHeight;

                // Adds one Offset of spacing after the rate row.
                PrintHeight += Offset;
                avHeight -= Offset;
            }
            //Footer row
            if (!IsClipped && lblFooter.Visible)
            {
                int footerHeight = Printing.PrintString(g, lblFooter.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, contWidth, avHeight), LabelFontItalic, ref IsClipped);
                PrintHeight += footerHeight;
                avHeight -= footerHeight;
            }


			// Bottom padding is added only if something was printed. Unlike the header control,
			// this border is drawn without a HasBorder check.
			PrintHeight += PrintHeight > 0 ? Offset : 0;
			Printing.PrintRectangle(g, p.X, p.Y+topOffset, width, PrintHeight-topOffset);
		}
		#endregion


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			//unsubscribe events
			txtValue.TextChanged -= new System.EventHandler(txtValue_TextChanged);
			currency.OnCurrencyChangeEvent -=new CurrencySelector.CurrencyChangedEvent(OnCurrencyChangeEvent);
			
			base.Dispose( disposing );
		}

		private void txtValue_TextChanged(object sender, System.EventArgs e)
		{
			// The selector's enabled state follows the value box only when the selector is shown.
			if(currency.Visible)
			{
				currency.Enabled = (txtValue.Text.Length>0);
			}
		}

		private void OnCurrencyChangeEvent(object source, EventArgs e)
		{
            // Any currency except BGN enables the rate entry; BGN clears it.
            txtCurrencyRate.Enabled = currency.Value != "BGN";
            if (currency.Value == "BGN")
                txtCurrencyRate.Text = "";
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblFooter = new System.Windows.Forms.Label();
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.txtCurrencyRate = new System.Windows.Forms.TextBox();
            this.lblCurrencyRate = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(12, 176);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(100, 23);
            this.lblTitle.TabIndex = 2;
            // 
            // txtValue
            // 
            this.txtValue.Location = new System.Drawing.Point(75, 196);
            this.txtValue.MaxLength = 15;
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(104, 21);
            this.txtValue.TabIndex = 4;
            this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
            // 
            // lblValue
            // 
            this.lblValue.Location = new System.Drawing.Point(12, 199);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(72, 23);
            this.lblValue.TabIndex = 3;
            this.lblValue.Text = "Стойност:";
            // 
            // lblFooter
            // 
            this.lblFooter.Location = new System.Drawing.Point(15, 241);
            this.lblFooter.Name = "lblFooter";
            this.lblFooter.Size = new System.Drawing.Size(130, 18);
            this.lblFooter.TabIndex = 5;
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(302, 176);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Size = new System.Drawing.Size(130, 18);
            this.lblHeaderText.TabIndex = 6;
            // 
            // txtCurrencyRate
            // 
            this.txtCurrencyRate.Location = new System.Drawing.Point(176, 278);
            this.txtCurrencyRate.MaxLength = 6;
            this.txtCurrencyRate.Name = "txtCurrencyRate";
            this.txtCurrencyRate.Size = new System.Drawing.Size(100, 21);
            this.txtCurrencyRate.TabIndex = 10;
            // 
            // lblCurrencyRate
            // 
            this.lblCurrencyRate.Location = new System.Drawing.Point(17, 281);
            this.lblCurrencyRate.Name = "lblCurrencyRate";
            this.lblCurrencyRate.Size = new System.Drawing.Size(153, 16);
            this.lblCurrencyRate.TabIndex = 9;
            this.lblCurrencyRate.Text = "Разменен курс към BGN:";
            // 
            // ValueControlV5
            // 
            this.Controls.Add(this.txtCurrencyRate);
            this.Controls.Add(this.lblCurrencyRate);
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.lblFooter);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblTitle);
            this.Name = "ValueControlV5";
            this.Size = new System.Drawing.Size(894, 381);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblValue, 0);
            this.Controls.SetChildIndex(this.txtValue, 0);
            this.Controls.SetChildIndex(this.lblFooter, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.Controls.SetChildIndex(this.lblCurrencyRate, 0);
            this.Controls.SetChildIndex(this.txtCurrencyRate, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
