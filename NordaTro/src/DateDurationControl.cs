/*
 * Builds a form section that takes a deadline as an end date, a number of months or, when
 * configured, a number of days. It is driven by two hashtables. SetProperties picks label texts
 * and the not-mandatory flag, and SetFields records which inputs exist, their defaults and an
 * error provider for each under the keys "Date", "Months" and "Days". SetData and GetData move
 * values in and out under those keys. ValidateData runs the per-field checks and then the
 * cross-field rule. Print and ControlLoad lay out the same labels on paper and on screen, and
 * hasDays decides whether the days input takes part.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using TELVEVEL.Common;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class DateDurationControl : BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.Label lblMonths;
		private System.Windows.Forms.TextBox txtMonths;
		private System.Windows.Forms.Label lblDays;
		private System.Windows.Forms.TextBox txtDays;
		private System.Windows.Forms.Label lblAdditional;

		/// <summary>
		/// Graphics passed at construction, used by ControlLoad to measure label text.
		/// </summary>
		private Graphics g;
		private NordaTro.CustomControls.DateControl dcDate;

		/// <summary>
		/// Set by the property "NotMandatory" = "1"; lets all three inputs be empty in
		/// ValidateData.
		/// </summary>
		private bool notMandatory = false;
		/// <summary>
		/// Set when the field table has "Days"; controls the days input in validation, printing and
		/// layout.
		/// </summary>
		private bool hasDays = false;

		/// <summary>
		/// Replaced by the caller's table in SetFields; GetData returns only the keys present here.
		/// </summary>
		private Hashtable htFields = new Hashtable();

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DateDurationControl(Graphics g,Hashtable htProperties,Hashtable htFields)
		{
			InitializeComponent();
			this.g = g;

            dcDate = new DateControl();
			dcDate.TabStop = false;
            this.Controls.Add(dcDate);
            this.Controls.SetChildIndex(dcDate,0);

			// dcDate must exist before SetFields, which may assign its default value.
			// SetProperties runs first so the labels are final before ControlLoad measures them.
			SetProperties(htProperties);
			SetFields(htFields);
		}

		private void SetProperties(Hashtable htProperties)
		{
			// "ES_Specific" = "1" selects one set of label texts; the else branch leaves lblDays
			// with its designer text. The DateText, MonthsText and AdditionalText checks below run
			// afterwards, so they override either set.
			if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
			{
				lblDate.Text = "до:";
				lblMonths.Text = "или Продължителност в месец/и:";
				lblDays.Text = "или в дни:";
				lblAdditional.Text = "(от обявената дата за получаване на оферти)";
			}
			else
			{
				lblDate.Text = "До дата:";
				lblMonths.Text = "или в месеци:";
				lblAdditional.Text = "(от крайния срок за получаване на оферти)";
			}

			if (htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}
			if (htProperties.ContainsKey("NotMandatory") && htProperties["NotMandatory"].ToString().Equals("1"))
			{
				notMandatory = true;
			}
			if(htProperties.ContainsKey("DateText"))
			{
				lblDate.Text = htProperties["DateText"].ToString();
			}
			if(htProperties.ContainsKey("MonthsText"))
			{
				lblMonths.Text = htProperties["MonthsText"].ToString();
			}
			if(htProperties.ContainsKey("AdditionalText"))
			{
				lblAdditional.Text = htProperties["AdditionalText"].ToString();
			}
		}

		private void SetFields(Hashtable htFlds)
		{
			// Keeps a reference to the caller's table rather than a copy of it.
			htFields = htFlds;
			FieldData fd;

			//Inputeds
			if(htFields.ContainsKey("Date"))
			{
				fd = (FieldData)htFields["Date"];
				if(fd.DefValue != null) dcDate.Value = fd.DefValue;

				// Each configured field gets an error provider in errProviders under the same key.
				// ValidateData indexes "Date" and "Months" directly, plus "Days" when hasDays is
				// set, so those fields are expected to be configured.
				ErrorProviderControl epDate = new ErrorProviderControl(this,dcDate);
				epDate.Required = !fd.Optional;
				epDate.FieldName = fd.Name;
				errProviders.Add("Date",epDate);
			}
			if(htFields.ContainsKey("Months"))
			{
				fd = (FieldData)htFields["Months"];
				if(fd.DefValue != null) txtMonths.Text = fd.DefValue;

				ErrorProviderControl epMonths = new ErrorProviderControl(this,txtMonths);
				// Integer marks the months and days inputs for the provider's integer check.
				epMonths.Integer = true;
				epMonths.Required = !fd.Optional;
				epMonths.FieldName = fd.Name;
				errProviders.Add("Months",epMonths);
			}
			if(htFields.ContainsKey("Days"))
			{
				fd = (FieldData)htFields["Days"];
				if(fd.DefValue != null) txtDays.Text = fd.DefValue;
				hasDays = true;

				ErrorProviderControl epDays = new ErrorProviderControl(this,txtDays);
				epDays.Integer = true;
				epDays.Required = !fd.Optional;
				epDays.FieldName = fd.Name;
				errProviders.Add("Days",epDays);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose ( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblMonths = new System.Windows.Forms.Label();
            this.txtMonths = new System.Windows.Forms.TextBox();
            this.lblDays = new System.Windows.Forms.Label();
            this.txtDays = new System.Windows.Forms.TextBox();
            this.lblAdditional = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(392, 16);
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(8, 40);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(88, 16);
            this.lblDate.Text = "До дата:";
            // 
            // lblMonths
            // 
            this.lblMonths.Location = new System.Drawing.Point(8, 40);
            this.lblMonths.Name = "lblMonths";
            this.lblMonths.Size = new System.Drawing.Size(88, 16);
            this.lblMonths.Text = "или срок на действие в месец/и:";
            // 
            // txtMonths
            // 
            this.txtMonths.Location = new System.Drawing.Point(88, 40);
            this.txtMonths.MaxLength = 3;
            this.txtMonths.Name = "txtMonths";
            this.txtMonths.Size = new System.Drawing.Size(40, 20);
            this.txtMonths.TabIndex = 0;
            this.txtMonths.Text = "";
            // 
            // lblDays
            // 
            this.lblDays.Location = new System.Drawing.Point(136, 40);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(56, 16);
            this.lblDays.Text = "или дни: ";
            // 
            // txtDays
            // 
            this.txtDays.Location = new System.Drawing.Point(184, 40);
            this.txtDays.MaxLength = 4;
            this.txtDays.Name = "txtDays";
            this.txtDays.Size = new System.Drawing.Size(40, 20);
            this.txtDays.TabIndex = 1;
            this.txtDays.Text = "";
            // 
            // lblAdditional
            // 
            this.lblAdditional.Location = new System.Drawing.Point(232, 40);
            this.lblAdditional.Name = "lblAdditional";
            this.lblAdditional.Size = new System.Drawing.Size(240, 16);
            this.lblAdditional.Text = "(от датата, която е посочена за дата на получаване на офертата)";
            // 
            // DateDurationControl
            // 
            this.Controls.Add(this.lblAdditional);
            this.Controls.Add(this.txtDays);
            this.Controls.Add(this.lblDays);
            this.Controls.Add(this.txtMonths);
            this.Controls.Add(this.lblMonths);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblTitle);
            this.Name = "DateDurationControl";
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblAdditional, 0);
            this.Controls.SetChildIndex(this.lblDate, 0);
            this.Controls.SetChildIndex(this.lblMonths, 0);
            this.Controls.SetChildIndex(this.txtMonths, 0);
            this.Controls.SetChildIndex(this.lblDays, 0);
            this.Controls.SetChildIndex(this.txtDays, 0);
            this.ResumeLayout(false);

		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Only keys present in htData are overwritten; any other input keeps its current value.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if(htData.ContainsKey("Date"))
			{
				dcDate.Value = htData["Date"].ToString();
			}
			if(htData.ContainsKey("Months"))
			{
				txtMonths.Text = htData["Months"].ToString();
			}
			if(htData.ContainsKey("Days"))
			{
				txtDays.Text = htData["Days"].ToString();
			}
		}

		public override Hashtable GetData()
		{
			Hashtable htReturn = new Hashtable();

			// Each key is returned only if it was configured, so an unconfigured input is left out
			// instead of returned empty.
			if(htFields.ContainsKey("Date")) htReturn.Add("Date",dcDate.Value);
			if(htFields.ContainsKey("Months")) htReturn.Add("Months",txtMonths.Text);
			if(htFields.ContainsKey("Days")) htReturn.Add("Days",txtDays.Text);
			return htReturn;
		}

		public override bool ValidateData()
		{
			bool returnValue = true;
			// Every provider is validated without stopping at the first failure, so all field
			// errors are collected before any are shown.
			foreach(Object item in errProviders.Values)
			{
				ErrorProviderControl epControl = (ErrorProviderControl)item;
				if(!epControl.Validate()) returnValue = false;
			}

			//-----Individual validations---------
			if(dcDate.Value.Length > 0)
			{
				// The culture format is cloned because a culture's format may be read-only; the
				// copy swaps in the ShortDatePattern from the "DateFormat" resource before
				// parsing.
				DateTimeFormatInfo dateFormats = (DateTimeFormatInfo)Application.CurrentCulture.DateTimeFormat.Clone();
				dateFormats.ShortDatePattern = Resources.ResMan.GetString("DateFormat");
				DateTime dtDateTo = DateTime.Parse(dcDate.Value,dateFormats);
				// A past date is an error for normal users; an admin user gets only a warning and
				// the result is not changed.
				if(dtDateTo < DateTime.Today)
				{
                    if (!IsAdminUser) 
                    {
                        ((ErrorProviderControl)errProviders["Date"]).AddCustomError(Resources.ResMan.GetString("errCtrlDTDateAfterToday"));
                        returnValue = false;
                    }
                    else 
                    {
                        ((ErrorProviderControl)errProviders["Date"]).AddCustomError(Resources.ResMan.GetString("errCtrlDTDateAfterToday"),ErrorsType.Warning);
                    }
				}
			}
			if(hasDays)
			{
				// The rule is skipped when the section is not mandatory and months, days and date
				// are all blank. Otherwise Utils.JustOne receives which of the three are filled,
				// and a rejection puts the same error on all three providers.
				if(!(notMandatory && txtMonths.Text.Trim().Length == 0 && txtDays.Text.Trim().Length == 0 && dcDate.Value.Length == 0))
				{
					if(!Utils.JustOne(txtMonths.Text.Trim().Length > 0,txtDays.Text.Trim().Length > 0,dcDate.Value.Length > 0))
					{
						((ErrorProviderControl)errProviders["Months"]).AddCustomError(Resources.ResMan.GetString("errCtrlDDurJustOne"));
						((ErrorProviderControl)errProviders["Days"]).AddCustomError(Resources.ResMan.GetString("errCtrlDDurJustOne"));
						((ErrorProviderControl)errProviders["Date"]).AddCustomError(Resources.ResMan.GetString("errCtrlDDurJustOne"));
						returnValue = false;
					}		
				}
			}
			else
			{
				if(!(notMandatory && txtMonths.Text.Trim().Length == 0 && dcDate.Value.Length == 0))
				{
					// Without days, false fills the middle slot, so only months and date are
					// weighed.
					if(!Utils.JustOne(txtMonths.Text.Trim().Length > 0,false,dcDate.Value.Length > 0))
					{
						((ErrorProviderControl)errProviders["Months"]).AddCustomError(Resources.ResMan.GetString("errCtrlDDurJustOne2"));
						((ErrorProviderControl)errProviders["Date"]).AddCustomError(Resources.ResMan.GetString("errCtrlDDurJustOne2"));
						returnValue = false;
					}
				}
			}

			// SetErrors runs after every custom error is added, so field errors and cross-field
			// errors are shown together.
			foreach(Object item in errProviders.Values)
			{
				ErrorProviderControl epControl = (ErrorProviderControl)item;
				epControl.SetErrors();
			}

			return returnValue;
		}

		/// <summary>
		/// Prints three stacked blocks: the bold title, the date line and the duration line. Each
		/// PrintString returns the height it used, which is added to PrintHeight and taken from the
		/// remaining nHeight. Printing stops as soon as a block is clipped, and no frame is drawn
		/// in that case.
		/// </summary>
		public override void Print(Graphics g,System.Drawing.Point P, int Width, int Height, int TopOffset)
		{
			int nHeight = Height;
			// Offset is taken off both sides, so the text area is Width - 2*Offset.
			int nWidth = Width - 2*Offset;
			IsClipped = false;
			PrintHeight = 0;
			int InternalWidth = nWidth;

			int nTempPrintHeight = Printing.PrintString(g,lblTitle.Text,new System.Drawing.Rectangle(P.X+Offset,P.Y+Offset,InternalWidth,nHeight),LabelFontBold,ref IsClipped);
			PrintHeight += nTempPrintHeight;
			nHeight -= nTempPrintHeight;

			if(IsClipped) return;

			//Print DATE
			System.Text.StringBuilder sbDateText = new System.Text.StringBuilder();
			sbDateText.Append(lblDate.Text);
			sbDateText.Append(" ");
			sbDateText.Append(Utils.getPrintString(dcDate.PrintValue));
			nTempPrintHeight = Printing.PrintString(g,sbDateText.ToString(),
				new System.Drawing.Rectangle(P.X+Offset,P.Y+Offset+PrintHeight,InternalWidth,nHeight),LabelFont,ref IsClipped);
			PrintHeight += nTempPrintHeight;
			nHeight -= nTempPrintHeight;

			if(IsClipped) return;

			//Print MONTHS
			System.Text.StringBuilder sbDurationText = new System.Text.StringBuilder();
			sbDurationText.Append(lblMonths.Text);
			sbDurationText.Append(" ");
			sbDurationText.Append(Utils.getPrintString(txtMonths.Text));
			sbDurationText.Append(" ");
			// With days, the days label and value come between the months value and the additional
			// text, with double-space separators.
			if(hasDays)
			{
				sbDurationText.Append(lblDays.Text);
				sbDurationText.Append("  ");
				sbDurationText.Append(Utils.getPrintString(txtDays.Text));
				sbDurationText.Append("  ");
			}
			sbDurationText.Append(lblAdditional.Text);
			nTempPrintHeight = Printing.PrintString(g,sbDurationText.ToString(),
				new System.Drawing.Rectangle(P.X+Offset,P.Y+Offset+PrintHeight,InternalWidth,nHeight),LabelFont,ref IsClipped);
			PrintHeight += nTempPrintHeight;
			nHeight -= nTempPrintHeight;

			if(IsClipped) return;

			// Bottom padding is added only when something was printed. The frame then starts at
			// P.Y+TopOffset; for example, PrintHeight 60, Offset 5 and TopOffset 10 give a frame
			// 55 high.
			PrintHeight += PrintHeight>0 ? Offset : 0;
			Printing.PrintRectangle(g,P.X,P.Y+TopOffset,Width,PrintHeight-TopOffset);
		}

		#endregion

		/// <summary>
		/// ControlHeight acts as a running y cursor, starting at 20 and ending as the control's
		/// height. The title is measured in bold, wrapping at 700 pixels. Rows are 10 apart with 20
		/// extra at the bottom, and BaseDraw runs last.
		/// </summary>
		public override void ControlLoad()
		{
			ControlHeight = 20;

			Font fontBold = new Font(Font,FontStyle.Bold);
			SizeF sizeLblTitle = g.MeasureString(lblTitle.Text,fontBold,700);
			lblTitle.Font = fontBold;
			lblTitle.Size = new System.Drawing.Size(700,(int)sizeLblTitle.Height);
			lblTitle.Location = new System.Drawing.Point(20,ControlHeight);
			ControlHeight = ControlHeight + lblTitle.Height + 10;

			Font font = new Font(Font,FontStyle.Regular);

			//--------------Date--------------------

			SizeF sizeLblDate = g.MeasureString(lblDate.Text,font);
			lblDate.Font = font;
			lblDate.Size = new System.Drawing.Size((int)sizeLblDate.Width+10,(int)sizeLblDate.Height);
			lblDate.Location = new System.Drawing.Point(20,ControlHeight);

			// The date picker follows its label on the same row; the row advances by the picker
			// height plus 10.
			dcDate.Location = new System.Drawing.Point(20+lblDate.Width,ControlHeight);
			ControlHeight = ControlHeight + dcDate.Height + 10;

			//--------------Months & Days-----------
			int nxPointer = 20;

			//--Months
			SizeF sizeLblMonths = g.MeasureString(lblMonths.Text,font);
			lblMonths.Font = font;
			lblMonths.Size = new System.Drawing.Size((int)sizeLblMonths.Width+10,(int)sizeLblMonths.Height);
			lblMonths.Location = new System.Drawing.Point(nxPointer,ControlHeight);
			// nxPointer moves right across the row. Each label is given its measured width plus
			// 10, its text box follows, then a 10-pixel gap. For example, a 150-pixel months label
			// spans x=20 to 180, txtMonths starts at 180 and the next item starts at 230.
			nxPointer += lblMonths.Width;

			txtMonths.Location = new System.Drawing.Point(nxPointer,ControlHeight);
			nxPointer += txtMonths.Width + 10;

			//--Days
			if(hasDays)
			{
				SizeF sizeLblDays = g.MeasureString(lblDays.Text,font);
				lblDays.Font = font;
				lblDays.Size = new System.Drawing.Size((int)sizeLblDays.Width+10,(int)sizeLblDays.Height);
				lblDays.Location = new System.Drawing.Point(nxPointer,ControlHeight);
				nxPointer += lblDays.Width;

				txtDays.Location = new System.Drawing.Point(nxPointer,ControlHeight);
				nxPointer += txtDays.Width + 10;
			}
			else
			{
				// Hidden so the additional text follows the months box directly.
				lblDays.Visible = false;
				txtDays.Visible = false;
			}

			//--Additional text
			SizeF sizeLblAdditional = g.MeasureString(lblAdditional.Text,font);
			lblAdditional.Font = font;
			lblAdditional.Size = new System.Drawing.Size((int)sizeLblAdditional.Width+10,(int)sizeLblAdditional.Height);
			lblAdditional.Location = new System.Drawing.Point(nxPointer,ControlHeight);
			// The row height is taken from lblMonths for the whole months, days and
			// additional-text row.
			ControlHeight = ControlHeight + lblMonths.Height+ 10;
			
			ControlHeight += 20;
			BaseDraw();
		}
	}
}
