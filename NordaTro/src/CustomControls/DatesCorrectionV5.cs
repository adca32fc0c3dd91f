/*
 * A bordered correction row for a change of date and time. It holds a section picked from a list,
 * a lot number, the text to change, and an old and a new date, each with a time box. It overrides
 * CorrectionV5 members for validation (IsValid, IsEmpty) and for XML output through GetData. It
 * also draws itself on a page through Print, which advances shared height counters block by block.
 * The two date controls are created in the constructor after InitializeComponent, which then
 * repositions the time labels and boxes beside them.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
	public class DatesCorrectionV5 : CorrectionV5
	{
		#region Control UI
		private System.Windows.Forms.TextBox txtTitle; 
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtLotNo;
		private System.Windows.Forms.Label lblLotNo;
		private System.Windows.Forms.ComboBox cbSectionNo;
		private System.Windows.Forms.Label lblSectionNo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Label lblHourCorr;
		private System.Windows.Forms.TextBox txtTimeCorr;
		private System.Windows.Forms.Label lblHour;
		private System.Windows.Forms.TextBox txtTime;
		private System.Windows.Forms.ToolTip ttClear;
		/// <summary>
		/// Old and new date controls. They are built in the constructor rather than by
		/// InitializeComponent, and every Date property reads through them.
		/// </summary>
		private DateControl date;
		private DateControl datecorr;
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtLotNo = new System.Windows.Forms.TextBox();
			this.lblLotNo = new System.Windows.Forms.Label();
			this.cbSectionNo = new System.Windows.Forms.ComboBox();
			this.lblSectionNo = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.btnDelete = new System.Windows.Forms.Button();
			this.lblHourCorr = new System.Windows.Forms.Label();
			this.txtTimeCorr = new System.Windows.Forms.TextBox();
			this.lblHour = new System.Windows.Forms.Label();
			this.txtTime = new System.Windows.Forms.TextBox();
			this.ttClear = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			//
			// txtTitle
			//
			this.txtTitle.Location = new System.Drawing.Point(269, 32);
			this.txtTitle.MaxLength = 200;
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(379, 20);
			this.txtTitle.TabIndex = 25;
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 35);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(236, 13);
			this.label3.TabIndex = 24;
			this.label3.Text = "Част от текста, която трябва да се промени:";
			//
			// txtLotNo
			//
			this.txtLotNo.Location = new System.Drawing.Point(406, 5);
			this.txtLotNo.MaxLength = 100;
			this.txtLotNo.Name = "txtLotNo";
			this.txtLotNo.Size = new System.Drawing.Size(157, 20);
			this.txtLotNo.TabIndex = 23;
			//
			// lblLotNo
			//
			this.lblLotNo.AutoSize = true;
			this.lblLotNo.Location = new System.Drawing.Point(269, 8);
			this.lblLotNo.Name = "lblLotNo";
			this.lblLotNo.Size = new System.Drawing.Size(131, 13);
			this.lblLotNo.TabIndex = 22;
			this.lblLotNo.Text = "Обособена позиция №: ²";
			//
			// cbSectionNo
			//
			this.cbSectionNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSectionNo.FormattingEnabled = true;
			this.cbSectionNo.Location = new System.Drawing.Point(107, 5);
			this.cbSectionNo.Name = "cbSectionNo";
			this.cbSectionNo.Size = new System.Drawing.Size(132, 21);
			this.cbSectionNo.TabIndex = 21;
			this.cbSectionNo.SelectedIndexChanged += new System.EventHandler(this.cbSectionNo_SelectedIndexChanged);
			//
			// lblSectionNo
			//
			this.lblSectionNo.AutoSize = true;
			this.lblSectionNo.Location = new System.Drawing.Point(3, 8);
			this.lblSectionNo.Name = "lblSectionNo";
			this.lblSectionNo.Size = new System.Drawing.Size(98, 13);
			this.lblSectionNo.TabIndex = 20;
			this.lblSectionNo.Text = "Номер на раздел:";
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(345, 58);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 13);
			this.label2.TabIndex = 19;
			this.label2.Text = "Да се чете:";
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 58);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 13);
			this.label1.TabIndex = 18;
			this.label1.Text = "Вместо:";
			//
			// btnDelete
			//
			this.btnDelete.Location = new System.Drawing.Point(654, 30);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(23, 23);
			this.btnDelete.TabIndex = 17;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			//
			// lblHourCorr
			//
			this.lblHourCorr.Location = new System.Drawing.Point(368, 77);
			this.lblHourCorr.Name = "lblHourCorr";
			this.lblHourCorr.Size = new System.Drawing.Size(32, 20);
			this.lblHourCorr.TabIndex = 29;
			this.lblHourCorr.Text = "Час:";
			//
			// txtTimeCorr
			//
			this.txtTimeCorr.Location = new System.Drawing.Point(406, 74);
			this.txtTimeCorr.MaxLength = 5;
			this.txtTimeCorr.Name = "txtTimeCorr";
			this.txtTimeCorr.Size = new System.Drawing.Size(50, 20);
			this.txtTimeCorr.TabIndex = 28;
			//
			// lblHour
			//
			this.lblHour.Location = new System.Drawing.Point(8, 77);
			this.lblHour.Name = "lblHour";
			this.lblHour.Size = new System.Drawing.Size(32, 20);
			this.lblHour.TabIndex = 27;
			this.lblHour.Text = "Час:";
			//
			// txtTime
			//
			this.txtTime.Location = new System.Drawing.Point(46, 74);
			this.txtTime.MaxLength = 5;
			this.txtTime.Name = "txtTime";
			this.txtTime.Size = new System.Drawing.Size(50, 20);
			this.txtTime.TabIndex = 26;
			//
			// DatesCorrectionV5
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.lblHourCorr);
			this.Controls.Add(this.txtTimeCorr);
			this.Controls.Add(this.lblHour);
			this.Controls.Add(this.txtTime);
			this.Controls.Add(this.txtTitle);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtLotNo);
			this.Controls.Add(this.lblLotNo);
			this.Controls.Add(this.cbSectionNo);
			this.Controls.Add(this.lblSectionNo);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnDelete);
			this.Name = "DatesCorrectionV5";
			this.Size = new System.Drawing.Size(678, 104);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Public Members
		public DatesCorrectionV5()
		{
			InitializeComponent();
			
			// The section list comes from a shared nomenclature looked up by name. Key is the
			// value SectionNo reads and writes; Value is the text the user sees.
			cbSectionNo.DataSource = CommonData.Instance.GetNom("CORRECTION_GROUP_ID_DATES");
			cbSectionNo.ValueMember = "Key";
			cbSectionNo.DisplayMember = "Value";
			
			// Each date control is added and then moved to child index 0, the front of the
			// z-order. TabStop is off, so tabbing skips it.
			date = new DateControl();
			date.TabStop = false;
			Controls.Add(date);
			Controls.SetChildIndex(date, 0);

			datecorr = new DateControl();
			datecorr.TabStop = false;
			Controls.Add(datecorr);
			Controls.SetChildIndex(datecorr, 0);

			// These locations replace the designer ones. Each date sits at the left of its half,
			// and its hour label and time box move to its right; for example, txtTime moves from x
			// 46 to x 227.
			date.Location = new Point(5, 75);
			lblHour.Location = new Point(192, 75);
			txtTime.Location = new Point(227, 75);

			datecorr.Location = new Point(347, 75);
			lblHourCorr.Location = new Point(534, 75);
			txtTimeCorr.Location = new Point(569, 75);


			btnDelete.Image = ResMan.GetImage("garbage16x16.png");
			btnDelete.ImageAlign = ContentAlignment.MiddleCenter;
			btnDelete.Size = new Size(20,20);
			ttClear.SetToolTip(btnDelete, "Изтриване на корекция");
		}
		
		public override void SetInitialFocus()
		{
			txtTitle.Focus();
		}
		
		/// <summary>
		/// Empty times are accepted. A non-empty time, already trimmed by its property, fails only
		/// when Validation.IsTime rejects it.
		/// </summary>
		public bool IsTimeValid()
		{
			if (Time1Value.Length > 0 && !Validation.IsTime(Time1Value))
				return false;
			if (Time2Value.Length > 0 && !Validation.IsTime(Time2Value))
				return false;
			
			return true;
		}
		
		/// <summary>
		/// The row is valid when at least one of the two dates is set; title, lot and times are not
		/// required.
		/// </summary>
		public override bool IsValid()
		{
			return Date1Value.Length > 0 || Date2Value.Length > 0;
		}

		/// <summary>
		/// SectionNo is not part of the test, so a row with only a section chosen still counts as
		/// empty.
		/// </summary>
		public override bool IsEmpty()
		{
			return TextTitle.Length == 0 && LotNo.Length == 0 && Date1Value.Length == 0 && Date2Value.Length == 0
				&& Time1Value.Length == 0 && Time2Value.Length == 0;
		}
		
		/// <summary>
		/// Builds one flat fragment. LotNo and TextTitle pass through SecurityElement.Escape so
		/// characters such as &lt; or &amp; become entities; section, dates and times are inserted
		/// as they are.
		/// </summary>
		public override string GetData()
		{
			StringBuilder sb = new StringBuilder();
			
			sb.Append("<correction type=\"date\">");
			sb.Append(string.Format("<section>{0}</section>", SectionNo));
			sb.Append(string.Format("<lot>{0}</lot>", System.Security.SecurityElement.Escape(LotNo)));
			sb.Append(string.Format("<title>{0}</title>", System.Security.SecurityElement.Escape(TextTitle)));
			
			sb.Append(string.Format("<date_old>{0}</date_old><date_new>{1}</date_new>", Date1Value, Date2Value));
			sb.Append(string.Format("<time_old>{0}</time_old><time_new>{1}</time_new>", Time1Value, Time2Value));

			sb.Append("</correction>");
			
			
			return sb.ToString();
		}
		
		/// <summary>
		/// Draws the row top-down from p, shifted by PrintHeight. Each block adds its height to
		/// PrintHeight and subtracts it from avHeight. The method returns false as soon as
		/// IsClipped is set, with the counters already advanced for that block, and returns true
		/// after the closing rule.
		/// </summary>
		public override bool Print (Graphics g, Point p, int width, ref int avHeight, ref int PrintHeight, ref bool IsClipped) 
		{
			// Column widths are fractions of the inner width. For example, if width -
			// 2*Printing.Offset is 600, then width3 = 120, width4 = 150 and width1 = 300; integer
			// division drops any remainder.
			int width3 = (width - 2*Printing.Offset) / 5;
			int width4 = (width - 2*Printing.Offset) / 4;
			int width1 = (width - 2*Printing.Offset) / 2;
			
			// print section number
			int heightSectionNo = Printing.PrintString(g, lblSectionNo.Text, new Rectangle( p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, width4, avHeight), Printing.LabelFont, ref IsClipped);
				// Only the section label's height advances the counters, and the other three
				// strings share its line. The lot label gets width1 - width3 (180 in the example),
				// and the lot value fills the last width3 of the row.
				Printing.PrintString(g, SectionNo, new Rectangle( p.X + Printing.Offset + width4, p.Y + Printing.Offset + PrintHeight, width4, avHeight), Printing.TextFont, ref IsClipped);
				Printing.PrintString(g, lblLotNo.Text, new Rectangle( p.X + Printing.Offset + width1, p.Y + Printing.Offset + PrintHeight, width1-width3, avHeight), Printing.LabelFont, ref IsClipped);
				Printing.PrintString(g, LotNo, new Rectangle( p.X + Printing.Offset + (width - width3), p.Y + Printing.Offset + PrintHeight, width3, avHeight), Printing.TextFont, ref IsClipped);
				
			PrintHeight += heightSectionNo;
			avHeight -= heightSectionNo;
			
			if (IsClipped) return false;
			
			// print title
			int heightTitle1 = Printing.PrintString(g, label3.Text, new Rectangle( p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, width, avHeight), Printing.LabelFont, ref IsClipped);
			PrintHeight += heightTitle1;
			avHeight -= heightTitle1;

			if (IsClipped) return false;
			
			int heightTitle2 = Printing.PrintString(g, TextTitle, new Rectangle( p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, width, avHeight), Printing.TextFont, ref IsClipped);
			PrintHeight += heightTitle2;
			avHeight -= heightTitle2;
			
			if (IsClipped) return false;
			
			// Rule under the title. startHeight records this y so the vertical divider drawn later
			// starts here.
			g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, 
			           p.X + width, p.Y + Printing.Offset + PrintHeight);
			
			int startHeight = PrintHeight;
			
			// print label1, label2
			int heightLabel12 = Printing.PrintString(g, label1.Text, new Rectangle( p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, width1, avHeight), Printing.LabelFont, ref IsClipped);
				Printing.PrintString(g, label2.Text, new Rectangle( p.X + Printing.Offset + width1, p.Y + Printing.Offset + PrintHeight, width1, avHeight), Printing.LabelFont, ref IsClipped);
			
			PrintHeight += heightLabel12;
			avHeight -= heightLabel12;
			
			if (IsClipped) return false;
			
			// print positions 1&2
			int heightpos12_1 = Printing.PrintString(g, Date1PrintValue, new Rectangle( p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, width1, avHeight), Printing.TextFont, ref IsClipped);
			int heightpos12_2 = Printing.PrintString(g, Date2PrintValue, new Rectangle( p.X + Printing.Offset + width1, p.Y + Printing.Offset + PrintHeight, width1, avHeight), Printing.TextFont, ref IsClipped);
			
			// The two date columns can wrap to different heights, so the row advances by the
			// taller one. The divider at width1 is then drawn from startHeight down to the new
			// PrintHeight.
			int pos12h = Math.Max(heightpos12_1, heightpos12_2);
			
			PrintHeight += pos12h;
			avHeight -= pos12h;
			
			// borders
			g.DrawLine(new Pen(Printing.BorderColor, 1), p.X + width1, p.Y + Printing.Offset + startHeight, 
			           p.X + width1, p.Y + Printing.Offset + PrintHeight);
			
			if (IsClipped) return false;
			
			// Closing rule under the date columns, drawn only when nothing was clipped.
			g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, 
			           p.X + width, p.Y + Printing.Offset + PrintHeight);
			
			return true;
		}

		#endregion

		#region Public Properties
		public override string SectionNo
		{
			// The cast yields null when nothing is selected. Values are the Key entries bound in
			// the constructor.
			get { return (string)cbSectionNo.SelectedValue; }
			set { cbSectionNo.SelectedValue = value; }
		}

		public override string TextTitle
		{
			// The title and lot getters trim, but the setters store text unchanged, so a value
			// read back can differ from the one written.
			get { return txtTitle.Text.Trim(); }
			set { txtTitle.Text = value; }
		}

		public override string LotNo
		{
			get { return txtLotNo.Text.Trim(); }
			set { txtLotNo.Text = value; }
		}
		
		public string Date1Value
		{
			get { return date.Value; }
			set { date.Value = value; }
		}

		public string Time1Value
		{
			get { return txtTime.Text.Trim(); }
			set { txtTime.Text = value; }
		}
		
		/// <summary>
		/// Joins the date's PrintValue, two spaces and the hour label. The label is followed by the
		/// time, or by an underscore placeholder when the time is empty, so a blank time still
		/// prints a line to fill in.
		/// </summary>
		public string Date1PrintValue
		{
			get 
			{ 
				StringBuilder sb = new StringBuilder();
				
				sb.Append(date.PrintValue);
				string dtime = Time1Value.Length > 0 ?  string.Format("Час: {0}", Time1Value) : "Час: _____"; 
				sb.Append("  ");
				sb.Append(dtime);
				
				return sb.ToString();
			}
		}

		public string Date2Value
		{
			get { return datecorr.Value; }
			set { datecorr.Value = value; }
		}

		public string Time2Value
		{
			get { return txtTimeCorr.Text.Trim(); }
			set { txtTimeCorr.Text = value; }
		}

		/// <summary>
		/// Same layout as Date1PrintValue, built from the new date and its time.
		/// </summary>
		public string Date2PrintValue
		{
			get 
			{ 
				StringBuilder sb = new StringBuilder();
				
				sb.Append(datecorr.PrintValue);
				string dtime = Time2Value.Length > 0 ?  string.Format("Час: {0}", Time2Value) : "Час: _____"; 
				sb.Append("  ");
				sb.Append(dtime);
				
				return sb.ToString();
			}
		}
		#endregion
		
		#region Private Members

		#region Free Resources
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing) 
			{
				if (components != null) {
					components.Dispose();
				}
			}
			
			// Detaches the click handler and clears and disposes the tooltip before the base class
			// disposes the control.
			btnDelete.Click -= new EventHandler(btnDelete_Click);

			if (ttClear != null)
			{
				ttClear.RemoveAll();
				ttClear.Dispose();
				ttClear = null;
			}
			
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// Raises deletion through BaseDeleteEvent in CorrectionV5 instead of through a local event
		/// field.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// Fire delete event
			BaseDeleteEvent(e);
		}
		
		private void cbSectionNo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
		#endregion
	}
}
