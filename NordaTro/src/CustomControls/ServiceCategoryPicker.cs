/*
 * Shows a dialog that lists the entries of one named table from CommonData as a radio-button list.
 * The caller sets CategoryID to preselect an entry and then shows the form. On load the form
 * resizes around the list. On "choice", isSelected is set and the picked value is stored; cancel
 * just closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TELVEVEL.Common;

namespace NordaTro.CustomControls
{
	public class ServiceCategoryPicker : System.Windows.Forms.Form
	{
		private DataTable t=new DataTable();
		private System.Windows.Forms.GroupBox gbCategories;
		private System.Windows.Forms.Button btnChoice;
		private System.Windows.Forms.Button btnCancel;
		private System.Drawing.Graphics g;
		private int categoryID;
		public RadioButtonList rbl;
		public bool isSelected=false;

		private System.ComponentModel.Container components = null;

		public ServiceCategoryPicker(string nom)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Reading Handle forces the window handle to be created, so a Graphics can be taken
			// for the list before the form is shown.
			g=Graphics.FromHwnd(this.Handle);
			CommonData cd=TELVEVEL.Common.CommonData.Instance;
			t=cd.GetNom(nom);
			// The list is built and bound in the constructor but is added to the group box only in
			// the Load handler.
			rbl=new RadioButtonList(g,700,1,this.Font,Align.Left);			                                    
			rbl.Bind(t);
		}

		public string CategoryID
		{
			set
			{
				// Any text that int.Parse rejects, including null, falls back to 0.
				try
				{
					categoryID=int.Parse(value);
				}
				catch
				{
					categoryID=0;
				}
			}
		}

		public int MaxValue
		{
			get
			{
				// Counts the rows of the bound table.
				return t.Rows.Count;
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
			btnChoice.Click -= new System.EventHandler(this.btnChoice_Click);
			btnCancel.Click -= new System.EventHandler(this.btnCancel_Click);
			this.Load -= new System.EventHandler(this.ServiceCategoryPicker_Load);
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ServiceCategoryPicker));
			this.gbCategories = new System.Windows.Forms.GroupBox();
			this.btnChoice = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// gbCategories
			// 
			this.gbCategories.Location = new System.Drawing.Point(8, 8);
			this.gbCategories.Name = "gbCategories";
			this.gbCategories.Size = new System.Drawing.Size(720, 536);
			this.gbCategories.TabIndex = 2;
			this.gbCategories.TabStop = false;
			this.gbCategories.Text = "Категории:";
			// 
			// btnChoice
			// 
			this.btnChoice.Image = ((System.Drawing.Image)(resources.GetObject("btnChoice.Image")));
			this.btnChoice.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnChoice.Location = new System.Drawing.Point(568, 552);
			this.btnChoice.Name = "btnChoice";
			this.btnChoice.TabIndex = 0;
			this.btnChoice.Text = "Избери";
			this.btnChoice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnChoice.Click += new System.EventHandler(this.btnChoice_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnCancel.Location = new System.Drawing.Point(648, 552);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Откажи";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ServiceCategoryPicker
			// 
			this.AcceptButton = this.btnChoice;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(734, 587);
			this.Controls.Add(this.gbCategories);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnChoice);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ServiceCategoryPicker";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Избор на категория на услугата";
			this.Load += new System.EventHandler(this.ServiceCategoryPicker_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void ServiceCategoryPicker_Load(object sender, System.EventArgs e)
		{        
			// Preselects the entry whose value matches the CategoryID given by the caller, or 0 if
			// none was given.
			rbl.Value=categoryID.ToString();
			rbl.Location=new Point(5,15);
			gbCategories.Controls.Add(rbl);
			gbCategories.Controls.SetChildIndex(rbl,0);				
			// Sizes are derived from the list height, e.g. a 300-pixel list gives a 320 group box,
			// buttons at y=335 and a client height of 365.
			gbCategories.Height=rbl.Height+20;
			btnChoice.Location=new Point(568,gbCategories.Height+15);		
			btnCancel.Location=new Point(648,gbCategories.Height+15);
			this.ClientSize=new Size(734,gbCategories.Height+45);		
		}

		private void btnChoice_Click(object sender, System.EventArgs e)
		{
			// With no value chosen the dialog still closes, and isSelected stays false.
			if(rbl.Value!=null)
			{
				isSelected=true;
				// int.Parse throws if the chosen value is not numeric.
				categoryID=int.Parse(rbl.Value);
			}
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
