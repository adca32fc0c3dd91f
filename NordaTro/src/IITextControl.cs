/*
 * A form section lays out a title, an optional header, two column headers, two captions and two
 * multiline text boxes side by side, both on screen and on a printed page. The constructor fills
 * the labels from a properties table and the text boxes from field definitions, and registers an
 * error provider for each field key it finds. ValidateData, SetData and GetData all work through
 * the "Text1" and "Text2" keys. ControlLoad sizes and places the controls from measured text and
 * adds their heights into ControlHeight. Print and PrintContent draw the same content as a
 * bordered two-column table, adding into PrintHeight and stopping at the first row that is
 * clipped.
 */
using System;
using System.Drawing;
using System.Collections;
using TELVEVEL.Common;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class IITextControl : NordaTro.BaseControl
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblText1;
		private System.Windows.Forms.Label lblText2;
		private System.Windows.Forms.TextBox txtText1;
		private System.Windows.Forms.TextBox txtText2;
		private System.Windows.Forms.Label lblHeaderText;
		private System.Windows.Forms.Label lblHeaderText1;
		private System.Windows.Forms.Label lblHeaderText2;
		/// <summary>
		/// Number of text lines each box shows. ControlLoad makes each box 16 pixels per row, and
		/// PrintContent passes it to PrintString to limit the printed lines.
		/// </summary>
		private int textRows = 1;
		/// <summary>
		/// Graphics kept from the constructor. ControlLoad uses it to measure label text, while
		/// Print draws on the Graphics it is given.
		/// </summary>
		private System.Drawing.Graphics g;
		private System.Windows.Forms.Panel pnlLine;
		/// <summary>
		/// Field definitions keyed "Text1" and "Text2". SetFields replaces this table, and a key's
		/// presence decides whether that box is validated, returned by GetData and printed.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		
		public IITextControl(Graphics g, Hashtable htProperties,Hashtable htFields)
		{
			// Must run first, because SetProperties and SetFields write into the controls it
			// creates.
			InitializeComponent();
			this.g = g;
			SetProperties(htProperties);
			SetFields(htFields);
		}
		private void SetProperties(Hashtable htProperties)
		{
			if(htProperties.ContainsKey("Title"))
				lblTitle.Text = htProperties["Title"].ToString();
			if(htProperties.ContainsKey("HeaderText"))
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			if(htProperties.ContainsKey("Label1"))
				lblText1.Text = htProperties["Label1"].ToString();
			if(htProperties.ContainsKey("Label2"))
				lblText2.Text = htProperties["Label2"].ToString();
			if(htProperties.ContainsKey("HeaderText1"))
				lblHeaderText1.Text = htProperties["HeaderText1"].ToString();
			if(htProperties.ContainsKey("HeaderText2"))
				lblHeaderText2.Text = htProperties["HeaderText2"].ToString();
			// int.Parse throws on a value that is not a whole number.
			if(htProperties.ContainsKey("NumRows"))
				textRows = int.Parse(htProperties["NumRows"].ToString());
		}
		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;
			if(htFields.ContainsKey("Text1"))
			{
				FieldData fldData = (FieldData)htFields["Text1"];
				txtText1.Text = fldData.DefValue;
				// Each defined field gets a provider stored under the same key, and it is required
				// exactly when the field is not optional.
				ErrorProviderControl errCont = new ErrorProviderControl(this,txtText1);
					errCont.Required = ! fldData.Optional;
					errCont.FieldName = fldData.Name;
				errProviders.Add("Text1",errCont);
			}
			if(htFields.ContainsKey("Text2"))
			{
				FieldData fldData = (FieldData)htFields["Text2"];
				txtText2.Text = fldData.DefValue;
				ErrorProviderControl errCont = new ErrorProviderControl(this,txtText2);
					errCont.Required = ! fldData.Optional;
					errCont.FieldName = fldData.Name;
				errProviders.Add("Text2",errCont);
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
		#region Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblText1 = new System.Windows.Forms.Label();
			this.lblText2 = new System.Windows.Forms.Label();
			this.txtText1 = new System.Windows.Forms.TextBox();
			this.txtText2 = new System.Windows.Forms.TextBox();
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.lblHeaderText1 = new System.Windows.Forms.Label();
			this.lblHeaderText2 = new System.Windows.Forms.Label();
			this.pnlLine = new System.Windows.Forms.Panel();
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
			this.lblTitle.TabIndex = 0;
			// 
			// lblText1
			// 
			this.lblText1.Location = new System.Drawing.Point(8, 40);
			this.lblText1.Name = "lblText1";
			this.lblText1.Size = new System.Drawing.Size(328, 23);
			this.lblText1.TabIndex = 1;
			// 
			// lblText2
			// 
			this.lblText2.Location = new System.Drawing.Point(368, 40);
			this.lblText2.Name = "lblText2";
			this.lblText2.Size = new System.Drawing.Size(360, 23);
			this.lblText2.TabIndex = 2;
			// 
			// txtText1
			// 
			this.txtText1.Location = new System.Drawing.Point(8, 72);
			this.txtText1.MaxLength = 4000;
			this.txtText1.Multiline = true;
			this.txtText1.Name = "txtText1";
			this.txtText1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtText1.Size = new System.Drawing.Size(328, 152);
			this.txtText1.TabIndex = 3;
			this.txtText1.Text = "";
			// 
			// txtText2
			// 
			this.txtText2.Location = new System.Drawing.Point(360, 72);
			this.txtText2.MaxLength = 4000;
			this.txtText2.Multiline = true;
			this.txtText2.Name = "txtText2";
			this.txtText2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtText2.Size = new System.Drawing.Size(368, 152);
			this.txtText2.TabIndex = 4;
			this.txtText2.Text = "";
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(136, 8);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.TabIndex = 0;
			// 
			// lblHeaderText1
			// 
			this.lblHeaderText1.Location = new System.Drawing.Point(8, 240);
			this.lblHeaderText1.Name = "lblHeaderText1";
			this.lblHeaderText1.Size = new System.Drawing.Size(328, 23);
			this.lblHeaderText1.TabIndex = 5;
			// 
			// lblHeaderText2
			// 
			this.lblHeaderText2.Location = new System.Drawing.Point(368, 240);
			this.lblHeaderText2.Name = "lblHeaderText2";
			this.lblHeaderText2.Size = new System.Drawing.Size(328, 23);
			this.lblHeaderText2.TabIndex = 6;
			// 
			// pnlLine
			// 
			this.pnlLine.BackColor = System.Drawing.Color.Black;
			this.pnlLine.Location = new System.Drawing.Point(8, 304);
			this.pnlLine.Name = "pnlLine";
			this.pnlLine.Size = new System.Drawing.Size(800, 1);
			this.pnlLine.TabIndex = 22;
			this.pnlLine.Visible = false;
			// 
			// IITextControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlLine,
																		  this.lblHeaderText2,
																		  this.lblHeaderText1,
																		  this.lblTitle,
																		  this.lblText1,
																		  this.lblText2,
																		  this.txtText1,
																		  this.txtText2,
																		  this.lblHeaderText});
			this.Name = "IITextControl";
			this.Size = new System.Drawing.Size(776, 408);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblHeaderText, 0);
			this.Controls.SetChildIndex(this.txtText2, 0);
			this.Controls.SetChildIndex(this.txtText1, 0);
			this.Controls.SetChildIndex(this.lblText2, 0);
			this.Controls.SetChildIndex(this.lblText1, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblHeaderText1, 0);
			this.Controls.SetChildIndex(this.lblHeaderText2, 0);
			this.Controls.SetChildIndex(this.pnlLine, 0);
			this.ResumeLayout(false);

		}
		#endregion

		public override bool ValidateData()
		{
			bool isValid = true;
			// Every provider is validated and shows its errors, even after an earlier one fails,
			// so all errors appear at once. The result is false if any of them failed.
			foreach(ErrorProviderControl errCont in errProviders.Values)
			{
				if (! errCont.Validate()) 
					isValid = false;
				errCont.SetErrors();
			}
			return isValid;
		}

		public override void SetData(Hashtable htData)
		{
			// Only the keys present are copied, so a missing key leaves that box's current text
			// unchanged.
			if(htData.ContainsKey("Text1"))
				txtText1.Text = htData["Text1"].ToString();
			if(htData.ContainsKey("Text2"))
				txtText2.Text = htData["Text2"].ToString();
		}

		public override Hashtable GetData()
		{
			// Only fields defined in htFields are returned, so the table is empty when neither key
			// was defined.
			Hashtable htRetData = new Hashtable();
			if(htFields.ContainsKey("Text1"))
				htRetData.Add("Text1",txtText1.Text);
			if(htFields.ContainsKey("Text2"))
				htRetData.Add("Text2",txtText2.Text);

			return htRetData;
		}

		public override void Print(Graphics g,Point p, int width, int avHeight,int topOffset)
		{
			PrintContent(g,p,width,avHeight);
			// Adds Offset as bottom padding only when something was printed. The border then
			// starts topOffset below p.Y and is shortened by the same amount. For example,
			// PrintHeight 120 with Offset 5 gives 125, and with topOffset 20 the rectangle is 105
			// high.
			PrintHeight = PrintHeight + (PrintHeight > 0 ? Offset : 0);
			Printing.PrintRectangle(g,p.X,p.Y + topOffset,width,PrintHeight - topOffset);
		}

		private void PrintContent(Graphics g,Point p, int width, int avHeight)
		{
			// printWidth keeps an Offset margin on each side, and halfWidth splits what is left
			// after four Offsets. For width 700 and Offset 5: printWidth is 690 and halfWidth is
			// 340, the right column starts at p.X+355 and the divider sits at p.X+350.
			int printWidth = width - 2 * Offset;
			int halfWidth = ((width - 4 * Offset) / 2); 
			IsClipped = false;
			PrintHeight = 0;
			// The title is printed bold across the full width. If it is clipped, nothing more is
			// printed and PrintHeight holds only what fit.
			int height = Printing.PrintString(g,lblTitle.Text,new Rectangle(p.X + Offset, p.Y +  Offset,printWidth,avHeight),LabelFontBold,ref IsClipped);
			PrintHeight = PrintHeight + height;
			avHeight = avHeight - height;
			if(IsClipped)
				return;
			int height2;
			if(lblHeaderText.Text.Length > 0 )
			{
				height2 = Printing.PrintString(g,lblHeaderText.Text,new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight,   printWidth ,avHeight),LabelFont,ref IsClipped);
				PrintHeight = PrintHeight + height2;
				avHeight = avHeight - height2;
				if(IsClipped)
					return;
			}
			// A rule is drawn under the title block. origPrintHeight marks where the vertical
			// divider of the header row starts.
			g.DrawLine(new Pen(BorderColor,1),p.X ,p.Y + Offset + PrintHeight,p.X + width,p.Y + Offset + PrintHeight);				
			int origPrintHeight = PrintHeight;
         
			int height1 = 0;
			bool isClipped1 = false;
			if(lblHeaderText1.Text.Length > 0)
				height1 = Printing.PrintString(g,lblHeaderText1.Text,new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight,  halfWidth ,avHeight),LabelFont,ref isClipped1);
		
			int height1_1 = 0;
			bool isClipped1_1 = false;
			if(lblHeaderText2.Text.Length > 0)
				height1_1 = Printing.PrintString(g,lblHeaderText2.Text,new Rectangle(p.X + 3 * Offset + halfWidth, p.Y + Offset + PrintHeight,  halfWidth,avHeight),LabelFont,ref isClipped1_1);
			// The header row is counted only when at least one column header printed something.
			if(height1 > 0 || height1_1 > 0)
			{
				IsClipped = isClipped1 || isClipped1_1;
				if(IsClipped)
				{
					// When clipped, the row advances only by the shorter column, so headers of 30
					// and 12 add 12. The divider is drawn down to there and printing stops.
					PrintHeight = PrintHeight + Math.Min(height1, height1_1);
					avHeight = avHeight - Math.Min(height1, height1_1);
					g.DrawLine(new Pen(BorderColor,1),p.X + halfWidth + 2 * Offset ,p.Y + Offset + origPrintHeight,p.X + halfWidth + 2 * Offset,p.Y + Offset + PrintHeight);	
					return;
				}
				else
				{
					// When not clipped, the row takes the taller column, and a rule closes it.
					PrintHeight = PrintHeight + Math.Max(height1, height1_1);
					avHeight = avHeight - Math.Max(height1, height1_1);				
					g.DrawLine(new Pen(BorderColor,1),p.X + halfWidth + 2 * Offset ,p.Y + Offset + origPrintHeight,p.X + halfWidth + 2 * Offset,p.Y + Offset + PrintHeight);	
					g.DrawLine(new Pen(BorderColor,1),p.X ,p.Y + Offset + PrintHeight,p.X + width,p.Y + Offset + PrintHeight);					
				}
			}
			int origPrintHeight1 = PrintHeight;
			int height3 = 0;
			bool isClipped3 = false;
			if(lblText1.Text.Length > 0)
				height3 = Printing.PrintString(g,lblText1.Text,new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight,  halfWidth ,avHeight),LabelFont,ref isClipped3);
		
			int height3_1 =0;
			bool isClipped3_1 = false;
			if(lblText2.Text.Length > 0)
				height3_1 = Printing.PrintString(g,lblText2.Text,new Rectangle(p.X + 3 * Offset + halfWidth, p.Y + Offset + PrintHeight,  halfWidth ,avHeight),LabelFont,ref isClipped3_1);
			// IsClipped is recomputed for the caption row. Only a clipped caption row skips the
			// text boxes.
			IsClipped = isClipped3 || isClipped3_1;
			if(IsClipped)
			{
				PrintHeight = PrintHeight + Math.Min(height3, height3_1);
				avHeight = avHeight - Math.Min(height3, height3_1);
				g.DrawLine(new Pen(BorderColor,1),p.X + halfWidth + 2 * Offset ,p.Y + Offset + origPrintHeight1,p.X + halfWidth + 2 * Offset,p.Y + Offset + PrintHeight);	
			}
			else
			{
				// The captions fit, so the row takes the taller caption and the text row is
				// printed below it.
				PrintHeight = PrintHeight + Math.Max(height3, height3_1);
				avHeight = avHeight - Math.Max(height3, height3_1);
				g.DrawLine(new Pen(BorderColor,1),p.X + halfWidth + 2 * Offset ,p.Y + Offset + origPrintHeight1,p.X + halfWidth + 2 * Offset,p.Y + Offset + PrintHeight);	

				int origPrintHeight2 = PrintHeight;
				int height2_1 = 0;
				bool isClipped2_1 = false;				
				// A text box is printed only when its field is defined, and its lines are capped
				// at textRows.
				if(htFields.ContainsKey("Text1"))
					height2_1 = Printing.PrintString(g,txtText1.Text,new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight,   halfWidth ,avHeight),this.TextFont,textRows,ref isClipped2_1);
				int height2_2 = 0;
				bool isClipped2_2 = false;
				if(htFields.ContainsKey("Text2"))
					height2_2 = Printing.PrintString(g,txtText2.Text,new Rectangle(p.X + 3 * Offset + halfWidth, p.Y + Offset + PrintHeight,   halfWidth ,avHeight),this.TextFont,textRows,ref isClipped2_2);

				// Both clipped gives the shorter height, one clipped gives that column's height,
				// and neither gives the taller. For example, 40 clipped against 60 unclipped adds
				// 40.
				if( isClipped2_1 && isClipped2_2 )
				{
					IsClipped = true;
					PrintHeight = PrintHeight + Math.Min(height2_1 , height2_2);
					avHeight = avHeight - Math.Min(height2_1 , height2_2);
				}
				else
				{
					if( isClipped2_1 && ! isClipped2_2 )
					{
						IsClipped = true;
					
						PrintHeight = PrintHeight + height2_1;
						avHeight = avHeight - height2_1;
					}
					else
					{
						if(! isClipped2_1 && isClipped2_2 )
						{
							IsClipped = true;
							PrintHeight = PrintHeight + height2_2;
							avHeight = avHeight - height2_2;
						}
						else
						{
							PrintHeight = PrintHeight + Math.Max(height2_1,height2_2);
							avHeight = avHeight - Math.Max(height2_1,height2_2);
						}
					}
				}
				// A vertical divider separates the two text columns over the text row just
				// printed.
				g.DrawLine(new Pen(BorderColor,1),p.X + halfWidth + 2 * Offset ,p.Y + Offset + origPrintHeight2,p.X + halfWidth + 2 * Offset ,p.Y + Offset + PrintHeight);	
			}
		}
		public override void ControlLoad()
		{
			// Layout uses a fixed 700-pixel content width starting at x=20. ControlHeight starts
			// at 10 and grows as each row is placed.
			ControlHeight = 10;
			// Extra top padding applies unless the border style is NoTop or NoBottomTop. Bottom
			// padding below applies unless the style is NoBottom or NoBottomTop.
			if(PanelBorderStyle != PanelBorder.NoTop && PanelBorderStyle != PanelBorder.NoBottomTop )
				ControlHeight += 10;
			
			// 700 less a 40-pixel gap, split in two, gives 330. The right column starts at
			// halfWidth+40, which is 370.
			int halfWidth = (700 - 40)/2;

			Font boldFont = new Font(this.Font,FontStyle.Bold);
			// Measured with the bold font wrapped at 700 pixels, so the label is tall enough for
			// every wrapped line.
			SizeF sizeNeeded = g.MeasureString(lblTitle.Text,boldFont,700);
			lblTitle.Font = boldFont;
			lblTitle.Size = new Size(700,(int) sizeNeeded.Height);
			lblTitle.Location = new Point(20,ControlHeight);
			ControlHeight = ControlHeight + lblTitle.Height + 10;

			if(lblHeaderText.Text.Length > 0)
			{
				sizeNeeded = g.MeasureString(lblHeaderText.Text,this.Font,700);
				lblHeaderText.Visible = true;
				lblHeaderText.Size = new Size(700,(int)sizeNeeded.Height);
				lblHeaderText.Location = new Point(20,ControlHeight);
				ControlHeight = ControlHeight + (int) sizeNeeded.Height + 10;
			}
			else
				lblHeaderText.Visible = false;

			SizeF height1 = new SizeF(0,0);;
			// An empty column header is hidden and keeps its designer size.
			if(lblHeaderText1.Text.Length > 0 )
			{
				height1 = g.MeasureString(lblHeaderText1.Text,this.Font,halfWidth);
				lblHeaderText1.Size = new Size(halfWidth,(int)height1.Height);
				lblHeaderText1.Location = new Point(20,ControlHeight);
			}
			else
				lblHeaderText1.Visible = false;
			SizeF height12 = new SizeF(0,0);;
			if(lblHeaderText2.Text.Length > 0 )
			{
				height12 = g.MeasureString(lblHeaderText2.Text,this.Font,halfWidth);
				lblHeaderText2.Size = new Size(halfWidth,(int)height12.Height);
				lblHeaderText2.Location = new Point(halfWidth + 40,ControlHeight);
			}
			else
				lblHeaderText2.Visible = false;

			// The header row's height is the taller of the two header labels. The rule panel is
			// shown under that row, followed by 5 pixels of spacing.
			if(lblHeaderText1.Text.Length > 0 || lblHeaderText2.Text.Length > 0)
			{
				ControlHeight += Math.Max(lblHeaderText1.Height,lblHeaderText2.Height);
				pnlLine.Visible = true;
				pnlLine.Width = 700;
				pnlLine.Location = new Point(20,ControlHeight);
				ControlHeight += 5;
			}
			
			// The captions are always measured and placed, and the row advances by the taller of
			// the two.
			sizeNeeded = g.MeasureString(lblText1.Text,this.Font,halfWidth);
			lblText1.Size = new Size(halfWidth,(int)sizeNeeded.Height);
			lblText1.Location = new Point(20,ControlHeight);

			SizeF sizeNeeded1 = g.MeasureString(lblText2.Text,this.Font,halfWidth);
			lblText2.Size = new Size(halfWidth,(int)sizeNeeded1.Height);
			lblText2.Location = new Point(halfWidth + 40,ControlHeight);
			ControlHeight += Math.Max((int)sizeNeeded.Height,(int)sizeNeeded1.Height);
			
			// Each box is 16 pixels per text row, so textRows 3 gives 48 pixels.
			txtText1.Size = new Size(halfWidth,textRows* 16);
			txtText1.Location = new Point(20,ControlHeight);
			
			txtText2.Size = new Size(halfWidth,textRows * 16);
			txtText2.Location = new Point(halfWidth + 40,ControlHeight);
			

			ControlHeight += textRows * 16;
			ControlHeight += 10;

			// Bottom padding mirrors the top padding, leaving it out for NoBottom and NoBottomTop.
			if(PanelBorderStyle != PanelBorder.NoBottom && PanelBorderStyle != PanelBorder.NoBottomTop  )
				ControlHeight += 10;
			// Runs last, after ControlHeight has its final value.
			BaseDraw();
		}		

	}
}
