/*
 * Builds a form panel that collects a price and its currency from two hashtables. Display
 * properties set the label texts, and field definitions decide whether "Price" and "PriceCurr"
 * exist, what their defaults are and which error providers are registered. SetData fills the text
 * box and the currency selector, and GetData returns only the keys the field definitions named.
 * ValidateData runs every registered provider, then adds the errors for a price and currency that
 * don't match, and then shows all errors. ControlLoad stacks the labels and inputs top to bottom,
 * measuring text with the Graphics given to the constructor, and Print writes the same lines to a
 * page.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using System.Resources;
using System.Windows.Forms;
using NordaTro.CustomControls;

namespace NordaTro
{

	public class PriceControl : NordaTro.BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblHeaderText;
		private System.Windows.Forms.Label lblPriceText;
		private System.Windows.Forms.TextBox txtPrice; 
		private System.Collections.Hashtable htFields = new Hashtable();
		private System.ComponentModel.Container components = null;
		private int titleWidth;
		/// <summary>
		/// Kept from the constructor so ControlLoad can measure label text; it must still be usable
		/// when layout runs.
		/// </summary>
		private System.Drawing.Graphics g;
		private NordaTro.CustomControls.CurrencySelector priceCurrency;

		public PriceControl( Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();
			this.g = g;

			// The selector is created before SetFields because SetFields attaches an error
			// provider to it.
			priceCurrency = new CurrencySelector();
			priceCurrency.TabStop = false;
			this.Controls.Add(priceCurrency);
			// Index 0 brings the selector to the front of the z-order, as InitializeComponent does
			// for the designer controls.
			this.Controls.SetChildIndex(priceCurrency, 0);

			SetProperties(htProperties);
			SetFields(htFields);
		}


		private void SetProperties(Hashtable htProperties)
		{			
			if (htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if (htProperties.ContainsKey("HeaderText"))
			{
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			}

			if (htProperties.ContainsKey("PriceText"))
			{
				lblPriceText.Text = htProperties["PriceText"].ToString();
			}
		}



		private void SetFields(Hashtable htFlds)
		{ 
			// Replaces the field table with the caller's; GetData later uses these keys to decide
			// which values to return.
			htFields = htFlds;
			FieldData fldData;

			if (htFields.ContainsKey("Price"))
			{
				fldData = (FieldData)htFields["Price"];
				txtPrice.Text = fldData.DefValue;

				ErrorProviderControl errProvider = new ErrorProviderControl(this, txtPrice);
				errProvider.Decimal = true;
				// A field that is not Optional becomes Required on its provider.
				errProvider.Required = !fldData.Optional;
				errProvider.FieldName = fldData.Name;
				errProviders.Add("Price", errProvider);
			}

			if (htFields.ContainsKey("PriceCurr"))
			{
				fldData = (FieldData)htFields["PriceCurr"];

				ErrorProviderControl errProvider = new ErrorProviderControl(this, priceCurrency);
				errProvider.Required = !fldData.Optional;
				errProvider.FieldName = fldData.Name;
				errProviders.Add("PriceCurr", errProvider);
			}
		
		}
		
		/// <summary> 
		/// Clean up any resources being used.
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
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.lblPriceText = new System.Windows.Forms.Label();
			this.txtPrice = new System.Windows.Forms.TextBox();
			this.pnlControlPanel.SuspendLayout();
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
			this.lblTitle.Size = new System.Drawing.Size(328, 16);
			this.lblTitle.TabIndex = 0;
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(8, 24);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.Size = new System.Drawing.Size(104, 16);
			this.lblHeaderText.TabIndex = 1;
			this.lblHeaderText.Text = "";
			// 
			// lblPriceText
			// 
			this.lblPriceText.Location = new System.Drawing.Point(8, 24);
			this.lblPriceText.Name = "lblPriceText";
			this.lblPriceText.Size = new System.Drawing.Size(100, 16);
			this.lblPriceText.TabIndex = 1;
			// 
			// txtPrice
			// 
			this.txtPrice.Location = new System.Drawing.Point(128, 8);
			this.txtPrice.MaxLength = 15;
			this.txtPrice.Name = "txtPrice";
			this.txtPrice.Size = new System.Drawing.Size(72, 20);
			this.txtPrice.TabIndex = 0;
			this.txtPrice.Text = "";
			// 
			// PriceControl
			// 
			this.Controls.Add(this.txtPrice);
			this.Controls.Add(this.lblPriceText);
			this.Controls.Add(this.lblHeaderText);
			this.Controls.Add(this.lblTitle);
			this.Name = "PriceControl";
			this.Size = new System.Drawing.Size(656, 150);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblHeaderText, 0);
			this.Controls.SetChildIndex(this.lblPriceText, 0);
			this.Controls.SetChildIndex(this.txtPrice, 0);
			this.ResumeLayout(false);

		}
		#endregion

		public override bool ValidateData()
		{
			bool bValid = true;
            ErrorProviderControl errProvider;
			
			foreach (System.Object errProvObj  in errProviders.Values)
			{
				errProvider = (NordaTro.CustomControls.ErrorProviderControl)errProvObj;
				if(!errProvider.Validate())
				{
					bValid = false;
				}
			}

			// A price without a currency, or a currency without a price, adds a custom error to
			// the currency provider; whitespace-only price text counts as empty. Example: "12.50"
			// with no currency fails the first check.
			if(txtPrice.Text.Trim().Length > 0 && priceCurrency.Value.Equals(""))
			{
				((ErrorProviderControl)errProviders["PriceCurr"]).AddCustomError(ResMan.GetString("errCtrlPriceNoCurr"));
				bValid = false;
			}
			if(txtPrice.Text.Trim().Length == 0 && !priceCurrency.Value.Equals(""))
			{
				((ErrorProviderControl)errProviders["PriceCurr"]).AddCustomError(ResMan.GetString("errCtrlPriceNoPrice"));
				bValid = false;
			}
				
			// SetErrors runs after every check so that the custom errors added above are shown
			// with the provider results.
			foreach (System.Object errProvObj in errProviders.Values)
			{
				errProvider = (NordaTro.CustomControls.ErrorProviderControl)errProvObj;
				errProvider.SetErrors();
			}

			return bValid;
		}

		public override void SetData(Hashtable htData)
		{
			// Only keys present in htData are applied; a missing key leaves the current value in
			// place.
			if (htData.ContainsKey("Price"))
			{
				txtPrice.Text = htData["Price"].ToString();
			}

			if (htData.ContainsKey("PriceCurr"))
			{
				priceCurrency.Value = htData["PriceCurr"].ToString();
			}
		}

		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();

			if (htFields.ContainsKey("Price"))
			{
				htData.Add("Price",txtPrice.Text);
			}

			if (htFields.ContainsKey("PriceCurr"))
			{
				htData.Add("PriceCurr", priceCurrency.Value);
			}
		
			return htData;
		}
        
		public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
		{
			int maxHeight = Height;
			// Leaves an Offset margin on both sides; for example, Width 600 and Offset 10 give
			// 580.
			int maxWidth = Width - (2 * Offset);
			IsClipped = false;
			PrintHeight = 0;

			int textWidth = maxWidth;

			// Title
			int nLine = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text,
				new Rectangle(P.X + Offset, P.Y + Offset, textWidth, maxHeight),
				LabelFontBold, ref IsClipped);

			// PrintString returns the height it used, so PrintHeight moves the next rectangle down
			// and maxHeight shrinks by the same amount.
			PrintHeight += nLine;
			maxHeight -= nLine;
			// On clipping, PrintHeight keeps only what fit and no border is drawn.
			if(IsClipped) return;
        

			// Text
			nLine = TELVEVEL.Common.Printing.PrintString(g, lblHeaderText.Text, 
				new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, textWidth, maxHeight),
				LabelFont, ref IsClipped);

			PrintHeight += nLine;
			maxHeight -= nLine;
			if(IsClipped) return;

			// Price text, price, and currency
			string priceStr = lblPriceText.Text + " " 
				+ Utils.getPrintString(txtPrice.Text) + "   " 
				+ priceCurrency.Label + priceCurrency.CurrencyText;

			nLine = TELVEVEL.Common.Printing.PrintString(g, priceStr,
				new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, maxWidth, maxHeight),
				LabelFont, ref IsClipped);

			PrintHeight += nLine;
			maxHeight -= nLine;
			if(IsClipped) return;

			// A bottom margin of Offset is added only if something printed; the border then runs
			// from TopOffset down to that height.
			PrintHeight += PrintHeight > 0 ? Offset : 0;
			TELVEVEL.Common.Printing.PrintRectangle(g, P.X, P.Y+TopOffset, Width, PrintHeight-TopOffset);
		}

		public override void ControlLoad() 
		{
			// Layout starts at y=20, and each row advances ControlHeight by its height plus 10; a
			// title measured 16 high moves it from 20 to 46.
			titleWidth = 700;
			ControlHeight = 20;

			// Title
			Font newFont = new System.Drawing.Font(this.Font, FontStyle.Bold);
			SizeF labelSize = g.MeasureString(lblTitle.Text, newFont, titleWidth);
			lblTitle.Font = newFont;
			lblTitle.Size = new Size(titleWidth, (int)labelSize.Height);
			lblTitle.Location = new Point(20, ControlHeight);

			ControlHeight = ControlHeight + lblTitle.Height + 10;

			// Text
			newFont = new System.Drawing.Font(this.Font, FontStyle.Regular);
			// The header text is measured at width 700, so its wrapped height becomes the label
			// height.
			SizeF size = g.MeasureString(lblHeaderText.Text, this.Font, 700);
			lblHeaderText.Font = newFont;
			lblHeaderText.Size = new Size(700, (int)size.Height);
			lblHeaderText.Location = new Point(20, ControlHeight);
			
			ControlHeight = ControlHeight + (int)size.Height + 10;

			// Price text and textbox
			SizeF sz = g.MeasureString(lblPriceText.Text, newFont);
			lblPriceText.Font = newFont;
			// The label is as wide as its text plus 10, and the text box starts right after it at
			// 20 plus that width.
			lblPriceText.Size = new Size((int)sz.Width+10, (int)sz.Height);
			lblPriceText.Location = new Point(20, ControlHeight);
			txtPrice.Location = new Point(20+ lblPriceText.Width, ControlHeight);

			// Currency
			int currencyPos = 390;
			// The currency selector sits at a fixed x of 390, whatever the label width.
			priceCurrency.Location = new Point(currencyPos, ControlHeight);

			ControlHeight = ControlHeight + lblPriceText.Height + 10;
			// Adds 20 of bottom padding before BaseDraw uses ControlHeight.
			ControlHeight += 20;
			BaseDraw();
		}
	}
}
