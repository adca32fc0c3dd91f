/*
 * Shows a dialog listing NUTS codes from the shared XML document, lets the user narrow the list by
 * text, and hands back the chosen code through public fields. On Load every nuts/item element is
 * read once into two parallel lists, one of codes and one of city names, and shown as indented
 * "code: city" lines. A code passed to the constructor is preselected if it is found. Filtering
 * and showing all rebuild the list box from the parallel lists, not from the XML. Choosing a line
 * takes the code back out of its displayed text, sets selectedNUTS and isSelected, and closes the
 * form, so callers read those fields after it closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using TELVEVEL.Common;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// Summary description for NUTSCodePicker.
	/// </summary>
	public class NUTSCodePicker : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lbList;
		private System.Windows.Forms.TextBox txtFilter;
		private System.Windows.Forms.Button btnFilter;
		private System.Windows.Forms.Button btnShowAll;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Button btnChoice;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ToolTip ttBaseCode;
		private System.Windows.Forms.ToolTip ttFilter;
		private System.Windows.Forms.ToolTip ttClearFilter;
		private System.Windows.Forms.ToolTip ttDeleteCode;
		private XmlDocument dom;
		/// <summary>
		/// nuts and nutsCity are parallel: index i in one belongs with index i in the other, in
		/// document order, and filterList and showAll both walk them with a shared counter.
		/// </summary>
		private ArrayList nuts;
		private ArrayList nutsCity;
		/// <summary>
		/// Set only when a line is chosen; it keeps its previous value when the form is cancelled,
		/// so check isSelected first.
		/// </summary>
		public string selectedNUTS;
		public string nutsValue;
		private System.Windows.Forms.GroupBox gbNUTS;
		private System.Windows.Forms.Label lbFilter;
		private System.Windows.Forms.Label label1;
		public bool isSelected = false;
		private System.ComponentModel.Container components = null;

		#region "Constructor/Property/Method"
		public NUTSCodePicker(string nutsValue)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must not be null, because Load reads its Length; pass an empty string when nothing
			// should be preselected.
			this.nutsValue = nutsValue; 
			nuts = new ArrayList();
			nutsCity = new ArrayList();

			ttFilter = new ToolTip();
			ttFilter.SetToolTip(this.btnFilter,"Прилагане на филтъра върху списъка с NUTS кодове");
			ttClearFilter = new ToolTip();
			ttClearFilter.SetToolTip(this.btnShowAll,"Премахване на филтъра върху списъка с NUTS кодове");
		}
		#endregion


		#region "Destructor"
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
            this.lbList.DoubleClick -= new EventHandler(this.lbList_DoubleClick);
            this.btnChoice.Click -= new EventHandler(this.btnChoice_Click);
            this.btnCancel.Click -= new EventHandler(this.btnCancel_Click);
            this.txtFilter.KeyUp -= new KeyEventHandler(this.txtFilter_KeyUp);
            this.btnFilter.Click -= new EventHandler(this.btnFilter_Click);
            this.btnShowAll.Click -= new EventHandler(this.btnShowAll_Click);
            
            this.Load -= new EventHandler(this.frmNUTS_Load);

            if ( this.ttDeleteCode != null )
            {
                this.ttDeleteCode.RemoveAll();
                this.ttDeleteCode.Dispose();
                this.ttDeleteCode = null;
            }

            if ( this.ttClearFilter != null )
            {
                this.ttClearFilter.RemoveAll();
                this.ttClearFilter.Dispose();
                this.ttClearFilter = null;
            }

            if ( this.ttFilter != null )
            {
                this.ttFilter.RemoveAll();
                this.ttFilter.Dispose();
                this.ttFilter = null;
            }

            if ( this.ttBaseCode != null )
            {
                this.ttBaseCode.RemoveAll();
                this.ttBaseCode.Dispose();
                this.ttBaseCode = null;
            }

			base.Dispose( disposing );
		}
		#endregion


		#region "Initialize the Form"
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NUTSCodePicker));
			this.lbList = new System.Windows.Forms.ListBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnChoice = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.txtFilter = new System.Windows.Forms.TextBox();
			this.btnFilter = new System.Windows.Forms.Button();
			this.btnShowAll = new System.Windows.Forms.Button();
			this.gbNUTS = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lbFilter = new System.Windows.Forms.Label();
			this.gbNUTS.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbList
			// 
			this.lbList.Location = new System.Drawing.Point(8, 56);
			this.lbList.Name = "lbList";
			this.lbList.Size = new System.Drawing.Size(488, 329);
			this.lbList.TabIndex = 0;
			this.lbList.DoubleClick += new System.EventHandler(this.lbList_DoubleClick);
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(392, 16);
			this.lblTitle.TabIndex = 2;
			this.lblTitle.Text = "ИЗБОР НА NUTS КОД";
			// 
			// btnChoice
			// 
			this.btnChoice.Image = ((System.Drawing.Image)(resources.GetObject("btnChoice.Image")));
			this.btnChoice.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnChoice.Location = new System.Drawing.Point(352, 424);
			this.btnChoice.Name = "btnChoice";
			this.btnChoice.TabIndex = 6;
			this.btnChoice.Text = "Избери";
			this.btnChoice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnChoice.Click += new System.EventHandler(this.btnChoice_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnCancel.Location = new System.Drawing.Point(432, 424);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Откажи";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// txtFilter
			// 
			this.txtFilter.Location = new System.Drawing.Point(56, 16);
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.Size = new System.Drawing.Size(360, 20);
			this.txtFilter.TabIndex = 9;
			this.txtFilter.Text = "";
			this.txtFilter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyUp);
			// 
			// btnFilter
			// 
			this.btnFilter.Image = ((System.Drawing.Image)(resources.GetObject("btnFilter.Image")));
			this.btnFilter.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnFilter.Location = new System.Drawing.Point(424, 16);
			this.btnFilter.Name = "btnFilter";
			this.btnFilter.Size = new System.Drawing.Size(32, 32);
			this.btnFilter.TabIndex = 10;
			this.btnFilter.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
			// 
			// btnShowAll
			// 
			this.btnShowAll.Image = ((System.Drawing.Image)(resources.GetObject("btnShowAll.Image")));
			this.btnShowAll.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnShowAll.Location = new System.Drawing.Point(464, 16);
			this.btnShowAll.Name = "btnShowAll";
			this.btnShowAll.Size = new System.Drawing.Size(32, 32);
			this.btnShowAll.TabIndex = 11;
			this.btnShowAll.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnShowAll.Click += new System.EventHandler(this.btnShowAll_Click);
			// 
			// gbNUTS
			// 
			this.gbNUTS.Controls.Add(this.label1);
			this.gbNUTS.Controls.Add(this.lbFilter);
			this.gbNUTS.Controls.Add(this.lbList);
			this.gbNUTS.Controls.Add(this.txtFilter);
			this.gbNUTS.Controls.Add(this.btnFilter);
			this.gbNUTS.Controls.Add(this.btnShowAll);
			this.gbNUTS.Location = new System.Drawing.Point(8, 24);
			this.gbNUTS.Name = "gbNUTS";
			this.gbNUTS.Size = new System.Drawing.Size(504, 392);
			this.gbNUTS.TabIndex = 12;
			this.gbNUTS.TabStop = false;
			this.gbNUTS.Text = "Списък с кодовете";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 12);
			this.label1.TabIndex = 13;
			this.label1.Text = "Кликнете два пъти върху даден код, за да го изберете";
			// 
			// lbFilter
			// 
			this.lbFilter.Location = new System.Drawing.Point(8, 19);
			this.lbFilter.Name = "lbFilter";
			this.lbFilter.Size = new System.Drawing.Size(48, 16);
			this.lbFilter.TabIndex = 12;
			this.lbFilter.Text = "Филтър";
			// 
			// NUTSCodePicker
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(518, 451);
			this.Controls.Add(this.gbNUTS);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnChoice);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NUTSCodePicker";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Избор на NUTS код";
			this.Load += new System.EventHandler(this.frmNUTS_Load);
			this.gbNUTS.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		#region "Data Population"
		private void frmNUTS_Load(object sender, System.EventArgs e)
		{
			CommonData oCommDt = TELVEVEL.Common.CommonData.Instance;
			dom = oCommDt.nutsDoc;

			foreach (XmlElement node in dom.SelectNodes("nuts/item")) 
			{
				// Attributes are read by position, not name: the first is taken as the code and
				// the second as the city.
				lbList.Items.Add(getListItem(node.Attributes.Item(0).InnerText, node.Attributes.Item(1).InnerText, true));

				nuts.Add(node.Attributes.Item(0).InnerText);
				nutsCity.Add(node.Attributes.Item(1).InnerText);
			}

			// There is previously selected NUTS code - populate it
			if (nutsValue.Length > 0)
			{
				// The index found in nuts is usable as a list box index here only because the list
				// box was just filled in the same order.
				populateItem(nutsValue);
			}
		}

		/// <summary>
		/// With hasIndent, seven spaces are added for each character of the key beyond two, so
		/// deeper codes sit further right; for example, a 5-character key gets 3 × 7 = 21 spaces,
		/// and keys of 2 characters or fewer get none.
		/// </summary>
		private string getListItem(string key, string city, bool hasIndent)
		{
			StringBuilder itemText = new StringBuilder();
			if (hasIndent)
			{
				for(int i = 0; i < key.Length - 2; i++)
				{
					itemText.Append("       ");
				}
			}

			itemText.Append(key);
			itemText.Append(": ");
			itemText.Append(city);

			return itemText.ToString();
		}
		#endregion

		#region "Data Retrieval"
		/// <summary>
		/// Uses an exact, case-sensitive match and selects the first hit; if no code matches, the
		/// selection is left unchanged.
		/// </summary>
		private void populateItem(string nuts)
		{
			int i = 0;
			foreach (string code in this.nuts)
			{
				if (code.Equals(nuts))
				{
					lbList.SelectedIndex = i;
					break;
				}
				i++;
			}
		}
		#endregion

		#region "Event Handlers"
		private void lbList_DoubleClick(object sender, System.EventArgs e)
		{
			if (lbList.SelectedIndex >= 0)
			{
				selectNUTS();
			}
		}

		private void btnChoice_Click(object sender, System.EventArgs e)
		{
			if (lbList.SelectedIndex >= 0)
			{
				selectNUTS();
			}
		}
		/// <summary>
		/// Trim removes the indent, and the code is the text before the first colon; for example, "
		/// AB1: Town" gives "AB1".
		/// </summary>
		private void selectNUTS()
		{
			isSelected = true;
			string item = this.lbList.SelectedItem.ToString().Trim();
			item = item.Substring(0, item.IndexOf(":"));
			selectedNUTS = item;
			this.Close();
		}

		/// <summary>
		/// The same button is also the form's CancelButton, so Escape closes the form too, and
		/// isSelected stays false.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnFilter_Click(object sender, System.EventArgs e)
		{
			filterList();
		}

		private void btnShowAll_Click(object sender, System.EventArgs e)
		{
			this.txtFilter.Text = "";
			showAll();
		}

		/// <summary>
		/// The filter runs only on Enter, not on each keystroke.
		/// </summary>
		private void txtFilter_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				this.filterList();
		}

		/// <summary>
		/// Keeps the entries whose code or city contains the filter text, ignoring case, and shows
		/// them without indent. An empty filter brings back the full list. After filtering, list
		/// box indexes no longer line up with nuts, which selectNUTS tolerates because it reads the
		/// code from the text.
		/// </summary>
		private void filterList()
		{
			if (txtFilter.Text.Length > 0)
			{
				lbList.Items.Clear();
				int i = 0;
				foreach (string code in nuts)
				{
					if (code.ToUpper().IndexOf(txtFilter.Text.ToUpper()) >= 0
						|| nutsCity[i].ToString().ToUpper().IndexOf(txtFilter.Text.ToUpper()) >= 0)
					{
						lbList.Items.Add(getListItem(code, nutsCity[i].ToString(), false));
					}
					i++;
				}
			}
			else
			{
				showAll();
			}
		}

		/// <summary>
		/// Rebuilds the full indented list in the original order, so list box indexes match nuts
		/// again.
		/// </summary>
		private void showAll()
		{
			lbList.Items.Clear();

			int i = 0;
			foreach (string code in nuts)
			{
				lbList.Items.Add(getListItem(code, nutsCity[i].ToString(), true));
				i++;
			}
		}
		#endregion
	}
}
