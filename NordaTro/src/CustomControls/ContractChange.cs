/*
 * A Windows Forms row control for one contract change. It shows a number label, four multiline
 * text boxes capped at 4000 characters each, and a delete button; the properties read and write
 * those boxes directly. HasValues reports whether all four boxes are filled, and clicking the
 * button raises OnDeleteEvent with this row as the source.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TELVEVEL.Common;

using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// Row for a single contract change.
	/// </summary>
	public class ContractChange : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtChange;
		private System.Windows.Forms.TextBox txtBefore;
		private System.Windows.Forms.TextBox txtAfter;
		private System.Windows.Forms.TextBox txtLegal;
		private System.Windows.Forms.ToolTip ttClear;
		private System.Windows.Forms.Button btnDelete;

		#region delete event
		public delegate void DeleteEvent(object source, System.EventArgs e);
		/// <summary>
		/// Backing delegate for OnDeleteEvent. It stays null while no handler is attached, which
		/// btnDelete_Click checks before invoking it.
		/// </summary>
		DeleteEvent ao;
		
		public event DeleteEvent OnDeleteEvent
		{
			// Subscribes without a lock. It combines the new handler with the last value seen, and
			// CompareExchange stores the result only if ao still holds that value. If another
			// thread changed ao in between, the loop retries with the newer value, so no handler
			// is lost.
			add
			{
				DeleteEvent OldHandler;
				DeleteEvent CurrentHandler = ao;

				do {
					OldHandler = CurrentHandler;
					DeleteEvent NewHandler = OldHandler + value;
					CurrentHandler = System.Threading.Interlocked.CompareExchange(
						ref ao, NewHandler, OldHandler);
				} while (CurrentHandler != OldHandler);
			}
			// Mirror of add using delegate removal. Removing the last handler leaves ao null, so
			// the click handler raises nothing.
			remove
			{
				DeleteEvent OldHandler;
				DeleteEvent CurrentHandler = ao;

				do {
					OldHandler = CurrentHandler;
					DeleteEvent NewHandler = OldHandler - value;
					CurrentHandler = System.Threading.Interlocked.CompareExchange(
						ref ao, NewHandler, OldHandler);
				} while (CurrentHandler != OldHandler);
			}
		}
		#endregion
		
		public ContractChange()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Replaces the designer's 23x23 button with a 20x20 one that shows the bin image
			// centered.
			btnDelete.Image = ResMan.GetImage("garbage16x16.png");
			btnDelete.ImageAlign = ContentAlignment.MiddleCenter;
			btnDelete.Size = new Size(20,20);
			ttClear.SetToolTip(btnDelete, "Изтриване на критерий");
		}
		
		public string Number
		{
			get { return lblNumber.Text; }
			set { lblNumber.Text = value; }
		}

		public string Clause
		{
			get { return txtChange.Text; }
			set { txtChange.Text = value; }
		}
		
		public string Before
		{
			get { return txtBefore.Text; }
			set { txtBefore.Text = value; }
		}
		
		public string After
		{
			get { return txtAfter.Text; }
			set { txtAfter.Text = value; }
		}

		public string Legal
		{
			get { return txtLegal.Text; }
			set { txtLegal.Text = value; }
		}
		
		/// <summary>
		/// True only when all four boxes hold at least one character. The text is not trimmed, so a
		/// box containing only spaces counts as filled.
		/// </summary>
		public bool HasValues
		{
			get
			{
				return txtChange.Text.Length > 0 && txtBefore.Text.Length > 0
				&& txtAfter.Text.Length > 0 && txtLegal.Text.Length > 0;
			}
		}
		
		public void SetInitialFocus()
		{
			txtChange.Focus();
		}
		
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
			
			btnDelete.Click -= new EventHandler(btnDelete_Click);

			if (ttClear != null)
			{
				ttClear.RemoveAll();
				ttClear.Dispose();
				ttClear = null;
			}
			
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Passes this row, not the button, as the event source, so a handler can identify which
		/// row to remove.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// Fire delete event
			if (ao != null) ao(this, e);
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtChange = new System.Windows.Forms.TextBox();
			this.txtBefore = new System.Windows.Forms.TextBox();
			this.txtAfter = new System.Windows.Forms.TextBox();
			this.txtLegal = new System.Windows.Forms.TextBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.ttClear = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(2, 20);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(23, 23);
			this.lblNumber.TabIndex = 0;
			// 
			// txtChange
			// 
			this.txtChange.Location = new System.Drawing.Point(26, 4);
			this.txtChange.MaxLength = 4000;
			this.txtChange.Multiline = true;
			this.txtChange.Name = "txtChange";
			this.txtChange.Size = new System.Drawing.Size(150, 60);
			this.txtChange.TabIndex = 1;
			this.txtChange.Text = "";
			// 
			// txtBefore
			// 
			this.txtBefore.Location = new System.Drawing.Point(178, 4);
			this.txtBefore.MaxLength = 4000;
			this.txtBefore.Multiline = true;
			this.txtBefore.Name = "txtBefore";
			this.txtBefore.Size = new System.Drawing.Size(160, 60);
			this.txtBefore.TabIndex = 2;
			this.txtBefore.Text = "";
			// 
			// txtAfter
			// 
			this.txtAfter.Location = new System.Drawing.Point(340, 4);
			this.txtAfter.MaxLength = 4000;
			this.txtAfter.Multiline = true;
			this.txtAfter.Name = "txtAfter";
			this.txtAfter.Size = new System.Drawing.Size(160, 60);
			this.txtAfter.TabIndex = 3;
			this.txtAfter.Text = "";
			// 
			// txtLegal
			// 
			this.txtLegal.Location = new System.Drawing.Point(502, 4);
			this.txtLegal.MaxLength = 4000;
			this.txtLegal.Multiline = true;
			this.txtLegal.Name = "txtLegal";
			this.txtLegal.Size = new System.Drawing.Size(150, 60);
			this.txtLegal.TabIndex = 4;
			this.txtLegal.Text = "";
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(658, 20);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(23, 23);
			this.btnDelete.TabIndex = 5;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// ContractChange
			// 
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.txtLegal);
			this.Controls.Add(this.txtAfter);
			this.Controls.Add(this.txtBefore);
			this.Controls.Add(this.txtChange);
			this.Controls.Add(this.lblNumber);
			this.Name = "ContractChange";
			this.Size = new System.Drawing.Size(682, 66);
			this.ResumeLayout(false);
		}
	}
}
