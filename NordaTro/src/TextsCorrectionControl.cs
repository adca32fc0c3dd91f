/*
 * Edits a list of text corrections, one TextsCorrection row each, stacked in pnlTexts, and stores
 * them as <correction> XML under the "_text_corrections" key. The "Action" property picks between
 * Add mode, where each row holds a field title and text to add, and Change mode, where each row
 * holds a title, an old value and a new value. The mode changes the column labels, the XML element
 * names and the layout. Every row gets a random tag that keys its error provider, so ValidateData
 * can report a bad row on that row. ControlLoad sets PanelY before the first layout, and ReloadAll
 * relayouts the control after rows are added or deleted. Print draws the same data as a bordered
 * table.
 */
using System;
using System.Resources;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.Text;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using NordaTro.CustomControls;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro
{
	public class TextsCorrectionControl : NordaTro.BaseControl
	{
		private ArrayList arrTexts = new ArrayList();
		private Hashtable htFields = new Hashtable();
		private Graphics g; // screen graphics
		/// <summary>
		/// The y position of pnlTexts, fixed in ControlLoad and reused by every later
		/// LoadCorrectionControls call.
		/// </summary>
		private int PanelY = 0;
		private System.Windows.Forms.Label lblCol3;
		private System.Windows.Forms.Label lblCol2;
		private System.Windows.Forms.Label lblCol1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Panel pnlTexts;
		/// <summary>
		/// Defaults to Change and becomes Add only when the "Action" property is exactly "Add".
		/// </summary>
		private CorrectionAction action = CorrectionAction.Change;
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		public TextsCorrectionControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			this.g = g;
			SetProperties(htProperties);
			this.htFields = htFields;

            // Must come after SetProperties, which is what sets action.
            if (action == CorrectionAction.Add)
            {
                lblCol1.Text = "Номер и наименование на полето, което ще се допълва (частта от текста, която трябва да се добави):";
                lblCol2.Text = "Текст, който трябва да се добави:";
                lblCol3.Visible = false;
            }
			
			ErrorProviderControl errProvider = new ErrorProviderControl(this, lblTitle);
			errProvider.FieldName = "Corrections";
			errProviders.Add("Corrections", errProvider);
		}

		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if ((htProperties.ContainsKey("Action"))&&(htProperties["Action"].ToString() == "Add"))
			{
				action = CorrectionAction.Add;
			}
		}

		/// <summary>
		/// Lays the rows top to bottom, then places the Add button under the panel; e.g. with
		/// PanelY 100 and two 30-pixel rows the panel is 60 high, the button sits at 170, and with
		/// the default 23-pixel button ControlHeight ends at 203.
		/// </summary>
		private void LoadCorrectionControls()
		{
			pnlTexts.SuspendLayout();
			pnlTexts.Controls.Clear();
			int index = 1;
			int y = 0;
			foreach (TextsCorrection txt in arrTexts)
			{
				pnlTexts.Controls.Add(txt);
				pnlTexts.Controls.SetChildIndex(txt, 0);
				txt.Location = new Point(0, y);
				y += txt.Height;
				++index;
			}
			pnlTexts.Height = y;
			pnlTexts.Location = new Point(20, PanelY);
			pnlTexts.ResumeLayout();
			ControlHeight = PanelY + pnlTexts.Height + 10;
            btnAdd.Location = new Point(20, ControlHeight);
            ControlHeight = ControlHeight + btnAdd.Height + 10;
		}

		private void AddCorrectionControl(string title, string text1, string text2)
		{
			// A hex string of a hash of a new GUID, e.g. a hash of -1 gives "ffffffff"; it becomes
			// the row's Tag and, with "_CORR" appended, the key of the row's error provider.
			string r = System.Guid.NewGuid().ToString().GetHashCode().ToString("x");
			TextsCorrection txt = new TextsCorrection(action);
			txt.OnDeleteEvent += new TextsCorrection.DeleteEvent(txt_OnDeleteEvent);
			txt.TextTitle = title;
			txt.Text1 = text1;
			txt.Text2 = text2;
			txt.Tag = r;
			arrTexts.Add(txt);
			ErrorProviderControl errProvide = new ErrorProviderControl(this, txt);
			errProvide.FieldName = r + "_CORR";
			errProviders.Add(r + "_CORR", errProvide);

			btnAdd.Enabled = true;
		}

		/// <summary>
		/// Empty rows are skipped and keys count only the rows written, so if the first of three
		/// rows is empty the other two get keys 1 and 2.
		/// </summary>
		private string generateXML()
		{
			StringBuilder sb = new StringBuilder();
			int iKey = 1;
			foreach (TextsCorrection txt in arrTexts)
			{
				if (!(txt.IsEmpty()))
				{
					sb.Append(string.Format("<correction key=\"{0}\">", iKey));
					sb.Append(string.Format("<title>{0}</title>", txt.TextTitle));
					if ( action == CorrectionAction.Add )
					{
						sb.Append(string.Format("<value>{0}</value>", txt.Text1));
					}
					else
					{
						sb.Append(string.Format("<old_value>{0}</old_value>", txt.Text1));
						sb.Append(string.Format("<new_value>{0}</new_value>", txt.Text2));
					}
					sb.Append(@"</correction>");
					iKey++;
				}
			}
			return sb.ToString();
		}

		public override void SetData(Hashtable htData)
		{
			string xml = "";
			if (htData.ContainsKey("_text_corrections"))
			{
                xml = Utils.EscapeXml( htData["_text_corrections"].ToString() );
            }
		
			xml = string.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", xml);

			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			// In Add mode each correction needs title and value children; in Change mode it needs
			// title, old_value and new_value.
			XmlNodeList nodes = document.SelectNodes("root/correction");
			foreach(XmlElement correction in nodes)
			{
				if (correction != null)
				{	
					XmlElement title = (XmlElement)correction.SelectSingleNode("title");
					
					if (action == CorrectionAction.Add)
					{
						XmlElement value = (XmlElement)correction.SelectSingleNode("value");
						// The new rows are added to any rows already in arrTexts.
						AddCorrectionControl(title.InnerText, value.InnerText, null);
					}
					else
					{
						XmlElement old_value = (XmlElement)correction.SelectSingleNode("old_value");
						XmlElement new_value = (XmlElement)correction.SelectSingleNode("new_value");
						AddCorrectionControl(title.InnerText, old_value.InnerText, new_value.InnerText);
					}
				}
			}

			ReloadAll(new EventArgs());
		}

		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();
			htData.Add("_text_corrections", generateXML());
			return htData;
		}

		/// <summary>
		/// Runs in three passes: each provider's own Validate, then a custom error for each
		/// non-empty row that fails IsCorrect, found through the row's Tag key, and only then
		/// SetErrors on every provider, so the errors from both checks are shown together.
		/// </summary>
		public override bool ValidateData()
		{
			bool valid = true;
			
			foreach (ErrorProviderControl errProvider in errProviders.Values)
			{
				if (!(errProvider.Validate()))
				{
					valid = false;
				}
			} 

			foreach (TextsCorrection txt in arrTexts)
			{
				if (!(txt.IsEmpty()))
				{
					if (!txt.IsCorrect())
					{
						string err = txt.Tag +"_CORR";
						((ErrorProviderControl)errProviders[err]).AddCustomError(ResMan.GetString("errCtrlTextCorrectionEmpty"));
						valid = false;
					}
				}
			}

			foreach (ErrorProviderControl errProvider in errProviders.Values)
			{
				errProvider.SetErrors();
			}

			return valid;

		}

		public override void ControlLoad()
		{
			ControlHeight = 20;
			int W = 700;
			Font f = new Font(this.Font, FontStyle.Bold);
			// Both modes give the same 640-pixel table: 180 + 230 + 230 in Change mode, or 180 +
			// 460 in Add mode, which has no third column.
			int col1 = 180; int col2 = (action==CorrectionAction.Change) ? 230 : 460;

			// Measured with a wrap width, so a long title grows in height rather than width.
			SizeF lblSize = g.MeasureString(lblTitle.Text, f, W);

			lblTitle.Font = f;
			lblTitle.Size = new Size(W, (int)lblSize.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight = ControlHeight + 10 + lblTitle.Height;

			lblSize = g.MeasureString(lblCol1.Text, f, col1);
			lblCol1.Font = f;
			lblCol1.Size =  new Size(col1, (int)lblSize.Height);
			lblCol1.Location = new Point(20, ControlHeight);

			lblSize = g.MeasureString(lblCol2.Text, f, col2);
			lblCol2.Font = f;
			lblCol2.Size =  new Size(col2, (int)lblSize.Height);
			lblCol2.Location = new Point(20 + col1, ControlHeight);

			SizeF lblSize3 = new SizeF(0,0);
            if (action == CorrectionAction.Change)
			{
				lblSize3 = g.MeasureString(lblCol3.Text, f, col2);
				lblCol3.Font = f;
				lblCol3.Size =  new Size(col2, (int)lblSize3.Height);
				lblCol3.Location = new Point(20 + col1 + col2, ControlHeight);
			}

			// The header row is as tall as the tallest of the wrapped column labels.
			ControlHeight = ControlHeight + 10 + Utils.Max(lblCol1.Height, lblCol2.Height, lblCol3.Height);

			pnlTexts.Width = W;
			// Must be set before LoadCorrectionControls, which places the panel at PanelY.
			PanelY = ControlHeight;
			LoadCorrectionControls();

			ControlHeight += 10;
			BaseDraw();
		}


		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			/* Size/Position variables declaration and initialization */
			int W = width - 2 * Offset;
			IsClipped = false;
			PrintHeight = 0;
			
			int col1 = 0; int col2 = 0;
            if (action == CorrectionAction.Change)
			{
				// Column widths follow the page width; e.g. with width 700 and Offset 10, Change
				// gives 210 - 10 = 200 and 245 - 10 = 235, and Add gives 270 and 410.
				col1 = width * 30/100 - Offset;
				col2 = width * 35/100 - Offset;
			}
			else
			{
				col1 = width * 40/100 - Offset;
				col2 = width * 60/100 - Offset;
			}

			/* Printing Label TITLE */
            int HTitle = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, W, avHeight), this.LabelFontBold, ref IsClipped);
			PrintHeight = PrintHeight + HTitle;
			avHeight -= HTitle;

			// IsClipped is passed by reference to every PrintString call; once it is true, later
			// rows are not printed.
			if (!IsClipped)
			{
				// The horizontal rule under the title; hLine keeps its height so the vertical
				// column lines can run from it down to the bottom of the row.
				g.DrawLine(new Pen(BorderColor, 1),  p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight );
				int hLine = PrintHeight;

				/* Printing COLUMN HEADERS */

				int hC1 = Printing.PrintString(g, lblCol1.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, col1, avHeight), this.LabelFontBold, ref IsClipped);
				int hC2 = Printing.PrintString(g, lblCol2.Text, new Rectangle(p.X + Offset + col1, p.Y + Offset + PrintHeight , col2, avHeight), this.LabelFontBold, ref IsClipped);
				int hC3 = 0;
				if (action == CorrectionAction.Change)
				{
					hC3 = Printing.PrintString(g, lblCol3.Text, new Rectangle(p.X + Offset + col1 + col2, p.Y + Offset + PrintHeight, col2, avHeight), this.LabelFontBold, ref IsClipped);
				}						
				
				int H = Offset + Utils.Max(hC1, hC2, hC3);
				PrintHeight = PrintHeight + H;
				avHeight -= H;

				//Draw Vertical Lines
				g.DrawLine(new Pen(BorderColor, 1),  p.X + col1 + Offset, p.Y + Offset + hLine, p.X + col1 + Offset, p.Y + Offset + PrintHeight);
				if (action == CorrectionAction.Change)
				{
					g.DrawLine(new Pen(BorderColor, 1),  p.X + col1 + col2 + Offset, p.Y + Offset + hLine, p.X + col1 + col2 + Offset, p.Y + Offset + PrintHeight);
				}

				if (!IsClipped)
				{
					foreach (TextsCorrection txt in arrTexts)
					{
						if ( txt.IsEmpty() ) continue;

						g.DrawLine(new Pen(BorderColor, 1),  p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight );
						hLine = PrintHeight;

						int h1 = Printing.PrintString(g, txt.TextTitle, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, col1, avHeight), this.LabelFont, ref IsClipped);
						int h2 = Printing.PrintString(g, txt.Text1, new Rectangle(p.X + Offset + col1, p.Y + Offset + PrintHeight, col2, avHeight), this.LabelFont, ref IsClipped);
						int h3 = 0;
						if (action == CorrectionAction.Change)
						{
							h3 = Printing.PrintString(g, txt.Text2, new Rectangle(p.X + Offset + col1 + col2, p.Y + Offset + PrintHeight , col2, avHeight), this.LabelFont, ref IsClipped);
						}
						
						H = Offset + Utils.Max(h1, h2, h3);
						PrintHeight = PrintHeight + H;
						avHeight -= H;

						//Draw Vertical Lines
						g.DrawLine(new Pen(BorderColor, 1),  p.X + col1 + Offset, p.Y + Offset + hLine, p.X + col1 + Offset, p.Y + Offset + PrintHeight);
						if (action == CorrectionAction.Change)
						{
							g.DrawLine(new Pen(BorderColor, 1),  p.X + col1 + col2 + Offset, p.Y + Offset + hLine, p.X + col1 + col2 + Offset, p.Y + Offset + PrintHeight);
						}
					
						// The clipped row has already been drawn and counted in PrintHeight, so
						// the loop stops after it.
						if (IsClipped) break;
					}
				}
			}

			// The bottom margin is added only when something was printed and nothing was clipped.
			PrintHeight += (PrintHeight<=0 || IsClipped) ? 0 : Offset;
					
			/* DRAW RECTANGLE */
			Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}

		#region "seasy methods"

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				if (components != null) 
				{
					components.Dispose();
				}
			}

            btnAdd.Click -= new EventHandler(btnAdd_Click);
            // Each row's delete handler is removed by an equal delegate, so the rows no longer
            // call back into this control.
            foreach (TextsCorrection txt in arrTexts)
            {
                txt.OnDeleteEvent -= new TextsCorrection.DeleteEvent(txt_OnDeleteEvent);
            }

            base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextsCorrectionControl));
            this.lblCol3 = new System.Windows.Forms.Label();
            this.lblCol2 = new System.Windows.Forms.Label();
            this.lblCol1 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlTexts = new System.Windows.Forms.Panel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCol3
            // 
            this.lblCol3.Location = new System.Drawing.Point(512, 224);
            this.lblCol3.Name = "lblCol3";
            this.lblCol3.TabIndex = 9;
            this.lblCol3.Text = "Да се чете:";
            // 
            // lblCol2
            // 
            this.lblCol2.Location = new System.Drawing.Point(352, 224);
            this.lblCol2.Name = "lblCol2";
            this.lblCol2.TabIndex = 8;
            this.lblCol2.Text = "Вместо:";
            // 
            // lblCol1
            // 
            this.lblCol1.Location = new System.Drawing.Point(24, 224);
            this.lblCol1.Name = "lblCol1";
            this.lblCol1.Size = new System.Drawing.Size(304, 32);
            this.lblCol1.TabIndex = 7;
            this.lblCol1.Text = "Номер и наименование на полето, съдържанието на което трябва да се промени:";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(16, 184);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 6;
            // 
            // pnlTexts
            // 
            this.pnlTexts.Location = new System.Drawing.Point(24, 272);
            this.pnlTexts.Name = "pnlTexts";
            this.pnlTexts.Size = new System.Drawing.Size(680, 100);
            this.pnlTexts.TabIndex = 10;
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAdd.Location = new System.Drawing.Point(24, 392);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.TabIndex = 11;
            this.btnAdd.Text = "Добави";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // TextsCorrectionControl
            // 
            this.Controls.Add(this.pnlTexts);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lblCol3);
            this.Controls.Add(this.lblCol2);
            this.Controls.Add(this.lblCol1);
            this.Controls.Add(this.lblTitle);
            this.Name = "TextsCorrectionControl";
            this.Size = new System.Drawing.Size(850, 512);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblCol1, 0);
            this.Controls.SetChildIndex(this.lblCol2, 0);
            this.Controls.SetChildIndex(this.lblCol3, 0);
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.Controls.SetChildIndex(this.pnlTexts, 0);
            this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region "business methods"

		/// <summary>
		/// Rebuilds the panel from arrTexts; when more than data is loaded, it also resizes the
		/// parent, which must be a Panel for the cast to work, and redraws the control.
		/// </summary>
		private void ReloadAll(EventArgs e)
		{
			LoadCorrectionControls();
			
			if (!DataOnly)
			{
				((Panel)(this.Parent)).Height = ControlHeight;
				// The parent is sized before these 10 pixels are added to ControlHeight.
				ControlHeight += 10;
				BaseDraw();
				ControlResize(e);
			}
		}

		#endregion

		#region "event handlers"

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// The row is added to arrTexts before ReloadAll, so it is laid out before it is given
			// focus as the last row.
			AddCorrectionControl(null, null, null);
			ReloadAll(e);

			((TextsCorrection)arrTexts[arrTexts.Count - 1]).SetInitialFocus();
		}

		private void txt_OnDeleteEvent(object source, System.EventArgs e)
		{
			// The event source is the row that asked to be deleted; since LoadCorrectionControls
			// clears pnlTexts, removing the row from arrTexts is enough to take it off the screen.
			TextsCorrection txt = (TextsCorrection)source;
			int n = arrTexts.IndexOf(txt);

			arrTexts.RemoveAt(n);
			btnAdd.Enabled = true;
			ReloadAll(e);

			// Focus moves to the last remaining row, if any rows are left.
			if (arrTexts.Count > 0)
			{
				((TextsCorrection)arrTexts[arrTexts.Count - 1]).SetInitialFocus();
			}
		}

		#endregion

	}
}
