/*
 * Provides one editable row of a criteria list: a number label, a criterion text box, a weight
 * text box and a delete button. The constructor can hide the criterion box and compact the layout.
 * Owners read and write the row through the string properties and use the boolean checks to decide
 * whether the row is complete. Clicking delete raises OnDeleteEvent so the owner can remove this
 * row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
    public class CriteriaWeight : System.Windows.Forms.UserControl
	{
		public delegate void DeleteEvent(object source,EventArgs e);
		public event DeleteEvent OnDeleteEvent;

		public bool HasCriteria=true;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtCriteria;
		private System.Windows.Forms.TextBox txtWeight;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.ToolTip ttClear;
		private System.ComponentModel.IContainer components;

		public CriteriaWeight(bool hasCriteria)
		{
			InitializeComponent();
			// Without a criterion box, the weight box moves into the criterion box's slot at x=32,
			// the button follows at 144, and the row narrows to 224.
			if(!hasCriteria)
			{
				this.txtCriteria.Visible=false;
				this.txtWeight.Location=new Point(32,4);
				this.btnDelete.Location=new Point(144,4);
				this.Width=224;
			}

			// The public field keeps the constructor choice so owners can tell which layout the
			// row uses.
			this.HasCriteria=hasCriteria;
			btnDelete.Image=ResMan.GetImage("garbage16x16.png");
			btnDelete.ImageAlign=ContentAlignment.MiddleCenter;
			btnDelete.Size=new Size(20,20);
			this.ttClear.SetToolTip(this.btnDelete,"Изтриване на критерий");

		}

		public CriteriaWeight():this(true)
		{
		}

		public string Number
		{
			get
			{
				return lblNumber.Text;
			}
			set
			{
				lblNumber.Text=value;
			}
		}
		public string Criteria
		{
			get
			{
				return txtCriteria.Text;
			}
			set
			{
				txtCriteria.Text=value;
			}
		}
		public string Weight
		{
			get
			{
				return txtWeight.Text;
			}
			set
			{
				txtWeight.Text=value;
			}
		}

		public bool HasValues
		{
			get
			{
				// Both boxes must be non-empty; in the compact layout the hidden criterion box can
				// be filled only through the Criteria property.
				return txtWeight.Text.Length>0 && txtCriteria.Text.Length>0;		
			}
		}

		public bool HasOnlyCriteria
		{
			get
			{
				return txtWeight.Text.Length==0 && txtCriteria.Text.Length>0;		
			}
		}

		public bool IsCriteriaEmpty
		{
			get
			{
				return txtCriteria.Text.Length==0;
			}
		}

		public bool IsWeightInteger
		{
			get
			{
				// An empty weight is rejected before Validation.IsInteger is called with the
				// bounds 1 and 100.
				return txtWeight.Text.Length>0 && Validation.IsInteger(txtWeight.Text,1,100);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			btnDelete.Click -= new System.EventHandler(this.btnDelete_Click);
			this.txtWeight.TextChanged -= new System.EventHandler(this.txtWeight_TextChanged);
			// The null check lets a second Dispose skip the tooltip, which the first call set to
			// null.
			if(this.ttClear!=null)
			{
				ttClear.RemoveAll();
				ttClear.Dispose();
				ttClear=null;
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
			this.components = new System.ComponentModel.Container();
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtCriteria = new System.Windows.Forms.TextBox();
			this.txtWeight = new System.Windows.Forms.TextBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.ttClear = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(8, 4);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(23, 23);
			this.lblNumber.TabIndex = 4;
			// 
			// txtCriteria
			// 
			this.txtCriteria.Location = new System.Drawing.Point(32, 4);
			this.txtCriteria.MaxLength = 200;
			this.txtCriteria.Name = "txtCriteria";
			this.txtCriteria.Size = new System.Drawing.Size(280, 20);
			this.txtCriteria.TabIndex = 0;
			// 
			// txtWeight
			// 
			this.txtWeight.Location = new System.Drawing.Point(320, 4);
			this.txtWeight.MaxLength = 20;
			this.txtWeight.Name = "txtWeight";
			this.txtWeight.Size = new System.Drawing.Size(100, 20);
			this.txtWeight.TabIndex = 1;
			this.txtWeight.TextChanged += new System.EventHandler(this.txtWeight_TextChanged);
			// 
			// btnDelete
			// 
			this.btnDelete.BackColor = System.Drawing.SystemColors.Control;
			this.btnDelete.Location = new System.Drawing.Point(424, 4);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(75, 23);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.UseVisualStyleBackColor = false;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// CriteriaWeight
			// 
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.txtWeight);
			this.Controls.Add(this.txtCriteria);
			this.Controls.Add(this.lblNumber);
			this.Name = "CriteriaWeight";
			this.Size = new System.Drawing.Size(504, 28);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// The row passes itself as source, so one handler shared by many rows can tell which
			// row to delete.
			if(OnDeleteEvent!=null)OnDeleteEvent(this,e);
		}

		private void txtWeight_TextChanged(object sender, System.EventArgs e)
		{
			// Leading zeros are stripped as the user types, e.g. "007" becomes "7" and "0" becomes
			// empty, so a weight never starts with zero.
			txtWeight.Text=txtWeight.Text.TrimStart(new char[]{'0'});
		}
	}
}
