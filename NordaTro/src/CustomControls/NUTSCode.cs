/*
 * Shows a NUTS code in a read-only text box, with an optional caption on the left and an optional
 * delete button on the right. The user changes the code only through the select button, which
 * opens NUTSCodePicker with the current text and copies back its choice, or through the clear
 * button, which empties it; callers read and write it through Value. Each constructor builds the
 * designer children first and then calls SetLayout, which moves and resizes them. The delete
 * button does not remove anything itself; it raises OnDeleteEvent so the host can drop this
 * control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// Control for entering a NUTS code.
	/// </summary>
	public class NUTSCode : System.Windows.Forms.UserControl
	{
		#region Form Controlls & Variables
		private System.Windows.Forms.TextBox txtCode;
		private System.Windows.Forms.Label lblNUTS;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.ToolTip ttSelect;
		private System.Windows.Forms.ToolTip ttClear;
		private System.Windows.Forms.ToolTip ttDelete;
		private System.Windows.Forms.Button btnDelete;
		#endregion
		#region DeleteEvent
		/// <summary>
		/// Raised only by the delete button, with this control as the source.
		/// </summary>
		public delegate void DeleteEvent(object source, System.EventArgs e);
		public event DeleteEvent OnDeleteEvent;
		#endregion
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Default layout has the caption and no delete button, giving a width of 176.
		/// </summary>
		public NUTSCode()
		{
			InitializeComponent();
			SetLayout(false, true);
		}
		public NUTSCode(bool hasDelete) 
		{
			InitializeComponent();
			SetLayout(hasDelete, true);
		}

		public NUTSCode(bool hasDelete, bool label) 
		{
			InitializeComponent();
			SetLayout(hasDelete, label);
		}

		/// <summary>
		/// Property for Value
		/// </summary>
		public string Value 
		{
			get 
			{
				return txtCode.Text;
			}
			set 
			{ 
				txtCode.Text = value; 
			}
		}

		/// <summary>
		/// Property for Label
		/// </summary>
		public string Label 
		{
			get 
			{
				return lblNUTS.Text;
			}
			set 
			{ 
				lblNUTS.Text = value; 
			}
		}

		#region Private methods

		/// <summary>
		/// Method for setting size and layout for the control
		/// </summary>
		private void SetLayout(bool hasDelete, bool label) 
		{
			this.SuspendLayout();
			
			lblNUTS.Visible = label;
			if (!label) 
			{
				txtCode.Location = new Point(0,2);
				btnSelect.Location = new Point(66, 1);
				btnClear.Location = new Point(92,3);
				btnDelete.Location = new Point(128,1);
				if (hasDelete) 
				{
					this.Size = new Size(152, 22);
				} 
				else 
				{
					this.Size = new Size(112, 22);
				}
			} 
			else 
			{
				if (hasDelete) 
				{
					this.Size = new Size(216, 22);
				} 
				else 
				{
					this.Size = new Size(176, 22);
				}
			}
			
			// The tooltips are created here rather than in the designer code, so Dispose releases
			// each of them by hand.
			ttSelect = new ToolTip();
			ttSelect.SetToolTip(this.btnSelect, "Избор на NUTS код");

			ttClear = new ToolTip();
			ttClear.SetToolTip(this.btnClear, "Изчистване на кода");

			ttDelete = new ToolTip();
			ttDelete.SetToolTip(this.btnDelete, "Изтриване на кода");

			// Hiding the delete button alone does not reclaim space; the narrower Size set above
			// crops it off the right edge.
			btnDelete.Visible = hasDelete;

			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion Private methods

		#region Public Methods

		/// <summary>
		/// Method for setting the initial focus on control
		/// </summary>
		public void SetInitialFocus() 
		{
			this.txtCode.Focus();
		}
		#endregion Public Methods
		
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
			//Reset events
			btnSelect.Click -= new System.EventHandler(this.btnSelect_Click);
			// The handlers are detached whether or not disposing is true, so this also runs on the
			// finalizer path.
			btnClear.Click -= new System.EventHandler(this.btnClearDate_Click);
			btnDelete.Click -= new System.EventHandler(this.btnDelete_Click);

			if (ttSelect != null) 
			{
				ttSelect.RemoveAll();
				ttSelect.Dispose();
				ttSelect = null;
			}
			if (ttClear != null) 
			{
				ttClear.RemoveAll();
				ttClear.Dispose();
				ttClear = null;
			}
			if (ttDelete != null) 
			{
				ttDelete.RemoveAll();
				ttDelete.Dispose();
				ttDelete = null;
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NUTSCode));
			this.txtCode = new System.Windows.Forms.TextBox();
			this.lblNUTS = new System.Windows.Forms.Label();
			this.btnSelect = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtCode
			// 
			this.txtCode.BackColor = System.Drawing.Color.White;
			this.txtCode.Location = new System.Drawing.Point(64, 2);
			this.txtCode.MaxLength = 5;
			this.txtCode.Name = "txtCode";
			this.txtCode.ReadOnly = true;
			this.txtCode.Size = new System.Drawing.Size(60, 20);
			this.txtCode.TabIndex = 0;
			// 
			// lblNUTS
			// 
			this.lblNUTS.Location = new System.Drawing.Point(0, 4);
			this.lblNUTS.Name = "lblNUTS";
			this.lblNUTS.Size = new System.Drawing.Size(64, 16);
			this.lblNUTS.TabIndex = 1;
			this.lblNUTS.Text = "код NUTS:";
			// 
			// btnSelect
			// 
			this.btnSelect.BackColor = System.Drawing.SystemColors.Control;
			this.btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnSelect.Image")));
			this.btnSelect.Location = new System.Drawing.Point(130, 1);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(22, 22);
			this.btnSelect.TabIndex = 3;
			this.btnSelect.UseVisualStyleBackColor = false;
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// btnClear
			// 
			this.btnClear.BackColor = System.Drawing.SystemColors.Control;
			this.btnClear.Image = ((System.Drawing.Image)(resources.GetObject("btnClear.Image")));
			this.btnClear.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnClear.Location = new System.Drawing.Point(156, 3);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(18, 18);
			this.btnClear.TabIndex = 4;
			this.btnClear.UseVisualStyleBackColor = false;
			this.btnClear.Click += new System.EventHandler(this.btnClearDate_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.BackColor = System.Drawing.SystemColors.Control;
			this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
			this.btnDelete.Location = new System.Drawing.Point(192, 1);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(22, 22);
			this.btnDelete.TabIndex = 47;
			this.btnDelete.UseVisualStyleBackColor = false;
			this.btnDelete.Visible = false;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// NUTSCode
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.lblNUTS);
			this.Controls.Add(this.txtCode);
			this.Name = "NUTSCode";
			this.Size = new System.Drawing.Size(216, 22);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Events
		/// <summary>
		/// Event Handler for Select Button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSelect_Click(object sender, System.EventArgs e)
		{
			// ShowDialog blocks until the picker closes. The text changes only if the picker
			// reports a selection, so cancelling keeps the previous code.
			NUTSCodePicker sel = new NUTSCodePicker(txtCode.Text);
			sel.ShowDialog();
			if (sel.isSelected) 
			{
				txtCode.Text = sel.selectedNUTS;
			}
		}

		/// <summary>
		/// Event Handler for Clear Button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClearDate_Click(object sender, System.EventArgs e)
		{
			txtCode.Text = "";
		}

		/// <summary>
		/// Event Handler for Delete Button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// With no subscribers the click does nothing.
			if (OnDeleteEvent != null) OnDeleteEvent(this, e);	
		}
		#endregion
	}
}
