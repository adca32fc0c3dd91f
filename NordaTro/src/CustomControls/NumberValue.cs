/*
 * Provides a one-line input row: a caption label, a narrow text box for a count and a fixed unit
 * label. Callers set the caption through the constructor or NumberText and read the entry through
 * Number, HasValue and IsValueInteger. Leading zeros are stripped from the box as the user types.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// Summary description for NumberValue.
	/// </summary>
	public class NumberValue : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Label lblNmb;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region "Constructor/Property/Method"
		public NumberValue(string text)
		{
			InitializeComponent();
			lblText.Text = text;
		}

		public string NumberText
		{
			get{return lblText.Text;}
			set{lblText.Text = value;}
		}
		public string Number
		{
			get{return txtValue.Text;}
			set{txtValue.Text = value;}			
		}
		/// <summary>
		/// True whenever the box holds any text, even text that is not a number.
		/// </summary>
		public bool HasValue
		{
			get
			{
				if (txtValue.Text.Length > 0 && txtValue.Text.Length >0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Requires non-empty text and whatever Validation.IsPositiveInteger accepts; zero cannot
		/// be entered anyway, since it is stripped.
		/// </summary>
		public bool IsValueInteger
		{
			get
			{
				if (txtValue.Text.Length > 0 && Validation.IsPositiveInteger(txtValue.Text))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		#endregion


		#region "Destructor"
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
			this.lblText = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.lblNmb = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.Location = new System.Drawing.Point(8, 8);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(408, 23);
			this.lblText.TabIndex = 0;
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(424, 8);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(40, 20);
			this.txtValue.TabIndex = 1;
			this.txtValue.Text = "";
			this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
			// 
			// lblNmb
			// 
			this.lblNmb.Location = new System.Drawing.Point(472, 8);
			this.lblNmb.Name = "lblNmb";
			this.lblNmb.Size = new System.Drawing.Size(40, 23);
			this.lblNmb.TabIndex = 2;
			this.lblNmb.Text = "(брой)";
			// 
			// NumberValue
			// 
			this.Controls.Add(this.lblNmb);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.lblText);
			this.Name = "NumberValue";
			this.Size = new System.Drawing.Size(512, 32);
			this.ResumeLayout(false);

		}
		#endregion

		#region "Event Handlers"
		/// <summary>
		/// Setting Text here raises TextChanged once more, but the second pass finds no leading
		/// zeros and ends. For example, "007" becomes "7", while "0" becomes empty, which makes
		/// HasValue false.
		/// </summary>
		private void txtValue_TextChanged(object sender, System.EventArgs e)
		{
			this.txtValue.Text = this.txtValue.Text.TrimStart('0');
		}
		#endregion

	}
}
