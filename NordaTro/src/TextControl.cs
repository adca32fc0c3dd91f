using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common; 
using NordaTro.CustomControls; 


namespace NordaTro
{
	public class TextControl : BaseControl
	{

		#region global variables

		private NordaTro.CustomControls.TextBox2 txtContentText;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblHeaderText;
		private System.Windows.Forms.Label lblFooterText;
		private System.Windows.Forms.Label lblYesNo;
		private NordaTro.CustomControls.YesNoGroup yn;
		private Graphics g;

		private System.ComponentModel.IContainer components = null;

		private int textRows = 1;
		private int textWidth = -1;
		private bool hasYesNo = false;
		private bool validateYesNoRevert = false;

		private Hashtable htFields = new Hashtable();
		
		//disabled?
		private bool isDisabled = false;

		#endregion

		#region constructor

		public TextControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();

			this.g = g;

			this.SetProperties(htProperties);
			this.SetFields(htFields);

			// A single row turns the box into a one-line field without scroll bars, overriding the
			// designer's multiline setup.
			if(this.textRows == 1)
			{
				this.txtContentText.Multiline = false;
				this.txtContentText.ScrollBars = ScrollBars.None;
			}
		}

		#endregion

		#region Init

		private void SetProperties(Hashtable htProperties)
		{
			if(htProperties.ContainsKey("Title"))
			{
				this.lblTitle.Text = htProperties["Title"].ToString();
			}

			if(htProperties.ContainsKey("HeaderText"))
			{
				this.lblHeaderText.Text = htProperties["HeaderText"].ToString();
			}

			if(htProperties.ContainsKey("FooterText"))
			{
				this.lblFooterText.Text = htProperties["FooterText"].ToString();
			}

			if(htProperties.ContainsKey("YesNoText"))
			{
				this.lblYesNo.Text = htProperties["YesNoText"].ToString();
			}

			if(htProperties.ContainsKey("YesNoRevert") && htProperties["YesNoRevert"].ToString() == "1")
			{
				this.validateYesNoRevert = true;
			}
			
			if(htProperties.ContainsKey("NumRows"))
			{
				// int.Parse throws if NumRows or Width is present but not an integer.
				this.textRows = int.Parse(htProperties["NumRows"].ToString());
			}
			
			if(htProperties.ContainsKey("Width"))
			{
				this.textWidth = int.Parse(htProperties["Width"].ToString());
			}
		}

		private void SetFields(Hashtable htFlds)
		{
			// The passed table replaces the initial empty one, and GetData uses it to decide which
			// keys to return.
			this.htFields = htFlds;

			//content
			if(this.htFields.ContainsKey("Content"))
			{
				FieldData fd = (FieldData)this.htFields["Content"];
				this.txtContentText.Text = fd.DefValue;
				this.txtContentText.Enabled = !fd.Disabled;
                this.txtContentText.IsMultiline = fd.IsMultiline;

				if(fd.MaxLength > 0) this.txtContentText.MaxLength = fd.MaxLength;
                

                this.isDisabled = fd.Disabled;

				// Registered under "Content" because ValidateData looks it up by that key and
				// casts it to add custom errors.
				ErrorProviderControl errCont = new ErrorProviderControl(this, this.txtContentText);
				errCont.Required = !fd.Optional;
				errCont.FieldName = fd.Name;
				// This flag is set only for single-line fields.
				errCont.StringNotEmptyTED = !fd.IsMultiline;
				
				this.errProviders.Add("Content", errCont);

			}

			//yesno
			if(this.htFields.ContainsKey("YesNo"))
			{
				FieldData fd = (FieldData)this.htFields["YesNo"];

				this.hasYesNo = true;
				this.lblYesNo.Visible = true;

				//create the YesNo control
				yn = new NordaTro.CustomControls.YesNoGroup();
				yn.showClearLink();
                yn.TabStop = false;
				this.Controls.Add(yn);
				// Index 0 puts the group in front of the other children.
				this.Controls.SetChildIndex(yn, 0);

				//errorprovider
				ErrorProviderControl errYes = new ErrorProviderControl(this, yn);
				errYes.Required = !fd.Optional;
				errYes.FieldName = fd.Name;
				
				this.errProviders.Add("YesNo", errYes);


				// A default that matches neither Yes nor No leaves the group at its initial value.
				if(fd.DefValue == ((int)YesNo.Yes).ToString())
				{
					this.yn.Value = YesNo.Yes;
				}
				if(fd.DefValue == ((int)YesNo.No).ToString())
				{
					this.yn.Value = YesNo.No;
				}

			}
		}
		#endregion


		#region dispose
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
		#endregion


		#region initialize component
		private void InitializeComponent()
		{
			this.txtContentText = new NordaTro.CustomControls.TextBox2();
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblFooterText = new System.Windows.Forms.Label();
			this.lblYesNo = new System.Windows.Forms.Label();
            this.SuspendLayout();
			// 
			// pnlControlPanel
			// 
			this.pnlControlPanel.Name = "pnlControlPanel";
			// 
			// txtContentText
			// 
			this.txtContentText.Location = new System.Drawing.Point(24, 104);
			this.txtContentText.MaxLength = 4000;
			this.txtContentText.Multiline = true;
			this.txtContentText.Name = "txtContentText";
			this.txtContentText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtContentText.Size = new System.Drawing.Size(800, 100);
			this.txtContentText.TabIndex = 1;
			this.txtContentText.Text = "";
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(24, 64);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.Size = new System.Drawing.Size(800, 23);
			this.lblHeaderText.TabIndex = 2;
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(24, 24);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(0, 16);
			this.lblTitle.TabIndex = 3;
			// 
			// lblFooterText
			// 
			this.lblFooterText.Location = new System.Drawing.Point(24, 216);
			this.lblFooterText.Name = "lblFooterText";
			this.lblFooterText.Size = new System.Drawing.Size(792, 23);
			this.lblFooterText.TabIndex = 4;
			// 
			// lblYesNo
			// 
			this.lblYesNo.Location = new System.Drawing.Point(16, 256);
			this.lblYesNo.Name = "lblYesNo";
			this.lblYesNo.Size = new System.Drawing.Size(360, 23);
			this.lblYesNo.TabIndex = 5;
			this.lblYesNo.Visible = false;
			// 
			// TextControl
			// 
			this.Controls.Add(this.lblYesNo);
			this.Controls.Add(this.lblFooterText);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblHeaderText);
			this.Controls.Add(this.txtContentText);
			this.Name = "TextControl";
			this.Size = new System.Drawing.Size(848, 368);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.txtContentText, 0);
			this.Controls.SetChildIndex(this.lblHeaderText, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblFooterText, 0);
			this.Controls.SetChildIndex(this.lblYesNo, 0);
            this.ResumeLayout(false);

		}
		#endregion

		#region ValidateData
		public override bool ValidateData()
		{
			// A disabled control always passes, so required-field checks and the yes/no agreement
			// rules are skipped entirely.
			if(isDisabled)	return true;

			bool isOk = true;

			//execute errorproviders
			foreach(ErrorProviderControl ep in this.errProviders.Values)
			{
				// Every provider is validated even after one fails, so each field records its own
				// error rather than stopping at the first.
				if(!ep.Validate())
				{
					isOk = false;
				}
			}

			//special code 
			if(this.hasYesNo && this.yn.Value != YesNo.NotSelected)
			{
				// YesNoRevert = "1" swaps the rule: Yes must leave the text empty and No must have
				// text. Without it, Yes needs text and No needs none.
				if(this.validateYesNoRevert)
				{
					//if radio button Yes exists there must be no text
					if(this.yn.Value == YesNo.Yes && this.txtContentText.Text.Trim().Length > 0)
					{
						((ErrorProviderControl)this.errProviders["Content"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldYes"));
						isOk = false;
                    }

					//if radio button No exists there must be text
					if(this.yn.Value == YesNo.No && this.txtContentText.Text.Trim().Length == 0)
					{
						((ErrorProviderControl)this.errProviders["Content"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldNo"));
						isOk = false;
					}
				}
				else
				{
					//if radio button Yes exists there must be text
					if(this.yn.Value == YesNo.Yes && this.txtContentText.Text.Trim().Length == 0)
					{
						((ErrorProviderControl)this.errProviders["Content"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldYes"));
						isOk = false;
					}

					//if radio button No exists there must be no text
					if(this.yn.Value == YesNo.No && this.txtContentText.Text.Trim().Length > 0)
					{
						((ErrorProviderControl)this.errProviders["Content"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldNo"));
						isOk = false;
					}
				}
			}

            //special code 2
            //with no Yes/No selection there must be no text
            if (this.hasYesNo && this.yn.Value == YesNo.NotSelected)
            {
                // With no Yes/No selection any non-blank text is an error. Blank-only text counts
                // as empty because of the Trim.
                if (this.txtContentText.Text.Trim().Length > 0)
                {
                    ((ErrorProviderControl)this.errProviders["Content"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldNo"));
                    isOk = false;
                }
            }


			//show errors...only the first one
			foreach(ErrorProviderControl ep in this.errProviders.Values)
			{
				// This runs after the custom errors are added so that they are shown together with
				// the provider results.
				ep.SetErrors();
			}

			return isOk;
		}
		#endregion

		#region SetData
		public override void SetData(Hashtable htData)
		{
			if(htData.ContainsKey("Content"))
			{
				// A null stored content becomes an empty string so the text box never receives
				// null.
				this.txtContentText.Text = htData["Content"]!=null?htData["Content"].ToString():"";            
			}

            if (htData.ContainsKey("YesNo"))
            {
                // Any stored value other than the Yes or No integer string clears the choice back
                // to NotSelected.
                if (htData["YesNo"].ToString() == ((int)YesNo.Yes).ToString())
                {
                    this.yn.Value = YesNo.Yes;
                }
                else if (htData["YesNo"].ToString() == ((int)YesNo.No).ToString())
                {
                    this.yn.Value = YesNo.No;
                }
                else
                {
                    this.yn.Value = YesNo.NotSelected;
                }
            }
            
        }
		#endregion

		#region GetData
		public override Hashtable GetData()
		{
			Hashtable ht = new Hashtable();

			//content
			if(this.htFields.ContainsKey("Content"))
			{
				ht.Add( "Content", this.txtContentText.Text);
				
			}

			//yesno
			if(this.htFields.ContainsKey("YesNo"))
			{
				// NotSelected is returned as an empty string, anything else as the enum's integer value,
				// e.g. "1" or "0" as defined by YesNo.
				ht.Add( "YesNo", this.yn.Value==YesNo.NotSelected?"":((int)this.yn.Value).ToString());

			}
		

			return ht;
		}
		#endregion

		#region Print
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{

			// Content is inset by Offset on both sides.
			int printWidth = width - (this.Offset*2);
			this.IsClipped = false;
			this.PrintHeight = 0;

			//The first control to print includes the Yes/No part.
			//By default it is not drawn unless it has a yesno section
			int lblTitlePrintHeight = 0;
			if(hasYesNo)
			{
				//If the label for the YesNo part is empty, the YesNo part is printed in the top right corner
				//of the insert page. In this case this means that it is not necessary to print any yesno label

				if((this.lblYesNo.Text.Length > 0))
				{
					// With a yes/no label the title uses the full width and the group is drawn
					// beside the label line below it.
					lblTitlePrintHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblTitle.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset, printWidth, avHeight), this.LabelFontBold, ref this.IsClipped);
						
					//si ya tenemos más altura que la disponible lo cortamos
					// y no imprimiremos cosas al final del control
					this.PrintHeight += lblTitlePrintHeight;

					// The remaining height shrinks after each piece so later strings are clipped
					// against what is left on the page.
					avHeight -= lblTitlePrintHeight;

					// If the title already overflowed, the group and its label are not drawn at
					// all.
					if(!this.IsClipped)
					{
						//draw the group
						TELVEVEL.Common.Printing.PrintYesNoGroup(g, new Point(p.X + width - this.GroupYesNoOffset, p.Y + this.Offset + this.PrintHeight), this.yn.Value);
					
						//la altura de titulo del yesno
						int lblYesNoPrintHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblYesNo.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset+ this.PrintHeight, printWidth-this.GroupYesNoOffset, avHeight), this.LabelFont, ref this.IsClipped);
						
						//si ya tenemos más altura que la disponible lo cortamos
						// y no imprimiremos cosas al final del control
						this.PrintHeight += lblYesNoPrintHeight;
						avHeight -= lblYesNoPrintHeight;
					}

				}
					//print the group and the title
				else
				{
					//draw the group
					TELVEVEL.Common.Printing.PrintYesNoGroup(g, new Point(p.X + width - this.GroupYesNoOffset, p.Y + this.Offset), this.yn.Value);
					
					//header
					lblTitlePrintHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblTitle.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset, printWidth-GroupYesNoOffset, avHeight), this.LabelFontBold, ref this.IsClipped);
						
					//si ya tenemos más altura que la disponible lo cortamos
					// y no imprimiremos cosas al final del control
					this.PrintHeight += lblTitlePrintHeight;

					avHeight -= lblTitlePrintHeight;
				}
			}
			else
			{
				//header
				lblTitlePrintHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblTitle.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset, printWidth, avHeight), this.LabelFontBold, ref this.IsClipped);
						
				//si ya tenemos más altura que la disponible lo cortamos
				// y no imprimiremos cosas al final del control
				this.PrintHeight += lblTitlePrintHeight;

				avHeight -= lblTitlePrintHeight;
			}

			// subheader
			if(!this.IsClipped && this.lblHeaderText.Text.Trim().Length > 0)
			{
				int lblHeaderPrintHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblHeaderText.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset + this.PrintHeight, printWidth, avHeight), this.LabelFont, ref this.IsClipped);
			
				//si ya tenemos más altura que la disponible lo cortamos
				// y no imprimiremos cosas al final del control
				this.PrintHeight += lblHeaderPrintHeight;

				avHeight -= lblHeaderPrintHeight;
			}

			//body - content
			if(!this.IsClipped)
			{
				// The row count is passed so the content prints at most textRows lines.
				int content_PrintHeight = TELVEVEL.Common.Printing.PrintString(g, this.txtContentText.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset+ this.PrintHeight, printWidth, avHeight), this.TextFont,this.textRows, ref this.IsClipped);
			
				//si ya tenemos más altura que la disponible lo cortamos
				// y no imprimiremos cosas al final del control
				this.PrintHeight += content_PrintHeight;

				avHeight -= content_PrintHeight;
		
				// footer
				if(!this.IsClipped && this.lblFooterText.Text.Length > 0)
				{
					int lblFooterPrintHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblFooterText.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset+ this.PrintHeight, printWidth, avHeight), this.LabelFont, ref this.IsClipped);
			
					//si ya tenemos más altura que la disponible lo cortamos
					// y no imprimiremos cosas al final del control
					this.PrintHeight += lblFooterPrintHeight;

					avHeight -= lblFooterPrintHeight;
				}
			}

			// The bottom Offset margin is added only if something was printed, so an empty print
			// stays at 0 height.
			this.PrintHeight += this.PrintHeight>0?Offset:0;

			if(this.HasBorder)
			{
				// The border starts at topOffset, so its height is reduced by the same amount to
				// keep the bottom edge fixed.
				TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset,  width,  PrintHeight - topOffset);
			}

		}
		#endregion

		#region ControlLoad
		public override void ControlLoad()
		{
			this.ControlHeight = 10;

			// Border styles other than NoTop and NoBottomTop get an extra 10 pixels of top margin.
			if(this.PanelBorderStyle != PanelBorder.NoTop && this.PanelBorderStyle != PanelBorder.NoBottomTop) this.ControlHeight+=10;
	
			int widthMargin = 700;

			//tipo general
			Font lblTitleFont =	new Font(this.Font, FontStyle.Bold);

			//the width of the title takes into account of the group width
			int titleWidth = widthMargin;	
			if(this.hasYesNo && lblYesNo.Text.Length == 0)
			{
				// With no yes/no label the group sits beside the title, so the title loses the
				// group's width, e.g. 700 - 100 = 600 if the group is 100 wide.
				titleWidth -= this.yn.Width;

			}

			//start according to the margin
			int frameTop = this.ControlHeight;

			//label del titulo
			SizeF resizeLblTitle = this.g.MeasureString(lblTitle.Text, lblTitleFont, titleWidth);


			this.lblTitle.Font =lblTitleFont;
			this.lblTitle.Size = new Size(titleWidth, (int)resizeLblTitle.Height);
			this.lblTitle.Location = new Point(20, this.ControlHeight);

			this.ControlHeight =this.ControlHeight + this.lblTitle.Height + 10;


			//yes/no
			if(hasYesNo)
			{
				//specify size and location, since no text is set to the control
				this.yn.Visible = true;

				//if yesno label has text: the control will be placed next to the yesno label
                if (this.lblYesNo.Text.Length > 0)
				{
					// With a label the group aligns with the label row instead of the title row
					// kept in frameTop.
					frameTop = ControlHeight;
					SizeF resizeLblYesNo = this.g.MeasureString(lblYesNo.Text, this.Font, widthMargin - this.yn.Width - 20);

					this.lblYesNo.Size = new Size(widthMargin - this.yn.Width, (int)resizeLblYesNo.Height);
					this.lblYesNo.Location = new Point(20, ControlHeight);


					ControlHeight =ControlHeight + (int)resizeLblYesNo.Height +10;
				}

				// The group is right-aligned 20 pixels in from ControlWidth.
				this.yn.Location = new Point(ControlWidth - this.yn.Width -20, frameTop);
			}

			//subheader
			if(this.lblHeaderText.Text.Length > 0)
			{
				SizeF resizelblHeaderText = this.g.MeasureString(this.lblHeaderText.Text, this.Font, widthMargin);

				this.lblHeaderText.Visible = true;
				this.lblHeaderText.Size = new Size(widthMargin, (int)resizelblHeaderText.Height);
				this.lblHeaderText.Location = new Point(20, ControlHeight);

				ControlHeight =ControlHeight + (int)resizelblHeaderText.Height +10;
			}
			else
			{
				this.lblHeaderText.Visible = false;
			}


			//content
			int txtWidth = this.textWidth>0?this.textWidth:widthMargin;
			// Height is 16 pixels per row, e.g. NumRows 3 gives a 48 pixel box. A Width of 0 or
			// less falls back to the 700 margin.
			this.txtContentText.Size = new Size(txtWidth, this.textRows*16);
			this.txtContentText.Location = new Point(20, ControlHeight);

			ControlHeight = ControlHeight + this.txtContentText.Height;


			//footer
			if(this.lblFooterText.Text.Length > 0)
			{
				SizeF resizelblFooterText = this.g.MeasureString(this.lblFooterText.Text, this.Font, widthMargin);


				this.lblFooterText.Visible = true;
				this.lblFooterText.Size = new Size(widthMargin, (int)resizelblFooterText.Height);
				// The footer sits 10 pixels below the content, and the same 10 is included in the
				// height added below.
				this.lblFooterText.Location = new Point(20, ControlHeight + 10);

				ControlHeight =ControlHeight + (int)resizelblFooterText.Height +10;

			}
			else
			{
				this.lblFooterText.Visible = false;

			}

			this.ControlHeight += 10;

			// Border styles other than NoBottom and NoBottomTop get an extra 10 pixels of bottom margin.
			if (this.PanelBorderStyle != PanelBorder.NoBottom &&  this.PanelBorderStyle != PanelBorder.NoBottomTop) this.ControlHeight += 10;


			this.BaseDraw();
		}
		#endregion

	}
}
