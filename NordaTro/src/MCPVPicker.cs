/*
 * Lets the user pick classification codes from the shared XML code document that CommonData
 * supplies. On Load the form takes that document and fills the tree's top level from the
 * mcpv/parent elements, each with a placeholder child. It then creates an XPath navigator and
 * preloads any preset codes into lbSelect. Deeper tree levels are built only when a node is first
 * expanded, and searching lists every parent id that contains the typed text. Double-clicking a
 * tree node or a search result goes through addMCPV, which skips duplicates and enforces MaxItems,
 * while the side buttons reorder or remove the chosen codes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using TELVEVEL.Common;

namespace NordaTro
{
	/// <summary>
	/// Dialog for picking classification codes from a lazily expanded tree or by substring search;
	/// callers read lbSelect and isSelected after it closes.
	/// </summary>
	public class MCPVPicker : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnChoice;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.ListBox lbSearch;
		private System.Windows.Forms.Label lblSearch;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Button btnDelete;
		/// <summary>
		/// Chosen codes in the order the user arranged them; filled from the presets on Load and by
		/// addMCPV afterwards.
		/// </summary>
		public ListBox lbSelect;
		/// <summary>
		/// Comma-separated preset codes read in frmCPV_Load; it must be non-null because its Length
		/// is read, and an empty string preloads nothing.
		/// </summary>
		public string mcpvValue;
		/// <summary>
		/// Shared code document taken from CommonData on Load; tree expansion queries it directly
		/// with SelectNodes.
		/// </summary>
		private XmlDocument dom;
		/// <summary>
		/// Created on Load after the tree is filled; searchItem and populateItem both iterate over
		/// it, so neither can run before Load.
		/// </summary>
		private XPathNavigator xpathNav;
		public bool isSelected = false;
		private GroupBox bgSearch;
		private GroupBox gbMCPV;
		private Label label2;
		private Label label3;
		private System.Windows.Forms.ToolTip ttSearch;
		private System.Windows.Forms.ToolTip ttUp;
		private System.Windows.Forms.ToolTip ttDown;
		private System.Windows.Forms.ToolTip ttDeleteCode;
		/// <summary>
		/// Cap on the number of chosen codes enforced by addMCPV; the default of 1 makes the dialog
		/// single-choice.
		/// </summary>
		public int MaxItems = 1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only stores the preset here; the document is not read until Load, so the tree and list
		/// are empty until the form is shown.
		/// </summary>
		public MCPVPicker(string mcpvValue)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.mcpvValue = mcpvValue;
            this.ttUp = new System.Windows.Forms.ToolTip();
			this.ttUp.SetToolTip(this.btnUp, "Преместване нагоре в списъка с избрани кодове");

			this.ttDown = new System.Windows.Forms.ToolTip();
			this.ttDown.SetToolTip(this.btnDown, "Преместване надолу в списъка с избрани кодове");

			this.ttDeleteCode = new System.Windows.Forms.ToolTip();
			this.ttDeleteCode.SetToolTip(this.btnDelete, "Изтриване на избрания основен код");

			this.ttSearch = new System.Windows.Forms.ToolTip();
			// When CurrentVersion is above 1, the title, heading and search group text set in
			// InitializeComponent are replaced with the CPV wording, and the search tooltip
			// changes to match.
			if (CommonData.Instance.CurrentVersion > 1)
			{
				this.Text = "Избор на основен код по ОТР";
				this.label1.Text = "ИЗБОР НА КОД съгласно Общия терминологичен речник (CPV)";
				this.bgSearch.Text = "Търсене в ОТР";
				this.ttSearch.SetToolTip(this.btnSearch, "Търсене в списъка с основни кодове по ОТР");
			}
			else
			{
				this.ttSearch.SetToolTip(this.btnSearch, "Търсене в списъка с основни кодове по КОП");
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Handler removal and tooltip cleanup run whether or not disposing is true, before the
			// base class disposes the controls.
			this.btnChoice.Click -= new System.EventHandler(this.btnChoice_Click);
			this.btnCancel.Click -= new System.EventHandler(this.btnCancel_Click);
			this.treeView1.DoubleClick -= new System.EventHandler(this.treeView1_DoubleClick);
			this.treeView1.BeforeExpand -= new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			this.txtSearch.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyUp);
			this.btnSearch.Click -= new System.EventHandler(this.btnSearch_Click);
			this.lbSearch.DoubleClick -= new System.EventHandler(this.listBox1_DoubleClick);
			this.btnUp.Click -= new System.EventHandler(this.btnUp_Click);
			this.btnDown.Click -= new System.EventHandler(this.btnDown_Click);
			this.btnDelete.Click -= new System.EventHandler(this.btnDelete_Click);
			this.Load -= new System.EventHandler(this.frmCPV_Load);
			// Each tooltip is cleared, disposed and set to null, and the null checks make a
			// repeated Dispose call skip them.
			if (this.ttDeleteCode != null)
			{
				this.ttDeleteCode.RemoveAll();
				this.ttDeleteCode.Dispose();
				this.ttDeleteCode = null;
			}
			if (this.ttDown != null)
			{
				this.ttDown.RemoveAll();
				this.ttDown.Dispose();
				this.ttDown = null;
			}
			if (this.ttUp != null)
			{
				this.ttUp.RemoveAll();
				this.ttUp.Dispose();
				this.ttUp = null;
			}
			if (this.ttSearch != null)
			{
				this.ttSearch.RemoveAll();
				this.ttSearch.Dispose();
				this.ttSearch = null;
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MCPVPicker));
			this.btnChoice = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.txtSearch = new System.Windows.Forms.TextBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.lbSearch = new System.Windows.Forms.ListBox();
			this.lblSearch = new System.Windows.Forms.Label();
			this.lbSelect = new System.Windows.Forms.ListBox();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.bgSearch = new System.Windows.Forms.GroupBox();
			this.gbMCPV = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.bgSearch.SuspendLayout();
			this.gbMCPV.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnChoice
			// 
			this.btnChoice.Image = ((System.Drawing.Image)(resources.GetObject("btnChoice.Image")));
			this.btnChoice.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnChoice.Location = new System.Drawing.Point(472, 392);
			this.btnChoice.Name = "btnChoice";
			this.btnChoice.TabIndex = 1;
			this.btnChoice.Text = "Избери";
			this.btnChoice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnChoice.Click += new System.EventHandler(this.btnChoice_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnCancel.Location = new System.Drawing.Point(552, 392);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Откажи";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// treeView1
			// 
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(8, 32);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(392, 152);
			this.treeView1.TabIndex = 3;
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
			this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			// 
			// txtSearch
			// 
			this.txtSearch.Location = new System.Drawing.Point(8, 32);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new System.Drawing.Size(152, 20);
			this.txtSearch.TabIndex = 4;
			this.txtSearch.Text = "";
			this.txtSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyUp);
			// 
			// btnSearch
			// 
			this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
			this.btnSearch.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnSearch.Location = new System.Drawing.Point(168, 20);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(32, 32);
			this.btnSearch.TabIndex = 5;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// lbSearch
			// 
			this.lbSearch.HorizontalScrollbar = true;
			this.lbSearch.Location = new System.Drawing.Point(8, 56);
			this.lbSearch.Name = "lbSearch";
			this.lbSearch.Size = new System.Drawing.Size(192, 290);
			this.lbSearch.TabIndex = 6;
			this.lbSearch.DoubleClick += new System.EventHandler(this.listBox1_DoubleClick);
			// 
			// lblSearch
			// 
			this.lblSearch.Location = new System.Drawing.Point(8, 16);
			this.lblSearch.Name = "lblSearch";
			this.lblSearch.Size = new System.Drawing.Size(152, 16);
			this.lblSearch.TabIndex = 7;
			// 
			// lbSelect
			// 
			this.lbSelect.Location = new System.Drawing.Point(8, 200);
			this.lbSelect.Name = "lbSelect";
			this.lbSelect.Size = new System.Drawing.Size(352, 147);
			this.lbSelect.TabIndex = 8;
			// 
			// btnUp
			// 
			this.btnUp.Image = ((System.Drawing.Image)(resources.GetObject("btnUp.Image")));
			this.btnUp.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnUp.Location = new System.Drawing.Point(368, 208);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(32, 32);
			this.btnUp.TabIndex = 9;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			this.btnDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDown.Image")));
			this.btnDown.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnDown.Location = new System.Drawing.Point(368, 256);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(32, 32);
			this.btnDown.TabIndex = 10;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
			this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnDelete.Location = new System.Drawing.Point(368, 304);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(32, 32);
			this.btnDelete.TabIndex = 11;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(504, 16);
			this.label1.TabIndex = 12;
			this.label1.Text = "ИЗБОР НА КОД съгласно Номенклатурата на Класификатора на обществените поръчки";
            // 
			// bgSearch
			// 
			this.bgSearch.Controls.Add(this.lbSearch);
			this.bgSearch.Controls.Add(this.btnSearch);
			this.bgSearch.Controls.Add(this.lblSearch);
			this.bgSearch.Controls.Add(this.txtSearch);
			this.bgSearch.Location = new System.Drawing.Point(8, 24);
			this.bgSearch.Name = "bgSearch";
			this.bgSearch.Size = new System.Drawing.Size(208, 360);
			this.bgSearch.TabIndex = 13;
			this.bgSearch.TabStop = false;
			this.bgSearch.Text = "Търсене в класификатора";
			// 
			// gbMCPV
			// 
			this.gbMCPV.Controls.Add(this.label3);
			this.gbMCPV.Controls.Add(this.label2);
			this.gbMCPV.Controls.Add(this.treeView1);
			this.gbMCPV.Controls.Add(this.lbSelect);
			this.gbMCPV.Controls.Add(this.btnDelete);
			this.gbMCPV.Controls.Add(this.btnDown);
			this.gbMCPV.Controls.Add(this.btnUp);
			this.gbMCPV.Location = new System.Drawing.Point(224, 24);
			this.gbMCPV.Name = "gbMCPV";
			this.gbMCPV.Size = new System.Drawing.Size(408, 360);
			this.gbMCPV.TabIndex = 14;
			this.gbMCPV.TabStop = false;
			this.gbMCPV.Text = "Дърво с номенклатури";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(384, 16);
			this.label3.TabIndex = 13;
			this.label3.Text = "Кликнете два пъти върху даден код, за да го добавите в списъка ";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 184);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 16);
			this.label2.TabIndex = 12;
			this.label2.Text = "Избрани кодове";
			// 
			// MCPVPicker
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(638, 419);
			this.Controls.Add(this.gbMCPV);
			this.Controls.Add(this.bgSearch);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnChoice);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MCPVPicker";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Избор на основен код по КОП";
			this.Load += new System.EventHandler(this.frmCPV_Load);
			this.bgSearch.ResumeLayout(false);
			this.gbMCPV.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		private void Load0Level(XmlDocument dom)
		{
			TreeNode childNode;
			TreeNode tmpNode;
			// get category
			foreach(XmlElement el in dom.SelectNodes("mcpv/parent"))
			{
				// add new tree node
				childNode = new TreeNode(el.Attributes.Item(0).InnerText);
				// Placeholder child so the node shows an expand sign; treeView1_BeforeExpand swaps
				// it for the real children on first expand.
				tmpNode = new TreeNode("--!--");
				childNode.Nodes.Add(tmpNode);
				treeView1.Nodes.Add(childNode);
			}
		}

		/// <summary>
		/// Only nodes that still hold the placeholder load their children, so collapsing and
		/// expanding again does not add the children a second time.
		/// </summary>
		private void treeView1_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// get first child in this node
			if( e.Node.FirstNode!=null && e.Node.FirstNode.Text == "--!--")
			{
				// remove dummy node
				treeView1.Nodes.Remove(e.Node.FirstNode);
				TreeNode childNode;
				TreeNode tmpNode;
				string id = e.Node.Text;
				// Builds an XPath string literal for the node text; a text containing an
				// apostrophe is split into a concat() of pieces so the quote cannot end the
				// literal early.
				string idLiteral = id.IndexOf('\'') < 0 ? "'" + id + "'" : "concat('" + id.Replace("'", "',\"'\",'") + "')";
				// Returns only the direct parent children of the element whose id equals the node
				// text; the leading // finds that element at any depth.
				foreach(XmlElement el in dom.SelectNodes(string.Format("//parent[@id={0}]/parent", idLiteral)))
				{
					childNode = new TreeNode(el.Attributes.Item(0).InnerText);
					// Any child node of the element, not just a parent element, earns the
					// placeholder.
					if(el.FirstChild != null)
					{
						// Only elements with a first child get the placeholder, so leaf codes show
						// no expand sign.
						tmpNode = new TreeNode("--!--");
						childNode.Nodes.Add(tmpNode);
					}

					// add new tree node
					e.Node.Nodes.Add(childNode);
				}				
			}
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			this.searchItem();
		}
		/// <summary>
		/// Each run clears the previous results and the no-match message before scanning.
		/// </summary>
		private void searchItem()
		{
			string searchItem = this.txtSearch.Text;
			string code = "";
			bool success = false;
			lbSearch.Items.Clear();
			lblSearch.Text = "";
			XPathNodeIterator ni = xpathNav.Select("//parent");
			while (ni.MoveNext())
			{
				code = ni.Current.GetAttribute("id","");
				// Case-insensitive substring match against every parent id, so "45" lists every
				// code containing 45 anywhere, not just those starting with it. An empty search
				// text lists all codes.
				if (code.ToUpper().IndexOf(searchItem.ToUpper()) >= 0)
				{
					lbSearch.Items.Add(code);
					success = true;
				}
			}
			// The no-match message appears only when not a single id contained the search text.
			if (!success)
				lblSearch.Text = "Няма намерени номенклатури...";
		}

		/// <summary>
		/// Any level of node can be added, including one that still has children of its own.
		/// </summary>
		private void treeView1_DoubleClick(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
				addMCPV(treeView1.SelectedNode.Text);
		}

		private void listBox1_DoubleClick(object sender, System.EventArgs e)
		{
			if (lbSearch.SelectedItem!=null)
			{
					addMCPV(lbSearch.SelectedItem.ToString());
			}
		}
		/// <summary>
		/// Matching is an exact, case-sensitive string comparison. For example, with MaxItems 3 and
		/// three codes already chosen, a fourth distinct code shows the limit message naming 3.
		/// </summary>
		private void addMCPV(string mcpv)
		{
			bool found = false;
			// Duplicates are skipped silently, with no message, before the cap is checked.
			for (int i=0; i < lbSelect.Items.Count; i++)
			{
				if (lbSelect.Items[i].ToString().Equals(mcpv))
				{
					found = true;
				}
			}
			if (!found)
			{
				// Checks equality, not greater-than, so the cap holds only while items are added
				// through this method; populateItem adds without checking it.
				if (lbSelect.Items.Count == this.MaxItems)
				{
					// The singular message is used when MaxItems is 1; otherwise the message
					// includes the limit.
					string messageText = (this.MaxItems == 1) ? "Можете да изберете само един код!" : string.Format("Не можете да избирате повече от {0} кода!",this.MaxItems);
					MessageBoxEx.Show(messageText, "Грешка!",
						MessageBoxIcon.Hand, MessageBoxButtons.OK);
				}
				else
				{
					lbSelect.Items.Add(mcpv);
				}
			}
		}

		/// <summary>
		/// Keeps a selection near the removed item. For example, [A,B,C] with B selected becomes
		/// [A,C]; since 2 is not greater than ind+1 = 2, index 1 (C) is selected. With A selected,
		/// [B,C] selects index 0 (B).
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			int ind = lbSelect.SelectedIndex;
			lbSelect.Items.Remove(lbSelect.SelectedItem);
			if (lbSelect.Items.Count < 1)
			{
			}
			else if (lbSelect.Items.Count > ind+1)
			{
				lbSelect.SelectedIndex = ind;
			}
			else
			{
				lbSelect.SelectedIndex = lbSelect.Items.Count-1;
			}
			
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (lbSelect.SelectedIndex > 0)
			{
				// Copies the item above to just below the selected one, then removes the original
				// above; the selected item ends up one place higher. Example: [A,B,C] with C
				// selected becomes [A,C,B].
				lbSelect.Items.Insert(lbSelect.SelectedIndex + 1, lbSelect.Items[lbSelect.SelectedIndex - 1]);
				lbSelect.Items.RemoveAt(lbSelect.SelectedIndex - 1);
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if ((lbSelect.SelectedIndex >= 0) && (lbSelect.SelectedIndex < lbSelect.Items.Count - 1))
			{
				// Copies the item below to the selected index, pushing the selected item down,
				// then removes the original below. Example: [A,B,C] with A selected becomes
				// [B,A,C].
				lbSelect.Items.Insert(lbSelect.SelectedIndex, lbSelect.Items[lbSelect.SelectedIndex + 1]);
				lbSelect.Items.RemoveAt(lbSelect.SelectedIndex + 1);
			}
		}

		/// <summary>
		/// Only Enter triggers the search; other keys do nothing.
		/// </summary>
		private void txtSearch_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				searchItem();
		}

		private void frmCPV_Load(object sender, System.EventArgs e)
		{
			CommonData commonData = TELVEVEL.Common.CommonData.Instance;
			dom = commonData.mcpvDoc;
			Load0Level(this.dom);
			// The navigator must exist before populateItem and searchItem run, as both iterate
			// through it.
			xpathNav = this.dom.CreateNavigator();
			// An empty preset string skips the split entirely.
			if (mcpvValue.Length > 0)
			{
				// Preset codes come in as a comma-separated string; each entry is trimmed before
				// matching.
				string[] parent = mcpvValue.Split(new char[]{','});
				foreach(string mcpv in parent)
				{
					populateItem(mcpv.Trim());
				}
			}


		}
		/// <summary>
		/// Adds straight to lbSelect without the duplicate check that addMCPV makes, so overlapping
		/// preset entries can list the same code twice.
		/// </summary>
		private void populateItem(string mcpv)
		{
			string code = "";
			XPathNodeIterator ni = xpathNav.Select("//parent");
			while (ni.MoveNext())
			{
				code = ni.Current.GetAttribute("id","");
				// Substring match, case-sensitive, so one preset entry can add several codes, and
				// none is added if no id contains it.
				if (mcpv.Length > 0 && code.IndexOf(mcpv) >= 0)
				{
					lbSelect.Items.Add(code);
				}
			}
		}

		private void btnChoice_Click(object sender, System.EventArgs e)
		{
			// Closing through Choose sets isSelected; Cancel and the window close button leave it
			// false.
			isSelected = true;
			Close();
		}

		/// <summary>
		/// btnCancel is also the form's CancelButton with DialogResult.Cancel, so Escape ends up
		/// here as well and isSelected stays false.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();	
		}
	}
}
