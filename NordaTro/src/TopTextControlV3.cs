/*
 * Shows a fixed header block on screen and prints it: heading, name and address lines, an email
 * caption with a link, a web caption with a link, and a logo. The constructor loads the logo and
 * keeps the Graphics object that ControlLoad later uses to measure label heights. ControlLoad lays
 * the labels out in one column to the right of the logo and sums their heights into ControlHeight.
 * Print draws the same texts on a print surface from the labels' current Text values, and the two
 * LinkClicked handlers start an external process.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro
{
	public class TopTextControlV3 : BaseControl
	{
		#region UI Component

		private Label lblEU;
		private Label lblName;
		private Label lblAddress;
		private Label lblEmail;
		private LinkLabel llEmail;
		private Label lblURL;
		private LinkLabel llURL;
		private PictureBox pbLogoAOP;
		
		#endregion

		/// <summary>
		/// Graphics from the constructor, used only by ControlLoad to measure text, so it must
		/// still be usable when ControlLoad runs.
		/// </summary>
		private Graphics g;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TopTextControlV3(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();
			pbLogoAOP.Image = ResMan.GetImage("eu_logo.png"); 
			// ControlLoad reads this width to place the text column: 20 + 20 + 140 puts every
			// label at x = 180.
			pbLogoAOP.Width = 140;
            pbLogoAOP.Height = 93;
			this.g = g;
		}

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
			llEmail.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llEmail_LinkClicked);
			llURL.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llURL_LinkClicked);


			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblEU = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.llEmail = new System.Windows.Forms.LinkLabel();
            this.lblURL = new System.Windows.Forms.Label();
            this.llURL = new System.Windows.Forms.LinkLabel();
            this.pbLogoAOP = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogoAOP)).BeginInit();
            this.SuspendLayout();
            // 
            // lblEU
            // 
            this.lblEU.Location = new System.Drawing.Point(8, 8);
            this.lblEU.Name = "lblEU";
            this.lblEU.Size = new System.Drawing.Size(248, 16);
            this.lblEU.TabIndex = 0;
            this.lblEU.Text = "ЕВРОПЕЙСКИ СЪЮЗ";
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 24);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(384, 16);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "Публикуване на притурката към Официален вестник на Европейския съюз";
            // 
            // lblAddress
            // 
            this.lblAddress.Location = new System.Drawing.Point(8, 40);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(352, 16);
            this.lblAddress.TabIndex = 2;
            this.lblAddress.Text = "ул. Мерсие №2, 2985 Люксембург, ЛЮКСЕМБУРГ";
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(0, 56);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(176, 16);
            this.lblEmail.TabIndex = 3;
            this.lblEmail.Text = "Факс: (352) 29 29 42 670 Адрес за електронна поща: ";
            // 
            // llEmail
            // 
            this.llEmail.Location = new System.Drawing.Point(184, 56);
            this.llEmail.Name = "llEmail";
            this.llEmail.Size = new System.Drawing.Size(152, 16);
            this.llEmail.TabIndex = 4;
            this.llEmail.TabStop = true;
            this.llEmail.Text = "ojs@publications.europa.eu";
            this.llEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llEmail_LinkClicked);
            // 
            // lblURL
            // 
            this.lblURL.Location = new System.Drawing.Point(0, 80);
            this.lblURL.Name = "lblURL";
            this.lblURL.Size = new System.Drawing.Size(200, 16);
            this.lblURL.TabIndex = 5;
            this.lblURL.Text = "Информация и онлайн формуляри:";
            // 
            // llURL
            // 
            this.llURL.Location = new System.Drawing.Point(192, 80);
            this.llURL.Name = "llURL";
            this.llURL.Size = new System.Drawing.Size(168, 16);
            this.llURL.TabIndex = 6;
            this.llURL.TabStop = true;
            this.llURL.Text = "http://simap.europa.eu";
            this.llURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llURL_LinkClicked);
            // 
            // pbLogoAOP
            // 
            this.pbLogoAOP.Location = new System.Drawing.Point(376, 64);
            this.pbLogoAOP.Name = "pbLogoAOP";
            this.pbLogoAOP.Size = new System.Drawing.Size(100, 50);
            this.pbLogoAOP.TabIndex = 3;
            this.pbLogoAOP.TabStop = false;
            // 
            // TopTextControlV3
            // 
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.llURL);
            this.Controls.Add(this.lblURL);
            this.Controls.Add(this.llEmail);
            this.Controls.Add(this.pbLogoAOP);
            this.Controls.Add(this.lblEU);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblAddress);
            this.Name = "TopTextControlV3";
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblAddress, 0);
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.lblEU, 0);
            this.Controls.SetChildIndex(this.pbLogoAOP, 0);
            this.Controls.SetChildIndex(this.llEmail, 0);
            this.Controls.SetChildIndex(this.lblURL, 0);
            this.Controls.SetChildIndex(this.llURL, 0);
            this.Controls.SetChildIndex(this.lblEmail, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogoAOP)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Prints the logo at 110x80 in the top-left corner and stacks the text rows in a column to
		/// its right that is width - 110 wide. For example, width 600 gives textWidth 490. Each
		/// row's top is p.Y plus the running PrintHeight plus Offset, so the rows must be printed
		/// in this order.
		/// </summary>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			IsClipped = false;
			PrintHeight = 0;
			
			int logoWidth = 110;
			int logoHeight = 80;
			int textWidth = width -logoWidth;

			g.DrawImage(ResMan.GetImage("eu_logo_print.png"), new Rectangle(p.X + Offset, p.Y + Offset, logoWidth, logoHeight));

			int europeHeight = Printing.PrintString(g, lblEU.Text, new Rectangle(p.X + Offset + logoWidth, p.Y + Offset, textWidth, avHeight), LabelFont, ref IsClipped); 
			PrintHeight += europeHeight;
			int nameHeight = Printing.PrintString(g, lblName.Text, new Rectangle(p.X + Offset + logoWidth, p.Y + PrintHeight + Offset, textWidth, avHeight), LabelFont, ref IsClipped); 
			PrintHeight += nameHeight;
			int addressHeight = Printing.PrintString(g, lblAddress.Text, new Rectangle(p.X + Offset + logoWidth, p.Y + PrintHeight + Offset, textWidth, avHeight), LabelFont, ref IsClipped); 
			PrintHeight += addressHeight;
			//Print Email
			StringFormat f = new StringFormat();
			// The email caption is drawn directly with DrawString and measured with the same
			// rectangle and format, so its measured width tells where the underlined link text
			// starts on the same row.
			Rectangle r = new Rectangle(p.X + Offset + logoWidth, p.Y + PrintHeight + Offset, textWidth, avHeight);
			SizeF size = g.MeasureString(lblEmail.Text, LabelFont, new SizeF(r.Width,r.Height), f);

			g.DrawString(lblEmail.Text, LabelFont, new SolidBrush(TextColor), r, f);
			int emailHeight = Printing.PrintString(g, llEmail.Text, new Rectangle(p.X + (int)size.Width + Offset + logoWidth, p.Y + PrintHeight + Offset, textWidth, avHeight), LabelFontUnderline, ref IsClipped); 
			// Only the link text's height moves PrintHeight down; the caption height is not added.
			PrintHeight += emailHeight;

			//Print URL
			Rectangle r1 = new Rectangle(p.X + Offset + logoWidth, p.Y + PrintHeight + Offset, textWidth, avHeight);
			SizeF size1 = g.MeasureString(lblURL.Text, LabelFont, new SizeF(r1.Width,r1.Height), f);

			g.DrawString(lblURL.Text, LabelFont, new SolidBrush(TextColor), r1, f);
			int urlHeight = Printing.PrintString(g, llURL.Text, new Rectangle(p.X + (int)size1.Width + Offset + logoWidth, p.Y + PrintHeight + Offset, textWidth, avHeight), LabelFontUnderline, ref IsClipped); 
			PrintHeight += urlHeight;
			
			// Adds three Offsets of padding below the last row, before any border is drawn.
			PrintHeight += 3*Offset; 

			if(HasBorder)
			{
				// The border starts at p.Y + topOffset and its height subtracts topOffset, so its
				// bottom edge stays at p.Y + PrintHeight.
				Printing.PrintRectangle(g, p.X, p.Y+topOffset, width, PrintHeight-topOffset);
			}
		}



		/// <summary>
		/// Places each label at x = 180 and at the current ControlHeight, sizes it to its measured
		/// height at 700 px wrap width, and then advances ControlHeight. The final value, which
		/// includes the top margin of 20 and the bottom margin of 20, is the control's total height
		/// when BaseDraw runs.
		/// </summary>
		public override void ControlLoad()
		{
			ControlHeight = 20;

			int labelWidth = 700;

			Font fontLabel = new Font(this.Font, FontStyle.Regular);
			//logo picture
			pbLogoAOP.Location = new Point(20, ControlHeight);
				int posX = 20 + 20 + pbLogoAOP.Width;

				SizeF sizeEU = g.MeasureString(lblEU.Text, fontLabel,labelWidth);
				lblEU.Font = fontLabel;
				lblEU.Size = new Size(labelWidth, (int) sizeEU.Height );
				lblEU.Location = new Point(posX, ControlHeight);
				ControlHeight += lblEU.Height;

				SizeF sizeName = g.MeasureString(lblName.Text, fontLabel,labelWidth);
				lblName.Font = fontLabel;
				lblName.Size = new Size(labelWidth, (int) sizeName.Height );
				lblName.Location = new Point(posX, ControlHeight);
				ControlHeight += lblName.Height;

				SizeF sizeAddress = g.MeasureString(lblAddress.Text, fontLabel,labelWidth);
				lblAddress.Font = fontLabel;
				lblAddress.Size = new Size(labelWidth, (int) sizeAddress.Height );
				lblAddress.Location = new Point(posX, ControlHeight);
				ControlHeight += lblAddress.Height;

				SizeF sizeEmail = g.MeasureString(lblEmail.Text, fontLabel,labelWidth);
				lblEmail.Font = fontLabel;
				// The email caption is sized to its measured width plus 2, so the link label
				// placed at posX + that width sits directly after the caption text.
				lblEmail.Size = new Size((int) sizeEmail.Width+2, (int) sizeEmail.Height );
				lblEmail.Location = new Point(posX, ControlHeight);
				llEmail.Location = new Point(posX+lblEmail.Width, ControlHeight);
				
				ControlHeight += lblEmail.Height;
				// Adds an extra 20 px gap between the email row and the web row.
				ControlHeight += 20;

				SizeF sizeURL = g.MeasureString(lblURL.Text, fontLabel,labelWidth);
				lblURL.Font = fontLabel;
				lblURL.Size = new Size(labelWidth, (int) sizeURL.Height );
				lblURL.Location = new Point(posX, ControlHeight);
				// The link is placed by the measured text width, not by the 700 px label width, so
				// it follows the caption text on the same line.
				llURL.Location = new Point(posX+(int) sizeURL.Width, ControlHeight);

				ControlHeight += lblURL.Height;


			ControlHeight += 20;


			BaseDraw();
		}

		private void llURL_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("IExplore", "http://simap.europa.eu");
		}

		private void llEmail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Builds a mailto: target from the link's own text, so changing llEmail.Text also
			// changes the address that opens.
			System.Diagnostics.Process.Start("mailto:" + llEmail.Text);	
		}
	}
}
