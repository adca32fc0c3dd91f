/*
 * Edits, validates, serializes and prints a variable-length list of rows, each an IIText holding
 * two texts. SetData parses a "_texts" XML fragment into rows, and GetData writes the non-empty
 * rows back in the same shape. arrTexts is the shared state: LoadTextControls stacks its rows in
 * pnlTexts, and every row gets its own error provider keyed by its Tag plus "_TEXT". ControlLoad
 * must run before the first ReloadAll, because it sets PanelY, the vertical position from which
 * the panel and the add button are placed. Rows come from SetData, the add button or deletion, and
 * each of these ends in ReloadAll to redo the layout.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Text;

using NordaTro.CustomControls;

namespace NordaTro
{
    public partial class MultiIITextControl : BaseControl
    {
        /// <summary>
        /// Graphics passed to the constructor and used only by ControlLoad to measure label text;
        /// Print draws with its own parameter of the same name.
        /// </summary>
        private Graphics g;
        /// <summary>
        /// Top of the rows panel, fixed by ControlLoad after the title and header; LoadTextControls
        /// lays out everything below it from this value.
        /// </summary>
        private int PanelY = 0;
        /// <summary>
        /// Rows in display and serialization order; each entry is an IIText.
        /// </summary>
        private ArrayList arrTexts = new ArrayList();
        private Boolean isRequired = false;
        /// <summary>
        /// Inserted into the validation messages and used as the field name of the "Texts" error
        /// provider.
        /// </summary>
        private String shortName = "";

        /// <summary>
        /// Properties are applied before the error provider is built so that it picks up shortName.
        /// The "Texts" provider is attached to the add button and carries the list-level "required"
        /// error.
        /// </summary>
        public MultiIITextControl(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            InitializeComponent();

            this.g = g;
            this.SetProperties(htProperties);

            ErrorProviderControl aErrorProvider = new ErrorProviderControl(this, btnAdd);
            aErrorProvider.FieldName = this.shortName;
            this.errProviders.Add("Texts", aErrorProvider);
        }

        private void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("Title"))
            {
                this.lblTitle.Text = htProperties["Title"].ToString();
            }
            if (htProperties.ContainsKey("TextsHeader"))
            {
                this.lblTextsHeader.Text = htProperties["TextsHeader"].ToString();
            }
            if (htProperties.ContainsKey("ShortName"))
            {
                this.shortName = htProperties["ShortName"].ToString();
            }
            // Any value other than the string "1" leaves the control optional.
            if (htProperties.ContainsKey("Required") && htProperties["Required"].ToString() == "1")
            {
                this.isRequired = true;
            }
        }

        public override void SetData(Hashtable htData)
        {
            String XMLString = "";
            // A missing "_texts" entry leaves an empty <root/>, so SetData then clears all rows.
            if (htData.ContainsKey("_texts")) XMLString = TELVEVEL.Common.Utils.EscapeXml(htData["_texts"].ToString());

            XMLString = String.Format("<?xml version = '1.0' encoding = 'utf-8'?>" +
                                      "<root>{0}</root>", XMLString);
            XmlDocument formDoc = new XmlDocument();
            // No resolver is set, so loading the document makes no external fetches.
            formDoc.XmlResolver = null;
            formDoc.LoadXml(XMLString);
            // The loaded rows replace the current ones, with their error providers.
            foreach (IIText aIIText in this.arrTexts) this.errProviders.Remove(aIIText.Tag + "_TEXT");
            this.arrTexts.Clear();
            // Only <text> elements directly under root become rows; a missing t1 or t2 child gives
            // a null text.
            XmlNodeList entries = formDoc.SelectNodes("root/text");

            foreach (XmlNode anXmlNode in entries)
            {
                if (anXmlNode != null)
                {
                    XmlNode xmlTag1 = anXmlNode.SelectSingleNode("t1");
                    String aText1 = (xmlTag1 != null ? xmlTag1.InnerText : null);

                    XmlNode xmlTag2 = anXmlNode.SelectSingleNode("t2");
                    String aText2 = (xmlTag2 != null ? xmlTag2.InnerText : null);

                    AddTexts(aText1, aText2);
                }
            }
            this.ReloadAll(new EventArgs());
        }
        
        /// <summary>
        /// Keys are renumbered from 1 over the non-empty rows only, so rows 1 and 3 with an empty
        /// row 2 are written as keys 1 and 2.
        /// </summary>
        public override Hashtable GetData()
        {
            StringBuilder sbData = new StringBuilder();
            int i = 1;
            foreach (IIText aIIText in arrTexts)
            {
                if (!aIIText.IsEmpty())
                {
                    sbData.Append(String.Format("<text key=\"{0}\">", i));
                    sbData.Append(String.Format("<t1>{0}</t1>", aIIText.Text1));
                    sbData.Append(String.Format("<t2>{0}</t2>", aIIText.Text2));
                    sbData.Append("</text>");
                    i++;
                }
            }

            return new Hashtable
                {
                    {"_texts", sbData.ToString()}
                };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Each removal uses a new delegate for the same method and target, which matches and
            // removes the one added in AddTexts.
            foreach (IIText aIIText in this.arrTexts)
            {
                aIIText.OnDeleteEvent -= new IIText.DeleteEvent(txt_OnDeleteEvent);
            }
            this.btnAdd.Click -= new System.EventHandler(this.btnAdd_Click);

            base.Dispose(disposing);
        }

        public override bool ValidateData()
        {
            Boolean bReturn = true;

            // Every provider, list-level and per-row, runs its own check first; a failure does not
            // stop the rest, so all errors are gathered.
            foreach (ErrorProviderControl errProvider in this.errProviders.Values)
            {
                if (!errProvider.Validate())
                {
                    bReturn = false;
                }
            }

            // An empty list fails only when the control was marked Required.
            if (this.isRequired && this.arrTexts.Count == 0)
            {
                ((ErrorProviderControl)this.errProviders["Texts"]).AddCustomError(String.Format(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlIITextsEmpty"), this.shortName));
                bReturn = false;
            }

            foreach (IIText aIIText in this.arrTexts)
            {
                String keyErrorProvider = aIIText.Tag + "_TEXT";
                if (!aIIText.IsCorrect())
                {
                    ((ErrorProviderControl)this.errProviders[keyErrorProvider]).AddCustomError(String.Format(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlIITextsInvalid"), this.shortName));
                    bReturn = false;
                }
            }
            
            // Errors are shown only after all custom errors have been added, so this loop must
            // stay last.
            foreach (ErrorProviderControl errProvider in this.errProviders.Values)
            {
                errProvider.SetErrors();
            }

            return bReturn;
        }

        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            // Each row gets half the content width per text; with width 710 and an Offset of 5,
            // contentWidth is 700 and each column is 350.
            int contentWidth = width - (2 * Offset);
            int halfContentWidth = contentWidth / 2;

            this.IsClipped = false;
            this.PrintHeight = 0;
            int pageHeightShift; //Shift from the page top to text top
            pageHeightShift = TELVEVEL.Common.Printing.PrintString(g, this.lblTitle.Text,
                                                                  new Rectangle(p.X + Offset,
                                                                                p.Y + Offset + PrintHeight,
                                                                                contentWidth, avHeight),
                                                                  LabelFontBold, ref IsClipped);
            // PrintHeight grows and avHeight shrinks by the same amount, so each later rectangle
            // starts below the last text and is bounded by the space left on the page.
            this.PrintHeight += pageHeightShift;
            avHeight -= pageHeightShift;

            if (!IsClipped)
            {
                if (this.lblTextsHeader.Text.Length > 0)
                {
                    pageHeightShift = TELVEVEL.Common.Printing.PrintString(g, this.lblTextsHeader.Text,
                                                                          new Rectangle(p.X + Offset,
                                                                                    p.Y + Offset + PrintHeight, contentWidth,
                                                                                    avHeight), LabelFont, ref IsClipped);
                    this.PrintHeight += pageHeightShift;
                    avHeight -= pageHeightShift;
                }

                if (!IsClipped)
                {
                    // lastY keeps the top of the current row so the vertical divider can run from
                    // row top to row bottom.
                    int lastY = PrintHeight;
                    foreach (IIText aIIText in arrTexts)
                    {
                        if (aIIText.IsEmpty())
                        {
                            continue;
                        }

                        // A horizontal border line is drawn above each printed row, across the
                        // full width.
                        g.DrawLine(new Pen(this.BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
                        lastY = PrintHeight;

                        int pageHeightShiftLeft = TELVEVEL.Common.Printing.PrintString(
                                g, aIIText.Text1,
                                new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, halfContentWidth, avHeight), LabelFont,
                                ref IsClipped);

                        int pageHeightShiftRight = TELVEVEL.Common.Printing.PrintString(
                                g, aIIText.Text2,
                                new Rectangle(p.X + Offset + halfContentWidth, p.Y + Offset + PrintHeight, halfContentWidth, avHeight), LabelFont,
                                ref IsClipped);

                        // The row is as tall as its taller column plus Offset; with Offset 5, a
                        // left text of 30 and a right one of 45 move PrintHeight down by 50.
                        int maxShift = Offset + Math.Max(pageHeightShiftLeft, pageHeightShiftRight);
                        PrintHeight += maxShift;
                        avHeight -= maxShift;

                        g.DrawLine(new Pen(this.BorderColor, 1), p.X + halfContentWidth + Offset, p.Y + Offset + lastY, p.X + halfContentWidth + Offset, p.Y + Offset + PrintHeight); 

                        if (IsClipped) //if the text is displayed on more than 1 page then finish the printing of the control
                        {
                            break;
                        }
                    }
                }
            }

            // The bottom margin is added only when something was printed; the frame begins at
            // topOffset so a control carried on from a previous page is framed only for its
            // visible part.
            PrintHeight += (PrintHeight > 0 ? Offset : 0);
            TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
        }

        public override void ControlLoad()
        {
            // Layout runs top to bottom from y 20, with a 10-pixel gap after each block.
            this.ControlHeight = 20;

            Font boldFont = new Font(this.Font, FontStyle.Bold);
            int contentWidth = 700;

            // The bold title is measured at a fixed width of 700 so the label is tall enough for
            // wrapped text.
            SizeF textSize = g.MeasureString(this.lblTitle.Text, boldFont, contentWidth);
            this.lblTitle.Font = boldFont;
            this.lblTitle.Size = new Size(contentWidth, (int)textSize.Height);
            this.lblTitle.Location = new Point(20, this.ControlHeight);
            this.ControlHeight += this.lblTitle.Height + 10;

            if (this.lblTextsHeader.Text.Length > 0)
            {
                textSize = g.MeasureString(this.lblTextsHeader.Text, this.Font, contentWidth);
                this.lblTextsHeader.Size = new Size(contentWidth, (int)textSize.Height);
                this.lblTextsHeader.Location = new Point(20, this.ControlHeight);
                this.ControlHeight += this.lblTextsHeader.Height + 10;
            }

            // PanelY records where the rows start, so later reloads need not measure the labels
            // again.
            this.PanelY = this.ControlHeight;

            this.LoadTextControls();

            this.ControlHeight += 10;

            this.BaseDraw();
        }

        /// <summary>
        /// In data-only mode only the row list and heights are rebuilt; otherwise the parent, which
        /// must be a Panel, is resized to the new height and the control is redrawn.
        /// </summary>
        private void ReloadAll(EventArgs e)
        {
            this.LoadTextControls();

            if (!this.DataOnly)
            {
                this.ControlHeight += 10;

                Panel aPanel = (Panel)this.Parent;
                aPanel.Height = this.ControlHeight;
                this.BaseDraw();
                this.ControlResize(e);
            }
        }

        /// <summary>
        /// The rows are re-added from scratch, each placed right below the one before it. Example:
        /// PanelY 66 with two rows 25 high gives a panel 50 high, the button at y 126 and
        /// ControlHeight 159 with a 23-pixel button.
        /// </summary>
        private void LoadTextControls()
        {
            this.pnlTexts.SuspendLayout();

            this.pnlTexts.Controls.Clear();
            int i = 1;
            int textsHeight = 0;
            foreach (IIText aIIText in this.arrTexts)
            {
                this.pnlTexts.Controls.Add(aIIText);
                // Each newly added row is brought to the front of the panel's z-order.
                this.pnlTexts.Controls.SetChildIndex(aIIText, 0);
                aIIText.Location = new Point(0, textsHeight);
                textsHeight += aIIText.Height;
                i++;
            }

            this.pnlTexts.Height = textsHeight;
            this.pnlTexts.Location = new Point(20, this.PanelY);
            
            this.pnlTexts.ResumeLayout();

            this.ControlHeight = this.PanelY + this.pnlTexts.Height + 10;

            this.btnAdd.Enabled = true;
            this.btnAdd.Location = new Point(20, this.ControlHeight);

            this.ControlHeight += this.btnAdd.Height + 10;
        }

        private void AddTexts(String t1, String t2)
        {
            // The key is the hex hash of a fresh GUID string; it links the row's Tag to its error
            // provider key.
            String KeyTitle = Guid.NewGuid().ToString().GetHashCode().ToString("x");
            IIText aIIText = new IIText();
            aIIText.Tag = KeyTitle;
            aIIText.Text1 = t1;
            aIIText.Text2 = t2;
            aIIText.OnDeleteEvent += new IIText.DeleteEvent(txt_OnDeleteEvent);

            this.arrTexts.Add(aIIText);

            // The row's provider is keyed by KeyTitle plus "_TEXT"; ValidateData and deletion find
            // it by rebuilding the same key from the row's Tag.
            ErrorProviderControl aProvider = new ErrorProviderControl(this, aIIText);
            aProvider.FieldName = KeyTitle + "_TEXT";
            this.errProviders.Add(KeyTitle + "_TEXT", aProvider);
        }

        private void txt_OnDeleteEvent(object source, EventArgs e)
        {
            IIText aIIText = (IIText)source;
            int pos = this.arrTexts.IndexOf(aIIText);
            // The row is removed before the reload so the layout no longer includes it; focus then
            // goes to the new last row, if any.
            this.arrTexts.RemoveAt(pos);

            this.ReloadAll(e);
            if (this.arrTexts.Count > 0) ((IIText)this.arrTexts[this.arrTexts.Count - 1]).SetInitialFocus();

            //Remove the error providers
            ArrayList removeItems = new ArrayList();
            // Matching keys are collected first and removed afterwards, so the provider collection
            // is not changed while its keys are enumerated.
            foreach (Object key in this.errProviders.Keys)
            {
                String keyError = (String) key;
                if (keyError.StartsWith(aIIText.Tag + "_TEXT"))
                {
                    removeItems.Add(keyError);
                }
            }
            foreach (Object item in removeItems)
            {
                String keyError = (String) item;
                this.errProviders.Remove(keyError);
            }
        }

        /// <summary>
        /// Adds a blank row, redoes the layout and puts focus on that row, which is now the last
        /// entry.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddTexts(null, null);
            ReloadAll(e);
            ((IIText)this.arrTexts[this.arrTexts.Count - 1]).SetInitialFocus();
        }
    }
}
