/*
 * A form block with a title, one checkbox and two multiline text boxes; ticking the box clears and
 * disables both text boxes, and unticking it enables them again. The constructor first builds the
 * children, then applies the Title and NumRows properties, then applies field settings and
 * registers one error provider for each of Criteria1, Criteria2 and CriteriaCheck that is present.
 * SetData and GetData exchange values under those same keys, with the checkbox encoded as "1" or
 * "0". ControlLoad stacks the children from top to bottom, and Print draws them in the same order
 * until one of them is clipped.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;

using TELVEVEL.Common;

namespace NordaTro
{
    /// <summary>
    /// Summary description for TextCriteriaControl.
    /// </summary>
    public class TextCriteriaControl : NordaTro.BaseControl
    {
        private NordaTro.CustomControls.TextBox2 txtCriteria1;
        private NordaTro.CustomControls.TextBox2 txtCriteria2;
        private System.Windows.Forms.Label lblTitle;
        private Graphics g;
        private System.Windows.Forms.Label lblCriteria1;
        private System.Windows.Forms.Label lblCriteria2;
        private System.Windows.Forms.CheckBox chkCriteria;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Sets how many lines each text box shows; ControlLoad makes each box textRows * 16 px
        /// high, so the default of 3 gives 48 px.
        /// </summary>
        private int textRows = 3;
        /// <summary>
        /// SetFields replaces this with the caller's table. GetData returns only keys that are
        /// present in it, so a field missing here is never reported even though its child control
        /// exists.
        /// </summary>
        private Hashtable htFields = new Hashtable();

        #region FormDesigner
        /// <summary>
        /// Both text boxes start disabled and stay that way unless SetFields or the checkbox
        /// handler enables them. The locations set here are replaced by ControlLoad. Each
        /// SetChildIndex(…, 0) call moves a control to the front, so chkCriteria ends up topmost
        /// and pnlControlPanel behind every child.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtCriteria1 = new NordaTro.CustomControls.TextBox2();
            this.txtCriteria2 = new NordaTro.CustomControls.TextBox2();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblCriteria1 = new System.Windows.Forms.Label();
            this.lblCriteria2 = new System.Windows.Forms.Label();
            this.chkCriteria = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // txtCriteria1
            // 
            this.txtCriteria1.Enabled = false;
            this.txtCriteria1.Location = new System.Drawing.Point(10, 263);
            this.txtCriteria1.MaxLength = 4000;
            this.txtCriteria1.Multiline = true;
            this.txtCriteria1.Name = "txtCriteria1";
            this.txtCriteria1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtCriteria1.Size = new System.Drawing.Size(800, 63);
            this.txtCriteria1.TabIndex = 2;
            // 
            // txtCriteria2
            // 
            this.txtCriteria2.Enabled = false;
            this.txtCriteria2.Location = new System.Drawing.Point(10, 371);
            this.txtCriteria2.MaxLength = 4000;
            this.txtCriteria2.Multiline = true;
            this.txtCriteria2.Name = "txtCriteria2";
            this.txtCriteria2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtCriteria2.Size = new System.Drawing.Size(800, 63);
            this.txtCriteria2.TabIndex = 3;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(15, 180);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(0, 18);
            this.lblTitle.TabIndex = 4;
            // 
            // lblCriteria1
            // 
            this.lblCriteria1.AutoSize = true;
            this.lblCriteria1.Location = new System.Drawing.Point(7, 242);
            this.lblCriteria1.Name = "lblCriteria1";
            this.lblCriteria1.Size = new System.Drawing.Size(309, 18);
            this.lblCriteria1.TabIndex = 5;
            this.lblCriteria1.Text = "Списък и кратко описание на критериите за подбор:";
            // 
            // lblCriteria2
            // 
            this.lblCriteria2.AutoSize = true;
            this.lblCriteria2.Location = new System.Drawing.Point(7, 350);
            this.lblCriteria2.Name = "lblCriteria2";
            this.lblCriteria2.Size = new System.Drawing.Size(210, 18);
            this.lblCriteria2.TabIndex = 6;
            this.lblCriteria2.Text = "Изисквано минимално/ни ниво/а: ²";
            // 
            // chkCriteria
            // 
            this.chkCriteria.AutoSize = true;
            this.chkCriteria.Location = new System.Drawing.Point(10, 213);
            this.chkCriteria.Name = "chkCriteria";
            this.chkCriteria.Size = new System.Drawing.Size(489, 22);
            this.chkCriteria.TabIndex = 7;
            this.chkCriteria.Text = "Критерии за подбор, както е указано в документацията за обществената поръчка";
            this.chkCriteria.UseVisualStyleBackColor = true;
            this.chkCriteria.CheckedChanged += new System.EventHandler(this.chkCriteria_CheckedChanged);
            // 
            // TextCriteriaControl
            // 
            this.Controls.Add(this.chkCriteria);
            this.Controls.Add(this.lblCriteria2);
            this.Controls.Add(this.lblCriteria1);
            this.Controls.Add(this.txtCriteria2);
            this.Controls.Add(this.txtCriteria1);
            this.Controls.Add(this.lblTitle);
            this.Name = "TextCriteriaControl";
            this.Size = new System.Drawing.Size(889, 453);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.txtCriteria1, 0);
            this.Controls.SetChildIndex(this.txtCriteria2, 0);
            this.Controls.SetChildIndex(this.lblCriteria1, 0);
            this.Controls.SetChildIndex(this.lblCriteria2, 0);
            this.Controls.SetChildIndex(this.chkCriteria, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        /// <summary> 
        /// Creates the control with its properties and fields.
        /// </summary>
        public TextCriteriaControl(System.Drawing.Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
            this.g = g;
            SetProperties(htProperties);
            SetFields(htFields);
        }

        /// <summary>Sets the control properties.</summary>
        private void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("Title"))
            {
                lblTitle.Text = htProperties["Title"].ToString();
            }

            // Int32.Parse throws when the NumRows value is not a whole number, so a bad property
            // value makes the constructor fail.
            if (htProperties.ContainsKey("NumRows"))
            {
                textRows = Int32.Parse(htProperties["NumRows"].ToString());
            }

        }

        /// <summary>
        /// Must run after InitializeComponent because it writes into the child controls. A key
        /// missing from htFlds leaves its child with the designer defaults and gives it no error
        /// provider, so ValidateData never checks that field.
        /// </summary>
        private void SetFields(Hashtable htFlds)
        {
            htFields = htFlds;

            FieldData fd;

            // Criteria1
            if (htFields.ContainsKey("Criteria1"))
            {
                fd = ((FieldData)htFields["Criteria1"]);

                txtCriteria1.Text = fd.DefValue;
                txtCriteria1.Enabled = !fd.Disabled;
                txtCriteria1.IsMultiline = fd.IsMultiline;
                // A MaxLength of zero or less keeps the designer limit of 4000 characters.
                if (fd.MaxLength > 0)
                    txtCriteria1.MaxLength = fd.MaxLength;

                CustomControls.ErrorProviderControl epc = new CustomControls.ErrorProviderControl(this, txtCriteria1);
                epc.Required = !fd.Optional;
                // This flag is set only for single-line fields; multiline fields leave it false.
                epc.StringNotEmptyTED = !fd.IsMultiline;
                epc.FieldName = fd.Name;
                errProviders.Add("Criteria1", epc);
            }

            // Criteria2
            if (htFields.ContainsKey("Criteria2"))
            {
                fd = ((FieldData)htFields["Criteria2"]);

                txtCriteria2.Text = fd.DefValue;
                txtCriteria2.Enabled = !fd.Disabled;
                txtCriteria2.IsMultiline = fd.IsMultiline;
                if (fd.MaxLength > 0)
                    txtCriteria2.MaxLength = fd.MaxLength;

                CustomControls.ErrorProviderControl epc = new CustomControls.ErrorProviderControl(this, txtCriteria2);
                epc.Required = !fd.Optional;
                epc.StringNotEmptyTED = !fd.IsMultiline;
                epc.FieldName = fd.Name;
                errProviders.Add("Criteria2", epc);
            }


            // CriteriaCheck
            if (htFields.ContainsKey("CriteriaCheck"))
            {
                fd = ((FieldData)htFields["CriteriaCheck"]);

                // The checkbox takes only Enabled and validation settings from its field; it has
                // no default value.
                chkCriteria.Enabled = !fd.Disabled;

                CustomControls.ErrorProviderControl epc = new CustomControls.ErrorProviderControl(this, chkCriteria);
                epc.Required = !fd.Optional;
                epc.FieldName = fd.Name;
                errProviders.Add("CriteriaCheck", epc);
            }


        }

        /// <summary>
        /// Performs the data validation.
        /// NOTE: Errors in the error provider controls are set here.
        /// </summary>
        public override bool ValidateData()
        {
            // All validators run before any errors are shown, with no early exit, so every invalid
            // field is marked in one pass.
            bool ret = true;

            foreach (CustomControls.ErrorProviderControl errPC in errProviders.Values)
            {
                if (!errPC.Validate())
                {
                    ret = false;
                }
            }

            foreach (CustomControls.ErrorProviderControl errPC in errProviders.Values)
            {
                errPC.SetErrors();
            }

            return ret;
        }

        /// <summary>Sets the data for a control.</summary>
        /// <param name="htData">Hash Table of the fields which are to be set fo ther control.</param>
        public override void SetData(Hashtable htData)
        {
            if (htData.ContainsKey("Criteria1"))
            {
                txtCriteria1.Text = htData["Criteria1"].ToString();
            }

            if (htData.ContainsKey("Criteria2"))
            {
                txtCriteria2.Text = htData["Criteria2"].ToString();
            }


            // The checkbox is set after the texts. If this changes it to checked,
            // chkCriteria_CheckedChanged clears both text boxes, which overwrites the Criteria1
            // and Criteria2 values that were just loaded.
            if (htData.ContainsKey("CriteriaCheck"))
            {
                // Only "1" and "0" have an effect; any other value leaves the checkbox in its
                // current state.
                if (htData["CriteriaCheck"].ToString() == "1")
                {
                    chkCriteria.Checked = true;
                }
                if (htData["CriteriaCheck"].ToString() == "0")
                {
                    chkCriteria.Checked = false;
                }
            }
        }

        /// <summary>Gets the data for a control.</summary>
        /// <returns>Hash Table with the fields corresponding to the control.</returns>
        public override Hashtable GetData()
        {
            Hashtable htFlds = new Hashtable();

            if (htFields.ContainsKey("Criteria1"))
            {
                htFlds.Add("Criteria1", txtCriteria1.Text);
            }

            if (htFields.ContainsKey("Criteria2"))
            {
                htFlds.Add("Criteria2", txtCriteria2.Text);
            }

            if (htFields.ContainsKey("CriteriaCheck"))
            {
                // Uses the same "1"/"0" encoding that SetData reads, so the output of GetData can
                // be passed back to SetData unchanged.
                htFlds.Add("CriteriaCheck", (chkCriteria.Checked ? "1" : "0"));
            }

            return htFlds;
        }

        /// <summary> Print function for control </summary>
        /// <param name="g">Graphics from the PrintPage event. Needed for the MeasureString function.</param>
        /// <param name="p">Upper left corner of the section.</param>
        /// <param name="width">The width of the section.</param>
        /// <param name="avHeight">Avaible height till the end of the page.</param>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            // Each block prints at the running PrintHeight and then reduces avHeight by the height
            // it used, so the next block gets only the space that is left. The blocks are the
            // title, the checkbox, each label and each text.
            int lblWidth = width - 2 * Offset;
            this.IsClipped = false;
            this.PrintHeight = 0;

            int h;

            // Section Title
            h = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, lblWidth, avHeight), LabelFontBold, ref IsClipped);
            this.PrintHeight += h;
            avHeight -= h;

            // once clipped, the rest starts on the new page

            if (!this.IsClipped)
            {
                // chkCriteria
                h = Printing.PrintBoxText(g,
                    new Rectangle(p.X + Offset, p.Y + Offset + this.PrintHeight, lblWidth, avHeight), chkCriteria.Checked, chkCriteria.Text, ref this.IsClipped);
                this.PrintHeight += h;
                avHeight -= h;
            }

            if (!this.IsClipped)
            {
                // Criteria1 label
                h = Printing.PrintString(g, lblCriteria1.Text,
                    new Rectangle(p.X + Offset, p.Y + Offset + this.PrintHeight, lblWidth, avHeight), this.LabelFont, ref this.IsClipped);
                this.PrintHeight += h;
                avHeight -= h;
            }

            if (!this.IsClipped)
            {
                // Criteria1 Text
                h = Printing.PrintString(g, txtCriteria1.Text,
                    new Rectangle(p.X + Offset, p.Y + Offset + this.PrintHeight, lblWidth, avHeight), this.TextFont, 1, ref this.IsClipped);
                this.PrintHeight += h;
                avHeight -= h;
            }

            if (!this.IsClipped)
            {
                // Criteria2 label
                h = Printing.PrintString(g, lblCriteria2.Text,
                    new Rectangle(p.X + Offset, p.Y + Offset + this.PrintHeight, lblWidth, avHeight), this.LabelFont, ref this.IsClipped);
                this.PrintHeight += h;
                avHeight -= h;
            }

            if (!this.IsClipped)
            {
                // Criteria2 Text
                h = Printing.PrintString(g, txtCriteria2.Text,
                    new Rectangle(p.X + Offset, p.Y + Offset + this.PrintHeight, lblWidth, avHeight), this.TextFont, 1, ref this.IsClipped);
                this.PrintHeight += h;
                avHeight -= h;
            }

            // One Offset of bottom padding is added only when something was printed. The frame
            // then starts topOffset below p.Y, so its height is shortened by the same amount.
            this.PrintHeight += (this.PrintHeight > 0) ? Offset : 0;
            // if do not need to print anything then PrintHeight == 0
            Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);
        }

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Unhooks the handler that InitializeComponent attached to chkCriteria.
            this.chkCriteria.CheckedChanged -= new System.EventHandler(this.chkCriteria_CheckedChanged);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets every child's size and position and the final ControlHeight before BaseDraw.
        /// Example with the default border and an 18 px title: the title is placed at y 20 and the
        /// checkbox at y 48.
        /// </summary>
        public override void ControlLoad()
        {
            // ControlHeight is the running y position while the children are laid out. Borders
            // other than NoTop and NoBottomTop add 10 px at the top.
            ControlHeight = 10;


            if ((PanelBorderStyle != PanelBorder.NoTop) && (PanelBorderStyle != PanelBorder.NoBottomTop))
                ControlHeight += 10;


            int lblWidth = 700;
            Font lblFontBold = new Font(this.Font, FontStyle.Bold);

            // Section Title
            SizeF lblTitleSize = this.g.MeasureString(lblTitle.Text, lblFontBold, lblWidth);
            lblTitle.Font = lblFontBold;
            lblTitle.Size = new Size(lblWidth, (int)lblTitleSize.Height);
            lblTitle.Location = new Point(20, ControlHeight);

            ControlHeight += lblTitle.Height + 10;


            // Checkbox
            SizeF chkCriteriaSize = this.g.MeasureString(chkCriteria.Text, this.Font, lblWidth - 23 - 10);
            chkCriteria.Location = new Point(20, ControlHeight);
            // The checkbox text is measured 33 px narrower than the labels, so its wrapped height
            // is counted at that width.
            ControlHeight += (int)chkCriteriaSize.Height;


            ControlHeight += 10;


            // Criteria1 Label
            SizeF txtCriteria1LabelSize = this.g.MeasureString(lblCriteria1.Text, this.Font, lblWidth);
            lblCriteria1.Size = new Size(lblWidth, (int)txtCriteria1LabelSize.Height);
            lblCriteria1.Location = new Point(20, this.ControlHeight);
            this.ControlHeight += (int)txtCriteria1LabelSize.Height;
            this.ControlHeight += 10;


            // Criteria1
            txtCriteria1.Size = new Size(lblWidth, textRows * 16);
            // The box height comes from textRows and not from its text. No 10 px gap follows it,
            // so the next label starts directly below the box.
            txtCriteria1.Location = new Point(20, this.ControlHeight);
            this.ControlHeight = ControlHeight + this.txtCriteria1.Height;




            // Criteria2 Label
            SizeF txtCriteria2LabelSize = this.g.MeasureString(lblCriteria2.Text, this.Font, lblWidth);
            lblCriteria2.Size = new Size(lblWidth, (int)txtCriteria2LabelSize.Height);
            lblCriteria2.Location = new Point(20, this.ControlHeight);
            this.ControlHeight += (int)txtCriteria2LabelSize.Height;
            this.ControlHeight += 10;


            // Criteria2
            txtCriteria2.Size = new Size(lblWidth, textRows * 16);
            txtCriteria2.Location = new Point(20, this.ControlHeight);
            this.ControlHeight = this.ControlHeight + this.txtCriteria2.Height;




            ControlHeight += 10;


            // Borders other than NoBottom and NoBottomTop add 10 px at the bottom.
            if ((PanelBorderStyle != PanelBorder.NoBottom) && (PanelBorderStyle != PanelBorder.NoBottomTop))
                ControlHeight += 10;


            // Check if we need to do anything
            this.BaseDraw();
        }


        private void chkCriteria_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checking the box also clears both texts, so any entered criteria are lost.
            // Unchecking enables both boxes even if their field data marked them as disabled.
            if (chkCriteria.Checked)
            {
                txtCriteria1.Enabled = false;
                txtCriteria1.Text = "";

                txtCriteria2.Enabled = false;
                txtCriteria2.Text = "";
            }
            else
            {
                txtCriteria1.Enabled = true;
                txtCriteria2.Enabled = true;
            }
        }


    }
}
