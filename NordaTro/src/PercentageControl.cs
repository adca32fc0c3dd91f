/*
 * A form control that shows a bold title, a percent box between prefix and suffix labels, an
 * optional multiline content box with header and footer labels, and an optional yes/no group. The
 * constructor reads display settings from a property table and builds one error provider per
 * configured field from a field table. That field table is kept so GetData returns only configured
 * keys. ValidateData runs every provider, adds rules linking the percent and content to the yes/no
 * answer, and optionally enforces an under-100 limit. ControlLoad stacks the children top to
 * bottom by adding to ControlHeight, and Print draws the same content on a page, stopping once
 * text is clipped.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro {
    /// <summary>
    /// Summary description for PercentageControl.
    /// </summary>
    public class PercentageControl : BaseControl {
        #region Private Members
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblPrefix;
        private System.Windows.Forms.TextBox txtPercent;
        private System.Windows.Forms.Label lblSufix;
        private System.Windows.Forms.Label lblHeaderText;
        private System.Windows.Forms.TextBox txtContentText;
        private System.Windows.Forms.Label lblFooterText;
        /// <summary>
        /// Created only when the field table has a YesNo entry and null otherwise, so its uses are
        /// guarded by hasYesNo or rely on that field being configured.
        /// </summary>
        private YesNoGroup yn;
        /// <summary>
        /// Width the title may wrap within, narrowed in ControlLoad so the title does not run under
        /// the yes/no group.
        /// </summary>
        private int titleWidth;
        /// <summary>
        /// Graphics from the constructor, used only to measure label text in ControlLoad; Print
        /// draws on the Graphics passed to it instead.
        /// </summary>
        private Graphics g;
        private System.ComponentModel.IContainer components = null;

        private bool hasYesNo = false;
        /// <summary>
        /// Height of the content box in 16-pixel lines, and the row count passed when the content
        /// is printed.
        /// </summary>
        private int textRows = 3;
        /// <summary>
        /// Replaced by the constructor's field table; its keys decide which entries GetData
        /// returns.
        /// </summary>
        private Hashtable htFields = new Hashtable();
        /// <summary>
        /// When false, ValidateData rejects a non-empty percent that is not numeric or is 100 or
        /// more.
        /// </summary>
        private bool allow100PC = true;
        /// <summary>
        /// When true, the percent is required on a No answer instead of a Yes answer.
        /// </summary>
        private bool requireOnNo = false;
        #endregion

        #region Ctor
        /// <summary>
        /// InitializeComponent must run first, because SetProperties and SetFields write into the
        /// labels and text boxes it creates.
        /// </summary>
        public PercentageControl(Graphics g, Hashtable htProperties, Hashtable htFields) : base() {
            InitializeComponent();
             this.g = g;
             SetProperties(htProperties);
             SetFields(htFields);
         }
        #endregion

        #region Private
        /// <summary>
        /// Absent keys keep the designer defaults. The two flags become true only when the value's
        /// text is exactly "1", so a value such as "true" clears them.
        /// </summary>
        private void SetProperties(Hashtable htProperties) {
            if (htProperties.ContainsKey("Title")) {
                this.lblTitle.Text = htProperties["Title"].ToString();
            }
            if (htProperties.ContainsKey("Prefix")) {
                this.lblPrefix.Text = htProperties["Prefix"].ToString();
            }
            if (htProperties.ContainsKey("Suffix")) {
                this.lblSufix.Text = htProperties["Suffix"].ToString();
            }
            if (htProperties.ContainsKey("HeaderText")) {
                this.lblHeaderText.Text = htProperties["HeaderText"].ToString();
            }
            if (htProperties.ContainsKey("FooterText")) {
                this.lblFooterText.Text = htProperties["FooterText"].ToString();
            }
            if (htProperties.ContainsKey("100PC")) {
                this.allow100PC = htProperties["100PC"].ToString().Equals("1");
            }
            if (htProperties.ContainsKey("RequireOnNo")) {
                this.requireOnNo = htProperties["RequireOnNo"].ToString().Equals("1");
            }
        }
        /// <summary>
        /// Each configured field gets its default text and an error provider stored in errProviders
        /// under the field's key. Required is the inverse of the field's Optional flag.
        /// </summary>
        private void SetFields(Hashtable htFlds) {
            htFields = htFlds;
            if (htFields.ContainsKey("Percent")) {
                FieldData fd = (FieldData)htFields["Percent"];
                this.txtPercent.Text = fd.DefValue;
                ErrorProviderControl p = new ErrorProviderControl(this, (Control)this.txtPercent);
                p.Required = !fd.Optional;
                p.Percent2 = true;
                p.FieldName = fd.Name;
                this.errProviders.Add("Percent", p);
            }
            if (htFields.ContainsKey("Content")) {
                FieldData fd = (FieldData)htFields["Content"];
                this.txtContentText.Text = fd.DefValue;
                ErrorProviderControl p = new ErrorProviderControl(this, (Control)this.txtContentText);
                p.Required = !fd.Optional;
                p.FieldName = fd.Name;
                this.errProviders.Add("Content", p);
            }else {
                this.txtContentText.Visible = false;
                this.lblHeaderText.Visible = false;
                this.lblFooterText.Visible = false;
            }
            if (htFields.ContainsKey("YesNo")) {
                FieldData fd = (FieldData)htFields["YesNo"];
                // Always true here, because this block runs only when the key exists.
                hasYesNo = htFields.ContainsKey("YesNo");
                this.yn = new YesNoGroup();
                this.yn.showClearLink();
                this.yn.TabStop = false;
                this.Controls.Add(yn);
                // Index 0 brings the group to the front of the z-order among the child controls.
                this.Controls.SetChildIndex(yn, 0);
                ErrorProviderControl p = new ErrorProviderControl(this, (Control)this.yn);
                p.Required = !fd.Optional;
                p.FieldName = fd.Name;
                this.errProviders.Add("YesNo", p);
                // The default is compared with the enum's integer written as text. A default
                // matching neither Yes nor No leaves the group at its initial value.
                if(fd.DefValue == ((int)YesNo.Yes).ToString()) {
                    this.yn.Value = YesNo.Yes;
                }
                if(fd.DefValue == ((int)YesNo.No).ToString()) {
                    this.yn.Value = YesNo.No;
                }
            }
        }
        #endregion

        #region Public

        /// <summary>
        /// Every provider is validated before the custom checks, even after an earlier failure, so
        /// all errors are collected in one pass. The result is false if any check fails.
        /// </summary>
        public override bool ValidateData() {
            bool res = true;
            foreach (System.Object obj in errProviders.Values) {
                ErrorProviderControl errProvider = (ErrorProviderControl)obj;
                if(!errProvider.Validate()) res = false;
            }
            // Percent must be filled exactly when "yes" holds: a Yes answer normally, or a No
            // answer when requireOnNo is set. Without a YesNo field "yes" is always false, but the
            // checks that use it below are skipped in that case.
            bool yes = hasYesNo && (
                       (!requireOnNo && yn.Value == YesNo.Yes) ||
                       (requireOnNo && yn.Value == YesNo.No)
                    );
            // Worked case: requireOnNo is false, the answer is No and the percent is "15". Here
            // yes is false and the percent is non-empty, so errFldNo is added to the percent
            // provider.
            if(hasYesNo && yn.Value != YesNo.NotSelected) {
                if(yes && txtPercent.Text.Trim().Length == 0) {
                    ((ErrorProviderControl)errProviders["Percent"]).AddCustomError(ResMan.GetString("errFldYes"));
                    res = false;
                }
                if(!yes && txtPercent.Text.Trim().Length > 0) {
                    ((ErrorProviderControl) errProviders["Percent"]).AddCustomError(ResMan.GetString("errFldNo"));
                    res = false;
                }
                // Content is checked here only for being filled when it should be empty. Empty
                // content on a yes answer is left to the provider's Required rule.
                if(txtContentText.Visible) {
                    if(!yes && txtContentText.Text.Trim().Length > 0) {
                        ((ErrorProviderControl)errProviders["Content"]).AddCustomError(ResMan.GetString("errFldNo"));
                        res = false;
                    }
                }
            }
            // With no answer chosen, any percent text is an error.
            if(hasYesNo && yn.Value == YesNo.NotSelected) {
                if(txtPercent.Text.Trim().Length > 0) {
                    ((ErrorProviderControl) errProviders["Percent"]).AddCustomError(ResMan.GetString("errFldNo"));
                    res = false;
                }
            }

            // Worked cases: "100" is an integer that parses to 100, which is 100 or more, so it is
            // rejected. "abc" fails both format checks, and because || short-circuits,
            // Decimal.Parse is never reached. Parsing uses the invariant culture, so the decimal
            // separator is '.'.
            if(!allow100PC) {
                if(txtPercent.Text.Trim().Length > 0) {
                    if(!(Validation.IsInteger(txtPercent.Text) || Validation.IsDecimal2(txtPercent.Text, 2)) ||
                       Decimal.Parse(txtPercent.Text, System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.InvariantCulture) >= 100) {
                        ((ErrorProviderControl)errProviders["Percent"]).AddCustomError(string.Format(ResMan.GetString("errFld100PC"),  "Процент"));
                        res = false;
                    }
                }
            }
            
            // SetErrors runs only after every check, so the custom errors added above are shown
            // together with the providers' own results.
            foreach (System.Object obj in errProviders.Values) {
                ErrorProviderControl errProvider = (ErrorProviderControl)obj;
                errProvider.SetErrors();
            }
            return res;
        }

        /// <summary>
        /// Only keys present in htData overwrite values. Missing keys leave the current text or
        /// answer unchanged.
        /// </summary>
        public override void SetData(Hashtable htData) {
            if (htData.ContainsKey("Percent")) {
                this.txtPercent.Text = htData["Percent"].ToString();
            }
            if (htData.ContainsKey("Content")) {
                this.txtContentText.Text = htData["Content"].ToString();
            }
            // Any text other than the Yes or No numbers clears the answer. This assumes the
            // control was built with a YesNo field, since yn exists only then.
            if (htData.ContainsKey("YesNo")) {
                if(htData["YesNo"].ToString() == ((int)YesNo.Yes).ToString()) {
                    this.yn.Value = YesNo.Yes;
                } else
                    if(htData["YesNo"].ToString() == ((int)YesNo.No).ToString()) {
                    this.yn.Value = YesNo.No;
                }else {
                    this.yn.Value = YesNo.NotSelected;
                }
            }
        }
        /// <summary>
        /// Returns the raw text of each configured field, untrimmed and unvalidated, keyed like the
        /// field table.
        /// </summary>
        public override Hashtable GetData() {
            Hashtable ht = new Hashtable();
            if (htFields.ContainsKey("Percent")) {
                ht.Add("Percent", this.txtPercent.Text);
            }
            if (htFields.ContainsKey("Content")) {
                ht.Add("Content", this.txtContentText.Text);
            }
            if (htFields.ContainsKey("YesNo")) {
                // An unanswered group returns an empty string, not the number of NotSelected, so it
                // loads back through SetData as undefined.
                ht.Add("YesNo", (yn.Value == YesNo.NotSelected) ? "" : ((int)yn.Value).ToString());
            }
            return ht;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Layout starts 20 pixels down. Each row adds its height plus spacing to ControlHeight, a
        /// 20-pixel bottom margin follows, and BaseDraw runs last with the final height.
        /// </summary>
        public override void ControlLoad() {
            ControlHeight = 20;
            if (hasYesNo) {
                this.yn.Visible = true;
                // The yes/no group's right edge sits at x = 720 on the title row. Example: a group
                // 120 wide is placed at x = 600, leaving a title width of 580.
                int pos = 720 - this.yn.Width;
                this.yn.Location = new Point(pos, this.ControlHeight);
                this.titleWidth = pos - 20;
            }else {
                this.titleWidth = 700;
            }
            Font boldFont = new Font(this.Font, FontStyle.Bold);
            // The title is measured in bold, wrapped at titleWidth, so its label height grows with
            // the number of wrapped lines.
            SizeF size = g.MeasureString(this.lblTitle.Text, boldFont, titleWidth);
            this.lblTitle.Font = boldFont;
            this.lblTitle.Size = new Size(titleWidth, (int)size.Height);
            this.lblTitle.Location = new Point(20, ControlHeight);

            ControlHeight += lblTitle.Height + 10;

            // normal text
            int posX = 20;
            // The row is 700 wide. With the default 50-pixel percent box, the prefix may wrap
            // within 650, and the suffix gets what is left after the prefix. Each label gets 10
            // pixels of padding.
            int maxWidth = 700 - txtPercent.Width;
            SizeF size1 = g.MeasureString(this.lblPrefix.Text, this.Font, maxWidth);
            lblPrefix.Size = new Size((int)size1.Width + 10, (int)size1.Height);
            this.lblPrefix.Location = new Point(posX, ControlHeight);
            posX += this.lblPrefix.Width;
            maxWidth -= lblPrefix.Width;

            this.txtPercent.Location = new Point(posX, ControlHeight);
            posX += this.txtPercent.Width;

            SizeF size2 = g.MeasureString(this.lblSufix.Text, this.Font, maxWidth);
            this.lblSufix.Size = new Size((int)size2.Width + 10, (int)size2.Height);
            this.lblSufix.Location = new Point(posX, ControlHeight);
            // The row advances by the tallest of the three controls so that wrapped labels do not
            // overlap the next row.
            ControlHeight += Utils.Max(new int[] { lblPrefix.Height, txtPercent.Height, lblSufix.Height});
            // The header and footer are each placed 10 pixels below the previous element. The
            // content box is textRows * 16 tall, which is 48 pixels with the default 3 rows.
            if (txtContentText.Visible) {
                SizeF sHeaderText = g.MeasureString(this.lblHeaderText.Text, this.Font, 700);
                this.lblHeaderText.Visible = true;
                this.lblHeaderText.Size = new Size(700, (int)sHeaderText.Height);
                this.lblHeaderText.Location = new Point(20,  ControlHeight + 10);
                ControlHeight += (int)sHeaderText.Height + 10;
                this.txtContentText.Size = new Size(700, textRows * 16);
                this.txtContentText.Location = new Point(20, ControlHeight);
                ControlHeight += txtContentText.Height;
                SizeF sFooterText = g.MeasureString(this.lblFooterText.Text, this.Font, 700);
                this.lblFooterText.Visible = true;
                this.lblFooterText.Size = new Size(700, (int)sFooterText.Height);
                this.lblFooterText.Location = new Point(20, ControlHeight + 10);
                ControlHeight += (int)sFooterText.Height + 10;
            }
            ControlHeight += 20;
            base.BaseDraw();
        }
        
        /// <summary>
        /// Pieces print top to bottom. Each one adds its height to PrintHeight and takes it from
        /// avHeight, and once PrintString reports clipping, the remaining pieces are skipped.
        /// </summary>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset) {
            int printWidth = width - 2 * Offset;
            IsClipped = false;
            PrintHeight = 0;
            int paramWidth = printWidth;
            if (hasYesNo) {
                // The yes/no group is drawn GroupYesNoOffset from the right edge, and the title
                // width shrinks by the same amount.
                Printing.PrintYesNoGroup(g, new Point(p.X + width - GroupYesNoOffset , p.Y + Offset), yn.Value);
                paramWidth = printWidth - GroupYesNoOffset;
            }
            int height = Printing.PrintString(g, this.lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, paramWidth, avHeight), LabelFontBold, ref IsClipped);
            this.PrintHeight += height;
            avHeight -= height;
            if (!IsClipped) {
                // Prefix, printable percent text and suffix are joined by spaces into one line,
                // which is printed only if it holds more than whitespace.
                string str = this.lblPrefix.Text + " " + Utils.getPrintString(txtPercent.Text) + " " + this.lblSufix.Text;
                if (str.Trim().Length > 0) {
                    int hStr = Printing.PrintString(g, str, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, printWidth, avHeight), LabelFont, ref IsClipped);
                    this.PrintHeight += hStr;
                    avHeight -= hStr;
                }

                if (!IsClipped && txtContentText.Visible) {
                    if (lblHeaderText.Text.Trim().Length > 0) {
                        int hHeader = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, printWidth, avHeight), LabelFont, ref IsClipped);
                        this.PrintHeight += hHeader;
                        avHeight -= hHeader;
                    }
                    if (!IsClipped) {
                        int hContent = Printing.PrintString(g, this.txtContentText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, printWidth, avHeight), TextFont, this.textRows,  ref IsClipped);
                        this.PrintHeight += hContent;
                        avHeight -= hContent;

                        // The footer is printed only when its text is non-empty and the content
                        // fit without clipping.
                        if (!IsClipped && lblFooterText.Text.Length > 0) {
                            int hFooter = Printing.PrintString(g, this.lblFooterText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, printWidth, avHeight), LabelFont, ref IsClipped);
                            this.PrintHeight += hFooter;
                            avHeight -= hFooter;
                        }
                    }
                }
            }
            // Bottom padding of Offset is added only when something was printed. The frame then
            // runs from topOffset down to the accumulated height.
            this.PrintHeight += PrintHeight > 0 ? Offset : 0;
            Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblPrefix = new System.Windows.Forms.Label();
            this.txtPercent = new System.Windows.Forms.TextBox();
            this.lblSufix = new System.Windows.Forms.Label();
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.txtContentText = new System.Windows.Forms.TextBox();
            this.lblFooterText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Name = "pnlControlPanel";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(24, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(728, 23);
            this.lblTitle.TabIndex = 0;
            // 
            // lblPrefix
            // 
            this.lblPrefix.Location = new System.Drawing.Point(24, 72);
            this.lblPrefix.Name = "lblPrefix";
            this.lblPrefix.TabIndex = 1;
            this.lblPrefix.Text = "Финансирането е";
            // 
            // txtPercent
            // 
            this.txtPercent.Location = new System.Drawing.Point(128, 72);
            this.txtPercent.MaxLength = 6;
            this.txtPercent.Name = "txtPercent";
            this.txtPercent.Size = new System.Drawing.Size(50, 20);
            this.txtPercent.TabIndex = 2;
            this.txtPercent.Text = "";
            // 
            // lblSufix
            // 
            this.lblSufix.Location = new System.Drawing.Point(240, 72);
            this.lblSufix.Name = "lblSufix";
            this.lblSufix.Size = new System.Drawing.Size(168, 23);
            this.lblSufix.TabIndex = 3;
            this.lblSufix.Text = "% от стойността на договора.";
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(32, 192);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Size = new System.Drawing.Size(408, 23);
            this.lblHeaderText.TabIndex = 4;
            // 
            // txtContentText
            // 
            this.txtContentText.Location = new System.Drawing.Point(16, 240);
            this.txtContentText.MaxLength = 4000;
            this.txtContentText.Multiline = true;
            this.txtContentText.Name = "txtContentText";
            this.txtContentText.Size = new System.Drawing.Size(752, 40);
            this.txtContentText.TabIndex = 5;
            this.txtContentText.Text = "";
            // 
            // lblFooterText
            // 
            this.lblFooterText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
            this.lblFooterText.Location = new System.Drawing.Point(24, 304);
            this.lblFooterText.Name = "lblFooterText";
            this.lblFooterText.Size = new System.Drawing.Size(432, 23);
            this.lblFooterText.TabIndex = 6;
            // 
            // PercentageControl
            // 
            this.Controls.Add(this.lblFooterText);
            this.Controls.Add(this.txtContentText);
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblPrefix);
            this.Controls.Add(this.txtPercent);
            this.Controls.Add(this.lblSufix);
            this.Name = "PercentageControl";
            this.Size = new System.Drawing.Size(848, 352);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblSufix, 0);
            this.Controls.SetChildIndex(this.txtPercent, 0);
            this.Controls.SetChildIndex(this.lblPrefix, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.Controls.SetChildIndex(this.txtContentText, 0);
            this.Controls.SetChildIndex(this.lblFooterText, 0);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
