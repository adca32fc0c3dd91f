/*
 * Builds a form panel with a titled list of radio choices, optionally paired with a Yes/No group
 * that decides whether a choice is expected. The property table sets texts, column count,
 * alignment and the clear and disable flags. The field definitions "YesNo" and "RadioGroup" create
 * the YesNoGroup and the RadioButtonList, load the list options through comData.GetNom, apply
 * defaults and register error providers. SetProperties must run before SetFields, because the list
 * is built from columns, textAlign and hasClear. ValidateData, ControlLoad and Print each branch
 * on whether a Yes/No group exists and whether it has its own label text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using System.Resources;
using System.Windows.Forms;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class RadioControl : NordaTro.BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblHeaderText;
		/// <summary>
		/// Overridden by NumColumns; it reaches the list only through its constructor in SetFields.
		/// </summary>
		private int columns = 1;
		/// <summary>
		/// Set from the "RightToLeft" property by casting its integer to Align.
		/// </summary>
		private TELVEVEL.Common.Align textAlign = TELVEVEL.Common.Align.Left;

		private System.ComponentModel.IContainer components = null;
		private NordaTro.CustomControls.YesNoGroup yn;
		private NordaTro.CustomControls.RadioButtonList rbl;
		private System.Drawing.Graphics g;
		private System.Windows.Forms.Label lblYesNo;
		/// <summary>
		/// True only when a YesNo field is defined; yn is null otherwise, so code that touches yn
		/// checks this first.
		/// </summary>
		private bool hasYesNo = false;
		private Hashtable htFields = new Hashtable();
		private System.Data.DataTable dataTbl = new System.Data.DataTable();
		/// <summary>
		/// Set by HasClear "1" or forced on by a YesNo field, then handed to the list.
		/// </summary>
		private bool hasClear = false;
		/// <summary>
		/// Mirrors the RadioGroup field's Disabled flag; when true, ValidateData skips every check.
		/// </summary>
		private bool isDisabled = false;
		/// <summary>
		/// When set, each change in the list calls EnableDisableControls.
		/// </summary>
		private bool disableGroups = false;

		public RadioControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.g = g;
			SetProperties(htProperties);
			SetFields(htFields);
		}

		private void SetProperties(Hashtable htProperties)
		{ 
			//Title
			if (htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			//HeaderText
			if (htProperties.ContainsKey("HeaderText"))
			{
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			}

			//YesNoText
			if (htProperties.ContainsKey("YesNoText"))
			{
				lblYesNo.Text = htProperties["YesNoText"].ToString();
			}

			//Columns
			if (htProperties.ContainsKey("NumColumns"))
			{
				// A non-numeric value makes int.Parse throw, which aborts construction.
				columns = int.Parse(htProperties["NumColumns"].ToString());
			}
						
			//TextAlign
			if (htProperties.ContainsKey("RightToLeft"))
			{
				textAlign = (TELVEVEL.Common.Align)int.Parse(htProperties["RightToLeft"].ToString());
			}

			//HasClear
			if (htProperties.ContainsKey("HasClear"))
			{
				// Only the exact text "1" turns the flag on; any other value leaves it false.
				if (htProperties["HasClear"].ToString() == "1")
				{
					hasClear = true;
				}
			}

			//DisableGroups
			if (htProperties.ContainsKey("DisableGroups"))
			{
				if (htProperties["DisableGroups"].ToString() == "1")
				{
					disableGroups = true;
				}
			}

		}

		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;
			FieldData fldData;

			//YesNo
			if (htFields.ContainsKey("YesNo"))
			{
				fldData = (FieldData)htFields["YesNo"];
				hasYesNo = htFields.ContainsKey("YesNo");
				lblYesNo.Visible = true;

				yn = new YesNoGroup();
				yn.showClearLink();
				yn.TabStop = false;
				this.Controls.Add(yn);
				this.Controls.SetChildIndex(yn, 0);
				
				ErrorProviderControl errProvider = new ErrorProviderControl(this, yn);
				errProvider.Required = !fldData.Optional;
				errProvider.FieldName = fldData.Name;
				errProviders.Add("YesNo", errProvider);
				
				// A default of "1" gives Yes and "0" gives No; any other default leaves the group
				// unselected.
				if (fldData.DefValue == "1")
				{
					yn.Value = TELVEVEL.Common.YesNo.Yes;
				}
				if (fldData.DefValue == "0")
				{
					yn.Value = TELVEVEL.Common.YesNo.No;
				}

				// The YesNo block runs before the RadioGroup block, so this forced hasClear
				// reaches rbl.HasClear.
				hasClear = true;
			}

			//RadioGroup
			if (htFields.ContainsKey("RadioGroup"))
			{
				fldData = (FieldData)htFields["RadioGroup"];
                				
				rbl = new RadioButtonList(g, 700, this.columns, this.Font, this.textAlign);

				// Options come from the table named by NomName; Bind runs before SetSeparatedValue
				// so the defaults can match bound items.
				dataTbl = comData.GetNom(fldData.NomName);
				rbl.HasClear = hasClear;
				rbl.Bind(dataTbl);
				rbl.SetSeparatedValue(fldData.DefValue, FldDelimiter);
				rbl.Enabled = !fldData.Disabled;
				rbl.OnCheckedChangedEvent += new NordaTro.CustomControls.RadioButtonList.CheckedChangedEvent(OnCheckedChangedEvent);
				// The list adds its own providers to the shared table by reference, before the
				// "RadioGroup" provider is added below.
				rbl.SetupErrorProviders(ref errProviders);
                				
				this.Controls.Add(rbl);
				this.Controls.SetChildIndex(rbl, 0);
                
				isDisabled = fldData.Disabled;

				ErrorProviderControl errProvider = new ErrorProviderControl(this, rbl);
				errProvider.Required = !fldData.Optional;
				errProvider.FieldName = fldData.Name;
				errProviders.Add("RadioGroup", errProvider);
			}
		}

		/// <summary>
		/// Handles the list's change event; it does nothing unless DisableGroups was "1".
		/// </summary>
		private void OnCheckedChangedEvent(object source, EventArgs e)
		{
			if (disableGroups) EnableDisableControls(new EventArgs());
		}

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

			// Unsubscribes from the list event whether or not disposing is true.
			if (rbl != null)
			{

				rbl.OnCheckedChangedEvent -= new NordaTro.CustomControls.RadioButtonList.CheckedChangedEvent(OnCheckedChangedEvent);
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.lblYesNo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pnlControlPanel
			// 
			this.pnlControlPanel.Name = "pnlControlPanel";
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(672, 32);
			this.lblTitle.TabIndex = 0;
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(8, 48);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.Size = new System.Drawing.Size(672, 32);
			this.lblHeaderText.TabIndex = 1;
			// 
			// lblYesNo
			// 
			this.lblYesNo.Location = new System.Drawing.Point(16, 184);
			this.lblYesNo.Name = "lblYesNo";
			this.lblYesNo.Size = new System.Drawing.Size(360, 23);
			this.lblYesNo.TabIndex = 6;
			this.lblYesNo.Visible = false;
			// 
			// RadioControl
			// 
			this.Controls.Add(this.lblYesNo);
			this.Controls.Add(this.lblHeaderText);
			this.Controls.Add(this.lblTitle);
			this.Name = "RadioControl";
			this.Size = new System.Drawing.Size(850, 360);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblHeaderText, 0);
			this.Controls.SetChildIndex(this.lblYesNo, 0);
			this.ResumeLayout(false);

		}
		#endregion

		public override void SetData(Hashtable htData)
		{
			//YesNo
			if (htData.ContainsKey("YesNo"))
			{
				if (htData["YesNo"].ToString() == "1")
				{
					yn.Value = TELVEVEL.Common.YesNo.Yes;
				}
				if (htData["YesNo"].ToString() == "0")
				{
					yn.Value = TELVEVEL.Common.YesNo.No;
				}
			}

			//RadioGroup
			if (htData.ContainsKey("RadioGroup"))
			{
				// The stored value is split on FldDelimiter, the same way the default was applied
				// in SetFields.
				rbl.SetSeparatedValue(htData["RadioGroup"].ToString(), FldDelimiter);
			}
		}

		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();

			
			if (htFields.ContainsKey("YesNo"))
			{	
				// NotSelected is stored as an empty string; otherwise the enum's integer value is
				// stored as text.
				htData.Add("YesNo",(yn.Value == TELVEVEL.Common.YesNo.NotSelected ? "" : ((int)yn.Value).ToString()));
			}
			//RadioGroup
			if (htFields.ContainsKey("RadioGroup"))
			{
				// The selection is returned as one string joined with "^".
				htData.Add("RadioGroup", rbl.GetSeparatedValue("^"));
			}

			return htData;
		}

		public override bool ValidateData()
		{
			// A disabled list returns valid at once, and no provider errors are set or shown.
			if (isDisabled) return true;

			bool bValid = true;
			ErrorProviderControl errProvider;

			foreach (System.Object errProvObj in errProviders.Values)
			{
				errProvider = (NordaTro.CustomControls.ErrorProviderControl)errProvObj;
				if(!errProvider.Validate())
				{
					bValid = false;
				}
			}

			// Yes needs a choice and No forbids one; an "Other" value counts as a choice only in
			// the No check. Without a RadioGroup field there is no choice to check.
			if ((hasYesNo) && rbl != null && (yn.Value != TELVEVEL.Common.YesNo.NotSelected))
			{
				if(yn.Value == TELVEVEL.Common.YesNo.Yes && rbl.Value == null)
				{
					((ErrorProviderControl)errProviders["RadioGroup"]).AddCustomError(ResMan.GetString("errFldYes"));
					bValid = false;
				}
				if(yn.Value == TELVEVEL.Common.YesNo.No && (rbl.Value != null || rbl.OtherValue != null))
				{
					((ErrorProviderControl)errProviders["RadioGroup"]).AddCustomError(ResMan.GetString("errFldNo"));
					bValid = false;
				}
			}

			// With Yes/No left unselected, any choice or Other value gives the same error as No.
			if ((hasYesNo) && rbl != null && (yn.Value == TELVEVEL.Common.YesNo.NotSelected))
			{
				if(rbl.Value != null || rbl.OtherValue != null)
				{
					((ErrorProviderControl)errProviders["RadioGroup"]).AddCustomError(ResMan.GetString("errFldNo"));
					bValid = false;
				}
			}

			//Other validations
			if(rbl != null && !rbl.ValidateOther())
			{
				((ErrorProviderControl)errProviders["RadioGroup"]).AddCustomError(ResMan.GetString("errListOther"));
				bValid = false;
			}

			// Other errors from control
			if(rbl != null && !rbl.Validate(ref errProviders))
			{
				bValid = false;
			}

			// Shows all errors only after every check has added its own.
			foreach (System.Object errProvObj in errProviders.Values)
			{
				errProvider = (NordaTro.CustomControls.ErrorProviderControl)errProvObj;
				errProvider.SetErrors();
			}
   
			return bValid;
		}

		public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
		{
			
			int maxWidth = Width - (2 * Offset);
			IsClipped = false;
			PrintHeight = 0;
			int nLine = 0;

			// There are three layouts: Yes/No beside its own label under the title, Yes/No at the
			// top right beside the title, or the title alone.
			if (hasYesNo)
			{
				if (lblYesNo.Text.Length > 0)
				{
					// Title (Yes/No) ONLY
					if (lblTitle.Text.Length > 0)
					{
						nLine = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text,
							new Rectangle(P.X + Offset, P.Y + Offset, maxWidth, Height),
							LabelFontBold, ref IsClipped);

						PrintHeight += nLine;
						Height -= nLine;

						if (IsClipped) return;
					}

					// Print Yes/No next to the label related to it
					TELVEVEL.Common.Printing.PrintYesNoGroup(g, new Point(P.X + Width - GroupYesNoOffset, P.Y + Offset + PrintHeight), yn.Value);
					
					// Label Related to Yes/No (lblYesNo)
					nLine = TELVEVEL.Common.Printing.PrintString(g, lblYesNo.Text,
						new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, maxWidth - GroupYesNoOffset, Height),
						LabelFont, ref IsClipped);
					
					PrintHeight += nLine;
					Height -= nLine;

					if (IsClipped) return;
				}
				else // No text in lblYesNo, position Yes/No on top and to the right
				{
					// With no label text, the group is drawn on the first row and the title is
					// narrowed so it doesn't run under the group.
					TELVEVEL.Common.Printing.PrintYesNoGroup(g, new Point(P.X + Width - GroupYesNoOffset, P.Y + Offset), yn.Value);

					// Title when Yes/No is on top right
					if (lblTitle.Text.Length > 0)
					{
						nLine = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text,
							new Rectangle(P.X + Offset, P.Y + Offset, maxWidth-GroupYesNoOffset, Height),
							LabelFontBold, ref IsClipped);

						PrintHeight += nLine;
						Height -= nLine;

						if (IsClipped) return;
					}

				}
			}
			else
			{
				// Title only
				if (lblTitle.Text.Length > 0)
				{
					nLine = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text,
						new Rectangle(P.X + Offset, P.Y + Offset, maxWidth, Height),
						LabelFontBold, ref IsClipped);

					PrintHeight += nLine;
					Height -= nLine;

					if (IsClipped) return;
				}
			}


			// HeaderText (optional)
			if(lblHeaderText.Text.Length > 0)
			{
				nLine = TELVEVEL.Common.Printing.PrintString(g, lblHeaderText.Text,
					new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, maxWidth, Height),
					LabelFont, ref IsClipped);

				PrintHeight += nLine;
				Height -= nLine;

				if (IsClipped) return;
			}

			// Radio Button List (printed w/ text box if Other)
			if (htFields.ContainsKey("RadioGroup"))
			{
				// PrintWithOther returns the height it used and sets IsClipped through out; no
				// early return follows it, so the margin and border are still drawn.
				PrintHeight += rbl.PrintWithOther(g,
					new Rectangle(P.X + Offset, P.Y + PrintHeight + Offset, Width, Height), out IsClipped);
			}

			
			PrintHeight += PrintHeight > 0 ? Offset : 0;

			// The border is drawn only when HasBorder is set.
			if (HasBorder)
			{
				TELVEVEL.Common.Printing.PrintRectangle(g, P.X, P.Y+TopOffset, Width, PrintHeight-TopOffset);
			}
		}

		
		public override void ControlLoad() 
		{
			// With All or NoBottom, content starts at 20. With NoTop it starts at 10, and with
			// NoBottomTop at 0.
			ControlHeight = (PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop) ? 10 : 0;
			//
			// Extra space above unless the border style leaves it out
			if (PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoTop && PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop) ControlHeight += 10;

			int titleWidth = 700;
			int controlWidth = titleWidth;
            // RadioControl title and radio group separately
			// When Yes/No is present next to radio group
			if (hasYesNo && lblYesNo.Text.Length == 0)
			{
				controlWidth -= yn.Width;
			}

			// Holds the title's y so a group without its own label lines up with the title; it is
			// moved to the label row when lblYesNo has text.
			int yesNoHeight = ControlHeight;
			// Normal Label
			if (lblTitle.Text.Length > 0)
			{
				Font newFont = new System.Drawing.Font(this.Font, FontStyle.Bold);
				SizeF labelSize = g.MeasureString(lblTitle.Text, newFont, controlWidth);
				lblTitle.Font = newFont;
				lblTitle.Size = new Size(controlWidth, (int)labelSize.Height);
				lblTitle.Location = new Point(20, ControlHeight);

				ControlHeight = ControlHeight + lblTitle.Height + 10;
			}
			else
			{
				lblTitle.Visible = false;
			}

			// Yes/No, when no lblYesNo
			if (hasYesNo)
			{
				yn.Visible = true;
				if (lblYesNo.Text.Length > 0)
				{
					yesNoHeight = ControlHeight;
					// The text is measured at the narrowed width for height, but the label box is
					// given the full 700.
					SizeF labelSize = g.MeasureString(lblYesNo.Text, this.Font, titleWidth - yn.Width);
					lblYesNo.Size = new Size(titleWidth, (int)labelSize.Height);
					lblYesNo.Location = new Point(20, ControlHeight);

					ControlHeight = ControlHeight + (int)labelSize.Height + 10;
				}

				// The group is right-aligned 20 in from ControlWidth.
				yn.Location = new Point(ControlWidth - yn.Width - 20, yesNoHeight);
			}

			// Header text
			if(this.lblHeaderText.Text.Length > 0)
			{
				SizeF size = g.MeasureString(lblHeaderText.Text, this.Font, titleWidth);
				lblHeaderText.Visible = true;
				lblHeaderText.Size = new Size(titleWidth, (int)size.Height);
				lblHeaderText.Location = new Point(20, ControlHeight);

				ControlHeight = ControlHeight + (int)size.Height + 10;
			}
			else
			{
				lblHeaderText.Visible = false;
			}

			// Radio group (+other)
			if (htFields.ContainsKey("RadioGroup"))
			{
				rbl.Location = new Point(20, ControlHeight);
				// The list reports its own height, including any Other text box.
				ControlHeight += rbl.CtrlHeight;
			}

			// Mirrors the top padding: 10 unless the style is NoBottomTop.
			ControlHeight += (PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop) ? 10 : 0;

			// Extra space below unless the border style leaves it out
			if (PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottom && PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop) ControlHeight += 10;
			BaseDraw();
		}
	}
}
