/*
 * Edits award criteria: an optional choice between listing criteria here or only in the
 * documentation, an optional publish yes/no, quality, cost and price choices and, with the
 * directive flag, lowest price and economic choices. The constructor runs SetProperties first,
 * because its flags decide which optional controls and error providers exist. Each named criterion
 * is a CriteriaWeight row kept in arrCriteria with its CriteriaType in Tag. That one list feeds
 * the panel layout, the XML of GetData and SetData, validation and printing. Check handlers keep
 * choices consistent, ask before deleting rows and call ReloadAll to lay everything out again.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro
{
    /// <summary>
    /// The layout is computed in controlLoad rather than by docking. rbCost, rbPrice, rbLowestPrice
    /// and rbEconomic are all direct children of this control, so WinForms lets only one of them be
    /// checked at a time. The quality checkbox can be combined with any of them unless a handler
    /// clears it.
    /// </summary>
    public class CriteriaControlV5 : BaseControl
    {
        /// <summary>
        /// Quality, Cost and Economic are the only types stored as CriteriaWeight rows. Price and
        /// LowestPrice exist only as choices and appear in the XML as one criteria element each.
        /// </summary>
        enum CriteriaType
        {
            Quality = 1,
            Cost = 2,
            Price = 3,
            LowestPrice = 4,
            Economic = 5
        }
        /// <summary>
        /// Measuring surface supplied by the caller; controlLoad uses it on every layout pass to
        /// size the wrapping labels.
        /// </summary>
        Graphics g;
        /// <summary>
        /// Created only when hasCriteriaCheck is set. Every other use is guarded by that flag, and
        /// Dispose checks for null.
        /// </summary>
        NordaTro.CustomControls.RadioButton2 rbCriteria1;
        NordaTro.CustomControls.RadioButton2 rbCriteria2;
        /// <summary>
        /// Created only when hasPublish is set; generateXML, SetData, ValidateData, Print and
        /// controlLoad touch it only under that flag.
        /// </summary>
        NordaTro.CustomControls.Publish pbl;
        ToolTip ttClear;

        /// <summary>
        /// Set only by SetProperties. Afterwards the flags decide which parts are built, laid out,
        /// saved, validated and printed.
        /// </summary>
        bool hasCriteriaCheck = false;
        bool hasPublish = false;
        bool hasDirective = false;
        bool required = false;

        /// <summary>
        /// Holds rows of all three row types in insertion order. The loaders, generateXML,
        /// ValidateData and Print each filter it by Tag, so numbering restarts at 1 for each type
        /// while the list itself stays mixed.
        /// </summary>
        ArrayList arrCriteria = new ArrayList();

        private System.ComponentModel.IContainer components = null;

        #region .ctor
        /// <summary>
        /// Initializes a new instance of the CriteriaControlV5 class.
        /// </summary>
        public CriteriaControlV5(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

            // g is stored before any layout needs it. SetProperties runs next because the optional
            // controls below are built only when its flags are on.
            this.g = g;
            SetProperties(htProperties);

            if (hasCriteriaCheck)
            {
                rbCriteria1 = new NordaTro.CustomControls.RadioButton2();
                rbCriteria1.Text = "Критериите по-долу";
                rbCriteria1.AutoSize = false;
                rbCriteria1.CheckedChanged += new EventHandler(rbCriteria1_CheckedChanged);
                this.Controls.Add(rbCriteria1);
                // Child index 0 puts the new button at the front of the z-order, above designer
                // controls it may overlap.
                this.Controls.SetChildIndex(rbCriteria1, 0);

                rbCriteria2 = new NordaTro.CustomControls.RadioButton2();
                rbCriteria2.Text = "Цената не е единственият критерий за възлагане и всички критерии са посочени само в документацията на обществената поръчка";
                rbCriteria2.AutoSize = false;
                rbCriteria2.CheckedChanged += new EventHandler(rbCriteria2_CheckedChanged);
                this.Controls.Add(rbCriteria2);
                this.Controls.SetChildIndex(rbCriteria2, 0);

                // Errors about the award choice are shown beside the first option, the one that
                // leads to the criteria list.
                ErrorProviderControl errProviderCriteriaCheck = new ErrorProviderControl(this, null, rbCriteria1);
                errProviders.Add("Award", errProviderCriteriaCheck);
            }

            if (hasPublish)
            {
                pbl = new NordaTro.CustomControls.Publish();
                this.Controls.Add(pbl);
                this.Controls.SetChildIndex(pbl, 0);

                ErrorProviderControl errProviderPublish = new ErrorProviderControl(this, null, pbl);
                errProviders.Add("Publish", errProviderPublish);
            }

            // With the flag off these designer controls are only hidden, not removed, so the
            // methods that touch them need no null checks.
            lblDirectiveEC.Visible = hasDirective;
            lblDirectiveEU.Visible = hasDirective;
            rbLowestPrice.Visible = hasDirective;
            rbEconomic.Visible = hasDirective;
            pnlEconomic.Visible = hasDirective;
            btnAddEconomic.Visible = hasDirective;

            if (hasDirective)
            {
                ErrorProviderControl errProviderLowestPrice = new ErrorProviderControl(this, null, rbLowestPrice);
                errProviders.Add("LowestPrice", errProviderLowestPrice);

                ErrorProviderControl errProviderEconomic = new ErrorProviderControl(this, null, rbEconomic);
                errProviders.Add("Economic", errProviderEconomic);
            }

            // The clear button is restyled in code as a flat 12 by 12 image button whose tool tip
            // text comes from the resources.
            btnClear.Image = ResMan.GetImage("clear_7.png");
            btnClear.FlatStyle = FlatStyle.Flat;
            btnClear.ImageAlign = ContentAlignment.MiddleCenter;
            btnClear.BackColor = SystemColors.Control;
            btnClear.Size = new Size(12, 12);
            ttClear.SetToolTip(btnClear, ResMan.GetString("clearText"));

            // The Control provider hangs on the title and carries the errors of the required
            // check, which concern the control as a whole.
            ErrorProviderControl errProviderControl = new ErrorProviderControl(this, null, lblTitle);
            errProviders.Add("Control", errProviderControl);

            // The keys added here are the names ValidateData looks up. Award, Publish, LowestPrice
            // and Economic exist only when their flags added them above.
            ErrorProviderControl errProviderQuality = new ErrorProviderControl(this, null, chkQuality);
            errProviders.Add("Quality", errProviderQuality);

            ErrorProviderControl errProviderCost = new ErrorProviderControl(this, null, rbCost);
            errProviders.Add("Cost", errProviderCost);

            ErrorProviderControl errProviderPrice = new ErrorProviderControl(this, null, rbPrice);
            errProviders.Add("Price", errProviderPrice);

            ErrorProviderControl errProviderPriceWeight = new ErrorProviderControl(this, null, txtPriceWeight);
            errProviders.Add("PriceWeight", errProviderPriceWeight);
        }
        #endregion

        #region SetProperties
        /// <summary>
        /// Задава стойности на основните свойства основни свойства за контрола.
        /// </summary>
        private void SetProperties(Hashtable htProperties)
        {
            // Every key is optional; a missing Title leaves the designer label text.
            if (htProperties.ContainsKey("Title"))
            {
                lblTitle.Text = htProperties["Title"].ToString();
            }

            // The value is compared through ToString, so both the number 1 and the string "1" turn
            // a flag on. Any other value, for example "true", leaves it false.
            if (htProperties.ContainsKey("HasCriteriaCheck") && htProperties["HasCriteriaCheck"].ToString() == "1")
            {
                hasCriteriaCheck = true;
            }

            if (htProperties.ContainsKey("HasPublish") && htProperties["HasPublish"].ToString() == "1")
            {
                hasPublish = true;
            }

            if (htProperties.ContainsKey("Required") && htProperties["Required"].ToString() == "1")
            {
                required = true;
            }

            if (htProperties.ContainsKey("HasDirective") && htProperties["HasDirective"].ToString() == "1")
            {
                hasDirective = true;
            }
        }
        #endregion

        #region generateXML
        /// <summary>
        /// генерира xml от данните в контролата.
        /// </summary>
        private string generateXML()
        {
            // Example: the first option ticked, publish yes, one quality row named Term with
            // weight 40 and a price weight of 60. The result is an award element with value 1, a
            // publish element with value 1, and a weights element. Weights holds a type 1 criteria
            // with Term and 40, then a type 3 criteria with an empty name and 60. The string has
            // no single root element.
            StringBuilder sb = new StringBuilder();

            // With neither option checked no award element is written, and SetData then leaves
            // both options as they are.
            if (hasCriteriaCheck)
            {
                if (rbCriteria1.Checked)
                    sb.Append("<award value=\"1\" />");

                if (rbCriteria2.Checked)
                    sb.Append("<award value=\"2\" />");
            }

            if (hasPublish)
            {
                // A publish value still NotSelected writes nothing. The three states survive a
                // round trip as 1, 0 and absent.
                if (pbl.Value == YesNo.Yes)
                    sb.Append("<publish value=\"1\" />");

                if (pbl.Value == YesNo.No)
                    sb.Append("<publish value=\"0\" />");
            }

            // The weights element is written even with no rows. Quality, cost and economic rows
            // come out in arrCriteria order, not grouped by type.
            sb.Append("<weights>");
            foreach (CriteriaWeight cw in arrCriteria)
            {
                // A row is written when either the name or the weight is non-null; rows added by
                // the Add buttons start with both null and are skipped until something is typed.
                if (cw.Criteria != null || cw.Weight != null)
                {
                    // The type attribute carries the CriteriaType number, e.g. a cost row is
                    // written as type="2"; SetData parses the same number back, so the enum values
                    // must not change.
                    sb.Append(String.Format("<criteria type=\"{0}\">", (int)(CriteriaType)cw.Tag));

                    // Name and weight go into the XML as typed, without escaping here; SetData
                    // runs Utils.EscapeXml on the whole stored string before parsing.
                    sb.Append(String.Format("<name>{0}</name>", cw.Criteria));
                    sb.Append(String.Format("<weight>{0}</weight>", cw.Weight));
                    sb.Append("</criteria>");
                }
            }

            if (rbPrice.Checked)
            {
                // Price is not stored in arrCriteria; it is written as its own criteria element
                // with an empty name and the text box as weight.
                sb.Append(String.Format("<criteria type=\"{0}\"><name></name><weight>{1}</weight></criteria>", (int)CriteriaType.Price, txtPriceWeight.Text));
            }

            if (rbLowestPrice.Checked)
            {
                // Lowest price has no name or weight, so an empty element with type 4 is enough to
                // restore the radio button.
                sb.Append(String.Format("<criteria type=\"{0}\"><name></name><weight></weight></criteria>", (int)CriteriaType.LowestPrice));
            }

            sb.Append("</weights>");

            return sb.ToString();
        }
        #endregion

        #region SetData
        /// <summary>
        /// Попълва данните в контролата с предадените.
        /// </summary>
        public override void SetData(Hashtable htData)
        {
            // Starts empty, so a missing key still parses as a root with no children.
            string xml = "";
            if (htData.ContainsKey("_award_criteria"))
            {
                xml = Utils.EscapeXml(htData["_award_criteria"].ToString());
            }
            // The stored fragment has no single root, e.g. an award element followed by a weights
            // element, so it is wrapped in root before parsing; an absent key still yields an
            // empty but parseable document.
            xml = String.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", xml);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNode node;

            // Values here are only ever set, never cleared. An absent award or publish value, or
            // one other than the expected strings, leaves the current choice unchanged.
            if (hasCriteriaCheck)
            {
                node = doc.SelectSingleNode("root/award/@value");
                if (node != null)
                {
                    if (node.InnerText == "1")
                        rbCriteria1.Checked = true;

                    if (node.InnerText == "2")
                        rbCriteria2.Checked = true;
                }
            }

            if (hasPublish)
            {
                node = doc.SelectSingleNode("root/publish/@value");
                if (node != null)
                {
                    if (node.InnerText == "1")
                        pbl.Value = YesNo.Yes;

                    if (node.InnerText == "0")
                        pbl.Value = YesNo.No;
                }
            }

            // The flags collect which choices the XML mentions; they are applied only after all
            // rows have been rebuilt.
            bool has_Quality = false;
            bool has_Cost = false;
            bool has_Price = false;
            bool has_LowestPrice = false;
            bool has_Economic = false;

            // Existing rows are dropped before loading, so calling SetData twice does not
            // duplicate criteria.
            arrCriteria.Clear();

            // Criteria elements are read in document order, so rows come back in the order
            // generateXML wrote them and keep their numbering.
            XmlNodeList nodes = doc.SelectNodes("root/weights/criteria");
            if (nodes != null)
            {
                foreach (XmlNode nd in nodes)
                {
                    // An unknown type number reaches the default branch and is skipped; a missing
                    // type attribute or a non-numeric value throws here.
                    CriteriaType type = (CriteriaType)int.Parse(nd.Attributes["type"].Value);

                    switch (type)
                    {
                        case CriteriaType.Quality:
                            has_Quality = true;
                            break;
                        case CriteriaType.Cost:
                            has_Cost = true;
                            break;
                        case CriteriaType.Price:
                            has_Price = true;
                            break;
                        case CriteriaType.LowestPrice:
                            has_LowestPrice = true;
                            break;
                        case CriteriaType.Economic:
                            has_Economic = true;
                            break;
                        default:
                            continue;
                    }

                    // A missing name or weight element gives null, the same state as a row just
                    // added by an Add button.
                    XmlNode nName = nd.SelectSingleNode("name");
                    string criteria = (nName != null) ? nName.InnerText : null;

                    XmlNode nWeight = nd.SelectSingleNode("weight");
                    string weight = (nWeight != null) ? nWeight.InnerText : null;

                    // Price and lowest price only set flags or the weight box; only quality, cost
                    // and economic rows become CriteriaWeight controls.
                    if (type == CriteriaType.Price)
                        txtPriceWeight.Text = weight;
                    else if (type == CriteriaType.LowestPrice)
                        continue;
                    else
                        AddCriteria(criteria, weight, type);
                }

                // Rows are laid out before the check states are restored, because the
                // CheckedChanged handlers read arrCriteria and may ask to delete rows.
                ReloadAll(new EventArgs());

                // Setting these raises the CheckedChanged handlers; checking lowest price or
                // economic after quality clears chkQuality again if the saved data holds both.
                chkQuality.Checked = has_Quality;
                // Each assignment of true unchecks the other radio choices through WinForms
                // grouping. If saved data names two of them, the later one stays checked, and the
                // handler of the unchecked one may ask about its rows.
                rbCost.Checked = has_Cost;
                rbPrice.Checked = has_Price;
                rbLowestPrice.Checked = has_LowestPrice;
                rbEconomic.Checked = has_Economic;
            }
        }
        #endregion

        #region GetData
        /// <summary>
        /// Връща данните в контролата като Hashtable
        /// </summary>
        public override Hashtable GetData()
        {
            // The only key is the one SetData reads. Feeding this result back into SetData
            // restores the same choices and rows.
            string xml = generateXML();
            return new Hashtable() {
                { "_award_criteria", xml }
            };
        }
        #endregion

        #region ValidateData
        /// <summary>
        /// Проверява данните, въведени в контролата дали са валидни.
        /// Ако има грешка се оцветява контролата, която е неправилно попълнена
        /// и контролата преминава в режим на проверка. Ако данните са валидни 
        /// се скрива попъпа за грешки и контролата изключва режима за проверка.
        /// При грешка връща false, иначе връща true.
        /// </summary>
        public override bool ValidateData()
        {
            // Every check runs even after a failure. ret ends false if any check adds an error,
            // and each provider collects all of its messages before SetErrors shows them.
            bool ret = true;
            if (hasCriteriaCheck && rbCriteria1.Checked)
            {
                // With the first radio option chosen at least one of quality, cost or price must
                // be ticked; economic does not count here.
                if (!chkQuality.Checked && !rbCost.Checked && !rbPrice.Checked)
                {
                    ((ErrorProviderControl)errProviders["Award"]).AddCustomError(ResMan.GetString("errCtrlCC5NoCriteria"));
                    ret = false;
                }
            }

            // These flags limit each group to one empty-row message. The counters below are
            // compared with zero only for groups that are checked.
            bool emptyQuality = false;
            bool emptyCost = false;
            bool emptyEconomic = false;

            int qualityCriteria = 0;
            int costCriteria = 0;
            int economicCriteria = 0;

            // Rows are counted whether or not their group is still checked. HasValues is decided
            // by CriteriaWeight itself.
            foreach (CriteriaWeight cw in arrCriteria)
            {
                if ((CriteriaType)cw.Tag == CriteriaType.Quality)
                {
                    qualityCriteria++;
                    // Each group reports an empty row only once, however many empty rows it has,
                    // so the error popup shows a single message per group.
                    if (!cw.HasValues && !emptyQuality)
                    {
                        emptyQuality = true;
                        ((ErrorProviderControl)errProviders["Quality"]).AddCustomError(ResMan.GetString("errCtrlCC5CriteriaItemEmpty"));
                        ret = false;
                    }
                }
                if ((CriteriaType)cw.Tag == CriteriaType.Cost)
                {
                    costCriteria++;
                    if (!cw.HasValues && !emptyCost)
                    {
                        emptyCost = true;
                        ((ErrorProviderControl)errProviders["Cost"]).AddCustomError(ResMan.GetString("errCtrlCC5CriteriaItemEmpty"));
                        ret = false;
                    }
                }
                if ((CriteriaType)cw.Tag == CriteriaType.Economic)
                {
                    economicCriteria++;
                    if (!cw.HasValues && !emptyEconomic)
                    {
                        // An empty economic row is reported on the Cost error provider.
                        emptyEconomic = true;
                        ((ErrorProviderControl)errProviders["Cost"]).AddCustomError(ResMan.GetString("errCtrlCC5CriteriaItemEmpty"));
                        ret = false;
                    }
                }
            }

            // Example: quality ticked but every quality row deleted gives a count of 0, so
            // NoCriteriaItem is added on the Quality provider.
            if (chkQuality.Checked && qualityCriteria == 0)
            {
                ((ErrorProviderControl)errProviders["Quality"]).AddCustomError(ResMan.GetString("errCtrlCC5NoCriteriaItem"));
                ret = false;
            }

            if (rbCost.Checked && costCriteria == 0)
            {
                ((ErrorProviderControl)errProviders["Cost"]).AddCustomError(ResMan.GetString("errCtrlCC5NoCriteriaItem"));
                ret = false;
            }

            if (rbEconomic.Checked && economicCriteria == 0)
            {
                ((ErrorProviderControl)errProviders["Economic"]).AddCustomError(ResMan.GetString("errCtrlCC5NoCriteriaItem"));
                ret = false;
            }

            // A price weight is only allowed together with quality criteria; with price alone the
            // box must stay empty.
            if (!chkQuality.Checked && rbPrice.Checked && txtPriceWeight.Text.Length > 0)
            {
                ((ErrorProviderControl)errProviders["PriceWeight"]).AddCustomError(ResMan.GetString("errCtrlCC5PriceWeight"));
                ret = false;
            }

            // Example: quality and price ticked with an empty weight box fails here. The same
            // choices with weight 60 pass both price checks, while price alone with 60 fails the
            // check above.
            if (chkQuality.Checked && rbPrice.Checked && txtPriceWeight.Text.Length == 0)
            {
                ((ErrorProviderControl)errProviders["PriceWeight"]).AddCustomError(ResMan.GetString("errCtrlCC5PriceNoWeight"));
                ret = false;
            }

            // Quality criteria need a price or a cost criterion beside them; the error is shown on
            // both choices.
            if (chkQuality.Checked && !rbPrice.Checked && !rbCost.Checked)
            {
                ((ErrorProviderControl)errProviders["Price"]).AddCustomError(ResMan.GetString("errCtrlCC5NoPriceCost"));
                ((ErrorProviderControl)errProviders["Cost"]).AddCustomError(ResMan.GetString("errCtrlCC5NoPriceCost"));
                ret = false;
            }

            // The required flag only adds this presence check. All the rules above apply whether
            // or not it is set.
            if (required)
            {
                if (hasCriteriaCheck)
                {
                    // Either option is enough here, including the second one with no criteria at
                    // all.
                    if (!rbCriteria1.Checked && !rbCriteria2.Checked)
                    {
                        ((ErrorProviderControl)errProviders["Control"]).AddCustomError(ResMan.GetString("errCtrlCC5CriteriaRequired"));
                        ret = false;
                    }
                }
                else
                {
                    // Without the criteria check, a required control needs one choice; with the
                    // directive, lowest price or economic also counts.
                    if (hasDirective)
                    {
                        if (!rbLowestPrice.Checked && !rbEconomic.Checked && !chkQuality.Checked && !rbPrice.Checked && !rbCost.Checked)
                        {
                            ((ErrorProviderControl)errProviders["Control"]).AddCustomError(ResMan.GetString("errCtrlCCNoCriteria"));
                            ret = false;
                        }
                    }
                    else
                    {
                        // Without the directive, lowest price and economic are not counted,
                        // matching their hidden state.
                        if (!chkQuality.Checked && !rbPrice.Checked && !rbCost.Checked)
                        {
                            ((ErrorProviderControl)errProviders["Control"]).AddCustomError(ResMan.GetString("errCtrlCCNoCriteria"));
                            ret = false;
                        }
                    }
                }
            }

            // The publish choice becomes mandatory only once a quality, cost or price criterion is
            // ticked.
            if (hasPublish && pbl.Value == YesNo.NotSelected && (chkQuality.Checked || rbPrice.Checked || rbCost.Checked))
            {
                ((ErrorProviderControl)errProviders["Publish"]).AddCustomError(ResMan.GetString("errPublish"));
                ret = false;
            }

            // Errors are collected first and shown together at the end, so every faulty part is
            // marked in one pass.
            foreach (ErrorProviderControl ep in errProviders.Values)
            {
                ep.SetErrors();
            }

            return ret;
        }
        #endregion

        #region Print
        /// <summary>
        /// Изчертаване на записа на Графика.
        /// </summary>
        /// <param name="width">Максималната ширина в пиксели за рисуване.</param>
        /// <param name="avHeight">Разполагаемата височина в пиксели за рисуване.</param>
        /// <param name="g">Поле за рисуване.</param>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            // newWidth leaves an Offset margin on both sides; a width of 700 with an Offset of 5
            // gives 690.
            int newWidth = width - 2 * Offset;
            // IsClipped and PrintHeight are members shared with PrintSingleCriteria. They are
            // reset here, and each step adds its height to PrintHeight and takes it off avHeight.
            IsClipped = false;
            PrintHeight = 0;

            // With the criteria check, criteria are printed indented under the first option, as on
            // screen.
            int indent = hasCriteriaCheck ? 4 * Offset : 0;

            // Each element is drawn at p.Y plus Offset plus the height printed so far, so it lands
            // directly below the previous one.
            int hTitle = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, newWidth, avHeight), LabelFontBold, ref IsClipped);
            PrintHeight += hTitle; avHeight -= hTitle;
            // Every step stops printing once the text is clipped; the exit label still adds the
            // bottom margin and draws the frame around what was printed.
            if (IsClipped) goto exit;

            if (hasPublish)
            {
                Size sz = TELVEVEL.Common.Printing.PrintYesNoPublish(g, new Point(p.X + Offset, p.Y + Offset + PrintHeight), pbl.Value, avHeight, ref IsClipped);
                PrintHeight += sz.Height; avHeight -= sz.Height;
                if (IsClipped) goto exit;
            }

            // The print order follows the screen: EU label, first option, quality with its rows,
            // cost with its rows, price with its weight, second option, then EC label, lowest
            // price and economic with its rows.
            if (hasDirective)
            {
                int hDirective1 = TELVEVEL.Common.Printing.PrintString(g, lblDirectiveEU.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, newWidth, avHeight), LabelFontItalic, ref IsClipped);
                PrintHeight += hDirective1; avHeight -= hDirective1;
                if (IsClipped) goto exit;
            }

            if (hasCriteriaCheck)
            {
                int hCriteria1 = TELVEVEL.Common.Printing.PrintBoxText(g, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, newWidth, avHeight), rbCriteria1.Checked, rbCriteria1.Text, ref IsClipped);
                PrintHeight += hCriteria1; avHeight -= hCriteria1;
                if (IsClipped) goto exit;
            }

            // The quality box is printed checked or unchecked in either case. Its rows follow only
            // if arrCriteria holds quality rows.
            int hQueality = TELVEVEL.Common.Printing.PrintBoxText(g, new Rectangle(p.X + Offset + indent, p.Y + Offset + PrintHeight, newWidth - indent, avHeight), chkQuality.Checked, chkQuality.Text, ref IsClipped);
            PrintHeight += hQueality; avHeight -= hQueality;
            if (IsClipped) goto exit;

            foreach (CriteriaWeight cw in arrCriteria)
            {
                if ((CriteriaType)cw.Tag != CriteriaType.Quality)
                    continue;

                // The criterion rows take p.Y unchanged because PrintSingleCriteria adds
                // PrintHeight itself; a false result means the page ran out.
                if (!PrintSingleCriteria(cw, g, new Point(p.X + 2 * indent, p.Y), newWidth - 2 * indent, ref avHeight))
                    break;
            }

            int hCost = TELVEVEL.Common.Printing.PrintBoxText(g, new Rectangle(p.X + Offset + indent, p.Y + Offset + PrintHeight, newWidth - indent, avHeight), rbCost.Checked, rbCost.Text, ref IsClipped);
            PrintHeight += hCost; avHeight -= hCost;
            if (IsClipped) goto exit;

            foreach (CriteriaWeight cw in arrCriteria)
            {
                if ((CriteriaType)cw.Tag != CriteriaType.Cost)
                    continue;

                if (!PrintSingleCriteria(cw, g, new Point(p.X + 2 * indent, p.Y), newWidth - 2 * indent, ref avHeight))
                    break;
            }

            int hPrice = TELVEVEL.Common.Printing.PrintBoxText(g, new Rectangle(p.X + Offset + indent, p.Y + Offset + PrintHeight, newWidth - indent, avHeight), rbPrice.Checked, rbPrice.Text, ref IsClipped);
            PrintHeight += hPrice; avHeight -= hPrice;
            if (IsClipped) goto exit;
            // The weight text appears under the price box only while price is checked, indented
            // twice like the criterion rows.
            if (rbPrice.Checked)
            {
                int hPriceWeight = TELVEVEL.Common.Printing.PrintString(g, txtPriceWeight.Text, new Rectangle(p.X + 2 * indent, p.Y + Offset + PrintHeight, newWidth - 2 * indent, avHeight), TextFont, ref IsClipped);
                PrintHeight += hPriceWeight; avHeight -= hPriceWeight;
                if (IsClipped) goto exit;
            }

            if (hasCriteriaCheck)
            {
                int hCriteria2 = TELVEVEL.Common.Printing.PrintBoxText(g, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, newWidth, avHeight), rbCriteria2.Checked, rbCriteria2.Text, ref IsClipped);
                PrintHeight += hCriteria2; avHeight -= hCriteria2;
                if (IsClipped) goto exit;
            }

            if (hasDirective)
            {
                int hDirective3 = TELVEVEL.Common.Printing.PrintString(g, lblDirectiveEC.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, newWidth, avHeight), LabelFontItalic, ref IsClipped);
                PrintHeight += hDirective3; avHeight -= hDirective3;
                if (IsClipped) goto exit;

                // Lowest price and economic are indented like the other choices, so with the
                // criteria check they line up under the first option.
                int hLowestPrice = TELVEVEL.Common.Printing.PrintBoxText(g, new Rectangle(p.X + Offset + indent, p.Y + Offset + PrintHeight, newWidth - indent, avHeight), rbLowestPrice.Checked, rbLowestPrice.Text, ref IsClipped);
                PrintHeight += hLowestPrice; avHeight -= hLowestPrice;
                if (IsClipped) goto exit;

                int hEconomic = TELVEVEL.Common.Printing.PrintBoxText(g, new Rectangle(p.X + Offset + indent, p.Y + Offset + PrintHeight, newWidth - indent, avHeight), rbEconomic.Checked, rbEconomic.Text, ref IsClipped);
                PrintHeight += hEconomic; avHeight -= hEconomic;
                if (IsClipped) goto exit;

                foreach (CriteriaWeight cw in arrCriteria)
                {
                    if ((CriteriaType)cw.Tag != CriteriaType.Economic)
                        continue;

                    if (!PrintSingleCriteria(cw, g, new Point(p.X + 2 * indent, p.Y), newWidth - 2 * indent, ref avHeight))
                        break;
                }
            }
        // Reached by falling through or by any goto. A PrintHeight of 120 with an Offset of 5 ends
        // as 125, and the frame is drawn from topOffset down to that height. A PrintHeight of 0
        // stays 0.
        exit:

            PrintHeight += (PrintHeight > 0) ? Offset : 0;
            // The frame starts at topOffset, so on a continued page the part already printed is
            // not boxed again.
            TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
        }

        /// <summary>
        /// Печатане на въведен критерий.
        /// </summary>
        /// <param name="cw">CriteriaWeight критерий </param>
        /// <param name="width">Максималната ширина в пиксели за рисуване.</param>
        /// <param name="avHeight">Разполагаемата височина в пиксели за рисуване.</param>
        /// <param name="g">Поле за рисуване.</param>
        private bool PrintSingleCriteria(CriteriaWeight cw, Graphics g, Point p, int width, ref int avHeight)
        {
            // Column widths are 5%, 80% and 15% of the width; for 600 pixels the number gets 30
            // and the name 480 less two offsets.
            int numberWidth = (width * 5) / 100;
            int criteriaWidth = (width * 80) / 100 - 2 * Offset;
            // The weight column gets 15 percent, so 600 pixels gives 90 less two offsets. It
            // starts after the number and name columns plus four offsets.
            int weightWidth = (width * 15) / 100 - 2 * Offset;

            // All three columns start at the same Y, because PrintHeight is advanced only after
            // all of them are drawn.
            int hNumber = TELVEVEL.Common.Printing.PrintString(g, cw.Number, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, numberWidth, avHeight), LabelFont, ref IsClipped);
            int hCriteria = TELVEVEL.Common.Printing.PrintString(g, cw.Criteria, new Rectangle(p.X + 2 * Offset + numberWidth, p.Y + Offset + PrintHeight, criteriaWidth, avHeight), TextFont, 1, ref IsClipped);
            int hWeight = TELVEVEL.Common.Printing.PrintString(g, cw.Weight, new Rectangle(p.X + 4 * Offset + numberWidth + criteriaWidth, p.Y + Offset + PrintHeight, weightWidth, avHeight), TextFont, 1, ref IsClipped);
            // The row is as tall as its tallest column, so a wrapped name pushes the next row
            // down.
            PrintHeight += TELVEVEL.Common.Utils.Max(hNumber, hCriteria, hWeight); avHeight -= TELVEVEL.Common.Utils.Max(hNumber, hCriteria, hWeight);

            // A false result stops the caller's row loop. IsClipped stays set, so the following
            // steps see the clipped state.
            return !IsClipped;
        }

        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // components also holds the tool tip created by InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Handlers are removed so the form and each CriteriaWeight drop their references to
            // this control when it is disposed.
            this.btnAddCost.Click -= new System.EventHandler(this.btnAddCost_Click);
            this.btnAddQuality.Click -= new System.EventHandler(this.btnAddQuality_Click);
            this.btnAddEconomic.Click -= new System.EventHandler(this.btnAddEconomic_Click);
            // Rows removed from arrCriteria earlier are not in this loop; only rows still listed
            // are unsubscribed here.
            foreach (CriteriaWeight cw in arrCriteria)
            {
                cw.OnDeleteEvent -= new CriteriaWeight.DeleteEvent(cw_OnDeleteEvent);
            }
            // The criteria check buttons exist only with hasCriteriaCheck, hence the null checks.
            if (rbCriteria1 != null)
                rbCriteria1.CheckedChanged -= new System.EventHandler(rbCriteria1_CheckedChanged);
            if (rbCriteria2 != null)
                rbCriteria2.CheckedChanged -= new System.EventHandler(rbCriteria2_CheckedChanged);
            this.chkQuality.CheckedChanged -= new System.EventHandler(this.chkQuality_CheckedChanged);
            this.rbCost.CheckedChanged -= new System.EventHandler(this.rbCost_CheckedChanged);
            this.rbPrice.CheckedChanged -= new System.EventHandler(this.rbPrice_CheckedChanged);
            this.rbLowestPrice.CheckedChanged -= new System.EventHandler(this.rbLowestPrice_CheckedChanged);
            this.rbEconomic.CheckedChanged -= new System.EventHandler(this.rbEconomic_CheckedChanged);
            this.btnClear.Click -= new System.EventHandler(this.Clear_Click);

            // ttClear is set to null after disposal, so a second Dispose call skips this block.
            if (ttClear != null)
            {
                ttClear.RemoveAll();
                ttClear.Dispose();
                ttClear = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Controls Работа с контролите

        #region LoadQualityCriteriaControls
        /// <summary>
        /// Заредава контролите за въвеждане на Критерии за качество.
        /// </summary>
        private void LoadQualityCriteriaControls(int panelY, int xOffset)
        {
            // Layout is suspended while rows are moved, so the panel arranges itself once at
            // ResumeLayout.
            this.pnlQualityCriteria.SuspendLayout();
            // Clearing the panel and re-adding renumbers rows from 1 after an add or delete; rows
            // of other types are skipped.
            this.pnlQualityCriteria.Controls.Clear();

            // Example: with arrCriteria holding quality, cost, quality, this panel gets two rows
            // numbered 1 and 2, and the cost panel numbers its single row 1.
            int index = 1;
            int locY = 0;

            foreach (CriteriaWeight cw in arrCriteria)
            {
                if ((CriteriaType)cw.Tag != CriteriaType.Quality)
                    continue;

                // A control has one parent, so adding the row here takes it out of any panel it
                // sat in before.
                pnlQualityCriteria.Controls.Add(cw);
                // Each new row is moved to child index 0, so the last added row ends up first in
                // the Controls collection.
                pnlQualityCriteria.Controls.SetChildIndex(cw, 0);
                cw.Number = index.ToString();
                cw.Location = new System.Drawing.Point(0, locY);
                locY += cw.Height;
                index++;
            }

            // Example: two rows 30 pixels high with panelY 100 make the panel 60 high and put the
            // Add button at 170. For a 23-pixel button, ControlHeight then ends at 203. With no
            // rows the panel is 0 high and the button sits at 110.
            pnlQualityCriteria.Height = locY;
            pnlQualityCriteria.Location = new System.Drawing.Point(20 + xOffset, panelY);
            pnlQualityCriteria.ResumeLayout();

            // ControlHeight continues below the panel and the Add button, 10 pixels apart, so the
            // caller places the next control there.
            ControlHeight = panelY + pnlQualityCriteria.Height + 10;
            btnAddQuality.Location = new System.Drawing.Point(20 + xOffset, ControlHeight);
            ControlHeight = ControlHeight + btnAddQuality.Height + 10;
        }
        #endregion

        #region LoadCostCriteriaControls
        /// <summary>
        /// Заредава контролите за въвеждане на Критерии свързани с разходите.
        /// </summary>
        private void LoadCostCriteriaControls(int panelY, int xOffset)
        {
            // Same steps as LoadQualityCriteriaControls, applied to cost rows, pnlCostCriteria and
            // btnAddCost.
            this.pnlCostCriteria.SuspendLayout();
            this.pnlCostCriteria.Controls.Clear();

            int index = 1;
            int locY = 0;

            foreach (CriteriaWeight cw in arrCriteria)
            {
                if ((CriteriaType)cw.Tag != CriteriaType.Cost)
                    continue;

                pnlCostCriteria.Controls.Add(cw);
                pnlCostCriteria.Controls.SetChildIndex(cw, 0);
                cw.Number = index.ToString();
                cw.Location = new System.Drawing.Point(0, locY);
                locY += cw.Height;
                index++;
            }

            pnlCostCriteria.Height = locY;
            pnlCostCriteria.Location = new System.Drawing.Point(20 + xOffset, panelY);
            pnlCostCriteria.ResumeLayout();

            ControlHeight = panelY + pnlCostCriteria.Height + 10;
            btnAddCost.Location = new System.Drawing.Point(20 + xOffset, ControlHeight);
            ControlHeight = ControlHeight + btnAddCost.Height + 10;
        }
        #endregion

        #region LoadEconomicCriteriaControls
        /// <summary>
        /// Заредава контролите за въвеждане на Критерии за икономически най-изгодна оферта.
        /// </summary>
        private void LoadEconomicCriteriaControls(int panelY, int xOffset)
        {
            // Same steps for economic rows. Only controlLoad calls this, and only when
            // hasDirective is set.
            this.pnlEconomic.SuspendLayout();
            this.pnlEconomic.Controls.Clear();

            int index = 1;
            int locY = 0;

            foreach (CriteriaWeight cw in arrCriteria)
            {
                if ((CriteriaType)cw.Tag != CriteriaType.Economic)
                    continue;

                pnlEconomic.Controls.Add(cw);
                pnlEconomic.Controls.SetChildIndex(cw, 0);
                cw.Number = index.ToString();
                cw.Location = new System.Drawing.Point(0, locY);
                locY += cw.Height;
                index++;
            }

            pnlEconomic.Height = locY;
            pnlEconomic.Location = new System.Drawing.Point(20 + xOffset, panelY);
            pnlEconomic.ResumeLayout();

            ControlHeight = panelY + pnlEconomic.Height + 10;
            btnAddEconomic.Location = new System.Drawing.Point(20 + xOffset, ControlHeight);
            ControlHeight = ControlHeight + btnAddEconomic.Height + 10;
        }
        #endregion

        #region controlLoad
        /// <summary>
        /// Lays out all children top to bottom, keeping the running Y in ControlHeight; the whole
        /// layout is 700 pixels wide and shifted 46 pixels right when the criteria check radio
        /// buttons are shown.
        /// </summary>
        private void controlLoad()
        {
            // Layout starts 20 pixels from the top. Each step adds the height it used plus a gap.
            ControlHeight = 20;
            int ControlWidth = 700;

            int xOffset = hasCriteriaCheck ? 46 : 0;

            // Both fonts are built from the control font on every call and handed to the labels,
            // which keep them.
            Font boldFont = new Font(this.Font, FontStyle.Bold);
            Font italicFont = new Font(this.Font, FontStyle.Italic);
            SizeF sizef;

            // Measuring with a width limit of 700 wraps the text, so a long title gets the height
            // of all its lines.
            sizef = g.MeasureString(lblTitle.Text, boldFont, ControlWidth);
            lblTitle.Font = boldFont;
            lblTitle.Size = new Size(ControlWidth, (int)sizef.Height);
            lblTitle.Location = new System.Drawing.Point(20, ControlHeight);
            ControlHeight = ControlHeight + 10 + lblTitle.Height;

            if (hasPublish)
            {
                pbl.Location = new System.Drawing.Point(20, ControlHeight);
                // The publish control is given a fixed height of 23 plus a 10-pixel gap.
                ControlHeight = ControlHeight + 10 + 23;
            }

            if (hasDirective)
            {
                sizef = g.MeasureString(lblDirectiveEU.Text, italicFont, ControlWidth);
                lblDirectiveEU.Font = italicFont;
                lblDirectiveEU.Size = new Size(ControlWidth, (int)sizef.Height);
                lblDirectiveEU.Location = new System.Drawing.Point(20, ControlHeight);
                ControlHeight = ControlHeight + 10 + lblDirectiveEU.Height;
            }

            if (hasCriteriaCheck)
            {
                // The first option is 22 pixels high, but the next row moves down 33 to leave a
                // gap.
                rbCriteria1.Location = new System.Drawing.Point(20, ControlHeight);
                rbCriteria1.Size = new Size(ControlWidth, 22);
                ControlHeight = ControlHeight + 10 + 23;
            }

            // With the criteria check, the choices move right by xOffset to sit under the first
            // option, and their panels narrow by the same amount.
            chkQuality.Location = new System.Drawing.Point(20 + xOffset, ControlHeight);
            ControlHeight += 23;

            pnlQualityCriteria.Width = ControlWidth - xOffset;
            // The group loaders move ControlHeight past their panel and button, so the next choice
            // goes directly below.
            LoadQualityCriteriaControls(ControlHeight, xOffset);

            rbCost.Location = new System.Drawing.Point(20 + xOffset, ControlHeight);
            ControlHeight += 23;

            pnlCostCriteria.Width = ControlWidth - xOffset;
            LoadCostCriteriaControls(ControlHeight, xOffset);

            rbPrice.Location = new System.Drawing.Point(20 + xOffset, ControlHeight);
            ControlHeight += 23;

            // The price weight box gets its own row under the price choice.
            txtPriceWeight.Location = new System.Drawing.Point(20 + xOffset, ControlHeight);
            ControlHeight += 33;

            if (hasCriteriaCheck)
            {
                // The second option has a long text, so its height is measured for wrapping at 30
                // pixels less than the full width.
                SizeF sz = g.MeasureString(rbCriteria2.Text, Font, ControlWidth - 30);
                rbCriteria2.Location = new System.Drawing.Point(20, ControlHeight);
                rbCriteria2.Size = new Size(ControlWidth, (int)sz.Height);
                ControlHeight += (int)sz.Height + 10;
            }

            // The directive block comes last, after the second option, which matches the print
            // order.
            if (hasDirective)
            {
                sizef = g.MeasureString(lblDirectiveEC.Text, italicFont, ControlWidth);
                lblDirectiveEC.Font = italicFont;
                lblDirectiveEC.Size = new Size(ControlWidth, (int)sizef.Height);
                lblDirectiveEC.Location = new System.Drawing.Point(20, ControlHeight);
                ControlHeight = ControlHeight + 10 + lblDirectiveEC.Height;

                rbLowestPrice.Location = new System.Drawing.Point(20 + xOffset, ControlHeight);
                ControlHeight += 23;

                rbEconomic.Location = new System.Drawing.Point(20 + xOffset, ControlHeight);
                ControlHeight += 23;

                pnlEconomic.Width = ControlWidth - xOffset;
                LoadEconomicCriteriaControls(ControlHeight, xOffset);
            }

            //set clear control
            btnClear.Location = new System.Drawing.Point(20, ControlHeight);
            lblClear.Location = new System.Drawing.Point(35, ControlHeight - 2);
            // The final ControlHeight includes the clear row and is the full height that ReloadAll
            // gives the parent panel.
            ControlHeight = ControlHeight + 30;
        }
        #endregion

        #region ControlLoad
        /// <summary>
        /// Събитие използвано за създаване на контролите и данните в тях.
        /// </summary>
        public override void ControlLoad()
        {
            // Layout runs first, so EnableDisableControls and BaseDraw work on final positions.
            // Enabled states follow the current checks, for example after SetData.
            controlLoad();
            EnableDisableControls();
            BaseDraw();
        }
        #endregion

        #region SetFocus
        /// <summary>
        /// Задава фокусът да е върху контрола.
        /// </summary>
        public override void SetFocus()
        {
            // Focus goes to the last row in the list, whatever its type. With no rows the call
            // does nothing.
            if (arrCriteria.Count > 0)
            {
                ((CriteriaWeight)arrCriteria[arrCriteria.Count - 1]).Focus();
            }
        }
        #endregion

        #region ReloadAll
        /// <summary>
        /// Rebuilds the layout after rows change; when DataOnly is set only positions are
        /// recalculated and the parent panel is left unresized. The parent must be a Panel.
        /// </summary>
        private void ReloadAll(EventArgs e)
        {
            // Layout always runs, so row positions and numbers are refreshed even when DataOnly is
            // set.
            controlLoad();

            if (!DataOnly)
            {
                ((Panel)this.Parent).Height = ControlHeight;
                // BaseDraw and ControlResize run after the parent height is changed, so they see
                // the new size.
                BaseDraw();
                ControlResize(e);
            }
        }
        #endregion

        #region AddCriteria
        /// <summary>
        /// The row only goes into arrCriteria. It reaches a panel at the next ReloadAll, which each
        /// caller runs after adding.
        /// </summary>
        private void AddCriteria(string criteria, string weight, CriteriaType type)
        {
            CriteriaWeight cw = new CriteriaWeight();
            // The delete handler lets the row remove itself from arrCriteria; Dispose unsubscribes
            // it again.
            cw.OnDeleteEvent += new CriteriaWeight.DeleteEvent(cw_OnDeleteEvent);
            cw.Criteria = criteria;
            cw.Weight = weight;
            // Tag holds the CriteriaType that decides which panel, XML type and validation group
            // the row belongs to.
            cw.Tag = type;

            arrCriteria.Add(cw);
        }
        #endregion

        #region ControlEvents
        /// <summary>
        /// The new row starts with null name and weight. generateXML skips it until something is
        /// typed, but ValidateData still counts it and may report it empty.
        /// </summary>
        private void btnAddQuality_Click(object sender, EventArgs e)
        {
            AddCriteria(null, null, CriteriaType.Quality);
            ReloadAll(e);
        }

        private void btnAddCost_Click(object sender, EventArgs e)
        {
            AddCriteria(null, null, CriteriaType.Cost);
            ReloadAll(e);
        }

        private void btnAddEconomic_Click(object sender, EventArgs e)
        {
            AddCriteria(null, null, CriteriaType.Economic);
            ReloadAll(e);
        }

        /// <summary>
        /// After removal, ReloadAll renumbers the remaining rows of that type from 1.
        /// </summary>
        private void cw_OnDeleteEvent(object source, EventArgs e)
        {
            CriteriaWeight cw = (CriteriaWeight)source;

            int index = arrCriteria.IndexOf(cw);
            // The row that raised the event is always in arrCriteria, because only rows added
            // through AddCriteria are subscribed.
            arrCriteria.RemoveAt(index);

            ReloadAll(e);
        }

        /// <summary>
        /// Each assignment runs its CheckedChanged handler. Clearing a group that has rows asks
        /// before deleting them, and clearing price also empties the weight box. The publish choice
        /// is left as it is.
        /// </summary>
        private void Clear_Click(object sender, System.EventArgs e)
        {
            if (hasCriteriaCheck)
            {
                rbCriteria1.Checked = false;
                rbCriteria2.Checked = false;
            }
            if (hasDirective)
            {
                rbLowestPrice.Checked = false;
                rbEconomic.Checked = false;
            }
            chkQuality.Checked = false;
            rbCost.Checked = false;
            rbPrice.Checked = false;
        }
        #endregion

        #region 2.Events
        /// <summary>
        /// This handler only refreshes enabled states; no choice or row is cleared when the first
        /// option changes.
        /// </summary>
        private void rbCriteria1_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableControls();
        }

        private void rbCriteria2_CheckedChanged(object sender, EventArgs e)
        {
            // Choosing "criteria in the documentation only" clears the listed criteria, so no
            // criteria are saved alongside it.
            if (rbCriteria2.Checked)
            {
                chkQuality.Checked = false;
                rbCost.Checked = false;
                rbPrice.Checked = false;
            }
            EnableDisableControls();
        }

        /// <summary>
        /// The loop ends either with remove set or with the box checked again, so the deletion
        /// below runs only after a Yes.
        /// </summary>
        private void chkQuality_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkQuality.Checked)
            {
                bool remove = false;

                // The question is asked once for the first quality row; if there are none,
                // unchecking happens without asking.
                foreach (CriteriaWeight cw in arrCriteria)
                {
                    if ((CriteriaType)cw.Tag == CriteriaType.Quality)
                    {
                        if (MessageBoxEx.Show("Въведените критерии ще бъдат изтрити!", "", MessageBoxIcon.Exclamation, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            remove = true;
                            break;
                        }
                        else
                        {
                            if (hasCriteriaCheck)
                            {
                                rbCriteria1.Checked = true;
                                rbCriteria2.Checked = false;
                            }
                            // Answering No ticks the box again, which re-enters this handler with
                            // Checked true, so nothing is deleted.
                            chkQuality.Checked = true;
                            break;
                        }
                    }
                }

                if (remove)
                {
                    // Rows of other types keep their relative order in the rebuilt list.
                    ArrayList arrNewCriteria = new ArrayList();
                    foreach (CriteriaWeight cw in arrCriteria)
                    {
                        if ((CriteriaType)cw.Tag != CriteriaType.Quality)
                        {
                            arrNewCriteria.Add(cw);
                        }
                    }
                    arrCriteria.Clear();
                    arrCriteria.AddRange(arrNewCriteria);
                    ReloadAll(e);
                }
            }

            // Quality criteria and the directive choices exclude each other: ticking quality
            // clears lowest price and economic, and those clear quality.
            if (hasDirective && chkQuality.Checked)
            {
                rbLowestPrice.Checked = false;
                rbEconomic.Checked = false;
            }

            EnableDisableControls();
        }

        /// <summary>
        /// This also runs when cost is unchecked by checking price, lowest price or economic, since
        /// they share the radio group. Answering No checks cost again, which unchecks the other
        /// choice.
        /// </summary>
        private void rbCost_CheckedChanged(object sender, EventArgs e)
        {
            if (!rbCost.Checked)
            {
                bool remove = false;

                foreach (CriteriaWeight cw in arrCriteria)
                {
                    if ((CriteriaType)cw.Tag == CriteriaType.Cost)
                    {
                        if (MessageBoxEx.Show("Въведените критерии ще бъдат изтрити!", "", MessageBoxIcon.Exclamation, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            remove = true;
                            break;
                        }
                        else
                        {
                            if (hasCriteriaCheck)
                            {
                                rbCriteria1.Checked = true;
                                rbCriteria2.Checked = false;
                            }
                            // Answering No restores cost and clears the other choices, as if cost
                            // had stayed selected.
                            rbPrice.Checked = false;
                            rbCost.Checked = true;
                            rbLowestPrice.Checked = false;
                            rbEconomic.Checked = false;
                            break;
                        }
                    }
                }

                if (remove)
                {
                    ArrayList arrNewCriteria = new ArrayList();
                    foreach (CriteriaWeight cw in arrCriteria)
                    {
                        if ((CriteriaType)cw.Tag != CriteriaType.Cost)
                        {
                            arrNewCriteria.Add(cw);
                        }
                    }
                    arrCriteria.Clear();
                    arrCriteria.AddRange(arrNewCriteria);
                    ReloadAll(e);
                }
            }

            EnableDisableControls();
        }

        private void rbPrice_CheckedChanged(object sender, EventArgs e)
        {
            if (!rbPrice.Checked)
            {
                // Unchecking price empties its weight, so a stale weight is never saved or
                // validated.
                txtPriceWeight.Text = "";
            }
            EnableDisableControls();
        }

        /// <summary>
        /// Unchecking quality here runs its handler, which may ask to delete the quality rows.
        /// Answering No checks quality again, and the directive rule in that handler then clears
        /// lowest price.
        /// </summary>
        private void rbLowestPrice_CheckedChanged(object sender, EventArgs e)
        {
            if (rbLowestPrice.Checked)
            {
                chkQuality.Checked = false;
            }
            EnableDisableControls();
        }

        /// <summary>
        /// Same ask-then-delete pattern as quality and cost, applied to economic rows.
        /// </summary>
        private void rbEconomic_CheckedChanged(object sender, EventArgs e)
        {
            if (!rbEconomic.Checked)
            {
                bool remove = false;

                foreach (CriteriaWeight cw in arrCriteria)
                {
                    if ((CriteriaType)cw.Tag == CriteriaType.Economic)
                    {
                        if (MessageBoxEx.Show("Въведените критерии ще бъдат изтрити!", "", MessageBoxIcon.Exclamation, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            remove = true;
                            break;
                        }
                        else
                        {
                            // Answering No restores economic and clears the other criteria,
                            // leaving economic the only choice.
                            chkQuality.Checked = false;
                            rbPrice.Checked = false;
                            rbCost.Checked = false;
                            rbLowestPrice.Checked = false;
                            rbEconomic.Checked = true;
                            break;
                        }
                    }
                }

                if (remove)
                {
                    ArrayList arrNewCriteria = new ArrayList();
                    foreach (CriteriaWeight cw in arrCriteria)
                    {
                        if ((CriteriaType)cw.Tag != CriteriaType.Economic)
                        {
                            arrNewCriteria.Add(cw);
                        }
                    }
                    arrCriteria.Clear();
                    arrCriteria.AddRange(arrNewCriteria);
                    ReloadAll(e);
                }
            }

            // Whether economic was checked by the user or restored by a No answer, quality is
            // cleared, which may in turn ask about quality rows.
            if (rbEconomic.Checked)
            {
                chkQuality.Checked = false;
            }

            EnableDisableControls();
        }
        #endregion

        #region EnableDisableControls
        /// <summary>
        /// Only Enabled changes here. Disabled choices keep their Checked state and their rows, so
        /// these are still saved, validated and printed.
        /// </summary>
        private void EnableDisableControls()
        {
            if (hasCriteriaCheck)
            {
                // With the criteria check, quality, cost and price can only be used while the
                // first option is selected.
                chkQuality.Enabled = rbCriteria1.Checked;
                rbCost.Enabled = rbCriteria1.Checked;
                rbPrice.Enabled = rbCriteria1.Checked;
            }
            else
            {
                chkQuality.Enabled = true;
                rbCost.Enabled = true;
                rbPrice.Enabled = true;
            }

            if (hasDirective)
            {
                rbLowestPrice.Enabled = true;
                rbEconomic.Enabled = true;

                // The Add buttons and panels follow their choices, so rows can be added only to a
                // ticked group.
                btnAddEconomic.Enabled = rbEconomic.Checked;
                pnlEconomic.Enabled = rbEconomic.Checked;
            }

            // The row panels are disabled along with the Add buttons, so existing rows cannot be
            // edited while their choice is unchecked.
            btnAddQuality.Enabled = chkQuality.Checked;
            pnlQualityCriteria.Enabled = chkQuality.Checked;

            btnAddCost.Enabled = rbCost.Checked;
            pnlCostCriteria.Enabled = rbCost.Checked;

            txtPriceWeight.Enabled = rbPrice.Checked;
        }
        #endregion

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CriteriaControlV5));
            this.lblTitle = new System.Windows.Forms.Label();
            this.rbPrice = new System.Windows.Forms.RadioButton();
            this.btnAddCost = new System.Windows.Forms.Button();
            this.pnlCostCriteria = new System.Windows.Forms.Panel();
            this.rbCost = new System.Windows.Forms.RadioButton();
            this.btnAddQuality = new System.Windows.Forms.Button();
            this.pnlQualityCriteria = new System.Windows.Forms.Panel();
            this.chkQuality = new System.Windows.Forms.CheckBox();
            this.ttClear = new System.Windows.Forms.ToolTip(this.components);
            this.btnClear = new System.Windows.Forms.Button();
            this.lblClear = new System.Windows.Forms.Label();
            this.txtPriceWeight = new System.Windows.Forms.TextBox();
            this.lblDirectiveEU = new System.Windows.Forms.Label();
            this.lblDirectiveEC = new System.Windows.Forms.Label();
            this.rbLowestPrice = new System.Windows.Forms.RadioButton();
            this.rbEconomic = new System.Windows.Forms.RadioButton();
            this.pnlEconomic = new System.Windows.Forms.Panel();
            this.btnAddEconomic = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(15, 167);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(35, 13);
            this.lblTitle.TabIndex = 2;
            // 
            // rbPrice
            // 
            this.rbPrice.Location = new System.Drawing.Point(10, 383);
            this.rbPrice.Name = "rbPrice";
            this.rbPrice.Size = new System.Drawing.Size(125, 22);
            this.rbPrice.TabIndex = 6;
            this.rbPrice.TabStop = true;
            this.rbPrice.Text = "Цена - Тежест: ²¹";
            this.rbPrice.UseVisualStyleBackColor = true;
            this.rbPrice.CheckedChanged += new System.EventHandler(this.rbPrice_CheckedChanged);
            // 
            // btnAddCost
            // 
            this.btnAddCost.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddCost.Image = ((System.Drawing.Image)(resources.GetObject("btnAddCost.Image")));
            this.btnAddCost.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAddCost.Location = new System.Drawing.Point(29, 355);
            this.btnAddCost.Name = "btnAddCost";
            this.btnAddCost.Size = new System.Drawing.Size(75, 23);
            this.btnAddCost.TabIndex = 5;
            this.btnAddCost.Text = "Добави";
            this.btnAddCost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddCost.UseVisualStyleBackColor = false;
            this.btnAddCost.Click += new System.EventHandler(this.btnAddCost_Click);
            // 
            // pnlCostCriteria
            // 
            this.pnlCostCriteria.Location = new System.Drawing.Point(29, 315);
            this.pnlCostCriteria.Name = "pnlCostCriteria";
            this.pnlCostCriteria.Size = new System.Drawing.Size(219, 34);
            this.pnlCostCriteria.TabIndex = 4;
            // 
            // rbCost
            // 
            this.rbCost.Location = new System.Drawing.Point(10, 289);
            this.rbCost.Name = "rbCost";
            this.rbCost.Size = new System.Drawing.Size(329, 22);
            this.rbCost.TabIndex = 3;
            this.rbCost.TabStop = true;
            this.rbCost.Text = "Критерий, свързан с разходи – Име: / Тежест: ¹ ²⁰";
            this.rbCost.UseVisualStyleBackColor = true;
            this.rbCost.CheckedChanged += new System.EventHandler(this.rbCost_CheckedChanged);
            // 
            // btnAddQuality
            // 
            this.btnAddQuality.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddQuality.Image = ((System.Drawing.Image)(resources.GetObject("btnAddQuality.Image")));
            this.btnAddQuality.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAddQuality.Location = new System.Drawing.Point(29, 262);
            this.btnAddQuality.Name = "btnAddQuality";
            this.btnAddQuality.Size = new System.Drawing.Size(75, 23);
            this.btnAddQuality.TabIndex = 2;
            this.btnAddQuality.Text = "Добави";
            this.btnAddQuality.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddQuality.UseVisualStyleBackColor = false;
            this.btnAddQuality.Click += new System.EventHandler(this.btnAddQuality_Click);
            // 
            // pnlQualityCriteria
            // 
            this.pnlQualityCriteria.Location = new System.Drawing.Point(29, 222);
            this.pnlQualityCriteria.Name = "pnlQualityCriteria";
            this.pnlQualityCriteria.Size = new System.Drawing.Size(219, 34);
            this.pnlQualityCriteria.TabIndex = 1;
            // 
            // chkQuality
            // 
            this.chkQuality.Location = new System.Drawing.Point(10, 195);
            this.chkQuality.Name = "chkQuality";
            this.chkQuality.Size = new System.Drawing.Size(296, 22);
            this.chkQuality.TabIndex = 0;
            this.chkQuality.Text = "Критерий за качество – Име: / Тежест: ¹ ² ²⁰";
            this.chkQuality.UseVisualStyleBackColor = true;
            this.chkQuality.CheckedChanged += new System.EventHandler(this.chkQuality_CheckedChanged);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(8, 609);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(12, 12);
            this.btnClear.TabIndex = 9;
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.Clear_Click);
            // 
            // lblClear
            // 
            this.lblClear.Location = new System.Drawing.Point(26, 607);
            this.lblClear.Name = "lblClear";
            this.lblClear.Size = new System.Drawing.Size(133, 18);
            this.lblClear.TabIndex = 10;
            this.lblClear.Text = "изчистване на избора";
            // 
            // txtPriceWeight
            // 
            this.txtPriceWeight.Location = new System.Drawing.Point(29, 412);
            this.txtPriceWeight.MaxLength = 20;
            this.txtPriceWeight.Name = "txtPriceWeight";
            this.txtPriceWeight.Size = new System.Drawing.Size(100, 21);
            this.txtPriceWeight.TabIndex = 11;
            // 
            // lblDirectiveEU
            // 
            this.lblDirectiveEU.AutoSize = true;
            this.lblDirectiveEU.Location = new System.Drawing.Point(152, 166);
            this.lblDirectiveEU.Name = "lblDirectiveEU";
            this.lblDirectiveEU.Size = new System.Drawing.Size(280, 18);
            this.lblDirectiveEU.TabIndex = 12;
            this.lblDirectiveEU.Text = "(Директива 2014/24/ЕС / Директива 2014/25/ЕС)";
            // 
            // lblDirectiveEC
            // 
            this.lblDirectiveEC.AutoSize = true;
            this.lblDirectiveEC.Location = new System.Drawing.Point(152, 443);
            this.lblDirectiveEC.Name = "lblDirectiveEC";
            this.lblDirectiveEC.Size = new System.Drawing.Size(142, 18);
            this.lblDirectiveEC.TabIndex = 13;
            this.lblDirectiveEC.Text = "(Директива 2009/81/ЕО)";
            // 
            // rbLowestPrice
            // 
            this.rbLowestPrice.Location = new System.Drawing.Point(10, 481);
            this.rbLowestPrice.Name = "rbLowestPrice";
            this.rbLowestPrice.Size = new System.Drawing.Size(125, 22);
            this.rbLowestPrice.TabIndex = 14;
            this.rbLowestPrice.TabStop = true;
            this.rbLowestPrice.Text = "Най-ниска цена";
            this.rbLowestPrice.UseVisualStyleBackColor = true;
            this.rbLowestPrice.CheckedChanged += new System.EventHandler(this.rbLowestPrice_CheckedChanged);
            // 
            // rbEconomic
            // 
            this.rbEconomic.Location = new System.Drawing.Point(10, 509);
            this.rbEconomic.Name = "rbEconomic";
            this.rbEconomic.Size = new System.Drawing.Size(441, 22);
            this.rbEconomic.TabIndex = 15;
            this.rbEconomic.TabStop = true;
            this.rbEconomic.Text = "Икономически най-изгодна оферта с оглед на  Критерий: / Тежест: ¹";
            this.rbEconomic.UseVisualStyleBackColor = true;
            this.rbEconomic.CheckedChanged += new System.EventHandler(this.rbEconomic_CheckedChanged);
            // 
            // pnlEconomic
            // 
            this.pnlEconomic.Location = new System.Drawing.Point(29, 537);
            this.pnlEconomic.Name = "pnlEconomic";
            this.pnlEconomic.Size = new System.Drawing.Size(219, 34);
            this.pnlEconomic.TabIndex = 16;
            // 
            // btnAddEconomic
            // 
            this.btnAddEconomic.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddEconomic.Image = ((System.Drawing.Image)(resources.GetObject("btnAddEconomic.Image")));
            this.btnAddEconomic.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAddEconomic.Location = new System.Drawing.Point(29, 577);
            this.btnAddEconomic.Name = "btnAddEconomic";
            this.btnAddEconomic.Size = new System.Drawing.Size(75, 23);
            this.btnAddEconomic.TabIndex = 17;
            this.btnAddEconomic.Text = "Добави";
            this.btnAddEconomic.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddEconomic.UseVisualStyleBackColor = false;
            this.btnAddEconomic.Click += new System.EventHandler(this.btnAddEconomic_Click);
            // 
            // CriteriaControlV5
            // 
            this.Controls.Add(this.btnAddEconomic);
            this.Controls.Add(this.pnlEconomic);
            this.Controls.Add(this.rbEconomic);
            this.Controls.Add(this.rbLowestPrice);
            this.Controls.Add(this.lblDirectiveEC);
            this.Controls.Add(this.lblDirectiveEU);
            this.Controls.Add(this.txtPriceWeight);
            this.Controls.Add(this.lblClear);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.rbPrice);
            this.Controls.Add(this.btnAddCost);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlCostCriteria);
            this.Controls.Add(this.rbCost);
            this.Controls.Add(this.btnAddQuality);
            this.Controls.Add(this.chkQuality);
            this.Controls.Add(this.pnlQualityCriteria);
            this.Name = "CriteriaControlV5";
            this.Size = new System.Drawing.Size(894, 636);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.pnlQualityCriteria, 0);
            this.Controls.SetChildIndex(this.chkQuality, 0);
            this.Controls.SetChildIndex(this.btnAddQuality, 0);
            this.Controls.SetChildIndex(this.rbCost, 0);
            this.Controls.SetChildIndex(this.pnlCostCriteria, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.btnAddCost, 0);
            this.Controls.SetChildIndex(this.rbPrice, 0);
            this.Controls.SetChildIndex(this.btnClear, 0);
            this.Controls.SetChildIndex(this.lblClear, 0);
            this.Controls.SetChildIndex(this.txtPriceWeight, 0);
            this.Controls.SetChildIndex(this.lblDirectiveEU, 0);
            this.Controls.SetChildIndex(this.lblDirectiveEC, 0);
            this.Controls.SetChildIndex(this.rbLowestPrice, 0);
            this.Controls.SetChildIndex(this.rbEconomic, 0);
            this.Controls.SetChildIndex(this.pnlEconomic, 0);
            this.Controls.SetChildIndex(this.btnAddEconomic, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Designer-created fields. controlLoad sets their final positions and sizes, replacing the
        /// designer values.
        /// </summary>
        private Label lblTitle;
        private CheckBox chkQuality;
        private Panel pnlQualityCriteria;
        private Button btnAddQuality;
        private RadioButton rbCost;
        private Button btnAddCost;
        private Panel pnlCostCriteria;
        private RadioButton rbPrice;
        private Button btnClear;
        private Label lblClear;
        private TextBox txtPriceWeight;
        private Label lblDirectiveEU;
        private Label lblDirectiveEC;
        private RadioButton rbLowestPrice;
        private RadioButton rbEconomic;
        private Panel pnlEconomic;
        private Button btnAddEconomic;

    }

}
