using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// One country row: a drop-down of the COUNTRY_ISO_3166-2 nomenclature, sorted by name, and a
	/// delete button that raises OnDeleteEvent so the owner can remove the row.
	/// </summary>
	public class Country : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblCountry;
		private System.Windows.Forms.ComboBox cbCountry;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.ToolTip ttDelete;
		private System.ComponentModel.Container components = null;

		public delegate void DeleteEvent(object source, System.EventArgs e);
		public event DeleteEvent OnDeleteEvent;

		/// <summary>
		/// label shows the "Държава:" caption before the list; without it the list starts at the
		/// left edge.
		/// </summary>
		public Country(bool label)
		{
			InitializeComponent();

			DataView dv = new DataView(CommonData.Instance.GetNom("COUNTRY_ISO_3166-2"));
			dv.Sort = " Value ASC ";
			DataTable dt = dv.ToTable();
			// An empty first row lets a new row start with no country chosen.
			DataRow drEmpty = dt.NewRow();
			drEmpty["Key"] = "";
			drEmpty["Value"] = "";
			dt.Rows.InsertAt(drEmpty, 0);
			this.cbCountry.ValueMember = "Key";
			this.cbCountry.DisplayMember = "Value";
			this.cbCountry.DataSource = dt;
			this.cbCountry.SelectedIndex = 0;

			this.btnDelete.Image = TELVEVEL.Common.Resources.ResMan.GetImage("garbage16x16.png");
			this.ttDelete = new ToolTip();
			this.ttDelete.SetToolTip(this.btnDelete, "Изтриване на държавата");

			this.lblCountry.Visible = label;
			if (!label)
			{
				this.cbCountry.Left = 0;
				this.btnDelete.Left = this.cbCountry.Width + 4;
				this.Width = this.btnDelete.Right;
			}
		}

		/// <summary>
		/// The two-letter code of the chosen country, e.g. "DE"; "" when none is chosen. A code
		/// not in the list selects the empty row.
		/// </summary>
		public string Value
		{
			get
			{
				object val = this.cbCountry.SelectedValue;
				return (val == null) ? "" : val.ToString();
			}
			set
			{
				if (value == null || value.Length == 0)
				{
					this.cbCountry.SelectedIndex = 0;
					return;
				}
				this.cbCountry.SelectedValue = value;
				if (this.cbCountry.SelectedIndex < 0)
				{
					this.cbCountry.SelectedIndex = 0;
				}
			}
		}

		public void SetInitialFocus()
		{
			this.cbCountry.Focus();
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
			this.btnDelete.Click -= new System.EventHandler(this.btnDelete_Click);
			if (this.ttDelete != null)
			{
				this.ttDelete.RemoveAll();
				this.ttDelete.Dispose();
				this.ttDelete = null;
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblCountry = new System.Windows.Forms.Label();
			this.cbCountry = new System.Windows.Forms.ComboBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblCountry
			// 
			this.lblCountry.Location = new System.Drawing.Point(0, 5);
			this.lblCountry.Name = "lblCountry";
			this.lblCountry.Size = new System.Drawing.Size(60, 16);
			this.lblCountry.TabIndex = 0;
			this.lblCountry.Text = "Държава:";
			// 
			// cbCountry
			// 
			this.cbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCountry.Location = new System.Drawing.Point(60, 2);
			this.cbCountry.Name = "cbCountry";
			this.cbCountry.Size = new System.Drawing.Size(250, 21);
			this.cbCountry.TabIndex = 1;
			// 
			// btnDelete
			// 
			this.btnDelete.BackColor = System.Drawing.SystemColors.Control;
			this.btnDelete.Location = new System.Drawing.Point(314, 1);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(22, 22);
			this.btnDelete.TabIndex = 2;
			this.btnDelete.UseVisualStyleBackColor = false;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// Country
			// 
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.cbCountry);
			this.Controls.Add(this.lblCountry);
			this.Name = "Country";
			this.Size = new System.Drawing.Size(336, 25);
			this.ResumeLayout(false);
		}
		#endregion

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// The row never removes itself; the subscriber decides.
			if (this.OnDeleteEvent != null) this.OnDeleteEvent(this, e);
		}
	}
}
