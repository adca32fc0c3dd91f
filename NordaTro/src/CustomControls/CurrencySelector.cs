using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// A "Валута: " label with a drop-down of the currencies from the CURRENCY nomenclature
	/// (Key/Value columns). The first row is empty, so Value reads "" until a currency is chosen.
	/// The list is as wide as a three-letter code needs, so the rows that place it fit.
	/// </summary>
	public class CurrencySelector : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblCurrency;
		private System.Windows.Forms.ComboBox cbCurrency;
		private System.ComponentModel.Container components = null;

		public delegate void CurrencyChangedEvent(object source, System.EventArgs e);
		public event CurrencyChangedEvent OnCurrencyChangeEvent;

		public CurrencySelector()
		{
			InitializeComponent();

			// The nomenclature is copied so the empty row is added to this list only.
			DataTable dt = CommonData.Instance.GetNom("CURRENCY").Copy();
			DataRow drEmpty = dt.NewRow();
			drEmpty["Key"] = "";
			drEmpty["Value"] = "";
			dt.Rows.InsertAt(drEmpty, 0);

			this.cbCurrency.ValueMember = "Key";
			this.cbCurrency.DisplayMember = "Value";
			this.cbCurrency.DataSource = dt;
			this.cbCurrency.SelectedIndex = 0;
			// Subscribed after the binding, so filling the list raises no change.
			this.cbCurrency.SelectedIndexChanged += new System.EventHandler(this.cbCurrency_SelectedIndexChanged);
		}

		/// <summary>
		/// The currency code, e.g. "BGN"; "" when none is chosen. Setting "", null or a code that
		/// is not in the list selects the empty row.
		/// </summary>
		public string Value
		{
			get
			{
				object val = this.cbCurrency.SelectedValue;
				return (val == null) ? "" : val.ToString();
			}
			set
			{
				if (value == null || value.Length == 0)
				{
					this.cbCurrency.SelectedIndex = 0;
					return;
				}
				this.cbCurrency.SelectedValue = value;
				if (this.cbCurrency.SelectedIndex < 0)
				{
					this.cbCurrency.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// The shown name of the chosen currency, for printing; "" when none is chosen.
		/// </summary>
		public string CurrencyText
		{
			get { return (this.cbCurrency.SelectedIndex > 0) ? this.cbCurrency.Text : ""; }
		}

		public string Label
		{
			get { return this.lblCurrency.Text; }
			set { this.lblCurrency.Text = value; }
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
			this.cbCurrency.SelectedIndexChanged -= new System.EventHandler(this.cbCurrency_SelectedIndexChanged);
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblCurrency = new System.Windows.Forms.Label();
			this.cbCurrency = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// lblCurrency
			// 
			this.lblCurrency.Location = new System.Drawing.Point(0, 4);
			this.lblCurrency.Name = "lblCurrency";
			this.lblCurrency.Size = new System.Drawing.Size(48, 16);
			this.lblCurrency.TabIndex = 0;
			this.lblCurrency.Text = "Валута: ";
			// 
			// cbCurrency
			// 
			this.cbCurrency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCurrency.Location = new System.Drawing.Point(50, 0);
			this.cbCurrency.Name = "cbCurrency";
			this.cbCurrency.Size = new System.Drawing.Size(70, 21);
			this.cbCurrency.TabIndex = 1;
			// 
			// CurrencySelector
			// 
			this.Controls.Add(this.cbCurrency);
			this.Controls.Add(this.lblCurrency);
			this.Name = "CurrencySelector";
			this.Size = new System.Drawing.Size(120, 22);
			this.ResumeLayout(false);
		}
		#endregion

		private void cbCurrency_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.OnCurrencyChangeEvent != null)
				this.OnCurrencyChangeEvent(this, e);
		}
	}
}
