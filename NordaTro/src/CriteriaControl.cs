using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using System.ComponentModel;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

using NordaTro.CustomControls;

namespace NordaTro
{
  /// <summary>
  /// Конкретен контрол за въвеждане на показатели/критерии за възлагане
  /// </summary>
  public class CriteriaControl : BaseControl
  {
    #region Controls

    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.Label lblSubTitle;
    private System.Windows.Forms.Panel pnlCriteria;
    private System.Windows.Forms.Panel pnlCriteriaChoice;
    private System.Windows.Forms.Panel pnlWeighting;
    private System.Windows.Forms.Button btnAdd;
    private System.Windows.Forms.Label lblCriteriaTop;
    private System.Windows.Forms.Label lblWeightTop;
    private NordaTro.CustomControls.RadioButtonList rbl;
    private NordaTro.CustomControls.RadioButtonList rblCriteria;
    #endregion

    /// <summary>
    /// Контрол за графични операции
    /// </summary>
    private Graphics g;
    /// <summary>
    /// Необходимите елементи на контрола
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Y-координата на панела за тежест
    /// </summary>
    private int weightPanelY = 0;

    /// <summary>
    /// Списък от записи на контролите за тежест
    /// </summary>
    private ArrayList arrCriteriaWeight  = new ArrayList();
    
    /// <summary>
    /// Данни за избор на показатели
    /// </summary>
    private DataTable crChoiceTable = new DataTable();

    /// <summary>
    /// Данни за избор на критерии
    /// </summary>
    private DataTable crCriteriaTable = new DataTable();

    /// <summary>
    /// Дали показателите не са задължителни
    /// </summary>
    private bool notMandatory = false;

    /// <summary>
    /// Валидация за нов тип тежести
    /// </summary>
    private bool v2validation = false;

    /// <summary>
    /// Дали е допустима празна тежест
    /// </summary>
    private bool noWeightAllowed = false;

    /// <summary>
    /// конструктор
    /// </summary>
    /// <param name="g">графичен чертеж</param>
    /// <param name="htProperties">хеш с входящите свойства</param>
    /// <param name="htFields">хеш с входящите полета</param>
    public CriteriaControl(Graphics g, Hashtable htProperties, Hashtable htFields) {
      InitializeComponent();

      this.g = g;

      InitControls();

      SetProperties(htProperties);
    }


    #region Methods

    /// <summary>
    /// Инициална обработка на базовите контроли. Изпълнява кода индивидуален за всеки отделен контрол.
    /// </summary>
    private void InitControls() {
      // - задаване на подзаглавие по подразбиране
      lblSubTitle.Text = "(моля, отбележете приложимото)";
      
      lblCriteriaTop.Text = "Показатели";
    }

    /// <summary>
    /// задаване на някои от базовите свойства
    /// </summary>
    private void SetProperties(Hashtable htProperties) {
      if (htProperties.ContainsKey("Title")) {
        lblTitle.Text = htProperties["Title"].ToString();
      }
      if (htProperties.ContainsKey("SubTitle")) {
        lblSubTitle.Text = htProperties["SubTitle"].ToString();
      }
      if (htProperties.ContainsKey("HasWeight") && htProperties["HasWeight"].ToString()=="1") {
        pnlWeighting.Visible = true;
        btnAdd.Visible = true;
        lblCriteriaTop.Visible = true;
        lblWeightTop.Visible = true;

        // добавя допълнителен контрол за грешки
        ErrorProviderControl errPanelCriteriaWeighting = new ErrorProviderControl(this, null, lblCriteriaTop);
        // The Weighting error provider exists only when HasWeight is 1; ValidateData reaches it
        // only while pnlWeighting is visible.
        errProviders.Add("Weighting", errPanelCriteriaWeighting);

      } else {
        pnlWeighting.Visible = false;
        btnAdd.Visible = false;
        lblCriteriaTop.Visible = false;
        lblWeightTop.Visible = false;
      }
      if (htProperties.ContainsKey("CriteriaChoice")) {
        pnlCriteriaChoice.Visible = true;
        crChoiceTable = comData.GetNom(htProperties["CriteriaChoice"].ToString());
        // The radio list is created only when this property is present; rbl stays null otherwise
        // and every use of rbl is guarded by the panel's visibility.
        rbl = new RadioButtonList(g, 660, 1, this.Font, Align.Left);
        rbl.HasClear = true;
        rbl.Bind(crChoiceTable, "Key", "Value", "ID", null);
        pnlCriteriaChoice.Controls.Add(rbl);
        pnlCriteriaChoice.Controls.SetChildIndex(rbl,0);
      } else {
        pnlCriteriaChoice.Visible = false;
      }
      if (htProperties.ContainsKey("LowestPrice")) {
        pnlCriteria.Visible = true;
        crCriteriaTable = comData.GetNom(htProperties["LowestPrice"].ToString());
        rblCriteria = new RadioButtonList(g, 660, 1, this.Font, Align.Left);
        rblCriteria.HasClear = true;
        rblCriteria.Bind(crCriteriaTable, "Key", "Value", "ID", null);
        pnlCriteria.Controls.Add(rblCriteria);
        pnlCriteria.Controls.SetChildIndex(rblCriteria, 0);

        // добавя допълнителен контрол за грешки
        ErrorProviderControl errPanelCriteria = new ErrorProviderControl(this, null, lblTitle);
        errProviders.Add("Criteria", errPanelCriteria);
      } else {
        pnlCriteria.Visible = false;
      }

      // Ново свойство NotMandatory
      if (htProperties.ContainsKey("NotMandatory") && htProperties["NotMandatory"].ToString().Equals("1")) {
        notMandatory = true;
      }

      // Ново свойство V2Validate
      if (htProperties.ContainsKey("V2Validate") && htProperties["V2Validate"].ToString().Equals("1")) {
        v2validation = true;
      }

      // Ново свойство NoWeightAllow
      if (htProperties.ContainsKey("NoWeightAllow") && htProperties["NoWeightAllow"].ToString().Equals("1")) {
        noWeightAllowed = true;
      }

      // ES_Specific changes the header text, and CriteriaTitle, applied after it, overrides both.
      if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString()=="1") {
          // EU - "Критерии", BG - "Показатели"
        lblCriteriaTop.Text = "Критерии";
      }

      // задаване на текст на критериите
      if(htProperties.ContainsKey("CriteriaTitle")) {
        lblCriteriaTop.Text = htProperties["CriteriaTitle"].ToString();
      }
    }

    /// <summary>
    /// генерира данните за показателите по оферта в XML формат
    /// </summary>
    /// <returns>String</returns>
    private String generateXML() {
      StringBuilder sb = new StringBuilder();

      if (pnlCriteria.Visible && rblCriteria.Value != null) {
        // <low_price value="99671320-9"/>
        sb.Append(string.Format("<low_price value=\"{0}\" />", rblCriteria.Value));
      }

      if (pnlCriteriaChoice.Visible && rbl.Value != null) {
        // <criteria value="econom_profit"/>
        sb.Append(string.Format("<criteria value=\"{0}\" />", rbl.Value));
      }
      // An empty weights list writes no weights element at all, so SetData sees no weights node
      // and skips the reload.
      if (pnlWeighting.Visible && arrCriteriaWeight.Count > 0) {
        // <weights>...</weights>
        sb.Append("<weights>");

        foreach (CriteriaWeight cw in arrCriteriaWeight) {
          // A row is written when at least one of its two fields is set, so a row with only a
          // criteria or only a weight is kept and the other attribute is written empty.
          if (cw.Criteria != null || cw.Weight != null) {
            // Each row goes through XmlDocument so that SetAttribute escapes quotes, ampersands
            // and angle brackets in user text; the low_price and criteria values above are
            // formatted in raw.
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml("<award />");
            XmlElement xElem = xDoc.DocumentElement;
            // <award criteria="..." weight="..."/>
            xElem.SetAttribute("criteria", cw.Criteria);
            xElem.SetAttribute("weight", cw.Weight);
            sb.Append(xDoc.InnerXml);
          }
        }
        sb.Append("</weights>");
      }
      return sb.ToString();
    }

    /// <summary>
    /// Подрежда контролите за критерии за възлагане в панела за тежест
    /// </summary>
    private void LoadWeightControls() {
      pnlWeighting.SuspendLayout();
      pnlWeighting.Controls.Clear();
      int offset = 1;
      int lastY = 0;
      foreach (CriteriaWeight cw in arrCriteriaWeight) {
        pnlWeighting.Controls.Add(cw);
        // Putting each row at child index 0 keeps its z-order above the ones added before it.
        pnlWeighting.Controls.SetChildIndex(cw, 0);
        cw.Number = offset.ToString();
        cw.Location = new Point(0, lastY);
        lastY += cw.Height;
        offset++;
      }
      // The panel height is the sum of row heights, so it shrinks to 0 with no rows.
      pnlWeighting.Height = lastY;
      
      pnlWeighting.Location = new Point(20, weightPanelY);

      pnlWeighting.ResumeLayout();
      // The add button sits 10 px under the panel and the control height grows by the button plus
      // another 10 px.
      ControlHeight = weightPanelY + pnlWeighting.Height+10;
      btnAdd.Location = new Point(20, ControlHeight);
      ControlHeight += btnAdd.Height + 10;
    }

    /// <summary>
    /// Добавя критерии за възлагане към оферта
    /// </summary>
    /// <param name="criteria">наименование на критерий</param>
    /// <param name="weight">тежест на критерий</param>
    private void AddWeightControl(String criteria, String weight) {

      CriteriaWeight cw = new CriteriaWeight();
      // обработка на събитието за изтриване на критерий с тежест
      cw.OnDeleteEvent += new NordaTro.CustomControls.CriteriaWeight.DeleteEvent(cw_OnDeleteEvent);

      cw.Criteria = criteria;
      cw.Weight = weight;
      arrCriteriaWeight.Add(cw);
      // The limit is ten rows; the button is disabled at ten and enabled again on delete.
      btnAdd.Enabled = arrCriteriaWeight.Count < 10;
    }
    #region Designer Generated Code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblTitle = new System.Windows.Forms.Label();
			this.pnlCriteria = new System.Windows.Forms.Panel();
			this.pnlCriteriaChoice = new System.Windows.Forms.Panel();
			this.lblSubTitle = new System.Windows.Forms.Label();
			this.pnlWeighting = new System.Windows.Forms.Panel();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lblCriteriaTop = new System.Windows.Forms.Label();
			this.lblWeightTop = new System.Windows.Forms.Label();
			this.pnlCriteria.SuspendLayout();
			this.pnlWeighting.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.TabIndex = 0;
			// 
			// pnlCriteria
			// 
			this.pnlCriteria.Location = new System.Drawing.Point(8, 48);
			this.pnlCriteria.Name = "pnlCriteria";
			this.pnlCriteria.Size = new System.Drawing.Size(256, 88);
			this.pnlCriteria.TabIndex = 1;
			// 
			// pnlCriteriaChoice
			// 
			this.pnlCriteriaChoice.Location = new System.Drawing.Point(56, 144);
			this.pnlCriteriaChoice.Name = "pnlCriteriaChoice";
			this.pnlCriteriaChoice.Size = new System.Drawing.Size(208, 72);
			this.pnlCriteriaChoice.TabIndex = 2;
			// 
			// lblSubTitle
			// 
			this.lblSubTitle.Location = new System.Drawing.Point(128, 8);
			this.lblSubTitle.Name = "lblSubTitle";
			this.lblSubTitle.TabIndex = 0;
			// 
			// pnlWeighting
			// 
			this.pnlWeighting.Location = new System.Drawing.Point(24, 232);
			this.pnlWeighting.Name = "pnlWeighting";
			this.pnlWeighting.Size = new System.Drawing.Size(832, 100);
			this.pnlWeighting.TabIndex = 3;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(8, 72);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.TabIndex = 0;
			this.btnAdd.Text = "Добави";
			this.btnAdd.Image = ResMan.GetImage("add.png");
			this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
			// 
			// lblCriteriaTop
			// 
			this.lblCriteriaTop.Location = new System.Drawing.Point(80, 24);
			this.lblCriteriaTop.Name = "lblCriteriaTop";
			this.lblCriteriaTop.Size = new System.Drawing.Size(72, 16);
			this.lblCriteriaTop.TabIndex = 0;
			this.lblCriteriaTop.Text = "Критерии";
			// 
			// lblWeightTop
			// 
			this.lblWeightTop.Location = new System.Drawing.Point(216, 24);
			this.lblWeightTop.Name = "lblWeightTop";
			this.lblWeightTop.Size = new System.Drawing.Size(48, 16);
			this.lblWeightTop.TabIndex = 1;
			this.lblWeightTop.Text = "Тежест";
			// 
			// CriteriaControl
			// 
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.pnlWeighting);
			this.Controls.Add(this.lblSubTitle);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.pnlCriteria);
			this.Controls.Add(this.pnlCriteriaChoice);
			this.Controls.Add(this.lblWeightTop);
			this.Controls.Add(this.lblCriteriaTop);
			this.Name = "CriteriaControl";
			this.Size = new System.Drawing.Size(896, 352);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.pnlCriteriaChoice, 0);
			this.Controls.SetChildIndex(this.pnlCriteria, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblSubTitle, 0);
			this.Controls.SetChildIndex(this.pnlWeighting, 0);
			this.Controls.SetChildIndex(this.btnAdd, 0);
			this.Controls.SetChildIndex(this.lblWeightTop, 0);
			this.Controls.SetChildIndex(this.lblCriteriaTop, 0);
			this.pnlCriteria.ResumeLayout(false);
			this.pnlWeighting.ResumeLayout(false);
			this.ResumeLayout(false);

    }
    #endregion
    /// <summary>
    /// Освобождава ресурсите, използвани от контрола
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if(components != null) {
          components.Dispose();
        }
      }

      btnAdd.Click -= new System.EventHandler(this.btnAdd_Click);

      // attaching of the counter event to the object which is referenced as 'event publisher'
      // causes that the even publusher wouldn't be collected until the event using it exists (at least).
      // in this case this may delay the disposing of controls contained within critweight object.
      // solution: before destruction call the attached events one by one to remove the even listener.

      foreach(CriteriaWeight cw in arrCriteriaWeight) {
        cw.OnDeleteEvent -= new NordaTro.CustomControls.CriteriaWeight.DeleteEvent(cw_OnDeleteEvent);
      }

      base.Dispose(disposing);
    }
    #endregion

    /// <summary>
    /// валидация на контролите
    /// </summary>
    /// <returns>Boolean - валиден или не валиден контрол</returns>
    public override bool ValidateData() {
      bool isValid = true;

      // проверка за избран критерий
      if (!notMandatory) {
        if (pnlCriteria.Visible && rblCriteria.Value == null) {        
          // грешка за задължително поле
          ((ErrorProviderControl)errProviders["Criteria"]).AddCustomError(ResMan.GetString("errCtrlCCNoCriteria"));
          isValid = false;
        }
      }

      // показател/критерии по избор е попълнен - не може да се попълва критерии за възлагане
      if (pnlCriteria.Visible && rblCriteria.SelectedIndex == 0 && ((pnlCriteriaChoice.Visible && rbl.Value != null) || (pnlWeighting.Visible && arrCriteriaWeight.Count > 0))) {        
        // грешка за попълнени критерии и тежести
        ((ErrorProviderControl)errProviders["Criteria"]).AddCustomError(ResMan.GetString("errCtrlCCLowestPriceNoMatch"));
        isValid = false;
      }
      
      // зададен избор на показатели/критерии и няма избран критерий
      if (pnlCriteria.Visible && rblCriteria.SelectedIndex > 0 && pnlCriteriaChoice.Visible && rbl.Value == null) {        
        // грешка липсващ показатели/критерии по избор
        ((ErrorProviderControl)errProviders["Criteria"]).AddCustomError(ResMan.GetString("errCtrlCCNoCriteriaChoice"));
        isValid = false;
      }

      // поредна проверка за валидност - задължителяни полета
      bool criteriaFilledSelected = pnlCriteriaChoice.Visible && pnlWeighting.Visible && rbl.SelectedIndex == 0;
      // Without an indicator panel, a non-first price option alone makes weights required.
      bool lowPriceCriteriaSelected = pnlCriteria.Visible && !pnlCriteriaChoice.Visible && pnlWeighting.Visible && rblCriteria.SelectedIndex > 0;

      // V2 валидацията е нова и коригира старите правила
      if (v2validation && pnlCriteriaChoice.Visible && pnlWeighting.Visible && rbl.SelectedIndex > 0 && arrCriteriaWeight.Count == 0) {        
        // грешка липсващи критерии
        ((ErrorProviderControl)errProviders["Weighting"]).AddCustomError(ResMan.GetString("errCtrlCCCriteriaWeightRequiredV2"));
        isValid = false;
      }

      // ако е задълженият "Показателите са по избор" и критерия не е "Най-ниска цена"
      if (criteriaFilledSelected || lowPriceCriteriaSelected) {
        if (arrCriteriaWeight.Count == 0) {
          if (v2validation) {
            ((ErrorProviderControl)errProviders["Weighting"]).AddCustomError(ResMan.GetString("errCtrlCCNoCriteriaWeightV2"));
            isValid = false;
          }
          else {
            // грешка за задължително поле
            ((ErrorProviderControl)errProviders["Weighting"]).AddCustomError(ResMan.GetString("errCtrlCCNoCriteriaWeight"));
            isValid = false;
          }
        }
        else {
          bool allFilled = true;
          bool isWeightInteger = true;
          bool hasEmpty = false;
          bool hasEmptyWeight = false;

          foreach (CriteriaWeight cw in arrCriteriaWeight) {
            if (cw.HasValues) {
              if (!cw.IsWeightInteger) {
                isWeightInteger = false;
              }
            }
            else {
              allFilled = false;
            }
            
            // A row with only a criteria name counts as a missing weight, which is just a warning
            // when empty weights are allowed.
            if (cw.HasOnlyCriteria) {
              hasEmpty = true;
            }

            // Проверка за празен критерий
            if (cw.IsCriteriaEmpty) {
              hasEmptyWeight = true;
            }
          }
          
          // With empty weights allowed, only rows lacking a criteria fail; otherwise every row
          // must have both fields.
          if (noWeightAllowed) {
            // валидация за празен критерий и празна тежест
            if (hasEmptyWeight) {
              // грешка липсващ критерий
              ((ErrorProviderControl)errProviders["Weighting"]).AddCustomError(ResMan.GetString("errCtrlCCNoCriteriaValues"));
              isValid = false;
            }

            if (hasEmpty) {
              // грешка липсваща тежест, предупреждение
              ((ErrorProviderControl)errProviders["Weighting"]).AddCustomError(ResMan.GetString("errCtrlCCCriteriaEmptyWeightAllowed"), ErrorsType.Warning);
            }
          }
          else {
            if (!allFilled) {
              // грешка за липсващо поле за критерий за възлагане
              ((ErrorProviderControl)errProviders["Weighting"]).AddCustomError(ResMan.GetString("errCtrlCCNoValues"));
              isValid = false;
            }
          }
          
          if (!isWeightInteger) {
            // грешка за задължително цяло число при тегло
            ((ErrorProviderControl)errProviders["Weighting"]).AddCustomError(ResMan.GetString("errCtrlCCWeightNotInteger"));
            isValid = false;
          }

          // V2 needs at least two rows; it reuses the same message as the no-rows case.
          if (v2validation && arrCriteriaWeight.Count < 2) {
            // грешка за минимум 2 реда
            ((ErrorProviderControl)errProviders["Weighting"]).AddCustomError(ResMan.GetString("errCtrlCCNoCriteriaWeightV2"));
            isValid = false;
          }
        }
      }
      
      
      // старата версия на валидатора, когато V2Validate=0
      if (!v2validation && pnlCriteriaChoice.Visible && pnlWeighting.Visible && rbl.SelectedIndex > 0 && arrCriteriaWeight.Count > 0) {
        // грешка за избран показател по избор с критерии за възлагане
        ((ErrorProviderControl)errProviders["Weighting"]).AddCustomError(ResMan.GetString("errCtrlCCWeightNoMatch"));
        isValid = false;
      }

      // поредна проверка за валидност - задължителяни полета
      if (pnlWeighting.Visible && arrCriteriaWeight.Count > 0 && pnlCriteria.Visible && rblCriteria.SelectedIndex == -1) {
        // грешка липсващ критерий
        ((ErrorProviderControl)errProviders["Criteria"]).AddCustomError(ResMan.GetString("errCtrlCCWeightNoCriteria"));
        isValid = false;
      }
      // задаване на грешките в контролите за грешки
      foreach(ErrorProviderControl error in errProviders.Values) {
        error.SetErrors();
      }
      return isValid;
    }

    /// <summary>
    /// Задава данни в контролите
    /// </summary>
    /// <param name="htData">данни</param>
    public override void SetData(Hashtable htData) {
      String myXML = "";
      if (htData.ContainsKey("_award_criteria")) {
        myXML = htData["_award_criteria"].ToString();
      }
      // The stored fragment has several top-level elements and no root, so it is wrapped in root
      // before parsing; an empty or missing value still yields a valid empty root.
      myXML = string.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", myXML);
      XmlDocument xDoc = new XmlDocument();
      xDoc.LoadXml(myXML);

      //<low_price value="70628090-2"/>
      XmlElement lowPriceElem = (XmlElement)xDoc.SelectSingleNode("root/low_price");
      if (lowPriceElem != null) {
        rblCriteria.Value = lowPriceElem.GetAttribute("value");
      }

      // <criteria value="econom_profit"/>
      XmlElement criteriaElem = (XmlElement)xDoc.SelectSingleNode("root/criteria");
      if (criteriaElem != null) {
        rbl.Value = criteriaElem.GetAttribute("value");
      }

      //<weights>
      //  <award criteria="ekselent_1_1" weight="15"/>
      //  <award criteria="ekselent_1_2" weight="5"/>
      //</weights>
      XmlElement weightElem = (XmlElement)xDoc.SelectSingleNode("root/weights");
      if (weightElem != null) {
        // Rows are appended to what is already in the list, so calling SetData twice duplicates
        // the award rows.
        foreach (XmlElement awardElem in xDoc.SelectNodes("root/weights/award")) {
          if (awardElem != null) { 
            AddWeightControl(awardElem.GetAttribute("criteria"), awardElem.GetAttribute("weight"));
          }
        }
        // The reload runs only when a weights element exists, because it lays out rows and resizes
        // the parent panel.
        ReloadAll(new EventArgs());
      }
      // </weights>
    }

    /// <summary>
    /// прочита данни от контролите
    /// </summary>
    /// <returns>Hashtable с данните от контрола</returns>
    public override Hashtable GetData() {
      Hashtable htRes = new Hashtable();
      htRes.Add("_award_criteria", generateXML());
      return htRes;
    }

    /// <summary>
    /// отпечатва контрола на подадени координати
    /// </summary>
    /// <param name="g">графичен чертеж</param>
    /// <param name="p">координати (лява горна точка)</param>
    /// <param name="width">широчина на отпечатаната лента</param>
    /// <param name="avHeight">разполагемата височина</param>
    /// <param name="topOffset">отместване надолу</param>
    public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset) {
      int border_width = width - 2 * Offset;

      IsClipped = false;
      PrintHeight = 0;
      // заглавие
      int titleHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, border_width, avHeight), LabelFontBold, ref IsClipped);
      PrintHeight += titleHeight;
      avHeight -= titleHeight;

      // подзаглавие
      if (!IsClipped && lblSubTitle.Text.Length > 0) {
        int subTitleHeight = Printing.PrintString(g, lblSubTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, border_width, avHeight),  LabelFont, ref IsClipped);
        PrintHeight += subTitleHeight;
        avHeight -= subTitleHeight;
      }

      // разделителна линия
      if (!IsClipped) {
        g.DrawLine(new Pen(BorderColor, 1), p.X,           p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
      }

      // панел с критерии
      if (!IsClipped && pnlCriteria.Visible) {
        ArrayList arrChoice = new ArrayList();
        ArrayList arrSelected = new ArrayList();
        ArrayList arrCommentFiled = new ArrayList();
        foreach (DataRow row in crCriteriaTable.Rows) {
          // добавя всички данни
          arrChoice.Add(row["Value"]);
          // избраните
          if (rblCriteria.Value == row["Key"].ToString()) {
            // The stored index is the position of the first row with this Value, so two rows with
            // the same text mark the earlier one.
            arrSelected.Add(arrChoice.IndexOf(row["Value"]));
          }
          // поле за коментар
          if (row["ID"].ToString().ToUpper().Equals("TEXT")) {
            arrCommentFiled.Add(row["Value"]);
          }
        }
        int h = Printing.PrintButtonList(g, 
                                            new Rectangle(p.X + 2 * Offset, p.Y + PrintHeight + Offset, width - 2 * Offset, avHeight),
                                            arrChoice, arrSelected, arrCommentFiled,
                                            ref IsClipped);
        PrintHeight += h;
        avHeight -= h;
      }

      // панел с критерии по избор
      if (!IsClipped && pnlCriteriaChoice.Visible) {
        ArrayList arrChoice = new ArrayList();
        ArrayList arrSelected = new ArrayList();
        ArrayList arrCommentFiled = new ArrayList();
        foreach (DataRow row in crChoiceTable.Rows) {
          // добавя всички данни
          arrChoice.Add(row["Value"]);
          // избраните
          if (rbl.Value == row["Key"].ToString()) {
            arrSelected.Add(arrChoice.IndexOf(row["Value"]));
          }
          // поле за коментар
          if (row["ID"].ToString().ToUpper().Equals("TEXT")) {
            arrCommentFiled.Add(row["Value"]);
          }
        }
        int h = Printing.PrintButtonList(g, 
                                            new Rectangle(p.X + 6 * Offset, p.Y + PrintHeight + Offset, width - 6 * Offset, avHeight),
                                            arrChoice, arrSelected, arrCommentFiled,
                                            ref IsClipped);
        PrintHeight += h;
        avHeight -= h;
      }

      // панел с критерии за възлагане и тежести
      if (!IsClipped && pnlWeighting.Visible) {
        // разделителна линия
        g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

        // The weight table splits the width 5/80/15 percent; e.g. with a width of 700 and Offset
        // 5, border_width 690 gives 34 for the number, 542 for criteria and 93 for weight.
        int wColumn = border_width * 5 / 100;
        int wCriteria = border_width * 80 / 100 - 2 * Offset;
        int wWeight = border_width * 15 / 100 - 2 * Offset;

        // - заглавна част
        // - критерий
        int cHeaderHeight = Printing.PrintString(g, lblCriteriaTop.Text, new Rectangle( p.X + 2 * Offset + wColumn, p.Y + Offset + PrintHeight, wCriteria, avHeight), LabelFontBold, ref IsClipped);
        // - тежест
        int wHeaderHeight = Printing.PrintString(g, lblWeightTop.Text, new Rectangle(p.X + 4 * Offset + wColumn + wCriteria, p.Y + Offset + PrintHeight, wWeight, avHeight), LabelFontBold, ref IsClipped);
        PrintHeight += Math.Max(cHeaderHeight, wHeaderHeight);
        avHeight -= Math.Max(cHeaderHeight, wHeaderHeight);
        // - критериите за възлагане
        foreach (CriteriaWeight cw in arrCriteriaWeight) {
          int cwNumberHeight = Printing.PrintString(g, cw.Number, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, wColumn, avHeight), LabelFont, ref IsClipped);
          int cwCriteriaHeight = Printing.PrintString(g, cw.Criteria, new Rectangle(p.X + 2 * Offset + wColumn, p.Y + Offset + PrintHeight, wCriteria, avHeight), TextFont, true, ref IsClipped);
          int cwWightHeight = Printing.PrintString(g, cw.Weight, new Rectangle(p.X + 4 * Offset + wColumn + wCriteria, p.Y + Offset + PrintHeight, wWeight, avHeight), TextFont, true, ref IsClipped);

          // Each row advances by its tallest cell so wrapped criteria text does not overlap the
          // next row.
          PrintHeight += Utils.Max(cwNumberHeight, cwCriteriaHeight, cwWightHeight);
          avHeight -= Utils.Max(cwNumberHeight, cwCriteriaHeight, cwWightHeight);

          if (IsClipped) {
            break;
          }
        }
      }
      
      // A bottom margin is added only if something was printed, and the frame starts at topOffset.
      PrintHeight += PrintHeight > 0 ? Offset : 0;
      Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
    }
       
    #region Event Handlers

    /// <summary>
    /// зарежда данни в контрола, с който се работи само с данни
    /// </summary>
    public override void ControlLoad() {
      ControlHeight = 20;

      int width = 700;

      Font titleFont = new Font(this.Font, FontStyle.Bold);
      Font subTitleFont = new Font(this.Font, FontStyle.Italic);
      SizeF titleSize = g.MeasureString(lblTitle.Text, titleFont, width);
      lblTitle.Font = titleFont;
      lblTitle.Size = new Size((int)titleSize.Width + 20, (int)titleSize.Height);
      lblTitle.Location = new Point(20, ControlHeight);
      ControlHeight += lblTitle.Height;

      SizeF subTitleSize = g.MeasureString(lblSubTitle.Text, subTitleFont, width);
      lblSubTitle.Font = subTitleFont;
      lblSubTitle.Size = new Size(width, (int)subTitleSize.Height);
      lblSubTitle.Location = new Point(20, ControlHeight);
      ControlHeight += lblSubTitle.Height;

      // избор на критерии
      if (pnlCriteria.Visible) {
        rblCriteria.Location = new Point(0, 0);

        pnlCriteria.Location = new Point(20, ControlHeight);
        pnlCriteria.Size = new Size(width - 40, rblCriteria.Height);
        ControlHeight += pnlCriteria.Height + 10;
      }
        
      // избор на показатели по избор
      if (pnlCriteriaChoice.Visible) {
        rbl.Location = new Point(0, 0);

        pnlCriteriaChoice.Location = new Point(60, ControlHeight);
        pnlCriteriaChoice.Size = new Size(width - 40, rbl.Height);
        ControlHeight += pnlCriteriaChoice.Height + 10;
      }

      // избор на тежести към критерии
      if (pnlWeighting.Visible) {
        SizeF cHeaderSize = g.MeasureString(lblCriteriaTop.Text, titleFont, width);
        lblCriteriaTop.Font = titleFont;
        lblCriteriaTop.Size = new Size((int)cHeaderSize.Width + 20, (int)cHeaderSize.Height);
        lblCriteriaTop.Location = new Point(50, ControlHeight);
        
        SizeF wHeaderSize = g.MeasureString(lblWeightTop.Text, titleFont, width);
        lblWeightTop.Font = titleFont;
        lblWeightTop.Size = new Size((int)wHeaderSize.Width + 20, (int)wHeaderSize.Height);
        lblWeightTop.Location = new Point(340, ControlHeight);

        ControlHeight += Math.Max((int)wHeaderSize.Height, (int)cHeaderSize.Height);
        pnlWeighting.Width = width;

        // Kлючова променлива за обновяване на контролите.
        weightPanelY = ControlHeight;
        LoadWeightControls();
      }

      ControlHeight += 10;
      BaseDraw();
    }
    
    /// <summary>
    /// установява фокуса върху определено поле/контрола на контрола
    /// </summary>
    public override void SetFocus() {
      if(arrCriteriaWeight.Count == 0) {
        btnAdd.Focus();
      }
      else {
        // фокусира последния критерий
        ((CriteriaWeight)arrCriteriaWeight[arrCriteriaWeight.Count - 1]).Focus();
      }
    }

    /// <summary>
    /// прерисува контролите в панела с критерии за възлагане 
    /// </summary>
    /// <param name="e">данни за събитието</param>
    private void ReloadAll(EventArgs e) {
      LoadWeightControls();
      if (!DataOnly) {
        ((Panel)this.Parent).Height = ControlHeight;
        ControlHeight += 10;
        BaseDraw();
        ControlResize(e);
      }
    }

    /// <summary>
    /// добавя нов критерий за възлагане
    /// </summary>
    private void btnAdd_Click(object sender, System.EventArgs e) {
      AddWeightControl(null, null);
      ReloadAll(e);
    }

    /// <summary>
    /// изтрива критерии за възлагане 
    /// </summary>
    /// <param name="source">контрола с критерии за възлагане</param>
    /// <param name="e">данни за събитието</param>
    private void cw_OnDeleteEvent(object source, System.EventArgs e) {
      CriteriaWeight cw = (CriteriaWeight)source;
      int index = arrCriteriaWeight.IndexOf(cw);
      // The row is removed from the list only; LoadWeightControls clears the panel and re-adds the
      // rest, so numbering closes the gap, e.g. deleting row 2 of 3 turns row 3 into row 2.
      arrCriteriaWeight.RemoveAt(index);
      btnAdd.Enabled = arrCriteriaWeight.Count < 10;
      ReloadAll(e);
    }

    #endregion
  }
}
