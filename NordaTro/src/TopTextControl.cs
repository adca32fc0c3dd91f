/*
 * Shows a fixed header block of five rows (a heading, a title, a postal line, an e-mail row and a
 * web-link row) both on screen and in print. The constructor keeps the Graphics it receives, and
 * ControlLoad uses it to measure each label, stack the rows and set ControlHeight before calling
 * BaseDraw. Print stacks the same texts on a print surface, summing drawn heights into PrintHeight
 * and letting Printing.PrintString set IsClipped. The two link handlers open the mail client and
 * the web link.
 */
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

using TELVEVEL.Common;
using NordaTro.CustomControls;


namespace NordaTro
{
	public class TopTextControl : BaseControl
	{

		#region Private fields

		private Label lblEU;
		private Label lblName;
		private Label lblAddress;
		private Label lblEmail;
		private LinkLabel llEmail;
		private Label lblURL;
		private LinkLabel llURL;
		
		/// <summary>
		/// Measuring surface supplied by the constructor; ControlLoad needs it to be non-null.
		/// </summary>
		private Graphics g;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructor and dispose

		/// <summary>
		/// htProperties and htFields are accepted but not read by this control.
		/// </summary>
		public TopTextControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			// Unhooks the two handlers wired in InitializeComponent; this runs whether disposing
			// is true or false.
			llEmail.LinkClicked -= new LinkLabelLinkClickedEventHandler(llEmail_LinkClicked);
			llURL.LinkClicked -= new LinkLabelLinkClickedEventHandler(llURL_LinkClicked);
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
			this.lblEU = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.lblAddress = new System.Windows.Forms.Label();
			this.lblEmail = new System.Windows.Forms.Label();
			this.llEmail = new System.Windows.Forms.LinkLabel();
			this.lblURL = new System.Windows.Forms.Label();
			this.llURL = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// pnlControlPanel
			// 
			this.pnlControlPanel.Name = "pnlControlPanel";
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
			this.lblAddress.Size = new System.Drawing.Size(584, 16);
			this.lblAddress.TabIndex = 2;
			this.lblAddress.Text = "2, rue Mercier, L-2985 Luxembourg  Факс: (352) 29 29 42 670";
			// 
			// lblEmail
			// 
			this.lblEmail.Location = new System.Drawing.Point(8, 56);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(152, 16);
			this.lblEmail.TabIndex = 3;
			this.lblEmail.Text = "E-mail:";
			// 
			// llEmail
			// 
			this.llEmail.Location = new System.Drawing.Point(160, 56);
			this.llEmail.Name = "llEmail";
			this.llEmail.Size = new System.Drawing.Size(152, 16);
			this.llEmail.TabIndex = 4;
			this.llEmail.TabStop = true;
			this.llEmail.Text = "ojs@publications.europa.eu";
			this.llEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llEmail_LinkClicked);
			// 
			// lblURL
			// 
			this.lblURL.Location = new System.Drawing.Point(8, 72);
			this.lblURL.Name = "lblURL";
			this.lblURL.Size = new System.Drawing.Size(200, 16);
			this.lblURL.TabIndex = 5;
			this.lblURL.Text = "Информация и онлайн-формуляри:";
			// 
			// llURL
			// 
			this.llURL.Location = new System.Drawing.Point(208, 72);
			this.llURL.Name = "llURL";
			this.llURL.Size = new System.Drawing.Size(168, 16);
			this.llURL.TabIndex = 6;
			this.llURL.TabStop = true;
			this.llURL.Text = "http://simap.europa.eu";
			this.llURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llURL_LinkClicked);
			// 
			// TopTextControl
			// 
			this.Controls.Add(this.lblEU);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblAddress);
			this.Controls.Add(this.llEmail);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.llURL);
			this.Controls.Add(this.lblURL);
			this.Name = "TopTextControl";
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblURL, 0);
			this.Controls.SetChildIndex(this.llURL, 0);
			this.Controls.SetChildIndex(this.lblEmail, 0);
			this.Controls.SetChildIndex(this.llEmail, 0);
			this.Controls.SetChildIndex(this.lblAddress, 0);
			this.Controls.SetChildIndex(this.lblName, 0);
			this.Controls.SetChildIndex(this.lblEU, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#region Print

		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{

			IsClipped = false;
			// Reset on every call so repeated printing neither accumulates height nor keeps a
			// stale clipped flag.
			PrintHeight = 0;

			// Each row is placed at p.Y + PrintHeight, so rows stack in order; the full avHeight
			// is passed to every row rather than what remains.
			int realHeight = Printing.PrintString(g, lblEU.Text, new Rectangle(p.X+Offset, p.Y+Offset, width - 2*Offset, avHeight), LabelFont, ref IsClipped);
			PrintHeight += realHeight;

			int realHeight1 = Printing.PrintString(g, lblName.Text, new Rectangle(p.X+Offset, p.Y + PrintHeight + Offset, width - 2*Offset, avHeight), LabelFont, ref IsClipped);
            PrintHeight += realHeight1;

			int realHeight2 = Printing.PrintString(g, lblAddress.Text, new Rectangle(p.X+Offset, p.Y + PrintHeight + Offset, width - 2*Offset, avHeight), LabelFont, ref IsClipped);
			PrintHeight += realHeight2;

			System.Drawing.StringFormat strFmt = new System.Drawing.StringFormat();
			Rectangle rec = new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, width - 2*Offset, avHeight);
			// The caption is measured so the link text starts just after it; a caption 40 wide
			// puts the link at p.X + 40 + Offset. The caption goes through DrawString directly, so
			// only the link's height is added and only the link can set IsClipped.
			SizeF size = g.MeasureString(lblEmail.Text, LabelFont, new SizeF(rec.Width, rec.Height), strFmt);
			g.DrawString(lblEmail.Text,LabelFont,new SolidBrush(TextColor),  rec , strFmt);
			int realHeight3 = Printing.PrintString(g, llEmail.Text, new Rectangle(p.X+ (int)(size.Width) + Offset, p.Y + PrintHeight + Offset, width - 2*Offset, avHeight), LabelFontUnderline, ref IsClipped);
			PrintHeight += realHeight3;

			Rectangle rec1 = new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, width - 2*Offset, avHeight);
			SizeF size1 = g.MeasureString(lblURL.Text, LabelFont, new SizeF(rec1.Width, rec1.Height), strFmt);
			g.DrawString(lblURL.Text,LabelFont,new SolidBrush(TextColor),  rec1 , strFmt);
			int realHeight4 = Printing.PrintString(g, llURL.Text, new Rectangle(p.X+ (int)(size1.Width) + Offset, p.Y + PrintHeight + Offset, width - 2*Offset, avHeight), LabelFontUnderline, ref IsClipped);
			PrintHeight += realHeight4;
			
			// Bottom padding added after all five rows.
			PrintHeight += 3*Offset;
			
			// The border begins at topOffset, so its height is PrintHeight minus topOffset.
			if(HasBorder)
				Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);

		}

		#endregion

		#region Public methods

		public override void ControlLoad()
		{
			// Starts with a 20-pixel top margin; each row is 700 wide and as tall as its wrapped
			// text. With five rows of 16 each, ControlHeight ends at 20 + 80 + 20 = 120.
			ControlHeight = 20;
			int lblWidth = 700;

			Font f = new Font(this.Font, FontStyle.Regular);

			// Title
			SizeF szLblEU = g.MeasureString(lblEU.Text, f, lblWidth);
			lblEU.Font = f;
			lblEU.Size = new Size(lblWidth, (int)szLblEU.Height);
			lblEU.Location = new Point(20, ControlHeight);
			ControlHeight += lblEU.Height;

			SizeF szLblName = g.MeasureString(lblName.Text, f, lblWidth);
			lblName.Font = f;
			lblName.Size = new Size(lblWidth, (int)szLblName.Height);
			lblName.Location = new Point(20, ControlHeight);
			ControlHeight += lblName.Height;

			SizeF szLblAddress = g.MeasureString(lblAddress.Text, f, lblWidth);
			lblAddress.Font = f;
			lblAddress.Size = new Size(lblWidth, (int)szLblAddress.Height);
			lblAddress.Location = new Point(20, ControlHeight);
			ControlHeight += lblAddress.Height;

			SizeF szLblEmail = g.MeasureString(lblEmail.Text, f, lblWidth);
			lblEmail.Font = f;
			lblEmail.Size = new Size(lblWidth, (int)szLblEmail.Height);
			lblEmail.Location = new Point(20, ControlHeight);
			// The link sits at the caption's measured width past the left margin, on the same row.
			llEmail.Location = new Point(20 + (int)(szLblEmail.Width), ControlHeight);
			ControlHeight += lblEmail.Height;

			SizeF szLblURL = g.MeasureString(lblURL.Text, f, lblWidth);
			lblURL.Font = f;
			lblURL.Size = new Size(lblWidth, (int)szLblURL.Height);
			lblURL.Location = new Point(20, ControlHeight);
			llURL.Location = new Point(20 + (int)(szLblURL.Width), ControlHeight);
			ControlHeight += lblURL.Height;

			ControlHeight += 20;

			// Called last so BaseDraw sees the final ControlHeight.
			BaseDraw();
		}
		#endregion

		#region Private methods
		
		private void llURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Opens the fixed link passed here, not the text shown in llURL.
			System.Diagnostics.Process.Start("IExplore", "http://simap.europa.eu");
		}
		private void llEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Builds a mailto URI from the label text and hands it to the system's default mail
			// handler.
			System.Diagnostics.Process.Start("mailto:" + llEmail.Text);
		}
		#endregion
	}
}
