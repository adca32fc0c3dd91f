/*
 * Lets the user pick main codes, each with optional supplementary codes, and keeps them as rows of
 * child CPV controls in arrCPV. The constructor loads the allowed codes from comData.mcpvDoc and
 * comData.scpvDoc. SetData turns a saved XML fragment into rows and checks every code against
 * those lists, and GetData turns the rows back into XML through generateXML. Any change to the
 * rows goes through ReloadAll. ReloadAll reruns controlLoad, which measures the labels and then
 * calls LoadCPVControls to stack the rows and place the buttons. Print writes each row as label
 * and value pairs inside a border.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Xml;

namespace NordaTro
{
    public class CPVControlV5 : NordaTro.BaseControl
    {
        private System.ComponentModel.IContainer components = null;

        #region Events
        /// <summary>
        /// Signature used to pass a row's FormCanClose notification on to whoever hosts this
        /// control.
        /// </summary>
        public delegate void FormCanCloseEvent(object source, TELVEVEL.Common.CPVEventArgs e);
        public event FormCanCloseEvent OnFormCanClose;
        #endregion

        #region Fields
        private Hashtable htFields = new Hashtable();
        /// <summary>
        /// Graphics supplied by the caller and used only to measure label text during layout.
        /// </summary>
        private Graphics g;
        private ToolTip ttEdit;
        private ToolTip ttAdd;
        /// <summary>
        /// Ordered list of row controls; its order sets the screen layout, the print order and the
        /// XML order. btnCPV_Click swaps in a new list object.
        /// </summary>
        private ArrayList arrCPV = new ArrayList();
        /// <summary>
        /// Top of pnlCPV inside this control, worked out by controlLoad before LoadCPVControls uses
        /// it.
        /// </summary>
        private int PanelY = 0;
        /// <summary>
        /// Stays 1 unless the "MaxRows" property says otherwise. At 1 the add button is hidden, one
        /// empty row is created up front and rows get no delete button. It is also the item limit
        /// passed to the picker.
        /// </summary>
        private int MaxRows = 1;
        /// <summary>
        /// Set only when the "Required" property is exactly "1"; read by ValidateData.
        /// </summary>
        private bool required = false;

        private Panel pnlCPV;
        private System.Windows.Forms.Label lblSCPV;
        private System.Windows.Forms.Label lblMCPV;
        private System.Windows.Forms.Button btnAddCPV;
        private System.Windows.Forms.Button btnCPV;

        /// <summary>
        /// Parallel lists: the description at index i belongs to the main code at index i. scpvs
        /// holds only the code part of each supplementary entry, while scpvsDesc holds the whole
        /// attribute text.
        /// </summary>
        private ArrayList mcpvs = new ArrayList();
        private ArrayList mcpvsDesc = new ArrayList();
        private ArrayList scpvs = new ArrayList();
        private ArrayList scpvsDesc = new ArrayList();

        private System.Windows.Forms.Label lblTitle;
        #endregion

        public CPVControlV5(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            // Must run first, because the lines below set properties on the controls it creates.
            InitializeComponent();

            this.g = g;

            //MCPVDocument
            XmlDocument doc = comData.mcpvDoc;
            System.Xml.XPath.XPathNavigator navigator = doc.CreateNavigator();
            // Each "parent" element's id must have the form "code:description". For example,
            // "123:Works " adds "123" to mcpvs and "Works" to mcpvsDesc.
            System.Xml.XPath.XPathNodeIterator iter = navigator.Select("//parent");
            string tmpstr;
            while (iter.MoveNext())
            {
                tmpstr = iter.Current.GetAttribute("id", "");
                mcpvs.Add(tmpstr.Substring(0, tmpstr.IndexOf(":")));
                mcpvsDesc.Add(tmpstr.Substring(tmpstr.IndexOf(":") + 1).Trim());
            }

            //SCPVDocument
            XmlDocument docS = comData.scpvDoc;
            // Only the first attribute of each scpv element is read. The text before its first
            // colon becomes the lookup code.
            foreach (XmlElement child in docS.SelectNodes("scpvs/scpv"))
            {
                tmpstr = child.Attributes.Item(0).InnerText;
                scpvs.Add(tmpstr.Substring(0, tmpstr.IndexOf(":")));
                scpvsDesc.Add(tmpstr);
            }

            // Must run before the MaxRows check below, because MaxRows is only set here.
            SetProperties(htProperties);
            SetFields(htFields);

            btnCPV.Text = "Избери код";
            btnCPV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnCPV.Image = TELVEVEL.Common.Resources.ResMan.GetImage("scroll.png");
            btnCPV.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            ttEdit = new ToolTip();
            ttEdit.SetToolTip(this.btnCPV, "Редактиране на основни CPV кодове");

            btnAddCPV.Text = "Ред";
            btnAddCPV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnAddCPV.Image = TELVEVEL.Common.Resources.ResMan.GetImage("add.png");
            btnAddCPV.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            ttAdd = new ToolTip();
            ttAdd.SetToolTip(this.btnAddCPV, "Добавяне на ред");

            // In single-row mode the one row exists from the start. With more rows allowed, the
            // control starts empty until the user adds rows or data is loaded.
            if (MaxRows == 1)
            {
                btnAddCPV.Visible = false;
                AddCPvControl("", "", "", true);
            }

            // Registered under the key "mcpv" and attached to lblMCPV; ValidateData looks it up by
            // that key.
            NordaTro.CustomControls.ErrorProviderControl errMCPV = new NordaTro.CustomControls.ErrorProviderControl(this, null, this.lblMCPV);
            this.errProviders.Add("mcpv", errMCPV);
        }

        /// <summary>
        /// Every key is optional. A missing Title hides the title label, which also changes the
        /// layout in controlLoad and the font choice in Print. MaxRows goes through int.Parse, so a
        /// non-numeric value throws FormatException.
        /// </summary>
        private void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("Title"))
            {
                lblTitle.Text = htProperties["Title"].ToString();
            }
            else
            {
                lblTitle.Visible = false;
            }
            if (htProperties.ContainsKey("MCPV"))
            {
                lblMCPV.Text = htProperties["MCPV"].ToString();
            }
            if (htProperties.ContainsKey("SCPV"))
            {
                lblSCPV.Text = htProperties["SCPV"].ToString();
            }
            if (htProperties.ContainsKey("MaxRows"))
            {
                MaxRows = int.Parse(htProperties["MaxRows"].ToString());
            }
            if (htProperties.ContainsKey("Required") && htProperties["Required"].ToString() == "1")
            {
                required = true;
            }
        }

        private void SetFields(Hashtable htFlds)
        {
            htFields = htFlds;
        }

        /// <summary>
        /// Wraps the "_cpv" fragment in a root element so that a run of sibling mcpv elements
        /// parses as one document. If the key is missing, the root is empty and no rows change. The
        /// expected shape is what generateXML writes.
        /// </summary>
        public override void SetData(Hashtable htData)
        {
            string cpv = "";
            if (htData.ContainsKey("_cpv"))
            {
                cpv = htData["_cpv"].ToString();
            }
            cpv = string.Format("<?xml version = '1.0' encoding = 'windows-1251'?><root>{0}</root>", cpv);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(cpv);

            XmlNodeList mcpvNodes = doc.SelectNodes("root/mcpv");
            // Existing rows are discarded only when at least one mcpv element is present;
            // otherwise the current rows, such as the initial empty row, stay.
            if (mcpvNodes.Count > 0)
            {
                arrCPV.Clear();
                bool hasProb = false;
                foreach (XmlElement el in mcpvNodes)
                {
                    // The first attribute holds the main code. Elements whose code is empty are
                    // skipped without creating a row.
                    string sMCPV = el.Attributes.Item(0).InnerText;
                    if (sMCPV.Length == 0)
                    {
                        continue;
                    }

                    // Every main code must be in mcpvs and every child's first attribute must be
                    // in scpvs, or the whole load is abandoned. Accepted supplementary codes are
                    // joined with ", ", so children A and B give "A, B", the form generateXML
                    // later splits on commas.
                    int indx = this.mcpvs.IndexOf(sMCPV);
                    if (indx == -1)
                    {
                        hasProb = true;
                        break;
                    }
                    string sSCPVs = "";
                    if (el.HasChildNodes)
                    {
                        for (int i = 0; i < el.ChildNodes.Count; i++)
                        {
                            if (!scpvs.Contains(el.ChildNodes[i].Attributes.Item(0).InnerText))
                            {
                                hasProb = true;
                                break;
                            }
                            sSCPVs += ((i > 0) ? ", " : "");
                            sSCPVs += el.ChildNodes[i].Attributes.Item(0).InnerText;
                        }
                        if (hasProb) break;
                    }
                    AddCPvControl(sMCPV, mcpvsDesc[indx].ToString(), sSCPVs, true);
                }
                // On any invalid code, rows already added earlier in the loop are dropped too,
                // leaving the list empty before the warning is shown.
                if (hasProb)
                {
                    arrCPV.Clear();
                    MessageBox.Show("Формата съдържа невалидна стойност в терминологичния речник (CPV)!", "Внимание!", MessageBoxButtons.OK);
                }
                // Layout is rebuilt whether or not the load succeeded.
                ReloadAll(new EventArgs());
            }
        }

        /// <summary>
        /// Uses the same "_cpv" key that SetData reads, so the output of GetData can be fed back
        /// into SetData.
        /// </summary>
        public override Hashtable GetData()
        {
            Hashtable ht = new Hashtable();
            ht.Add("_cpv", generateXML());
            return ht;
        }

        /// <summary>
        /// Rows with an empty main code are left out. The supplementary text is split on commas and
        /// each part trimmed, so MCPV "M" with SCPV "A, B" becomes &lt;mcpv value="M"&gt;&lt;scpv
        /// value="A"/&gt;&lt;scpv value="B"/&gt;&lt;/mcpv&gt;. No root element is written; SetData
        /// adds one when reading.
        /// </summary>
        public string generateXML()
        {
            StringBuilder xml = new StringBuilder();
            foreach (NordaTro.CustomControls.CPV cpv in this.arrCPV)
            {
                if (cpv.MCPV.Length == 0) continue;
                xml.Append(string.Format("<mcpv value=\"{0}\">", cpv.MCPV));
                if (cpv.SCPV.Length > 0)
                {
                    string[] sCpvs = cpv.SCPV.Split(new char[] { ',' });
                    foreach (string si in sCpvs)
                    {
                        xml.Append(string.Format("<scpv value=\"{0}\"/>", si.Trim()));
                    }
                }
                xml.Append("</mcpv>");
            }
            return xml.ToString();
        }

        /// <summary>
        /// Detaches the button handlers and the handlers of the rows still in arrCPV. The tooltips
        /// are disposed and set to null, so a second call skips them.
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
            this.btnCPV.Click -= new EventHandler(btnCPV_Click);
            this.btnAddCPV.Click -= new EventHandler(btnAddCPV_Click);
            foreach (NordaTro.CustomControls.CPV cpv in this.arrCPV)
            {
                cpv.OnDeleteEvent -= new NordaTro.CustomControls.CPV.DeleteEvent(c_OnDeleteEvent);
                cpv.OnFormCanClose -= new NordaTro.CustomControls.CPV.FormCanCloseEvent(c_OnFormCanClose);
                cpv.OnValueEnterEvent -= new NordaTro.CustomControls.CPV.ValueEnterEvent(c_OnValueEnterEvent);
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

            base.Dispose(disposing);
        }

        /// <summary>
        /// When required, at least one row must have a non-empty main code, or a custom error goes
        /// to the "mcpv" provider. Every provider's SetErrors runs in any case, and only the
        /// required check can make the result false.
        /// </summary>
        public override bool ValidateData()
        {
            bool ret = true;
            if (required)
            {
                bool cpvsOccured = false;
                foreach (NordaTro.CustomControls.CPV c in this.arrCPV)
                {
                    if (c.MCPV.Length > 0)
                    {
                        cpvsOccured = true;
                        break;
                    }
                }
                if (!cpvsOccured)
                {
                    ((NordaTro.CustomControls.ErrorProviderControl)errProviders["mcpv"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlCPVNoCodesV5"));
                    ret = false;
                }
            }
            foreach (NordaTro.CustomControls.ErrorProviderControl err in this.errProviders.Values)
            {
                err.SetErrors();
            }
            return ret;
        }

        /// <summary>
        /// Rebuilds the vertical layout from the top, adding each part's height to ControlHeight.
        /// With a title 18 pixels high, the title sits at y=20 and the labels at 20+10+18=48. The
        /// main label is at x=20, the supplementary one at x=390, and the line is as tall as the
        /// taller of the two.
        /// </summary>
        private void controlLoad()
        {
            ControlHeight = 20;

            int width = 700;
            Font fb = new Font(this.Font, FontStyle.Bold);
            SizeF sf;
            if (lblTitle.Visible)
            {
                sf = this.g.MeasureString(lblTitle.Text, fb, width);
                lblTitle.Font = fb;
                lblTitle.Size = new Size(width, (int)sf.Height);
                lblTitle.Location = new Point(20, ControlHeight);
                ControlHeight += 10 + lblTitle.Height;
            }
            SizeF sfMCPV = this.g.MeasureString(lblMCPV.Text, this.Font, width);
            lblMCPV.Font = this.Font;
            lblMCPV.Size = new Size((int)sfMCPV.Width + 20, (int)sfMCPV.Height);
            lblMCPV.Location = new Point(20, ControlHeight);

            sf = this.g.MeasureString(lblSCPV.Text, this.Font, width);
            lblSCPV.Font = this.Font;
            lblSCPV.Size = new Size((int)sf.Width + 20, (int)sf.Height);
            lblSCPV.Location = new Point(390, ControlHeight);

            // sf holds the supplementary label's size here, because the title measurement was
            // overwritten above.
            ControlHeight += Math.Max((int)sf.Height, (int)sfMCPV.Height);

            this.pnlCPV.Width = width;
            // PanelY must be set before LoadCPVControls, which places the panel and buttons from
            // it.
            PanelY = ControlHeight;

            LoadCPVControls();

            ControlHeight += 10;
        }

        /// <summary>
        /// First-time entry point: lay out the control, then let the base draw it.
        /// </summary>
        public override void ControlLoad()
        {
            controlLoad();
            BaseDraw();
        }

        /// <summary>
        /// Called after every row change. When DataOnly is false, Parent must be a Panel. The
        /// parent gets the height before the extra 10 pixels are added to ControlHeight.
        /// </summary>
        private void ReloadAll(EventArgs e)
        {
            controlLoad();

            if (!DataOnly)
            {
                (this.Parent as Panel).Height = ControlHeight;

                ControlHeight += 10;
                BaseDraw();
                ControlResize(e);
            }
        }

        public override void SetFocus()
        {
            btnCPV.Focus();
        }

        /// <summary>
        /// The first column takes 30% of the inner width. With width 700 and Offset 10, wd is 680
        /// and the label column is 204 wide. Printing stops at the first clipped string, and the
        /// border starts at p.Y+topOffset.
        /// </summary>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            int wd = width - 2 * Offset;
            int firstColWd = wd * 3 / 10;

            IsClipped = false;
            PrintHeight = 0;

            int sh = 0;

            if (lblTitle.Visible)
            {
                sh = TELVEVEL.Common.Printing.PrintString(g, this.lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wd, avHeight), LabelFontBold, ref IsClipped);
                PrintHeight += sh;
                avHeight -= sh;
            }

            if (!IsClipped)
            {
                // The plain label font is used only in single-row mode without a title; otherwise
                // the main-code label is bold.
                Font mcpvFont = ((MaxRows == 1) && !lblTitle.Visible) ? LabelFont : LabelFontBold;

                int firstColHeight;
                int secondColHeight;
                foreach (NordaTro.CustomControls.CPV c in this.arrCPV)
                {
                    // With several rows allowed, empty rows are not printed. A single row is
                    // printed even when empty, with underscores in place of the code.
                    if (MaxRows > 1 && c.MCPV.Length == 0) continue;

                    firstColHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblMCPV.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, firstColWd, avHeight), mcpvFont, ref IsClipped);
                    secondColHeight = TELVEVEL.Common.Printing.PrintString(g, (c.MCPV.Length == 0 ? " ________ " : c.MCPV), new Rectangle((p.X + Offset) + firstColWd, p.Y + Offset + PrintHeight, wd - firstColWd, avHeight), TextFont, ref IsClipped);
                    // Only the value column's height moves the print position down.
                    PrintHeight += secondColHeight;
                    avHeight -= secondColHeight;
                    if (IsClipped) break;

                    firstColHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblSCPV.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, firstColWd, avHeight), LabelFont, ref IsClipped);
                    secondColHeight = TELVEVEL.Common.Printing.PrintString(g, (c.SCPV.Length == 0 ? " ____ " : c.SCPV), new Rectangle(p.X + Offset + firstColWd, p.Y + Offset + PrintHeight, wd - firstColWd, avHeight), TextFont, ref IsClipped);
                    PrintHeight += secondColHeight;
                    avHeight -= secondColHeight;
                    if (IsClipped) break;
                }
            }

            // The bottom offset is added only when something was printed.
            PrintHeight += (PrintHeight > 0) ? Offset : 0;
            TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
        }

        #region Private
        /// <summary>
        /// Clears the panel and adds the rows back in arrCPV order, each 10 pixels below the one
        /// before. SetChildIndex 0 moves each newly added row to the front. Two rows 25 high give a
        /// panel height of 70. The buttons then go below the panel, and ControlHeight is replaced
        /// here rather than added to.
        /// </summary>
        private void LoadCPVControls()
        {
            this.pnlCPV.SuspendLayout();
            this.pnlCPV.Controls.Clear();

            int index = 1;
            int tp = 0;
            foreach (NordaTro.CustomControls.CPV c in this.arrCPV)
            {
                this.pnlCPV.Controls.Add(c);
                this.pnlCPV.Controls.SetChildIndex(c, 0);
                c.Location = new Point(0, tp);
                tp = tp + c.Height + 10;
                index++;
            }

            this.pnlCPV.Height = tp;
            this.pnlCPV.Location = new Point(20, PanelY);
            this.pnlCPV.ResumeLayout();

            ControlHeight = PanelY + this.pnlCPV.Height + 10;
            btnCPV.Location = new Point(20, ControlHeight);
            btnAddCPV.Location = new Point(20 + btnCPV.Width + 10, ControlHeight);
            ControlHeight += btnCPV.Height + 10;

        }
        /// <summary>
        /// The new row gets the same code lists this control loaded, and its three events are wired
        /// to this control. Its Tag is a hex hash of a new GUID, which c_OnValueEnterEvent uses to
        /// tell a row from itself. When add is false, the row is returned without being listed;
        /// btnCPV_Click uses this to build its new order.
        /// </summary>
        private NordaTro.CustomControls.CPV AddCPvControl(string mcpv, string mcpvdesc, string scpv, bool add)
        {
            string guid = Guid.NewGuid().ToString().GetHashCode().ToString("x");

            NordaTro.CustomControls.CPV c = new NordaTro.CustomControls.CPV(mcpvs, mcpvsDesc, scpvs);
            c.OnDeleteEvent += new NordaTro.CustomControls.CPV.DeleteEvent(c_OnDeleteEvent);
            c.OnFormCanClose += new NordaTro.CustomControls.CPV.FormCanCloseEvent(c_OnFormCanClose);
            c.OnValueEnterEvent += new NordaTro.CustomControls.CPV.ValueEnterEvent(c_OnValueEnterEvent);
            c.MCPV = mcpv;
            c.MCPVDescription = mcpvdesc;
            c.SCPV = scpv;
            c.HasDelete = (this.MaxRows > 1);
            c.Tag = guid;
            if (add) this.arrCPV.Add(c);

            return c;
        }
        /// <summary>
        /// The row must be in arrCPV. If it is not, IndexOf returns -1 and RemoveAt throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void RemoveCPVControl(NordaTro.CustomControls.CPV c)
        {
            int indx = this.arrCPV.IndexOf(c);
            this.arrCPV.RemoveAt(indx);
        }

        /// <summary>
        /// Returns the first row whose main code equals mcpv exactly, or null if no row matches.
        /// </summary>
        private NordaTro.CustomControls.CPV searchMCPV(string mcpv)
        {
            foreach (NordaTro.CustomControls.CPV c in this.arrCPV)
            {
                if (mcpv == c.MCPV) return c;
            }
            return null;
        }
        #endregion
        #region Events
        /// <summary>
        /// Appends an empty row, then rebuilds the layout.
        /// </summary>
        private void btnAddCPV_Click(object sender, System.EventArgs e)
        {
            AddCPvControl("", "", "", true);
            ReloadAll(e);
        }

        /// <summary>
        /// Passes the current non-empty main codes, joined with ", ", to the picker as its
        /// preselection. If the user confirms, the rows are rebuilt in the picker's order. Rows
        /// that keep their code are reused with their supplementary codes, new codes get fresh
        /// rows, and unchosen rows are dropped. Existing rows A and B with picked B and C give the
        /// rows B (reused) and C (new).
        /// </summary>
        private void btnCPV_Click(object sender, System.EventArgs e)
        {
            string selectedMCPV = "";
            int iCtrl = 0;
            foreach (NordaTro.CustomControls.CPV c in this.arrCPV)
            {
                if (c.MCPV.Length > 0)
                {
                    if (iCtrl > 0) selectedMCPV += ", ";
                    selectedMCPV += c.MCPV;
                    iCtrl++;
                }
            }
            MCPVPicker picker = new MCPVPicker(selectedMCPV);
            picker.MaxItems = this.MaxRows;
            picker.ShowDialog();

            if (picker.isSelected)
            {
                ArrayList sortedList = new ArrayList();
                for (iCtrl = 0; iCtrl < picker.lbSelect.Items.Count;iCtrl++ )
                {
                    string item = picker.lbSelect.Items[iCtrl].ToString();
                    // Each picker item is read as "code:description", the same form the
                    // constructor parses.
                    string mcpv = item.Substring(0, item.IndexOf(":"));
                    string mdes = item.Substring(item.IndexOf(":") + 1).Trim();

                    NordaTro.CustomControls.CPV c = searchMCPV(mcpv);
                    if (c != null)
                    {
                        sortedList.Add(c);
                    }
                    else
                    {
                        NordaTro.CustomControls.CPV cn = AddCPvControl(mcpv, mdes, "", false);
                        sortedList.Add(cn);
                    }
                }
                // Clear acts on the old list before the field is pointed at the new one.
                this.arrCPV.Clear();
                arrCPV = sortedList;

                ReloadAll(e);
            }
        }
        /// <summary>
        /// Removes the row that asked to be deleted and rebuilds the layout.
        /// </summary>
        private void c_OnDeleteEvent(object source, System.EventArgs e)
        {
            NordaTro.CustomControls.CPV c = (NordaTro.CustomControls.CPV)source;
            RemoveCPVControl(c);
            ReloadAll(e);
        }
        /// <summary>
        /// Compares the edited row's main code with every other row, skipping the row itself by
        /// Tag. If the user answers No, the search goes on and may ask again for another match. On
        /// Yes, the edited row is removed, disposed and the layout rebuilt.
        /// </summary>
        private void c_OnValueEnterEvent(object source, System.EventArgs e)
        {
            bool hasToDelete = false;
            NordaTro.CustomControls.CPV cA = (NordaTro.CustomControls.CPV)source;
            foreach (NordaTro.CustomControls.CPV cB in this.arrCPV)
            {
                if (cB.Tag == cA.Tag) continue;
                if (cB.MCPV == cA.MCPV)
                {
                    DialogResult res = TELVEVEL.Common.MessageBoxEx.Show("Този код вече е въведен!\nЖелаете ли да бъде изтрит?", "", MessageBoxIcon.Question, MessageBoxButtons.YesNo);
                    if (res == DialogResult.Yes)
                    {
                        hasToDelete = true;
                        break;
                    }
                }
            }
            if (hasToDelete)
            {
                RemoveCPVControl(cA);
                cA.Dispose();

                ReloadAll(e);
            }
        }
        #endregion

        /// <summary>
        /// Passes the row's notification on with this control as the source; nothing happens when
        /// there are no subscribers.
        /// </summary>
        private void c_OnFormCanClose(object source, TELVEVEL.Common.CPVEventArgs e)
        {
            if (OnFormCanClose != null)
                OnFormCanClose(this, e);
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlCPV = new System.Windows.Forms.Panel();
            this.lblSCPV = new System.Windows.Forms.Label();
            this.lblMCPV = new System.Windows.Forms.Label();
            this.btnAddCPV = new System.Windows.Forms.Button();
            this.btnCPV = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pnlCPV
            // 
            this.pnlCPV.Location = new System.Drawing.Point(15, 208);
            this.pnlCPV.Name = "pnlCPV";
            this.pnlCPV.Size = new System.Drawing.Size(809, 59);
            this.pnlCPV.TabIndex = 14;
            // 
            // lblSCPV
            // 
            this.lblSCPV.Location = new System.Drawing.Point(336, 170);
            this.lblSCPV.Name = "lblSCPV";
            this.lblSCPV.Size = new System.Drawing.Size(183, 23);
            this.lblSCPV.TabIndex = 13;
            this.lblSCPV.Text = "Допълнителен CPV код: ²";
            // 
            // lblMCPV
            // 
            this.lblMCPV.Location = new System.Drawing.Point(12, 173);
            this.lblMCPV.Name = "lblMCPV";
            this.lblMCPV.Size = new System.Drawing.Size(124, 20);
            this.lblMCPV.TabIndex = 12;
            this.lblMCPV.Text = "Основен CPV код: ¹";
            // 
            // btnAddCPV
            // 
            this.btnAddCPV.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddCPV.Location = new System.Drawing.Point(15, 285);
            this.btnAddCPV.Name = "btnAddCPV";
            this.btnAddCPV.Size = new System.Drawing.Size(62, 23);
            this.btnAddCPV.TabIndex = 11;
            this.btnAddCPV.UseVisualStyleBackColor = false;
            this.btnAddCPV.Click += new System.EventHandler(this.btnAddCPV_Click);
            // 
            // btnCPV
            // 
            this.btnCPV.BackColor = System.Drawing.SystemColors.Control;
            this.btnCPV.Location = new System.Drawing.Point(15, 285);
            this.btnCPV.Name = "btnCPV";
            this.btnCPV.Size = new System.Drawing.Size(104, 23);
            this.btnCPV.TabIndex = 10;
            this.btnCPV.UseVisualStyleBackColor = false;
            this.btnCPV.Click += new System.EventHandler(this.btnCPV_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(12, 175);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(0, 18);
            this.lblTitle.TabIndex = 15;
            // 
            // CPVControlV5
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlCPV);
            this.Controls.Add(this.lblSCPV);
            this.Controls.Add(this.lblMCPV);
            this.Controls.Add(this.btnAddCPV);
            this.Controls.Add(this.btnCPV);
            this.Name = "CPVControlV5";
            this.Size = new System.Drawing.Size(894, 348);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.btnCPV, 0);
            this.Controls.SetChildIndex(this.btnAddCPV, 0);
            this.Controls.SetChildIndex(this.lblMCPV, 0);
            this.Controls.SetChildIndex(this.lblSCPV, 0);
            this.Controls.SetChildIndex(this.pnlCPV, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Component Designer generated code

    }
}
