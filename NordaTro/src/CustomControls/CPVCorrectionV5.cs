/*
 * A user control for one correction entry that replaces an old main CPV code and its additional
 * codes with new ones, for a chosen section and lot. Picker dialogs fill the read-only code text
 * boxes, and the properties read those text boxes back. IsValid and IsEmpty test the same text
 * boxes, GetData turns them into an XML fragment, and Print draws them onto a page. Print advances
 * the shared PrintHeight/avHeight pair as it goes, so a caller can stack several controls on one
 * page.
 */
using System;
using System.Text;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
    /// <summary>
    /// Column 1 holds the old values (MCPV1/SCPV1) and column 2 holds the new ones (MCPV2/SCPV2);
    /// each column has its own picker buttons and its own empty-check.
    /// </summary>
    public class CPVCorrectionV5 : CorrectionV5
    {
        #region Properties

        /// <summary>
        /// Номер на раздел
        /// </summary>
        public override string SectionNo
        {
            get
            {
                // The cast needs ValueMember to be "Key" with string keys; with no selection
                // SelectedValue is null, and GetData then writes an empty section element.
                return (string)cbSectionNo.SelectedValue;
            }
            set
            {
                cbSectionNo.SelectedValue = value;
            }
        }

        /// <summary>
        /// Нотаен текст
        /// </summary>
        public override string TextTitle
        {
            get
            {
                return txtTitle.Text;
            }
            set
            {
                txtTitle.Text = value;
            }
        }

        /// <summary>
        /// Номер на обособена позиция
        /// </summary>
        public override string LotNo
        {
            get
            {
                return txtLotNo.Text;
            }
            set
            {
                txtLotNo.Text = value;
            }
        }

        /// <summary>
        /// Стар основен CPV код
        /// </summary>
        public string MCPV1
        {
            get
            {
                // Only btnCPV1_Click or this setter fills the box, because the designer makes it
                // ReadOnly.
                return txtMCPV1.Text;
            }
            set
            {
                txtMCPV1.Text = value;
            }
        }

        /// <summary>
        /// Стар допълнителен CPV код
        /// </summary>
        public string SCPV1
        {
            get
            {
                // Holds additional codes as a ", "-separated list; getCPVXML splits it back on
                // commas.
                return txtSCPV1.Text;
            }
            set
            {
                txtSCPV1.Text = value;
            }
        }

        /// <summary>
        /// Нов основен CPV код
        /// </summary>
        public string MCPV2
        {
            get
            {
                return txtMCPV2.Text;
            }
            set
            {
                txtMCPV2.Text = value;
            }
        }

        /// <summary>
        /// Нов допълнителен CPV код
        /// </summary>
        public string SCPV2
        {
            get
            {
                return txtSCPV2.Text;
            }
            set
            {
                txtSCPV2.Text = value;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The combo is bound to the nomenclature first and then told which members to use; without
        /// ValueMember = "Key" the SectionNo cast would receive the whole item instead of a string.
        /// </summary>
        public CPVCorrectionV5()
        {
            InitializeComponent();

            // настройки
            cbSectionNo.DataSource = CommonData.Instance.GetNom("CORRECTION_GROUP_ID_CPV");
            cbSectionNo.ValueMember = "Key";
            cbSectionNo.DisplayMember = "Value";

            // Button images come from resources at run time; the designer sets only size and
            // position.
            btnCPV1.BackColor = System.Drawing.SystemColors.Control;
            btnCPV1.Image = ResMan.GetImage("scroll.png");
            btnCPV1.ImageAlign = ContentAlignment.MiddleCenter;
            btnSCPV1.BackColor = System.Drawing.SystemColors.Control;
            btnSCPV1.Image = ResMan.GetImage("scroll_edit.png");
            btnSCPV1.ImageAlign = ContentAlignment.MiddleCenter;
            btnCPV2.BackColor = System.Drawing.SystemColors.Control;
            btnCPV2.Image = ResMan.GetImage("scroll.png");
            btnCPV2.ImageAlign = ContentAlignment.MiddleCenter;
            btnSCPV2.BackColor = System.Drawing.SystemColors.Control;
            btnSCPV2.Image = ResMan.GetImage("scroll_edit.png");
            btnSCPV2.ImageAlign = ContentAlignment.MiddleCenter;
            btnDelete.Image = ResMan.GetImage("garbage16x16.png");
            btnDelete.ImageAlign = ContentAlignment.MiddleCenter;
            // Overrides the designer's 23x23 so the delete button matches the 20x20 picker
            // buttons.
            btnDelete.Size = new Size(20, 20);
            ttClear.SetToolTip(this.btnDelete, "Изтриване на корекция");
        }


        public override void SetInitialFocus()
        {
            txtTitle.Focus();
        }


        public override bool IsValid()
        {
            // Only a main code is required, in either column: e.g. MCPV1 empty and MCPV2
            // "45000000-7" counts as valid, while title, lot and additional codes are optional.
            return (txtMCPV1.Text.Length > 0 || txtMCPV2.Text.Length > 0);
        }


        public override bool IsEmpty()
        {
            // The section combo is not checked, so a control where only a section is chosen still
            // reports empty.
            return (txtTitle.Text.Length == 0
                && txtLotNo.Text.Length == 0
                && txtMCPV1.Text.Length == 0
                && txtMCPV2.Text.Length == 0
                && txtSCPV1.Text.Length == 0
                && txtSCPV2.Text.Length == 0);
        }


        /// <summary>
        /// Builds a single-line fragment such as &lt;correction
        /// type="cpv"&gt;&lt;section&gt;…&lt;/section&gt;&lt;lot&gt;…&lt;/lot&gt;&lt;title&gt;…&lt;/title&gt;&lt;cpv_old&gt;…&lt;/cpv_old&gt;&lt;cpv_new&gt;…&lt;/cpv_new&gt;&lt;/correction&gt;;
        /// lot and title go through SecurityElement.Escape, so a lot of "1 &amp; 2" is written as
        /// "1 &amp;amp; 2".
        /// </summary>
        public override string GetData()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<correction type=\"cpv\">");
            sb.Append(string.Format("<section>{0}</section>", SectionNo));
            sb.Append(string.Format("<lot>{0}</lot>", System.Security.SecurityElement.Escape(LotNo)));
            sb.Append(string.Format("<title>{0}</title>", System.Security.SecurityElement.Escape(TextTitle)));
            sb.Append(string.Format("<cpv_old>{0}</cpv_old>", getCPVXML(MCPV1, SCPV1)));
            sb.Append(string.Format("<cpv_new>{0}</cpv_new>", getCPVXML(MCPV2, SCPV2)));
            sb.Append("</correction>");
            return sb.ToString();
        }

        /// <summary>
        /// Returns "" when there is no main code, which leaves cpv_old or cpv_new empty and drops
        /// any additional codes on that side.
        /// </summary>
        private string getCPVXML(string mcpv, string scpv)
        {
            if (mcpv.Length == 0)
                return "";
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("<mcpv value=\"{0}\">", mcpv));
            if (scpv.Length > 0)
            {
                // Example: mcpv "45000000-7" with scpv "45100000-8, 45200000-9" gives <mcpv
                // value="45000000-7"><scpv value="45100000-8"/><scpv value="45200000-9"/></mcpv>;
                // Trim removes the space left after each comma.
                string[] scpvArr = scpv.Split(',');
                foreach (string cpv in scpvArr)
                    sb.Append(string.Format("<scpv value=\"{0}\"/>", cpv.Trim()));
            }
            sb.Append("</mcpv>");

            return sb.ToString();
        }


        /// <summary>
        /// Draws the control from the top of the page area, starting at PrintHeight and using
        /// avHeight as the room left. Both are updated through ref so the caller sees where this
        /// control ended. It returns false as soon as a row reports clipping; by then the clipped
        /// row's height has already been added.
        /// </summary>
        public override bool Print(Graphics g, Point p, int width, ref int avHeight, ref int PrintHeight, ref bool IsClipped)
        {
            int fullWidth = width - 2 * Printing.Offset;
            // Column widths come from the inner width: with fullWidth 600 you get width14 120,
            // width12 150 and width3 300. The section label spans 0–150 and its value 150–300, the
            // lot label spans 300–480 and the lot value 480–600.
            int width14 = fullWidth / 5;
            int width12 = fullWidth / 4;
            int width3 = fullWidth / 2;
            int nHeight;


            // номер на раздел и обособена позиция
            // позиция х = начало на компонент + отстъп
            // позиция у = начало на компонент + отстъп + размер
            nHeight = Printing.PrintString(g, lblSectionNo.Text, new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, width12, avHeight), Printing.LabelFont, ref IsClipped);
            // The row advance uses only the label's returned height; the section value, lot label
            // and lot value are printed at the same Y, but their heights are not measured.
            Printing.PrintString(g, SectionNo, new Rectangle(p.X + Printing.Offset + width12, p.Y + Printing.Offset + PrintHeight, width12, avHeight), Printing.TextFont, ref IsClipped);

            Printing.PrintString(g, lblLotNo.Text, new Rectangle(p.X + Printing.Offset + width3, p.Y + Printing.Offset + PrintHeight, width3 - width14, avHeight), Printing.LabelFont, ref IsClipped);
            Printing.PrintString(g, LotNo, new Rectangle(p.X + Printing.Offset + fullWidth - width14, p.Y + Printing.Offset + PrintHeight, width14, avHeight), Printing.TextFont, ref IsClipped);

            // PrintHeight and avHeight move by the same amount, so their sum stays constant for
            // the whole call.
            PrintHeight += nHeight;
            avHeight -= nHeight;

            if (IsClipped)
                return false;


            // част от текст за която се отнася, като изглежда при печатане
            nHeight = Printing.PrintString(g, label3.Text, new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, fullWidth, avHeight), Printing.LabelFont, ref IsClipped);
            PrintHeight += nHeight;
            avHeight -= nHeight;
            if (IsClipped)
                return false;

            // The title spans the full width, so a long title wraps and pushes every following row
            // down.
            nHeight = Printing.PrintString(g, TextTitle, new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, fullWidth, avHeight), Printing.TextFont, ref IsClipped);
            PrintHeight += nHeight;
            avHeight -= nHeight;
            if (IsClipped)
                return false;


            // черта
            g.DrawLine(new Pen(Printing.BorderColor, 1),
                p.X,
                p.Y + Printing.Offset + PrintHeight,
                p.X + width,
                p.Y + Printing.Offset + PrintHeight);

            // Remembers the top of the old/new block so the vertical divider can span from the
            // header row to the bottom of the code rows.
            int iPrintHeight = PrintHeight;

            // старо / ново
            nHeight = Printing.PrintString(g, label1.Text, new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, width3, avHeight), Printing.LabelFont, ref IsClipped);
            Printing.PrintString(g, label2.Text, new Rectangle(p.X + Printing.Offset + width3, p.Y + Printing.Offset + PrintHeight, width3, avHeight), Printing.LabelFont, ref IsClipped);
            PrintHeight += nHeight;
            avHeight -= nHeight;
            if (IsClipped)
                return false;

            // мЦПВ и допълнителен ЦПВ код
            int nHeight1;
            int nHeight2;

            // Each column prints two lines, main code and additional codes, with their on-screen
            // labels; old codes go in the left half and new codes in the right half, at the same
            // Y.
            StringBuilder sbOld = new StringBuilder();
            sbOld.Append(string.Format("{0} {1}\n", lblMCPV1.Text, MCPV1));
            sbOld.Append(string.Format("{0} {1}", lblSCPV1.Text, SCPV1));
            nHeight1 = Printing.PrintString(g, sbOld.ToString(), new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, width3, avHeight), Printing.TextFont, ref IsClipped);

            StringBuilder sbNew = new StringBuilder();
            sbNew.Append(string.Format("{0} {1}\n", lblMCPV2.Text, MCPV2));
            sbNew.Append(string.Format("{0} {1}", lblSCPV2.Text, SCPV2));
            nHeight2 = Printing.PrintString(g, sbNew.ToString(), new Rectangle(p.X + Printing.Offset + width3, p.Y + Printing.Offset + PrintHeight, width3, avHeight), Printing.TextFont, ref IsClipped);

            // The taller of the two columns sets the advance, so the next line clears both.
            nHeight = Math.Max(nHeight1, nHeight2);
            PrintHeight += nHeight;
            avHeight -= nHeight;

            // рисуване на линиите разделящи колоните старо/ново
            g.DrawLine(new Pen(Printing.BorderColor, 1),
                p.X + width3,
                p.Y + Printing.Offset + iPrintHeight,
                p.X + width3,
                p.Y + Printing.Offset + PrintHeight);
            // The divider is already drawn when this check returns, so a clipped block still shows
            // it.
            if (IsClipped)
                return false;


            // черта
            g.DrawLine(new Pen(Printing.BorderColor, 1),
                p.X,
                p.Y + Printing.Offset + PrintHeight,
                p.X + width,
                p.Y + Printing.Offset + PrintHeight);

            // Reached only when every row fit; the closing rule is drawn just below the code rows.
            return true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Besides the container, the Click handlers wired in InitializeComponent are unhooked. The
        /// tooltip block runs at most once because ttClear is set to null after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            btnDelete.Click -= btnDelete_Click;
            btnCPV1.Click -= btnCPV1_Click;
            btnCPV2.Click -= btnCPV2_Click;
            btnSCPV1.Click -= btnSCPV1_Click;
            btnSCPV2.Click -= btnSCPV2_Click;
            if (ttClear != null)
            {
                ttClear.RemoveAll();
                ttClear.Dispose();
                ttClear = null;
            }

            base.Dispose(disposing);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The delete button passes its EventArgs straight to BaseDeleteEvent; this control
            // does no other handling.
            BaseDeleteEvent(e);
        }

        /// <summary>
        /// Проверка дали е селектиран основен CPV код на старите код
        /// </summary>
        /// <returns></returns>
        private bool checkEmptyMCPV1()
        {
            // Guards the additional-code picker for the old column: it warns, moves focus to the
            // empty main code box and returns false.
            if (txtMCPV1.Text.Length == 0)
            {
                MessageBoxEx.Show(ResMan.GetString("errCtrlCPVNoCodes"),
                    "",
                    MessageBoxIcon.Exclamation,
                    MessageBoxButtons.OK);
                txtMCPV1.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Проверка дали е селектиран основен CPV код на новите код
        /// </summary>
        /// <returns></returns>
        private bool checkEmptyMCPV2()
        {
            // Same guard as checkEmptyMCPV1, for the new column's main code.
            if (txtMCPV2.Text.Length == 0)
            {
                MessageBoxEx.Show(ResMan.GetString("errCtrlCPVNoCodes"),
                    "",
                    MessageBoxIcon.Exclamation,
                    MessageBoxButtons.OK);
                txtMCPV2.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// добавя допълнителните ЦПВ кодове със запетайка
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSCPV1_Click(object sender, EventArgs e)
        {
            // Additional codes can only be picked once a main code exists, because the picker is
            // given the "code: description" of that main code.
            if (checkEmptyMCPV1())
            {
                string mselected = txtMCPV1.Text + ": " + lblMCPV1Desc.Text;
                SCPVPicker scpv = new SCPVPicker(txtSCPV1.Text, mselected);
                // Caps the selection at 20 additional codes.
                scpv.MaxItems = 20;
                scpv.ShowDialog();
                if (scpv.isSelected)
                {
                    string CPVSeqR = "";
                    string thisCPV = "";
                    // Each list item reads "code: description", and only the part before the first
                    // colon is kept; the parts are joined with ", ". For example, "45100000-8: a"
                    // and "45200000-9: b" become "45100000-8, 45200000-9", the format getCPVXML
                    // splits. A confirmed empty list clears the box.
                    for (int i = 0; i < scpv.lbSelect.Items.Count; i++)
                    {
                        if (i > 0)
                        {
                            CPVSeqR = CPVSeqR + ", ";
                        }
                        thisCPV = scpv.lbSelect.Items[i].ToString();
                        CPVSeqR = CPVSeqR + thisCPV.Substring(0, thisCPV.IndexOf(":"));
                    }
                    txtSCPV1.Text = CPVSeqR;
                }
            }
        }

        /// <summary>
        /// добавя допълнителните ЦПВ кодове със запетайка
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSCPV2_Click(object sender, EventArgs e)
        {
            // Mirror of btnSCPV1_Click for the new column, reading txtMCPV2/lblMCPV2Desc and
            // writing txtSCPV2.
            if (checkEmptyMCPV2())
            {
                string mselected = txtMCPV2.Text + ": " + lblMCPV2Desc.Text;
                SCPVPicker scpv = new SCPVPicker(txtSCPV2.Text, mselected);
                scpv.MaxItems = 20;
                scpv.ShowDialog();
                if (scpv.isSelected)
                {
                    string CPVSeqR = "";
                    string thisCPV = "";
                    for (int i = 0; i < scpv.lbSelect.Items.Count; i++)
                    {
                        if (i > 0)
                        {
                            CPVSeqR = CPVSeqR + ", ";
                        }
                        thisCPV = scpv.lbSelect.Items[i].ToString();
                        CPVSeqR = CPVSeqR + thisCPV.Substring(0, thisCPV.IndexOf(":"));
                    }
                    txtSCPV2.Text = CPVSeqR;
                }
            }
        }

        private void btnCPV1_Click(object sender, EventArgs e)
        {
            // MaxItems 1 limits the choice to a single main code; the loop takes the first item
            // and breaks.
            MCPVPicker mcpv = new MCPVPicker("");
            mcpv.MaxItems = 1;
            mcpv.ShowDialog();
            if (mcpv.isSelected)
            {
                for (int i = 0; i < mcpv.lbSelect.Items.Count; i++)
                {
                    string thisCPV = mcpv.lbSelect.Items[i].ToString();
                    // The code before the colon goes to the text box, and the trimmed description
                    // after it goes to the hidden label, which the additional-code picker later
                    // shows as context. Picking a new main code leaves txtSCPV1 unchanged.
                    txtMCPV1.Text = thisCPV.Substring(0, thisCPV.IndexOf(":"));
                    lblMCPV1Desc.Text = thisCPV.Substring(thisCPV.IndexOf(":") + 1).Trim();
                    break;
                }
            }
        }

        /// <summary>
        /// Mirror of btnCPV1_Click for the new column.
        /// </summary>
        private void btnCPV2_Click(object sender, EventArgs e)
        {
            MCPVPicker mcpv = new MCPVPicker("");
            mcpv.MaxItems = 1;
            mcpv.ShowDialog();
            if (mcpv.isSelected)
            {
                for (int i = 0; i < mcpv.lbSelect.Items.Count; i++)
                {
                    string thisCPV = mcpv.lbSelect.Items[i].ToString();
                    txtMCPV2.Text = thisCPV.Substring(0, thisCPV.IndexOf(":"));
                    lblMCPV2Desc.Text = thisCPV.Substring(thisCPV.IndexOf(":") + 1).Trim();
                    break;
                }
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// The layout has two columns: old values at x=3 and new values at x=345. The code boxes
        /// are ReadOnly and the description labels are invisible, so the picker handlers are the
        /// only on-screen way to change the codes.
        /// </summary>
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtLotNo;
        private System.Windows.Forms.Label lblLotNo;
        private System.Windows.Forms.ComboBox cbSectionNo;
        private System.Windows.Forms.Label lblSectionNo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ToolTip ttClear;
        private System.Windows.Forms.Label lblMCPV1;
        private System.Windows.Forms.Label lblMCPV2;
        private System.Windows.Forms.Label lblSCPV1;
        private System.Windows.Forms.Label lblSCPV2;
        private System.Windows.Forms.TextBox txtMCPV1;
        private System.Windows.Forms.TextBox txtSCPV1;
        private System.Windows.Forms.TextBox txtSCPV2;
        private System.Windows.Forms.TextBox txtMCPV2;
        private System.Windows.Forms.Button btnSCPV1;
        private System.Windows.Forms.Button btnSCPV2;
        private System.Windows.Forms.Label lblMCPV1Desc;
        private System.Windows.Forms.Label lblMCPV2Desc;
        private System.Windows.Forms.Button btnCPV1;
        private System.Windows.Forms.Button btnCPV2;

        /// <summary>
        /// Creates and places the controls and wires the Click handlers that Dispose later removes;
        /// ttClear is created inside components, so disposing the container also reaches it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtLotNo = new System.Windows.Forms.TextBox();
            this.lblLotNo = new System.Windows.Forms.Label();
            this.cbSectionNo = new System.Windows.Forms.ComboBox();
            this.lblSectionNo = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnDelete = new System.Windows.Forms.Button();
            this.ttClear = new System.Windows.Forms.ToolTip(this.components);
            this.lblMCPV1 = new System.Windows.Forms.Label();
            this.lblMCPV2 = new System.Windows.Forms.Label();
            this.lblSCPV1 = new System.Windows.Forms.Label();
            this.lblSCPV2 = new System.Windows.Forms.Label();
            this.txtMCPV1 = new System.Windows.Forms.TextBox();
            this.txtSCPV1 = new System.Windows.Forms.TextBox();
            this.txtSCPV2 = new System.Windows.Forms.TextBox();
            this.txtMCPV2 = new System.Windows.Forms.TextBox();
            this.btnSCPV1 = new System.Windows.Forms.Button();
            this.btnSCPV2 = new System.Windows.Forms.Button();
            this.lblMCPV1Desc = new System.Windows.Forms.Label();
            this.lblMCPV2Desc = new System.Windows.Forms.Label();
            this.btnCPV1 = new System.Windows.Forms.Button();
            this.btnCPV2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(269, 32);
            this.txtTitle.MaxLength = 200;
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(379, 20);
            this.txtTitle.TabIndex = 25;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(236, 13);
            this.label3.TabIndex = 24;
            this.label3.Text = "Част от текста, която трябва да се промени:";
            // 
            // txtLotNo
            // 
            this.txtLotNo.Location = new System.Drawing.Point(406, 5);
            this.txtLotNo.MaxLength = 100;
            this.txtLotNo.Name = "txtLotNo";
            this.txtLotNo.Size = new System.Drawing.Size(157, 20);
            this.txtLotNo.TabIndex = 23;
            // 
            // lblLotNo
            // 
            this.lblLotNo.AutoSize = true;
            this.lblLotNo.Location = new System.Drawing.Point(269, 8);
            this.lblLotNo.Name = "lblLotNo";
            this.lblLotNo.Size = new System.Drawing.Size(131, 13);
            this.lblLotNo.TabIndex = 22;
            this.lblLotNo.Text = "Обособена позиция №: ²";
            // 
            // cbSectionNo
            // 
            this.cbSectionNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSectionNo.FormattingEnabled = true;
            this.cbSectionNo.Location = new System.Drawing.Point(107, 5);
            this.cbSectionNo.Name = "cbSectionNo";
            this.cbSectionNo.Size = new System.Drawing.Size(132, 21);
            this.cbSectionNo.TabIndex = 21;
            // 
            // lblSectionNo
            // 
            this.lblSectionNo.AutoSize = true;
            this.lblSectionNo.Location = new System.Drawing.Point(3, 8);
            this.lblSectionNo.Name = "lblSectionNo";
            this.lblSectionNo.Size = new System.Drawing.Size(98, 13);
            this.lblSectionNo.TabIndex = 20;
            this.lblSectionNo.Text = "Номер на раздел:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(345, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 19;
            this.label2.Text = "Да се чете:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Вместо:";
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(654, 51);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(23, 23);
            this.btnDelete.TabIndex = 17;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // lblMCPV1
            // 
            this.lblMCPV1.AutoSize = true;
            this.lblMCPV1.Location = new System.Drawing.Point(3, 80);
            this.lblMCPV1.Name = "lblMCPV1";
            this.lblMCPV1.Size = new System.Drawing.Size(99, 13);
            this.lblMCPV1.TabIndex = 26;
            this.lblMCPV1.Text = "Основен CPV код:";
            // 
            // lblMCPV2
            // 
            this.lblMCPV2.AutoSize = true;
            this.lblMCPV2.Location = new System.Drawing.Point(345, 80);
            this.lblMCPV2.Name = "lblMCPV2";
            this.lblMCPV2.Size = new System.Drawing.Size(99, 13);
            this.lblMCPV2.TabIndex = 27;
            this.lblMCPV2.Text = "Основен CPV код:";
            // 
            // lblSCPV1
            // 
            this.lblSCPV1.AutoSize = true;
            this.lblSCPV1.Location = new System.Drawing.Point(3, 103);
            this.lblSCPV1.Name = "lblSCPV1";
            this.lblSCPV1.Size = new System.Drawing.Size(136, 13);
            this.lblSCPV1.TabIndex = 28;
            this.lblSCPV1.Text = "Допълнителен CPV код: ²";
            // 
            // lblSCPV2
            // 
            this.lblSCPV2.AutoSize = true;
            this.lblSCPV2.Location = new System.Drawing.Point(345, 103);
            this.lblSCPV2.Name = "lblSCPV2";
            this.lblSCPV2.Size = new System.Drawing.Size(136, 13);
            this.lblSCPV2.TabIndex = 29;
            this.lblSCPV2.Text = "Допълнителен CPV код: ²";
            // 
            // txtMCPV1
            // 
            this.txtMCPV1.BackColor = System.Drawing.Color.White;
            this.txtMCPV1.Location = new System.Drawing.Point(145, 77);
            this.txtMCPV1.Name = "txtMCPV1";
            this.txtMCPV1.ReadOnly = true;
            this.txtMCPV1.Size = new System.Drawing.Size(86, 20);
            this.txtMCPV1.TabIndex = 30;
            // 
            // txtSCPV1
            // 
            this.txtSCPV1.BackColor = System.Drawing.Color.White;
            this.txtSCPV1.Location = new System.Drawing.Point(145, 100);
            this.txtSCPV1.Name = "txtSCPV1";
            this.txtSCPV1.ReadOnly = true;
            this.txtSCPV1.Size = new System.Drawing.Size(86, 20);
            this.txtSCPV1.TabIndex = 31;
            // 
            // txtSCPV2
            // 
            this.txtSCPV2.BackColor = System.Drawing.Color.White;
            this.txtSCPV2.Location = new System.Drawing.Point(487, 100);
            this.txtSCPV2.Name = "txtSCPV2";
            this.txtSCPV2.ReadOnly = true;
            this.txtSCPV2.Size = new System.Drawing.Size(86, 20);
            this.txtSCPV2.TabIndex = 33;
            // 
            // txtMCPV2
            // 
            this.txtMCPV2.BackColor = System.Drawing.Color.White;
            this.txtMCPV2.Location = new System.Drawing.Point(487, 77);
            this.txtMCPV2.Name = "txtMCPV2";
            this.txtMCPV2.ReadOnly = true;
            this.txtMCPV2.Size = new System.Drawing.Size(86, 20);
            this.txtMCPV2.TabIndex = 32;
            // 
            // btnSCPV1
            // 
            this.btnSCPV1.Location = new System.Drawing.Point(237, 100);
            this.btnSCPV1.Name = "btnSCPV1";
            this.btnSCPV1.Size = new System.Drawing.Size(20, 20);
            this.btnSCPV1.TabIndex = 34;
            this.btnSCPV1.UseVisualStyleBackColor = true;
            this.btnSCPV1.Click += new System.EventHandler(this.btnSCPV1_Click);
            // 
            // btnSCPV2
            // 
            this.btnSCPV2.Location = new System.Drawing.Point(579, 100);
            this.btnSCPV2.Name = "btnSCPV2";
            this.btnSCPV2.Size = new System.Drawing.Size(20, 20);
            this.btnSCPV2.TabIndex = 35;
            this.btnSCPV2.UseVisualStyleBackColor = true;
            this.btnSCPV2.Click += new System.EventHandler(this.btnSCPV2_Click);
            // 
            // lblMCPV1Desc
            // 
            this.lblMCPV1Desc.AutoSize = true;
            this.lblMCPV1Desc.Location = new System.Drawing.Point(284, 79);
            this.lblMCPV1Desc.Name = "lblMCPV1Desc";
            this.lblMCPV1Desc.Size = new System.Drawing.Size(0, 13);
            this.lblMCPV1Desc.TabIndex = 36;
            this.lblMCPV1Desc.Visible = false;
            // 
            // lblMCPV2Desc
            // 
            this.lblMCPV2Desc.AutoSize = true;
            this.lblMCPV2Desc.Location = new System.Drawing.Point(620, 80);
            this.lblMCPV2Desc.Name = "lblMCPV2Desc";
            this.lblMCPV2Desc.Size = new System.Drawing.Size(0, 13);
            this.lblMCPV2Desc.TabIndex = 37;
            this.lblMCPV2Desc.Visible = false;
            // 
            // btnCPV1
            // 
            this.btnCPV1.BackColor = System.Drawing.SystemColors.Control;
            this.btnCPV1.Location = new System.Drawing.Point(237, 77);
            this.btnCPV1.Name = "btnCPV1";
            this.btnCPV1.Size = new System.Drawing.Size(20, 20);
            this.btnCPV1.TabIndex = 38;
            this.btnCPV1.UseVisualStyleBackColor = false;
            this.btnCPV1.Click += new System.EventHandler(this.btnCPV1_Click);
            // 
            // btnCPV2
            // 
            this.btnCPV2.BackColor = System.Drawing.SystemColors.Control;
            this.btnCPV2.Location = new System.Drawing.Point(579, 77);
            this.btnCPV2.Name = "btnCPV2";
            this.btnCPV2.Size = new System.Drawing.Size(20, 20);
            this.btnCPV2.TabIndex = 39;
            this.btnCPV2.UseVisualStyleBackColor = false;
            this.btnCPV2.Click += new System.EventHandler(this.btnCPV2_Click);
            // 
            // CPVCorrectionV5
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.btnCPV2);
            this.Controls.Add(this.btnCPV1);
            this.Controls.Add(this.lblMCPV2Desc);
            this.Controls.Add(this.lblMCPV1Desc);
            this.Controls.Add(this.btnSCPV2);
            this.Controls.Add(this.btnSCPV1);
            this.Controls.Add(this.txtSCPV2);
            this.Controls.Add(this.txtMCPV2);
            this.Controls.Add(this.txtSCPV1);
            this.Controls.Add(this.txtMCPV1);
            this.Controls.Add(this.lblSCPV2);
            this.Controls.Add(this.lblSCPV1);
            this.Controls.Add(this.lblMCPV2);
            this.Controls.Add(this.lblMCPV1);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtLotNo);
            this.Controls.Add(this.lblLotNo);
            this.Controls.Add(this.cbSectionNo);
            this.Controls.Add(this.lblSectionNo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnDelete);
            this.Name = "CPVCorrectionV5";
            this.Size = new System.Drawing.Size(678, 129);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Fields

        /// <summary>
        /// Container created in InitializeComponent that owns the tooltip; Dispose disposes it when
        /// disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
