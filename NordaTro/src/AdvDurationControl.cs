/*
 * Lets the user give a period of validity either as a start and end date pair or as a choice from
 * a radio-button list filled from a nomenclature table. The constructor builds the two date
 * pickers and the list, then SetProperties reads the title and nomenclature name, and SetFields
 * applies defaults and registers one error provider per configured field. SetData and GetData move
 * values in and out through a hashtable keyed "StartDate", "EndDate" and "Duration". ValidateData
 * combines per-field required checks with cross-field rules, ControlLoad stacks the controls top
 * to bottom, and Print draws the same content onto a page.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using NordaTro.CustomControls;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using System.Data;
using System.Globalization;
using System.Text;

namespace NordaTro
{
    public class AdvDurationControl : BaseControl
    {
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblHeaderText;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.Label lblEnd;
        /// <summary>
        /// Kept from the constructor so ControlLoad can measure label text before sizing the
        /// labels.
        /// </summary>
        private Graphics g;
        private NordaTro.CustomControls.DateControl dcStart;
        private NordaTro.CustomControls.DateControl dcEnd;
        private NordaTro.CustomControls.RadioButtonList rblDuration;
        /// <summary>
        /// Set only from the "DurationNom" property and used by SetFields as the name of the
        /// nomenclature that fills the list.
        /// </summary>
        private string durationNom = "";
        /// <summary>
        /// Starts as an empty table and is replaced only when a "Duration" field is configured, so
        /// Print lists no options otherwise.
        /// </summary>
        private DataTable durationTable = new DataTable();
        /// <summary>
        /// Replaced wholesale by SetFields; GetData decides which keys to return from its keys.
        /// </summary>
        Hashtable htFields = new Hashtable();

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Dynamic controls are created after InitializeComponent so the designer labels exist
        /// first, and SetFields runs after SetProperties because binding the list needs
        /// durationNom.
        /// </summary>
        public AdvDurationControl(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.g = g;


            dcStart = new NordaTro.CustomControls.DateControl();
            dcStart.TabStop = false;
            this.Controls.Add(this.dcStart);
            // Index 0 is the front of the z-order, so each date control sits above the designer
            // labels.
            this.Controls.SetChildIndex(this.dcStart, 0);


            dcEnd = new NordaTro.CustomControls.DateControl();
            dcEnd.TabStop = false;
            this.Controls.Add(this.dcEnd);
            this.Controls.SetChildIndex(this.dcEnd, 0);


            rblDuration = new NordaTro.CustomControls.RadioButtonList(g, 360, 1, this.Font,Align.Left);
            rblDuration.HasClear = true;
            this.Controls.Add(this.rblDuration);
            this.Controls.SetChildIndex(this.rblDuration, 0);

            // Order matters here: SetFields binds the list through durationNom, which only
            // SetProperties fills.
            SetProperties(htProperties);
            SetFields(htFields);
        }

        private void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("Title"))
            {
                lblTitle.Text = htProperties["Title"].ToString();
            }
            if (htProperties.ContainsKey("DurationNom"))
            {
                durationNom = htProperties["DurationNom"].ToString();
            }
        }

        private void SetFields(Hashtable htFlds)
        {
            htFields = htFlds;

            FieldData fd;

            if (htFields.ContainsKey("StartDate"))
            {
                fd = (FieldData)htFields["StartDate"];
                if (fd.DefValue != null)
                {
                    // The default is cast directly to string, so a non-string DefValue throws
                    // InvalidCastException here.
                    dcStart.Value = (string)fd.DefValue;
                }

                ErrorProviderControl e = new ErrorProviderControl(this, dcStart);
                e.Required = !fd.Optional;
                e.FieldName = fd.Name;
                // Each provider is stored under the same key GetData and ValidateData use, so
                // those methods can look it up by field name.
                errProviders.Add("StartDate", e);
            }
            if (htFields.ContainsKey("EndDate"))
            {
                fd = (FieldData)htFields["EndDate"];
                if (fd.DefValue != null)
                {
                    dcEnd.Value = (string)fd.DefValue;
                }

                ErrorProviderControl e = new ErrorProviderControl(this, dcEnd);
                e.Required = !fd.Optional;
                e.FieldName = fd.Name;
                errProviders.Add("EndDate", e);
            }
            if (htFields.ContainsKey("Duration"))
            {
                fd = (FieldData)htFields["Duration"];
                // The nomenclature is fetched at this point, and Print later walks the same table,
                // so both list on screen and printout share one set of rows.
                durationTable = comData.GetNom(durationNom);
                rblDuration.Bind(durationTable);


                ErrorProviderControl e = new ErrorProviderControl(this, rblDuration);
                e.Required = !fd.Optional;
                e.FieldName = fd.Name;
                errProviders.Add("Duration", e);
            }
        }

        #region Component Designer generated code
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.lblStart = new System.Windows.Forms.Label();
            this.lblEnd = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(448, 16);
            this.lblTitle.TabIndex = 0;
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(8, 24);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Size = new System.Drawing.Size(104, 16);
            this.lblHeaderText.TabIndex = 1;
            this.lblHeaderText.Text = "Срок на действие:";
            // 
            // lblStart
            // 
            this.lblStart.Location = new System.Drawing.Point(8, 40);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(16, 16);
            this.lblStart.TabIndex = 2;
            this.lblStart.Text = "от";
            // 
            // lblEnd
            // 
            this.lblEnd.Location = new System.Drawing.Point(80, 40);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(24, 16);
            this.lblEnd.TabIndex = 3;
            this.lblEnd.Text = "до";
            // 
            // AdvDurationControl
            // 
            this.Controls.Add(this.lblEnd);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.lblTitle);
            this.Name = "AdvDurationControl";
            this.Size = new System.Drawing.Size(784, 136);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.Controls.SetChildIndex(this.lblStart, 0);
            this.Controls.SetChildIndex(this.lblEnd, 0);
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// final class for seting controls from hashtable
        /// </summary>
        /// <param name="htData">set of values</param>
        public override void SetData(Hashtable htData)
        {
            // Keys absent from htData leave the matching control unchanged, so a partial hashtable
            // updates only some fields.
            if (htData.ContainsKey("StartDate"))
            {
                dcStart.Value = htData["StartDate"].ToString();
            }
            if (htData.ContainsKey("EndDate"))
            {
                dcEnd.Value = htData["EndDate"].ToString();
            }
            if (htData.ContainsKey("Duration"))
            {
                rblDuration.Value = htData["Duration"].ToString();
            }
        }

        /// <summary>
        /// final class for getting controls values into hashtable
        /// </summary>
        /// <returns>hashtable</returns>
        public override Hashtable GetData()
        {
            // Keys come from the configured fields, not from what SetData received, so an
            // unconfigured field is never returned even if it holds a value.
            Hashtable ht = new Hashtable();
            if (htFields.ContainsKey("StartDate"))
            {
                ht.Add("StartDate", dcStart.Value);
            }
            if (htFields.ContainsKey("EndDate"))
            {
                ht.Add("EndDate", dcEnd.Value);
            }
            if (htFields.ContainsKey("Duration"))
            {
                ht.Add("Duration", rblDuration.Value);
            }


            return ht;
        }

        /// <summary>
        /// final method for validating control data
        /// </summary>
        public override bool ValidateData()
        {
            bool result = true;
            // Every provider is validated with no early exit, so all fields show their errors in
            // one pass.
            foreach (ErrorProviderControl e in errProviders.Values)
            {
                if (!e.Validate())
                {
                    result = false;
                }
            }

            // The range check runs only when both dates are filled; for example start 10.05 and
            // end 01.05 marks both date fields with the range error.
            if (dcStart.Value.Length > 0 && dcEnd.Value.Length > 0)
            {
                //validate date range
                DateTimeFormatInfo dtfi = (DateTimeFormatInfo)System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.Clone();
                // The culture's format info is cloned to get a writable copy, so the resource date
                // pattern is applied without changing the application culture; a value that does
                // not parse makes DateTime.Parse throw FormatException.
                dtfi.ShortDatePattern = ResMan.GetString("DateFormat");

                DateTime dt1 = DateTime.Parse(dcStart.Value, dtfi);
                DateTime dt2 = DateTime.Parse(dcEnd.Value, dtfi);

                if (dt2 < dt1)
                {
                    ((ErrorProviderControl)errProviders["StartDate"]).AddCustomError(ResMan.GetString("errCtrl3DRange"));
                    ((ErrorProviderControl)errProviders["EndDate"]).AddCustomError(ResMan.GetString("errCtrl3DRange"));
                    result = false;
                }

            }

            //iskan da se kaje deka mora da se popolni samo ednoo
            if ((rblDuration.Value == null && dcStart.Value.Length == 0 && dcEnd.Value.Length == 0) ||
                (rblDuration.Value != null && dcStart.Value.Length > 0 && dcEnd.Value.Length > 0))
            {
                ((ErrorProviderControl)errProviders["EndDate"]).AddCustomError(ResMan.GetString("errCtrlAdvDurEmpty"));
                ((ErrorProviderControl)errProviders["Duration"]).AddCustomError(ResMan.GetString("errCtrlAdvDurEmpty"));
                // Exactly one form of input must be used: nothing at all, or a list choice
                // together with both dates, flags EndDate and Duration. A list choice with only
                // one date is caught by the two checks below instead.
                result = false;
            }
            // Only a start date was given, so the end date is flagged as needed.
            if (dcStart.Value.Length > 0 && dcEnd.Value.Length == 0)
            {
                ((ErrorProviderControl)errProviders["EndDate"]).AddCustomError(ResMan.GetString("errCtrlAdvDurDates"));
                result = false;
            }

            // Only an end date was given, so the start date is flagged as needed.
            if (dcEnd.Value.Length > 0 && dcStart.Value.Length == 0)
            {
                ((ErrorProviderControl)errProviders["StartDate"]).AddCustomError(ResMan.GetString("errCtrlAdvDurDates"));
                result = false;
            }


            foreach (ErrorProviderControl e in errProviders.Values)
            {
                // Errors are pushed to the screen only after all checks, so custom errors added
                // above appear together with the required-field results.
                e.SetErrors();
            }


            return result;
        }

        /// <summary>
        /// overriden method for printing
        /// </summary>
        /// <param name="g">graphics used for printing</param>
        /// <param name="P">start point on page</param>
        public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
        {
            int h = Height;
            // Content width leaves Offset on both the left and right side.
            int w = Width - 2 * Offset;

            IsClipped = false;
            PrintHeight = 0;


            int wChar = w;
            // PrintString's result is added to PrintHeight and subtracted from the remaining
            // height, and each later block prints only while nothing before it was clipped.
            int hChar = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(P.X + Offset, P.Y + Offset, wChar, h), LabelFontBold, ref IsClipped);

            PrintHeight += hChar;
            h = h - hChar;


            if (!IsClipped)
            {
                hChar = TELVEVEL.Common.Printing.PrintString(g, lblHeaderText.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, wChar, h), LabelFont, ref IsClipped);


                PrintHeight += hChar;
                h = h - hChar;

                if (!IsClipped)
                {
                    // Builds a single line from the start label, the start print value, the end
                    // label and the end print value, separated by spaces.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(lblStart.Text);
                    sb.Append(" ");
                    sb.Append(Utils.getPrintString(dcStart.PrintValue));
                    sb.Append(" ");
                    sb.Append(lblEnd.Text);
                    sb.Append(" ");
                    sb.Append(Utils.getPrintString(dcEnd.PrintValue));

                    hChar = TELVEVEL.Common.Printing.PrintString(g, sb.ToString(), new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, wChar, h), LabelFont, ref IsClipped);


                    PrintHeight += hChar;
                    h = h - hChar;

                    if (!IsClipped)
                    {
                        ArrayList rows = new ArrayList();
                        ArrayList selectedIdx = new ArrayList();
                        ArrayList textBoxFields = new ArrayList();

                        // rows holds the display values, selectedIdx the position of the selected
                        // key, and textBoxFields the values whose ID is "TEXT" in any case.
                        // IndexOf returns the first match, so with values A, B, A and the third
                        // row selected, index 0 is recorded.
                        foreach (DataRow dr in durationTable.Rows)
                        {
                            rows.Add(dr["Value"]);
                            if (rblDuration.Value == dr["Key"].ToString())
                            {
                                selectedIdx.Add(rows.IndexOf(dr["Value"]));
                            }
                            if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
                            {
                                textBoxFields.Add(dr["Value"]);
                            }
                        }

                        //rb list

                        hChar = TELVEVEL.Common.Printing.PrintButtonList(g, new Rectangle(P.X + Offset, P.Y + PrintHeight + Offset, wChar, h), rows, selectedIdx, textBoxFields, ref IsClipped);

                        PrintHeight += hChar;
                        h = h - hChar;
                    }
                }
            }

            // A bottom margin is added only when something was printed.
            PrintHeight += PrintHeight > 0 ? Offset : 0;
            // The border starts TopOffset below P and its height leaves out that same TopOffset.
            TELVEVEL.Common.Printing.PrintRectangle(g, P.X, P.Y + TopOffset, Width, PrintHeight - TopOffset);
        }

        /// <summary>
        /// overriden method for setting the size,location and font of controls
        /// </summary>
        public override void ControlLoad()
        {

            // Layout starts 20 pixels down, and each row below adds its height plus a 10-pixel
            // gap; a title measured 16 tall moves the next row to 46.
            ControlHeight = 20;

            Font f = new Font(this.Font, FontStyle.Bold);
            SizeF res = g.MeasureString(lblTitle.Text, f, 700);
            lblTitle.Font = f;
            lblTitle.Size = new Size(700, (int)res.Height);
            lblTitle.Location = new Point(20, this.ControlHeight);
            this.ControlHeight += lblTitle.Height + 10;

            Font f2 = new Font(this.Font, FontStyle.Regular);
            res = g.MeasureString(lblHeaderText.Text, this.Font, 700);
            lblHeaderText.Font = f2;
            lblHeaderText.Size = new Size(700, (int)res.Height);
            lblHeaderText.Location = new Point(20, this.ControlHeight);
            this.ControlHeight += (int)res.Height + 10;

            // The date row runs left to right from x = 20, each label measured and widened by 10
            // pixels, with its date control placed right after it.
            SizeF res1 = g.MeasureString(lblStart.Text, f2);
            int x = 20;

            lblStart.Font = f2;
            lblStart.Size = new Size((int)res1.Width + 10, (int)res1.Height);
            lblStart.Location = new Point(x, this.ControlHeight);
            x += lblStart.Width;
            dcStart.Location = new Point(x, this.ControlHeight);
            x += dcStart.Width;

            SizeF res2 = g.MeasureString(lblEnd.Text, f2);
            lblEnd.Font = f2;
            lblEnd.Size = new Size((int)res2.Width + 10, (int)res2.Height);
            lblEnd.Location = new Point(x, this.ControlHeight);
            x += lblEnd.Width;
            dcEnd.Location = new Point(x, this.ControlHeight);
            x += dcEnd.Width;

            // The row advance uses the start label's height, not the date controls' height.
            this.ControlHeight += lblStart.Height + 10;

            rblDuration.Location = new Point(20, this.ControlHeight);
            this.ControlHeight += rblDuration.Height + 10;

            // Adds a 20-pixel bottom margin before BaseDraw uses the final ControlHeight.
            ControlHeight += 20;

            base.BaseDraw();
        }

    }
}
