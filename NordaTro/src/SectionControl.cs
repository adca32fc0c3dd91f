/*
 * Shows a section title in a top-docked strip and hands out the inherited pnlControlPanel so other
 * controls can be placed inside the section. A caller sets Label, optionally calls
 * SetSectionLabel, and then calls SetSectionHeight with the content height; DrawSection then sizes
 * the title strip, the whole control and the inner panel from that height. Print draws only the
 * title. It marks the control clipped when too little page space is left. Type, SectionSetID,
 * SectionGroups, RefID, PrintEmpty and NoPrint are stored values that this class itself never
 * reads.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;

namespace NordaTro
{
    public class SectionControl : BaseControl
    {
        #region formDesigner
        private System.Windows.Forms.Label lblSectionTitle;
        private System.Windows.Forms.Panel pnl;
        #endregion
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Drawing.Graphics g;

        // Dynamic implementation - Data structures
        private string sectionSetID = null;
        private ArrayList sectionGroups = new ArrayList();
        private string type;
        private string refID = null;
        /// <summary>
        /// Holds the plain title given through Label, so SetSectionLabel can rebuild the displayed
        /// text from it instead of adding a second suffix to an earlier one.
        /// </summary>
        private string label = null;

        private bool printEmpty = true;
        private bool noPrint = true;
        /// <summary>
        /// The Graphics passed here is kept and used by DrawSection for measuring, so it must still
        /// be usable when SetSectionHeight is called.
        /// </summary>
        public SectionControl(Graphics g)
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
            this.g = g;
        }

        /// <summary>
        /// The getter returns the displayed text, which includes the suffix after SetSectionLabel,
        /// while the setter also stores the value in label; writing Label = Label after
        /// SetSectionLabel therefore makes the suffix part of the base title.
        /// </summary>
        public string Label
        {
            get { return lblSectionTitle.Text; }
            set
            {
                lblSectionTitle.Text = value;
                label = value;
            }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public string SectionSetID
        {
            get { return sectionSetID; }
            set { sectionSetID = value; }
        }

        public ArrayList SectionGroups
        {
            get { return sectionGroups; }
            set { sectionGroups = value; }
        }

        public string RefID
        {
            get { return refID; }
            set { refID = value; }
        }

        public bool PrintEmpty // If the control should be printed alone if not empty
        {
            get { return printEmpty; }
            set { printEmpty = value; }
        }

        public bool NoPrint
        {
            get { return noPrint; }
            set { noPrint = value; }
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
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnl holds the title label but is not added to this control here; it becomes part of the
        /// control tree only when DrawSection adds it to pnlControlPanel.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSectionTitle = new System.Windows.Forms.Label();
            this.pnl = new System.Windows.Forms.Panel();
            this.pnl.SuspendLayout();
            // 
            // lblSectionTitle
            // 
            this.lblSectionTitle.Location = new System.Drawing.Point(16, 24);
            this.lblSectionTitle.Name = "lblSectionTitle";
            this.lblSectionTitle.Size = new System.Drawing.Size(800, 23);
            this.lblSectionTitle.TabStop = false;
            // 
            // pnl
            // 
            this.pnl.Controls.Add(this.lblSectionTitle);
            this.pnl.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl.Location = new System.Drawing.Point(0, 0);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(850, 56);
            this.pnl.TabStop = false;
            // 
            // SectionControl
            // 
            this.Name = "SectionControl";
            this.Size = new System.Drawing.Size(896, 176);
            this.pnl.ResumeLayout(false);

        }
        #region ControlFunctions

        public override void SetFocus()
        {
            pnlControlPanel.Focus();
        }

        /// <summary> Print function for control </summary>
        /// <param name="g">Graphics from the PrintPage event. Needed for the MeasureString function.</param>
        /// <param name="p">Upper left corner of the section.</param>
        /// <param name="width">The width of the section.</param>
        /// <param name="avHeight">Avaible height till the end of the page.</param>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            IsClipped = false;
            PrintHeight = 0;

            SizeF sz = g.MeasureString(lblSectionTitle.Text, SectionFontBold, width, TextFormat);

            // The title is printed only when more than 100 px of the page would remain below it.
            // Example: avHeight 150 and a 30 px title leave 120, so it prints and PrintHeight
            // becomes 30 + Offset; avHeight 120 leaves 90, so IsClipped is set and PrintHeight
            // stays 0.
            if (((((int)sz.Height) <= avHeight))
                && ((avHeight - (int)sz.Height) > 100))
            {
                // print Title
                Rectangle r = new Rectangle(p.X, p.Y + Offset, width, (int)sz.Height);
                g.DrawString(lblSectionTitle.Text, SectionFontBold, new SolidBrush(TextColor), r, TextFormat);
                PrintHeight += (int)sz.Height + Offset;
            }
            else
            {
                IsClipped = true;
            }
        }


        /// <summary>
        /// The title strip is at least 27 px high, grows to the measured label height, and is 0
        /// when the title is empty. Example: height 200 with a 20 px title gives titleHeight 27,
        /// ControlHeight 237 and an inner panel 227 px high.
        /// </summary>
        private void DrawSection(int height)
        {
            int titleHeight = 24 + 3;

            int lblWidth = 700;
            Font lblFontBold = new Font(Font.FontFamily, 10, FontStyle.Bold);

            // Section Title
            SizeF lblTitleSize = g.MeasureString(this.lblSectionTitle.Text, lblFontBold, lblWidth);
            this.lblSectionTitle.Font = lblFontBold;
            this.lblSectionTitle.Size = new System.Drawing.Size(lblWidth, (int)lblTitleSize.Height);
            this.lblSectionTitle.Location = new Point(20, 0);


            if (lblSectionTitle.Height > titleHeight)
            {
                titleHeight = lblSectionTitle.Height;
            }

            if (lblSectionTitle.Text.Length == 0)
            {
                // does not print Title
                titleHeight = 0;
            }


            this.pnl.Size = new Size(ControlWidth, titleHeight);
            this.pnl.BackColor = SystemColors.Control;
            pnlControlPanel.Controls.Add(pnl);

            this.ControlHeight = height + titleHeight + 10;

            // draws an empty border outside the control
            this.BaseDraw(this.HasBorder, titleHeight);

            // The outer width is fixed at 760 here, while the title strip and inner panel use
            // ControlWidth.
            this.Size = new Size(760, ControlHeight);

            pnlControlPanel.Size = new Size(ControlWidth, this.ControlHeight - 10);
            pnlControlPanel.BackColor = PanelBackColor;


        }


        #endregion
        #region HelpFunctions
        public Panel ProvidePanel()
        {
            return this.pnlControlPanel;
        }

        /// <summary>Draws the control to the specified height</summary>
        /// <param name="height">Specifies the height of the section.</param>
        public void SetSectionHeight(int height)
        {
            DrawSection(height);
        }

        /// <summary>
        /// Always builds on the stored label, so calling this twice replaces the suffix rather than
        /// stacking it. Example: after Label = "A", calls with "x" and then with "y" leave only the
        /// 'y' suffix after "A".
        /// </summary>
        public void SetSectionLabel(string lbl)
        {
            this.lblSectionTitle.Text = label + " към '" + lbl + "'";
        }
        #endregion


    }
}
