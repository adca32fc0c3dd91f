/*
 * Builds a form block with a title, an optional header, a DateControl and an optional time box,
 * set up from two hashtables passed to the constructor. Property keys set label texts and turn on
 * date rules. The field keys "Date" and "Time" set defaults, register error providers and decide
 * which values GetData returns. ValidateData runs the registered providers and adds custom date,
 * time and pairing errors before each provider's SetErrors is called. ControlLoad lays the
 * children out top to bottom while adding to ControlHeight, and Print draws the same content on a
 * page, stopping at the first clipped block and framing what was drawn.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

using NordaTro.CustomControls;
namespace NordaTro
{
	public class DateTimeControl : BaseControl
	{

		/// <summary>
		/// Created in the constructor rather than in InitializeComponent; its string Value counts
		/// as no date when empty, and ValidateData parses it with DateFormat.
		/// </summary>
		DateControl date;
		TextBox txtTime;
        Label lblTitle;
		Label lblHeaderText;
		Label lblTime;
		Label lblDate;
		/// <summary>
		/// Graphics passed to the constructor and read only by ControlLoad to measure label text;
		/// Print uses its own parameter.
		/// </summary>
		Graphics g;

		/// <summary>
		/// Set only when the field set contains "Time"; it shows the time box in ControlLoad and
		/// adds the time to the printed date row.
		/// </summary>
		bool hasTime=false;
		bool hasDateLimit=false;

		/// <summary>
		/// Each rule flag is turned on just by its property key being present, and the key's value
		/// is not read here.
		/// </summary>
		bool isAfterToday=false;
		bool isBeforeToday=false;
		bool isEQToday = false;

		bool requireTime = false;

		/// <summary>
		/// Replaced by the table passed to SetFields; GetData returns only the keys this table
		/// contains.
		/// </summary>
		Hashtable htFields=new Hashtable();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DateTimeControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
            // InitializeComponent must run first so the labels and time box exist before
            // SetProperties writes to them, and date must exist before SetFields assigns its
            // default.
            InitializeComponent();
			this.g=g;
			date=new DateControl();
			date.TabStop=false;
			base.Controls.Add(date);
			base.Controls.SetChildIndex(date, 0);

			SetProperties(htProperties);
			SetFields(htFields);
		}
        
		void SetProperties(Hashtable htProperties)
		{
            if (htProperties.ContainsKey("Title"))
            {
                // Each "|" in the title becomes a line break, so "A|B" shows as two lines.
                lblTitle.Text = htProperties["Title"].ToString().Replace("|", System.Environment.NewLine);
            }
			

			if ( htProperties.ContainsKey("HeaderText") )
			{
				lblHeaderText.Text=htProperties["HeaderText"].ToString();
			}
			if ( htProperties.ContainsKey("DateText") )
			{
				lblDate.Text=htProperties["DateText"].ToString();
			}
			if ( htProperties.ContainsKey("TimeText") )
			{
				lblTime.Text=htProperties["TimeText"].ToString();
			}

			if (htProperties.ContainsKey("DateLimit"))
			{
				hasDateLimit=true;
			}
			if (htProperties.ContainsKey("IsAfterToday"))
			{
				isAfterToday=true;
			}
			if (htProperties.ContainsKey("IsBeforeToday"))
			{
				isBeforeToday=true;
			}
			if (htProperties.ContainsKey("IsEQToday"))
			{
				isEQToday = true;
			}
			if (htProperties.ContainsKey("RequireTime"))
			{
				requireTime = true;
			}
			

		}
		void SetFields(Hashtable htFlds)
		{
			htFields=htFlds;

			FieldData fd;
			if (htFields.ContainsKey("Date"))
			{
				fd=(FieldData)htFields["Date"];
				// A null default leaves the control's value as it is, but a provider is registered
				// either way, with Required set to the inverse of Optional.
				if (fd.DefValue!=null)
				{
					date.Value=fd.DefValue;
				}
				ErrorProviderControl erP=new ErrorProviderControl(this, date);
				erP.Required=!fd.Optional;
				erP.FieldName=fd.Name;
				errProviders.Add("Date", erP);

			}
			if (htFields.ContainsKey("Time"))
			{
				fd=(FieldData)htFields["Time"];
				if (fd.DefValue!=null)
				{
					txtTime.Text=fd.DefValue;
				}
				ErrorProviderControl erP=new ErrorProviderControl(this, txtTime);
				erP.Required=!fd.Optional;
				erP.FieldName=fd.Name;
				errProviders.Add("Time", erP);

				hasTime=true;
			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.txtTime = new System.Windows.Forms.TextBox();
            this.lblTime = new System.Windows.Forms.Label();
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Name = "pnlControlPanel";
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(688, 128);
            this.txtTime.MaxLength = 6;
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(72, 20);
            this.txtTime.TabIndex = 0;
            this.txtTime.Text = "";
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new System.Drawing.Point(672, 128);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(26, 16);
            this.lblTime.TabIndex = 2;
            this.lblTime.Text = "Час:";
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(16, 56);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Size = new System.Drawing.Size(656, 23);
            this.lblHeaderText.TabIndex = 4;
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(24, 128);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(0, 16);
            this.lblDate.TabIndex = 3;
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(16, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(656, 23);
            this.lblTitle.TabIndex = 5;
            // 
            // DateTimeControl
            // 
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.txtTime);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.lblTitle);
            this.Name = "DateTimeControl";
            this.Size = new System.Drawing.Size(888, 208);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.Controls.SetChildIndex(this.lblDate, 0);
            this.Controls.SetChildIndex(this.txtTime, 0);
            this.Controls.SetChildIndex(this.lblTime, 0);
            this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Missing or null entries leave the current value untouched, and other values are stored
		/// through ToString with no format check until ValidateData.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if (htData.ContainsKey("Date") && htData["Date"]!=null)
			{
				date.Value=htData["Date"].ToString();
			}
			if (htData.ContainsKey("Time") && htData["Time"]!=null)
			{
				txtTime.Text=htData["Time"].ToString();
			}
		}

		/// <summary>
		/// Time is returned as the raw, untrimmed box text, and a field missing from htFields is
		/// left out rather than returned empty.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable ht=new Hashtable();
			if (htFields.ContainsKey("Date"))
			{
				ht.Add("Date", this.date.Value );
			}
			if (htFields.ContainsKey("Time"))
			{
				ht.Add("Time", this.txtTime.Text);
			}
			return ht;
		}


		public override bool ValidateData()
		{
			bool ret=true;
			// Every provider is validated even after one fails, so all standard errors are
			// gathered before the custom checks below.
			foreach (ErrorProviderControl erP in errProviders.Values)
			{
				if (!erP.Validate())
				{
					ret=false;
				}
			}

			
			DateTimeFormatInfo dtFormat;
			DateTime dt;
			// Date rules run only when a date is entered, and they read errProviders["Date"],
			// which SetFields registers only for a "Date" field.
			if (date.Value.Length>0)
			{
				// A copy of the current culture's format with ShortDatePattern set to DateFormat
				// makes Parse read the text by that pattern; DateTime.Parse throws a
				// FormatException on text it cannot parse.
				dtFormat=(DateTimeFormatInfo)Application.CurrentCulture.DateTimeFormat.Clone();
				dtFormat.ShortDatePattern=DateFormat;
				dt=DateTime.Parse(date.Value, dtFormat);

				if (isAfterToday)
				{
					if (dt < DateTime.Today)
					{
                        // Admin users get the same message as a warning and validation still
                        // passes; the before-today rule below makes no such exception.
                        if (!IsAdminUser)
                        {
                            ((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errCtrlDTDateAfterToday"));
                            ret = false;
                        }
                        else
                        {
                            ((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errCtrlDTDateAfterToday"), ErrorsType.Warning);
                        }
					}
				}
				if (isBeforeToday)
				{
					if (dt > DateTime.Today)
					{
						((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errCtrlDTDateBeforeToday"));
						ret=false;
					}
				}
				if (isEQToday)
				{
					if (dt != DateTime.Today)
					{
                        if (!IsAdminUser)
                        {
                            ((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errCtrlDTDateEQToday"));
                            ret = false;
                        }
                        else
                        {
                            ((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errCtrlDTDateEQToday"), ErrorsType.Warning);
                        }
					}
				}

				if (hasDateLimit)
				{
					// The cutoff is the first day of month 3 in the date's own year. A later day
					// in that year only adds a warning and leaves ret unchanged, and a date equal
					// to the cutoff passes because the comparison is strict.
					DateTime dt2 = new DateTime(dt.Year, 3, 1);
					if (dt > dt2)
					{
						((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errCtrlDTDateAfter0103"), ErrorsType.Warning);
					}
				}

			}
			// Time that is only whitespace counts as empty and is not checked; this relies on a
			// "Time" provider having been registered.
			if ( txtTime.Text.Trim().Length>0 && !Validation.IsTime(txtTime.Text) )
			{
                ((ErrorProviderControl)errProviders["Time"]).AddCustomError(ResMan.GetString("errCtrlDTIncorrectTime"));
				ret=false;
			}

			// When only one of date and time is filled in, an error is added to the other field.
			// This fails validation.
			if (requireTime)
			{
				if (date.Value.Length>0 && txtTime.Text.Trim().Length==0)
				{
                    ((ErrorProviderControl)errProviders["Time"]).AddCustomError(ResMan.GetString("errCtrlDTDateTimeEmpty"));
					ret=false;
				}
				if (date.Value.Length==0 && txtTime.Text.Trim().Length>0)
				{
                    ((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errCtrlDTDateTimeEmpty"));
					ret=false;
				}
			}


			// SetErrors runs for each provider only after every standard and custom error above
			// has been added.
			foreach (ErrorProviderControl erP in errProviders.Values)
			{
				erP.SetErrors();
			}

			return ret;

		}


		/// <param name="p">current print position</param>
		/// <param name="width">print width</param>
		/// <param name="avHeight">available height</param>
		/// <param name="topOffset">offset from the top of the control (used for drawing rectangle around control)</param>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			//width of a region marked on the paper
			int innerWidth=width-2*Offset;

			// PrintHeight grows by each printed block while avHeight shrinks by the same amount,
			// so each block starts below the one before it.
			IsClipped=false;
			PrintHeight=0;

			int LabelHeight=Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, innerWidth, avHeight), LabelFontBold, ref IsClipped);
			PrintHeight+=LabelHeight;
			avHeight-=LabelHeight;
			if (IsClipped)
			{
				// When a block does not fit, the remaining blocks are skipped and only the frame
				// is drawn.
				goto quit;
			}
			


			if ( lblHeaderText.Text.Length>0 )
			{
				int headerHeignt=Printing.PrintString(g, lblHeaderText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, innerWidth, avHeight), LabelFont, ref IsClipped);
				PrintHeight+=headerHeignt;
				avHeight-=headerHeignt;
				if (IsClipped)
				{
					goto quit;
				}
			}

			StringBuilder sb=new StringBuilder();
			if (lblDate.Text.Length>0)
			{
				sb.Append(lblDate.Text);
				sb.Append(" ");
			}
			// The date value is printed even when the date label is empty, in which case no
			// leading space is added.
			sb.Append(Utils.getPrintString( date.PrintValue.ToString() ));

			int dateHeight=Printing.PrintString(g, sb.ToString(), new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, innerWidth, avHeight), LabelFont, ref IsClipped);

			StringBuilder sbTime=new StringBuilder();
			if ( hasTime )
			{
				sbTime.Append(lblTime.Text);
				sbTime.Append(" ");
				sbTime.Append(Utils.getPrintString(txtTime.Text));

				SizeF si=g.MeasureString(sbTime.ToString(), TextFont);

				// Right-aligns the time at p.X + innerWidth; a string 60 pixels wide with
				// innerWidth 700 starts at p.X + 640.
				int x=p.X+innerWidth-(int)si.Width;

				int timeHeight=Printing.PrintString(g, sbTime.ToString(), new Rectangle(x, p.Y + Offset + PrintHeight, (int)si.Width+Offset, avHeight), LabelFont, ref IsClipped);
			}

			
			// Only the date line's height is added, because the time is drawn on the same row.
			PrintHeight+=dateHeight;
			avHeight-=dateHeight;

// Adds bottom padding of Offset only when something was printed, then frames the block from p.Y +
// topOffset down to the printed height.
quit:
			
			PrintHeight+= PrintHeight > 0 ? Offset : 0;
		
			Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}

		public override void ControlLoad()
		{
			// Layout starts at y 20, and each block adds its height plus a 10-pixel gap, so a
			// title 13 pixels tall moves the next row to y 43.
			ControlHeight=20;

			Font fontBold=new Font(this.Font, FontStyle.Bold);

			SizeF siLabel=g.MeasureString(lblTitle.Text, fontBold, 700);
			lblTitle.Font=fontBold;
			lblTitle.Size=new Size(700, (int)siLabel.Height);
			lblTitle.Location=new Point(20,ControlHeight);
			ControlHeight+=lblTitle.Height+10;

			
			if ( lblHeaderText.Text.Length>0 )
			{
				SizeF siHeader=g.MeasureString(lblHeaderText.Text, this.Font, 700);
				lblHeaderText.Visible=true;
				lblHeaderText.Size=new Size(700, (int)siHeader.Height);
				lblHeaderText.Location=new Point(20,ControlHeight);
				ControlHeight+=(int)siHeader.Height+10;
			}
			else
			{
				lblHeaderText.Visible=false;
			}

			int dateControlHeight=0;
			int dateControlWidth=0;
			if (lblDate.Text.Length>0)
			{
				lblDate.Visible=true;
				SizeF siDate=g.MeasureString(lblDate.Text, this.Font);
				lblDate.Size=new Size((int)siDate.Width, (int)siDate.Height);
                lblDate.Location = new Point(20, ControlHeight);
				dateControlWidth=(int)siDate.Width;
				dateControlHeight=(int)siDate.Height;
			}
			else
			{
				lblDate.Visible=false;
			}
			
			// The date control starts at x 30 plus the date label's width, so a label 50 pixels
			// wide puts it at x 80.
			Point ptControl=new Point(30+dateControlWidth, this.ControlHeight);
			date.Location=new Point(30+dateControlWidth, this.ControlHeight);
			// The date row is at least 20 pixels tall, even when the label is hidden or shorter.
			dateControlHeight=20>dateControlHeight? 20: dateControlHeight;
            
			if (hasTime)
			{
				txtTime.Visible=true;
				lblTime.Visible=true;

				// The time box ends at x 720; with the width of 72 set in InitializeComponent it
				// starts at 648, and its label sits 10 pixels further left.
				int timeX=720-txtTime.Width;

				txtTime.Location=new Point(timeX, this.ControlHeight);

				SizeF siTime=g.MeasureString(lblTime.Text, this.Font);
				lblTime.Size=new Size((int)siTime.Width, (int)siTime.Height);
				lblTime.Location=new Point(timeX-(int)siTime.Width-10, this.ControlHeight);
				dateControlHeight=(int)siTime.Height > dateControlHeight?(int)siTime.Height:dateControlHeight;
			}
			else
			{
				txtTime.Visible=false;
				lblTime.Visible=false;
			}

			// Adds 20 pixels of padding below the date row before BaseDraw is called.
			ControlHeight=ControlHeight+dateControlHeight+20;
			
			BaseDraw();

		}

		
	}
}
