using System;
using System.Windows.Forms;
using TELVEVEL.Common;
using System.Drawing;
using System.Collections;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class SubContractControlV5 : BaseControl
	{
		private TextBox txtDescription;
		private Label lblDescription;
		private TextBox txtProportion;
		private Label lblProportion;
		private Label lblPercentage;
		private TextBox txtPrice;
		private Label lblPrice;
		private Label lblHeaderText;
		private CheckBox chkSubcontract;
		private Label lblTitle;
		private CurrencySelector currency;
		
		private Graphics g;

		private System.ComponentModel.IContainer components = null;
		private Hashtable htFields = new Hashtable();

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtProportion = new System.Windows.Forms.TextBox();
			this.lblProportion = new System.Windows.Forms.Label();
			this.lblPercentage = new System.Windows.Forms.Label();
			this.txtPrice = new System.Windows.Forms.TextBox();
			this.lblPrice = new System.Windows.Forms.Label();
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.chkSubcontract = new System.Windows.Forms.CheckBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(15, 373);
			this.txtDescription.MaxLength = 400;
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(496, 35);
			this.txtDescription.TabIndex = 18;
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(15, 357);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(512, 16);
			this.lblDescription.TabIndex = 17;
			this.lblDescription.Text = "Кратко описание на дела от поръчката, който ще бъде възложен на подизпълнители:";
			// 
			// txtProportion
			// 
			this.txtProportion.Location = new System.Drawing.Point(53, 320);
			this.txtProportion.MaxLength = 6;
			this.txtProportion.Name = "txtProportion";
			this.txtProportion.Size = new System.Drawing.Size(40, 21);
			this.txtProportion.TabIndex = 16;
			// 
			// lblProportion
			// 
			this.lblProportion.Location = new System.Drawing.Point(15, 323);
			this.lblProportion.Name = "lblProportion";
			this.lblProportion.Size = new System.Drawing.Size(40, 16);
			this.lblProportion.TabIndex = 15;
			this.lblProportion.Text = "Дял:";
			// 
			// lblPercentage
			// 
			this.lblPercentage.Location = new System.Drawing.Point(99, 323);
			this.lblPercentage.Name = "lblPercentage";
			this.lblPercentage.Size = new System.Drawing.Size(16, 16);
			this.lblPercentage.TabIndex = 19;
			this.lblPercentage.Text = "%";
			// 
			// txtPrice
			// 
			this.txtPrice.Location = new System.Drawing.Point(230, 287);
			this.txtPrice.MaxLength = 15;
			this.txtPrice.Name = "txtPrice";
			this.txtPrice.Size = new System.Drawing.Size(72, 21);
			this.txtPrice.TabIndex = 14;
			this.txtPrice.TextChanged += new System.EventHandler(this.txtPrice_TextChanged);
			// 
			// lblPrice
			// 
			this.lblPrice.Location = new System.Drawing.Point(15, 287);
			this.lblPrice.Name = "lblPrice";
			this.lblPrice.Size = new System.Drawing.Size(209, 16);
			this.lblPrice.TabIndex = 13;
			this.lblPrice.Text = "Стойност, без да се включва ДДС:";
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(12, 250);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.Size = new System.Drawing.Size(678, 16);
			this.lblHeaderText.TabIndex = 12;
			this.lblHeaderText.Text = "Стойност или дял от поръчката, които е възможно да бъдат възложени на подизпълнители ⁴";
			// 
			// chkSubcontract
			// 
			this.chkSubcontract.Location = new System.Drawing.Point(18, 221);
			this.chkSubcontract.Name = "chkSubcontract";
			this.chkSubcontract.Size = new System.Drawing.Size(425, 17);
			this.chkSubcontract.TabIndex = 20;
			this.chkSubcontract.Text = "Има възможност поръчката да бъде възложена на подизпълнител/и";
			this.chkSubcontract.UseVisualStyleBackColor = true;
			this.chkSubcontract.CheckedChanged += new System.EventHandler(this.chkSubcontract_CheckedChanged);
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(15, 189);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(400, 16);
			this.lblTitle.TabIndex = 21;
			// 
			// SubContractControlV5
			// 
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.chkSubcontract);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtProportion);
			this.Controls.Add(this.lblProportion);
			this.Controls.Add(this.lblPercentage);
			this.Controls.Add(this.txtPrice);
			this.Controls.Add(this.lblPrice);
			this.Controls.Add(this.lblHeaderText);
			this.Name = "SubContractControlV5";
			this.Size = new System.Drawing.Size(850, 480);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblHeaderText, 0);
			this.Controls.SetChildIndex(this.lblPrice, 0);
			this.Controls.SetChildIndex(this.txtPrice, 0);
			this.Controls.SetChildIndex(this.lblPercentage, 0);
			this.Controls.SetChildIndex(this.lblProportion, 0);
			this.Controls.SetChildIndex(this.txtProportion, 0);
			this.Controls.SetChildIndex(this.lblDescription, 0);
			this.Controls.SetChildIndex(this.txtDescription, 0);
			this.Controls.SetChildIndex(this.chkSubcontract, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region .ctor
		public SubContractControlV5(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();

			
			this.g = g;
			
			currency = new CurrencySelector();
			currency.TabStop = false;
			// Stays disabled until txtPrice_TextChanged sees a non-empty price.
			currency.Enabled = false;
			
			this.Controls.Add(currency);
			this.Controls.SetChildIndex(currency,0);
			
			// Starts disabled. SetFields below may enable these through the checkbox handler.
			txtPrice.Enabled = false;
			txtProportion.Enabled = false;
			txtDescription.Enabled = false;
			
			SetProperties(htProperties);
			SetFields(htFields);
			
		}
		#endregion

		#region SetProperties
		private void SetProperties(Hashtable htProperties)
		{
			if(htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}
			if(htProperties.ContainsKey("Subcontracting"))
			{
				chkSubcontract.Text = htProperties["Subcontracting"].ToString();
				
			}
		}
		#endregion
		
		#region SetFields
		private void SetFields(Hashtable htFlds)
		{
			// Replaces the empty table from the field initializer. GetData reports only the keys
			// present here, so a field absent from htFlds is never returned.
			htFields = htFlds;
			FieldData fd;
			ErrorProviderControl epc;
			
			#region Value
			
			if (htFields.ContainsKey("Value"))
			{
				fd = (FieldData) htFields["Value"];
				
				// This assignment raises txtPrice_TextChanged, so a non-empty default enables the
				// currency selector even while the checkbox is unchecked.
				txtPrice.Text = fd.DefValue;
				
				epc = new ErrorProviderControl(this,txtPrice);
				epc.Decimal = true;
				epc.Required = !fd.Optional;
				epc.FieldName = fd.Name;
			
				errProviders.Add("Value",epc);
				
			}
			
			#endregion
			
			#region Currency
			
			if (htFields.ContainsKey("Currency"))
			{
				fd = (FieldData) htFields["Currency"];
				
				currency.Value = fd.DefValue;
				
				epc = new ErrorProviderControl(this,currency);
				epc.Required = !fd.Optional;
				epc.FieldName = fd.Name;
				errProviders.Add("Currency",epc);
			}
			
			#endregion
			
			#region Proportion
			
			if (htFields.ContainsKey("Proportion"))
			{
				fd = (FieldData) htFields["Proportion"];
				
				txtProportion.Text = fd.DefValue;
				
				epc = new ErrorProviderControl(this,txtProportion);
				epc.Integer = true;
				// Integer share from 1 to 100 inclusive. Unlike the other fields, Required is not
				// set from fd.Optional.
				epc.MinValueEqu = "1";
				epc.MaxValueEqu = "100";
				epc.FieldName = fd.Name;
				
				errProviders.Add("Proportion",epc);
			}
			
			#endregion
			
			#region Subcontracting
			if (htFields.ContainsKey("Subcontracting"))
			{
				fd = (FieldData) htFields["Subcontracting"];
				
				epc = new ErrorProviderControl(this,chkSubcontract);
				epc.Required = !fd.Optional;
				epc.FieldName = fd.Name;
				errProviders.Add("Subcontracting",epc);

				// Setting Checked here fires chkSubcontract_CheckedChanged, which enables the
				// dependent inputs. Any DefValue other than "1" or "0" leaves the box as it is.
				if (fd.DefValue == "1") chkSubcontract.Checked = true;
				if (fd.DefValue == "0") chkSubcontract.Checked = false;
			}

			#endregion

			#region Description
			if (htFields.ContainsKey("Description"))
			{
				fd = (FieldData) htFields["Description"];

				txtDescription.Text = fd.DefValue;
				
				epc = new ErrorProviderControl(this,txtDescription);
				epc.Required = !fd.Optional;
				epc.FieldName = fd.Name;
				errProviders.Add("Description",epc);
			}
			#endregion
		}
		#endregion

		#region SetData
		public override void SetData(Hashtable htData)
		{
			// A missing or null key leaves the control's current content unchanged.
			if(htData.ContainsKey("Value") && htData["Value"] != null) txtPrice.Text = htData["Value"].ToString();
			if(htData.ContainsKey("Currency") && htData["Currency"] != null) currency.Value = htData["Currency"].ToString();
			if(htData.ContainsKey("Proportion") && htData["Proportion"] != null) txtProportion.Text = htData["Proportion"].ToString();
			// Keep Subcontracting after Value, Currency and Proportion. Clearing the box fires
			// chkSubcontract_CheckedChanged, which empties price, share and description and resets
			// the currency, so incoming data paired with "0" is wiped. Any value other than "1"
			// counts as unchecked.
			if(htData.ContainsKey("Subcontracting") && htData["Subcontracting"] != null) chkSubcontract.Checked = htData["Subcontracting"].ToString() == "1";
			if(htData.ContainsKey("Description") && htData["Description"] != null) txtDescription.Text = htData["Description"].ToString();
		}
		#endregion
		
		#region GetData
		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();

			// Each key appears only if SetFields found it. Subcontracting is encoded as "1"/"0",
			// the same form SetData reads.
			if (htFields.ContainsKey("Value"))    htData.Add("Value",txtPrice.Text); 
			if (htFields.ContainsKey("Currency")) htData.Add("Currency",currency.Value);
			if (htFields.ContainsKey("Proportion")) htData.Add("Proportion",txtProportion.Text);
			if (htFields.ContainsKey("Subcontracting")) htData.Add("Subcontracting",chkSubcontract.Checked ? "1" : "0");
			if (htFields.ContainsKey("Description")) htData.Add("Description",txtDescription.Text);			

			return htData;
		}
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			
			// Detaches the handlers wired in InitializeComponent. The removed delegates match the
			// added ones because they target the same methods on this instance.
			this.chkSubcontract.CheckedChanged -= new System.EventHandler(this.chkSubcontract_CheckedChanged);
			this.txtPrice.TextChanged -= new System.EventHandler(this.txtPrice_TextChanged);

			base.Dispose( disposing );
		}
		#endregion

		#region ValidateData
		public override bool ValidateData()
		{
			bool bRetVal = true;
			ErrorProviderControl epc;
			
			foreach(object o in errProviders.Values)
			{
				epc = (ErrorProviderControl) o;
				
				// Every provider is validated, with no early exit, so each invalid field gets its
				// error.
				if (!epc.Validate()) bRetVal = false;
					
			}

			// Description is demanded whenever subcontracting is checked, regardless of its own
			// Required flag. errProviders["Description"] exists here because SetFields registers
			// it under the same htFields key.
			if(chkSubcontract.Checked && txtDescription.Text.Length == 0 && htFields.ContainsKey("Description"))
			{
				string sMessage = string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errFldNotEmpty"),((TELVEVEL.Common.FieldData) htFields["Description"]).Name);
				((ErrorProviderControl) errProviders["Description"]).AddCustomError(sMessage);
				bRetVal = false;
			}

			
			#region SetErrors
			// SetErrors runs only after every Validate and the custom error above, so all fields
			// show their errors at once, including the added description error.
			foreach(object o in errProviders.Values)
			{
				epc = (ErrorProviderControl) o;
				
				epc.SetErrors();
			}
			#endregion
			
			return bRetVal;
		}
		#endregion

		#region Print
		public override void Print(Graphics g,System.Drawing.Point P,int Width,int Height,int TopOffset)
		{
			//Print 	Title
			//			Subcontracting Checkbox
			// 			Subcontracting Checkbox header
			//			Amount					Currency
			//			Percentage
			//			Detailed Description
			
			int AvailableHeight = Height;
			// Leaves an Offset margin on both the left and the right.
			int MaxWidth = Width - 2*Offset;
			IsClipped = false;
			PrintHeight = 0;
			
			int iStrHeight = TELVEVEL.Common.Printing.PrintString(g,lblTitle.Text,new System.Drawing.Rectangle(P.X + Offset,P.Y + Offset,MaxWidth,AvailableHeight),LabelFontBold,ref IsClipped);
			
			PrintHeight += iStrHeight;
			AvailableHeight -= iStrHeight;
			
			// Each later block prints only while nothing has been clipped, so an overflow stops
			// the rest of the control and PrintHeight covers only what fitted.
			if(!IsClipped)
			{
				int HT = TELVEVEL.Common.Printing.PrintBoxText(g,new System.Drawing.Rectangle(P.X + Offset,P.Y + Offset + PrintHeight,MaxWidth,AvailableHeight),chkSubcontract.Checked,chkSubcontract.Text,ref IsClipped);
				PrintHeight += HT;
				AvailableHeight -= HT;
				
				if(!IsClipped)
				{
					int iStr1Height = TELVEVEL.Common.Printing.PrintString(g,lblHeaderText.Text,new System.Drawing.Rectangle(P.X + Offset,P.Y + Offset + PrintHeight,MaxWidth,AvailableHeight),LabelFont,ref IsClipped);
					PrintHeight += iStr1Height;
					AvailableHeight -= iStr1Height;
				
					if(!IsClipped)
					{
						System.Text.StringBuilder sb = new System.Text.StringBuilder();
						sb.Append(lblPrice.Text);
						sb.Append(" ");
						sb.Append(TELVEVEL.Common.Utils.getPrintString(txtPrice.Text));
						sb.Append("   ");
						sb.Append(currency.Label);
						sb.Append(currency.CurrencyText);
						
						int iStr2Height = TELVEVEL.Common.Printing.PrintString(g,sb.ToString(),new System.Drawing.Rectangle(P.X + Offset,P.Y + Offset + PrintHeight,MaxWidth,AvailableHeight),LabelFont,ref IsClipped);
						PrintHeight += iStr2Height;
						AvailableHeight -= iStr2Height;
				
						if(!IsClipped)
						{
							System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
							sb1.Append(lblProportion.Text);
							sb1.Append(" ");
							sb1.Append(TELVEVEL.Common.Utils.getPrintString(txtProportion.Text));
							
							int iStr3Height = TELVEVEL.Common.Printing.PrintString(g,string.Format("{0} {1}",sb1.ToString(),lblPercentage.Text),new System.Drawing.Rectangle(P.X + Offset,P.Y + Offset + PrintHeight,MaxWidth,AvailableHeight),LabelFont,ref IsClipped);
							PrintHeight += iStr3Height;
							AvailableHeight -= iStr3Height;
				
							if(!IsClipped)
							{
								int iStr4Height = TELVEVEL.Common.Printing.PrintString(g,lblDescription.Text,new System.Drawing.Rectangle(P.X + Offset,P.Y + Offset + PrintHeight,MaxWidth,AvailableHeight),LabelFont,ref IsClipped);
								PrintHeight += iStr4Height;
								AvailableHeight -= iStr4Height;
				
								if(!IsClipped)
								{
									int txtStr1Height = TELVEVEL.Common.Printing.PrintString(g,txtDescription.Text,new System.Drawing.Rectangle(P.X + Offset,P.Y + Offset + PrintHeight, MaxWidth,AvailableHeight),TextFont,2,ref IsClipped);

									PrintHeight += txtStr1Height;
									AvailableHeight -= txtStr1Height;

								}
							}
						}
					}
				}
			}
			
			// Adds the bottom margin only when something was printed. For example, 60 printed with
			// Offset 5 gives 65.
			PrintHeight += (PrintHeight > 0 ? Offset : 0);

			// The frame starts TopOffset below P.Y, so its height is reduced by TopOffset to end
			// where printing ended.
			TELVEVEL.Common.Printing.PrintRectangle(g,P.X,P.Y + TopOffset,Width,PrintHeight - TopOffset);

		}
		#endregion

		#region ControlLoad
		public override void ControlLoad()
		{
			ControlHeight = 10;
			
			// 10 px top padding unless the border style has no top. The base 10 is always added.
			if(PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop && PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoTop ) ControlHeight += 10;
			
			int iMaxWidth = 700;
			
			#region Title
			Font fntLabelBold = new Font(Font,FontStyle.Bold);
				
			SizeF szTitle = g.MeasureString(lblTitle.Text,fntLabelBold,iMaxWidth);

			lblTitle.Font = fntLabelBold;
			lblTitle.Size = new Size(iMaxWidth,(int)szTitle.Height);
			lblTitle.Location = new Point(20,ControlHeight);
				
			// For example, a title measuring 16 px moves the next row from 20 to 46 when top
			// padding applies.
			ControlHeight += (int) szTitle.Height + 10;
			#endregion

			#region Subcontracting checkbox
			SizeF szChkSubcontract = g.MeasureString(chkSubcontract.Text,Font,iMaxWidth);

			chkSubcontract.Size = new Size(iMaxWidth,(int)szChkSubcontract.Height);
			chkSubcontract.Location = new Point(20,ControlHeight);
			// No spacing is added after the checkbox, so the header text sits directly beneath it.
			ControlHeight += (int) szChkSubcontract.Height;


			#endregion
			
			#region Subcontracting checkbox header
			
			SizeF szlblHeaderText = g.MeasureString(lblHeaderText.Text,Font,iMaxWidth);
			
			lblHeaderText.Font = Font;
			lblHeaderText.Size = new Size(iMaxWidth,(int)szlblHeaderText.Height);
			lblHeaderText.Location = new Point(20,ControlHeight);
			
			ControlHeight += lblHeaderText.Height + 10;
			#endregion
			
			#region Amount

			SizeF szlblPrice = g.MeasureString(lblPrice.Text,Font,iMaxWidth);
				
			int iCurX = 20;
				
			lblPrice.Font = Font;
			lblPrice.Size = new Size((int) szlblPrice.Width + 10,(int)szlblPrice.Height);
			lblPrice.Location = new Point(iCurX,ControlHeight);
			
			iCurX += lblPrice.Width;
				
				
			txtPrice.Location = new Point(iCurX,ControlHeight);
			
			iCurX += txtPrice.Width + 10;
			
			// The currency selector goes 10 px to the right of the price box.
			currency.Location = new Point(iCurX,ControlHeight);
				
			ControlHeight += lblPrice.Height + 10;

			#endregion
			
			#region Pecentage of value
			// Measured without a width limit, so the label stays on one line.
			SizeF szlblStartDate = g.MeasureString(lblProportion.Text,Font);
				
			iCurX = 20;
				
			lblProportion.Font = Font;
			lblProportion.Size = new Size((int) szlblStartDate.Width + 10,(int)szlblStartDate.Height);
			lblProportion.Location = new Point(iCurX,ControlHeight);
				
			iCurX += lblProportion.Width;
				
			txtProportion.Location = new Point(iCurX,ControlHeight);
			iCurX += txtProportion.Width;
			SizeF szPerc = g.MeasureString(lblPercentage.Text,Font);
			lblPercentage.Font = Font;
			lblPercentage.Size = new Size((int) szPerc.Width + 10,(int)szPerc.Height);
			lblPercentage.Location = new Point(iCurX,ControlHeight);

			ControlHeight += lblProportion.Height + 10;
			
			#endregion
			
			#region short details
			SizeF szlblSeize = g.MeasureString(lblDescription.Text,Font,iMaxWidth);
				
			lblDescription.Font = Font;
			lblDescription.Size = new Size(iMaxWidth,(int)szlblSeize.Height);
			lblDescription.Location = new Point(20,ControlHeight);
				
			ControlHeight += (int) szlblSeize.Height;
			
			// Fixed height of 32, independent of the description text.
			txtDescription.Size = new Size(iMaxWidth,32);
			txtDescription.Location = new Point(20,ControlHeight);
			
			ControlHeight += txtDescription.Height;
			ControlHeight += 10;
			#endregion


			// 10 px bottom padding unless the border style has no bottom.
			if(PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop && PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottom) ControlHeight +=10;

			BaseDraw();
		}
		#endregion

		#region chkSubcontract_CheckedChanged
		private void chkSubcontract_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chkSubcontract.Checked)
			{
				txtPrice.Enabled = true;
				txtProportion.Enabled = true;
				txtDescription.Enabled = true;
			}
			else
			{
				txtPrice.Enabled = false;
				// Clearing txtPrice also raises txtPrice_TextChanged, which disables the currency
				// selector.
				txtPrice.Text = "";
				txtProportion.Enabled = false;
				txtProportion.Text = "";
				txtDescription.Enabled = false;
				txtDescription.Text = "";
				currency.Enabled = false;
				// Unchecking always restores the currency to "BGN".
				currency.Value = "BGN";
			}
		}
		#endregion

		#region txtPrice_TextChanged
		/// <summary>
		/// The currency can be chosen only while a price is entered.
		/// </summary>
		private void txtPrice_TextChanged(object sender, System.EventArgs e)
		{
			if(txtPrice.Text.Length > 0)
			{
				currency.Enabled = true;
			}
			else
			{
				currency.Enabled = false;
			}
		}
		#endregion
		
	}
}
