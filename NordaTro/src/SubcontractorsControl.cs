/*
 * Shows an editable list of subcontractor rows (name, activity, percent) with a yes/no choice
 * beside the title, lays them out on screen, validates them, turns them into an XML fragment and
 * back, and prints them as a table. The rows live in arrSC, and each row has an error provider
 * keyed "SC" plus its list index, so adding or deleting a row must keep those keys in step.
 * SetData builds rows from the stored fragment through AddSCControl, GetData serializes them
 * through generateXML, and loading, adding and deleting all end in ReloadAll, which restacks the
 * rows and recomputes ControlHeight. Until ControlLoad sets SCPanelY, LoadSCControls places the
 * row panel at y 0.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using System.Xml;
using System.Drawing;
using NordaTro.CustomControls;
using System.Globalization;
using System.Text;


namespace NordaTro
{
        public partial class SubcontractorsControl : BaseControl
        {
                /// <summary>
                /// Supplied by the caller and used only in ControlLoad, to measure how tall the
                /// bold title and header labels become when wrapped to a fixed width.
                /// </summary>
                System.Drawing.Graphics g;

                /// <summary>
                /// Widest the title may wrap to, set in ControlLoad to the space left of the yes/no
                /// group. Print uses a local of the same name instead.
                /// </summary>
                private int titleWidth;

                /// <summary>
                /// Rows in display order. A row's index here is the suffix of its error provider
                /// key, and that index plus one is the number shown beside it.
                /// </summary>
                ArrayList arrSC = new ArrayList();

                /// <summary>
                /// Top of the row panel inside this control, set by ControlLoad just below the
                /// column headers; LoadSCControls stacks the rows, button and footer from here.
                /// </summary>
                private int SCPanelY = 0;

                Hashtable htFields = new Hashtable();

                /// <summary>
                /// Turned on only when the Require100PC property is exactly "1"; it makes
                /// ValidateData demand that the row percentages add up to exactly 100.
                /// </summary>
                bool require100PC = false;



                /// <param name="g">Graphics used to measure strings</param>
                /// <param name="htProperties">Hashtable where the key is the name of the property, and value - its value. Possible properties: Title, HeaderNameText, HeaderActivityText, HeaderPercentText, Require100PC</param>
                public SubcontractorsControl(Graphics g, Hashtable htProperties, Hashtable htFields) : base()
                {
                        // Runs first so the designer labels exist before SetProperties writes
                        // their text.
                        InitializeComponent();

                        this.g = g;
                        SetProperties(htProperties);

                        this.htFields = htFields;


                        // The yes/no group is built here rather than in InitializeComponent, and
                        // is brought to the front of the z-order like the designer controls.
                        yn = new YesNoGroup();
                        yn.showClearLink();
                        yn.TabStop = false;
                        this.Controls.Add(this.yn);
                        this.Controls.SetChildIndex(this.yn, 0);

                        // Provider under the key "YesNo", marked required so that leaving the
                        // choice unselected is reported by its own Validate call.
                        ErrorProviderControl epc1 = new ErrorProviderControl(this, this.yn);
                        epc1.Required = true;
                        epc1.FieldName = "Подизпълнители";
                        this.errProviders.Add("YesNo", epc1);

                        // Provider for list-level errors (yes/no mismatch, percentage total),
                        // anchored to the title label; ValidateData finds it by the key
                        // "Subcontractors".
                        ErrorProviderControl epc2 = new ErrorProviderControl(this, this.lblTitle);
                        epc2.FieldName = "Subcontractors";
                        this.errProviders.Add("Subcontractors", epc2);

                }


                /// <summary>
                /// Absent keys keep the designer texts. Require100PC is compared as a string, so
                /// "true" or "01" leave it off.
                /// </summary>
                private void SetProperties(Hashtable htProperties)
                {
                        if (htProperties.ContainsKey("Title"))
                        {
                                this.lblTitle.Text = htProperties["Title"].ToString();
                        }

                        if (htProperties.ContainsKey("HeaderNameText"))
                        {
                                this.lblName.Text = htProperties["HeaderNameText"].ToString();
                        }

                        if (htProperties.ContainsKey("HeaderActivityText"))
                        {
                                this.lblActivity.Text = htProperties["HeaderActivityText"].ToString();
                        }

                        if (htProperties.ContainsKey("HeaderPercentText"))
                        {
                                this.lblPercent.Text = htProperties["HeaderPercentText"].ToString();
                        }

                        if (htProperties.ContainsKey("Require100PC") && htProperties["Require100PC"].ToString() == "1")
                        {
                                this.require100PC = true;
                        }
                }


                /// <summary>
                /// Restacks every row top to bottom and places the Add button and footer under
                /// them. Example: SCPanelY 100, two rows 30 px tall, button 23 px tall: panel
                /// height 60, button at y 170, ControlHeight ends at 170 + 23 + 10 = 203.
                /// </summary>
                private void LoadSCControls()
                {
                        this.pnlSC.SuspendLayout();

                        // Clearing first removes deleted rows from the panel and keeps each
                        // remaining row from being added twice.
                        pnlSC.Controls.Clear();
                        int counter = 1;
                        int ControlPanelHeight = 0;

                        // fill SC panel
                        foreach (SubcontractorControl scControl in this.arrSC)
                        {
                                this.pnlSC.Controls.Add(scControl);
                                // Moving each new row to index 0 puts the latest row at the front
                                // of the panel's z-order.
                                this.pnlSC.Controls.SetChildIndex(scControl, 0);

                                // Numbers are reassigned on every reload, so after a deletion they
                                // run 1..n again without gaps.
                                scControl.Number = counter.ToString();
                                scControl.Location = new Point(0, ControlPanelHeight);

                                ControlPanelHeight += scControl.Height;
                                counter += 1;
                        }
                        this.pnlSC.Height = ControlPanelHeight;
                        this.pnlSC.Location = new Point(20, SCPanelY);

                        this.pnlSC.ResumeLayout();

                        // 10 px gap between the last row and the Add button.
                        this.ControlHeight = SCPanelY + this.pnlSC.Height + 10;

                        // move the Add button down
                        this.btnAdd.Location = new Point(20, this.ControlHeight);

                        // The footer sits on the button's row, 10 px to the right of a button
                        // placed at x 20.
                        this.lblFooterText.Location = new Point(30 + this.btnAdd.Width, this.ControlHeight);

                        this.ControlHeight += this.btnAdd.Height + 10;
                }



                /// <summary>
                /// Creates one row, wires its delete event and gives it its own error provider. The
                /// Add button passes nulls for an empty row; SetData passes attribute text.
                /// </summary>
                private void AddSCControl(string name, string activity, string percent)
                {
                        SubcontractorControl pbc = new SubcontractorControl();
                        pbc.OnDeleteEvent += new SubcontractorControl.DeleteEvent(sc_OnDeleteEvent);

                        pbc.Activity = activity;
                        pbc.Subcontractor = name;
                        pbc.Percent = percent;

                        this.arrSC.Add(pbc);

                        ErrorProviderControl epc = new ErrorProviderControl(this, pbc);
                        // The row was just appended, so IndexOf gives Count - 1 and the first row
                        // gets "SC0". sc_OnDeleteEvent depends on these keys staying contiguous;
                        // Hashtable.Add throws if the key already exists.
                        epc.FieldName = "SC" + this.arrSC.IndexOf(pbc).ToString();
                        this.errProviders.Add("SC" + this.arrSC.IndexOf(pbc).ToString(), epc);

                        this.btnAdd.Enabled = true;
                }


                /// <summary>
                /// Returns one contractor element per row that has values, concatenated with no
                /// root or separator; rows without values are skipped, so an all-empty list yields
                /// "".
                /// </summary>
                private string generateXML()
                {
                        StringBuilder ret = new StringBuilder();

                        XmlDocument xmlDoc;
                        XmlElement xmlNewNode;

                        foreach (SubcontractorControl scControl in this.arrSC)
                        {
                                if (scControl.HasValues == true)
                                {
                                        // Going through XmlDocument lets SetAttribute escape
                                        // quotes, ampersands and angle brackets in the user's
                                        // text. Example output: <contractor name="A &amp; B"
                                        // activity="x" percent="40" />.
                                        xmlDoc = new XmlDocument();
                                        xmlDoc.LoadXml("<contractor />");
                                        xmlNewNode = xmlDoc.DocumentElement;
                                        xmlNewNode.SetAttribute("name", scControl.Subcontractor);
                                        xmlNewNode.SetAttribute("activity", scControl.Activity);
                                        xmlNewNode.SetAttribute("percent", scControl.Percent);
                                        // GetData wraps this run of elements in its subcontractors
                                        // element.
                                        ret.Append(xmlDoc.InnerXml);
                                }
                        }

                        return ret.ToString();
                }


                /// <summary>
                /// Validate data
                /// </summary>
                /// <returns>True/False</returns>
                public override bool ValidateData()
                {
                        // Starts true and is cleared by any failing check; all checks run, so
                        // every error is collected before SetErrors shows them.
                        bool result = true;

                        // validate data
                        foreach (ErrorProviderControl errProvider in this.errProviders.Values)
                        {
                                // No early exit: every provider validates, including each row's
                                // "SC" provider.
                                if (!errProvider.Validate())
                                {
                                        result = false;
                                }
                        }

                        // The yes/no choice must agree with the list: Yes needs at least one row,
                        // No needs none.
                        if (this.yn.Value != YesNo.NotSelected)
                        {
                                if (this.yn.Value == YesNo.Yes && this.arrSC.Count == 0)
                                {
                                        ((ErrorProviderControl)this.errProviders["Subcontractors"]).AddCustomError(ResMan.GetString("errCtrlFldSubcontractorsYes"));
                                        result = false;
                                }

                                if (this.yn.Value == YesNo.No && this.arrSC.Count > 0)
                                {
                                        ((ErrorProviderControl)this.errProviders["Subcontractors"]).AddCustomError(ResMan.GetString("errCtrlFldSubcontractorsNo"));
                                        result = false;
                                }
                        }
                        else
                        {
                                // Rows entered while nothing is selected are reported with the
                                // same message used for No.
                                if (this.arrSC.Count > 0)
                                {
                                        ((ErrorProviderControl)this.errProviders["Subcontractors"]).AddCustomError(ResMan.GetString("errCtrlFldSubcontractorsNo"));
                                        result = false;
                                }
                        }

                        // The per-row checks and the percentage total only apply when there are
                        // rows.
                        if (this.arrSC.Count > 0)
                        {
                                decimal participationSum = new decimal(0);

                                foreach (SubcontractorControl sc in this.arrSC)
                                {
                                        // A row missing values gets its own error and is left out
                                        // of the percentage sum.
                                        if (sc.HasValues == false)
                                        {
                                                ((ErrorProviderControl)this.errProviders["SC" + this.arrSC.IndexOf(sc).ToString()]).AddCustomError(ResMan.GetString("errCtrlSubcontractorsAll"));
                                                result = false;
                                        }
                                        else
                                        {

                                                // && binds tighter than ||, so a non-empty percent
                                                // fails when it is neither an integer nor a
                                                // two-decimal number, or when it parses above 100.
                                                // The parse runs only after the format test passes.
                                                // Examples: "12.5" passes, "abc" fails on format,
                                                // "150" fails on range.
                                                if (sc.Percent.Length > 0 && (Validation.IsInteger(sc.Percent) == false && Validation.IsDecimal2(sc.Percent, 2) == false
                                                    || decimal.Parse(sc.Percent, System.Globalization.NumberStyles.Currency, CultureInfo.InvariantCulture) > new decimal(100)))
                                                {
                                                        ((ErrorProviderControl)this.errProviders["SC" + this.arrSC.IndexOf(sc).ToString()]).AddCustomError(string.Format(ResMan.GetString("errFldNotPercent2"), "Дял"));
                                                        result = false;
                                                }
                                                else
                                                {
                                                        // Example: rows of 60 and 40.00 give a sum of
                                                        // 100.00, which compares equal to 100.
                                                        participationSum += decimal.Parse(sc.Percent, System.Globalization.NumberStyles.Currency, CultureInfo.InvariantCulture);
                                                }
                                        }
                                }

                                // Exact equality with no tolerance: three rows of 33.33 sum to
                                // 99.99 and fail.
                                if (require100PC == true && participationSum != new decimal(100))
                                {
                                        ((ErrorProviderControl)this.errProviders["Subcontractors"]).AddCustomError(ResMan.GetString("errCtrlSubcontractorsPercent"));
                                        result = false;
                                }
                        }


                        // set errors
                        foreach (ErrorProviderControl errProvider in this.errProviders.Values)
                        {
                                // Runs after all custom errors have been added, so both provider
                                // checks and the list-level rules are shown together.
                                errProvider.SetErrors();
                        }

                        return result;
                }


                /// <summary>
                /// Sets data to controls
                /// </summary>
                /// <param name="htData">Hashtable where the key is the field name and the value is the data</param>
                public override void SetData(Hashtable htData)
                {
                        // With no "_subcontractors" key the document becomes a bare root, which
                        // sets no yes/no value and adds no rows.
                        string xml = "";
                        if (htData.ContainsKey("_subcontractors"))
                        {
                                xml = Utils.EscapeXml(htData["_subcontractors"].ToString());
                        }
                        xml = String.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", xml);
                        XmlDocument doc = new XmlDocument();
                        // A null XmlResolver stops the parser from fetching external resources
                        // such as DTDs referenced by the stored text.
                        doc.XmlResolver = null;
                        doc.LoadXml(xml);

                        // The path matches what GetData writes once it is wrapped in the root
                        // element here.
                        XmlElement subcontractors = (XmlElement)doc.SelectSingleNode("root/subcontractors");
                        if (subcontractors != null)
                        {
                                string sYesNo = subcontractors.GetAttribute("YesNo");
                                // The yes/no state is stored as the enum's integer value. Any
                                // other text, including the empty string that GetData writes for
                                // NotSelected, maps back to NotSelected.
                                if (sYesNo == ((int)YesNo.Yes).ToString())
                                {
                                        this.yn.Value = YesNo.Yes;
                                }
                                else if (sYesNo == ((int)YesNo.No).ToString())
                                {
                                        this.yn.Value = YesNo.No;
                                }
                                else
                                {
                                        this.yn.Value = YesNo.NotSelected;
                                }
                        }

                        // Each contractor element becomes a row through AddSCControl, appended to
                        // whatever arrSC already holds.
                        XmlNodeList XmlNodeListSC = doc.SelectNodes("root/subcontractors/contractor");

                        foreach (XmlElement node in XmlNodeListSC)
                        {
                                if (node != null)
                                {
                                        // GetAttribute returns an empty string for a missing
                                        // attribute, so absent fields become empty text rather
                                        // than null.
                                        AddSCControl(node.GetAttribute("name"), node.GetAttribute("activity"), node.GetAttribute("percent"));
                                }
                        }

                        // Restacks the new rows and resizes the parent to fit them.
                        ReloadAll(new EventArgs());
                }


                /// <summary>
                /// Gets data from controls
                /// </summary>
                /// <returns>Hashtable where the key is the field name and the value is the data</returns>
                public override Hashtable GetData()
                {
                        // NotSelected is written as an empty attribute rather than its number, and
                        // SetData reads it back through its fallback branch.
                        string sYesNo = yn.Value == YesNo.NotSelected ? "" : ((int)(this.yn.Value)).ToString();

                        // Example: yes/no set to Yes and one filled row gives <subcontractors
                        // YesNo="n"><contractor name=... /></subcontractors>, where n is the
                        // integer value of YesNo.Yes.
                        string xml = string.Format("<subcontractors YesNo=\"{0}\">{1}</subcontractors>", sYesNo, generateXML());

                        // The single key matches the one SetData reads.
                        return new Hashtable() { { "_subcontractors", xml } };
                }


                /// <summary>
                /// Loads control layout
                /// </summary>
                public override void ControlLoad()
                {
                        // Builds the layout from top to bottom, adding each element's height to
                        // ControlHeight as it goes; LoadSCControls sets the total under the
                        // headers, and the padding steps are then added on top.
                        this.ControlHeight = 10;

                        // Extra top padding is added unless the border style is NoTop or
                        // NoBottomTop. The matching bottom padding is added at the end of the method.
                        if (this.PanelBorderStyle != PanelBorder.NoTop && this.PanelBorderStyle != PanelBorder.NoBottomTop)
                                this.ControlHeight += 10;

                        // Fixed width of the row panel.
                        int minWidth = 700;

                        Font fb = new Font(this.Font, FontStyle.Bold);


                        // set group yes/no on the right
                        this.yn.Visible = true;
                        // Places the group so its right edge ends at x 720.
                        int yesNoX = 720 - this.yn.Width;
                        this.yn.Location = new Point(yesNoX, this.ControlHeight);

                        // Leaves a 20 px gap between the title and the yes/no group.
                        this.titleWidth = yesNoX - 20;

                        // resize title
                        SizeF s = this.g.MeasureString(lblTitle.Text, fb, titleWidth);
                        this.lblTitle.Font = fb;
                        // The height is the measured wrapped height, so a long title grows
                        // downward instead of running into the yes/no group.
                        this.lblTitle.Size = new Size((int)s.Width + 10, (int)s.Height);  // add 10 to the width, to prevent clipping
                        this.lblTitle.Location = new Point(20, this.ControlHeight);


                        // Headers start 10 px below the title.
                        this.ControlHeight += this.lblTitle.Height + 10;


                        // header width
                        int wName = 250;
                        int wActivity = 200;
                        int wPercent = 110;
                        // Columns are laid left to right with 15 px gaps: name at x 50, activity
                        // at 50 + 15 + 250 = 315, percent at 315 + 15 + 200 = 530.
                        int xOffset = 50;

                        // Name header
                        SizeF sName = this.g.MeasureString(this.lblName.Text, fb, wName);
                        this.lblName.Font = fb;
                        this.lblName.Size = new Size(wName, (int)sName.Height);
                        this.lblName.Location = new Point(xOffset, this.ControlHeight);

                        // Activity header
                        xOffset += 15 + wName;
                        SizeF sActivity = this.g.MeasureString(this.lblActivity.Text, fb, wActivity);
                        this.lblActivity.Font = fb;
                        this.lblActivity.Size = new Size(wActivity, (int)sActivity.Height);
                        this.lblActivity.Location = new Point(xOffset, this.ControlHeight);

                        // Percent header
                        xOffset += 15 + wActivity;
                        SizeF sPercent = this.g.MeasureString(this.lblPercent.Text, fb, wPercent);
                        this.lblPercent.Font = fb;
                        this.lblPercent.Size = new Size(wPercent, (int)sPercent.Height);
                        this.lblPercent.Location = new Point(xOffset, this.ControlHeight);


                        // The header row is as tall as its tallest wrapped label, so all three
                        // labels share one top line.
                        this.ControlHeight += Utils.Max(new int[] { this.lblName.Height, this.lblActivity.Height, this.lblPercent.Height });



                        // resize subcontractors panel
                        this.pnlSC.Width = minWidth;
                        // Rows begin directly under the header row.
                        this.SCPanelY = this.ControlHeight;

                        // add controls to panel
                        this.LoadSCControls();


                        // 10 px gap below the footer line.
                        this.ControlHeight += 10;

                        if (this.PanelBorderStyle != PanelBorder.NoBottom && this.PanelBorderStyle != PanelBorder.NoBottomTop)
                                this.ControlHeight += 10;


                        // draw blank panel as background
                        BaseDraw();
                }


                /// <summary>
                /// Print function
                /// </summary>
                /// <param name="g">Graphics to print on</param>
                /// <param name="p">Point (x and y) to print from</param>
                /// <param name="width">Control width</param>
                /// <param name="avHeight">Available height on the page</param>
                /// <param name="topOffset">Top offset, when clipped</param>
                public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
                {
                        // remove margins
                        int cw = width - 2 * this.Offset;

                        // Reset on every call; PrintHeight collects the height used, and IsClipped
                        // is set by the Printing calls once the text does not fit in avHeight.
                        this.IsClipped = false;
                        this.PrintHeight = 0;


                        // print group yes/no
                        int titleWidth = cw;
                        // The yes/no boxes are printed at the right edge, GroupYesNoOffset in from
                        // it, and the title gets the remaining width.
                        Printing.PrintYesNoGroup(g, new Point(p.X + width - this.GroupYesNoOffset, p.Y + this.Offset), this.yn.Value);
                        titleWidth = cw - this.GroupYesNoOffset;


                        // print title
                        int heightUsed = Printing.PrintString(g, this.lblTitle.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset, titleWidth, avHeight), this.LabelFontBold, ref this.IsClipped);
                        // Every printed block adds its height to PrintHeight and takes it away
                        // from avHeight, so later blocks start below it and can tell when the page
                        // is full.
                        this.PrintHeight += heightUsed;
                        avHeight -= heightUsed;
                        // break if cannot be printed
                        if (this.IsClipped)
                                return;


                        // Rule under the title across the full width.
                        g.DrawLine(new Pen(this.BorderColor, 1), p.X, p.Y + this.Offset + this.PrintHeight, p.X + width, p.Y + this.Offset + this.PrintHeight);


                        // calculate column widths
                        int wNumber = cw * 5 / 100;
                        // Percent shares of the inner width, each text column less 2 * Offset of
                        // padding. Example: width 700, Offset 5: cw 690, number 34, name 289 - 10
                        // = 279, activity 227 - 10 = 217, percent 138 - 10 = 128.
                        int wSubcontractor = cw * 42 / 100 - 2 * this.Offset;
                        int wActivity = cw * 33 / 100 - 2 * this.Offset;
                        int wPercent = cw * 20 / 100 - 2 * this.Offset;

                        // calculate header height
                        int headerHeight = Printing.PrintString(g, this.lblName.Text, new Rectangle(p.X + 2 * this.Offset + wNumber, p.Y + this.Offset + this.PrintHeight, wSubcontractor, avHeight), this.LabelFontBold, ref this.IsClipped);
                        // Each column starts after the previous column's width plus 2 * Offset,
                        // giving the same x positions the row loop uses below.
                        int headerHeight2 = Printing.PrintString(g, this.lblActivity.Text, new Rectangle(p.X + 4 * this.Offset + wNumber + wSubcontractor, p.Y + this.Offset + this.PrintHeight, wActivity, avHeight), this.LabelFontBold, ref this.IsClipped);
                        int headerHeight3 = Printing.PrintString(g, this.lblPercent.Text, new Rectangle(p.X + 6 * this.Offset + wNumber + wSubcontractor + wActivity, p.Y + this.Offset + this.PrintHeight, wPercent, avHeight), this.LabelFontBold, ref this.IsClipped);

                        // use the max of the headers
                        this.PrintHeight += Utils.Max(new int[] { headerHeight, headerHeight2, headerHeight3 });
                        // The header row takes the height of its tallest header.
                        avHeight -= Utils.Max(new int[] { headerHeight, headerHeight2, headerHeight3 });

                        g.DrawLine(new Pen(this.BorderColor, 1), p.X, p.Y + this.Offset + this.PrintHeight, p.X + width, p.Y + this.Offset + this.PrintHeight);


                        // Checked after the rule so a clipped header still ends with a line under
                        // it.
                        if (this.IsClipped)
                                return;

                        int heightLabel;
                        int heightName;
                        int heightActivity;
                        int heightPercent;

                        // One table row per subcontractor; each row's height is the tallest of its
                        // four cells.
                        foreach (SubcontractorControl scControl in this.arrSC)
                        {
                                // print numbers
                                heightLabel = Printing.PrintString(g, scControl.Number, new Rectangle(p.X + this.Offset, p.Y + this.Offset + this.PrintHeight, wNumber, avHeight), this.LabelFont, ref this.IsClipped);

                                // print names
                                heightName = Printing.PrintString(g, scControl.Subcontractor, new Rectangle(p.X + 2 * this.Offset + wNumber, p.Y + this.Offset + this.PrintHeight, wSubcontractor, avHeight), this.TextFont, 1, ref this.IsClipped);

                                // print activity
                                heightActivity = Printing.PrintString(g, scControl.Activity, new Rectangle(p.X + 4 * this.Offset + wNumber + wSubcontractor, p.Y + this.Offset + this.PrintHeight, wActivity, avHeight), this.TextFont, 1, ref this.IsClipped);

                                // print percent
                                heightPercent = Printing.PrintString(g, scControl.Percent, new Rectangle(p.X + 6 * this.Offset + wNumber + wSubcontractor + wActivity, p.Y + this.Offset + this.PrintHeight, wPercent, avHeight), this.TextFont, 1, ref this.IsClipped);

                                // use the max of the columns
                                this.PrintHeight += Utils.Max(new int[] { heightLabel, heightName, heightActivity, heightPercent});
                                // Available height shrinks by each row so the next row knows how
                                // much page is left.
                                avHeight -= Utils.Max(new int[] { heightLabel, heightName, heightActivity, heightPercent });

                                g.DrawLine(new Pen(this.BorderColor, 1), p.X, p.Y + this.Offset + this.PrintHeight, p.X + width, p.Y + this.Offset + this.PrintHeight);

                                // Stops after the first row that does not fit; later rows are not
                                // printed.
                                if (this.IsClipped)
                                        break;
                        }

                        // Closing rule under the last printed row.
                        g.DrawLine(new Pen(this.BorderColor, 1), p.X, p.Y + this.Offset + this.PrintHeight, p.X + width, p.Y + this.Offset + this.PrintHeight);


                        if (this.IsClipped)
                                return;


                        // add the bottom offset
                        this.PrintHeight += this.PrintHeight > 0 ? this.Offset : 0;

                        // draw the panel
                        Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);

                }



                /// <summary>
                /// Reloads bottom controls, resize panels
                /// </summary>
                private void ReloadAll(EventArgs e)
                {
                        // Relays out the rows, button and footer, then, unless DataOnly is set,
                        // resizes and redraws the hosting panel.
                        this.LoadSCControls();

                        // With DataOnly set only the in-memory layout is recomputed; the parent
                        // panel is left untouched.
                        if (this.DataOnly == false)
                        {
                                // rezise panel
                                ((Panel)this.Parent).Height = this.ControlHeight;

                                // give space below
                                this.ControlHeight += 10;

                                // redraw
                                this.BaseDraw();
                                // Lets the base class react to the new size after redrawing.
                                this.ControlResize(e);
                        }
                }


                /// <summary>
                /// Adds an empty row at the end, relays out, then focuses the new row.
                /// </summary>
                private void btnAdd_Click(object sender, EventArgs e)
                {
                        // add a subcontractor
                        this.AddSCControl(null, null, null);

                        // Must run before focusing so the new row is already on the panel.
                        this.ReloadAll(e);

                        // focus on the added control
                        ((SubcontractorControl)this.arrSC[this.arrSC.Count - 1]).SetInitialFocus();
                }



                #region Events

                /// <summary>
                /// Removes the deleting row and shifts the "SC" provider keys of later rows down by
                /// one so key and index stay equal.
                /// </summary>
                private void sc_OnDeleteEvent(object source, System.EventArgs e)
                {
                        SubcontractorControl sc = (SubcontractorControl)source;

                        // The source is the row that raised the event, which is in arrSC because
                        // AddSCControl wired the handler when it added it.
                        int index = this.arrSC.IndexOf(sc);
                        this.arrSC.RemoveAt(index);

                        // Keep the "SC" + index keys of the error providers in step with the rows.
                        for (int i = index; i < this.arrSC.Count; i++)
                        {
                                // Example: rows SC0, SC1, SC2, delete index 1. Count is now 2; for
                                // i = 1 the provider at SC2 is renamed SC1 and stored under SC1,
                                // replacing the deleted row's provider, then SC2 is removed below.
                                ErrorProviderControl next = (ErrorProviderControl)this.errProviders["SC" + (i + 1).ToString()];
                                next.FieldName = "SC" + i.ToString();
                                this.errProviders["SC" + i.ToString()] = next;
                        }
                        // After the shift the highest old key is duplicated one place lower;
                        // removing "SC" + Count drops that duplicate.
                        this.errProviders.Remove("SC" + this.arrSC.Count.ToString());

                        btnAdd.Enabled = true;

                        // Clears the panel and restacks the remaining rows, so the deleted row
                        // disappears and numbering closes up.
                        this.ReloadAll(e);
                }

                #endregion
        }
}
