/*
 * Collects a date, a local time, a place and a multi-line person text, as one form section driven
 * by two hashtables. The field definitions passed to the constructor set defaults and register one
 * error provider per defined key. GetData returns only those defined keys, while SetData fills any
 * key present in the data. ValidateData runs the providers' own checks, adds date and time rules,
 * then shows all errors. ControlLoad and Print lay out the same sequence: title, a shared
 * date/time row, place, then the person label and text.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using TELVEVEL.Common ;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro 
{
	/// <summary>
	/// Control for opening tenders
	/// </summary>

	public class TenderOpeningControlV5 : BaseControl
    {
		private System.Windows.Forms.Label lblPersonInfo;
		private System.Windows.Forms.TextBox txtPerson;
		private System.Windows.Forms.TextBox txtPlace;
		private System.Windows.Forms.Label lblPlace;
		private System.Windows.Forms.TextBox txtTime;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// Measurement surface supplied by the caller; ControlLoad sizes its labels with it.
		/// </summary>
		private Graphics g;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Created in the constructor rather than in the designer code, with TabStop off so tabbing
		/// skips it.
		/// </summary>
		private NordaTro.CustomControls.DateControl date;
		/// <summary>
		/// Field definitions; their keys decide which values GetData returns and which error
		/// providers exist.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		
		public TenderOpeningControlV5(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();
			
			this.g = g;
			
			date = new NordaTro.CustomControls.DateControl();
			date.TabStop = false;
			this.Controls.Add(date);
			// Index 0 puts the date control at the front of the child order, ahead of the designer
			// controls.
			this.Controls.SetChildIndex(date, 0);
			
			SetProperties(htProperties);
			SetFields(htFields);
		}
		private void SetProperties(Hashtable htProperties)
		{
			if(htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}
		}
		/// <summary>
		/// Each defined key gets its default, if one is given, and an error provider whose Required
		/// flag is the inverse of the field's Optional flag. Undefined keys get neither.
		/// ValidateData therefore assumes the "Date" and "Time" providers exist whenever those
		/// inputs hold text.
		/// </summary>
		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;
			FieldData fld ;			
			
			if(htFields.ContainsKey("Date"))
			{
				fld = (FieldData) htFields["Date"] ;
				if(fld.DefValue!= null)
				{
					date.Value = fld.DefValue;
				}
				
				ErrorProviderControl errPrv = new ErrorProviderControl(this, date);
				errPrv.Required = !fld.Optional;
				errPrv.FieldName = fld.Name ;
				errProviders.Add("Date", errPrv);
			}
			
			if(htFields.ContainsKey("Time"))
			{
				fld = (FieldData) htFields["Time"] ;
				if(fld.DefValue!= null)
				{
					txtTime.Text = fld.DefValue;
				}
				
				ErrorProviderControl errPrv = new ErrorProviderControl(this, txtTime);
				errPrv.Required = !fld.Optional;
				errPrv.FieldName = fld.Name ;				
				errProviders.Add("Time", errPrv);
			}
			
			if(htFields.ContainsKey("Place"))
			{
				fld = (FieldData) htFields["Place"] ;
				// Place and Person take DefValue as is; a null value leaves the box empty, because
				// TextBox treats null text as empty.
				txtPlace.Text = fld.DefValue;
				
				ErrorProviderControl errPrv = new ErrorProviderControl(this, txtPlace);
				errPrv.Required = !fld.Optional;
				errPrv.FieldName = fld.Name ;				
				errProviders.Add("Place", errPrv);
			}
			if(htFields.ContainsKey("Person"))
			{
				fld = (FieldData) htFields["Person"] ;
				txtPerson.Text = fld.DefValue;
				
				ErrorProviderControl errPrv = new ErrorProviderControl(this, txtPerson);
				errPrv.Required = !fld.Optional;
				errPrv.FieldName = fld.Name ;				
				errProviders.Add("Person", errPrv);
			}
		}
		/// <summary>
		/// Applies only the keys present in htData; every value goes through ToString, so a null
		/// entry under a present key throws.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if(htData.ContainsKey("Date"))
			{
				date.Value = htData["Date"].ToString();
			}
			if(htData.ContainsKey("Time"))
			{
				txtTime.Text = htData["Time"].ToString();
			}
			if(htData.ContainsKey("Place"))
			{
				txtPlace.Text = htData["Place"].ToString();
			}
			if(htData.ContainsKey("Person"))
			{
				txtPerson.Text = htData["Person"].ToString();
			}
		}
		/// <summary>
		/// Output keys follow the field definitions, not the data that was loaded, so an undefined
		/// field is never returned even if its box holds text.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable ht = new Hashtable();
			if(htFields.ContainsKey("Date"))
			{
				ht.Add("Date", date.Value);
			}
			if(htFields.ContainsKey("Time"))
			{
				ht.Add("Time", txtTime.Text);
			}
			if(htFields.ContainsKey("Place"))
			{
				ht.Add("Place", txtPlace.Text);
			}
			if(htFields.ContainsKey("Person"))
			{
				ht.Add("Person", txtPerson.Text);
			}
			
			return ht;
		}
		/// <summary>
		/// Provider checks run first and custom errors are added after them; SetErrors runs last so
		/// that the custom errors are displayed too.
		/// </summary>
		public override bool ValidateData()
		{
			bool IsDataValid = true ;
			ErrorProviderControl errPrv;
			
			foreach(object ob in errProviders.Values)
			{
				errPrv = (ErrorProviderControl) ob;
				if(!errPrv.Validate())
				{
					IsDataValid = false;
				}
			}
			if(date.Value.Length > 0)
			{
				// A date before today is an error for normal users but only a warning for admin
				// users, so an admin's result can still be valid.
				if(Utils.IsBeforeToday(date.Value))
				{
					if(!IsAdminUser)
					{
						((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errDateAfterToday"));
						IsDataValid = false;
					}
					else
					{
						((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errDateAfterToday"), ErrorsType.Warning);
					}
				}	
			}
			
			// A blank or whitespace-only time skips the format check; whether the time is required
			// is left to the provider's own check.
			if(txtTime.Text.Trim().Length > 0)
			{
				if(!Validation.IsTime(txtTime.Text))
				{
					((ErrorProviderControl)errProviders["Time"]).AddCustomError(ResMan.GetString("errCtrlDTIncorrectTime"));
					IsDataValid = false ;
				}
			}
			
			foreach(object ob in errProviders.Values)
			{
				errPrv = (ErrorProviderControl) ob;
				errPrv.SetErrors();
			}
			return IsDataValid;
		}
		
		
		/// <summary>
		/// Prints the title, then the date on the left and the time right-aligned on the same row,
		/// then the place, the person label and the person text, stopping at the first clipped
		/// piece.
		/// </summary>
		public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
		{
			int maxheight = Height ;
			int maxwidth = Width - (2 * Offset);
			IsClipped = false;
			PrintHeight = 0;
			
			int lblwidth;
			int retHeight;
			
			lblwidth = maxwidth ;
			retHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle(P.X + Offset , P.Y + Offset, lblwidth, maxheight), 
				LabelFontBold, ref IsClipped);
			PrintHeight += retHeight;
			maxheight -= retHeight;
			if(IsClipped)
			{
				return ;
			}
			
			StringBuilder sb = new StringBuilder();
			sb.Append(lblDate.Text);
			sb.Append(" ");
			sb.Append(Utils.getPrintString(date.PrintValue.ToString()));
			
			int retHeight2 = Printing.PrintString(g, sb.ToString(), new Rectangle(P.X + Offset , P.Y + Offset + PrintHeight , maxwidth, maxheight), 
				base.LabelFont, ref IsClipped);
			
			StringBuilder sb2 = new StringBuilder();
			sb2.Append(lblTime.Text);
			sb2.Append(" ");
			sb2.Append(Utils.getPrintString(txtTime.Text));
			SizeF sizeString1 = g.MeasureString(sb2.ToString(), TextFont);
			
			// Right-aligns the time: it starts at the usable width minus its measured width. For
			// example, P.X=0, maxwidth=600 and a 120-pixel string start at x=480.
			int line2XPos = P.X + maxwidth - (int)sizeString1.Width;
			
			int retHeight3 = Printing.PrintString(g, sb2.ToString(), new Rectangle(line2XPos, 
				P.Y + Offset + PrintHeight , (int)sizeString1.Width + Offset, maxheight), 
				base.LabelFont, ref IsClipped);
			
			// Both strings share one row, so the cursor advances by the date's returned height
			// plus a gap of Offset.
			PrintHeight = PrintHeight + retHeight2 + Offset ;
			maxheight = maxheight - retHeight2 - Offset;
			if(IsClipped)
			{
				return ;
			}
			
			StringBuilder sbPlace = new StringBuilder();
			sbPlace.Append(lblPlace.Text);
			sbPlace.Append(" ");
			sbPlace.Append(Utils.getPrintString(txtPlace.Text));
			
			int retHeight4 = Printing.PrintString(g,sbPlace.ToString(), new Rectangle(P.X + Offset , P.Y + Offset + PrintHeight , maxwidth, maxheight), 
				base.LabelFont, ref IsClipped);
			PrintHeight = PrintHeight + retHeight4;
			maxheight = maxheight - retHeight4;
			if(IsClipped)
			{
				return ;
			}
			
			int retHeight5 = Printing.PrintString(g, lblPersonInfo.Text, new Rectangle(P.X + Offset , P.Y + Offset + PrintHeight , maxwidth, maxheight), 
				base.LabelFont, ref IsClipped);
			PrintHeight = PrintHeight + retHeight5;
			maxheight = maxheight - retHeight5;
			if(IsClipped)
			{
				return ;
			}
			
			int retHeight6 = Printing.PrintString(g, txtPerson.Text, new Rectangle(P.X + Offset , P.Y + Offset + PrintHeight , maxwidth, maxheight), 
				TextFont,2, ref IsClipped);
			
			PrintHeight += retHeight6;
			maxheight -= retHeight6;
			if(IsClipped)
			{
				return ;
			}			
			// Bottom padding is added only when something was printed.
			PrintHeight += PrintHeight > 0 ? Offset : 0 ;
			
			// The border is drawn without checking HasBorder, from TopOffset down to the padded
			// height.
			Printing.PrintRectangle(g , P.X ,  P.Y + TopOffset , Width,PrintHeight - TopOffset);
		}
		/// <summary>
		/// Lays out rows in a 700-pixel band starting at x=20: title, then date at the left and
		/// time flush right, then place, then the person label and a fixed 700x48 box. Each row's
		/// height plus its gap is added to ControlHeight.
		/// </summary>
		public override void ControlLoad()
		{
			int maxwdth = 700;
			ControlHeight = 20;
			
			Font fontBold = new Font(this.Font, FontStyle.Bold);
			SizeF sizeString = g.MeasureString(lblTitle.Text, fontBold , maxwdth);
			
			lblTitle.Font = fontBold;
			lblTitle.Size = new Size(maxwdth , (int)sizeString.Height);
			lblTitle.Location = new Point(20 , ControlHeight);
			ControlHeight += lblTitle.Height + 10 ;
			
			Font normalFont = new Font(this.Font, FontStyle.Regular);
			// Date
			SizeF dateSizeString = g.MeasureString(lblDate.Text, this.Font);
			lblDate.Size = new Size((int)dateSizeString.Width, (int)dateSizeString.Height);
			lblDate.Location = new Point(20, ControlHeight);
			date.Location = new Point(20 + (int)dateSizeString.Width, ControlHeight);
			
			// Time
			int XPos = (20 + maxwdth) - txtTime.Width;
			// The time box's right edge lands at 20+700=720; with the designer width of 72 it
			// starts at x=648, and its label ends 10 pixels further left.
			txtTime.Location = new Point(XPos , ControlHeight );
			
			SizeF TimeSizeString = g.MeasureString(lblTime.Text, this.Font);
			lblTime.Size = new Size((int)TimeSizeString.Width , (int)TimeSizeString.Height);
			lblTime.Location = new Point((XPos - (int)TimeSizeString.Width - 10) , ControlHeight);			
			ControlHeight += txtTime.Height + 10;
			
			SizeF PlaceSizeString = g.MeasureString(lblPlace.Text, normalFont , maxwdth);
			lblPlace.Font = normalFont;
			lblPlace.Size = new Size((int)PlaceSizeString.Width + 10 , (int)PlaceSizeString.Height);
			lblPlace.Location = new Point(20 , ControlHeight + 3);
			// The place box starts right after its label and stretches to x=720; for example, a
			// label width of 60 gives x=80 and width 640.
			int txtPlaceXPos = 20 + lblPlace.Width ;
			txtPlace.Size = new Size(maxwdth - txtPlaceXPos + 20, ControlHeight);
			txtPlace.Location = new Point(txtPlaceXPos ,ControlHeight);
			ControlHeight += lblPlace.Height + 10;

			SizeF sizePersonInfo = g.MeasureString(lblPersonInfo.Text, normalFont , maxwdth);
			lblPersonInfo.Font = normalFont;
			lblPersonInfo.Size = new Size((int)sizePersonInfo.Width + 10 , (int)sizePersonInfo.Height);
			lblPersonInfo.Location = new Point(20 , ControlHeight);
			ControlHeight += lblPersonInfo.Height + 20;
			// The person box has a fixed size here, overriding the designer's 568x40.
			txtPerson.Size = new Size(700, 48);
			txtPerson.Location = new Point(20 , ControlHeight);			
			ControlHeight += txtPerson.Height + 10;
			
			// Final 20 pixels of bottom padding are counted before BaseDraw uses ControlHeight.
			ControlHeight += 20;
			
			base.BaseDraw();
		}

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
		private void InitializeComponent()
		{
            this.lblPersonInfo = new System.Windows.Forms.Label();
            this.txtPerson = new System.Windows.Forms.TextBox();
            this.txtPlace = new System.Windows.Forms.TextBox();
            this.lblPlace = new System.Windows.Forms.Label();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.lblTime = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblPersonInfo
            // 
            this.lblPersonInfo.Location = new System.Drawing.Point(12, 269);
            this.lblPersonInfo.Name = "lblPersonInfo";
            this.lblPersonInfo.Size = new System.Drawing.Size(560, 16);
            this.lblPersonInfo.TabIndex = 15;
            this.lblPersonInfo.Text = "Информация относно упълномощените лица и процедурата на отваряне:";
            // 
            // txtPerson
            // 
            this.txtPerson.Location = new System.Drawing.Point(12, 288);
            this.txtPerson.MaxLength = 400;
            this.txtPerson.Multiline = true;
            this.txtPerson.Name = "txtPerson";
            this.txtPerson.Size = new System.Drawing.Size(568, 40);
            this.txtPerson.TabIndex = 14;
            // 
            // txtPlace
            // 
            this.txtPlace.Location = new System.Drawing.Point(172, 228);
            this.txtPlace.MaxLength = 400;
            this.txtPlace.Name = "txtPlace";
            this.txtPlace.Size = new System.Drawing.Size(408, 21);
            this.txtPlace.TabIndex = 13;
            // 
            // lblPlace
            // 
            this.lblPlace.Location = new System.Drawing.Point(12, 228);
            this.lblPlace.Name = "lblPlace";
            this.lblPlace.Size = new System.Drawing.Size(160, 16);
            this.lblPlace.TabIndex = 12;
            this.lblPlace.Text = "Място:";
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(260, 204);
            this.txtTime.MaxLength = 6;
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(72, 21);
            this.txtTime.TabIndex = 11;
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(169, 207);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(93, 16);
            this.lblTime.TabIndex = 10;
            this.lblTime.Text = "Местно време:";
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(12, 204);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(40, 16);
            this.lblDate.TabIndex = 9;
            this.lblDate.Text = "Дата:";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(15, 167);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(0, 18);
            this.lblTitle.TabIndex = 16;
            // 
            // TenderOpeningControlV5
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblPersonInfo);
            this.Controls.Add(this.txtPerson);
            this.Controls.Add(this.txtPlace);
            this.Controls.Add(this.lblPlace);
            this.Controls.Add(this.txtTime);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblDate);
            this.Name = "TenderOpeningControlV5";
            this.Size = new System.Drawing.Size(900, 363);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblDate, 0);
            this.Controls.SetChildIndex(this.lblTime, 0);
            this.Controls.SetChildIndex(this.txtTime, 0);
            this.Controls.SetChildIndex(this.lblPlace, 0);
            this.Controls.SetChildIndex(this.txtPlace, 0);
            this.Controls.SetChildIndex(this.txtPerson, 0);
            this.Controls.SetChildIndex(this.lblPersonInfo, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
