/*
 * Builds the banner at the top of a form: a logo, a bold title, a caption and a link, with texts
 * fixed in the designer code. The constructor loads the logo and keeps the Graphics object that
 * ControlLoad later uses to measure the labels. ControlLoad must run after construction; it puts
 * the labels in a text column to the right of the logo and sets the section height. Print draws
 * the same layout onto a page on its own terms, using a separate print image of the logo.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Text;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using System.Diagnostics;

namespace NordaTro
{
	/// <summary>
	/// Summary description for TopTextControl.
	/// </summary>
	public class TopTextControlV5 : BaseControl
	{
		private System.Windows.Forms.LinkLabel llURL;
		private System.Windows.Forms.Label lblURL;
		private System.Windows.Forms.PictureBox pbLogoBELVONO;
		private System.Windows.Forms.Label lblName;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
            this.llURL = new System.Windows.Forms.LinkLabel();
            this.lblURL = new System.Windows.Forms.Label();
            this.pbLogoBELVONO = new System.Windows.Forms.PictureBox();
            this.lblName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogoBELVONO)).BeginInit();
            this.SuspendLayout();
            // 
            // llURL
            // 
            this.llURL.Location = new System.Drawing.Point(258, 266);
            this.llURL.Name = "llURL";
            this.llURL.Size = new System.Drawing.Size(168, 16);
            this.llURL.TabIndex = 14;
            this.llURL.TabStop = true;
            this.llURL.Text = "http://simap.ted.europa.eu";
            this.llURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llURL_LinkClicked);
            // 
            // lblURL
            // 
            this.lblURL.Location = new System.Drawing.Point(16, 266);
            this.lblURL.Name = "lblURL";
            this.lblURL.Size = new System.Drawing.Size(225, 16);
            this.lblURL.TabIndex = 13;
            this.lblURL.Text = "Информация и онлайн формуляри:";
            // 
            // pbLogoBELVONO
            // 
            this.pbLogoBELVONO.Location = new System.Drawing.Point(464, 228);
            this.pbLogoBELVONO.Name = "pbLogoBELVONO";
            this.pbLogoBELVONO.Size = new System.Drawing.Size(100, 50);
            this.pbLogoBELVONO.TabIndex = 10;
            this.pbLogoBELVONO.TabStop = false;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(16, 228);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(339, 16);
            this.lblName.TabIndex = 8;
            this.lblName.Text = "Притурка към Официален вестник на Европейския съюз";
            // 
            // TopTextControlV5
            // 
            this.Controls.Add(this.llURL);
            this.Controls.Add(this.lblURL);
            this.Controls.Add(this.pbLogoBELVONO);
            this.Controls.Add(this.lblName);
            this.Name = "TopTextControlV5";
            this.Size = new System.Drawing.Size(896, 355);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.pbLogoBELVONO, 0);
            this.Controls.SetChildIndex(this.lblURL, 0);
            this.Controls.SetChildIndex(this.llURL, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogoBELVONO)).EndInit();
            this.ResumeLayout(false);

        }

		public TopTextControlV5(Graphics g,Hashtable htProperties, Hashtable htFields)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The designer's 100 by 50 box is replaced by 140 by 93, and ControlLoad reads this
			// width to place the text column.
			pbLogoBELVONO.Image = ResMan.GetImage("eu_logo.png");
			pbLogoBELVONO.Width = 140;
			pbLogoBELVONO.Height = 93;
			
			this.g = g;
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
			llURL.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llURL_LinkClicked);
			base.Dispose( disposing );
		}
		private Graphics g;
		#region Event Handlers
		private void llURL_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The fixed address is opened rather than llURL.Text, so changing the link's text does
			// not change where it leads.
			System.Diagnostics.Process.Start("IExplore", "http://simap.ted.europa.eu");
		}

		#endregion
		
		#region Printing Methods
		public override void Print(Graphics g, Point p, int  width, int avHeight, int topOffset)
		{
			IsClipped = false;
			PrintHeight = 0;
			// The logo is printed in a fixed 110 by 80 box, the texts start 110 to its right, and
			// the height is later raised to 80 so the section never ends above the logo.
			int xOffset = 110;
			int logoHeight = 80;

			//place print image
			g.DrawImage(ResMan.GetImage("eu_logo_print.png"), new Rectangle(p.X + Offset, p.Y + Offset, xOffset, logoHeight));
            
            //print name
            int iHeight = Printing.PrintString(g, lblName.Text, 
				new Rectangle(p.X + Offset + xOffset, p.Y + PrintHeight + Offset, width - xOffset, avHeight),
				LabelFontBold, ref IsClipped);
					
			PrintHeight += iHeight; 
			PrintHeight += 2*Offset;
			StringFormat sf = new StringFormat();
			// The link goes on the same line as the caption, shifted right by the caption's
			// measured width so it follows it.
			Rectangle urlLabelRect = new Rectangle(p.X + Offset + xOffset, p.Y + PrintHeight + Offset, width - xOffset, avHeight);
			//measure string length
			SizeF sfText = g.MeasureString(lblURL.Text, LabelFont, new SizeF(urlLabelRect.Width, urlLabelRect.Height), sf);

			//print url message
			g.DrawString(lblURL.Text, LabelFont, 
				new SolidBrush(TextColor),
				urlLabelRect, sf);

			//print URL
			int printedHeight = Printing.PrintString(g, llURL.Text,
                new Rectangle(p.X + (int)sfText.Width + Offset + xOffset, p.Y + PrintHeight + Offset, width - xOffset, avHeight),
                LabelFontUnderline, ref IsClipped);
			
			PrintHeight += printedHeight;
			PrintHeight += 3*Offset;
			// Example: with Offset 5, a name 20 high and a link 16 high give 20 + 10 + 16 + 15 =
			// 61, which is raised to 80.
			if (PrintHeight < logoHeight)
				PrintHeight = logoHeight;

			//draw borders
			if (HasBorder)
			{
				Printing.PrintRectangle(g, p.X,p.Y + topOffset, width, PrintHeight - topOffset);
                
			}
        }
		#endregion
		public override void ControlLoad()
		{
			ControlHeight = 20;
			int width = 700;

			Font normalFont = new Font(this.Font, FontStyle.Regular);
			Font boldFont = new Font(this.Font, FontStyle.Bold);

			pbLogoBELVONO.Location = new Point(20, ControlHeight);

			// The text column starts 40 past the logo's width: with the 140-wide logo, x = 180.
			int sizeS = 40 + pbLogoBELVONO.Width;
			SizeF sizeF = g.MeasureString(lblName.Text, boldFont, width);
			lblName.Font = boldFont;
			lblName.Size = new Size(width, (int)sizeF.Height);
			lblName.Location = new Point(sizeS, ControlHeight);

			ControlHeight += lblName.Height;
			ControlHeight += 20;

			sizeF = g.MeasureString(lblURL.Text, normalFont, width);
			lblURL.Font = normalFont;
			lblURL.Size = new Size(width, (int)sizeF.Height);
			lblURL.Location = new Point(sizeS, ControlHeight);
			// The link starts where the caption's measured width ends, on the caption's line.
			llURL.Location = new Point(sizeS + (int)sizeF.Width, ControlHeight);

			ControlHeight += lblURL.Height;
			ControlHeight += 20;
			ControlHeight = pbLogoBELVONO.Height + 20;
		
			BaseDraw();
		}
	}
}
