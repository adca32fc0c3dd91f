/*
 * Builds one form section from two hashtables. The properties set the title, subtitle and proxy
 * label texts. The field definitions decide which of three inputs get created: a yes/no group
 * under "IsProxy", a single-choice radio list under "CaType" and a multi-choice checkbox list
 * under "CaActivity", each with its own error provider. SetData and GetData move values between a
 * hashtable and these inputs under the same keys, and ValidateData runs every error provider.
 * ControlLoad lays the created inputs out on screen, and Print draws the same content on a page
 * with the two lists side by side.
 */
namespace NordaTro
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Data;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using TELVEVEL.Common;
  using TELVEVEL.Common.Resources;
  using NordaTro.CustomControls;

  /// <summary>
  /// Summary description for CATypeControl.
  /// </summary>
  public class CATypeControl : BaseControl
  {
    #region Controls
    private Label lblProxyText;
    private Label lblTitle;
    private Label lblSubTitle;
    private Panel pnlLine;
    private RadioButtonList rbl;
    private CheckBoxList chk;
    private YesNoGroup yn;
    #endregion

    #region Private fields
    /// <summary>
    /// These flags record which inputs SetFields created; yn, rbl and chk stay null otherwise, so
    /// ValidateData, Print and ControlLoad test the flags before using them.
    /// </summary>
    bool            hasYesNo = false;
    bool            hasCaType = false;
    bool            hasCaActivity = false;
    /// <summary>
    /// SetFields replaces this table with the caller's, and GetData then emits exactly the keys it
    /// contains.
    /// </summary>
    Hashtable       htFields = new Hashtable();
    /// <summary>
    /// Used to build the lists and to measure label text in ControlLoad; Print uses its own
    /// Graphics parameter instead.
    /// </summary>
    Graphics        g;
    /// <summary>
    /// Each nomenclature table is read by Print through its "Key", "Value" and "ID" columns.
    /// </summary>
    DataTable       caTypeTable = new DataTable();
    DataTable       caActivityTable = new DataTable();
    #endregion

    #region Designer generated code
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    #endregion

    #region Constructor
    /// <summary>
    /// The order matters: the labels must exist before SetProperties writes them, and comData and g
    /// must be set before SetFields loads nomenclatures and builds the lists.
    /// </summary>
    public CATypeControl(Graphics g, Hashtable htProperties, Hashtable htFields)
    {
      InitializeComponent();
      comData = CommonData.Instance;
      this.g = g;
      SetProperties(htProperties);
      SetFields(htFields);
    }
    #endregion

    #region Private
    private void SetProperties(Hashtable htProperties)
    {
      if (htProperties.ContainsKey("Title"))
      {
        lblTitle.Text = htProperties["Title"].ToString();
      }
      if (htProperties.ContainsKey("SubTitle"))
      {
        lblSubTitle.Text = htProperties["SubTitle"].ToString();
      }
      if (htProperties.ContainsKey("ProxyText"))
      {
        lblProxyText.Text = htProperties["ProxyText"].ToString();
      }
      // The proxy label gets one of two fixed texts, chosen by whether "ES_Specific" equals "1".
      if ( htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
      {
        lblProxyText.Text = "Възлагащият орган извършва покупка от името на други възлагащи органи";
      }
      else
      {
        lblProxyText.Text = "Възложителят възлага обществена поръчка от името на друг/и възложител/и";
      }
    }

    private void SetFields(Hashtable htFlds)
    {
      htFields = htFlds;
      // Each configured field follows the same pattern: create the input, put it at the front of
      // the z-order, then register an error provider under the field's key, required unless the
      // field is optional.
      if(htFields.ContainsKey("IsProxy"))
      {
        FieldData fd = (FieldData)htFields["IsProxy"];
        hasYesNo = true;
        yn = new YesNoGroup();
        yn.TabStop = false;
        yn.showClearLink();
        Controls.Add(yn);
        Controls.SetChildIndex(yn, 0);
        ErrorProviderControl errProvider = new ErrorProviderControl(this, yn);
        errProvider.Required = !fd.Optional;
        errProvider.FieldName = fd.Name;
        errProviders.Add("IsProxy", errProvider);
        // The default is compared with the enum's integer as a string; any other default leaves
        // the group at its initial value.
        if(fd.DefValue == ((int)YesNo.Yes).ToString())
        {
          yn.Value = YesNo.Yes;
        }
        if(fd.DefValue == ((int)YesNo.No).ToString())
        {
          yn.Value = YesNo.No;
        }
      }
      if(htFields.ContainsKey("CaType"))
      {
        FieldData fd = (FieldData)htFields["CaType"];
        hasCaType = true;
        // The nomenclature named by the field becomes the list's items, and the field default
        // preselects from them.
        caTypeTable = comData.GetNom(fd.NomName);
        rbl = new RadioButtonList(g, 330, 1, this.Font, Align.Left);
        rbl.HasClear = true;
        rbl.Bind(caTypeTable);
        rbl.SetSeparatedValue(fd.DefValue, FldDelimiter);
        Controls.Add(rbl);
        Controls.SetChildIndex(rbl, 0);
        ErrorProviderControl errProvider = new ErrorProviderControl(this, rbl);
        errProvider.Required = !fd.Optional;
        errProvider.FieldName = fd.Name;
        errProviders.Add("CaType", errProvider);
      }
      if(htFields.ContainsKey("CaActivity"))
      {
        FieldData fd = (FieldData)htFields["CaActivity"];
        hasCaActivity = true;
        caActivityTable = comData.GetNom(fd.NomName);
        chk = new CheckBoxList(g, 340, 1, this.Font, Align.Left);
        chk.Bind(caActivityTable);
        // The checkbox list takes a value delimiter as well as the field delimiter, because it can
        // hold several selections.
        chk.SetSeparatedValue(fd.DefValue, FldDelimiter, ValDelimiter);
        Controls.Add(chk);
        Controls.SetChildIndex(chk, 0);
        ErrorProviderControl errProvider = new ErrorProviderControl(this, chk);
        errProvider.Required = !fd.Optional;
        errProvider.FieldName = fd.Name;
        errProviders.Add("CaActivity", errProvider);
      }
    }
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
      this.lblProxyText = new System.Windows.Forms.Label();
      this.pnlLine = new System.Windows.Forms.Panel();
      this.lblTitle = new System.Windows.Forms.Label();
      this.lblSubTitle = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // pnlControlPanel
      // 
      this.pnlControlPanel.Name = "pnlControlPanel";
      // 
      // lblProxyText
      // 
      this.lblProxyText.Location = new System.Drawing.Point(16, 104);
      this.lblProxyText.Name = "lblProxyText";
      this.lblProxyText.Size = new System.Drawing.Size(624, 23);
      this.lblProxyText.TabIndex = 0;
      // 
      // pnlLine
      // 
      this.pnlLine.Location = new System.Drawing.Point(8, 72);
      this.pnlLine.Name = "pnlLine";
      this.pnlLine.Size = new System.Drawing.Size(816, 1);
      this.pnlLine.TabIndex = 0;
      // 
      // lblTitle
      // 
      this.lblTitle.Location = new System.Drawing.Point(8, 8);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(376, 23);
      this.lblTitle.TabIndex = 0;
      // 
      // lblSubTitle
      // 
      this.lblSubTitle.Location = new System.Drawing.Point(8, 8);
      this.lblSubTitle.Name = "lblSubTitle";
      this.lblSubTitle.Size = new System.Drawing.Size(376, 23);
      this.lblSubTitle.TabIndex = 0;
      // 
      // CATypeControl
      // 
      this.Controls.Add(this.lblProxyText);
      this.Controls.Add(this.pnlLine);
      this.Controls.Add(this.lblTitle);
      this.Controls.Add(this.lblSubTitle);
      this.Name = "CATypeControl";
      this.Controls.SetChildIndex(this.pnlControlPanel, 0);
      this.Controls.SetChildIndex(this.lblTitle, 0);
      this.Controls.SetChildIndex(this.lblSubTitle, 0);
      this.Controls.SetChildIndex(this.pnlLine, 0);
      this.Controls.SetChildIndex(this.lblProxyText, 0);
      this.ResumeLayout(false);

	}
	#endregion

    #region Public
    /// <summary>
    /// Only keys present in the hashtable are applied. An "IsProxy" value that is neither the yes
    /// nor the no number leaves the group unchanged.
    /// </summary>
    public override void SetData(Hashtable htData)
    {
      if(htData.ContainsKey("IsProxy"))
      {
        if(htData["IsProxy"].ToString() == ((int)YesNo.Yes).ToString())
        {
          yn.Value = YesNo.Yes;
        }
        if(htData["IsProxy"].ToString() == ((int)YesNo.No).ToString())
        {
          yn.Value = YesNo.No;
        }
      }
      if(htData.ContainsKey("CaType"))
      {
        rbl.SetSeparatedValue(htData["CaType"].ToString(), FldDelimiter);
      }
      if(htData.ContainsKey("CaActivity"))
      {
        chk.SetSeparatedValue(htData["CaActivity"].ToString(), FldDelimiter, ValDelimiter);
      }
    }

    /// <summary>
    /// The separators "^" and "|" are written here as literals, while SetData reads values with
    /// FldDelimiter and ValDelimiter.
    /// </summary>
    public override Hashtable GetData()
    {
      Hashtable htData = new Hashtable();
      if(htFields.ContainsKey("IsProxy"))
      {
        // An unanswered yes/no is stored as an empty string, not as the numeric value of NotSelected.
        htData.Add("IsProxy", yn.Value == YesNo.NotSelected ? "" : ((int)yn.Value).ToString());
      }
      if(htFields.ContainsKey("CaType"))
      {
          htData.Add("CaType", rbl.GetSeparatedValue("^"));
      }
      if(htFields.ContainsKey("CaActivity"))
      {
          htData.Add("CaActivity", chk.GetSeparatedValue("^", "|"));
      }
      return htData;
    }

    public override bool ValidateData()
    {
      bool res = true;

      // Every provider is validated with no early exit, so each one collects its own errors even
      // after the first failure.
      foreach(ErrorProviderControl errProvider in errProviders.Values)
      {
        if(!errProvider.Validate())
        {
          res = false;
        }
      }
      // rbl and chk are created only when their field is configured, and errProviders holds the
      // "CaType" and "CaActivity" keys only then, so each check runs only when its field is
      // present.
      if(hasCaType && !rbl.ValidateOther())
      {
        ((ErrorProviderControl)errProviders["CaType"]).AddCustomError(ResMan.GetString("errListOther"));
        res = false;
      }
      if(hasCaActivity && !chk.ValidateOther())
      {
        ((ErrorProviderControl)errProviders["CaActivity"]).AddCustomError(ResMan.GetString("errListOther"));
        res = false;
      }
      // Errors are shown only after the "other" checks have added their custom messages, so both
      // kinds appear together.
      foreach(ErrorProviderControl errProvider in errProviders.Values)
      {
        errProvider.SetErrors();
      }
      return res;
    }

    /// <summary>
    /// PrintHeight and avHeight move in step: each printed part adds its height to the first and
    /// subtracts it from the second. A clip stops the parts that follow.
    /// </summary>
    public override void Print(Graphics g,
                               Point p,
                               int width,
                               int avHeight,
                               int topOffset)
    {

      int cellWidth = width - 2 * Offset;
      bool tmpIsClipped = false;
      bool yNoIsClipped = false;
      IsClipped = false;
      PrintHeight = 0;
      int buttonHeight = 0;
      int chBoxHeight = 0;

      int lblTitleHeight = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text,
        new Rectangle(p.X + Offset, p.Y + Offset, cellWidth, avHeight), LabelFontBold, ref IsClipped);

      PrintHeight += lblTitleHeight;
      avHeight -= lblTitleHeight;

      // The subtitle is skipped when it is empty, so no blank line is reserved for it.
      if(!IsClipped && lblSubTitle.Text.Length > 0)
      {
        int lblSubTitleHeight = TELVEVEL.Common.Printing.PrintString(g, lblSubTitle.Text,
          new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, cellWidth, avHeight), LabelFont, ref IsClipped);

        PrintHeight += lblSubTitleHeight;
        avHeight -= lblSubTitleHeight;
      }

      if(!IsClipped)
      {
        PrintHeight += Offset;
        avHeight -= Offset;

        if(hasCaType)
        {
          ArrayList buttons = new ArrayList();
          ArrayList selBtn = new ArrayList();
          ArrayList texts = new ArrayList();
          int otherIndex = -1;

          // Items come from the "Value" column. The selected index is the row whose "Key" equals
          // the list value, the "OTHER" row marks where the extra text goes, and "TEXT" rows are
          // passed as texts. IndexOf returns the first match, so duplicate values share the first
          // row's index.
          foreach(DataRow dr in caTypeTable.Rows)
          {
            buttons.Add(dr["Value"]);
            if(rbl.Value == dr["Key"].ToString())
              selBtn.Add(buttons.IndexOf(dr["Value"]));
            if(dr["ID"].ToString() == "OTHER")
              otherIndex = buttons.IndexOf(dr["Value"]);
            if(dr["ID"].ToString().ToUpper().Equals("TEXT"))
              texts.Add(dr["Value"]);
          }
          // The radio list takes the left half of the width, and the checkbox list starts at width
          // / 2 for the right half.
          buttonHeight = TELVEVEL.Common.Printing.PrintButtonList(g, new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, width / 2, avHeight), 
            buttons, selBtn, texts, otherIndex, rbl.OtherValue, ref tmpIsClipped);
        }
        if(hasCaActivity)
        {
          ArrayList chBox = new ArrayList();
          ArrayList selChBox = new ArrayList();
          ArrayList texts = new ArrayList();
          int otherIndex = -1;

          foreach(DataRow dr in caActivityTable.Rows)
          {
            chBox.Add(dr["Value"]);
            // The checkbox value is searched with Contains, so a row counts as selected when its
            // key appears anywhere in that value.
            if(chk.Value.Contains(dr["Key"].ToString()))
              selChBox.Add(chBox.IndexOf(dr["Value"]));
            if(dr["ID"].ToString() == "OTHER")
              otherIndex = chBox.IndexOf(dr["Value"]);
            if(dr["ID"].ToString().ToUpper().Equals("TEXT"))
              texts.Add(dr["Value"]);
          }
          chBoxHeight = TELVEVEL.Common.Printing.PrintButtonList(g, new Rectangle(p.X + Offset + width / 2, p.Y + PrintHeight + Offset, width / 2, avHeight), 
            chBox, selChBox, texts, otherIndex, chk.OtherValue, ref yNoIsClipped);
        }
        IsClipped = tmpIsClipped || yNoIsClipped;

        // When clipped, the smaller height is added; otherwise the taller list decides. For
        // example, lists of 120 and 80 add 120 when unclipped and 80 when clipped.
        if(IsClipped)
        {
          PrintHeight += Math.Min(buttonHeight, chBoxHeight);
          avHeight -= Math.Min(buttonHeight, chBoxHeight);
        }
        else
        {
          PrintHeight += Math.Max(buttonHeight, chBoxHeight);
          avHeight -= Math.Max(buttonHeight, chBoxHeight);

          // The yes/no block is drawn only when nothing above it was clipped: a separator line,
          // the group at its offset from the right edge, and the proxy text beside it, narrowed by
          // that offset.
          if(hasYesNo)
          {
            PrintHeight += Offset;
            avHeight -= Offset;

            g.DrawLine(new Pen(BorderColor, 1), 
              p.X, p.Y + PrintHeight + Offset, p.X + width, p.Y + PrintHeight + Offset);

            TELVEVEL.Common.Printing.PrintYesNoGroup(g, 
              new Point(p.X + width - GroupYesNoOffset, p.Y + PrintHeight + 2 * Offset), yn.Value);

            int lblProxyTextHeight = TELVEVEL.Common.Printing.PrintString(g, lblProxyText.Text,
              new Rectangle(p.X + Offset, p.Y + PrintHeight + 2 * Offset, 
              cellWidth - GroupYesNoOffset, avHeight), LabelFontBold, ref IsClipped);

            PrintHeight = PrintHeight + lblProxyTextHeight + Offset;
            avHeight -= lblProxyTextHeight;
          }
        }
      }

      // Bottom padding is added only if something was printed, and the frame starts topOffset
      // below the start point.
      PrintHeight += PrintHeight > 0 ? Offset : 0;
      TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
    }

    /// <summary>
    /// Items stack down from y = 20, and each label's height is measured at the 700-pixel width
    /// with the font it is then given, so wrapped text gets room. For example, a title measured at
    /// 38 pixels moves the subtitle to y = 58.
    /// </summary>
    public override void ControlLoad()
    {
      ControlHeight = 20;
      int cellWidth = 700;

      Font tmpFont = new Font(this.Font, FontStyle.Bold);
      SizeF tmpSize = g.MeasureString(lblTitle.Text, tmpFont, cellWidth);
      lblTitle.Font = tmpFont;
      lblTitle.Size = new Size(cellWidth, (int)tmpSize.Height);
      lblTitle.Location = new Point(20, ControlHeight);
      ControlHeight += lblTitle.Height;

      Font tmpFont1 = new Font(this.Font, FontStyle.Regular);
      SizeF tmpSize1 = g.MeasureString(lblSubTitle.Text, tmpFont1, cellWidth);
      lblSubTitle.Font = tmpFont1;
      lblSubTitle.Size = new Size(cellWidth, (int)tmpSize1.Height);
      lblSubTitle.Location = new Point(20, ControlHeight);
      ControlHeight += lblSubTitle.Height + 10;

      int maxBy2Height = 0;
      int btnHeight = 0;
      int chkHeight = 0;
      if(hasCaType)
      {
        rbl.Location = new Point(20, ControlHeight);
        btnHeight = rbl.CtrlHeight;
      }
      if(hasCaActivity)
      {
        // The checkbox list starts halfway across, at x = 20 + 700 / 2 = 370, and the row advances
        // by the taller of the two lists.
        chk.Location = new Point(20 + cellWidth / 2, ControlHeight);
        chkHeight = chk.CtrlHeight;
      }
      maxBy2Height = Math.Max(btnHeight, chkHeight);

      ControlHeight += maxBy2Height + 10;

      if(hasYesNo)
      {
        lblProxyText.Visible = true;
        pnlLine.Visible = true;
        pnlLine.Size = new Size(720, 1);
        pnlLine.Location = new Point(10, ControlHeight);
        pnlLine.BorderStyle = BorderStyle.FixedSingle;
        ControlHeight += 10;

        // The group's right edge sits at 720, and the label fills the space to its left minus 20.
        // For example, a group 200 wide sits at x = 520, and the label is 500 wide.
        int yGroupWidth = 720 - yn.Width;
        yn.Location = new Point(yGroupWidth, ControlHeight);

        int lblProxyTextWidth = yGroupWidth - 20;

        SizeF tmpSize2 = g.MeasureString(lblProxyText.Text, this.Font, lblProxyTextWidth);
        lblProxyText.Font = this.Font;
        lblProxyText.Size = new Size(lblProxyTextWidth, (int)tmpSize2.Height);
        lblProxyText.Location = new Point(20, ControlHeight);

        ControlHeight += (int)tmpSize2.Height + 10;
      }
      else
      {
        lblProxyText.Visible = false;
        pnlLine.Visible = false;
      }
      ControlHeight += 10;
      // BaseDraw runs last, once ControlHeight holds the final total.
      BaseDraw();
    }

    #endregion
  }
}
