/*
 * Shows an item number in a read-only text box next to a select button and a clear button. The
 * number changes only through the Value setter, a choice made in a modal picker, or the clear
 * button. The item type given at construction is passed to the picker each time it opens.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// Item number
	/// </summary>
	public class ItemNumber : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblItem;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.TextBox txtItem;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ToolTip ttSelect;
		private System.Windows.Forms.ToolTip ttClear;

		/// <summary>
		/// Set only in the constructor and handed unchanged to the picker on every select click.
		/// </summary>
		private int itemType;

		/// <summary>
		/// Default contructor
		/// </summary>
		/// <param name="type">Item type</param>
		public ItemNumber(int type)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			itemType = type;
            
			// Set tool tips
			this.ttSelect = new ToolTip();
			// The tool tips are created after InitializeComponent because they attach to buttons
			// that it creates.
			this.ttSelect.SetToolTip(this.btnSelect, "Избор на точка");
			this.ttClear = new ToolTip();
			this.ttClear.SetToolTip(this.btnClear, "Изчистване");
		}

		/// <summary>
		/// Item number value
		/// </summary>
		public string Value 
		{
			get {
				return this.txtItem.Text;
			}
			set {
				// The text box is read-only, so this setter is how calling code fills in a number.
				this.txtItem.Text = value;
			}
		}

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
			// Tool tips are released whatever the value of disposing, and the fields are then
			// nulled so a second Dispose call skips them.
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
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ItemNumber));
			this.lblItem = new System.Windows.Forms.Label();
			this.txtItem = new System.Windows.Forms.TextBox();
			this.btnSelect = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblItem
			// 
			this.lblItem.Location = new System.Drawing.Point(0, 6);
			this.lblItem.Name = "lblItem";
			this.lblItem.Size = new System.Drawing.Size(37, 24);
			this.lblItem.TabIndex = 2;
			this.lblItem.Text = "точка:";
			// 
			// txtItem
			// 
			this.txtItem.BackColor = System.Drawing.Color.White;
			this.txtItem.Location = new System.Drawing.Point(40, 2);
			this.txtItem.MaxLength = 5;
			this.txtItem.Name = "txtItem";
			this.txtItem.ReadOnly = true;
			this.txtItem.Size = new System.Drawing.Size(35, 20);
			this.txtItem.TabIndex = 3;
			this.txtItem.Text = "";
			// 
			// btnSelect
			// 
			this.btnSelect.BackColor = System.Drawing.SystemColors.Control;
			this.btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnSelect.Image")));
			this.btnSelect.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnSelect.Location = new System.Drawing.Point(80, 1);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(22, 22);
			this.btnSelect.TabIndex = 4;
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// btnClear
			// 
			this.btnClear.BackColor = System.Drawing.SystemColors.Control;
			this.btnClear.Image = ((System.Drawing.Image)(resources.GetObject("btnClear.Image")));
			this.btnClear.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnClear.Location = new System.Drawing.Point(104, 5);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(18, 18);
			this.btnClear.TabIndex = 5;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// ItemNumber
			// 
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.txtItem);
			this.Controls.Add(this.lblItem);
			this.Name = "ItemNumber";
			this.Size = new System.Drawing.Size(128, 24);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Click button on picker
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSelect_Click(object sender, System.EventArgs e)
		{
			// The picker opens with the current text and the item type. ShowDialog blocks until it
			// closes, and the text is replaced only when its isSelected flag is set, so closing
			// without a choice keeps the old value.
			ItemPickerZOP itemPicker = new ItemPickerZOP(this.txtItem.Text, this.itemType);
			itemPicker.ShowDialog();
			if (itemPicker.isSelected) {
				this.txtItem.Text = itemPicker.rbl.Value;
			}
		}

		/// <summary>
		/// Click button on clear
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			this.txtItem.Text = "";
		}
	}
}
