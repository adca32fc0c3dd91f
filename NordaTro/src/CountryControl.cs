/*
 * Builds a form section with a title, an optional single-choice "Origin" list and a free-text
 * "Country" box, and checks, loads, returns and prints their values. The constructor applies
 * display properties, then the field definitions, which load the Origin options from a
 * nomenclature lookup and register one error provider per configured field. Whether the Origin
 * field was configured is later read from rbl.Visible by validation, layout and printing.
 * ValidateData adds a rule tying the chosen Origin option to whether Country text is present, and
 * Print lays the same parts out on paper in 40/10/50 percent columns.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;


namespace NordaTro
{
    public class CountryControl : BaseControl
    {
        private Label lblTitle;
        private Label lblCountry;
        private TextBox txtCountry;
 
        private NordaTro.CustomControls.RadioButtonList rbl;
        /// <summary>
        /// Kept from the constructor so ControlLoad can measure text before the control is shown.
        /// </summary>
        private Graphics g;

        private System.ComponentModel.IContainer components = null;
       
        /// <summary>
        /// Replaced wholesale by SetFields; GetData and ValidateData use its keys to decide which
        /// fields exist.
        /// </summary>
        Hashtable htFields = new Hashtable();
        /// <summary>
        /// Stays an empty table unless an Origin field is configured; Print reads its Key, Value
        /// and ID columns.
        /// </summary>
        DataTable dataTbl = new DataTable();

        public CountryControl(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            // Must run first: SetProperties and SetFields write to the labels and text box created
            // here.
            InitializeComponent();
            this.g = g;
            SetProperties(htProperties);

           
            // The list must exist before SetFields, which binds, shows or hides it.
            rbl = new NordaTro.CustomControls.RadioButtonList(g, 233, 1, base.Font, TELVEVEL.Common.Align.Left);
            SetFields(htFields);          
                      
            this.Controls.Add(rbl);
            // Index 0 puts the list at the front of the child z-order.
            this.Controls.SetChildIndex(rbl, 0);
           
        }

        private void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("Title"))
            {
                lblTitle.Text = htProperties["Title"].ToString();
            }
            if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
            {
                // Replaces the default label text when the ES_Specific property is exactly "1";
                // any other value keeps the default.
                lblCountry.Text = "Страна:";
            }
        }

        private void SetFields(Hashtable htFlds)
        {
            htFields = htFlds;
            FieldData fd;
            if (htFields.ContainsKey("Country"))
            {
                fd = (FieldData)htFields["Country"];

                // The field's default value is shown until SetData overwrites it.
                txtCountry.Text = fd.DefValue;
                
                NordaTro.CustomControls.ErrorProviderControl errProvider = new NordaTro.CustomControls.ErrorProviderControl(this, txtCountry);
                errProvider.Required = !fd.Optional;
                errProvider.FieldName = fd.Name;
                errProviders.Add("Country", errProvider);

            }

            if (htFields.ContainsKey("Origin")) {
                fd = (FieldData)htFields["Origin"];
                dataTbl = comData.GetNom(fd.NomName);
                // An optional Origin gets a clear choice, so no selection is possible.
                rbl.HasClear = fd.Optional;
                rbl.Bind(dataTbl, "Key", "Value", null, null);
                rbl.Visible = true;
                // The default may hold several values split on FldDelimiter.
                rbl.SetSeparatedValue(fd.DefValue, this.FldDelimiter);
                NordaTro.CustomControls.ErrorProviderControl errProvider = new NordaTro.CustomControls.ErrorProviderControl(this, rbl);
                errProvider.Required = !fd.Optional;
                errProvider.FieldName = fd.Name;
                errProviders.Add("Origin", errProvider);
            }
            else
            {
                // Hiding the list marks Origin as absent for ValidateData, Print and ControlLoad.
                rbl.Visible = false;
            }
            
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
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblCountry = new System.Windows.Forms.Label();
            this.txtCountry = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(32, 24);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            // 
            // lblCountry
            // 
            this.lblCountry.Location = new System.Drawing.Point(336, 80);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(56, 16);
            this.lblCountry.TabIndex = 1;
            this.lblCountry.Text = "Държава:";
            // 
            // txtCountry
            // 
            this.txtCountry.Location = new System.Drawing.Point(408, 80);
            this.txtCountry.Name = "txtCountry";
            this.txtCountry.MaxLength = 4000;
            this.txtCountry.Size = new System.Drawing.Size(344, 20);
            this.txtCountry.TabIndex = 2;
            this.txtCountry.Text = "";
            // 
            // CountryControl
            // 
            this.Controls.Add(this.txtCountry);
            this.Controls.Add(this.lblCountry);
            this.Controls.Add(this.lblTitle);
            this.Name = "CountryControl";
            this.Controls.SetChildIndex(this.txtCountry, 0);
            this.Controls.SetChildIndex(this.lblCountry, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.ResumeLayout(false);

        }

        public override bool ValidateData()
        {
            bool noErrors = true;
            // Every provider is validated, not stopped at the first failure, so all messages
            // appear at once.
            foreach (NordaTro.CustomControls.ErrorProviderControl errProvider in errProviders.Values)
            {
                if (!errProvider.Validate())
                {
                    noErrors = false;
                }
            }
            // The two cross-field rules apply only when both an Origin and a Country field are
            // configured. An empty selection or the first option (index 0 or below) must leave the
            // country text blank; option 1 requires it.
            if (rbl.Visible && htFields.ContainsKey("Country"))
            {
                // The cast is sound because this block runs only when Country is configured, which
                // registered that provider in SetFields. Example: no selection (-1) with Country
                // "X" fails; option 1 with Country "  " fails after trimming; option 2 or later
                // has no rule.
                if (rbl.SelectedIndex <= 0 && txtCountry.Text.Trim().Length > 0)
                {
                    ((NordaTro.CustomControls.ErrorProviderControl)errProviders["Country"]).AddCustomError(ResMan.GetString("errCtrlCountryOrigin"));
                    noErrors = false;
                }
                if (rbl.SelectedIndex == 1 && txtCountry.Text.Trim().Length == 0)
                {
                    ((NordaTro.CustomControls.ErrorProviderControl)errProviders["Country"]).AddCustomError(ResMan.GetString("errCtrlCountryOrigin"));
                    noErrors = false;
                }
            }

            foreach (NordaTro.CustomControls.ErrorProviderControl errProvider in errProviders.Values)
            {
                // Errors are shown only after both the per-field and cross-field checks have added
                // theirs.
                errProvider.SetErrors();
            }
            return noErrors;
        }

        public override void SetData(Hashtable htData)
        {
            // Only keys present in htData are overwritten; absent ones keep their current values.
            if (htData.ContainsKey("Country"))
            {
                txtCountry.Text = htData["Country"].ToString();
            }
            if (htData.ContainsKey("Origin"))
            {
                rbl.SetSeparatedValue(htData["Origin"].ToString(), this.FldDelimiter);
            }
        }

        public override Hashtable GetData()
        {
            Hashtable htDocFieldValues = new Hashtable();
            if (htFields.ContainsKey("Country"))
            {
                htDocFieldValues.Add("Country", txtCountry.Text);
            }
            if (htFields.ContainsKey("Origin"))
            {
                // Multiple selections are joined with "^", and the Country text is returned
                // untrimmed.
                htDocFieldValues.Add("Origin", rbl.GetSeparatedValue("^"));
            }

            return htDocFieldValues;
        }

        public override void Print(Graphics g, System.Drawing.Point p, int width, int avHeight, int topOffset)
        {
            // Example: width 800 with Offset 10 gives docWidth 780, so the columns are 312, 78 and
            // 390 after integer division.
            int docWidth = width - 2 * this.Offset;
            this.IsClipped = false;
            this.PrintHeight = 0;

            int wButtons = docWidth * 40 / 100;
            int wLabel = docWidth * 10 / 100;
            int wText = docWidth * 50 / 100;

            int printHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset, docWidth, avHeight), this.LabelFontBold, ref this.IsClipped);
            this.PrintHeight = this.PrintHeight + printHeight;
            avHeight -= printHeight;
            // A clipped title stops printing of the rest of the section.
            if (this.IsClipped)
            {
            }
            else
            {
                int iButtons = 0;
                bool buttons = false;
                if (rbl.Visible)
                {
                    ArrayList values = new ArrayList();
                    ArrayList indexes = new ArrayList();
                    ArrayList mustDraws = new ArrayList();

                    foreach (DataRow dr in dataTbl.Rows)
                    {
                        values.Add(dr["Value"]);
                        // Only the row whose Key equals rbl.Value is marked selected; IndexOf
                        // finds the first row with that display value.
                        if (rbl.Value == dr["Key"].ToString())
                        {
                            indexes.Add(values.IndexOf(dr["Value"]));
                        }
                        // Rows whose ID is "TEXT", in any case, go into the mustDraws list for
                        // PrintButtonList.
                        if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
                            mustDraws.Add(dr["Value"]);
                    }
                    iButtons = Printing.PrintButtonList(g, new Rectangle(p.X + this.Offset, p.Y + this.PrintHeight + this.Offset, wButtons, avHeight), values, indexes, mustDraws, ref buttons);
                }

                int iText = 0;
                bool text = false;
                // The label's height is ignored; the row height comes from the button list and
                // text box.
                Printing.PrintString(g, lblCountry.Text, new Rectangle(p.X + this.Offset + wButtons, p.Y + this.PrintHeight + this.Offset, wLabel, avHeight), this.LabelFont, ref text);
                iText = Printing.PrintString(g, txtCountry.Text, new Rectangle(p.X + this.Offset + wButtons + wLabel, p.Y + this.PrintHeight + this.Offset, wText, avHeight), this.TextFont, 1, ref text);

                // The section counts as clipped if either the buttons or the text were clipped.
                this.IsClipped = buttons ? true : text;
                this.PrintHeight = this.PrintHeight + Math.Max(iButtons, iText);
                avHeight -= Math.Max(iButtons, iText);
            }

            // The bottom offset is added only when something was printed.
            this.PrintHeight = this.PrintHeight + (this.PrintHeight > 0 ? this.Offset : 0);
            if (this.HasBorder)
            {
                // The border starts at topOffset, so its height excludes that part.
                Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);
            }

        }

        public override void ControlLoad()
        {
            // Layout runs top-down from y = 20, with ControlHeight tracking the next free y.
            this.ControlHeight = 20;

            int width = 700;
            Font fBold = new Font(this.Font, FontStyle.Bold);
            SizeF sizef = g.MeasureString(lblTitle.Text, fBold, width);
            lblTitle.Font = fBold;
            lblTitle.Size = new Size(width, (int)sizef.Height);
            lblTitle.Location = new System.Drawing.Point(20, this.ControlHeight);

            this.ControlHeight = this.ControlHeight + lblTitle.Height + 10;

            if (rbl.Visible)
            {
                rbl.Location = new Point(20, this.ControlHeight);
                this.ControlHeight = this.ControlHeight + rbl.CtrlHeight;
            }
            // Uses the list's width even when it is hidden, so the label column position does not
            // depend on Origin.
            int lX = rbl.Width + 20;
            // This is ControlHeight minus 13, which lifts the Country row up alongside the end of
            // the list or the title gap.
            int lY = this.ControlHeight-20-3+10;

            SizeF textSizeLbl = g.MeasureString(lblCountry.Text, this.Font);
            lblCountry.Size = new Size((int)textSizeLbl.Width+10, (int)textSizeLbl.Height);
            lblCountry.Location = new Point (lX, lY);

            

            txtCountry.Location = new Point(lX + lblCountry.Width, lY);
            txtCountry.Size = new Size(300, 23);
            
            this.ControlHeight = this.ControlHeight + 20;

            // Called last, once every child has its final size and position.
            BaseDraw();
        }	
    }
}
