/*
 * Shows and prints two lookup tables fetched through comData.GetNom: a key/value table and a
 * legend of "(key) value" lines. SetProperties loads each table only when its property is present
 * and sets hasTable or hasLegend to match. In the key/value table, a row whose ID is "TITLE" is
 * bold and sets the key-column width for the rows that follow it. ControlLoad creates a pair of
 * labels per row, sized with the constructor's Graphics. Print draws the same rows on a page,
 * stopping at the first clipped row and skipping the legend if the table was cut off.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

using System.Data;

using TELVEVEL.Common;

using NordaTro.CustomControls;

namespace NordaTro
{
	public class TableControl : BaseControl
	{
        /// <summary>
        /// Used only to measure text while ControlLoad builds the labels.
        /// </summary>
        private Graphics g;

        private bool hasTable = false;
        private bool hasLegend = false;

        /// <summary>
        /// Empty until SetProperties loads a table, so without the property the row loops simply do
        /// nothing.
        /// </summary>
        private DataTable tableTable = new DataTable();
        private DataTable legendTable = new DataTable();

        private System.ComponentModel.Container components = null;

        public TableControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
            InitializeComponent();

            this.g = g;
            SetProperties(htProperties);
        }

        private void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("TableNom"))
            {
                tableTable = comData.GetNom(htProperties["TableNom"].ToString());
                hasTable = true;
            }

            if (htProperties.ContainsKey("LegendNom"))
            {
                legendTable = comData.GetNom(htProperties["LegendNom"].ToString());
                hasLegend = true;
            }
        }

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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TableControl
            // 
            this.Name = "TableControl";
            this.Size = new System.Drawing.Size(640, 120);
            this.ResumeLayout(false);

        }

        #region Print

        /// <summary>
        /// Each table row prints its key, then its value in a column offset by x2. Only the value's
        /// height advances PrintHeight.
        /// </summary>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            int pWidth = width - 2 * Offset;
            IsClipped = false;
            PrintHeight = 0;

            int cWidth = pWidth;
            bool isTitle = false;
            bool isBound = false;

            if (hasTable)
            {
                int x1 = p.X + Offset;
                // The key column starts 5 × Offset wide. With Offset 10, a plain row's key sits at
                // p.X+35 and its value at p.X+60, and the value is cWidth-50 wide.
                int x2 = 5 * Offset;
                int xx = 0;
                int xxb = x1 + x2;

                DataRow row;
                foreach (object item in tableTable.Rows)
                {
                    row = item as DataRow;

                    int pWH, pWW;

                    #region Key

                    if (row["ID"] != null && row["ID"].ToString() == "TITLE")
                    {
                        // TextFont is a property of the control, so the font chosen by the last
                        // table row stays set and is reused for the legend rows below.
                        this.TextFont = new Font(this.Font, FontStyle.Bold);
                        isTitle = true;
                        xx = p.X + Offset;
                    }
                    else
                    {
                        this.TextFont = new Font(this.Font, FontStyle.Regular);
                        isTitle = false;
                        xx = p.X + Offset + x2 / 2;
                    }

                    String key = row["Key"].ToString();
                    SizeF size = g.MeasureString(key, TextFont, cWidth);
                    if (isTitle)
                    {
                        // A title row widens the value column to its own key width plus 5. A title
                        // key measuring 120 gives x2 = 125, so later keys start at p.X+Offset+62
                        // and their values at p.X+Offset+125.
                        x2 = (int)size.Width + 5;
                        xxb = x1 + x2;
                    }
                    pWH = Printing.PrintString(g, key, new Rectangle(xx, p.Y + PrintHeight + Offset, cWidth, avHeight), TextFont, ref IsClipped);

                    #endregion

                    #region Value

                    String value = row["Value"].ToString();
                    pWW = Printing.PrintString(g, value, new Rectangle(p.X + Offset + x2, p.Y + PrintHeight + Offset, cWidth - x2, avHeight), TextFont, ref IsClipped);

                    #endregion

                    PrintHeight += pWW;
                    avHeight -= pWW;

                    // The first clipped row ends the table and sets isBound, which suppresses the
                    // legend.
                    if (IsClipped)
                    {
                        isBound = true;
                        break;
                    }
                }
            }

            // This gap between table and legend is added even when there is no table.
            PrintHeight += Offset;
            avHeight -= Offset;
            if (hasLegend && !isBound)
            {
                int x1 = p.X + Offset;
                // Legend keys print at p.X+Offset and values at a fixed p.X+4×Offset, whatever the
                // width of the key.
                int x2 = p.X + 4 * Offset;
                DataRow row;
                foreach (object item in legendTable.Rows)
                {
                    row = item as DataRow;
                    int pWH, pWW;

                    pWH = Printing.PrintString(g, String.Format("({0})", row["Key"].ToString()), new Rectangle(x1, p.Y + PrintHeight + Offset, cWidth, avHeight), TextFont, ref IsClipped);
                    pWW = Printing.PrintString(g, row["Value"].ToString(), new Rectangle(x2, p.Y + PrintHeight + Offset, cWidth - 4 * Offset, avHeight), TextFont, ref IsClipped);

                    PrintHeight += pWW;
                    avHeight -= pWW;

                    if (IsClipped)
                    {
                        break;
                    }
                }
            }

            // Bottom padding is added only when something was printed, and the frame is drawn only
            // when HasBorder is set.
            PrintHeight += PrintHeight > 0 ? Offset : 0;
            if (HasBorder)
            {
                Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
            }
        }

        #endregion

        /// <summary>
        /// Adds labels top-down from Y=20. Each table or legend row advances by its value label's
        /// height plus 5, and 20 is added at the end.
        /// </summary>
        public override void ControlLoad()
        {
            ControlHeight = 20;

            bool isTitle = false;
            int controlWidth = 700;

            Font headerFont = new Font(this.Font, FontStyle.Bold);
            Font textFont = new Font(this.Font, FontStyle.Regular);

            if (hasTable)
            {
                int x1 = 20;
                // Key labels are 40 wide until a title row resets x2. A title measuring 80 gives
                // x2 = 85, so values for it and the rows after it start at X 105.
                int x2 = 40;
                int xx = x1 + x2;

                DataRow row;
                foreach (object item in tableTable.Rows)
                {
                    row = item as DataRow;
                    if (row["ID"] != null && row["ID"].ToString() == "TITLE")
                    {
                        textFont = new Font(this.Font, FontStyle.Bold);
                        isTitle = true;
                    }
                    else
                    {
                        textFont = new Font(this.Font, FontStyle.Regular);
                        isTitle = false;
                    }

                    Label lblKey = new Label();
                    lblKey.Text = row["Key"].ToString();
                    SizeF size = g.MeasureString(lblKey.Text, textFont, controlWidth);
                    if (isTitle) 
                    {
                        x2 = (int)size.Width + 5;
                        xx = x1 + x2;
                    }
                    lblKey.Font = textFont;
                    lblKey.Size = new Size(x2, (int)size.Height);
                    lblKey.TextAlign = ContentAlignment.MiddleCenter;
                    lblKey.Location = new Point(x1, ControlHeight);

                    this.Controls.Add(lblKey);
                    this.Controls.SetChildIndex(lblKey, 0);

                    Label lblValue = new Label();
                    lblValue.Text = row["Value"].ToString();
                    SizeF size1 = g.MeasureString(lblValue.Text, textFont, controlWidth - x2);
                    lblValue.Font = textFont;
                    // The value label is 10 wider than its measured text, within controlWidth
                    // minus the key column.
                    lblValue.Size = new Size((int)size1.Width + 10, (int)size1.Height);
                    lblValue.Location = new Point(xx, ControlHeight);

                    this.Controls.Add(lblValue);
                    this.Controls.SetChildIndex(lblValue, 0);

                    ControlHeight += lblValue.Height + 5;
                }
            }

            ControlHeight += 10;
            // Legend labels reuse textFont as the table loop left it: bold if the last table row
            // was a title, regular otherwise or when there is no table.
            if (hasLegend)
            {
                int x1 = 20;
                int x2 = 40;
                DataRow row;
                foreach (object item in legendTable.Rows)
                {
                    row = item as DataRow;

                    Label lblKey = new Label();
                    lblKey.Text = String.Format("({0})", row["Key"].ToString());
                    SizeF size = g.MeasureString(lblKey.Text, textFont, controlWidth);
                    lblKey.Font = textFont;
                    lblKey.Size = new Size((int)size.Width + 5, (int)size.Height);
                    lblKey.TextAlign = ContentAlignment.MiddleCenter;
                    lblKey.Location = new Point(x1, ControlHeight);

                    this.Controls.Add(lblKey);
                    this.Controls.SetChildIndex(lblKey, 0);

                    Label lblValue = new Label();
                    lblValue.Text = row["Value"].ToString();
                    SizeF size1 = g.MeasureString(lblValue.Text, textFont, controlWidth - 40);
                    lblValue.Font = textFont;
                    lblValue.Size = new Size((int)size1.Width, (int)size1.Height);
                    // Legend values sit at a fixed X of 40, whatever the width of the key label.
                    lblValue.Location = new Point(x2, ControlHeight);

                    this.Controls.Add(lblValue);
                    this.Controls.SetChildIndex(lblValue, 0);

                    ControlHeight += lblValue.Height + 5;
                }
            }

            ControlHeight += 20;

            BaseDraw();
        }
	}
}
