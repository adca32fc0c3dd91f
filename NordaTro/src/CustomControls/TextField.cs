/*
 * Builds one row with a number label, a text box capped at 150 characters and a delete button.
 * Clicking the button raises OnDeleteEvent with this control as the source, so the subscriber can
 * tell which row to remove. Number and Value read and write the label and text box text directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace NordaTro.CustomControls
{
	public class TextField : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtTextField;
		private System.Windows.Forms.Button btnDelete;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.ToolTip ttClear;
		private System.ComponentModel.IContainer components;
		//EventHandler

		public event DeleteEvent OnDeleteEvent;

		public TextField()
		{
			InitializeComponent();
			//Используем текстовое определение изображения кнопки
			btnDelete.Image = TELVEVEL.Common.Resources.ResMan.GetImage("garbage16x16.png");
			btnDelete.ImageAlign = ContentAlignment.MiddleCenter;
			// This runs after InitializeComponent, so it replaces the designer's 75x23 size with a
			// 20x20 square that fits the 16x16 icon.
			btnDelete.Size = new Size(20, 20);
			ttClear.SetToolTip(this.btnDelete, "Изтриване");
		}

		public string Number
		{
			get
			{
				return lblNumber.Text;
			}
			set
			{
				lblNumber.Text = value;
			}
		}

		public string Value
		{
			get
			{
				return txtTextField.Text;
			}
			set
			{
				txtTextField.Text = value;
			}

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			btnDelete.Click -= new EventHandler(btnDelete_Click);
			if (ttClear != null)
			{
				ttClear.RemoveAll();
				ttClear.Dispose();
				// Nulling the field makes any later Dispose call skip this block.
				ttClear = null;
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtTextField = new System.Windows.Forms.TextBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.ttClear = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(8, 4);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(23, 23);
			this.lblNumber.TabIndex = 2;
			// 
			// txtTextField
			// 
			this.txtTextField.Location = new System.Drawing.Point(32, 4);
			this.txtTextField.MaxLength = 150;
			this.txtTextField.Name = "txtTextField";
			this.txtTextField.Size = new System.Drawing.Size(300, 20);
			this.txtTextField.TabIndex = 0;
			// 
			// btnDelete
			// 
			this.btnDelete.BackColor = System.Drawing.SystemColors.Control;
			this.btnDelete.Location = new System.Drawing.Point(336, 4);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(75, 23);
			this.btnDelete.TabIndex = 1;
			this.btnDelete.UseVisualStyleBackColor = false;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// TextField
			// 
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.txtTextField);
			this.Controls.Add(this.lblNumber);
			this.Name = "TextField";
			this.Size = new System.Drawing.Size(416, 28);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			// Skips raising the event when no handler is subscribed.
			if (OnDeleteEvent != null)
				OnDeleteEvent(this, e);
		}

		public delegate void DeleteEvent(object source, EventArgs e);
	}
}
