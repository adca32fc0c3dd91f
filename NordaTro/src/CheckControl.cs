/*
 * Builds one questionnaire block: a bold title, optional header text, an optional yes/no answer
 * group, a checkbox list bound to a lookup table, and an optional link. The constructor applies
 * display properties first and then creates child controls from the field definitions. ControlLoad
 * stacks those controls top to bottom and accumulates ControlHeight. SetData and GetData move
 * answers through a Hashtable. They use XML of checked entries when a "CheckBoxGroupText" field
 * exists, and otherwise a yes/no code plus a delimited string. ValidateData combines the error
 * providers with rules linking the yes/no answer to the ticks, and Print renders the same parts
 * until space runs out.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Text;
using System.Xml;
using System.Data;
using TELVEVEL.Common.Resources;

namespace NordaTro
{
	public class CheckControl : NordaTro.BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblHeaderText;
        private LinkLabel lblLink;
		
		private NordaTro.CustomControls.YesNoGroup yn;
		private NordaTro.CustomControls.CheckBoxList chk;
		
		private int columns = 1;
		private TELVEVEL.Common.Align textAlign = TELVEVEL.Common.Align.Left;
		private bool hasYesNo = false;
        /// <summary>
        /// Graphics handed in at construction; ControlLoad measures text with it and the checkbox
        /// list is built with it, while Print draws on its own parameter.
        /// </summary>
        private Graphics g;
        /// <summary>
        /// Set by ControlLoad: 700 without a yes/no group, otherwise the space left of the group
        /// minus a 20-pixel gap.
        /// </summary>
        private int titleWidth;
        private System.ComponentModel.IContainer components = null;

		//link values
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// Lookup rows bound to the checkbox list, loaded in SetFields from the field's nom name.
		/// </summary>
		private DataTable dataTbl = new DataTable();
		/// <summary>
		/// Stays null unless LinkText splits into exactly four parts, and the click handler does
		/// nothing while it is null.
		/// </summary>
		private string linkUrl = null;

		public CheckControl(Graphics g, System.Collections.Hashtable htProperties, System.Collections.Hashtable htFields)
		{
			InitializeComponent();
            this.g = g;

			// Populate properties 
			SetProperties(htProperties);
			// Must follow SetProperties, because the checkbox list is constructed with the column
			// count and text alignment read there.
			SetFields(htFields);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
            {
                if (components != null)
                    components.Dispose();
            }
            this.lblLink.LinkClicked -= new LinkLabelLinkClickedEventHandler(lblLink_LinkClicked);
			base.Dispose( disposing );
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
            this.lblLink = new LinkLabel();
            this.SuspendLayout();
            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Name = "pnlControlPanel";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(16, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(16, 56);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.TabIndex = 1;
            // 
            // lblLink
            // 
            this.lblLink.Location = new System.Drawing.Point(16, 184);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new System.Drawing.Size(464, 24);
            this.lblLink.TabIndex = 19;
            this.lblLink.TabStop = true;
            this.lblLink.Visible = false;
            this.lblLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // CheckControl
            // 
            this.Controls.Add(this.lblLink);
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.lblTitle);
            this.Name = "CheckControl";
            this.Size = new System.Drawing.Size(850, 320);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.Controls.SetChildIndex(this.lblLink, 0);
            this.ResumeLayout(false);
        }
		#endregion

		#region Populate
		/// <summary>
		/// Every key is optional, and a missing one keeps the default: 1 column, Left alignment and
		/// a hidden link. Non-numeric NumColumns, RightToLeft or link positions make Int32.Parse
		/// throw.
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title"))
				lblTitle.Text = htProperties["Title"].ToString();			
			if (htProperties.ContainsKey("HeaderText"))
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			if (htProperties.ContainsKey("NumColumns"))
				columns = Int32.Parse(htProperties["NumColumns"].ToString());
			if (htProperties.ContainsKey("RightToLeft"))
				textAlign = (TELVEVEL.Common.Align) Int32.Parse(htProperties["RightToLeft"].ToString());
			if (htProperties.ContainsKey("LinkText"))
			{
				// Format is text|url|start|length. For example "Read more|x|5|4" shows "Read more"
				// and makes only the 4 characters from index 5, "more", clickable; any other part
				// count leaves the link hidden.
				string[] arrLinkProperties = htProperties["LinkText"].ToString().Split('|');
				if (arrLinkProperties.Length == 4)
				{
					this.lblLink.Visible = true;
					this.lblLink.Text = arrLinkProperties[0];
					this.linkUrl = arrLinkProperties[1];
					this.lblLink.LinkArea = new LinkArea(Int32.Parse(arrLinkProperties[2]), Int32.Parse(arrLinkProperties[3]));
				}
			}
		}

		private void SetFields(Hashtable htFlds)
		{
			// The table is kept by reference, and its keys later decide which mode SetData,
			// GetData, ValidateData, Print and ControlLoad use.
			htFields = htFlds;

			//single-response
			if (htFields.ContainsKey("YesNo"))
			{
				this.yn = new NordaTro.CustomControls.YesNoGroup();
				this.yn.showClearLink();
				this.yn.TabStop = false;
				this.Controls.Add(this.yn);
				this.Controls.SetChildIndex(this.yn, 0);
				TELVEVEL.Common.FieldData fld = (TELVEVEL.Common.FieldData) htFields["YesNo"];
				this.hasYesNo = htFields.ContainsKey("YesNo");
				// DefValue is compared with the enum's integer as text, so any other default
				// leaves the group unanswered.
				if(fld.DefValue == ((int) TELVEVEL.Common.YesNo.Yes).ToString())
					this.yn.Value = TELVEVEL.Common.YesNo.Yes;
				if(fld.DefValue == ((int) TELVEVEL.Common.YesNo.No).ToString())
					this.yn.Value = TELVEVEL.Common.YesNo.No;
			}

			//multiple-response
			TELVEVEL.Common.FieldData fldContent = null;
			if (htFields.ContainsKey("CheckBoxGroup"))
				fldContent = (TELVEVEL.Common.FieldData) htFields["CheckBoxGroup"];
			// If both keys exist, the text variant wins, and its presence switches the control to
			// XML data exchange.
			if (htFields.ContainsKey("CheckBoxGroupText"))
				fldContent = (TELVEVEL.Common.FieldData) htFields["CheckBoxGroupText"];

			if (fldContent != null)
			{
				// Width 700 matches the content width that ControlLoad uses for the title and
				// header.
				chk = new NordaTro.CustomControls.CheckBoxList(this.g, 700, columns, this.Font, this.textAlign);
				dataTbl =  comData.GetNom(fldContent.NomName); 

				chk.Bind(dataTbl);
				// The field's default answer is applied as a delimited string using the base
				// control's delimiters.
				chk.SetSeparatedValue(fldContent.DefValue, this.FldDelimiter, this.ValDelimiter);
				chk.SetupErrorProviders(ref errProviders);
				this.Controls.Add(chk);
				this.Controls.SetChildIndex(chk, 0);

				// The provider is registered under "CheckBoxGroup" whichever key supplied the
				// field, and ValidateData looks it up by that name. Required is the inverse of
				// Optional.
				NordaTro.CustomControls.ErrorProviderControl errProvider = new NordaTro.CustomControls.ErrorProviderControl(this, chk);
				errProvider.Required = !fldContent.Optional;
				errProvider.FieldName = fldContent.Name;
				errProviders.Add("CheckBoxGroup", errProvider);
			}
		}
		#endregion

		public override void SetData(Hashtable htData)
		{
			if (htFields.ContainsKey("CheckBoxGroupText"))
			{
				string strDb = "";
				if (htData.ContainsKey("_check_values"))
                    strDb = TELVEVEL.Common.Utils.EscapeXml(htData["_check_values"].ToString());
				// Wrapping in a root element lets a fragment of several checked elements parse as
				// one document; with no stored value the root is empty and the list gets an empty
				// table.
				strDb = String.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", strDb);

				XmlDocument xDoc = new XmlDocument();
				xDoc.LoadXml(strDb);

				Hashtable htChk = new Hashtable();
				// Each checked element becomes key attribute to inner text. A repeated key makes
				// Hashtable.Add throw, and an element without a key attribute fails on the null
				// attribute.
				foreach (XmlNode node in xDoc.SelectNodes("root/checked"))
				{								
					XmlAttribute xAttKey = node.Attributes["key"];
					htChk.Add(xAttKey.Value, node.InnerText);
				}
				// Replaces the whole checked state of the list with the parsed table.
				chk.FieldValue = htChk;
			}
			else
			{
				if (htData.ContainsKey("YesNo"))
				{
					// "1" maps to Yes and "0" to No. Any other text, including an empty string
					// from GetData, clears the answer to NotSelected.
					if (htData["YesNo"].ToString() == 1.ToString()) yn.Value = TELVEVEL.Common.YesNo.Yes;
                    else if(htData["YesNo"].ToString() == 0.ToString()) yn.Value = TELVEVEL.Common.YesNo.No;
					else yn.Value = TELVEVEL.Common.YesNo.NotSelected;
				}

				//multiple-response
				if (htData.ContainsKey("CheckBoxGroup"))
					chk.SetSeparatedValue(htData["CheckBoxGroup"].ToString(), this.FldDelimiter, this.ValDelimiter);
			}
		}

		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();

			//fill-in
			if (htFields.ContainsKey("CheckBoxGroupText"))
			{
				// The fragment has no root element; SetData adds one when reading it back.
				htData.Add("_check_values", this.generateXML());
			}
			else
			{
				// single-response
				if (htFields.ContainsKey("YesNo"))
					htData.Add("YesNo", this.yn.Value != TELVEVEL.Common.YesNo.NotSelected ? ((int) this.yn.Value).ToString() : "");

				// multiple-response
				if (htFields.ContainsKey("CheckBoxGroup"))
					htData.Add("CheckBoxGroup", chk.GetSeparatedValue("^", "|"));
			}

			return htData;

		}

		/// <summary>
		/// Writes one checked element per FieldValue entry, in the Hashtable's enumeration order.
		/// For example key "3" with value "abc" gives &lt;checked key="3"&gt;abc&lt;/checked&gt;,
		/// with key and value inserted as-is.
		/// </summary>
		private string generateXML()
		{
			StringBuilder sb = new StringBuilder();
			foreach (string key in chk.FieldValue.Keys)
				sb.Append(String.Format("<checked key=\"{0}\">{1}</checked>", key, chk.FieldValue[key].ToString()));

            return sb.ToString();
		}

		#region Validation
		/// <summary>
		/// Does not stop at the first failure: every provider validates and every custom rule adds
		/// its error. Only then is SetErrors called on all providers so each message is drawn, and
		/// the result is false if any check failed.
		/// </summary>
		public override bool ValidateData()
		{
			bool result = true;

			// validate single response selection (pass/error)
			// validate multiple responses (pass/critical error)
			foreach (NordaTro.CustomControls.ErrorProviderControl errProvider in this.errProviders.Values)
				if (!errProvider.Validate()) result = false;

			// validate multiple response Yes rule
			// validate multiple response No rule
			if (hasYesNo && yn.Value != TELVEVEL.Common.YesNo.NotSelected)
			{
				// Yes needs at least one ticked option.
				if (yn.Value == TELVEVEL.Common.YesNo.Yes && chk.Value.Count == 0)
				{
					((NordaTro.CustomControls.ErrorProviderControl)errProviders["CheckBoxGroup"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldYes"));
					// Result is cleared rather than returning, so the remaining rules still add
					// their messages.
					result = false;
				}
				// No allows no ticked option and no "Other" text. The same message is reused below
				// for a blank answer.
				if (yn.Value == TELVEVEL.Common.YesNo.No && (chk.Value.Count > 0 || chk.OtherValue != null))
				{
					((NordaTro.CustomControls.ErrorProviderControl)errProviders["CheckBoxGroup"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldNo"));
					result = false;
				}
			}

			// validate multiple response Unable to answer with critical error
			if (hasYesNo && yn.Value == TELVEVEL.Common.YesNo.NotSelected)
			{
				// With no yes/no answer, any tick or Other text is rejected.
				if (chk.Value.Count > 0 || chk.OtherValue != null)
				{
					((NordaTro.CustomControls.ErrorProviderControl)errProviders["CheckBoxGroup"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldNo"));
					result = false;
				}
			}

			// validate Other option
			if (!chk.ValidateOther())
			{
				((NordaTro.CustomControls.ErrorProviderControl)errProviders["CheckBoxGroup"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errListOther"));
				result = false;
			}

			// validate fill-in response
			if (htFields.ContainsKey("CheckBoxGroupText"))
				if (!chk.Validate(ref errProviders)) result = false;

			// for pass or critical error is set
			// error statement must be always drawn
			foreach (NordaTro.CustomControls.ErrorProviderControl errProvider in this.errProviders.Values)
				errProvider.SetErrors();

			return result;
		}
		#endregion

		/// <summary>
		/// PrintHeight grows with each printed part while avHeight shrinks by the same amount. Once
		/// a part reports clipping the method returns at once, so PrintHeight covers only what fit
		/// and no border is drawn.
		/// </summary>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            // reserve for border
            int printWidth = width - 2 * this.Offset;

            // reset flags
			this.IsClipped = false;
			this.PrintHeight = 0;

            // print yes/no group
            int labelWidth = printWidth;
            if (this.hasYesNo)
            {
                // The printed yes/no group is anchored from the printed width's right edge, and the
                // title width shrinks by the same offset so the two do not overlap.
                TELVEVEL.Common.Printing.PrintYesNoGroup(g, new Point(p.X + width - this.GroupYesNoOffset, p.Y + this.Offset), this.yn.Value);
                // Example: printWidth 500 and GroupYesNoOffset 80 leave the title 420 pixels.
                labelWidth = printWidth - this.GroupYesNoOffset;
            }

			// print control title
			int printLen = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset, labelWidth, avHeight), this.LabelFontBold, ref this.IsClipped);
			this.PrintHeight += printLen;
			avHeight -= printLen;
			if (this.IsClipped) return;

            // print header text
            if (lblHeaderText.Text.Length > 0)
            {
                printLen = TELVEVEL.Common.Printing.PrintString(g, lblHeaderText.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset + this.PrintHeight, printWidth, avHeight), this.LabelFont, ref this.IsClipped);
                this.PrintHeight += printLen;
                avHeight -= printLen;
                if (this.IsClipped) return;
            }

            // print checkbox group with 'Other' option
            if (htFields.ContainsKey("CheckBoxGroup"))
            {
                // Each part is placed below the running PrintHeight, and the clip flag is written
                // through the out parameter.
                this.PrintHeight += chk.PrintWithOther(g, new Rectangle(p.X + this.Offset, p.Y + this.PrintHeight + this.Offset, width, avHeight), out this.IsClipped);
                if (this.IsClipped) return;
            }

            // print checkbox "add details"
            if (htFields.ContainsKey("CheckBoxGroupText"))
            {
                this.PrintHeight += chk.Print(g, new Rectangle(p.X + this.Offset, p.Y + this.PrintHeight + this.Offset, width, avHeight), out this.IsClipped);
                if (this.IsClipped) return;
            }

			// do not print offset if control has a zero height 
			this.PrintHeight += this.PrintHeight > 0 ? this.Offset : 0;

			// draw a panel
			if (this.HasBorder) 
				TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);

		}

		#region Layout
		/// <summary>
		/// Each part is placed at the current ControlHeight, and then its height is added, so the
		/// order of the steps below is the visual order. BaseDraw runs last, once the full height
		/// is known.
		/// </summary>
		public override void ControlLoad()
		{
            // Top padding is 10 unless the border is NoBottomTop, plus 10 more unless it is NoTop or
            // NoBottomTop. So NoBottomTop gives 0, NoTop gives 10, and All or NoBottom gives 20.
            this.ControlHeight = this.PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop ? 10 : 0;
            if (this.PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoTop && this.PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop)
                this.ControlHeight += 10;
			// adjust yesno to the right
			if (this.hasYesNo)
			{
                // Right-aligns the group at x=720, the end of the 20-pixel indent plus 700-pixel
                // content width. For a 150-pixel group it sits at 570 and the title gets 550.
                int yesNoLeft = 720 - this.yn.Width;
                yn.Location = new Point(yesNoLeft, this.ControlHeight);
                this.titleWidth = yesNoLeft - 20;
			}
            else
                this.titleWidth = 700;

			// adjust title and height
			Font titleFont = new Font(this.Font, FontStyle.Bold);
			// Measuring with a width limit wraps the text, so a long title gets the height of all
			// its lines.
			SizeF sizeF = this.g.MeasureString(lblTitle.Text, titleFont, this.titleWidth);
			lblTitle.Font = titleFont;
			lblTitle.Size = new Size(this.titleWidth, (int)sizeF.Height);
			
			// adjust title
			lblTitle.Location = new Point(20, this.ControlHeight);
			this.ControlHeight += lblTitle.Height;

			// adjust header text and control height
			if (lblHeaderText.Text.Length > 0) 
			{
				sizeF = g.MeasureString(lblHeaderText.Text, this.Font, 700);
				lblHeaderText.Visible = true;
				lblHeaderText.Size = new Size(700, (int) sizeF.Height);

				lblHeaderText.Location = new Point(20, this.ControlHeight);
				// Adds the header's measured height plus a 10-pixel gap before the checkbox list.
				this.ControlHeight += (int) sizeF.Height + 10;
			}
			else
				lblHeaderText.Visible = false;

			// adjust checkbox group
			if (htFields.ContainsKey("CheckBoxGroup") || htFields.ContainsKey("CheckBoxGroupText"))
			{
				this.chk.Location = new Point(20, this.ControlHeight);
				// CtrlHeight is the list's own computed height, used here to push the following
				// parts down.
				this.ControlHeight += this.chk.CtrlHeight;
			}

            //extra link
            if (this.lblLink.Visible)
            {
                Font linkFont = new Font(this.Font, FontStyle.Italic);
                sizeF = this.g.MeasureString(lblLink.Text, linkFont, 700);
                lblLink.Font = linkFont;
                lblLink.Size = new Size(700, (int)sizeF.Height);
                // The link sits 10 pixels below the list, and the same 10 is added to the height.
                lblLink.Location = new Point(20, this.ControlHeight + 10);
                this.ControlHeight += (int)sizeF.Height + 10;
            }

			// adjust control height: correction for drawing AND borders
			if (this.PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop) this.ControlHeight += 10;
            // Bottom padding mirrors the top. NoBottomTop adds nothing, NoBottom adds 10, and any other
            // border adds 20.
            if (this.PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottom && this.PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop)
                this.ControlHeight += 10;

			// final adjustments
			this.BaseDraw();
		}
		#endregion

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.linkUrl != null)
            {
                // Starts the named program with the stored URL as its argument.
                System.Diagnostics.Process.Start("IExplore", this.linkUrl);
            }
        }

	}
}
