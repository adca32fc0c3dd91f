/*
 * Builds a header block of name, address, e-mail and web-link labels in a left column, an optional
 * second SG column aligned to the full right edge, and a logo. The constructor creates the child
 * controls, loads the logo and reads the ShowSG property. ControlLoad then measures each label
 * with the stored Graphics and positions it on screen, while Print draws the same texts onto a
 * Graphics target and accumulates PrintHeight. Both layouts right-align each caption-and-link pair
 * by placing the link first and then the caption in the width that remains. Link clicks start
 * external processes with hard-coded targets.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro
{
	/// <summary>
	/// Summary description for TopBGTextControl.
	/// </summary>
	public class TopBGTextControl : BaseControl
	{
		private System.Windows.Forms.Label lblMinFin;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblAddress;
		private System.Windows.Forms.Label lblEmail;
		private System.Windows.Forms.LinkLabel llEmail;
		private System.Windows.Forms.Label lblURL;
		private System.Windows.Forms.LinkLabel llURL;

		private System.Windows.Forms.LinkLabel llEmail2;

		private System.Windows.Forms.Label lblComma;

		private System.Windows.Forms.Label lblFax;

		private System.Windows.Forms.Label lblSGName;
		private System.Windows.Forms.Label lblSGCity;
		private System.Windows.Forms.Label lblSGFax;
		private System.Windows.Forms.Label lblSGEmail;
		private System.Windows.Forms.LinkLabel llSGEmail;
		private System.Windows.Forms.LinkLabel llSGEmail2;
		private PictureBox pbLogoAOP;

		private System.Windows.Forms.Label lblURL2;
		private System.Windows.Forms.LinkLabel llURL2;
		/// <summary>
		/// Graphics kept from the constructor and used only by ControlLoad to measure text; Print
		/// does not use it because its own g parameter shadows this field.
		/// </summary>
		private Graphics g;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// True unless SetProperties finds ShowSG equal to "0"; Print and ControlLoad read it to
		/// decide whether the SG column is drawn and whether the left column gets a share of the
		/// width or all of it.
		/// </summary>
		private bool showSG = true;

		/// <summary>
		/// InitializeComponent must run first because every label and the picture box used below
		/// are created there; SetProperties runs last so its hiding of the SG controls overrides
		/// the designer's defaults.
		/// </summary>
		public TopBGTextControl(Graphics g,
			System.Collections.Hashtable htProperties, System.Collections.Hashtable htFields)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The logo is loaded through ResMan and given a fixed 135x82 size, replacing the
			// designer's 100x50.
			pbLogoAOP.Image = ResMan.GetImage("aop_logo.png");
			pbLogoAOP.Width = 135;
			pbLogoAOP.Height = 82;

			// The newline splits the heading over two lines, replacing the single-line designer
			// text; the label is then hidden, so both layouts skip it while it stays hidden.
			lblMinFin.Text = "ГЛАВНО УПРАВЛЕНИЕ,\nПРИМЕРНИ ДЕЙНОСТИ";

			lblMinFin.Visible = false;


			this.g = g;
			SetProperties(htProperties);
		}

		private void SetProperties(System.Collections.Hashtable htProperties)
		{
			// Only the exact string "0" hides the SG column; a missing key or any other value
			// keeps the default. A null table throws at ContainsKey, and a key whose value is null
			// throws at ToString.
			if(htProperties.ContainsKey("ShowSG")
				&& htProperties["ShowSG"].ToString() == "0")
			{
				showSG = false;
				
				// The SG controls and the second URL pair are hidden so the on-screen form matches
				// the single-column layout.
				lblSGName.Visible = false;
				lblSGCity.Visible = false;
				lblSGFax.Visible = false;
				lblSGEmail.Visible = false;
				llSGEmail.Visible = false;
				llSGEmail2.Visible = false;

				llURL2.Visible = false;
				lblURL2.Visible = false;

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
			// The handlers are detached after the container is disposed and before base disposal,
			// whether or not disposing is true.
			llEmail.LinkClicked -= new LinkLabelLinkClickedEventHandler(llEmail_LinkClicked);
			llURL.LinkClicked -= new LinkLabelLinkClickedEventHandler(llURL_LinkClicked);
			llURL2.LinkClicked -= new LinkLabelLinkClickedEventHandler(llURL2_LinkClicked);

			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMinFin = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.lblAddress = new System.Windows.Forms.Label();
			this.lblEmail = new System.Windows.Forms.Label();
			this.llEmail = new System.Windows.Forms.LinkLabel();
			this.lblURL = new System.Windows.Forms.Label();
			this.llURL = new System.Windows.Forms.LinkLabel();
			
			this.llEmail2 = new System.Windows.Forms.LinkLabel();
			this.lblComma = new System.Windows.Forms.Label();
			this.lblFax = new System.Windows.Forms.Label();
			this.lblSGName = new System.Windows.Forms.Label();
			this.lblSGCity = new System.Windows.Forms.Label();
			this.lblSGFax = new System.Windows.Forms.Label();
			this.lblSGEmail = new System.Windows.Forms.Label();
			this.llSGEmail = new System.Windows.Forms.LinkLabel();
			this.llSGEmail2 = new System.Windows.Forms.LinkLabel();
			
			this.lblURL2 = new System.Windows.Forms.Label();
			this.llURL2 = new System.Windows.Forms.LinkLabel();
			
			
			this.pbLogoAOP = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbLogoAOP)).BeginInit();
			this.SuspendLayout();
			// 
			// lblMinFin
			// 
			this.lblMinFin.Location = new System.Drawing.Point(92, 25);
			this.lblMinFin.Name = "lblMinFin";
			this.lblMinFin.Size = new System.Drawing.Size(284, 16);
			this.lblMinFin.TabIndex = 5;
			this.lblMinFin.Text = "ГЛАВНО УПРАВЛЕНИЕ, ПРИМЕРНИ ДЕЙНОСТИ";
			this.lblMinFin.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(181, 50);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(198, 16);
			this.lblName.TabIndex = 6;
			this.lblName.Text = "ОБРАЗЦОВА СЛУЖБА";
			// 
			// lblAddress
			// 
			this.lblAddress.Location = new System.Drawing.Point(244, 54);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.Size = new System.Drawing.Size(128, 16);
			this.lblAddress.TabIndex = 7;
			this.lblAddress.Text = "0000 Град, ул. Примерна 1";
			// 
			// lblEmail
			// 
			this.lblEmail.Location = new System.Drawing.Point(187, 80);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(45, 16);
			this.lblEmail.TabIndex = 9;
			this.lblEmail.Text = "e-mail:";
			// 
			// llEmail
			// 
			this.llEmail.Location = new System.Drawing.Point(296, 80);
			this.llEmail.Name = "llEmail";
			this.llEmail.Size = new System.Drawing.Size(80, 16);
			this.llEmail.TabIndex = 11;
			this.llEmail.TabStop = true;
			this.llEmail.Text = "office@agency.example";
			this.llEmail.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llEmail_LinkClicked);
			// 
			// lblURL
			// 
			this.lblURL.Location = new System.Drawing.Point(184, 96);
			this.lblURL.Name = "lblURL";
			this.lblURL.Size = new System.Drawing.Size(88, 16);
			this.lblURL.TabIndex = 14;
			this.lblURL.Text = "интернет адрес:";
			// 
			// llURL
			// 
			this.llURL.Location = new System.Drawing.Point(272, 96);
			this.llURL.Name = "llURL";
			this.llURL.Size = new System.Drawing.Size(100, 16);
			this.llURL.TabIndex = 13;
			this.llURL.TabStop = true;
			this.llURL.Text = "http://www.agency.example";
			this.llURL.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llURL_LinkClicked);
			// 
			// llEmail2
			// 
			this.llEmail2.Location = new System.Drawing.Point(224, 80);
			this.llEmail2.Name = "llEmail2";
			this.llEmail2.Size = new System.Drawing.Size(64, 16);
			this.llEmail2.TabIndex = 12;
			this.llEmail2.TabStop = true;
			this.llEmail2.Text = "desk@agency.example";
			
			this.llEmail2.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llEmail2_LinkClicked);
			// 
			// lblComma
			// 
			this.lblComma.Location = new System.Drawing.Point(286, 80);
			this.lblComma.Name = "lblComma";
			this.lblComma.Size = new System.Drawing.Size(8, 16);
			this.lblComma.TabIndex = 10;
			this.lblComma.Text = ", ";
			// 
			// lblFax
			// 
			this.lblFax.Location = new System.Drawing.Point(296, 77);
			this.lblFax.Name = "lblFax";
			this.lblFax.Size = new System.Drawing.Size(82, 16);
			this.lblFax.TabIndex = 8;
			this.lblFax.Text = "факс: 00 0000 0000";
			this.lblFax.Visible = false;
			// 
			// lblSGName
			// 
			this.lblSGName.Location = new System.Drawing.Point(376, 16);
			this.lblSGName.Name = "lblSGName";
			this.lblSGName.Size = new System.Drawing.Size(284, 16);
			this.lblSGName.TabIndex = 15;
			this.lblSGName.Text = "ДЪРЖАВЕН ВЕСТНИК";
			// 
			// lblSGCity
			// 
			this.lblSGCity.Location = new System.Drawing.Point(0, 0);
			this.lblSGCity.Name = "lblSGCity";
			this.lblSGCity.Size = new System.Drawing.Size(100, 23);
			this.lblSGCity.TabIndex = 16;
			this.lblSGCity.Text = "1169 София, пл. Ал. Батенберг 1";
			// 
			// lblSGFax
			// 
			this.lblSGFax.Location = new System.Drawing.Point(384, 56);
			this.lblSGFax.Name = "lblSGFax";
			this.lblSGFax.Size = new System.Drawing.Size(82, 16);
			this.lblSGFax.TabIndex = 17;
			this.lblSGFax.Text = "факс: 939 3650";
			// 
			// lblSGEmail
			// 
			this.lblSGEmail.Location = new System.Drawing.Point(392, 80);
			this.lblSGEmail.Name = "lblSGEmail";
			this.lblSGEmail.Size = new System.Drawing.Size(45, 16);
			this.lblSGEmail.TabIndex = 18;
			this.lblSGEmail.Text = "e-mail:";
			// 
			// llSGEmail
			// 
			this.llSGEmail.Location = new System.Drawing.Point(456, 72);
			this.llSGEmail.Name = "llSGEmail";
			this.llSGEmail.Size = new System.Drawing.Size(64, 16);
			this.llSGEmail.TabIndex = 19;
			this.llSGEmail.TabStop = true;
			this.llSGEmail.Text = "dv@parliament.bg";
			this.llSGEmail.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llSGEmail_LinkClicked);
			// 
			// llSGEmail2
			// 
			this.llSGEmail2.Location = new System.Drawing.Point(456, 96);
			this.llSGEmail2.Name = "llSGEmail2";
			this.llSGEmail2.Size = new System.Drawing.Size(64, 16);
			this.llSGEmail2.TabIndex = 20;
			this.llSGEmail2.TabStop = true;
			this.llSGEmail2.Text = "darvest@parliament.bg";
			this.llSGEmail2.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llSGEmail2_LinkClicked);
			// 
			// lblURL2
			// 
			this.lblURL2.Location = new System.Drawing.Point(284, 96);
			this.lblURL2.Name = "lblURL2";
			this.lblURL2.Size = new System.Drawing.Size(88, 16);
			this.lblURL2.TabIndex = 4;
			this.lblURL2.Text = "интернет адрес:";
			// 
			// llURL2
			// 
			this.llURL2.Location = new System.Drawing.Point(272, 96);
			this.llURL2.Name = "llURL2";
			this.llURL2.Size = new System.Drawing.Size(100, 16);
			this.llURL2.TabIndex = 3;
			this.llURL2.TabStop = true;
			this.llURL2.Text = "http://dv.parliament.bg";
			this.llURL2.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llURL2_LinkClicked);
						// 
			// pbLogoAOP
			// 
			this.pbLogoAOP.Location = new System.Drawing.Point(140, 82);
			this.pbLogoAOP.Name = "pbLogoAOP";
			this.pbLogoAOP.Size = new System.Drawing.Size(100, 50);
			this.pbLogoAOP.TabIndex = 2;
			this.pbLogoAOP.TabStop = false;
			// 
			// TopBGTextControl
			// 
			this.Controls.Add(this.pbLogoAOP);
			
			this.Controls.Add(this.llURL2);
			this.Controls.Add(this.lblURL2);
			this.Controls.Add(this.lblMinFin);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblAddress);
			this.Controls.Add(this.lblFax);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.lblComma);
			this.Controls.Add(this.llEmail);
			this.Controls.Add(this.llEmail2);
			this.Controls.Add(this.llURL);
			this.Controls.Add(this.lblURL);
			this.Controls.Add(this.lblSGName);
			this.Controls.Add(this.lblSGCity);
			this.Controls.Add(this.lblSGFax);
			this.Controls.Add(this.lblSGEmail);
			this.Controls.Add(this.llSGEmail);
			this.Controls.Add(this.llSGEmail2);
			this.Name = "TopBGTextControl";
			this.Size = new System.Drawing.Size(848, 264);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.llSGEmail2, 0);
			this.Controls.SetChildIndex(this.llSGEmail, 0);
			this.Controls.SetChildIndex(this.lblSGEmail, 0);
			this.Controls.SetChildIndex(this.lblSGFax, 0);
			this.Controls.SetChildIndex(this.lblSGCity, 0);
			this.Controls.SetChildIndex(this.lblSGName, 0);
			this.Controls.SetChildIndex(this.lblURL, 0);
			this.Controls.SetChildIndex(this.llURL, 0);
			this.Controls.SetChildIndex(this.llEmail2, 0);
			this.Controls.SetChildIndex(this.llEmail, 0);
			this.Controls.SetChildIndex(this.lblComma, 0);
			this.Controls.SetChildIndex(this.lblEmail, 0);
			this.Controls.SetChildIndex(this.lblFax, 0);
			this.Controls.SetChildIndex(this.lblAddress, 0);
			this.Controls.SetChildIndex(this.lblName, 0);
			this.Controls.SetChildIndex(this.lblMinFin, 0);
			this.Controls.SetChildIndex(this.lblURL2, 0);
			this.Controls.SetChildIndex(this.llURL2, 0);
			this.Controls.SetChildIndex(this.pbLogoAOP, 0);
			((System.ComponentModel.ISupportInitialize)(this.pbLogoAOP)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Draws the header onto g starting at p and sets PrintHeight to the height used; IsClipped
		/// is passed by reference to every Printing.PrintString call so any clipped string can set
		/// it. Texts come from the labels' Text, so ControlLoad's positions play no part here.
		/// </summary>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			// Both outputs are reset so a repeated Print starts from zero instead of adding to the
			// last run.
			IsClipped = false;
			PrintHeight = 0;

			Font f_t = Printing.PrintHeaderFont;
			Font f_l = Printing.PrintHeaderFontUnderline;

			StringFormat format = new StringFormat();

			int max_w = width - (2 * Offset);
			// Example: width 800 and Offset 10 give max_w 780 and lblAOPW (int)499.2 = 499. Both
			// columns start at p.X + Offset and right-align, so the left column ends at 64% of the
			// usable width and the SG column, using max_y (also 780), at its right edge.
			int lblAOPW = (int)(0.64 * max_w);

			int max_y = width - (2 * Offset);

			// Without the SG column the left texts right-align to the full usable width.
			if (!showSG) lblAOPW = max_w;

			if (pbLogoAOP.Visible)
			{
				// The logo is drawn at a fixed 120x70, starting 2*Offset left of p.X.
				g.DrawImage(pbLogoAOP.Image, 
					new Rectangle(p.X - 2 * Offset, p.Y + Offset, 120, 70));
			}

			int h = 0;
			if (lblMinFin.Visible)
			{
				h = Printing.PrintString(g,
							lblMinFin.Text,
							new Rectangle(p.X + Offset, p.Y + Offset, lblAOPW, avHeight),
							f_t, StringAlignment.Far, ref IsClipped);
			}

			// When showSG is true this overwrites the lblMinFin height in h, so the first row adds
			// only one height to PrintHeight; nothing is added while h stays 0.
			if (showSG)
			{

				h = Printing.PrintString(g,
							lblSGName.Text,
							new Rectangle(p.X + Offset, p.Y + Offset, max_y, avHeight),
							f_t, StringAlignment.Far, ref IsClipped);
			}
			if (h > 0) PrintHeight += h;


			int h1 = Printing.PrintString(g,
				lblName.Text,
				new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, lblAOPW, avHeight),
				f_t, StringAlignment.Far, ref IsClipped);

			// SG rows share the Y of the left row beside them and do not add to PrintHeight; only
			// left-column heights and the llSGEmail2 row move the cursor down.
			if (showSG)
			{
				Printing.PrintString(g,
					lblSGCity.Text,
					new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, max_y, avHeight),
					f_t, StringAlignment.Far, ref IsClipped);
			}

			PrintHeight += h1;

			int h2 = Printing.PrintString(g,
				lblAddress.Text,
				new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, lblAOPW, avHeight),
				f_t, StringAlignment.Far, ref IsClipped);

			if (showSG)
			{
				Printing.PrintString(g,
					lblSGFax.Text,
					new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, max_y, avHeight),
					f_t, StringAlignment.Far, ref IsClipped);
			}

			PrintHeight += h2;

			int h3 = 0;
			if (lblFax.Visible)
			{
				h3 = Printing.PrintString(g,
					lblFax.Text,
					new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, lblAOPW, avHeight),
					f_t, StringAlignment.Far, ref IsClipped);
				PrintHeight += h3;
			}
			if(showSG)
			{
				Rectangle bounds = 	new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, lblAOPW, avHeight);
				// The link width is measured so the caption can be right-aligned in max_y minus
				// that width, ending where the link text begins.
				SizeF textSize = g.MeasureString(llSGEmail.Text, f_l, 
					new SizeF(bounds.Width, bounds.Height), format);
				Printing.PrintString(g,
					llSGEmail.Text,
					new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, max_y, avHeight),
					f_l, StringAlignment.Far, ref IsClipped);

				Printing.PrintString(g,
					lblSGEmail.Text,
					new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, 
						max_y - (int)textSize.Width, avHeight),
					f_t, StringAlignment.Far, ref IsClipped);
			}
			// The e-mail row is built right to left: currentWidth shrinks by each printed piece so
			// the next one right-aligns against it. For example, lblAOPW 499, link 120, comma 6
			// and second link 110 leave 263 for the lblEmail caption.
			int currentWidth = lblAOPW;

			Rectangle bounds2 =	new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, lblAOPW, avHeight);
			SizeF textSize2 = g.MeasureString(llEmail.Text, f_l, 
				new SizeF(bounds2.Width, bounds2.Height), format);

			Printing.PrintString(g,
				llEmail.Text,
				new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, currentWidth, avHeight),
				f_l, StringAlignment.Far, ref IsClipped);

			currentWidth -= (int)textSize2.Width;


			// The comma and second address are printed only when llEmail2 is visible, the same
			// condition ControlLoad uses.
			if (llEmail2.Visible)
			{
				Rectangle bounds3 =	new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, lblAOPW, avHeight);
				SizeF textSize3 = g.MeasureString(lblComma.Text, f_t, 
					new SizeF(bounds3.Width, bounds3.Height), format);

				Printing.PrintString(g,
					lblComma.Text,
					new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, currentWidth, avHeight),
					f_t, StringAlignment.Far, ref IsClipped);

				currentWidth -= (int)textSize3.Width;

				Rectangle bounds4 =	new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, lblAOPW, avHeight);
				SizeF textSize4 = g.MeasureString(llEmail2.Text, f_l, 
					new SizeF(bounds4.Width, bounds4.Height), format);

				Printing.PrintString(g,
					llEmail2.Text,
					new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, currentWidth, avHeight),
					f_l, StringAlignment.Far, ref IsClipped);

				currentWidth -= (int)textSize4.Width;
			}

			int h5 = Printing.PrintString(g, 
				lblEmail.Text, 
				new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, currentWidth, avHeight), 
				f_t, StringAlignment.Far, ref IsClipped);

			// Only the caption's height advances the row; the link heights on the same line are
			// not counted.
			PrintHeight += h5;

			if(showSG)
			{
				// Unlike the other SG rows, this second SG address gets its own line, so its
				// height is added.
				PrintHeight += Printing.PrintString(g, 
					llSGEmail2.Text, 
					new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, max_y, avHeight), 
					f_l, StringAlignment.Far, ref IsClipped);
			}

			// The URL row uses the same link-then-caption pattern, without a running width.
			Rectangle bounds6 =	new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, lblAOPW, avHeight);
			SizeF textSize6 = g.MeasureString(llURL.Text, f_l, 
				new SizeF(bounds6.Width, bounds6.Height), format);

			Printing.PrintString(g,
				llURL.Text,
				new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, lblAOPW, avHeight),
				f_l, StringAlignment.Far, ref IsClipped);

			int h6 = Printing.PrintString(g,
				lblURL.Text,
				new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, 
				lblAOPW - (int)textSize6.Width, avHeight),
				f_t, StringAlignment.Far, ref IsClipped);

			if(showSG)
			{
				Rectangle bounds7 =	new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, max_y, avHeight);
				SizeF textSize7 = g.MeasureString(llURL2.Text, f_l, 
					new SizeF(bounds7.Width, bounds7.Height), format);

				Printing.PrintString(g,
					llURL2.Text,
					new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, max_y, avHeight),
					f_l, StringAlignment.Far, ref IsClipped);

				Printing.PrintString(g,
					lblURL2.Text,
					new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, 
						max_y - (int)textSize7.Width, avHeight),
					f_t, StringAlignment.Far, ref IsClipped);
			}

			// h6 is added only after the SG URL pair has been printed at the same Y, and 3*Offset
			// leaves bottom padding.
			PrintHeight += h6 + 3 * Offset;

			// The border starts topOffset below p.Y and its height subtracts topOffset, so it
			// spans from that offset to the end of the printed block.
			if (HasBorder) 
				Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}
		
		/// <summary>
		/// Lays out the child controls on screen using text sizes measured through the stored
		/// Graphics, so the constructor's g must still be usable here. ControlHeight ends as the
		/// left column's stacked height plus a 20 px top and a 20 px bottom margin.
		/// </summary>
		public override void ControlLoad()
		{
			ControlHeight = 20;

			// With the fixed 700 width, lblAOPW is (int)455.0 = 455 when showSG is true; the
			// screen layout uses 0.65 where Print uses 0.64.
			int maxWidth = 700;

			// A regular-style copy of the control's font is used for measuring and assigned to
			// most of the labels laid out below, so measured and displayed sizes agree.
			Font f_t = new Font(Font, FontStyle.Regular);

			pbLogoAOP.Location = new Point(20, ControlHeight);
			int lblAOPW = (int)(0.65 * maxWidth);
			int maxX = maxWidth;
			int maxY = ControlHeight;

			if (!showSG) lblAOPW = maxWidth;

			if (lblMinFin.Visible)
			{
				SizeF s1 = g.MeasureString(lblMinFin.Text, f_t, maxWidth);
				lblMinFin.Font = f_t;
				// Each label is sized to its measured text plus 10 px and placed so its right edge
				// falls near lblAOPW; ControlHeight then moves down by its height.
				lblMinFin.Size = new Size((int)s1.Width + 10, (int)s1.Height);
				lblMinFin.Location = new Point(lblAOPW - (int)s1.Width - 10, ControlHeight);
				ControlHeight += lblMinFin.Height;
			}

			SizeF s2 = g.MeasureString(lblName.Text, f_t, maxWidth);
			lblName.Font = f_t;
			lblName.Size = new Size((int)s2.Width + 10, (int)s2.Height);
			lblName.Location = new Point(lblAOPW - (int)s2.Width + 2, ControlHeight);
			ControlHeight += lblName.Height;

			SizeF s3 = g.MeasureString(lblAddress.Text, f_t, maxWidth);
			lblAddress.Font = f_t;
			lblAddress.Size = new Size((int)s3.Width + 10, (int)s3.Height);
			lblAddress.Location = new Point(lblAOPW - (int)s3.Width, ControlHeight);
			ControlHeight += lblAddress.Height;

			if (lblFax.Visible)
			{
				SizeF s4 = g.MeasureString(lblFax.Text, f_t, maxWidth);
				lblFax.Font = f_t;
				lblFax.Size = new Size((int)s4.Width + 10, (int)s4.Height);
				lblFax.Location = new Point(lblAOPW - (int)s4.Width, ControlHeight);
				ControlHeight += lblFax.Height;
			}

			// The e-mail row is laid out right to left from 5 px inside lblAOPW; currentX moves
			// left by each measured width, so with the comma pair hidden the caption sits directly
			// left of llEmail.
			int currentX = lblAOPW - 5; 

			SizeF textSize = g.MeasureString(llEmail.Text, f_t, maxWidth);
			currentX -= (int)textSize.Width;

			llEmail.Font = f_t;
			llEmail.Size = new Size((int)textSize.Width + 10, (int)textSize.Height);
			llEmail.Location = new Point(currentX, ControlHeight);

			

			if (llEmail2.Visible)
			{
				SizeF textSize2 = g.MeasureString(lblComma.Text, f_t, maxWidth);
				currentX -= (int)textSize2.Width;

				lblComma.Font = f_t;
				lblComma.Size = new Size((int)textSize2.Width, (int)textSize2.Height);
				lblComma.Location = new Point(currentX, ControlHeight);

				SizeF textSize3 = g.MeasureString(llEmail2.Text, f_t, maxWidth);
				currentX -= (int)textSize3.Width;

				llEmail2.Font = f_t;
				llEmail2.Size = new Size((int)textSize3.Width + 10, (int)textSize3.Height);
				llEmail2.Location = new Point(currentX, ControlHeight);
			}


			SizeF textSize4 = g.MeasureString(lblEmail.Text, f_t, maxWidth);
			currentX -= (int)textSize4.Width;

			lblEmail.Font = f_t;
			lblEmail.Size = new Size((int)textSize4.Width + 5, (int)textSize4.Height);
			lblEmail.Location = new Point(currentX - 5, ControlHeight);
			
			
			// Only the caption height advances the row; the links on the same line share its Y.
			ControlHeight += lblEmail.Height;

			// The URL row restarts at lblAOPW with the same right-to-left pattern.
			currentX = lblAOPW;

			SizeF eml1 = g.MeasureString(llURL.Text, f_t, maxWidth);
			currentX -= (int)eml1.Width;

			llURL.Size = new Size((int)eml1.Width + 10, (int)eml1.Height);
			llURL.Location = new Point(currentX, ControlHeight);

			SizeF eml0 = g.MeasureString(lblURL.Text, f_t, maxWidth);
			currentX -= (int)eml0.Width;

			lblURL.Font = f_t;
			lblURL.Size = new Size((int)eml0.Width + 10, (int)eml0.Height);
			lblURL.Location = new Point(currentX - 5, ControlHeight);

			
			ControlHeight += lblURL.Height;

			// The SG column is right-aligned to maxX (700) and stacks down its own cursor maxY
			// from the same start of 20, so its height never feeds ControlHeight.
			if(showSG)
			{

				SizeF s5 = g.MeasureString(lblSGName.Text, f_t, maxWidth);
				lblSGName.Font = f_t;
				lblSGName.Size = new Size((int)s5.Width + 10, (int)s5.Height);
				lblSGName.Location = new Point(maxX - (int)s5.Width, maxY);
				maxY += lblSGName.Height;

				SizeF s6 = g.MeasureString(lblSGCity.Text, f_t, maxWidth);
				lblSGCity.Font = f_t;
				lblSGCity.Size = new Size((int)s6.Width + 10, (int)s6.Height);
				lblSGCity.Location = new Point(maxX - (int)s6.Width, maxY);
				maxY += lblSGCity.Height;

				SizeF s7 = g.MeasureString(lblSGFax.Text, f_t, maxWidth);
				lblSGFax.Font = f_t;
				lblSGFax.Size = new Size((int)s7.Width + 10, (int)s7.Height);
				lblSGFax.Location = new Point(maxX - (int)s7.Width, maxY);
				maxY += lblSGFax.Height;

				currentX = maxX;

				SizeF eml = g.MeasureString(llSGEmail.Text, f_t, maxWidth);
				currentX -= (int)eml.Width;

				llSGEmail.Font = f_t;
				llSGEmail.Size = new Size((int)eml.Width + 10, (int)eml.Height);
				llSGEmail.Location = new Point(currentX, maxY);

				SizeF eml2 = g.MeasureString(lblSGEmail.Text, f_t, maxWidth);
				currentX -= (int)eml2.Width;

				lblSGEmail.Font = f_t;
				lblSGEmail.Size = new Size((int)eml2.Width + 5, (int)eml2.Height);
				lblSGEmail.Location = new Point(currentX - 5, maxY);
				maxY += lblSGEmail.Height;
				
				SizeF eml0sg = g.MeasureString(llSGEmail2.Text, f_t, maxWidth);
				llSGEmail2.Font = f_t;
				llSGEmail2.Size = new Size((int)eml0sg.Width + 10, (int)eml0sg.Height);
				llSGEmail2.Location = new Point(maxX - (int)eml0sg.Width, maxY);
				maxY += lblSGEmail.Height;

				currentX = maxX;

				SizeF eml1sg = g.MeasureString(llURL2.Text, f_t, maxWidth);
				currentX -= (int)eml1sg.Width;

				llURL2.Size = new Size((int)eml1sg.Width + 10, (int)eml1sg.Height);
				llURL2.Location = new Point(currentX, maxY);

				SizeF eml0sg2 = g.MeasureString(lblURL2.Text, f_t, maxWidth);
				currentX -= (int)eml0sg2.Width;

				lblURL2.Font = f_t;
				lblURL2.Size = new Size((int)eml0sg2.Width + 10, (int)eml0sg2.Height);
				lblURL2.Location = new Point(currentX - 5, maxY);
			}
			// Bottom margin matching the 20 px the layout started from.
			ControlHeight += 20;

			// Called only after all positions and ControlHeight have been set.
			BaseDraw();
		}

		/// <summary>
		/// Starts the program named by the first argument with a hard-coded web address that is not
		/// read from llURL.Text, so changing the label text does not change the target.
		/// </summary>
		private void llURL_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("IExplore", "http://www.agency.example");
		}

		private void llURL2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("IExplore", "http://dv.parliament.bg");
		}

		/// <summary>
		/// Hands a hard-coded mailto: URI to Process.Start; like the other handlers, it does not
		/// read the clicked label's text.
		/// </summary>
		private void llEmail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("mailto:office@agency.example");
		}

		private void llEmail2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("mailto:desk@agency.example");
		}

		private void llSGEmail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("mailto:dv@parliament.bg");
		}

		private void llSGEmail2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("mailto:darvest@parliament.bg");
		}

	}
}
