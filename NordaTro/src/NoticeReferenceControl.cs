using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Text;
using Microsoft.Win32;

using NordaTro.CustomControls;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro
{
  /// <summary>
  /// Контрола за задаване на справка за обявление
  /// </summary>
  public class NoticeReferenceControl : BaseControl
  {
    private Graphics g;
    private System.ComponentModel.IContainer components = null;

    private RadioButtonList rbl;
    private DateControl date;
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.Panel pnlSGN;
    private System.Windows.Forms.Label lblNumber;
    private System.Windows.Forms.TextBox txtPrefix;
    private System.Windows.Forms.Label lblLetterS;
    private System.Windows.Forms.Label lblDash;
    private System.Windows.Forms.TextBox txtNum1;
    private System.Windows.Forms.TextBox txtNum2;
    private System.Windows.Forms.Label lblDate;
    private System.Windows.Forms.Panel pnlNoticeRef;
    private System.Windows.Forms.Label lblNoticeRef;
    private System.Windows.Forms.TextBox txtYearPref;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtNoticeNo;
    private System.Windows.Forms.Label lblNoticeNoExt;
    private System.Windows.Forms.Label lblLogin;
    private System.Windows.Forms.TextBox txtLogin;
    private System.Windows.Forms.Label lblSendType;

    private Hashtable htFields = new Hashtable();
    private bool hasSGN = false;
    private bool isBeforeToday = false;
    private bool isMIL = false;

    /// <summary>
    /// SetProperties must run before SetFields, because isMIL decides whether the send type is
    /// required.
    /// </summary>
    public NoticeReferenceControl(Graphics g, Hashtable htProperties, Hashtable htFields)
      : base()
    {
      InitializeComponent();
      this.g = g;
      this.htFields = htFields;
      SetProperties(htProperties);
      SetFields();
    }

    private void SetProperties( Hashtable htProperties )
    {
      if( htProperties.ContainsKey("Title") )
        lblTitle.Text = htProperties["Title"].ToString();

      // HasLegend "0" removes the superscript ⁷ mark from the four labels that carry it.
      if (htProperties.ContainsKey("HasLegend") && htProperties["HasLegend"].ToString() == "0")
      {
        lblSendType.Text = lblSendType.Text.Replace("⁷", "");
        lblLogin.Text = lblLogin.Text.Replace("⁷", "");
        lblNoticeNoExt.Text = lblNoticeNoExt.Text.Replace("⁷", "");
        lblDate.Text = lblDate.Text.Replace("⁷", "");
      }


      // The presence of the key alone turns this check on, whatever its value.
      if( htProperties.ContainsKey("IsBeforeToday") )
        isBeforeToday = true;

      // Only the value "1" turns on the MIL rules.
      if (htProperties.ContainsKey("MIL_Specific") && htProperties["MIL_Specific"].ToString() == "1")
        isMIL = true;
    }

    private void SetFields()
    {
      if( htFields.ContainsKey( "Type" ) )
      {
        FieldData fd = (FieldData)htFields["Type"];
        // One 700-wide column, with items taken from the NOTICE_SEND_TYPE list.
        rbl = new RadioButtonList( g, 700, 1, Font, Align.Left);
        DataTable dtNomType = comData.GetNom("NOTICE_SEND_TYPE");
        rbl.HasClear = true;
        rbl.Bind(dtNomType);
        rbl.OnCheckedChangedEvent += new NordaTro.CustomControls.RadioButtonList.CheckedChangedEvent(rbl_OnCheckedChangedEvent);
        // Whatever the radio list adds to this table is checked and shown by ValidateData along
        // with the providers below.
        rbl.SetupErrorProviders(ref errProviders);
        this.Controls.Add(rbl);
        this.Controls.SetChildIndex(rbl, 0);

        ErrorProviderControl epType = new ErrorProviderControl(this, rbl);
        epType.FieldName = fd.Name;
        // Under MIL rules the send type is required even where the field is optional.
        epType.Required = isMIL || !fd.Optional;
        errProviders.Add("SendType", epType);
      }

     
       if( htFields.ContainsKey( "Login" ) )
		 {
			 FieldData fd = (FieldData)htFields["Login"];
			 // Login and the notice reference start disabled, and the send-type choice enables
			 // them.
			 txtLogin.Enabled = false;
			 ErrorProviderControl epLogin = new ErrorProviderControl( this, txtLogin );
			 epLogin.Required = !fd.Optional;
			 epLogin.FieldName = fd.Name;
			 errProviders.Add("Login", epLogin);
       }   

      if( htFields.ContainsKey("NoticeRef") )
      {
        FieldData fd = (FieldData)htFields[ "NoticeRef" ];
		  pnlNoticeRef.Enabled = false;
        ErrorProviderControl epNoticeRef = new ErrorProviderControl( this, pnlNoticeRef );
        epNoticeRef.FieldName = fd.Name;
        errProviders.Add("NoticeRef", epNoticeRef);
      }

      if( htFields.ContainsKey("SGN") )
      {
        FieldData fd = (FieldData)htFields[ "SGN" ];
        // hasSGN also gates SGN loading, validation, printing and layout.
        hasSGN = true;
        pnlSGN.Visible = true;
        ErrorProviderControl epSGN = new ErrorProviderControl( this, pnlSGN );
        epSGN.FieldName = fd.Name;
        errProviders.Add("SGN", epSGN);
      }
      else
      { 
         pnlSGN.Visible = false;
      } 

      // ValidateData, Print and ControlLoad use date and rbl without checks, so the fields must
      // include Date and Type.
      if (htFields.ContainsKey("Date"))
      {
        date = new DateControl();
        date.TabStop = false;
        this.Controls.Add(date);
        this.Controls.SetChildIndex(date, 0);
        FieldData fd = (FieldData)htFields["Date"];
        if (fd.DefValue != null)
        {
          date.Value = fd.DefValue;
        }
        ErrorProviderControl epDate = new ErrorProviderControl(this, date);
        epDate.Required = !fd.Optional;
        epDate.FieldName = fd.Name;
        errProviders.Add("Date", epDate);
      }
    }
 
    protected override void Dispose( bool disposing )
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      if (rbl != null)
        rbl.OnCheckedChangedEvent -= new NordaTro.CustomControls.RadioButtonList.CheckedChangedEvent(rbl_OnCheckedChangedEvent);

      base.Dispose(disposing);
    }

    /// <summary>
    /// Under MIL rules, whatever is chosen, login is cleared and disabled and the reference is
    /// enabled. Otherwise "1" enables both, "2" enables only the reference and clears login, and no
    /// choice clears and disables both.
    /// </summary>
    private void rbl_OnCheckedChangedEvent(object source, EventArgs e)
    {
      if (isMIL)
      {
        txtLogin.Enabled = false;
        txtLogin.Text = "";
		  pnlNoticeRef.Enabled = true;
      }
      else
      {
        if (rbl.Value == "1")
        {
          txtLogin.Enabled = true;
			 pnlNoticeRef.Enabled = true;
        }
        else if (rbl.Value == "2")
        {
          txtLogin.Enabled = false;
          txtLogin.Text = "";
			 pnlNoticeRef.Enabled = true;
        }
        else
        {
          txtLogin.Enabled = false;
          txtLogin.Text = "";
		   pnlNoticeRef.Enabled = false;
			txtYearPref.Text = "";
			txtNoticeNo.Text = "";
        }
      }
    }

    #region BaseControl Region

    /// <summary>
    /// Задаване на данни в котролата
    /// </summary>
    /// <param name="htData">Данни в Hashtable</param>
    public override void SetData( Hashtable htData )
    {
      if (htData.ContainsKey("Type"))
        rbl.SetSeparatedValue(htData["Type"].ToString(), FldDelimiter);

      if( htData.ContainsKey("Login") )
        txtLogin.Text = htData["Login"].ToString();

      if( htData.ContainsKey("NoticeRef") && htData["NoticeRef"] != null )
      {
        // NoticeRef is "year-number". A value without exactly one dash is ignored, and the boxes
        // keep their text.
        string[] sArr = htData["NoticeRef"].ToString().Split( '-' );
        if( sArr.Length == 2 )
        {
          txtYearPref.Text = sArr[0];
          txtNoticeNo.Text = sArr[1];
        }
      }

      if( hasSGN )
      {

        if( htData.ContainsKey("SGN") && htData["SGN"] != null )
        {
          // SGN is "<prefix>/S <n1>-<n2>". For example, "1234/S 123-456789" splits into "1234",
          // "123" and "456789" once "/S " becomes a dash. Any other shape is ignored.
          string sgn = htData["SGN"].ToString().Replace( "/S ", "-" );
          string[] sArr = sgn.Split( '-' );
          if( sArr.Length == 3 )
          {
            txtPrefix.Text = sArr[0];
            txtNum1.Text = sArr[1];
            txtNum2.Text = sArr[2];
          }
        }

      }

      if( htData.ContainsKey("Date") )
        date.Value = htData["Date"].ToString();
    }

    /// <summary>
    /// Вземане на данните от контролата
    /// </summary>
    /// <returns>Данни във вид Hashtable</returns>
    public override Hashtable GetData()
    {
      Hashtable ht = new Hashtable();
      if(htFields.ContainsKey("Type"))
        ht.Add("Type", rbl.GetSeparatedValue( "^" ) );

		if( htFields.ContainsKey( "Login" ) )
			ht.Add( "Login", txtLogin.Text );

		if( htFields.ContainsKey( "NoticeRef" ) )
		{
			// A half-filled reference is stored as an empty string.
			string value = txtYearPref.Text.Length > 0 && txtNoticeNo.Text.Length > 0 ? string.Format("{0}-{1}", txtYearPref.Text, txtNoticeNo.Text) : "";
			ht.Add( "NoticeRef", value);
		}

		if( htFields.ContainsKey( "SGN" ) )
		{
			// The same rule applies here: all three parts, or an empty string.
			string value = txtPrefix.Text.Length > 0 && txtNum1.Text.Length > 0 && txtNum2.Text.Length > 0 ? string.Format("{0}/S {1}-{2}", txtPrefix.Text, txtNum1.Text, txtNum2.Text) : "";
			ht.Add( "SGN", value);
		}
		if (htFields.ContainsKey("Date"))
			ht.Add("Date", date.Value);

		return ht;
    }

    /// <summary>
    /// Валидиране на полетата
    /// </summary>
    /// <returns>bool</returns>
    public override bool ValidateData()
    {
      bool vRes = true;

      // Провява за грешки маркираните полета
      foreach (ErrorProviderControl err in errProviders.Values)
      {
        // Each provider's own checks run first. The custom errors below are added on top, and
        // SetErrors shows them all at the end.
        if (!err.Validate())
          vRes = false;
      }

      bool isReferenceRequired = false;

		if (!rbl.ValidateOther())
		{
			((ErrorProviderControl)errProviders["SendType"]).AddCustomError(ResMan.GetString("errListOther"));
			vRes = false;
		}

      if (rbl.Value != null)
      {
        if (isMIL)
        {
          // Under MIL rules only type "2" is accepted.
          if (!rbl.Value.Equals("2"))
          {
            ((ErrorProviderControl)errProviders["SendType"]).AddCustomError(ResMan.GetString("errCtrlNRTypeMil"));
            vRes = false;
          }
        }
        else
        {
          if (rbl.Value.Equals("1") && txtLogin.Text.Length == 0)
          {
            ((ErrorProviderControl)errProviders["Login"]).AddCustomError(ResMan.GetString("errCtrlNRLoginRequired"));
            vRes = false;
          }

          // A reference is needed for types "1" and "2", and a date for any chosen type. Neither
          // rule applies under MIL rules.
          isReferenceRequired = rbl.Value.Equals("1") || rbl.Value.Equals("2");

          if (date.Value.Length == 0)
          {
            ((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errCtrlNRDateRequired"));
            vRes = false;
          }
        }
      }


      if ( isReferenceRequired && (txtYearPref.Text.Length == 0 || txtNoticeNo.Text.Length == 0))
      {
        ((ErrorProviderControl)errProviders["NoticeRef"]).AddCustomError(ResMan.GetString("errCtrlNRElementEmpty"));
        vRes = false;
      }


      // Once any part has text, the reference is format-checked, even when it is not required. The
      // year is parsed only after the format check passes, and it may not be later than the
      // current year.
      if (txtYearPref.Text.Length > 0 || txtNoticeNo.Text.Length > 0)
      { 
        string f = string.Format("{0}-{1}", txtYearPref.Text, txtNoticeNo.Text);
        if (!Validation.ValidateNoticeRef(f))
        {
          ((ErrorProviderControl)errProviders["NoticeRef"]).AddCustomError(ResMan.GetString("errCtrlNRFormat"));
          vRes = false;
        }
        else
        {
          int yearRef = int.Parse(txtYearPref.Text);
          if (yearRef > DateTime.Now.Year)
          {
            ((ErrorProviderControl)errProviders["NoticeRef"]).AddCustomError(ResMan.GetString("errCtrlNRYear"));
            vRes = false;
          }
        }
      }

      if (hasSGN)
      {
        // The same rules apply to SGN. Any filled part means the whole is format-checked, and the
        // prefix, parsed as a year, may not be in the future.
        if (txtPrefix.Text.Length > 0 || txtNum1.Text.Length > 0 || txtNum2.Text.Length > 0)
        { 
      
          string f = string.Format("{0}/S {1}-{2}", txtPrefix.Text, txtNum1.Text, txtNum2.Text);
          if (!Validation.ValidateSGN(f))
          {
            ((ErrorProviderControl)errProviders["SGN"]).AddCustomError(ResMan.GetString("errCtrlSGFormat"));
            vRes = false;
          }
          else
          {
            int yearRef = int.Parse(txtPrefix.Text);
            if (yearRef > DateTime.Now.Year)
            {
              ((ErrorProviderControl)errProviders["SGN"]).AddCustomError(ResMan.GetString("errCtrlSGYear"));
              vRes = false;
            }
          }
        }
      }

      if (date.Value.Length > 0 && isBeforeToday)
      {
        // Today is allowed; only a later day fails.
        if (date.DateValue > DateTime.Today)
        {
          ((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errCtrlDTDateBeforeToday"));
          vRes = false;
        }
      }

      // Проверява за грешки, които не са обвързани с полета към библиотечна контрола и
      // визуализира всички грешки в параметъра errProviders 
      foreach (ErrorProviderControl err in errProviders.Values)
      {
        err.SetErrors();
      }			
      return vRes;;
    }
    //-------- Печат-------
    public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
    {
      int w = width - 2 * Offset;
      IsClipped = false;
      PrintHeight = 0;

      int lineHeight;

      // Each piece moves the next one down by its height, and the first clipped piece stops
      // printing. The finally block still frames what was printed.
      try
      {
        // Title
        if (lblTitle.Text.Length > 0)
        {
          lineHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, w, avHeight), LabelFontBold, ref IsClipped);
          PrintHeight += lineHeight;
          avHeight -= lineHeight;
          if (IsClipped)
            return;
        }

        //Type
        lineHeight = Printing.PrintString(g, lblSendType.Text, new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, w, avHeight), LabelFont, ref IsClipped);
        PrintHeight += lineHeight;
        avHeight -= lineHeight;
        if (IsClipped)
          return;

		int rblHeight = rbl.PrintWithOther( g, new Rectangle( p.X + Offset, p.Y + PrintHeight + Offset, width, avHeight ), out IsClipped );
        PrintHeight += rblHeight;
        avHeight -= rblHeight;
        if (IsClipped)
            return;

        //Login
        StringBuilder sbLogin = new StringBuilder();
        sbLogin.Append(lblLogin.Text);
        if (txtLogin.Text.Length > 0)
          sbLogin.Append(txtLogin.Text);
        else
          sbLogin.Append("_______");

		lineHeight = Printing.PrintString( g, sbLogin.ToString(), new Rectangle( p.X + Offset, p.Y + PrintHeight + Offset, w, avHeight ), LabelFont, ref IsClipped );
        PrintHeight += lineHeight;
        avHeight -= lineHeight;
        if (IsClipped)
            return;

        //NoticeRef
        StringBuilder sbNoticeRef = new StringBuilder();
        sbNoticeRef.Append(lblNoticeRef.Text);
        // Empty parts print as boxes to fill in by hand. The "[]" counts match the text boxes'
        // MaxLength: year 4, notice number 6, prefix 4, first number 3, second number 6.
        if (txtYearPref.Text.Length > 0)
          sbNoticeRef.Append(txtYearPref.Text);
        else
          sbNoticeRef.Append("[][][][]");
        sbNoticeRef.Append("-");
        if (txtNoticeNo.Text.Length > 0)
          sbNoticeRef.Append(txtNoticeNo.Text);
        else
          sbNoticeRef.Append("[][][][][][]");
        sbNoticeRef.Append(lblNoticeNoExt.Text);

		lineHeight = Printing.PrintString( g, sbNoticeRef.ToString(), new Rectangle( p.X + Offset, p.Y + PrintHeight + Offset, w, avHeight ), LabelFont, ref IsClipped );
        PrintHeight += lineHeight;
        avHeight -= lineHeight;
        if (IsClipped)
            return;

        // SG
        if (hasSGN)
        {
          StringBuilder sbSGN = new StringBuilder();
          sbSGN.Append(lblNumber.Text);
          sbSGN.Append(" ");
          if (txtPrefix.Text.Length > 0)
            sbSGN.Append(txtPrefix.Text);
          else
            sbSGN.Append("[][][][]");
          sbSGN.Append("/S ");
          if (txtNum1.Text.Length > 0)
            sbSGN.Append(txtNum1.Text);
          else
            sbSGN.Append("[][][]");
          sbSGN.Append("-");
          if (txtNum2.Text.Length > 0)
            sbSGN.Append(txtNum2.Text);
          else
            sbSGN.Append("[][][][][][]");

			lineHeight = Printing.PrintString( g, sbSGN.ToString(), new Rectangle( p.X + Offset, p.Y + Offset + PrintHeight, w, avHeight ), LabelFont, ref IsClipped );
            PrintHeight += lineHeight;
            avHeight -= lineHeight;
            if (IsClipped)
                return;
        }

        // Date
        StringBuilder sbDate = new StringBuilder();
        if (lblDate.Text.Length > 0)
        {
          sbDate.Append(lblDate.Text);
          sbDate.Append(" ");
        }
        sbDate.Append(Utils.getPrintString(date.PrintValue.ToString()));
        lineHeight = Printing.PrintString(g, sbDate.ToString(), new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, w, avHeight), LabelFont, ref IsClipped);
        PrintHeight += lineHeight;
        avHeight -= lineHeight;
        if (IsClipped)
          return;
      }
      finally
      {
        // The bottom offset is added only when something was printed, and the frame starts at
        // topOffset.
        PrintHeight += (PrintHeight > 0 ? Offset : 0);
        //Print borders
        Printing.PrintRectangle( g, p.X, p.Y + topOffset, width, PrintHeight - topOffset );
      }
    }

    /// <summary>
    /// Calculates control height and visualizes it.
    /// </summary>
    public override void ControlLoad()
    {
      // The top margin is 10 pixels, plus 10 more unless the panel has no top border. The bottom
      // gets the same.
      ControlHeight = 10;
      if (PanelBorderStyle != PanelBorder.NoTop && PanelBorderStyle != PanelBorder.NoBottomTop)
        ControlHeight += 10;

      int w = 700;

      // Rows stack in this order: title, send-type label, radio list, login, reference, SGN when
      // present, date.
      if( lblTitle.Text.Length > 0 )
      {
        Font fontBold = new Font( Font, FontStyle.Bold );
        SizeF lineSize = g.MeasureString( lblTitle.Text, fontBold, w );
        lblTitle.Font = fontBold;
        lblTitle.Size = new Size( w, (int)lineSize.Height );
        lblTitle.Location = new Point( 20, ControlHeight );
        ControlHeight += lblTitle.Height + 10;
      }

      // SendType
      SizeF sizeType = g.MeasureString( lblSendType.Text, Font, w );
      lblSendType.Size = new Size( (int)sizeType.Width, (int)sizeType.Height );
      lblSendType.Location = new Point( 20, ControlHeight );
      ControlHeight += (int)sizeType.Height;


		rbl.Location = new Point(20, ControlHeight);
		ControlHeight += rbl.CtrlHeight;

      // Login
		SizeF sizeLogin = g.MeasureString(lblLogin.Text, Font, w);
		lblLogin.Size = new Size((int)sizeLogin.Width, (int)sizeLogin.Height);
		lblLogin.Location = new Point(20, ControlHeight);
		txtLogin.Location = new Point(20 + (int)sizeLogin.Width, ControlHeight);
		ControlHeight += lblLogin.Height + 10;

      pnlNoticeRef.Location = new Point(20, ControlHeight);
      ControlHeight += pnlNoticeRef.Height;

      if( hasSGN )
      {
        pnlSGN.Location = new Point(20, ControlHeight);
        ControlHeight += pnlSGN.Height;
      }

      // The date label is measured without a width limit, so it stays on one line. The date
      // control sits 10 pixels after it, and its row counts a fixed 20.
      SizeF sizeDate = g.MeasureString( lblDate.Text, Font );
      lblDate.Size = new Size( (int)sizeDate.Width, (int)sizeDate.Height );
      lblDate.Location = new Point( 20, ControlHeight );
      date.Location = new Point( 30 + (int)sizeDate.Width, ControlHeight );
      ControlHeight += 20;

      ControlHeight += 10;
      if (PanelBorderStyle != PanelBorder.NoBottom && PanelBorderStyle != PanelBorder.NoBottomTop)
        ControlHeight += 10;

      BaseDraw();
    }
    #endregion

    private void InitializeComponent()
    {
      this.lblTitle = new System.Windows.Forms.Label();
      this.pnlSGN = new System.Windows.Forms.Panel();
      this.lblNumber = new System.Windows.Forms.Label();
      this.txtPrefix = new System.Windows.Forms.TextBox();
      this.lblLetterS = new System.Windows.Forms.Label();
      this.lblDash = new System.Windows.Forms.Label();
      this.txtNum1 = new System.Windows.Forms.TextBox();
      this.txtNum2 = new System.Windows.Forms.TextBox();
      this.lblDate = new System.Windows.Forms.Label();
      this.pnlNoticeRef = new System.Windows.Forms.Panel();
      this.lblNoticeNoExt = new System.Windows.Forms.Label();
      this.txtNoticeNo = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.txtYearPref = new System.Windows.Forms.TextBox();
      this.lblNoticeRef = new System.Windows.Forms.Label();
      this.lblLogin = new System.Windows.Forms.Label();
      this.txtLogin = new System.Windows.Forms.TextBox();
      this.lblSendType = new System.Windows.Forms.Label();
      this.pnlSGN.SuspendLayout();
      this.pnlNoticeRef.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblTitle
      // 
      this.lblTitle.AutoSize = true;
      this.lblTitle.Location = new System.Drawing.Point(15, 181);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(0, 18);
      this.lblTitle.TabIndex = 2;
      // 
      // pnlSGN
      // 
      this.pnlSGN.Controls.Add(this.lblNumber);
      this.pnlSGN.Controls.Add(this.txtPrefix);
      this.pnlSGN.Controls.Add(this.lblLetterS);
      this.pnlSGN.Controls.Add(this.lblDash);
      this.pnlSGN.Controls.Add(this.txtNum1);
      this.pnlSGN.Controls.Add(this.txtNum2);
      this.pnlSGN.Location = new System.Drawing.Point(18, 307);
      this.pnlSGN.Name = "pnlSGN";
      this.pnlSGN.Size = new System.Drawing.Size(388, 27);
      this.pnlSGN.TabIndex = 13;
      // 
      // lblNumber
      // 
      this.lblNumber.Location = new System.Drawing.Point(0, 2);
      this.lblNumber.Name = "lblNumber";
      this.lblNumber.Size = new System.Drawing.Size(208, 16);
      this.lblNumber.TabIndex = 11;
      this.lblNumber.Text = "Номер на обявлението в ОВ на ЕС:";
      // 
      // txtPrefix
      // 
      this.txtPrefix.Location = new System.Drawing.Point(211, 2);
      this.txtPrefix.MaxLength = 4;
      this.txtPrefix.Name = "txtPrefix";
      this.txtPrefix.Size = new System.Drawing.Size(40, 21);
      this.txtPrefix.TabIndex = 6;
      // 
      // lblLetterS
      // 
      this.lblLetterS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.lblLetterS.Location = new System.Drawing.Point(251, 2);
      this.lblLetterS.Name = "lblLetterS";
      this.lblLetterS.Size = new System.Drawing.Size(16, 16);
      this.lblLetterS.TabIndex = 10;
      this.lblLetterS.Text = "/S";
      // 
      // lblDash
      // 
      this.lblDash.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.lblDash.Location = new System.Drawing.Point(305, 2);
      this.lblDash.Name = "lblDash";
      this.lblDash.Size = new System.Drawing.Size(8, 16);
      this.lblDash.TabIndex = 8;
      this.lblDash.Text = "-";
      // 
      // txtNum1
      // 
      this.txtNum1.Location = new System.Drawing.Point(271, 2);
      this.txtNum1.MaxLength = 3;
      this.txtNum1.Name = "txtNum1";
      this.txtNum1.Size = new System.Drawing.Size(32, 21);
      this.txtNum1.TabIndex = 7;
      // 
      // txtNum2
      // 
      this.txtNum2.Location = new System.Drawing.Point(316, 2);
      this.txtNum2.MaxLength = 6;
      this.txtNum2.Name = "txtNum2";
      this.txtNum2.Size = new System.Drawing.Size(64, 21);
      this.txtNum2.TabIndex = 9;
      // 
      // lblDate
      // 
      this.lblDate.AutoSize = true;
      this.lblDate.Location = new System.Drawing.Point(18, 352);
      this.lblDate.Name = "lblDate";
      this.lblDate.Size = new System.Drawing.Size(293, 18);
      this.lblDate.TabIndex = 14;
      this.lblDate.Text = "Дата на изпращане на оригиналното обявление: ⁷";
      // 
      // pnlNoticeRef
      // 
      this.pnlNoticeRef.Controls.Add(this.lblNoticeNoExt);
      this.pnlNoticeRef.Controls.Add(this.txtNoticeNo);
      this.pnlNoticeRef.Controls.Add(this.label1);
      this.pnlNoticeRef.Controls.Add(this.txtYearPref);
      this.pnlNoticeRef.Controls.Add(this.lblNoticeRef);
      this.pnlNoticeRef.Location = new System.Drawing.Point(21, 273);
      this.pnlNoticeRef.Name = "pnlNoticeRef";
      this.pnlNoticeRef.Size = new System.Drawing.Size(471, 27);
      this.pnlNoticeRef.TabIndex = 15;
      // 
      // lblNoticeNoExt
      // 
      this.lblNoticeNoExt.AutoSize = true;
      this.lblNoticeNoExt.Location = new System.Drawing.Point(270, 5);
      this.lblNoticeNoExt.Name = "lblNoticeNoExt";
      this.lblNoticeNoExt.Size = new System.Drawing.Size(199, 18);
      this.lblNoticeNoExt.TabIndex = 11;
      this.lblNoticeNoExt.Text = " ⁷ (година и номер на документа)";
      // 
      // txtNoticeNo
      // 
      this.txtNoticeNo.Location = new System.Drawing.Point(200, 2);
      this.txtNoticeNo.MaxLength = 6;
      this.txtNoticeNo.Name = "txtNoticeNo";
      this.txtNoticeNo.Size = new System.Drawing.Size(63, 21);
      this.txtNoticeNo.TabIndex = 10;
      // 
      // label1
      // 
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.label1.Location = new System.Drawing.Point(186, 4);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(8, 16);
      this.label1.TabIndex = 9;
      this.label1.Text = "-";
      // 
      // txtYearPref
      // 
      this.txtYearPref.Location = new System.Drawing.Point(142, 2);
      this.txtYearPref.MaxLength = 4;
      this.txtYearPref.Name = "txtYearPref";
      this.txtYearPref.Size = new System.Drawing.Size(40, 21);
      this.txtYearPref.TabIndex = 1;
      // 
      // lblNoticeRef
      // 
      this.lblNoticeRef.AutoSize = true;
      this.lblNoticeRef.Location = new System.Drawing.Point(0, 2);
      this.lblNoticeRef.Name = "lblNoticeRef";
      this.lblNoticeRef.Size = new System.Drawing.Size(136, 18);
      this.lblNoticeRef.TabIndex = 0;
      this.lblNoticeRef.Text = "Справка за обявления:";
      // 
      // lblLogin
      // 
      this.lblLogin.AutoSize = true;
      this.lblLogin.Location = new System.Drawing.Point(16, 245);
      this.lblLogin.Name = "lblLogin";
      this.lblLogin.Size = new System.Drawing.Size(240, 18);
      this.lblLogin.TabIndex = 16;
      this.lblLogin.Text = "Потребителско влизане в TED eSender: ⁷";
      // 
      // txtLogin
      // 
      this.txtLogin.Location = new System.Drawing.Point(263, 242);
      this.txtLogin.MaxLength = 30;
      this.txtLogin.Name = "txtLogin";
      this.txtLogin.Size = new System.Drawing.Size(100, 21);
      this.txtLogin.TabIndex = 17;
      // 
      // lblSendType
      // 
      this.lblSendType.AutoSize = true;
      this.lblSendType.Location = new System.Drawing.Point(21, 217);
      this.lblSendType.Name = "lblSendType";
      this.lblSendType.Size = new System.Drawing.Size(246, 18);
      this.lblSendType.TabIndex = 18;
      this.lblSendType.Text = "Oригинално обявление, изпратено чрез ⁷";
      // 
      // NoticeReferenceControl
      // 
      this.Controls.Add(this.lblSendType);
      this.Controls.Add(this.txtLogin);
      this.Controls.Add(this.lblLogin);
      this.Controls.Add(this.pnlNoticeRef);
      this.Controls.Add(this.lblDate);
      this.Controls.Add(this.pnlSGN);
      this.Controls.Add(this.lblTitle);
      this.Name = "NoticeReferenceControl";
      this.Size = new System.Drawing.Size(900, 450);
      this.Controls.SetChildIndex(this.pnlControlPanel, 0);
      this.Controls.SetChildIndex(this.lblTitle, 0);
      this.Controls.SetChildIndex(this.pnlSGN, 0);
      this.Controls.SetChildIndex(this.lblDate, 0);
      this.Controls.SetChildIndex(this.pnlNoticeRef, 0);
      this.Controls.SetChildIndex(this.lblLogin, 0);
      this.Controls.SetChildIndex(this.txtLogin, 0);
      this.Controls.SetChildIndex(this.lblSendType, 0);
      this.pnlSGN.ResumeLayout(false);
      this.pnlSGN.PerformLayout();
      this.pnlNoticeRef.ResumeLayout(false);
      this.pnlNoticeRef.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
