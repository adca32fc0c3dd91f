using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// The layouts of a register number. ROPFormat, the default, is the unique number of the
	/// public procurement register: 5 digits, the 4-digit year and 4 digits, e.g.
	/// "00044-2011-0012". SSIFormat has a 6-digit first part, e.g. "000044-2011-0012".
	/// </summary>
	public enum NumberFormat
	{
		ROPFormat = 0,
		SSIFormat = 1
	}

	/// <summary>
	/// A register number entered in three parts, shown as "_____-____-____". Each part must be
	/// all digits of its exact length.
	/// </summary>
	public class ROPNumber : System.Windows.Forms.UserControl
	{
		private const string Separator = "-";

		private System.Windows.Forms.TextBox txtNumber1;
		private System.Windows.Forms.TextBox txtNumber2;
		private System.Windows.Forms.TextBox txtNumber3;
		private System.Windows.Forms.Label lblSep1;
		private System.Windows.Forms.Label lblSep2;
		private System.ComponentModel.Container components = null;

		private int length1 = 5;
		private int length2 = 4;
		private int length3 = 4;

		public ROPNumber()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Sets the part lengths of the number; the boxes are resized to match.
		/// </summary>
		public void SetFormat(NumberFormat format)
		{
			this.length1 = (format == NumberFormat.SSIFormat) ? 6 : 5;
			this.txtNumber1.MaxLength = this.length1;
			int grow = (this.length1 - 5) * 8;
			this.txtNumber1.Width = 44 + grow;
			this.lblSep1.Left = 46 + grow;
			this.txtNumber2.Left = 56 + grow;
			this.lblSep2.Left = 94 + grow;
			this.txtNumber3.Left = 104 + grow;
			this.Width = 142 + grow;
		}

		public string Number1
		{
			get { return this.txtNumber1.Text.Trim(); }
			set { this.txtNumber1.Text = (value == null) ? "" : value; }
		}

		public string Number2
		{
			get { return this.txtNumber2.Text.Trim(); }
			set { this.txtNumber2.Text = (value == null) ? "" : value; }
		}

		public string Number3
		{
			get { return this.txtNumber3.Text.Trim(); }
			set { this.txtNumber3.Text = (value == null) ? "" : value; }
		}

		/// <summary>
		/// The three parts joined with "-", or "" when all three are empty. The setter splits at
		/// the first two dashes, so "00044-2011-0012" fills the three boxes.
		/// </summary>
		public string FullValue
		{
			get
			{
				if (!HasValue) return "";
				return Number1 + Separator + Number2 + Separator + Number3;
			}
			set
			{
				string[] parts = (value == null ? "" : value.Trim()).Split(Separator.ToCharArray(), 3);
				Number1 = parts[0];
				Number2 = (parts.Length > 1) ? parts[1] : "";
				Number3 = (parts.Length > 2) ? parts[2] : "";
			}
		}

		/// <summary>
		/// True when at least one part is filled.
		/// </summary>
		public bool HasValue
		{
			get { return Number1.Length > 0 || Number2.Length > 0 || Number3.Length > 0; }
		}

		/// <summary>
		/// True when all three parts are filled.
		/// </summary>
		public bool HasFullValue
		{
			get { return Number1.Length > 0 && Number2.Length > 0 && Number3.Length > 0; }
		}

		/// <summary>
		/// True when every filled part is all digits of its exact length; empty parts are left to
		/// HasFullValue.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return IsPartValid(Number1, length1) && IsPartValid(Number2, length2) && IsPartValid(Number3, length3);
			}
		}

		/// <summary>
		/// The number as printed; "" when nothing is entered.
		/// </summary>
		public string PrintValue
		{
			get { return FullValue; }
		}

		private static bool IsPartValid(string part, int length)
		{
			if (part.Length == 0) return true;
			if (part.Length != length) return false;
			foreach (char c in part)
			{
				if (c < '0' || c > '9') return false;
			}
			return true;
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
			this.txtNumber1 = new System.Windows.Forms.TextBox();
			this.lblSep1 = new System.Windows.Forms.Label();
			this.txtNumber2 = new System.Windows.Forms.TextBox();
			this.lblSep2 = new System.Windows.Forms.Label();
			this.txtNumber3 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// txtNumber1
			// 
			this.txtNumber1.Location = new System.Drawing.Point(0, 0);
			this.txtNumber1.MaxLength = 5;
			this.txtNumber1.Name = "txtNumber1";
			this.txtNumber1.Size = new System.Drawing.Size(44, 20);
			this.txtNumber1.TabIndex = 0;
			// 
			// lblSep1
			// 
			this.lblSep1.Location = new System.Drawing.Point(46, 3);
			this.lblSep1.Name = "lblSep1";
			this.lblSep1.Size = new System.Drawing.Size(8, 16);
			this.lblSep1.Text = "-";
			// 
			// txtNumber2
			// 
			this.txtNumber2.Location = new System.Drawing.Point(56, 0);
			this.txtNumber2.MaxLength = 4;
			this.txtNumber2.Name = "txtNumber2";
			this.txtNumber2.Size = new System.Drawing.Size(36, 20);
			this.txtNumber2.TabIndex = 1;
			// 
			// lblSep2
			// 
			this.lblSep2.Location = new System.Drawing.Point(94, 3);
			this.lblSep2.Name = "lblSep2";
			this.lblSep2.Size = new System.Drawing.Size(8, 16);
			this.lblSep2.Text = "-";
			// 
			// txtNumber3
			// 
			this.txtNumber3.Location = new System.Drawing.Point(104, 0);
			this.txtNumber3.MaxLength = 4;
			this.txtNumber3.Name = "txtNumber3";
			this.txtNumber3.Size = new System.Drawing.Size(36, 20);
			this.txtNumber3.TabIndex = 2;
			// 
			// ROPNumber
			// 
			this.Controls.Add(this.txtNumber3);
			this.Controls.Add(this.lblSep2);
			this.Controls.Add(this.txtNumber2);
			this.Controls.Add(this.lblSep1);
			this.Controls.Add(this.txtNumber1);
			this.Name = "ROPNumber";
			this.Size = new System.Drawing.Size(142, 22);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
