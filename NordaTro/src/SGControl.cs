/*
 * Shows one input block with a three-part number (prefix, first number, second number, joined as
 * "prefix/S n1-n2") and a second number box, each active only when its key ("SGN" or "ROP") is
 * present in the fields table. The constructor applies the title and footer and attaches error
 * providers for the configured keys. SetData splits a stored value into the boxes, GetData joins
 * it back, and ValidateData combines provider checks with format rules. ControlLoad lays out the
 * children by adding heights to ControlHeight, and Print renders the same content with
 * placeholders for empty boxes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;
using NordaTro.CustomControls;

namespace NordaTro
{
  public class SGControl : NordaTro.BaseControl
	{
		#region Designer Variables
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblFooterText;
    private System.Windows.Forms.Label lblDash;
    private System.Windows.Forms.TextBox txtNum2;
    private System.Windows.Forms.TextBox txtNum1;
    private System.Windows.Forms.Label lblLetterS;
    private System.Windows.Forms.TextBox txtPrefix;
    private System.Windows.Forms.Label lblNumber;
    private System.Windows.Forms.Panel pnlSGN;
    private System.Windows.Forms.Label lblROPNo;
    private System.Windows.Forms.TextBox txtROPNo;
    private System.ComponentModel.IContainer components = null;
    #endregion

    private Graphics g;
    /// <summary>
    /// The constructor replaces this empty table with the caller's table, so GetData and
    /// ValidateData test for keys in the caller's table.
    /// </summary>
    private Hashtable htFields = new Hashtable();
    /// <summary>
    /// Set from the SGN field's Optional flag and checked in ValidateData, because that provider is
    /// attached to the panel rather than to one text box.
    /// </summary>
    private bool required = false;
		
		/// <summary>
		/// InitializeComponent must run first so the labels and boxes exist before SetProperties
		/// and SetFields use them; htFields is assigned before SetFields reads it.
		/// </summary>
		public SGControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();

      this.g = g;
      this.htFields = htFields;

      SetProperties(htProperties);
      SetFields();
		}

    /// <summary>
    /// Missing keys leave the designer text: an empty title, and an empty footer that ControlLoad
    /// then hides.
    /// </summary>
    private void SetProperties(Hashtable htProperties)
    {
      if (htProperties.ContainsKey("Title"))
      {
        lblTitle.Text = htProperties["Title"].ToString();
      }

      if (htProperties.ContainsKey("FooterText"))
      {
        lblFooterText.Text = htProperties["FooterText"].ToString();
      }
    }

    private void SetFields()
    {
      FieldData field;
      if (htFields.ContainsKey("SGN")) 
      {
        field = (FieldData)htFields["SGN"];
        required = !field.Optional;
        // The SGN provider gets no Required flag; the empty-part check is done by hand in
        // ValidateData with the required flag.
        ErrorProviderControl errProvSGN = new ErrorProviderControl(this, pnlSGN);
        errProvSGN.FieldName = field.Name;
        errProviders.Add("SGN", errProvSGN);
      }
      if (htFields.ContainsKey("ROP")) 
      {
        field = (FieldData)htFields["ROP"];
        ErrorProviderControl errProvROP = new ErrorProviderControl(this, txtROPNo);
        errProvROP.FieldName = field.Name;
        errProvROP.Required = !field.Optional;
        errProvROP.Integer = true; 
        errProvROP.MinValueEqu = "99999";
        errProviders.Add("ROP", errProvROP);
      }
    }
		
    /// <summary>
    /// An empty SGN string clears all three boxes. Otherwise "/S " becomes "-" and the value is
    /// split on '-'. For example, "2008/S 12-012345" becomes "2008-12-012345", which gives three
    /// parts. A value that does not give exactly three parts leaves the boxes unchanged.
    /// </summary>
    public override void SetData(Hashtable htData)
    {
      if (htData.ContainsKey("SGN") && htData["SGN"] != null) 
      {
        if (htData["SGN"].ToString().Length == 0)
        {
          txtPrefix.Text = "";
          txtNum1.Text = "";
          txtNum2.Text = "";
        }
        else
        { 
          string sgn = htData["SGN"].ToString().Replace("/S ", "-");
          string[] elems = sgn.Split('-');
          if (elems.Length == 3)
          {
            txtPrefix.Text = elems[0];
            txtNum1.Text = elems[1];
            txtNum2.Text = elems[2];
          }
        }
      }
      // A missing or null ROP entry also keeps the current text.
      if (htData.ContainsKey("ROP") && htData["ROP"] != null) 
      {
        txtROPNo.Text = htData["ROP"].ToString();
      }
    }

    /// <summary>
    /// Adds only the keys that were configured. SGN is joined only when all three boxes are filled;
    /// if one is empty the value is "", so a partial entry is never stored.
    /// </summary>
    public override Hashtable GetData()
    {
      Hashtable htData = new Hashtable();

      if (htFields.ContainsKey("SGN")) 
      {
        string sgn = txtPrefix.Text.Length > 0 && txtNum1.Text.Length > 0 && txtNum2.Text.Length > 0 ?
            string.Format("{0}/S {1}-{2}", txtPrefix.Text, txtNum1.Text, txtNum2.Text) : "";
        htData.Add("SGN", sgn);
      }
      if (htFields.ContainsKey("ROP")) 
      {
        htData.Add("ROP", txtROPNo.Text);
      }

      return htData;
    }

    /// <summary>
    /// Every provider's Validate runs, even after one fails, so all errors are collected. SetErrors
    /// is called on each provider only at the end, after the custom SGN errors have been added.
    /// </summary>
    public override bool ValidateData()
    {
      bool result = true;
      ErrorProviderControl errProvider;
      
      foreach (object obj in errProviders.Values)
      {
        errProvider = (ErrorProviderControl)obj;
        if (!errProvider.Validate()) result = false;
      }

      // The errProviders["SGN"] cast relies on required being true only when SetFields registered
      // that provider.
      if (required && (txtPrefix.Text.Length == 0 || txtNum1.Text.Length == 0 || txtNum2.Text.Length == 0))
      {
        ((ErrorProviderControl)errProviders["SGN"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlSGElementEmpty"));
        result = false;
      }
      // When SGN is configured, format checks run whenever any one part is filled, even for an
      // optional field, so a half-entered number is rejected as malformed.
      if (htFields.ContainsKey("SGN") && (txtPrefix.Text.Length  > 0 || txtNum1.Text.Length  > 0 || txtNum2.Text.Length  > 0))
      {
        string sgn = string.Format("{0}/S {1}-{2}", txtPrefix.Text, txtNum1.Text, txtNum2.Text);
        //if num type 1 - 259
        if (!TELVEVEL.Common.Validation.ValidateSGN(sgn))
        {
          ((ErrorProviderControl)errProviders["SGN"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlSGFormat"));
          result = false;
        }
        else
        {
          // The prefix and first number are parsed only after ValidateSGN has accepted the joined
          // string. The prefix must not be later than the current year, and the first number must
          // be from 1 to 259. For example, 0 or 260 adds the format error.
          int year = Int32.Parse(txtPrefix.Text);
          if (year > DateTime.Now.Year)
          {
            ((ErrorProviderControl)errProviders["SGN"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlSGYear"));
            result = false;
          }
          int num = Int32.Parse(txtNum1.Text);
          if (num < 1 || num > 259)
          {
            ((ErrorProviderControl)errProviders["SGN"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlSGFormat"));
            result = false;
          }
        }
      }

      foreach (object obj in errProviders.Values)
      {
        errProvider = (ErrorProviderControl)obj;
        errProvider.SetErrors();
      }

      return result;
    }

    /// <summary>
    /// Prints the title, the number line, the ROP line and an optional footer, each below the last.
    /// It stops at the first piece that clips and jumps to PrintEnd, so a border is still drawn
    /// around what was printed. Empty boxes print bracket placeholders so the form can be filled in
    /// by hand.
    /// </summary>
    public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
    {
      int newWidth = width - 2 * Offset;

      IsClipped = false;
      PrintHeight = 0;

      int labelH = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, newWidth, avHeight), LabelFontBold, ref IsClipped);
      PrintHeight += labelH;
      avHeight -= labelH;
      if (IsClipped) goto PrintEnd;

      // SGN
      System.Text.StringBuilder sgn = new System.Text.StringBuilder();
      sgn.Append(lblNumber.Text);
      sgn.Append(" ");
      if (txtPrefix.Text.Length > 0)
        sgn.Append(txtPrefix.Text);
      else
        sgn.Append("[][][][]");
      sgn.Append("/S ");
      if (txtNum1.Text.Length > 0)
        sgn.Append(txtNum1.Text);
      else
        sgn.Append("[][][]");
      sgn.Append("-");
      if (txtNum2.Text.Length > 0)
        sgn.Append(txtNum2.Text);
      else
        sgn.Append("[][][][][][]");

      int sgnH = TELVEVEL.Common.Printing.PrintString(g, sgn.ToString(), new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, newWidth, avHeight), LabelFont, ref IsClipped);
      PrintHeight += sgnH;
      avHeight -= sgnH;
      if (IsClipped) goto PrintEnd;

      // ROPNo
      System.Text.StringBuilder rop = new System.Text.StringBuilder();
      rop.Append(lblROPNo.Text);
      if (txtROPNo.Text.Length > 0)
        rop.Append(txtROPNo.Text);
      else
        rop.Append("[][][][][][][]");

      int ropH = TELVEVEL.Common.Printing.PrintString(g, rop.ToString(), new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, newWidth, avHeight), LabelFont, ref IsClipped);
      PrintHeight += ropH;
      avHeight -= ropH;
      if (IsClipped) goto PrintEnd;

      // footer text
      if (lblFooterText.Text.Length > 0)
      {
        int footerTextH = TELVEVEL.Common.Printing.PrintString(g, lblFooterText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, newWidth, avHeight), LabelFontItalic, ref IsClipped);
        PrintHeight += footerTextH;
        avHeight -= footerTextH;
        if (IsClipped) goto PrintEnd;
      }

    PrintEnd:
      // print control panel borders
      PrintHeight += PrintHeight > 0 ? Offset : 0;
      TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
    }

		/// <summary>
		/// ControlHeight runs from top to bottom as each child is placed, and BaseDraw runs last
		/// with the final height.
		/// </summary>
		public override void ControlLoad()
		{
      // The top gap is 10, or 20 when the border style is neither NoBottomTop nor NoTop; the bottom gap
      // at the end follows the same pattern with NoBottom.
      ControlHeight = 10;
      if (PanelBorderStyle != PanelBorder.NoBottomTop && PanelBorderStyle != PanelBorder.NoTop) ControlHeight += 10;

      int controlWidth = 700;

      // The title is measured with the bold font it will use, wrapped at 700 pixels, so a long
      // title grows taller instead of wider.
      Font labelFont = new Font(Font, FontStyle.Bold);
      SizeF labelSize = g.MeasureString(lblTitle.Text, labelFont, controlWidth);
      lblTitle.Font = labelFont;
      lblTitle.Size = new Size(controlWidth, (int)labelSize.Height);
	    lblTitle.Location = new Point(20, ControlHeight);
      ControlHeight = ControlHeight + lblTitle.Height + 10;

      pnlSGN.Location = new Point(20, ControlHeight);
      ControlHeight += pnlSGN.Height;

      SizeF ropSize = g.MeasureString(lblROPNo.Text, Font, controlWidth);
      lblROPNo.Font = Font;
      lblROPNo.Size = new Size((int)ropSize.Width, (int)ropSize.Height);
      lblROPNo.Location = new Point(20, ControlHeight);
      // The ROP box is placed right after the measured label width, so it moves when the label
      // text changes.
      txtROPNo.Location = new Point(20 + lblROPNo.Width, ControlHeight);
      ControlHeight = ControlHeight + lblROPNo.Height + 10;

      if (lblFooterText.Text.Length > 0)
      {
        Font labelFont2 = new Font(Font, FontStyle.Italic);
        SizeF labelSize2 = g.MeasureString(lblFooterText.Text, labelFont2, controlWidth);
        lblFooterText.Font = labelFont2;
        lblFooterText.Visible = true;
        lblFooterText.Size = new Size(controlWidth, (int)labelSize2.Height);
        // The footer sits 10 below the current height, and ControlHeight grows by its measured
        // height plus that 10.
        lblFooterText.Location = new Point(20, ControlHeight + 10);
        ControlHeight = ControlHeight + (int)labelSize2.Height + 10;
      }
      else
      {
        lblFooterText.Visible = false;
      }

      ControlHeight += 10;
      if (PanelBorderStyle != PanelBorder.NoBottomTop && PanelBorderStyle != PanelBorder.NoBottom) ControlHeight += 10;

      // draw control border
      base.BaseDraw();
	}

		#region Designer generated code
    protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

    /// <summary>
    /// The positions set here for the title, the SGN panel, the ROP label and box, and the footer
    /// are overwritten by ControlLoad. The MaxLength values (4, 3, 6 and 7) limit what can be typed
    /// into each box.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblTitle = new System.Windows.Forms.Label();
      this.lblFooterText = new System.Windows.Forms.Label();
      this.lblDash = new System.Windows.Forms.Label();
      this.txtNum2 = new System.Windows.Forms.TextBox();
      this.txtNum1 = new System.Windows.Forms.TextBox();
      this.lblLetterS = new System.Windows.Forms.Label();
      this.txtPrefix = new System.Windows.Forms.TextBox();
      this.lblNumber = new System.Windows.Forms.Label();
      this.pnlSGN = new System.Windows.Forms.Panel();
      this.lblROPNo = new System.Windows.Forms.Label();
      this.txtROPNo = new System.Windows.Forms.TextBox();
      this.pnlSGN.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblTitle
      // 
      this.lblTitle.AutoSize = true;
      this.lblTitle.Location = new System.Drawing.Point(15, 184);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(0, 18);
      this.lblTitle.TabIndex = 2;
      // 
      // lblFooterText
      // 
      this.lblFooterText.Location = new System.Drawing.Point(15, 257);
      this.lblFooterText.Name = "lblFooterText";
      this.lblFooterText.Size = new System.Drawing.Size(0, 18);
      this.lblFooterText.TabIndex = 3;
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
      // txtNum2
      // 
      this.txtNum2.Location = new System.Drawing.Point(316, 2);
      this.txtNum2.MaxLength = 6;
      this.txtNum2.Name = "txtNum2";
      this.txtNum2.Size = new System.Drawing.Size(64, 21);
      this.txtNum2.TabIndex = 9;
      // 
      // txtNum1
      // 
      this.txtNum1.Location = new System.Drawing.Point(271, 2);
      this.txtNum1.MaxLength = 3;
      this.txtNum1.Name = "txtNum1";
      this.txtNum1.Size = new System.Drawing.Size(32, 21);
      this.txtNum1.TabIndex = 7;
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
      // txtPrefix
      // 
      this.txtPrefix.Location = new System.Drawing.Point(211, 2);
      this.txtPrefix.MaxLength = 4;
      this.txtPrefix.Name = "txtPrefix";
      this.txtPrefix.Size = new System.Drawing.Size(40, 21);
      this.txtPrefix.TabIndex = 6;
      // 
      // lblNumber
      // 
      this.lblNumber.Location = new System.Drawing.Point(0, 2);
      this.lblNumber.Name = "lblNumber";
      this.lblNumber.Size = new System.Drawing.Size(208, 16);
      this.lblNumber.TabIndex = 11;
      this.lblNumber.Text = "Номер на обявлението в ОВ на ЕС:";
      // 
      // pnlSGN
      // 
      this.pnlSGN.Controls.Add(this.lblNumber);
      this.pnlSGN.Controls.Add(this.txtPrefix);
      this.pnlSGN.Controls.Add(this.lblLetterS);
      this.pnlSGN.Controls.Add(this.lblDash);
      this.pnlSGN.Controls.Add(this.txtNum1);
      this.pnlSGN.Controls.Add(this.txtNum2);
      this.pnlSGN.Location = new System.Drawing.Point(3, 217);
      this.pnlSGN.Name = "pnlSGN";
      this.pnlSGN.Size = new System.Drawing.Size(388, 27);
      this.pnlSGN.TabIndex = 12;
      // 
      // lblROPNo
      // 
      this.lblROPNo.Location = new System.Drawing.Point(3, 261);
      this.lblROPNo.Name = "lblROPNo";
      this.lblROPNo.Size = new System.Drawing.Size(208, 21);
      this.lblROPNo.TabIndex = 13;
      this.lblROPNo.Text = "Номер на обявлението в РОП:";
      // 
      // txtROPNo
      // 
      this.txtROPNo.Location = new System.Drawing.Point(214, 261);
      this.txtROPNo.MaxLength = 7;
      this.txtROPNo.Name = "txtROPNo";
      this.txtROPNo.Size = new System.Drawing.Size(100, 21);
      this.txtROPNo.TabIndex = 14;
      // 
      // SGControl
      // 
      this.Controls.Add(this.txtROPNo);
      this.Controls.Add(this.lblROPNo);
      this.Controls.Add(this.pnlSGN);
      this.Controls.Add(this.lblFooterText);
      this.Controls.Add(this.lblTitle);
      this.Name = "SGControl";
      this.Size = new System.Drawing.Size(944, 322);
      this.Controls.SetChildIndex(this.pnlControlPanel, 0);
      this.Controls.SetChildIndex(this.lblTitle, 0);
      this.Controls.SetChildIndex(this.lblFooterText, 0);
      this.Controls.SetChildIndex(this.pnlSGN, 0);
      this.Controls.SetChildIndex(this.lblROPNo, 0);
      this.Controls.SetChildIndex(this.txtROPNo, 0);
      this.pnlSGN.ResumeLayout(false);
      this.pnlSGN.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
		#endregion
  }
}
