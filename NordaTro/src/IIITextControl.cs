/*
 * Shows a title, a header line, three labelled text boxes and a footer, and returns the three box
 * values under the keys "Text1", "Text2" and "Text3". The constructor reads properties before
 * fields, because the ValidateURL flag taken from the properties is copied into each field
 * validator. Label texts come from one of three fixed sets chosen by the ES_Specific and
 * MIL_Specific flags, and HeaderText and FooterText can replace the header and footer. ControlLoad
 * stacks the pieces vertically using the stored Graphics, and Print draws the same sequence, with
 * separator lines and a frame, on the Graphics it receives.
 */
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;
using NordaTro.CustomControls;

namespace NordaTro
{
    /// <summary>
    /// Summary description for IIIText.
    /// </summary>
    public class IIITextControl : BaseControl
    {
        /// <summary>
        /// Has no designer text, so it stays empty unless the Title property is given.
        /// </summary>
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblHeaderText;
        private System.Windows.Forms.Label lblText1;
        private System.Windows.Forms.TextBox txtText1;
        private System.Windows.Forms.Label lblText2;
        private System.Windows.Forms.TextBox txtText2;
        private System.Windows.Forms.Label lblText3;
        private System.Windows.Forms.TextBox txtText3;
        private System.Windows.Forms.Label lblFooterText;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Replaced by the caller's table in SetFields; it decides which boxes GetData reports.
        /// </summary>
        private Hashtable htFields = new Hashtable();
        /// <summary>
        /// Copied into each validator's URL flag; set only when ValidateURL is exactly "1".
        /// </summary>
        private bool validateUrl = false;

        /// <summary>
        /// Kept for ControlLoad's text measurement; Print uses the Graphics passed to it.
        /// </summary>
        private Graphics g;

        public IIITextControl(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            InitializeComponent();
            this.g = g;

            SetProperties(htProperties);
            SetFields(htFields);
        }

        /// <summary>
        /// Fills the label texts; the HeaderText and FooterText overrides run after the flag-based
        /// defaults, so they win.
        /// </summary>
        private void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("Title"))
            {
                lblTitle.Text = htProperties["Title"].ToString();
            }

            if (htProperties.ContainsKey("ValidateURL") && htProperties["ValidateURL"].ToString() == "1")
            {
                validateUrl = true;
            }


            // ES_Specific is tested first, so MIL_Specific counts only when ES_Specific is absent
            // or not "1"; both flags give the same texts, whose entry labels end in "(URL)", while
            // the default set's do not.
            if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
            {
                lblHeaderText.Text = "Съответни правителствени уебсайтове, от които може да се получи информация";
                lblFooterText.Text = "За допълнителни подробности относно съответните правителствени служби, от които може да се получи информация относно данъците, опазването на околната среда, закрилата на заетостта и условията на труд, моля попълнете приложение А.ІІ-ІV (в приложимите случаи)";
                lblText1.Text = "Данъчно законодателство: (URL)";
                lblText2.Text = "Законодателство в областта на опазването на околната среда: (URL)";
                lblText3.Text = "Закрила на заетостта и условия на труд: (URL)";
            }
            else if (htProperties.ContainsKey("MIL_Specific") && htProperties["MIL_Specific"].ToString() == "1")
            {
                lblHeaderText.Text = "Съответни правителствени уебсайтове, от които може да се получи информация";
                lblFooterText.Text = "За допълнителни подробности относно съответните правителствени служби, от които може да се получи информация относно данъците, опазването на околната среда, закрилата на заетостта и условията на труд, моля попълнете приложение А.ІІ-ІV (в приложимите случаи)";
                lblText1.Text = "Данъчно законодателство: (URL)";
                lblText2.Text = "Законодателство в областта на опазването на околната среда: (URL)";
                lblText3.Text = "Закрила на заетостта и условия на труд: (URL)";
            }
            else
            {
                lblHeaderText.Text = "Правителствени интернет страници, от които може да се получи информация за:";
                lblFooterText.Text = "За допълнителни подробности относно съответните правителствени служби, от които може да се получи информация относно данъците, опазването на околната среда, трудовата заетост и безопасни условия на труд, моля попълнете Приложение A.II-IV (когато е приложимо)";
                lblText1.Text = "Данъчното законодателство:";
                lblText2.Text = "Законодателство за опазването на околната среда:";
                lblText3.Text = "Защита на трудовата заетост и безопасни условия на труд:";
            }
            
            // An empty HeaderText hides the header, since ControlLoad and PrintContent skip empty
            // labels.
            if (htProperties.ContainsKey("HeaderText"))
            {
                lblHeaderText.Text = htProperties["HeaderText"].ToString();
            }
            
            if (htProperties.ContainsKey("FooterText"))
            {
                lblFooterText.Text = htProperties["FooterText"].ToString();
            }
        }

        /// <summary>
        /// Builds one validator per configured box with its default value, required flag, field
        /// name and URL flag; a box whose key is missing stays on screen but is neither validated
        /// nor returned by GetData.
        /// </summary>
        private void SetFields(Hashtable htFlds)
        {
            htFields = htFlds;
            FieldData fld;
            ErrorProviderControl cntrl;

            if (htFields.ContainsKey("Text1"))
            {
                fld = (FieldData)htFields["Text1"];
                txtText1.Text = fld.DefValue;
                cntrl = new ErrorProviderControl(this, txtText1);
                cntrl.Required = !fld.Optional;
                cntrl.FieldName = fld.Name;
                // Relies on SetProperties having already set validateUrl.
                cntrl.URL = validateUrl;
                errProviders.Add("Text1", cntrl);
            }

            if (htFields.ContainsKey("Text2"))
            {
                fld = (FieldData)htFields["Text2"];
                txtText2.Text = fld.DefValue;
                cntrl = new ErrorProviderControl(this, txtText2);
                cntrl.Required = !fld.Optional;
                cntrl.FieldName = fld.Name;
                cntrl.URL = validateUrl;
                errProviders.Add("Text2", cntrl);
            }

            if (htFields.ContainsKey("Text3"))
            {
                fld = (FieldData)htFields["Text3"];
                txtText3.Text = fld.DefValue;
                cntrl = new ErrorProviderControl(this, txtText3);
                cntrl.Required = !fld.Optional;
                cntrl.FieldName = fld.Name;
                cntrl.URL = validateUrl;
                errProviders.Add("Text3", cntrl);
            }
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then hands over to the base
        /// class.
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.lblText1 = new System.Windows.Forms.Label();
            this.txtText1 = new System.Windows.Forms.TextBox();
            this.lblText2 = new System.Windows.Forms.Label();
            this.txtText2 = new System.Windows.Forms.TextBox();
            this.lblText3 = new System.Windows.Forms.Label();
            this.txtText3 = new System.Windows.Forms.TextBox();
            this.lblFooterText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(8, 40);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.TabIndex = 1;
            // 
            // lblText1
            // 
            this.lblText1.Location = new System.Drawing.Point(8, 72);
            this.lblText1.Name = "lblText1";
            this.lblText1.Size = new System.Drawing.Size(168, 23);
            this.lblText1.TabIndex = 2;
            this.lblText1.Text = "";
            // 
            // txtText1
            // 
            this.txtText1.Location = new System.Drawing.Point(8, 96);
            this.txtText1.Name = "txtText1";
            this.txtText1.Size = new System.Drawing.Size(528, 20);
            this.txtText1.MaxLength = 4000;
            this.txtText1.TabIndex = 3;
            this.txtText1.Text = "";
            // 
            // lblText2
            // 
            this.lblText2.Location = new System.Drawing.Point(8, 128);
            this.lblText2.Name = "lblText2";
            this.lblText2.Size = new System.Drawing.Size(272, 23);
            this.lblText2.TabIndex = 4;
            this.lblText2.Text = "";
            // 
            // txtText2
            // 
            this.txtText2.Location = new System.Drawing.Point(8, 152);
            this.txtText2.Name = "txtText2";
            this.txtText2.Size = new System.Drawing.Size(528, 20);
            this.txtText2.MaxLength = 4000;
            this.txtText2.TabIndex = 5;
            this.txtText2.Text = "";
            // 
            // lblText3
            // 
            this.lblText3.Location = new System.Drawing.Point(8, 184);
            this.lblText3.Name = "lblText3";
            this.lblText3.Size = new System.Drawing.Size(312, 23);
            this.lblText3.TabIndex = 6;
            this.lblText3.Text = "";
            // 
            // txtText3
            // 
            this.txtText3.Location = new System.Drawing.Point(8, 216);
            this.txtText3.Name = "txtText3";
            this.txtText3.Size = new System.Drawing.Size(528, 20);
            this.txtText3.MaxLength = 4000;
            this.txtText3.TabIndex = 7;
            this.txtText3.Text = "";
            // 
            // lblFooterText
            // 
            this.lblFooterText.Location = new System.Drawing.Point(8, 248);
            this.lblFooterText.Name = "lblFooterText";
            this.lblFooterText.TabIndex = 8;
            // 
            // IIITextControl
            // 
            this.Controls.Add(this.lblFooterText);
            this.Controls.Add(this.txtText3);
            this.Controls.Add(this.lblText3);
            this.Controls.Add(this.txtText2);
            this.Controls.Add(this.lblText2);
            this.Controls.Add(this.txtText1);
            this.Controls.Add(this.lblText1);
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.lblTitle);
            this.Name = "IIITextControl";
            this.Controls.SetChildIndex(this.lblFooterText, 0);
            this.Controls.SetChildIndex(this.txtText3, 0);
            this.Controls.SetChildIndex(this.lblText3, 0);
            this.Controls.SetChildIndex(this.txtText2, 0);
            this.Controls.SetChildIndex(this.lblText2, 0);
            this.Controls.SetChildIndex(this.txtText1, 0);
            this.Controls.SetChildIndex(this.lblText1, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Size = new System.Drawing.Size(600, 320);
            this.ResumeLayout(false);

        }
        #endregion

        #region Override Functions
        /// <summary>
        /// Each validator checks and then shows its own errors in the same pass, with no
        /// cross-field rules; the result is false if any one failed.
        /// </summary>
        public override bool ValidateData()
        {
            bool result = true;

            foreach (ErrorProviderControl recErrProviderControl in errProviders.Values)
            {
                if (!recErrProviderControl.Validate())
                {
                    result = false;
                }
                recErrProviderControl.SetErrors();
            }

            return result;
        }

        /// <summary>
        /// Copies only the keys present, leaving other boxes as they are; a value is shown even for
        /// a box absent from the field table.
        /// </summary>
        public override void SetData(Hashtable htData)
        {
            if (htData.ContainsKey("Text1"))
            {
                txtText1.Text = htData["Text1"].ToString();
            }

            if (htData.ContainsKey("Text2"))
            {
                txtText2.Text = htData["Text2"].ToString();
            }

            if (htData.ContainsKey("Text3"))
            {
                txtText3.Text = htData["Text3"].ToString();
            }
        }

        /// <summary>
        /// Includes a box only when its key is in the field table, so a value set through SetData
        /// for an unconfigured box is not returned.
        /// </summary>
        public override Hashtable GetData()
        {
            Hashtable _result = new Hashtable();

            if (htFields.ContainsKey("Text1"))
            {
                _result.Add("Text1", txtText1.Text);
            }

            if (htFields.ContainsKey("Text2"))
            {
                _result.Add("Text2", txtText2.Text);
            }

            if (htFields.ContainsKey("Text3"))
            {
                _result.Add("Text3", txtText3.Text);
            }

            return _result;
        }

        /// <summary>
        /// Prints the content, adds an Offset gap if anything printed, then frames the block. The
        /// frame starts topOffset below p.Y and is PrintHeight minus topOffset tall, so with
        /// PrintHeight 200 and topOffset 30 it spans from 30 to 200 below p.Y.
        /// </summary>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            int halfWidth = (width - 4 * Offset) / 2;

            IsClipped = false;
            this.PrintHeight = 0;

            PrintContent(g, p, width, avHeight);

            PrintHeight += PrintHeight > 0 ? Offset : 0;
            Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
        }

        /// <summary>
        /// Prints each piece at p.Y + Offset + PrintHeight, adding its height to PrintHeight and
        /// taking it from avHeight. As soon as a piece is clipped it returns, leaving IsClipped
        /// true and PrintHeight at what was drawn, so later pieces and the closing separator are
        /// not drawn.
        /// </summary>
        private void PrintContent(Graphics g, Point p, int width, int avHeight)
        {
            int aviableWidth = width - 2 * Offset;

            //---------------
            // Print title
            int tmpHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, aviableWidth, avHeight), LabelFontBold, ref IsClipped);
            PrintHeight += tmpHeight;
            avHeight -= tmpHeight;
            if (IsClipped) return;

            // Empty labels are skipped and take no space, matching ControlLoad, which hides them.
            if (lblHeaderText.Text.Length > 0)
            {
                tmpHeight = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, aviableWidth, avHeight), LabelFontBold, ref IsClipped);
                PrintHeight += tmpHeight;
                avHeight -= tmpHeight;
                if (IsClipped) return;
            }

            // Separator across the full width, not just inside the margins, between the headings
            // and the three entries.
            g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
            
            if (lblText1.Text.Length > 0)
            {
                tmpHeight = Printing.PrintString(g, lblText1.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, aviableWidth, avHeight), LabelFont, ref IsClipped);
                PrintHeight += tmpHeight;
                avHeight -= tmpHeight;
                if (IsClipped) return;
            }

            // Box values are printed even when empty, in TextFont with an extra argument of 1,
            // unlike the labels.
            tmpHeight = Printing.PrintString(g, txtText1.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, aviableWidth, avHeight), TextFont, 1, ref IsClipped);
            PrintHeight += tmpHeight;
            avHeight -= tmpHeight;
            if (IsClipped) return;

            if (lblText2.Text.Length > 0)
            {
                tmpHeight = Printing.PrintString(g, lblText2.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, aviableWidth, avHeight), LabelFont, ref IsClipped);
                PrintHeight += tmpHeight;
                avHeight -= tmpHeight;
                if (IsClipped) return;
            }

            tmpHeight = Printing.PrintString(g, txtText2.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, aviableWidth, avHeight), TextFont, 1, ref IsClipped);
            PrintHeight += tmpHeight;
            avHeight -= tmpHeight;
            if (IsClipped) return;
            
            if (lblText3.Text.Length > 0)
            {
                tmpHeight = Printing.PrintString(g, lblText3.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, aviableWidth, avHeight), LabelFont, ref IsClipped);
                PrintHeight += tmpHeight;
                avHeight -= tmpHeight;
                if (IsClipped) return;
            }

            tmpHeight = Printing.PrintString(g, txtText3.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, aviableWidth, avHeight), TextFont, 1, ref IsClipped);
            PrintHeight += tmpHeight;
            avHeight -= tmpHeight;
            if (IsClipped) return;
            
            // Second full-width separator closing the entries; it is not reached if any entry was
            // clipped.
            g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

            if (lblFooterText.Text.Length > 0)
            {
                tmpHeight = Printing.PrintString(g, lblFooterText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, aviableWidth, avHeight), LabelFont, ref IsClipped);
                PrintHeight += tmpHeight;
                avHeight -= tmpHeight;
                if (IsClipped) return;
            }
        }

        /// <summary>
        /// Stacks the pieces from y 20 in a 700-wide column at x 20, with ControlHeight as the
        /// running y position. Labels are always 700 wide; only their height is measured, with
        /// wrapping at 700, so a long label such as the footer becomes several lines tall.
        /// </summary>
        public override void ControlLoad()
        {
            ControlHeight = 20;
            int textWidth = 700;
            Font theLableFont = new Font(this.Font, FontStyle.Bold);

            // A title measuring 16 high is placed at y 20 and moves ControlHeight to 46.
            SizeF size = g.MeasureString(lblTitle.Text, theLableFont, textWidth);
            lblTitle.Font = theLableFont;
            lblTitle.Size = new Size(textWidth, (int)size.Height);
            lblTitle.Location = new Point(20, ControlHeight);
            ControlHeight += (lblTitle.Height + 10);

            // Empty labels are hidden and take no vertical space; the title and header use the
            // bold font, the other labels the control's own font.
            if (lblHeaderText.Text.Length > 0)
            {
                SizeF sizeLbl = g.MeasureString(lblHeaderText.Text, theLableFont, 700);
                lblHeaderText.Visible = true;
                lblHeaderText.Font = theLableFont;
                lblHeaderText.Size = new Size(textWidth, (int)sizeLbl.Height);
                lblHeaderText.Location = new Point(20, ControlHeight);
                ControlHeight += ((int)sizeLbl.Height + 10);
            }
            else
            {
                lblHeaderText.Visible = false;
            }

            // A text label adds no gap below it, so its box sits directly underneath; each box
            // then adds its own height plus 10.
            if (lblText1.Text.Length > 0)
            {
                SizeF sizeLbl = g.MeasureString(lblText1.Text, this.Font, 700);
                lblText1.Visible = true;
                lblText1.Size = new Size(textWidth, (int)sizeLbl.Height);
                lblText1.Location = new Point(20, ControlHeight);
                ControlHeight += ((int)sizeLbl.Height);
            }
            else
            {
                lblText1.Visible = false;
            }

            // Boxes are shown and sized whether or not their key was configured.
            txtText1.Size = new Size(700, 23);
            txtText1.Location = new Point(20, ControlHeight);
            ControlHeight += (txtText1.Height + 10);

            if (lblText2.Text.Length > 0)
            {
                SizeF sizeLbl = g.MeasureString(lblText2.Text, this.Font, 700);
                lblText2.Visible = true;
                lblText2.Size = new Size(textWidth, (int)sizeLbl.Height);
                lblText2.Location = new Point(20, ControlHeight);
                ControlHeight += ((int)sizeLbl.Height);
            }
            else
            {
                lblText2.Visible = false;
            }

            txtText2.Size = new Size(700, 23);
            txtText2.Location = new Point(20, ControlHeight);
            ControlHeight += (txtText2.Height + 10);

            if (lblText3.Text.Length > 0)
            {
                SizeF sizeLbl = g.MeasureString(lblText3.Text, this.Font, 700);
                lblText3.Visible = true;
                lblText3.Size = new Size(textWidth, (int)sizeLbl.Height);
                lblText3.Location = new Point(20, ControlHeight);
                ControlHeight += ((int)sizeLbl.Height);
            }
            else
            {
                lblText3.Visible = false;
            }

            txtText3.Size = new Size(700, 23);
            txtText3.Location = new Point(20, ControlHeight);
            ControlHeight += (txtText3.Height + 10);

            if (lblFooterText.Text.Length > 0)
            {
                SizeF sizeLbl = g.MeasureString(lblFooterText.Text, this.Font, 700);
                lblFooterText.Visible = true;
                lblFooterText.Size = new Size(textWidth, (int)sizeLbl.Height);
                lblFooterText.Location = new Point(20, ControlHeight);
                ControlHeight += ((int)sizeLbl.Height + 10);
            }
            else
            {
                lblFooterText.Visible = false;
            }

            // A final 20 adds a bottom margin to the total height.
            ControlHeight += 20;
            BaseDraw();
        }
        #endregion

    }
}
