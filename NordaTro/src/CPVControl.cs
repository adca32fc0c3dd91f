/*
 * Provides a form section for editing and printing rows that pair one main code, shown with its
 * description, with a comma-separated list of additional codes. The constructor loads lookup lists
 * of known main and additional codes from comData's two XML documents. SetData parses stored XML
 * into three parallel row lists (main code, description, additional codes), and GetData serialises
 * those lists back through generateXML. The pickers and the add and delete buttons change the row
 * lists and then call reArrangeForm, which rebuilds all row controls through clearCPV, createCPV
 * and populateCPV. The Leave handlers check typed codes and write accepted ones straight into the
 * lists. ControlLoad must run before any rebuild, as it sets the column positions and starting
 * height the rebuild uses.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class CPVControl : NordaTro.BaseControl
	{
		/// <summary>
		/// Raised through SetFormCanClose with false when a main or additional code box gets focus,
		/// and with true once a typed code, an additional list or a deletion is accepted.
		/// </summary>
		public delegate void FormCanCloseEvent(Object source, TELVEVEL.Common.CPVEventArgs e);
		public event FormCanCloseEvent OnFormCanClose;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblMCPV;
		private System.Windows.Forms.Label lblMCPVDesc;
		private System.Windows.Forms.Label lblSCPV;
		private System.Windows.Forms.Label lblOrder;
		private System.Windows.Forms.Label lblMain;
		private System.Windows.Forms.Label lblAdditional;
		private System.Windows.Forms.Button btnCPV;
		private System.Windows.Forms.Button btnAddCPV;
		/// <summary>
		/// Measuring surface passed to the constructor; ControlLoad and populateCPV size the labels
		/// and additional-code boxes with it.
		/// </summary>
		private System.Drawing.Graphics g;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Per-row controls kept as lists indexed by row: main-code TextBoxes, description labels,
		/// additional-code TextBoxes, picker buttons, delete buttons and their tooltips. Row i in
		/// each control list belongs to row i of the value lists below.
		/// </summary>
		private System.Collections.ArrayList mcpvLabels = new System.Collections.ArrayList();
		private System.Collections.ArrayList mcpvErrorProviders = new System.Collections.ArrayList();
		private System.Collections.ArrayList mcpvDescLabels = new System.Collections.ArrayList();
		private System.Collections.ArrayList mcpvDescTooltips = new System.Collections.ArrayList();
		private System.Collections.ArrayList scpvLabels = new System.Collections.ArrayList();
		private System.Collections.ArrayList scpvButtons = new System.Collections.ArrayList();
		private System.Collections.ArrayList cpvDelButtons = new System.Collections.ArrayList();
		private System.Collections.ArrayList scpvTooltips = new System.Collections.ArrayList();
		private System.Collections.ArrayList scpvButTooltips = new System.Collections.ArrayList();
		private System.Collections.ArrayList cpvDelButTooltips = new System.Collections.ArrayList();
		/// <summary>
		/// Row data in three parallel lists of equal length: main code, its description, and the
		/// additional codes joined as "A, B". GetData saves these, and the controls are rebuilt
		/// from them.
		/// </summary>
		private System.Collections.ArrayList mcpvValues = new System.Collections.ArrayList();
		private System.Collections.ArrayList mcpvDescValues = new System.Collections.ArrayList();
		private System.Collections.ArrayList scpvValues = new System.Collections.ArrayList();

		/// <summary>
		/// Column x positions and widths in pixels, set by ControlLoad and used by populateCPV when
		/// placing each row.
		/// </summary>
		private int leftLabelWidth;
		private int mcpvWidth;
		private int scpvWidth;
		private int labelStartX;
		private int mcpvStartX;
		private int scpvStartX;
		private int butStartX;

		/// <summary>
		/// Height just below the column headers, saved by ControlLoad; clearCPV resets
		/// ControlHeight to it so the rows are laid out again from the top.
		/// </summary>
		private int startControlHeight = 0;
		private int mcpvDescWidth = 270;

		/// <summary>
		/// Lookup lists filled once in the constructor: known main codes with their descriptions at
		/// the same index, and known additional codes with the full "code:description" text at the
		/// same index.
		/// </summary>
		private System.Collections.ArrayList mcpvs = new System.Collections.ArrayList();
		private System.Collections.ArrayList mcpvsDesc = new System.Collections.ArrayList();
		private System.Collections.ArrayList scpvs = new System.Collections.ArrayList();
		private System.Collections.ArrayList scpvsDesc = new System.Collections.ArrayList();

		private System.Windows.Forms.ToolTip ttEdit;
		private System.Windows.Forms.ToolTip ttAdd;
		/// <summary>
		/// Set while the duplicate-code prompt in mcpv_Leave is open, so a Leave raised in the
		/// meantime skips the code checks.
		/// </summary>
		private bool focusLost = false;

		/// <summary>
		/// Resource key for the no-codes message, chosen in the constructor from CurrentVersion.
		/// </summary>
		private string errCtrlCPVNoCodesKey = "errCtrlCPVNoCodes";

		public CPVControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();
			btnCPV.Text = "Избери код";
			btnCPV.TextAlign = ContentAlignment.MiddleRight;
			btnCPV.Image = TELVEVEL.Common.Resources.ResMan.GetImage("scroll.png");
			btnCPV.ImageAlign = ContentAlignment.MiddleLeft;
			ttEdit = new ToolTip();
			// Version 1 keeps the key errCtrlCPVNoCodes; any other value uses errCtrlCPVNoCodesV3
			// and the alternate tooltip text.
			if (TELVEVEL.Common.CommonData.Instance.CurrentVersion == 1)
			{
				ttEdit.SetToolTip(btnCPV, "Редактиране на основни кодове по КОП");
				errCtrlCPVNoCodesKey = "errCtrlCPVNoCodes";
			}
			else
			{
				ttEdit.SetToolTip(btnCPV, "Редактиране на основни кодове по ОТР");
				errCtrlCPVNoCodesKey = "errCtrlCPVNoCodesV3";
			}

			btnAddCPV.Text = "Ред";
			btnAddCPV.TextAlign = ContentAlignment.MiddleRight;
			btnAddCPV.Image = TELVEVEL.Common.Resources.ResMan.GetImage("add.png");
			btnAddCPV.ImageAlign = ContentAlignment.MiddleLeft;
			ttAdd = new ToolTip();
			ttAdd.SetToolTip(btnAddCPV, "Добавяне на ред");
			this.g = g;

			XmlDocument docMCPV = comData.mcpvDoc;
			XPathNavigator nav = docMCPV.CreateNavigator();
			XPathNodeIterator sectNI = nav.Select("//parent");
			string tmp;
			// Each parent id is split at its first colon, so "1234:Name" gives code "1234" and the
			// trimmed description "Name"; every id must contain a colon.
			while (sectNI.MoveNext())
			{
				tmp = sectNI.Current.GetAttribute("id", "");
				mcpvs.Add(tmp.Substring(0, tmp.IndexOf(":")));
				mcpvsDesc.Add(tmp.Substring(tmp.IndexOf(":") + 1).Trim());
			}

			XmlDocument docSCPV = comData.scpvDoc;
			// Only the first attribute of each scpv element is read; the part before the first
			// colon goes to scpvs, while scpvsDesc keeps the whole string for the row tooltips.
			foreach (XmlElement currElem in docSCPV.SelectNodes("scpvs/scpv"))
			{
				tmp = currElem.Attributes.Item(0).InnerText;
				scpvs.Add(tmp.Substring(0, tmp.IndexOf(":")));
				scpvsDesc.Add(tmp);
			}

			SetProperties(htProperties);

			// Section-level error provider under the key "mcpv", anchored on the title label.
			// ValidateData reports the no-rows error through it, while the rows get the keys
			// "mcpv0", "mcpv1" and so on.
			NordaTro.CustomControls.ErrorProviderControl erp_mcpv = new ErrorProviderControl(this, null, lblTitle);
			errProviders.Add("mcpv", erp_mcpv);
		}

		/// <summary>
		/// Title and OrderText are applied when present. With ES_Specific set to "1", the
		/// description column header is hidden and alternative header texts are used; otherwise the
		/// short headers apply.
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

            if (htProperties.ContainsKey("OrderText"))
            {
                lblOrder.Text = htProperties["OrderText"].ToString();
            }

            if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
            {
                lblMCPV.Text = "Основен речник";
                lblMCPVDesc.Visible = false;
                lblSCPV.Text = "Допълнителен речник\n(в приложимите случаи)";

                lblMain.Text = "Основен обект";
                lblAdditional.Text = "Допълнителен/ни обект/и";
            }
            else
            {
                lblMCPV.Text = "Осн. код";
                lblMCPVDesc.Text = "Осн. код - описание";
                lblSCPV.Text = "Доп. код (когато е приложимо)";

                lblMain.Text = "Осн. предмет";
                lblAdditional.Text = "Доп. предмети";
            }
        }

		/// <summary>
		/// Rebuilds the row lists from the fragment in htData["_cpv"], where an absent key gives no
		/// rows, and then rebuilds the controls.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			string data = "";
			if (htData.ContainsKey("_cpv"))
			{
				data = htData["_cpv"].ToString();
			}
			// The fragment holds sibling mcpv elements, so it is wrapped in a single root element
			// to make a loadable document.
			data = string.Format("<?xml version = '1.0' encoding = 'windows-1251'?><root>{0}</root>", data);
			XmlDocument xmlData = new XmlDocument();
			xmlData.LoadXml(data);

			mcpvValues.Clear();
			mcpvDescValues.Clear();
			scpvValues.Clear();
			string tmpMain;
			int ind;
			string tmpAdditional;
			// For example, <mcpv value="A"><scpv value="B"/><scpv value="C"/></mcpv> yields main
			// code "A", its description from the lookup, and the additional list "B, C". Only the
			// first attribute of each element is read, and mcpv elements with an empty value are
			// skipped.
			foreach (XmlElement currElem in xmlData.SelectNodes("root/mcpv"))
			{
				tmpMain = currElem.Attributes.Item(0).InnerText;

				if (tmpMain.Length == 0)
					continue;

                mcpvValues.Add(tmpMain);
                
                ind = mcpvs.IndexOf(tmpMain);
				// A main code missing from the lookup empties all three lists and stops reading,
				// so the form then shows no rows rather than a partial set.
				if (ind == -1)
				{
                    mcpvValues.Clear();
                    mcpvDescValues.Clear();
                    scpvValues.Clear();
					MessageBox.Show("Формата съдържа невалидна стойност в терминологичния речник (CPV)!", "Внимание!", MessageBoxButtons.OK);
					break;
				}
				mcpvDescValues.Add(mcpvsDesc[ind]);

				if (currElem.HasChildNodes)
				{
					tmpAdditional = "";
					bool invalidAdditional = false;
					for (int i = 0; i < currElem.ChildNodes.Count; i++)
					{
						// An unknown additional code also empties everything; the flag carries the
						// stop out of the inner loop to the outer one.
						if (!scpvs.Contains(currElem.ChildNodes[i].Attributes.Item(0).InnerText))
						{
							mcpvValues.Clear();
							mcpvDescValues.Clear();
							scpvValues.Clear();
							MessageBox.Show("Формата съдържа невалидна стойност в терминологичния речник (CPV)!", "Внимание!", MessageBoxButtons.OK);
							invalidAdditional = true;
							break;
						}
						tmpAdditional += (i > 0) ? ", " : "";
						tmpAdditional += currElem.ChildNodes[i].Attributes.Item(0).InnerText;
					}
					if (invalidAdditional)
						break;
					scpvValues.Add(tmpAdditional);
				}
				else
				{
					// Rows with no children still get an empty entry so that the three lists stay
					// the same length.
					scpvValues.Add("");
				}
			}

			reArrangeForm(new EventArgs());

		}

		/// <summary>
		/// Returns the rows as XML under "_cpv", in the same shape that SetData reads.
		/// </summary>
		public override Hashtable GetData()
		{
			return new Hashtable() { { "_cpv", generateXML() } };
		}

        /// <summary>
        /// Returns the first row's main code, or an empty string when there are no rows.
        /// </summary>
        public string GetMainCPVCode()
        {
            if (mcpvValues.Count == 0)
                return "";
            else
                return mcpvValues[0].ToString();
        }
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			// Handlers are unhooked whether or not disposing is true. The row handlers are found
			// through the control lists, so those lists must still hold the rows' controls at this
			// point.
			btnCPV.Click -= new System.EventHandler(this.btnCPV_Click);
			btnAddCPV.Click -= new System.EventHandler(this.btnAddCPV_Click);

			TextBox currBox;
			Button currButton;
			for (int i = 0, cnt = mcpvLabels.Count; i < cnt; i++)
			{
				currBox = (TextBox)mcpvLabels[i];
				currBox.Leave -= new System.EventHandler(this.mcpv_Leave);
				currBox.GotFocus -= new System.EventHandler(this.mcpv_GotFocus);
			}

			for (int i = 0, cnt = scpvLabels.Count; i < cnt; i++)
			{
				currBox = (TextBox)scpvLabels[i];
				currBox.Leave -= new System.EventHandler(this.scpv_Leave);
				currBox.GotFocus -= new System.EventHandler(this.scpv_GotFocus);
				currBox.Enter -= new System.EventHandler(this.scpv_Enter);
			}

			for (int i = 0, cnt = scpvButtons.Count; i < cnt; i++)
			{
				currButton = (Button)scpvButtons[i];
				currButton.Click -= new System.EventHandler(this.btnSCPV_Click);
			}

			for (int i = 0, cnt = cpvDelButtons.Count; i < cnt; i++)
			{
				currButton = (Button)cpvDelButtons[i];
				currButton.Click -= new System.EventHandler(this.btnDelCPV_Click);
			}

			if (ttAdd != null)
			{
				ttAdd.RemoveAll();
				ttAdd.Dispose();
				ttAdd = null;
			}

			if (ttEdit != null)
			{
				ttEdit.RemoveAll();
				ttEdit.Dispose();
				ttEdit = null;
			}

			// Each row tooltip is disposed and its list emptied, so a second pass over these lists
			// finds nothing to release.
			Object obj;
			ToolTip tt;
			for (int i = 0, cnt = mcpvDescTooltips.Count; i < cnt; i++)
			{
				obj = mcpvDescTooltips[i];
				tt = (ToolTip)obj;
				tt.RemoveAll();
				tt.Dispose();
				tt = null;
			}

			for (int i = 0, cnt = scpvTooltips.Count; i < cnt; i++)
			{
				obj = scpvTooltips[i];
				tt = (ToolTip)obj;
				tt.RemoveAll();
				tt.Dispose();
				tt = null;
			}

			for (int i = 0, cnt = scpvButTooltips.Count; i < cnt; i++)
			{
				obj = scpvButTooltips[i];
				tt = (ToolTip)obj;
				tt.RemoveAll();
				tt.Dispose();
				tt = null;
			}

			for (int i = 0, cnt = cpvDelButTooltips.Count; i < cnt; i++)
			{
				obj = cpvDelButTooltips[i];
				tt = (ToolTip)obj;
				tt.RemoveAll();
				tt.Dispose();
				tt = null;
			}

			mcpvDescTooltips.Clear();
			scpvTooltips.Clear();
			scpvButTooltips.Clear();
			cpvDelButTooltips.Clear();

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblMCPV = new System.Windows.Forms.Label();
			this.lblMCPVDesc = new System.Windows.Forms.Label();
			this.lblSCPV = new System.Windows.Forms.Label();
			this.lblOrder = new System.Windows.Forms.Label();
			this.lblMain = new System.Windows.Forms.Label();
			this.lblAdditional = new System.Windows.Forms.Label();
			this.btnCPV = new System.Windows.Forms.Button();
			this.btnAddCPV = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pnlControlPanel
			// 
			this.pnlControlPanel.Name = "pnlControlPanel";
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 16);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.TabIndex = 0;
			// 
			// lblMCPV
			// 
			this.lblMCPV.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMCPV.Location = new System.Drawing.Point(192, 16);
			this.lblMCPV.Name = "lblMCPV";
			this.lblMCPV.TabIndex = 8;
			this.lblMCPV.Text = "Осн. речник";
			// 
			// lblMCPVDesc
			// 
			this.lblMCPVDesc.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMCPVDesc.Location = new System.Drawing.Point(192, 16);
			this.lblMCPVDesc.Name = "lblMCPVDesc";
			this.lblMCPVDesc.TabIndex = 7;
			this.lblMCPVDesc.Text = "Осн. речник - описание";
			// 
			// lblSCPV
			// 
			this.lblSCPV.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSCPV.Location = new System.Drawing.Point(392, 16);
			this.lblSCPV.Name = "lblSCPV";
			this.lblSCPV.Size = new System.Drawing.Size(260, 23);
			this.lblSCPV.TabIndex = 6;
			this.lblSCPV.Text = "Доп. речник (в приложимите случаи)";
			// 
			// lblOrder
			// 
			this.lblOrder.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOrder.Location = new System.Drawing.Point(192, 16);
			this.lblOrder.Name = "lblOrder";
			this.lblOrder.Size = new System.Drawing.Size(70, 20);
			this.lblOrder.TabIndex = 4;
			this.lblOrder.Text = "Поръчка";
			// 
			// lblMain
			// 
			this.lblMain.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMain.Location = new System.Drawing.Point(16, 48);
			this.lblMain.Name = "lblMain";
			this.lblMain.Size = new System.Drawing.Size(220, 20);
			this.lblMain.TabIndex = 5;
			this.lblMain.Text = "Осн. предмет";
			// 
			// lblAdditional
			// 
			this.lblAdditional.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAdditional.Location = new System.Drawing.Point(16, 80);
			this.lblAdditional.Name = "lblAdditional";
			this.lblAdditional.Size = new System.Drawing.Size(240, 32);
			this.lblAdditional.TabIndex = 3;
			this.lblAdditional.Text = "Доп. предмети";
			// 
			// btnCPV
			// 
			this.btnCPV.BackColor = System.Drawing.SystemColors.Control;
			this.btnCPV.Location = new System.Drawing.Point(8, 112);
			this.btnCPV.Name = "btnCPV";
			this.btnCPV.Size = new System.Drawing.Size(104, 23);
			this.btnCPV.TabIndex = 0;
			this.btnCPV.Click += new System.EventHandler(this.btnCPV_Click);
			// 
			// btnAddCPV
			// 
			this.btnAddCPV.BackColor = System.Drawing.SystemColors.Control;
			this.btnAddCPV.Location = new System.Drawing.Point(8, 112);
			this.btnAddCPV.Name = "btnAddCPV";
			this.btnAddCPV.Size = new System.Drawing.Size(62, 23);
			this.btnAddCPV.TabIndex = 0;
			this.btnAddCPV.Click += new System.EventHandler(this.btnAddCPV_Click);
			// 
			// CPVControl
			// 
			this.Controls.Add(this.btnAddCPV);
			this.Controls.Add(this.btnCPV);
			this.Controls.Add(this.lblAdditional);
			this.Controls.Add(this.lblOrder);
			this.Controls.Add(this.lblMain);
			this.Controls.Add(this.lblSCPV);
			this.Controls.Add(this.lblMCPVDesc);
			this.Controls.Add(this.lblMCPV);
			this.Controls.Add(this.lblTitle);
			this.Name = "CPVControl";
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblMCPV, 0);
			this.Controls.SetChildIndex(this.lblMCPVDesc, 0);
			this.Controls.SetChildIndex(this.lblSCPV, 0);
			this.Controls.SetChildIndex(this.lblMain, 0);
			this.Controls.SetChildIndex(this.lblOrder, 0);
			this.Controls.SetChildIndex(this.lblAdditional, 0);
			this.Controls.SetChildIndex(this.btnCPV, 0);
			this.Controls.SetChildIndex(this.btnAddCPV, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#region Methods

		/// <summary>
		/// Reports a section error when there are no rows and a row error for each main code box that
		/// is empty or holds a code the row has not taken.
		/// The row error providers are keyed "mcpv" plus the row index, which matches createCPV.
		/// </summary>
		public override bool ValidateData()
		{
			bool isValid = true;
			if (mcpvValues.Count == 0)
			{
				((ErrorProviderControl)errProviders["mcpv"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString(errCtrlCPVNoCodesKey));
				isValid = false;
			}
			int i = 0;
			TextBox currBox;
			foreach (Object c in mcpvLabels)
			{
				currBox = (TextBox)c;
				// Box i is compared with mcpvValues[i]; both come from the same rows in createCPV.
				// A box whose text differs from the stored value holds a code that mcpv_Leave did
				// not accept, such as an unknown code the user chose to keep.
				if (currBox.Text.Length == 0 || !currBox.Text.Equals(mcpvValues[i]))
				{
					((ErrorProviderControl)errProviders["mcpv" + i.ToString()]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlCPVNoCode"));
					isValid = false;
				}
				i++;
			}

			// SetErrors is called on every provider, both section and row, after all errors have
			// been added.
			foreach (ErrorProviderControl erp in errProviders.Values)
			{
				erp.SetErrors();
			}

			return isValid;
		}

		/// <summary>
		/// Prints the title, a rule, a header row and then one line per row. Row 0 carries lblMain
		/// in the left column, and row 1 starts lblAdditional under a second rule. PrintHeight
		/// accumulates the height used, and IsClipped stops output once the space runs out.
		/// </summary>
		public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
		{
			// The usable width is split 35/15/50 into the label, main-code and additional-code
			// columns. For example, Width 600 and Offset 10 give col1Width 580 and columns 203, 87
			// and 290 wide, with the code column at x 223 and the additional column at x 310.
			int col1Width = Width - 2 * Offset;
			int col2Width = (int)(0.35 * col1Width);
			int col3Width = (int)(0.15 * col1Width);
			int col4Width = (int)(0.5 * col1Width);

			int col1X = Offset;
			int col3X = 2 * Offset + col2Width;
			int col4X = 2 * Offset + col2Width + col3Width;

			int rectHeight = Height;
			IsClipped = false;
			PrintHeight = 0;

			int tmpWidth = col1Width;

			int returnHeight;
			returnHeight = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(P.X + Offset, P.Y + Offset, tmpWidth, rectHeight), LabelFontBold, ref IsClipped);
			PrintHeight += returnHeight;
			rectHeight -= returnHeight;

			if (!IsClipped)
			{
				g.DrawLine(new Pen(BorderColor), P.X + Offset, P.Y + Offset + PrintHeight, P.X + Offset + col1Width, P.Y + Offset + PrintHeight);
				
				PrintHeight += Offset;
				rectHeight -= Offset;
				SizeF labSize;
				Rectangle textRect;

				labSize = g.MeasureString(lblMCPV.Text, LabelFontBold, col3Width, TextFormat);
				textRect = new Rectangle(P.X + col3X, P.Y + Offset + PrintHeight, col3Width, (int)labSize.Height);
				g.DrawString(lblMCPV.Text, LabelFontBold, new SolidBrush(TextColor), textRect, TextFormat);

				labSize = g.MeasureString(lblSCPV.Text, LabelFontBold, col4Width, TextFormat);
				textRect = new Rectangle(P.X + col4X, P.Y + Offset + PrintHeight, col4Width, (int)labSize.Height);
				g.DrawString(lblSCPV.Text, LabelFontBold, new SolidBrush(TextColor), textRect, TextFormat);

				// The header row's height is that of the additional-codes header, measured at the
				// wider column.
				PrintHeight += textRect.Height + Offset;
				rectHeight -= textRect.Height + Offset;

				int idx = 0;
				string mcpv;
				string scpv;
				int tmpHeight, col3Height, col4Height;

				foreach (Object c in mcpvValues)
				{
					if (idx == 0)
					{
						labSize = g.MeasureString(lblMain.Text, LabelFontBold, col2Width, TextFormat);
						textRect = new Rectangle(P.X + col1X, P.Y + Offset + PrintHeight, col2Width, (int)labSize.Height);
						g.DrawString(lblMain.Text, LabelFontBold, new SolidBrush(TextColor), textRect, TextFormat);
					}

					col3Height = 0;
					if (idx == 1)
					{
						g.DrawLine(new Pen(BorderColor), P.X + Offset, P.Y + Offset + PrintHeight, P.X + Offset + col1Width, P.Y + Offset + PrintHeight);
						PrintHeight += Offset;

						labSize = g.MeasureString(lblAdditional.Text, LabelFontBold, col2Width, TextFormat);
						textRect = new Rectangle(P.X + col1X, P.Y + Offset + PrintHeight, col2Width, (int)labSize.Height);
						g.DrawString(lblAdditional.Text, LabelFontBold, new SolidBrush(TextColor), textRect, TextFormat);

						col3Height = textRect.Height;
					}
					mcpv = c.ToString();
					labSize = g.MeasureString(mcpv, LabelFont, col3Width, TextFormat);
					textRect = new Rectangle(P.X + col3X, P.Y + Offset + PrintHeight, col3Width, (int)labSize.Height);
					g.DrawString(mcpv, LabelFont, new SolidBrush(TextColor), textRect, TextFormat);

					scpv = scpvValues[idx].ToString();
					if (scpv.Length == 0)
						scpv = " ";

					tmpHeight = TELVEVEL.Common.Printing.PrintString(g, scpv, new Rectangle(P.X + col4X, P.Y + Offset + PrintHeight, col4Width, rectHeight), TextFont, ref IsClipped);
					// Row height is the tallest of the code text, the printed additional codes
					// and, on row 1, the left label, so the next row starts below all three.
					if (idx == 1)
					{
						tmpHeight = Math.Max(col3Height, tmpHeight);
					}
					tmpHeight = Math.Max(textRect.Height, tmpHeight);
					PrintHeight += tmpHeight;
					rectHeight -= tmpHeight;

					if (IsClipped)
						break;

					idx++;
				}
			}

			// One more Offset of padding is added when anything was printed, and the frame is then
			// drawn from TopOffset down to the end.
			PrintHeight += (PrintHeight > 0) ? Offset : 0;
			TELVEVEL.Common.Printing.PrintRectangle(g, P.X, P.Y + TopOffset, Width, PrintHeight - TopOffset);
		}

		/// <summary>
		/// Lays out the title and header row at fixed x positions and records the height below the
		/// headers as startControlHeight, then builds and places the rows. It must run before any
		/// rebuild, because reArrangeForm relies on these positions and that height.
		/// </summary>
		public override void ControlLoad()
		{
			leftLabelWidth = 110;
			mcpvWidth = 60;
			scpvWidth = 200;
			labelStartX = 20;
			mcpvStartX = 131;
			scpvStartX = 464;
			butStartX = 649;

			ControlHeight = 20;

			int maxWidth = 700;
			
			SizeF labSize;
			Font fontBold = new Font(this.Font, FontStyle.Bold);

			labSize = g.MeasureString(lblTitle.Text, fontBold, maxWidth);
			lblTitle.Font = fontBold;
			lblTitle.Size = new Size((int)labSize.Width + 10, (int)labSize.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight = ControlHeight + lblTitle.Height + 10;

			lblOrder.Location = new Point(labelStartX, ControlHeight);
			lblOrder.Width = leftLabelWidth;
			lblMCPV.Location = new Point(mcpvStartX, ControlHeight);
			lblMCPVDesc.Location = new Point(mcpvStartX + mcpvWidth + 10, ControlHeight);
			lblMCPVDesc.Width = mcpvDescWidth;

			labSize = g.MeasureString(lblSCPV.Text, fontBold, scpvWidth);
			lblSCPV.Font = fontBold;
			lblSCPV.Size = new Size((int)labSize.Width + 10, (int)labSize.Height);
			lblSCPV.Location = new Point(scpvStartX, ControlHeight);

			lblMain.Width = leftLabelWidth;
			// lblMain and lblAdditional start at fixed offsets below the headers; populateCPV
			// later moves lblAdditional level with the second row.
			lblMain.Location = new Point(labelStartX, ControlHeight + 20);
			lblAdditional.Width = leftLabelWidth;
			lblAdditional.Location = new Point(labelStartX, ControlHeight + 40);

			ControlHeight = ControlHeight + lblSCPV.Height + 10;
			startControlHeight = ControlHeight;

			createCPV();
			populateCPV();
		}

		/// <summary>
		/// Creates one set of controls per row from the value lists without placing them. Each
		/// control's Tag holds its row index as a string, which the handlers parse back to find
		/// their row.
		/// </summary>
		private void createCPV()
		{
			for (int i = 0; i < mcpvValues.Count; i++)
			{
				// MCPV
				TextBox tbMCPV = new TextBox();
				tbMCPV.Text = mcpvValues[i].ToString();
				tbMCPV.Size = new Size(mcpvWidth, 20);
				tbMCPV.MaxLength = 8;
				tbMCPV.Tag = i.ToString();
				tbMCPV.Leave += new System.EventHandler(this.mcpv_Leave);
				tbMCPV.GotFocus += new EventHandler(mcpv_GotFocus);
				mcpvLabels.Add(tbMCPV);

				// Row error providers are keyed "mcpv" plus the index; clearCPV removes them by
				// the same keys before a rebuild.
				ErrorProviderControl erp_mcpv = new ErrorProviderControl(this, tbMCPV);
				errProviders.Add("mcpv" + i.ToString(), erp_mcpv);

				Label lblMCPV = new Label();
				lblMCPV.Text = mcpvDescValues[i].ToString();
				lblMCPV.Size = new Size(mcpvDescWidth, 16);
				mcpvDescLabels.Add(lblMCPV);
				// A tooltip is made only for a non-empty description, so mcpvDescTooltips can be
				// shorter than the row list and is not indexed by row.
				if (lblMCPV.Text.Length > 0)
				{
					ToolTip currTT = new ToolTip();
					currTT.SetToolTip(lblMCPV, lblMCPV.Text);
					mcpvDescTooltips.Add(currTT);
				}

				TextBox tbSCPV = new TextBox();
				tbSCPV.Text = scpvValues[i].ToString();
				tbSCPV.Tag = i.ToString();
				tbSCPV.Multiline = true;
				tbSCPV.Leave += new System.EventHandler(this.scpv_Leave);
				tbSCPV.GotFocus += new EventHandler(scpv_GotFocus);
				tbSCPV.Enter += new System.EventHandler(scpv_Enter);
				scpvLabels.Add(tbSCPV);
				if (tbSCPV.Text.Length > 0)
				{
					// The tooltip lists the full "code:description" text of each additional code,
					// one per line. Each code in the row's value is expected to be in scpvs, since
					// the lookup index is used directly.
					string txt = "";
					string[] scpvVal = scpvValues[i].ToString().Split(',');
					int ii = 0;
					string tmp1, tmp2;
					foreach (string s in scpvVal)
					{
						tmp2 = s.Trim();
						tmp1 = scpvsDesc[scpvs.IndexOf(tmp2)].ToString();
						txt += tmp1;
						if (ii < scpvVal.Length - 1) 
							txt += "\n";
						ii++;
					}
					ToolTip currTTSCPV = new ToolTip();
					currTTSCPV.SetToolTip(tbSCPV, txt);
                    scpvTooltips.Add(currTTSCPV);
				}

				Button btnSCPV = new Button();
				btnSCPV.Width = 20;
				btnSCPV.Height = 20;
				btnSCPV.BackColor = SystemColors.Control;
				btnSCPV.Image = TELVEVEL.Common.Resources.ResMan.GetImage("scroll_edit.png");
				btnSCPV.ImageAlign = ContentAlignment.MiddleCenter;
				btnSCPV.Click += new System.EventHandler(this.btnSCPV_Click);
				ToolTip currTTBtn = new ToolTip();
				if (TELVEVEL.Common.CommonData.Instance.CurrentVersion == 1)
				{
					currTTBtn.SetToolTip(btnSCPV, "Редактиране на допълнителни кодове по КОП");
				}
				else
				{
					currTTBtn.SetToolTip(btnSCPV, "Редактиране на допълнителни кодове по ОТР");
				}
				scpvButTooltips.Add(currTTBtn);
				scpvButtons.Add(btnSCPV);

				Button btnCPVDel = new Button();
				btnCPVDel.Width = 20;
				btnCPVDel.Height = 20;
				btnCPVDel.BackColor = SystemColors.Control;
				btnCPVDel.Image = TELVEVEL.Common.Resources.ResMan.GetImage("garbage16x16.png");
				btnCPVDel.ImageAlign = ContentAlignment.MiddleCenter;
				btnCPVDel.Click += new System.EventHandler(this.btnDelCPV_Click);
				ToolTip currTTBtnCPVDel = new ToolTip();
				currTTBtnCPVDel.SetToolTip(btnCPVDel, "Изтриване на ред");
				cpvDelButTooltips.Add(currTTBtnCPVDel);
				cpvDelButtons.Add(btnCPVDel);
			}
		}

		/// <summary>
		/// Adds the row controls to the form starting at the current ControlHeight, then places the
		/// two section buttons below them and sets the final ControlHeight.
		/// </summary>
		private void populateCPV()
		{
			int i = 0;
			this.SuspendLayout();
			foreach (Object obj in mcpvLabels)
			{
				TextBox tbMCPV = (TextBox)obj;
				this.Controls.Add(tbMCPV);
				this.Controls.SetChildIndex(tbMCPV, 0);
				tbMCPV.Location = new Point(mcpvStartX, ControlHeight);

				Label lblMCPV = (Label)mcpvDescLabels[i];
				this.Controls.Add(lblMCPV);
				this.Controls.SetChildIndex(lblMCPV, 0);
				lblMCPV.Location = new Point(mcpvStartX + tbMCPV.Width + 10, ControlHeight);

				TextBox tbSCPV = (TextBox)scpvLabels[i];
				Font labelFontReg = new Font(this.Font, FontStyle.Regular);
				// An empty box is measured as "A" so that it still gets one line of height; the
				// box is 7 pixels taller than the measured text.
				string str = (tbSCPV.Text.Equals("")) ? "A" : tbSCPV.Text;
				SizeF labSize = g.MeasureString(str, labelFontReg, scpvWidth);
				tbSCPV.Font = labelFontReg;
				tbSCPV.Size = new Size(scpvWidth, (int)labSize.Height + 7);
				
				this.Controls.Add(tbSCPV);
				this.Controls.SetChildIndex(tbSCPV, 0);
				tbSCPV.Location = new Point(scpvStartX, ControlHeight);
				
				Button btnSCPV = (Button)scpvButtons[i];
				this.Controls.Add(btnSCPV);
				this.Controls.SetChildIndex(btnSCPV, 0);
				btnSCPV.Tag = i.ToString();
				btnSCPV.Location = new Point(butStartX + 5, ControlHeight - 1);
				
				Button btnCPVDel = (Button)cpvDelButtons[i];
				this.Controls.Add(btnCPVDel);
				this.Controls.SetChildIndex(btnCPVDel, 0);
				btnCPVDel.Tag = i.ToString();
				btnCPVDel.Location = new Point(butStartX + btnSCPV.Width + 20, ControlHeight - 1);

				// Each row advances by its additional-code box height plus 10, so a multi-line
				// list pushes the later rows down.
				ControlHeight = ControlHeight + ((TextBox)scpvLabels[i]).Height + 10;
				if (i == 0)
				{
					lblAdditional.Location = new Point(labelStartX, ControlHeight);
				}

				i++;
			}

			// The section is never shorter than 140 pixels above the buttons, and 40 more are
			// added for the button row. For example, one row 20 high after headers ending at 70
			// gives 100, which is raised to 140; the buttons go at 140 and ControlHeight becomes
			// 180.
			if (ControlHeight < 140)
			{
				ControlHeight = 140;
			}
			btnCPV.Location = new Point(labelStartX, ControlHeight);
			btnAddCPV.Location = new Point(labelStartX + btnCPV.Width + 10, ControlHeight);

			ControlHeight += 40;

			BaseDraw();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Removes the row controls and row error providers from the form, empties the control
		/// lists and resets ControlHeight to the height below the headers. The value lists are left
		/// untouched so createCPV can rebuild from them.
		/// </summary>
		private void clearCPV()
		{
			int i = 0;
			Object obj;
			TextBox tbMCPV;
			Label lblMCPV;
			Button btn;
			foreach (Object c in mcpvLabels)
			{
				obj = c;
				tbMCPV = (TextBox)obj;
				this.Controls.Remove(tbMCPV);
				// Keys are rebuilt from the box position, matching how createCPV named them.
				errProviders.Remove("mcpv" + i.ToString());
				i++;
			}

			foreach (Object c in mcpvDescLabels)
			{
				obj = c;
                lblMCPV = (Label)obj;
				this.Controls.Remove(lblMCPV);
			}

			foreach (Object c in scpvLabels)
			{
				obj = c;
				tbMCPV = (TextBox)obj;
				this.Controls.Remove(tbMCPV);
			}

			foreach (Object c in scpvButtons)
			{
				obj = c;
				btn = (Button)obj;
				this.Controls.Remove(btn);
			}

			foreach (Object c in cpvDelButtons)
			{
				obj = c;
				btn = (Button)obj;
				this.Controls.Remove(btn);
			}

			mcpvLabels.Clear();
			mcpvDescLabels.Clear();
			scpvLabels.Clear();

			ControlHeight = startControlHeight;
		}

		/// <summary>
		/// Opens the main-code picker preloaded with the codes currently typed, joined as "A, B".
		/// On confirm, the rows are replaced by the picker's selection in its order.
		/// </summary>
		private void btnCPV_Click(object sender, System.EventArgs e)
		{
			string currCPV = "";
			int i = 0;
			foreach (Object c in mcpvLabels)
			{
				if (((TextBox)c).Text.Length > 0)
				{
					if (i > 0) currCPV += ", ";
					currCPV += ((TextBox)c).Text;
					i++;
				}
			}
			MCPVPicker mcpvPicker = new MCPVPicker(currCPV);
			mcpvPicker.MaxItems = 100;
			mcpvPicker.ShowDialog();
			if (mcpvPicker.isSelected)
			{
				string tmp = "";
				// These locals shadow the lookup fields of the same names, so the lookups stay
				// unchanged.
				ArrayList mcpvs = new ArrayList();
				ArrayList mcpvsDesc = new ArrayList();
				ArrayList scpvArray = new ArrayList();
				i = 0;
				for (; i < mcpvPicker.lbSelect.Items.Count; i++)
				{
					tmp = mcpvPicker.lbSelect.Items[i].ToString();
					mcpvs.Add(tmp.Substring(0, tmp.IndexOf(":")));
					// Descriptions here are the text after the first colon, not trimmed.
					mcpvsDesc.Add(tmp.Substring(tmp.IndexOf(":") + 1));
				}

				int j;
				bool exists;
				// Additional codes follow their main code: a code kept from before brings its old
				// list, and a new one starts empty. For example, old rows A with "X" and B with
				// "", with the picker returning C then A, give the additional lists "" and "X".
				foreach (Object mcpv in mcpvs)
				{
					j = 0;
					exists = false;
					foreach (Object mcpvOld in mcpvValues)
					{
						if (mcpv.ToString().Equals(mcpvOld.ToString()))
						{
							scpvArray.Add(scpvValues[j].ToString());
							exists = true;
						}
						j++;
					}
					if (!exists)
					{
						scpvArray.Add("");
					}
				}

				// The old lists are cleared, and the fields are then pointed at the new lists.
				mcpvValues.Clear();
				mcpvDescValues.Clear();
				scpvValues.Clear();

				mcpvValues = mcpvs;
				mcpvDescValues = mcpvsDesc;
				scpvValues = scpvArray;

				reArrangeForm(e);
			}
		}

		/// <summary>
		/// Edits one row's additional codes with a picker, but only once the row has a main code.
		/// The picker gets the current text and a "code: description" heading, and its selection,
		/// reduced to the codes before the first colon, is stored joined as "A, B".
		/// </summary>
		private void btnSCPV_Click(object sender, System.EventArgs e)
		{
			Button btn = (Button)sender;
			int index = int.Parse(btn.Tag.ToString());
			if (checkEmptyMCPV(index))
			{
				string mcpv = ((TextBox)mcpvLabels[index]).Text + ": " + ((Label)mcpvDescLabels[index]).Text;
				SCPVPicker scpvPicker = new SCPVPicker(((TextBox)scpvLabels[index]).Text, mcpv);
				scpvPicker.ShowDialog();
				if (scpvPicker.isSelected)
				{
					string tmp = "";
					for (int i = 0; i < scpvPicker.lbSelect.Items.Count; i++)
					{
						if (i > 0)
						{
							tmp += ", ";
						}
						string tmp1 = scpvPicker.lbSelect.Items[i].ToString();
						tmp += tmp1.Substring(0, tmp1.IndexOf(":"));
					}
					scpvValues[index] = tmp;
					reArrangeForm(e);
				}
			}
		}

		/// <summary>
		/// Rebuilds all row controls from the value lists. Outside data-only mode, it also sets the
		/// parent, which must be a Panel, to the new height and lets the base resize.
		/// </summary>
		public void reArrangeForm(System.EventArgs e)
		{
            clearCPV();
			createCPV();
			populateCPV();
			if (!DataOnly)
			{
				((Panel)this.Parent).Height = ControlHeight;
				ControlResize(e);
			}
		}

		/// <summary>
		/// Serialises each row as an mcpv element with one scpv child per comma-separated
		/// additional code. For example, "A" with "B, C" gives &lt;mcpv value="A"&gt;&lt;scpv
		/// value="B"/&gt;&lt;scpv value="C"/&gt;&lt;/mcpv&gt;, and a row added but never filled
		/// gives an mcpv with an empty value, which SetData skips.
		/// </summary>
		public string generateXML()
		{
			StringBuilder sbData = new StringBuilder();
			int i = 0;
			foreach (Object mcpv in mcpvValues)
			{
				sbData.Append(string.Format("<mcpv value=\"{0}\">", mcpv.ToString()));
				if (scpvValues[i].ToString().Length > 0)
				{
					string[] curr_scpvs = scpvValues[i].ToString().Split(',');
					foreach (string scpv in curr_scpvs)
					{
						sbData.Append(string.Format("<scpv value=\"{0}\"/>", scpv.Trim()));
					}
				}
				sbData.Append("</mcpv>");
				i++;
			}
			return sbData.ToString();
		}

		public override void SetFocus()
		{
			this.btnCPV.Focus();
		}

		/// <summary>
		/// Checks a typed main code when its box loses focus. A code not in the lookup, or one
		/// already in another row, prompts to clear the box and leaves the stored row value
		/// unchanged. An accepted code is stored with its description, and the label is updated.
		/// </summary>
		private void mcpv_Leave(object sender, EventArgs e)
		{
			TextBox currMCPV = (TextBox)sender;

			if (currMCPV.Text.Length > 0 && !focusLost)
			{
				if (!mcpvs.Contains(currMCPV.Text))
				{
					if (TELVEVEL.Common.MessageBoxEx.Show("Невалиден код!\nЖелаете ли да бъде изтрит?", "", MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						currMCPV.Text = "";
					}
				}
				else if ((mcpvValues.Contains(currMCPV.Text) &&
						  !(currMCPV.Text.Equals(mcpvValues[int.Parse(currMCPV.Tag.ToString())]))))
				{
					focusLost = true;
					if (TELVEVEL.Common.MessageBoxEx.Show("Този код вече е въведен!\nЖелаете ли да бъде изтрит?", "", MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						currMCPV.Text = "";
					}
					focusLost = false;
				}
				else
				{
					TextBox currBox = (TextBox)sender;
					int index = int.Parse(currBox.Tag.ToString());
					mcpvValues[index] = currMCPV.Text;
					mcpvDescValues[index] = mcpvsDesc[mcpvs.IndexOf(currMCPV.Text)];

					((Label)mcpvDescLabels[index]).Text = mcpvsDesc[mcpvs.IndexOf(currMCPV.Text)].ToString();
					SetFormCanClose(true);
				}
			}
			else
			{
				// An empty box, or a Leave raised during the duplicate prompt, signals that the
				// form can close.
				SetFormCanClose(true);
			}
            
			// Any known code left in the box also signals can-close, including a duplicate the
			// user kept; an unknown code leaves the false set by GotFocus in place.
			if (currMCPV.Text.Length > 0)
			{
                if (mcpvs.Contains(currMCPV.Text))
                {
                    SetFormCanClose(true);
                }
            }
        }

		/// <summary>
		/// Checks a typed additional list on Leave. Entries are split on commas, trimmed and
		/// stripped of blanks, then compared in upper case with the lookup and sorted into invalid
		/// codes, first valid occurrences and repeats.
		/// </summary>
		private void scpv_Leave(object sender, EventArgs e)
		{
			TextBox currSCPV = (TextBox)sender;

			if (currSCPV.Text.Trim().Length > 0)
			{
				string[] scpvArr = currSCPV.Text.Split(',');
				ArrayList scpvList = new ArrayList();
				ArrayList scpvListInvalid = new ArrayList();
				ArrayList scpvListValidNoRepeat = new ArrayList();
				ArrayList scpvListRepeat = new ArrayList();
				string tmpString;
				foreach (string str in scpvArr)
				{
					tmpString = str.Trim();
					if (!tmpString.Equals(""))
					{
						scpvList.Add(tmpString);
					}
				}

				string scpv;
				foreach (Object c in scpvList)
				{
					scpv = c.ToString();
					// For example, "b, x, B" with B known and X unknown gives the valid code "B",
					// the invalid code "x" and the repeat "B", so both prompts are shown.
					if (!scpvs.Contains(scpv.ToUpper()))
					{
						scpvListInvalid.Add(scpv);
					}
					else
					{
						if (!scpvListValidNoRepeat.Contains(scpv.ToUpper()))
						{
							scpvListValidNoRepeat.Add(scpv.ToUpper());
							SetFormCanClose(true);
						}
						else
						{
							scpvListRepeat.Add(scpv.ToUpper());
						}
					}
				}
				string message = "";
				if (scpvListInvalid.Count > 0)
				{
					message = (scpvListInvalid.Count == 1) ?
						"Следният код: " + scpvListInvalid[0] + " е невалиден!\nЖелаете ли да бъде изтрит?"
						: "Следните кодове: " + TELVEVEL.Common.Utils.JoinArrayList(scpvListInvalid, ", ") + " са невалидни!\nЖелаете ли да бъдат изтрити?";
					// Answering yes replaces the box text and the stored value with the valid
					// codes, without repeats. Answering no to both prompts keeps the text and the
					// previous stored value.
					if (TELVEVEL.Common.MessageBoxEx.Show(message, "", MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						currSCPV.Text = TELVEVEL.Common.Utils.JoinArrayList(scpvListValidNoRepeat, ", ");
						scpvValues[int.Parse(currSCPV.Tag.ToString())] = currSCPV.Text;
						SetFormCanClose(true);
					}
				}
				if (scpvListRepeat.Count > 0)
				{
					message = (scpvListRepeat.Count == 1) ?
						"Следният код: " + scpvListRepeat[0] + " се повтаря!\nЖелаете ли повторението да бъде изтрито?"
						: "Следните кодове: " + TELVEVEL.Common.Utils.JoinArrayList(scpvListRepeat, ", ") + " се повтарят!\nЖелаете ли повторенията да бъдат изтрити?";
					if (TELVEVEL.Common.MessageBoxEx.Show(message, "", MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						currSCPV.Text = TELVEVEL.Common.Utils.JoinArrayList(scpvListValidNoRepeat, ", ");
						scpvValues[int.Parse(currSCPV.Tag.ToString())] = currSCPV.Text;
						SetFormCanClose(true);
					}
				}

				// When every code was valid and none repeated, the row's stored value is set here
				// and the box is normalised to "A, B" form.
				if (scpvListInvalid.Count == 0 && scpvListRepeat.Count == 0)
				{
					TextBox currBox = (TextBox)sender;
					int index = int.Parse(currBox.Tag.ToString());
					scpvValues[index] = TELVEVEL.Common.Utils.JoinArrayList(scpvListValidNoRepeat, ", ");
					currSCPV.Text = TELVEVEL.Common.Utils.JoinArrayList(scpvListValidNoRepeat, ", ");
					SetFormCanClose(true);
				}
			}
			else
			{
				// Blank or whitespace-only text clears the stored value for the row.
				scpvValues[int.Parse(currSCPV.Tag.ToString())] = "";
				SetFormCanClose(true);
			}
		}

		/// <summary>
		/// Adds an empty row; ValidateData flags its main code box until a code is accepted.
		/// </summary>
		private void btnAddCPV_Click(object sender, EventArgs e)
		{
			mcpvValues.Add("");
			mcpvDescValues.Add("");
			scpvValues.Add("");
			reArrangeForm(e);
		}

		/// <summary>
		/// Removes the row at the button's index from all three lists. The rebuild reassigns the
		/// tags, so later rows get new indices.
		/// </summary>
		private void btnDelCPV_Click(object sender, EventArgs e)
		{
			Button btn = (Button)sender;
			int index = int.Parse(btn.Tag.ToString());
			mcpvValues.RemoveAt(index);
			mcpvDescValues.RemoveAt(index);
			scpvValues.RemoveAt(index);
			SetFormCanClose(true);
			reArrangeForm(e);
		}

		/// <summary>
		/// Warns on entering an additional-code box while the row has no main code.
		/// </summary>
		private void scpv_Enter(object sender, EventArgs e)
		{
			TextBox currBox = (TextBox)sender;
			int index = int.Parse(currBox.Tag.ToString());
			checkEmptyMCPV(index);
		}

		/// <summary>
		/// When the main code box is empty, shows the no-codes message, sends focus back to that
		/// box and returns false.
		/// </summary>
		private bool checkEmptyMCPV(int index)
		{
			TextBox currBox = (TextBox)mcpvLabels[index];
			if (currBox.Text.Length == 0)
			{
                TELVEVEL.Common.MessageBoxEx.Show(TELVEVEL.Common.Resources.ResMan.GetString(errCtrlCPVNoCodesKey), "", MessageBoxIcon.Exclamation, MessageBoxButtons.OK);
                
                currBox.Focus();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Focus on any code box marks the form as not closable until a Leave handler accepts the
		/// edit.
		/// </summary>
		private void mcpv_GotFocus(object sender, EventArgs e)
		{
            SetFormCanClose(false);
        }

		private void scpv_GotFocus(object sender, EventArgs e)
		{
            SetFormCanClose(false);
		}
		
		/// <summary>
		/// Raises OnFormCanClose when anything is subscribed, and otherwise does nothing.
		/// </summary>
		private void SetFormCanClose(bool canClose)
		{
			if (OnFormCanClose != null) OnFormCanClose(this, new TELVEVEL.Common.CPVEventArgs(canClose));
		}

		#endregion

	}


}
