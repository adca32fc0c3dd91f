/*
 * A fixed-size dialog that lets the user pick one entry from one of two lookup groups, chosen by
 * the itemType given to the constructor: 1 selects one group and any other value selects the
 * other. On Load it fetches the group's rows through CommonData.GetNom, builds a one-column
 * RadioButtonList inside the group box and preselects the item code passed in. After the dialog
 * closes, callers read isSelected and the public rbl.Value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Resources;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
	public class ItemPickerZOP : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnChoice;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox gbItemZOP;
		public RadioButtonList rbl;
		private System.Drawing.Graphics  g;
		private string itemZOP;
		private int itemType = 0; //1 - zop, 2 - nvmop

		DataTable t = new DataTable();
		public bool isSelected = false;

		private System.ComponentModel.Container components = null;

		public ItemPickerZOP(string item, int itemType)
		{
			InitializeComponent();
			// Creating a Graphics from Handle forces the window handle to exist before Load; the
			// list uses this object to measure its label text.
			this.g = Graphics.FromHwnd(this.Handle );
			this.itemZOP = item;
			this.itemType = itemType;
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
			this.btnChoice.Click -= new EventHandler(btnChoice_Click);
			this.btnCancel.Click -= new EventHandler(btnCancel_Click);
			this.Load -= new System.EventHandler(this.ItemPickerZOP_Load);
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ItemPickerZOP));
			this.gbItemZOP = new System.Windows.Forms.GroupBox();
			this.btnChoice = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// gbItemZOP
			// 
			this.gbItemZOP.Location = new System.Drawing.Point(2, 3);
			this.gbItemZOP.Name = "gbItemZOP";
			this.gbItemZOP.Size = new System.Drawing.Size(580, 253);
			this.gbItemZOP.TabIndex = 4;
			this.gbItemZOP.TabStop = false;
			this.gbItemZOP.Text = "Избор на точка от чл. 39, ал. 1 от ЗОП:";
			// 
			// btnChoice
			// 
			this.btnChoice.Image = ((System.Drawing.Image)(resources.GetObject("btnChoice.Image")));
			this.btnChoice.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnChoice.Location = new System.Drawing.Point(408, 264);
			this.btnChoice.Name = "btnChoice";
			this.btnChoice.TabIndex = 5;
			this.btnChoice.Text = "Избери";
			this.btnChoice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnChoice.Click += new System.EventHandler(this.btnChoice_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnCancel.Location = new System.Drawing.Point(504, 264);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Откажи";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ItemPickerZOP
			// 
			this.AcceptButton = this.btnChoice;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(592, 294);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnChoice);
			this.Controls.Add(this.gbItemZOP);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ItemPickerZOP";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Избор на правно основание";
			this.Load += new System.EventHandler(this.ItemPickerZOP_Load);
			this.ResumeLayout(false);

		}

		private void btnChoice_Click(object sender, System.EventArgs e)
		{
			// With nothing checked the dialog still closes, but isSelected stays false.
			if (rbl.Value !=  null)
			{
				isSelected = true;
				itemZOP = rbl.Value;
			}
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void ItemPickerZOP_Load(object sender, System.EventArgs e)
		{
			CommonData cd = CommonData.Instance;
			string group;
			if (itemType == 1) // zop
			{
				group = "FORM_BG5_ITEM_ZOP";
				this.gbItemZOP.Text = "Избор на точка от чл. 39, ал. 1 от ЗОП:";
			}
			else				// nvmop by default is 2
			{
				group ="FORM_BG5_ITEM_NVMOP";
				this.gbItemZOP.Text = "Избор на точка от чл. 24, ал. 1 от НВМОП:";
			}
				
			t = cd.GetNom(group);
			rbl = new RadioButtonList(g, 550, 1, this.Font, Align.Left);
			rbl.Bind(t);
			rbl.Location = new System.Drawing.Point(5, 15);
			rbl.Value = this.itemZOP; // code_zop_nvmop from bg5contract
			this.gbItemZOP.Controls.Add(rbl);
			// Index 0 puts the list at the front of the group box's z-order.
			gbItemZOP.Controls.SetChildIndex(this.rbl, 0);
		}
	}
}
