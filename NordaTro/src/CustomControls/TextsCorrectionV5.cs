/*
 * Provides an editable row for one text correction (section, lot, the text to change, old text and
 * new text), plus a base control that holds the shared contract. The constructor binds the section
 * combo to a lookup list, and every property reads from or writes to a child control. IsValid,
 * IsEmpty and GetData all go through the trimmed property getters, and GetData turns them into an
 * escaped XML fragment. Print lays the same fields onto a Graphics surface row by row, advancing
 * the caller's ref counters, and stops with false as soon as a row is clipped. The delete button
 * forwards its click as the base class's OnDeleteEvent.
 */
using System;
using System.Windows.Forms;
using TELVEVEL.Common;
using System.Drawing;

namespace NordaTro.CustomControls {
    /// <summary>
    /// Its virtual members supply defaults that a subclass replaces: valid, not empty, empty data,
    /// and printing that succeeds without drawing. The three properties keep their values in
    /// private fields here, while TextsCorrectionV5 overrides them to read and write its controls
    /// instead.
    /// </summary>
    public class CorrectionV5 : System.Windows.Forms.UserControl {
        public delegate void DeleteEvent(object source, System.EventArgs e);

        public CorrectionV5() : base() { }
        public virtual void SetInitialFocus() { }
        public virtual bool IsValid() { return true; }
        public virtual bool IsEmpty() { return false; }
        public virtual String GetData() { return ""; }
        public virtual bool Print(Graphics g, Point p, int width, ref int avHeight, ref int PrintHeight, ref Boolean IsClipped) { return true; }

        public virtual String SectionNo {
            get { return this.secNo; }
            set { this.secNo = value; }
        }
        private String secNo;

        public virtual String TextTitle {
            get { return this.TitTxt; }
            set { this.TitTxt = value; }
        }
        private String TitTxt;

        public virtual String LotNo {
            get { return this.LotN; }
            set { this.LotN = value; }
        }
        private String LotN;

        public event DeleteEvent OnDeleteEvent;

        /// <summary>
        /// Raises OnDeleteEvent with this control as the source; the null check skips the call when
        /// nobody has subscribed.
        /// </summary>
        protected virtual void BaseDeleteEvent(System.EventArgs e) {
            if (this.OnDeleteEvent != null) OnDeleteEvent(this, e);
        }
    }

    public class TextsCorrectionV5 : CorrectionV5 {
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.TextBox txtText2;
        private System.Windows.Forms.TextBox txtText1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblSectionNo;
        private System.Windows.Forms.ComboBox cbSectionNo;
        private System.Windows.Forms.Label lblLotNo;
        private System.Windows.Forms.TextBox txtLotNo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.ToolTip ttClear;
        private System.ComponentModel.IContainer components = null;

        public TextsCorrectionV5() : base() {
            InitializeComponent();
            // This binding has to follow InitializeComponent, because that is where cbSectionNo is
            // created; the combo shows each entry's Value, and SectionNo works with its Key.
            this.cbSectionNo.DataSource = TELVEVEL.Common.CommonData.Instance.GetNom("CORRECTION_GROUP_ID");
            this.cbSectionNo.ValueMember = "Key";
            this.cbSectionNo.DisplayMember = "Value";
            this.btnDelete.Image = TELVEVEL.Common.Resources.ResMan.GetImage("garbage16x16.png");
            this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // Replaces the 23x23 size that InitializeComponent gave the button.
            this.btnDelete.Size = new System.Drawing.Size(20, 20);
            ttClear.SetToolTip(this.btnDelete, "Изтриване на корекция");
        }

        public override void SetInitialFocus() {
            this.txtTitle.Focus();
        }

        public override bool IsValid() {
            // Both getters trim, so whitespace alone in both boxes makes the correction invalid;
            // section, lot and title play no part in this check.
            return (Text1.Length > 0 || Text2.Length > 0);
        }

        public override bool IsEmpty() {
            // The section choice is not tested, so a control with only a section selected still
            // counts as empty.
            return (this.TextTitle.Length == 0 && this.LotNo.Length == 0 && this.Text1.Length == 0 && this.Text2.Length == 0);
        }

        public override String GetData() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("<correction type=\"text\">");
            // SecurityElement.Escape turns &, <, >, quotes and apostrophes into entities, so a
            // title typed as a<b is written as a&lt;b inside the element.
            sb.Append(String.Format("<section>{0}</section>", System.Security.SecurityElement.Escape(this.SectionNo)));
            sb.Append(String.Format("<lot>{0}</lot>", System.Security.SecurityElement.Escape(this.LotNo)));
            sb.Append(String.Format("<title>{0}</title>", System.Security.SecurityElement.Escape(this.TextTitle)));
            sb.Append(String.Format("<text_old>{0}</text_old><text_new>{1}</text_new>", System.Security.SecurityElement.Escape(this.Text1), System.Security.SecurityElement.Escape(this.Text2)));
            sb.Append("</correction>");
            return sb.ToString();
        }

        public override bool Print(Graphics g, Point p, int width, ref int avHeight, ref int PrintHeight, ref Boolean IsClipped) {
            // Example: width 600 and an Offset of 10 give effWidth 580, colWidth15 116, colWidth14
            // 145 and colWidth12 290, so the lot label spans 290..464 and the lot value fills the
            // last 116.
            int effWidth = width - 2 * Printing.Offset;
            int colWidth15 = effWidth / 5;
            int colWidth14 = effWidth / 4;
            int colWidth12 = effWidth / 2;
            int h1, h2;

            h1 = Printing.PrintString(g, this.lblSectionNo.Text, new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, colWidth14, avHeight), Printing.LabelFont, ref IsClipped);
            Printing.PrintString(g, this.SectionNo, new Rectangle(p.X + Printing.Offset + colWidth14, p.Y + Printing.Offset + PrintHeight, colWidth14, avHeight), Printing.TextFont, ref IsClipped);
            Printing.PrintString(g, this.lblLotNo.Text, new Rectangle(p.X + Printing.Offset + colWidth12, p.Y + Printing.Offset + PrintHeight, colWidth12 - colWidth15, avHeight), Printing.LabelFont, ref IsClipped);
            Printing.PrintString(g, this.LotNo, new Rectangle(p.X + Printing.Offset + (effWidth - colWidth15), p.Y + Printing.Offset + PrintHeight, colWidth15, avHeight), Printing.TextFont, ref IsClipped);
            // Only the section label's height (h1) moves the row down; the heights of the other
            // three cells in this row are not counted.
            PrintHeight += h1; avHeight -= h1;
            // On clipping it returns at once, with PrintHeight and avHeight already advanced past
            // the rows that were printed, so the caller sees through the ref parameters how far it
            // got.
            if (IsClipped) return false;

            h1 = Printing.PrintString(g, this.label3.Text, new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, effWidth, avHeight), Printing.LabelFont, ref IsClipped);
            PrintHeight += h1; avHeight -= h1;
            if (IsClipped) return false;

            h1 = Printing.PrintString(g, this.TextTitle, new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, effWidth, avHeight), Printing.TextFont, ref IsClipped);
            PrintHeight += h1; avHeight -= h1;
            if (IsClipped) return false;

            //borders
            g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, p.X + width, p.Y + Printing.Offset + PrintHeight);
            // Remembers the top of the two-column block so the vertical divider drawn later starts
            // here.
            int hInit = PrintHeight;

            //labels
            h1 = Printing.PrintString(g, this.label1.Text, new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, colWidth12, avHeight), Printing.LabelFont, ref IsClipped);
            Printing.PrintString(g, this.label2.Text, new Rectangle(p.X + Printing.Offset + colWidth12, p.Y + Printing.Offset + PrintHeight, colWidth12, avHeight), Printing.LabelFont, ref IsClipped);
            PrintHeight += h1; avHeight -= h1;
            if (IsClipped) return false;

            h1 = Printing.PrintString(g, this.Text1, new Rectangle(p.X + Printing.Offset, p.Y + Printing.Offset + PrintHeight, colWidth12, avHeight), Printing.TextFont, ref IsClipped);
            h2 = Printing.PrintString(g, this.Text2, new Rectangle(p.X + Printing.Offset + colWidth12, p.Y + Printing.Offset + PrintHeight, colWidth12, avHeight), Printing.TextFont, ref IsClipped);

            // The taller column sets the row height, e.g. heights of 40 and 65 advance PrintHeight
            // by 65.
            int h3 = Math.Max(h1, h2);
            PrintHeight += h3; avHeight -= h3;

            // Drawn before the clip check, so the divider covers the two-column block even when
            // that block was clipped.
            g.DrawLine(new Pen(Printing.BorderColor, 1), p.X + colWidth12, p.Y + Printing.Offset + hInit, p.X + colWidth12, p.Y + Printing.Offset + PrintHeight);
            if (IsClipped) return false;

            g.DrawLine(new Pen(Printing.BorderColor, 1), p.X, p.Y + Printing.Offset + PrintHeight, p.X + width, p.Y + Printing.Offset + PrintHeight);

            return true;
        }

        public override String SectionNo {
            get {
                // SelectedValue holds the Key of the chosen item, and the cast expects that key to
                // be a string.
                return (String)cbSectionNo.SelectedValue;
            }
            set {
                cbSectionNo.SelectedValue = value;
            }
        }

        public override String TextTitle {
            get {
                // The four text getters trim what they read, while the setters store the value
                // unchanged.
                return this.txtTitle.Text.Trim();
            }
            set {
                this.txtTitle.Text = value;
            }
        }

        public override String LotNo {
            get {
                return this.txtLotNo.Text.Trim();
            }
            set {
                this.txtLotNo.Text = value;
            }
        }

        public String Text1 {
            get {
                return this.txtText1.Text.Trim();
            }
            set {
                this.txtText1.Text = value;
            }
        }

        public String Text2 {
            get {
                return this.txtText2.Text.Trim();
            }
            set {
                this.txtText2.Text = value;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            // Besides the container, it unhooks the delete handler and disposes the tooltip;
            // setting ttClear to null makes a second Dispose skip that step.
            this.btnDelete.Click -= new System.EventHandler(this.btnDelete_Click);
            if (this.ttClear != null) {
                this.ttClear.RemoveAll();
                this.ttClear.Dispose();
                this.ttClear = null;
            }
            base.Dispose(disposing);
        }

        private void btnDelete_Click(object sender, System.EventArgs e) {
            // Forwards the click so that this control, not the button, is the source of
            // OnDeleteEvent.
            base.BaseDeleteEvent(e);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.btnDelete = new System.Windows.Forms.Button();
            this.txtText2 = new System.Windows.Forms.TextBox();
            this.txtText1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblSectionNo = new System.Windows.Forms.Label();
            this.cbSectionNo = new System.Windows.Forms.ComboBox();
            this.lblLotNo = new System.Windows.Forms.Label();
            this.txtLotNo = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.ttClear = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(654, 51);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(23, 23);
            this.btnDelete.TabIndex = 8;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // txtText2
            // 
            this.txtText2.Location = new System.Drawing.Point(329, 76);
            this.txtText2.MaxLength = 1000;
            this.txtText2.Multiline = true;
            this.txtText2.Name = "txtText2";
            this.txtText2.Size = new System.Drawing.Size(320, 60);
            this.txtText2.TabIndex = 7;
            // 
            // txtText1
            // 
            this.txtText1.Location = new System.Drawing.Point(6, 76);
            this.txtText1.MaxLength = 1000;
            this.txtText1.Multiline = true;
            this.txtText1.Name = "txtText1";
            this.txtText1.Size = new System.Drawing.Size(320, 60);
            this.txtText1.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 57);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Вместо:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(326, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Да се чете:";
            // 
            // lblSectionNo
            // 
            this.lblSectionNo.AutoSize = true;
            this.lblSectionNo.Location = new System.Drawing.Point(3, 8);
            this.lblSectionNo.Name = "lblSectionNo";
            this.lblSectionNo.Size = new System.Drawing.Size(98, 13);
            this.lblSectionNo.TabIndex = 11;
            this.lblSectionNo.Text = "Номер на раздел:";
            // 
            // cbSectionNo
            // 
            this.cbSectionNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSectionNo.FormattingEnabled = true;
            this.cbSectionNo.Location = new System.Drawing.Point(107, 5);
            this.cbSectionNo.Name = "cbSectionNo";
            this.cbSectionNo.Size = new System.Drawing.Size(132, 21);
            this.cbSectionNo.TabIndex = 12;
            // 
            // lblLotNo
            // 
            this.lblLotNo.AutoSize = true;
            this.lblLotNo.Location = new System.Drawing.Point(269, 8);
            this.lblLotNo.Name = "lblLotNo";
            this.lblLotNo.Size = new System.Drawing.Size(131, 13);
            this.lblLotNo.TabIndex = 13;
            this.lblLotNo.Text = "Обособена позиция №: ²";
            // 
            // txtLotNo
            // 
            this.txtLotNo.Location = new System.Drawing.Point(406, 5);
            this.txtLotNo.MaxLength = 100;
            this.txtLotNo.Name = "txtLotNo";
            this.txtLotNo.Size = new System.Drawing.Size(157, 20);
            this.txtLotNo.TabIndex = 14;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(236, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Част от текста, която трябва да се промени:";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(269, 32);
            this.txtTitle.MaxLength = 200;
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(379, 20);
            this.txtTitle.TabIndex = 16;
            // 
            // TextsCorrectionV5
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtLotNo);
            this.Controls.Add(this.lblLotNo);
            this.Controls.Add(this.cbSectionNo);
            this.Controls.Add(this.lblSectionNo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.txtText2);
            this.Controls.Add(this.txtText1);
            this.Name = "TextsCorrectionV5";
            this.Size = new System.Drawing.Size(680, 144);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }


}
