/*
 * Builds one subcontractor row: a number label, text boxes for name, activity and percent, and a
 * delete button. The row does not remove itself. A click on delete raises OnDeleteEvent with the
 * row as source, so its container can drop it and renumber the others through Number. HasValues
 * tells the container whether all three fields are filled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// Summary description for SubcontractorControl.
	/// </summary>
	public class SubcontractorControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TextBox txtActivity;
		private System.Windows.Forms.TextBox txtPercent;
		private System.Windows.Forms.ToolTip ttClear;
		private System.Windows.Forms.Button btnDelete;

		public delegate void DeleteEvent(object source, System.EventArgs e);
		/// <summary>
		/// The source argument is always this row, which lets one handler serve many rows.
		/// </summary>
		public event DeleteEvent OnDeleteEvent;

		#region "Constructor/Property/Method"
		public SubcontractorControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Replaces the designer's 23x23 button with a 20x20 button whose image is loaded
			// through ResMan at construction.
			btnDelete.Image = ResMan.GetImage("garbage16x16.png");
			btnDelete.ImageAlign = ContentAlignment.MiddleCenter;
			btnDelete.Size = new Size(20, 20);
			// Pocistvane on tooltips
			this.ttClear.SetToolTip(this.btnDelete,"Изтриване на критерий");
		}

		/// <summary>
		/// Display only: the container sets the text, and the row never computes it.
		/// </summary>
		public string Number
		{
			get{return lblNumber.Text;}
			set{lblNumber.Text = value;}
		}
		
		public string Subcontractor
		{
			get{return txtName.Text;}
			set{txtName.Text = value;}
		}
		
		public string Activity 
		{
			get{return txtActivity.Text;}
			set{txtActivity.Text = value;}
		}
		
		/// <summary>
		/// Returned as raw text with no numeric check, so callers must validate it themselves.
		/// </summary>
		public string Percent
		{
			get{return txtPercent.Text;}			
			set{txtPercent.Text = value;}			
		}
		
		/// <summary>
		/// True only when all three boxes have text; spaces alone count as text.
		/// </summary>
		public bool HasValues
		{
			get
			{
				if (txtName.Text.Length > 0
					&& txtActivity.Text.Length > 0
					&& txtPercent.Text.Length > 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		
		public void SetInitialFocus()
		{
			txtName.Focus();
		}
		#endregion


		#region "Destructor"
		/// <summary>
		/// Unhooks the delete handler and clears the tooltip before the base control is disposed.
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
            this.btnDelete.Click -= new EventHandler(this.btnDelete_Click);

            if (this.ttClear != null )
            {
                this.ttClear.RemoveAll();
                this.ttClear.Dispose();
                this.ttClear = null;
            }

			base.Dispose( disposing );
		}
		#endregion

		
		private void btnDelete_Click(object sender, System.EventArgs e) 
		{
			// The null check keeps a click harmless when no handler is attached.
			if (this.OnDeleteEvent != null)
			{
				this.OnDeleteEvent(this, e);
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtActivity = new System.Windows.Forms.TextBox();
			this.txtPercent = new System.Windows.Forms.TextBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.ttClear = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(8, 4);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(23, 23);
			this.lblNumber.TabIndex = 0;
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(32, 4);
			this.txtName.MaxLength = 4000;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(250, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";
			// 
			// txtActivity
			// 
			this.txtActivity.Location = new System.Drawing.Point(296, 4);
			this.txtActivity.MaxLength = 4000;
			this.txtActivity.Name = "txtActivity";
			this.txtActivity.Size = new System.Drawing.Size(200, 20);
			this.txtActivity.TabIndex = 2;
			this.txtActivity.Text = "";
			// 
			// txtPercent
			// 
			this.txtPercent.Location = new System.Drawing.Point(512, 4);
			this.txtPercent.MaxLength = 4000;
			this.txtPercent.Name = "txtPercent";
			this.txtPercent.TabIndex = 3;
			this.txtPercent.Text = "";
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(624, 4);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(23, 23);
			this.btnDelete.TabIndex = 4;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// SubcontractorControl
			// 
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.txtPercent);
			this.Controls.Add(this.txtActivity);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblNumber);
			this.Name = "SubcontractorControl";
			this.Size = new System.Drawing.Size(656, 28);
			this.ResumeLayout(false);

		}
		#endregion

}
}
