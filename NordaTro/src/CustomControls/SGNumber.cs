using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// One published notice: its number in three parts and its date. For journal type 1 (the
	/// Official Journal of the EU) the number reads "Prefix/S Num1-Num2", e.g. "2009/S 123-176543";
	/// for the other journals it reads "Prefix-Num1-Num2". The limited layout has the prefix and
	/// the date only, and then a prefix of up to 6 digits.
	/// </summary>
	public class SGNumber : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtPrefix;
		private System.Windows.Forms.Label lblSep1;
		private System.Windows.Forms.TextBox txtNum1;
		private System.Windows.Forms.Label lblSep2;
		private System.Windows.Forms.TextBox txtNum2;
		private System.Windows.Forms.Label lblDate;
		private NordaTro.CustomControls.DateControl dcDate;
		private System.ComponentModel.Container components = null;

		private Graphics g;
		private bool isLimitedLayout;
		private string numberFormat = "{0}-{1}-{2}";

		/// <summary>
		/// The Graphics is kept to measure the caption.
		/// </summary>
		public SGNumber(Graphics g, int journalType, bool isLimitedLayout)
		{
			InitializeComponent();
			this.isLimitedLayout = isLimitedLayout;

			if (journalType == 1)
			{
				this.lblNumber.Text = "Номер на обявлението в ОВ на ЕС:";
				this.lblSep1.Text = "/S";
				this.numberFormat = "{0}/S {1}-{2}";
			}

			this.g = g;
			if (isLimitedLayout)
			{
				this.txtPrefix.MaxLength = 6;
				this.txtPrefix.Width = 52;
				this.lblSep1.Visible = false;
				this.txtNum1.Visible = false;
				this.lblSep2.Visible = false;
				this.txtNum2.Visible = false;
			}
			ArrangeParts();
		}

		/// <summary>
		/// The parts are placed again when the control takes its section's font, so the caption
		/// measured in that font still fits.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			if (this.g != null) ArrangeParts();
		}

		/// <summary>
		/// Each part follows the one before it, 2 pixels apart; the width ends at the date.
		/// </summary>
		private void ArrangeParts()
		{
			this.SuspendLayout();
			int x = (int)this.g.MeasureString(this.lblNumber.Text, this.Font).Width + 6;
			this.lblNumber.Width = x;
			this.txtPrefix.Left = x;
			x += this.txtPrefix.Width + 2;
			if (!isLimitedLayout)
			{
				this.lblSep1.Left = x;
				x += this.lblSep1.Width + 2;
				this.txtNum1.Left = x;
				x += this.txtNum1.Width + 2;
				this.lblSep2.Left = x;
				x += this.lblSep2.Width + 2;
				this.txtNum2.Left = x;
				x += this.txtNum2.Width + 2;
			}
			this.lblDate.Left = x + 6;
			x += this.lblDate.Width + 8;
			this.dcDate.Left = x;
			this.Size = new Size(x + this.dcDate.Width, 24);
			this.ResumeLayout(false);
		}

		#region properties
		/// <summary>
		/// The caption before the number.
		/// </summary>
		public string NumberText
		{
			get { return this.lblNumber.Text; }
			set { this.lblNumber.Text = value; }
		}

		public string Prefix
		{
			get { return this.txtPrefix.Text.Trim(); }
			set { this.txtPrefix.Text = (value == null) ? "" : value; }
		}

		public string Num1
		{
			get { return this.txtNum1.Text.Trim(); }
			set { this.txtNum1.Text = (value == null) ? "" : value; }
		}

		public string Num2
		{
			get { return this.txtNum2.Text.Trim(); }
			set { this.txtNum2.Text = (value == null) ? "" : value; }
		}

		/// <summary>
		/// The date as text in the date format of the resources; "" when no date is set. Setting
		/// "" clears the date.
		/// </summary>
		public string Date
		{
			get { return this.dcDate.Value; }
			set
			{
				if (value == null || value.Length == 0)
					this.dcDate.Clear();
				else
					this.dcDate.Value = value;
			}
		}
		#endregion properties

		#region checks
		/// <summary>
		/// True when no part of the number and no date is entered.
		/// </summary>
		public bool IsEmpty()
		{
			return Prefix.Length == 0 && Num1.Length == 0 && Num2.Length == 0 && Date.Length == 0;
		}

		/// <summary>
		/// True when every part of the number shown in this layout is filled; the date may be left
		/// empty.
		/// </summary>
		public bool IsCorrect()
		{
			if (isLimitedLayout)
				return Prefix.Length > 0;
			return Prefix.Length > 0 && Num1.Length > 0 && Num2.Length > 0;
		}

		/// <summary>
		/// True when every part of the number shown in this layout is filled with digits only, so
		/// the caller may parse the prefix as a number.
		/// </summary>
		public bool IsNumeric()
		{
			if (!IsDigits(Prefix)) return false;
			if (isLimitedLayout) return true;
			return IsDigits(Num1) && IsDigits(Num2);
		}

		/// <summary>
		/// True when the date lies after today; false when no date is set.
		/// </summary>
		public bool IsDateAfterToday()
		{
			return Date.Length > 0 && this.dcDate.DateValue.Date > DateTime.Today;
		}

		private static bool IsDigits(string s)
		{
			if (s.Length == 0) return false;
			foreach (char c in s)
			{
				if (c < '0' || c > '9') return false;
			}
			return true;
		}
		#endregion checks

		/// <summary>
		/// The line printed for this notice, e.g. "Номер на обявлението в ОВ на ЕС: 2009/S
		/// 123-176543 от дата: 12/03/2009 дд/мм/гггг".
		/// </summary>
		public string GetContent()
		{
			string number = "";
			if (Prefix.Length > 0 || Num1.Length > 0 || Num2.Length > 0)
			{
				number = isLimitedLayout ? Prefix : string.Format(numberFormat, Prefix, Num1, Num2);
			}
			return string.Format("{0} {1} {2} {3}", this.lblNumber.Text, Utils.getPrintString(number),
				this.lblDate.Text, this.dcDate.PrintValue);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtPrefix = new System.Windows.Forms.TextBox();
			this.lblSep1 = new System.Windows.Forms.Label();
			this.txtNum1 = new System.Windows.Forms.TextBox();
			this.lblSep2 = new System.Windows.Forms.Label();
			this.txtNum2 = new System.Windows.Forms.TextBox();
			this.lblDate = new System.Windows.Forms.Label();
			this.dcDate = new NordaTro.CustomControls.DateControl();
			this.SuspendLayout();
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(0, 4);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(140, 16);
			this.lblNumber.TabIndex = 0;
			this.lblNumber.Text = "Номер на обявлението:";
			// 
			// txtPrefix
			// 
			this.txtPrefix.Location = new System.Drawing.Point(140, 2);
			this.txtPrefix.MaxLength = 4;
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.Size = new System.Drawing.Size(36, 20);
			this.txtPrefix.TabIndex = 1;
			// 
			// lblSep1
			// 
			this.lblSep1.Location = new System.Drawing.Point(178, 4);
			this.lblSep1.Name = "lblSep1";
			this.lblSep1.Size = new System.Drawing.Size(16, 16);
			this.lblSep1.TabIndex = 2;
			this.lblSep1.Text = "-";
			// 
			// txtNum1
			// 
			this.txtNum1.Location = new System.Drawing.Point(196, 2);
			this.txtNum1.MaxLength = 3;
			this.txtNum1.Name = "txtNum1";
			this.txtNum1.Size = new System.Drawing.Size(30, 20);
			this.txtNum1.TabIndex = 3;
			// 
			// lblSep2
			// 
			this.lblSep2.Location = new System.Drawing.Point(228, 4);
			this.lblSep2.Name = "lblSep2";
			this.lblSep2.Size = new System.Drawing.Size(8, 16);
			this.lblSep2.TabIndex = 4;
			this.lblSep2.Text = "-";
			// 
			// txtNum2
			// 
			this.txtNum2.Location = new System.Drawing.Point(238, 2);
			this.txtNum2.MaxLength = 6;
			this.txtNum2.Name = "txtNum2";
			this.txtNum2.Size = new System.Drawing.Size(50, 20);
			this.txtNum2.TabIndex = 5;
			// 
			// lblDate
			// 
			this.lblDate.Location = new System.Drawing.Point(296, 4);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(52, 16);
			this.lblDate.TabIndex = 6;
			this.lblDate.Text = "от дата:";
			// 
			// dcDate
			// 
			this.dcDate.Location = new System.Drawing.Point(350, 2);
			this.dcDate.Name = "dcDate";
			this.dcDate.TabIndex = 7;
			// 
			// SGNumber
			// 
			this.Controls.Add(this.dcDate);
			this.Controls.Add(this.lblDate);
			this.Controls.Add(this.txtNum2);
			this.Controls.Add(this.lblSep2);
			this.Controls.Add(this.txtNum1);
			this.Controls.Add(this.lblSep1);
			this.Controls.Add(this.txtPrefix);
			this.Controls.Add(this.lblNumber);
			this.Name = "SGNumber";
			this.Size = new System.Drawing.Size(534, 24);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
