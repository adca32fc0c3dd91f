/*
 * Builds two form sections on BaseControl: NumberDateControl, a number entry with optional year,
 * date and yes/no answer, and MultiNumberControl, a list of number rows read from a lookup table.
 * Each is configured from property and field hashtables in its constructor, then laid out in
 * ControlLoad, filled and read through SetData and GetData, checked in ValidateData and drawn by
 * Print. Every input gets an ErrorProviderControl stored in errProviders under the same key that
 * ValidateData later looks up. ValidateData first gathers errors from the providers and from the
 * cross-field rules, and only then calls SetErrors so all of them show together.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Printing;
using System.Text;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class NumberDateControl : BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.Label lblDate;
		private NordaTro.CustomControls.DateControl dcDate;
		private System.Windows.Forms.Label lblFooterText;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Graphics passed in by the caller and used in ControlLoad to measure label text before
		/// sizing the labels.
		/// </summary>
		private Graphics g;
		/// <summary>
		/// Title width chosen in ControlLoad: 700 without a yes/no group, or the space left of the
		/// group less 20.
		/// </summary>
		private int titleWidth;

		/// <summary>
		/// Upper bound for the number in ValidateData; 0 turns the range check off.
		/// </summary>
		private int numberLimit = 0;
		/// <summary>
		/// Overrides the designer's 25-character limit on txtNumber only when greater than 0.
		/// </summary>
		private int maxLength = 0;
		/// <summary>
		/// hasDate, hasYear and hasYesNo are set in SetFields when the matching field key is
		/// present, and gate the later layout, validation and printing.
		/// </summary>
		private bool hasDate = false;
		private bool hasYear = false;
		private bool allowLetters = false;
		private bool hasYesNo = false;

		private string maxValue = null;
		private string minValue = null;

		private System.Windows.Forms.TextBox txtYear;
		private System.Windows.Forms.Label lblYear;
		private NordaTro.CustomControls.YesNoGroup yn;

		/// <summary>
		/// Field map kept from SetFields; GetData returns only the keys present here.
		/// </summary>
		private Hashtable htFields = new Hashtable();

		/// <summary>
		/// SetProperties must run before SetFields, because SetFields reads allowLetters, minValue,
		/// maxValue and maxLength. The three labels start hidden so that only configured text
		/// shows.
		/// </summary>
		public NumberDateControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();
			this.g = g;

			lblDate.Visible = false;
			lblFooterText.Visible = false;
			lblTitle.Visible = false;

			SetProperties(htProperties);
			SetFields(htFields);
		}

		/// <summary>
		/// Only keys that are present change state. NumberLimit and MaxLength go through int.Parse,
		/// so a non-numeric value throws FormatException. Only the exact string "1" turns
		/// AllowLetters on.
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
				lblTitle.Visible = true;

			}

			if (htProperties.ContainsKey("FooterText"))
			{
				lblFooterText.Text = htProperties["FooterText"].ToString();
				lblFooterText.Visible = true;
			}

			if (htProperties.ContainsKey("NumberLabel"))
			{
				lblNumber.Text = htProperties["NumberLabel"].ToString();
			}

			if (htProperties.ContainsKey("DateLabel"))
			{
				lblDate.Text = htProperties["DateLabel"].ToString();
			}

			if (htProperties.ContainsKey("NumberLimit"))
			{
				numberLimit = int.Parse(htProperties["NumberLimit"].ToString());
			}

			if (htProperties.ContainsKey("MaxLength"))
			{
				maxLength = int.Parse(htProperties["MaxLength"].ToString());
			}

			if (htProperties.ContainsKey("AllowLetters"))
			{
				if (htProperties["AllowLetters"].ToString().Equals("1"))
				{
					allowLetters = true;
				}
			}

			if (htProperties.ContainsKey("NumberMin"))
			{
				minValue = htProperties["NumberMin"].ToString();
			}
			if (htProperties.ContainsKey("NumberMax"))
			{
				maxValue = htProperties["NumberMax"].ToString();
			}
		}

		/// <summary>
		/// For each of Number, Year, Date and YesNo present, it applies the field's default,
		/// creates an error provider and registers it under that key. Registering a key twice would
		/// make Hashtable.Add throw.
		/// </summary>
		private void SetFields(Hashtable htFlds)
		{

			htFields = htFlds;

			FieldData fd;

			if (htFields.ContainsKey("Number"))
			{

				fd = (FieldData)htFields["Number"];

				if (fd.DefValue != null)
				{
					txtNumber.Text = fd.DefValue;
				}

				ErrorProviderControl errProviderNumber = new ErrorProviderControl(this, txtNumber);
				// An optional field is not required; a mandatory one is.
				errProviderNumber.Required = !fd.Optional;

				// Without AllowLetters the provider also enforces an integer value.
				if (!allowLetters)
				{
					errProviderNumber.Integer = true;
				}

				if (minValue != null)
				{
					errProviderNumber.MinValue = minValue;
				}
				
				if (maxValue != null)
				{
					errProviderNumber.MaxValue = maxValue;
				}

              	errProviderNumber.FieldName = fd.Name;
				errProviders.Add("Number", errProviderNumber);

				if (maxLength > 0)
				{
					txtNumber.MaxLength = maxLength;
				}
			}

			if (htFields.ContainsKey("Year"))
			{
				fd = (FieldData)htFields["Year"];

				if (fd.DefValue != null)
				{
					txtYear.Text = fd.DefValue;
				}

				ErrorProviderControl errProviderYear = new ErrorProviderControl(this, txtYear);
				errProviderYear.Required = !fd.Optional;
				errProviderYear.Year = true;

				errProviderYear.FieldName = fd.Name;
				errProviders.Add("Year", errProviderYear);

				// A year is held to four characters, replacing the designer's 25.
				txtYear.MaxLength = 4;

				txtYear.Visible = true;
				lblYear.Visible = true;
				hasYear = true;
			}

			if (htFields.ContainsKey("Date"))
			{
				// The date input exists only when a Date field is configured; dcDate stays null
				// otherwise.
				dcDate = new NordaTro.CustomControls.DateControl();
				dcDate.TabStop = false;
				dcDate.Visible = false;
				this.Controls.Add(dcDate);
				this.Controls.SetChildIndex(dcDate, 0);
				hasDate = true;
				dcDate.Visible = true;

				lblDate.Visible = true;

				fd = (FieldData)htFields["Date"];

				if (fd.DefValue != null)
				{
					dcDate.Value = fd.DefValue;
				}

				ErrorProviderControl errProviderDate = new ErrorProviderControl(this, dcDate);
				errProviderDate.Required = !fd.Optional;
                errProviderDate.FieldName = fd.Name;
				errProviders.Add("Date", errProviderDate);
			}

			if (htFields.ContainsKey("YesNo"))
			{
				fd = (FieldData)htFields["YesNo"];
				hasYesNo = htFields.ContainsKey("YesNo");
				//---------------------- COMPONENT -------
				yn = new YesNoGroup();
				yn.showClearLink();
				yn.TabStop = false;
				this.Controls.Add(yn);
				this.Controls.SetChildIndex(yn, 0);

				//---------------- ERROR PROVIDER ----------------------
				ErrorProviderControl errProviderYesNo = new ErrorProviderControl(this, yn);
				errProviderYesNo.Required = !fd.Optional;
                errProviderYesNo.FieldName = fd.Name;
				errProviders.Add("YesNo", errProviderYesNo);

				// The default is compared with the enum's integer value as a string; any other
				// default leaves the group at its initial value.
				if (fd.DefValue == ((int)YesNo.Yes).ToString())
				{
					yn.Value = YesNo.Yes;
				}
				if (fd.DefValue == ((int)YesNo.No).ToString())
				{
					yn.Value = YesNo.No;
				}
			}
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
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.lblDate = new System.Windows.Forms.Label();
			this.lblFooterText = new System.Windows.Forms.Label();
			this.txtYear = new System.Windows.Forms.TextBox();
			this.lblYear = new System.Windows.Forms.Label();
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
			this.lblTitle.Size = new System.Drawing.Size(376, 16);
			this.lblTitle.TabIndex = 4;
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(8, 24);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(100, 16);
			this.lblNumber.TabIndex = 3;
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(112, 24);
			this.txtNumber.MaxLength = 25;
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(80, 20);
			this.txtNumber.TabIndex = 0;
			this.txtNumber.Text = "";
			// 
			// lblDate
			// 
			this.lblDate.Location = new System.Drawing.Point(200, 24);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(100, 16);
			this.lblDate.TabIndex = 2;
			// 
			// lblFooterText
			// 
			this.lblFooterText.Location = new System.Drawing.Point(16, 80);
			this.lblFooterText.Name = "lblFooterText";
			this.lblFooterText.TabIndex = 0;
			// 
			// txtYear
			// 
			this.txtYear.Location = new System.Drawing.Point(316, 190);
			this.txtYear.MaxLength = 25;
			this.txtYear.Name = "txtYear";
			this.txtYear.Size = new System.Drawing.Size(40, 20);
			this.txtYear.TabIndex = 5;
			this.txtYear.Text = "";
			this.txtYear.Visible = false;
			// 
			// lblYear
			// 
			this.lblYear.Location = new System.Drawing.Point(360, 192);
			this.lblYear.Name = "lblYear";
			this.lblYear.Size = new System.Drawing.Size(16, 23);
			this.lblYear.TabIndex = 6;
			this.lblYear.Text = " -";
			this.lblYear.Visible = false;
			// 
			// NumberDateControl
			// 
			this.Controls.Add(this.lblYear);
			this.Controls.Add(this.txtYear);
			this.Controls.Add(this.lblFooterText);
			this.Controls.Add(this.lblDate);
			this.Controls.Add(this.txtNumber);
			this.Controls.Add(this.lblNumber);
			this.Controls.Add(this.lblTitle);
			this.Name = "NumberDateControl";
			this.Size = new System.Drawing.Size(712, 400);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblNumber, 0);
			this.Controls.SetChildIndex(this.txtNumber, 0);
			this.Controls.SetChildIndex(this.lblDate, 0);
			this.Controls.SetChildIndex(this.lblFooterText, 0);
			this.Controls.SetChildIndex(this.txtYear, 0);
			this.Controls.SetChildIndex(this.lblYear, 0);
			this.ResumeLayout(false);

		}

		#region Override Methods
		/// <summary>
		/// Absent or null keys leave the matching input unchanged. For YesNo, any string other than
		/// the Yes or No integer clears the answer to NotSelected.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if (htData.ContainsKey("Number"))
			{
				if (htData["Number"] != null)
				{
					txtNumber.Text = htData["Number"].ToString();
				}
			}

			if (htData.ContainsKey("Year"))
			{
				if (htData["Year"] != null)
				{
					txtYear.Text = htData["Year"].ToString();
				}
			}

			if (htData.ContainsKey("Date"))
			{
				if (htData["Date"] != null)
				{
					dcDate.Value = htData["Date"].ToString();
				}
			}

			if (htData.ContainsKey("YesNo"))
			{
				if (htData["YesNo"] != null)
				{
					if (htData["YesNo"].ToString() == ((int)YesNo.Yes).ToString())
					{
						yn.Value = YesNo.Yes;
					}
					else if (htData["YesNo"].ToString() == ((int)YesNo.No).ToString())
					{
						yn.Value = YesNo.No;
					}
					else
					{
						yn.Value = YesNo.NotSelected;
					}
				}
			}
		}

		/// <summary>
		/// Only configured fields are returned. A cleared yes/no answer is returned as an empty
		/// string, not as the integer of NotSelected.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();

			if (htFields.ContainsKey("Number"))
			{
				htData.Add("Number", txtNumber.Text);
			}

			if (htFields.ContainsKey("Year"))
			{
				htData.Add("Year", txtYear.Text);
			}

			if (htFields.ContainsKey("Date"))
			{
				htData.Add("Date", dcDate.Value);
			}

			if (htFields.ContainsKey("YesNo"))
			{
				// Example: Yes is stored as its integer value in string form, and a cleared answer
				// as "".
				htData.Add("YesNo", yn.Value==YesNo.NotSelected?"":((int)yn.Value).ToString());

			}
			return htData;
		}

		/// <summary>
		/// hasError starts true and is set false by any failing check, so the method returns true
		/// only when nothing failed. Custom errors are added after each provider's own Validate.
		/// </summary>
		public override bool ValidateData()
		{
			bool hasError = true;
			ErrorProviderControl errProvider;

			foreach (object o in errProviders.Values)
			{
				errProvider = (ErrorProviderControl)o;
				if (!errProvider.Validate())
				{
					hasError = false;
				}
			}

			// With Yes, the number and any configured date and year must be filled; with No, all
			// of them must be empty.
			if (hasYesNo && (yn.Value != YesNo.NotSelected))
			{
				if (yn.Value == YesNo.Yes)
				{
					if (hasDate)
					{
						if (dcDate.Value.Length == 0)
						{
							((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errFldYes"));
							hasError = false;
						}
					}

					if (hasYear)
					{
						if (txtYear.Text.Trim().Length == 0)
						{
							((ErrorProviderControl)errProviders["Year"]).AddCustomError(ResMan.GetString("errFldYes"));
							hasError = false;
						}
					}

						if (txtNumber.Text.Trim().Length == 0)
						{
							((ErrorProviderControl)errProviders["Number"]).AddCustomError(ResMan.GetString("errFldYes"));
							hasError = false;
						}
				}

				if (yn.Value == YesNo.No)
				{
					if (hasDate)
					{
						if (dcDate.Value.Length > 0)
						{
							((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errFldNo"));
							hasError = false;
						}
					}

					if (hasYear)
					{
						if (txtYear.Text.Trim().Length > 0)
						{
							((ErrorProviderControl)errProviders["Year"]).AddCustomError(ResMan.GetString("errFldNo"));
							hasError = false;
						}
					}

						if (txtNumber.Text.Trim().Length > 0)
						{
							((ErrorProviderControl)errProviders["Number"]).AddCustomError(ResMan.GetString("errFldNo"));
							hasError = false;
						}
				}
			}

			// A cleared answer is checked like No: any filled number, year or date is flagged.
			if (hasYesNo && (yn.Value == YesNo.NotSelected))
			{
				if (hasDate)
				{
					if (dcDate.Value.Length > 0)
					{
						((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errFldNo"));
						hasError = false;
					}
				}

				if (hasYear)
				{
					if (txtYear.Text.Trim().Length > 0)
					{
						((ErrorProviderControl)errProviders["Year"]).AddCustomError(ResMan.GetString("errFldNo"));
						hasError = false;
					}
				}

					if (txtNumber.Text.Trim().Length > 0)
					{
						((ErrorProviderControl)errProviders["Number"]).AddCustomError(ResMan.GetString("errFldNo"));
						hasError = false;
					}
			}	


			if (hasDate && dcDate.Value.Length > 0)
			{
			  	// DateTimeFormatInfo.Clone returns a writable copy, so ShortDatePattern can be
			  	// replaced with the resource pattern without changing the application culture.
			  	System.Globalization.DateTimeFormatInfo dtfi = (System.Globalization.DateTimeFormatInfo)Application.CurrentCulture.DateTimeFormat.Clone();
				dtfi.ShortDatePattern = ResMan.GetString("DateFormat");
				DateTime dt = DateTime.Parse(dcDate.Value, dtfi);

				// A future date fails validation for ordinary users. Admin users get the same
				// message only as a warning, and the result is left unchanged.
				if (dt > DateTime.Today)
				{
					if (!IsAdminUser)
					{
						((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errDateBeforeToday"));
						hasError = false;
					}
					else
					{
						((ErrorProviderControl)errProviders["Date"]).AddCustomError(ResMan.GetString("errDateBeforeToday"), ErrorsType.Warning);
					}
				}
			}

			if (numberLimit > 0)
			{
				// Example with numberLimit 50: "0" and "51" are flagged, while "abc" skips this
				// check because IsInteger fails.
				if (txtNumber.Text.Trim().Length > 0 && TELVEVEL.Common.Validation.IsInteger(txtNumber.Text) && ((int.Parse(txtNumber.Text) < 1) || (int.Parse(txtNumber.Text) > numberLimit)))
				{
					((ErrorProviderControl)errProviders["Number"]).AddCustomError( String.Format( ResMan.GetString("errNumberLimit"), numberLimit));
					hasError = false;
				}
			}
			
			if (hasYear)
			{
				// When a year field exists, year and number must be filled together; each side is
				// flagged if the other is empty.
				if (txtNumber.Text.Trim().Length > 0 && txtYear.Text.Trim().Length == 0)
				{
					((ErrorProviderControl)errProviders["Year"]).AddCustomError(String.Format( ResMan.GetString("errFldNotEmpty"), "Година"));
					hasError = false;
				}
				
				if (txtNumber.Text.Trim().Length == 0 && txtYear.Text.Trim().Length > 0)
				{
					((ErrorProviderControl)errProviders["Number"]).AddCustomError(String.Format( ResMan.GetString("errFldNotEmpty"), "Номер"));
					hasError = false;
				}
	
			}

			// SetErrors runs last so the custom errors added above are shown along with the
			// providers' own ones.
			foreach (object o in errProviders.Values)
			{
				errProvider = (ErrorProviderControl)o;
				errProvider.SetErrors();
			}
			
			return hasError;
		}

		/// <summary>
		/// Prints the title (with the yes/no box at its right), then one line of number, year and
		/// date, then the footer. It stops at the first part Printing reports as clipped and
		/// accumulates PrintHeight as it goes.
		/// </summary>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			int textWidth = width - 2 * Offset;

			IsClipped = false;

			PrintHeight = 0;

			if (lblTitle.Visible)
			{
				int titleWidth = textWidth;

				// The yes/no box is printed at the right edge and takes its width from the title.
				if (hasYesNo)
				{
					Printing.PrintYesNoGroup(g, new Point(p.X + width - GroupYesNoOffset, p.Y + Offset), yn.Value);
        			titleWidth = textWidth - GroupYesNoOffset;

				}

				int titleHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, titleWidth, avHeight), LabelFontBold, ref IsClipped);

				PrintHeight += titleHeight;
				avHeight -= titleHeight;
			}

			if (!IsClipped)
			{
				StringBuilder strBuilder = new StringBuilder();
				strBuilder.Append(lblNumber.Text);
				strBuilder.Append(" ");

				// Resulting text: "<number label> <year>-<number>   <date label> <date>", where
				// the year and date parts appear only when configured.
				if (hasYear)
				{
					strBuilder.Append(Utils.getPrintString(txtYear.Text));
					strBuilder.Append("-");
				}
				strBuilder.Append(Utils.getPrintString(txtNumber.Text));

				if (hasDate)
				{
					strBuilder.Append("   ");
					strBuilder.Append(lblDate.Text);
					strBuilder.Append(" ");
					strBuilder.Append(Utils.getPrintString(dcDate.PrintValue));
				}

				int numbHeight = Printing.PrintString(g, strBuilder.ToString(), new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, textWidth, avHeight), LabelFont, ref IsClipped);

				PrintHeight += numbHeight;
				avHeight -= numbHeight;

				if (!IsClipped && lblFooterText.Visible)
				{
					int footerHeight = Printing.PrintString(g, lblFooterText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, textWidth, avHeight), LabelFont, ref IsClipped);
					PrintHeight += footerHeight;
					avHeight -= footerHeight;
				}
			}

			// Bottom padding of Offset is added only if something was printed.
			PrintHeight += PrintHeight>0?Offset:0;

			if (HasBorder)
			{
				// The border starts at topOffset, so its height is PrintHeight less that offset.
				Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
			}
		}

		#region ControlLoad
		/// <summary>
		/// Positions the children top-down, running the total in ControlHeight, then calls
		/// BaseDraw. Example: with a top border the first row starts at 10 + 10 = 20.
		/// </summary>
		public override void ControlLoad()
		{

			ControlHeight = 10;

			if ( (PanelBorderStyle != PanelBorder.NoTop)  && (PanelBorderStyle != PanelBorder.NoBottomTop) )
				ControlHeight += 10;

			if (lblTitle.Visible)
			{
				int yesNoWidth;

				if (hasYesNo)
				{
					yn.Visible = true;
					yesNoWidth = yn.Width;

					// The yes/no group is right-aligned at x 720. Example: a group 120 wide sits
					// at x 600 and leaves a 580-wide title.
					int x = 720 - yesNoWidth;
					yn.Location = new Point(x, ControlHeight);

					titleWidth = x - 20;

				}
				else
				{
					titleWidth = 700;
				}


				Font f = new Font(this.Font, FontStyle.Bold);
				// The title wraps at titleWidth, so its height comes from the measured wrapped
				// text.
				SizeF titleSize = g.MeasureString(lblTitle.Text, f, titleWidth);
				lblTitle.Font = f;
				lblTitle.Size = new Size(titleWidth, (int)titleSize.Height);
				lblTitle.Location = new Point(20, ControlHeight);

				ControlHeight = ControlHeight + lblTitle.Height + 10;

			}


			// x1 walks left to right across the row. Example: a label measuring 50 gets width 60,
			// so x1 is 80; a year box 40 wide moves it to 130 for the dash and 150 for the number
			// box.
			int x1 = 20;

			SizeF strSize = g.MeasureString(lblNumber.Text, this.Font);

			lblNumber.Size = new Size((int)strSize.Width+10, (int)strSize.Height);

			lblNumber.Location = new Point(x1, ControlHeight);
			x1 += lblNumber.Width;

			if (hasYear)
			{
				txtYear.Location = new Point(x1, ControlHeight);
				x1 += txtYear.Width + 10;

				lblYear.Location = new Point(x1, ControlHeight);
				x1 += 20;

			}

			txtNumber.Location = new Point(x1, ControlHeight);
			x1 += txtNumber.Width + 10;

			if (hasDate)
			{
				strSize = g.MeasureString(lblDate.Text, this.Font);
				lblDate.Size = new Size((int)strSize.Width + 10, (int)strSize.Height);
				lblDate.Location = new Point(x1, ControlHeight);

				dcDate.Location = new Point(x1 + lblDate.Width, ControlHeight);
			}

			// The row is at least 23 high even when the label text is shorter.
			ControlHeight += Math.Max(lblNumber.Height, 23);

			if (lblFooterText.Visible)
			{
				// The footer wraps at 700 wide and sits 10 below the number row.
				SizeF strSize1 = g.MeasureString(lblFooterText.Text, this.Font, 700);
				lblFooterText.Visible = true;
				lblFooterText.Size = new Size(700, (int)strSize1.Height);
				lblFooterText.Location = new Point(20, ControlHeight + 10);

				ControlHeight = ControlHeight + (int)strSize1.Height + 10;
			}

			ControlHeight += 10;

			if ( (PanelBorderStyle != PanelBorder.NoBottom) && (PanelBorderStyle != PanelBorder.NoBottomTop))
				ControlHeight += 10;

			BaseDraw();
		}
		#endregion
		#endregion

	}

	/// <summary>
	/// Shows one NumberValue row per lookup-table row and checks them as a group through a single
	/// provider under "Numbers".
	/// </summary>
	public class MultiNumberControl : BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel pnlNumbers;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// dataTbl keeps the row order used in Print, while htNumbers maps each row's Key to its
		/// NumberValue for lookups.
		/// </summary>
		private DataTable dataTbl = new DataTable();
		private Hashtable htNumbers = new Hashtable();

		/// <summary>
		/// Set only by the Required property being "1"; it makes at least one filled row mandatory.
		/// </summary>
		private bool isRequired = false;

		Graphics g;

		public MultiNumberControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();
			this.g = g;

			SetProperties(htProperties);
		}

		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if (htProperties.ContainsKey("Numbers"))
			{
				// The "Numbers" error provider is created only inside this branch. ValidateData
				// casts errProviders["Numbers"], so it needs this property to have been set.
				dataTbl = comData.GetNom(htProperties["Numbers"].ToString());

				LoadNumbersControls();
			// The provider has no single input; the title label is passed as its third argument.
			ErrorProviderControl errProviderNumbers = new ErrorProviderControl(this, null,  lblTitle);
			errProviders.Add("Numbers", errProviderNumbers);
			}

			if (htProperties.ContainsKey("Required"))
			{
				if (htProperties["Required"].ToString().Equals("1"))
				{
					isRequired = true;
				}
			}
		}
		/// <summary>
		/// Stacks one row per table row from y 0, then sizes the panel to the total. A repeated Key
		/// makes Hashtable.Add throw ArgumentException.
		/// </summary>
		private void LoadNumbersControls()
		{
			pnlNumbers.SuspendLayout();
			pnlNumbers.Controls.Clear();
			
			int y = 0;

			foreach(DataRow dr in dataTbl.Rows)
			{
				NumberValue nv = new NumberValue(dr["Value"].ToString());
				htNumbers.Add(dr["Key"].ToString(), nv);

				pnlNumbers.Controls.Add(nv);
				// Each new row is moved to the front of the panel's child order.
				pnlNumbers.Controls.SetChildIndex(nv, 0);

				nv.Location = new Point(0, y);
				y += nv.Height;

				
			}
			pnlNumbers.Height = y;
			pnlNumbers.ResumeLayout();


		}

		/// <summary>
		/// hasValue records whether any row is filled. isInteger becomes false if a filled row is
		/// not an integer, while empty rows are ignored.
		/// </summary>
		public override bool ValidateData()
		{
			bool hasError = true;
			bool hasValue = false;
			bool isInteger = true;

			foreach(NumberValue nv in htNumbers.Values)
			{
				if (nv.HasValue)
				{
					hasValue = true;

					if (!nv.IsValueInteger)
					{
						isInteger = false;
					}
				}
			}

			if (isRequired && !hasValue)
			{
				((ErrorProviderControl)errProviders["Numbers"]).AddCustomError(ResMan.GetString("errCtrlNumbValues"));
				hasError = false;
			}

			if (!isInteger)
			{
				((ErrorProviderControl)errProviders["Numbers"]).AddCustomError( ResMan.GetString("errCtrlNumbNotInteger"));
				hasError = false;
			}

			foreach(ErrorProviderControl err in errProviders.Values)
			{
				err.SetErrors();
			}


			return hasError;
		}

		/// <summary>
		/// Keys look like "Numbers_&lt;Key&gt;". Example: "Numbers_12" becomes "12". Keys without a
		/// matching row are ignored.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			foreach (string key in htData.Keys)
			{
				if (key.StartsWith("Numbers_"))
				{
					string key1 = key.Replace("Numbers_", "");

					if (htNumbers.ContainsKey(key1))
					{
						((NumberValue)htNumbers[key1]).Number = htData[key].ToString();
					}
				}
			}

		}

		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();

			foreach(string key in htNumbers.Keys)
			{
				NumberValue nv = (NumberValue)htNumbers[key];

				// Every row is returned, filled or not, under the same prefixed key that SetData
				// accepts.
				htData.Add("Numbers_" + key, nv.Number);
			}

			return htData;
		}

		public override void ControlLoad()
		{
			// Top padding is 10 unless the border is NoBottomTop, plus 10 more unless the border is NoTop
			// or NoBottomTop.
			ControlHeight = PanelBorderStyle != PanelBorder.NoBottomTop?10:0;

			if ( (PanelBorderStyle != PanelBorder.NoTop) && (PanelBorderStyle != PanelBorder.NoBottomTop) )
				ControlHeight += 10;

			int textWidth = 700;

			Font fBold = new Font(this.Font, FontStyle.Bold);

			SizeF strSize = g.MeasureString(lblTitle.Text, fBold, textWidth );

			lblTitle.Font = fBold;
        	lblTitle.Size = new Size((int)strSize.Width + 20, (int)strSize.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight += lblTitle.Height;

			pnlNumbers.Width = textWidth;
			pnlNumbers.Location = new Point(20, ControlHeight);

			// The panel height comes from LoadNumbersControls, so the rows must be loaded before
			// this runs.
			ControlHeight = ControlHeight + pnlNumbers.Height + 10;

			if (PanelBorderStyle != PanelBorder.NoBottomTop)
				ControlHeight += 10;

			if ( (PanelBorderStyle != PanelBorder.NoBottom) && (PanelBorderStyle != PanelBorder.NoBottomTop) )
				ControlHeight += 10;

			BaseDraw();
		}

		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			int textWidth = width - 2 * Offset;

			IsClipped = false;

			PrintHeight = 0;

			int titleHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, textWidth, avHeight), LabelFontBold, ref IsClipped);

			PrintHeight += titleHeight;
			avHeight -= titleHeight;

			if (!IsClipped && pnlNumbers.Visible)
			{
				// Column widths are 70% for the label and 15% less two Offsets for each of the
				// other two. Example: textWidth 600 with an Offset of 5 gives 420, 80 and 80.
				int textNumbW = ( textWidth * 70 ) / 100;
				int textNumv1W = ( textWidth * 15 ) / 100 - (2 * Offset);
				int textNumv2W = ( textWidth * 15 ) / 100 - (2 * Offset);

				// Iterating dataTbl keeps the table order, which htNumbers does not preserve.
				foreach(DataRow dr in dataTbl.Rows)
				{
					NumberValue nv = (NumberValue)htNumbers[dr["Key"].ToString()];

					int hNumb = Printing.PrintString(g, nv.NumberText, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight , textNumbW, avHeight), LabelFont, ref IsClipped);
					int hNumv1 = Printing.PrintString(g, nv.Number, new Rectangle(p.X + 2 * Offset + textNumbW, p.Y + Offset + PrintHeight , textNumv1W, avHeight), TextFont, (int)StringAlignment.Center, ref IsClipped);
					int hNumv2 = Printing.PrintString(g, "(брой)", new Rectangle(p.X + 2 * Offset + textNumbW + textNumv1W, p.Y + Offset + PrintHeight , textNumv2W, avHeight), TextFont, (int)StringAlignment.Center, ref IsClipped);

					// Each row advances by the tallest of its three cells, so wrapped labels do
					// not overlap the next row.
					PrintHeight += Utils.Max(hNumb, hNumv1, hNumv2);
					avHeight -= Utils.Max(hNumb, hNumv1, hNumv2);

					if (IsClipped)
					{
						// Printing stops at the first clipped row.
						break;
					}
				}

			}

			PrintHeight += PrintHeight>0?Offset:0;

			// Unlike NumberDateControl, the border is drawn without checking HasBorder.
			Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);

		}		


		#region Dispose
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
		#endregion 
 
		#region InitializeComponent
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlNumbers = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(16, 176);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.TabIndex = 2;
			// 
			// pnlNumbers
			// 
			this.pnlNumbers.Location = new System.Drawing.Point(16, 224);
			this.pnlNumbers.Name = "pnlNumbers";
			this.pnlNumbers.Size = new System.Drawing.Size(816, 100);
			this.pnlNumbers.TabIndex = 3;
			// 
			// MultiNumberControl
			// 
			this.Controls.Add(this.pnlNumbers);
			this.Controls.Add(this.lblTitle);
			this.Name = "MultiNumberControl";
			this.Size = new System.Drawing.Size(880, 360);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.pnlNumbers, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
