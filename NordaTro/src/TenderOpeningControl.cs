/*
 * A WinForms section for entering when and where tenders are opened: a date, a time and a place,
 * plus an optional yes/no answer on who may attend with a free-text list of persons. The
 * constructor builds the designer controls and adds a DateControl. SetProperties then picks label
 * texts and decides whether the person part exists, and SetFields attaches default values and one
 * error provider per field key. SetData and GetData move values in and out under the same keys,
 * ValidateData adds cross-field rules on top of the providers, and ControlLoad and Print lay the
 * same controls out on screen and on paper. SetProperties must run before SetFields, because the
 * YesNo provider needs the yn control that SetProperties creates.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro
{
	/// <summary>
	/// Summary description for TenderOpeningControl.
	/// </summary>
	public class TenderOpeningControl : NordaTro.BaseControl
	{
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.TextBox txtTime;
        private System.Windows.Forms.Label lblPlace;
        private System.Windows.Forms.TextBox txtPlace;
        private System.Windows.Forms.Label lblYesNoTitle;
        private System.Windows.Forms.TextBox txtPerson;
        /// <summary>
        /// Graphics passed to the constructor and used by ControlLoad to measure label text; Print
        /// takes its own Graphics parameter, which shadows this field.
        /// </summary>
        private System.Drawing.Graphics g;
        private NordaTro.CustomControls.DateControl date;
        /// <summary>
        /// Created only when the person part is shown, so every use below is guarded by
        /// hidePersonContent.
        /// </summary>
        private NordaTro.CustomControls.YesNoGroup yn;
        private System.Windows.Forms.Label lblPersonInfo;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Field definitions keyed "Date", "Time", "Place", "YesNo" and "Person", replaced by the
        /// caller's table in SetFields; GetData returns only the keys present here.
        /// </summary>
        private Hashtable htFields = new Hashtable();
        /// <summary>
        /// Set once by SetProperties from the "HidePerson" property; layout, printing, data
        /// transfer and validation all skip the yes/no group and persons when it is true.
        /// </summary>
        private bool hidePersonContent = false;

		public TenderOpeningControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			// Must come first, since SetProperties and SetFields write to the designer-created
			// labels and text boxes.
			InitializeComponent();

            this.g = g;
            date = new DateControl();
            date.TabStop = false;
            this.Controls.Add(date);
            // Index 0 puts the runtime-added date control at the top of the z-order, above the
            // designer controls.
            this.Controls.SetChildIndex(date, 0);

			// Properties
			SetProperties(htProperties);
			// Fields
			SetFields(htFields);
		}

		/// <summary>
		/// Reads display options from the property table; the first matching branch sets default
		/// wording, and later keys can override it.
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
            // "ES_Specific" equal to "1" selects the alternative wording for the place and persons
            // labels; any other value, or no key, keeps the second wording.
            if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
            {
                lblPlace.Text = "(в приложимите случаи) Място:";
                lblYesNoTitle.Text = "Лица, които са оправомощени да присъстват при отварянето на офертите (в приложимите случаи)";
            }
            else
            {
                lblPlace.Text = "Място (когато е приложимо):";
                lblYesNoTitle.Text = "Лица, които могат да присъстват при отварянето на офертите (когато е приложимо)";
            }

            // Заглавие на секцията
            if (htProperties.ContainsKey("Title"))
			{
                lblTitle.Text = htProperties["Title"].ToString();
			}
            // Applied after the ES_Specific choice, so a "PlaceLabel" value always wins over
            // either built-in place text.
            if(htProperties.ContainsKey("PlaceLabel"))
            {
                lblPlace.Text = htProperties["PlaceLabel"].ToString();
            }

            // Скрива полетата,свързани с лицата оправомощени за присъствие
            if (htProperties.ContainsKey("HidePerson") && htProperties["HidePerson"].ToString().Equals("1"))
            {
                // Hiding only makes the three person controls invisible; yn is never created in
                // this branch, which is why later code checks this flag before touching yn.
                hidePersonContent = true;
                lblYesNoTitle.Visible = false;
                txtPerson.Visible = false;
                lblPersonInfo.Visible = false;
            }
            else
            {
                yn = new YesNoGroup();
                // The group is created with its clear link shown, so the user can return the
                // answer to NotSelected.
                yn.showClearLink();
                yn.TabStop = false;
                this.Controls.Add(yn);
                this.Controls.SetChildIndex(yn, 0);
            }

            // Only makes the extra label visible; ControlLoad and Print lay out or print it only
            // inside their branches for a shown person part.
            if (htProperties.ContainsKey("ShowPersonInfo") && htProperties["ShowPersonInfo"].ToString() == "1")
            {
                lblPersonInfo.Visible = true;
            }

		}

		/// <summary>
		/// Each field key present gets an error provider under the same key, YesNo only while
		/// persons are shown. ValidateData later looks providers up by these keys, so "Date",
		/// "Time" and "Person" are expected whenever their checks run.
		/// </summary>
		private void SetFields(Hashtable htFlds)
		{
			// Kept by reference, so GetData later reads the same table the caller passed in.
			htFields = htFlds;


			FieldData fld;
			if (htFields.ContainsKey("Date"))
			{
				fld = (FieldData)htFields["Date"];
				// Date and Time keep their current value when DefValue is null, while Place and
				// Person below assign DefValue directly.
				if (fld.DefValue != null)
				{
					date.Value = fld.DefValue;
				}
				ErrorProviderControl err = new ErrorProviderControl(this, date);
				err.Required = !fld.Optional;
				err.FieldName = fld.Name;
				errProviders.Add("Date", err);
			}

			if (htFields.ContainsKey("Time"))
			{
				fld = (FieldData)htFields["Time"];
				if (fld.DefValue != null)
				{
					txtTime.Text = fld.DefValue;
				}
				ErrorProviderControl err = new ErrorProviderControl(this, txtTime);
				err.Required = !fld.Optional;
				err.FieldName = fld.Name;
				errProviders.Add("Time", err);
			}

			if (htFields.ContainsKey("Place"))
			{
				fld = (FieldData)htFields["Place"];
				txtPlace.Text = fld.DefValue;
				ErrorProviderControl err = new ErrorProviderControl(this, txtPlace);
				err.Required = !fld.Optional;
				err.FieldName = fld.Name;
				errProviders.Add("Place", err);
			}

			if (htFields.ContainsKey("YesNo") && !hidePersonContent)
			{
				fld = (FieldData)htFields["YesNo"];
				ErrorProviderControl err = new ErrorProviderControl(this, yn);
				err.Required = !fld.Optional;
				err.FieldName = fld.Name;
				errProviders.Add("YesNo", err);
                // The default is matched against the enum's integer as text, so only the strings
                // for Yes or No select an answer; any other value leaves yn as it is.
                if (fld.DefValue == ((int)YesNo.Yes).ToString())
                {
                    yn.Value = YesNo.Yes;
                }
                if (fld.DefValue == ((int)YesNo.No).ToString())
                {
                    yn.Value = YesNo.No;
                }
			}

			if (htFields.ContainsKey("Person"))
			{
				fld = (FieldData)htFields["Person"];
				txtPerson.Text = fld.DefValue;
				ErrorProviderControl err = new ErrorProviderControl(this, txtPerson);
				err.Required = !fld.Optional;
				err.FieldName = fld.Name;
				errProviders.Add("Person", err);
			}
		}

        #region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.lblPlace = new System.Windows.Forms.Label();
            this.txtPlace = new System.Windows.Forms.TextBox();
            this.lblYesNoTitle = new System.Windows.Forms.Label();
            this.txtPerson = new System.Windows.Forms.TextBox();
            this.lblPersonInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(416, 16);
            this.lblTitle.TabIndex = 0;
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(8, 24);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(40, 16);
            this.lblDate.TabIndex = 1;
            this.lblDate.Text = "Дата:";
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(224, 24);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(32, 16);
            this.lblTime.TabIndex = 2;
            this.lblTime.Text = "Час:";
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(256, 24);
            this.txtTime.MaxLength = 6;
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(72, 20);
            this.txtTime.TabIndex = 3;
            // 
            // lblPlace
            // 
            this.lblPlace.Location = new System.Drawing.Point(8, 48);
            this.lblPlace.Name = "lblPlace";
            this.lblPlace.Size = new System.Drawing.Size(160, 16);
            this.lblPlace.TabIndex = 4;
            this.lblPlace.Text = "Място (в приложимите случаи):";
            // 
            // txtPlace
            // 
            this.txtPlace.Location = new System.Drawing.Point(168, 48);
            this.txtPlace.MaxLength = 4000;
            this.txtPlace.Name = "txtPlace";
            this.txtPlace.Size = new System.Drawing.Size(408, 20);
            this.txtPlace.TabIndex = 5;
            // 
            // lblYesNoTitle
            // 
            this.lblYesNoTitle.Location = new System.Drawing.Point(8, 72);
            this.lblYesNoTitle.Name = "lblYesNoTitle";
            this.lblYesNoTitle.Size = new System.Drawing.Size(456, 16);
            this.lblYesNoTitle.TabIndex = 6;
            this.lblYesNoTitle.Text = "Лица, които са оправомощени да присъстват при отварянето на офертите (в приложим" +
    "ите случаи)";
            // 
            // txtPerson
            // 
            this.txtPerson.Location = new System.Drawing.Point(8, 88);
            this.txtPerson.MaxLength = 4000;
            this.txtPerson.Multiline = true;
            this.txtPerson.Name = "txtPerson";
            this.txtPerson.Size = new System.Drawing.Size(568, 40);
            this.txtPerson.TabIndex = 7;
            // 
            // lblPersonInfo
            // 
            this.lblPersonInfo.Location = new System.Drawing.Point(7, 194);
            this.lblPersonInfo.Name = "lblPersonInfo";
            this.lblPersonInfo.Size = new System.Drawing.Size(560, 16);
            this.lblPersonInfo.TabIndex = 8;
            this.lblPersonInfo.Text = "(ако да) Допълнителна информация относно оправомощените лица и процедурата на от" +
    "варяне:";
            this.lblPersonInfo.Visible = false;
            // 
            // TenderOpeningControl
            // 
            this.Controls.Add(this.lblPersonInfo);
            this.Controls.Add(this.txtPerson);
            this.Controls.Add(this.txtPlace);
            this.Controls.Add(this.lblPlace);
            this.Controls.Add(this.lblYesNoTitle);
            this.Controls.Add(this.txtTime);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblTitle);
            this.Name = "TenderOpeningControl";
            this.Size = new System.Drawing.Size(824, 388);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblDate, 0);
            this.Controls.SetChildIndex(this.lblTime, 0);
            this.Controls.SetChildIndex(this.txtTime, 0);
            this.Controls.SetChildIndex(this.lblYesNoTitle, 0);
            this.Controls.SetChildIndex(this.lblPlace, 0);
            this.Controls.SetChildIndex(this.txtPlace, 0);
            this.Controls.SetChildIndex(this.txtPerson, 0);
            this.Controls.SetChildIndex(this.lblPersonInfo, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Writes each value whose key is present in htData, whether or not that key is in
		/// htFields; a missing key leaves the control unchanged.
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
			if(htData.ContainsKey("YesNo") && !hidePersonContent)
			{
                // Same matching as SetFields: only the integer strings of Yes and No set the
                // group, so an empty string does not clear an existing answer.
                if (htData["YesNo"].ToString() == ((int)YesNo.Yes).ToString())
				{
                    yn.Value = YesNo.Yes;
				}
				if(htData["YesNo"].ToString() == ((int)YesNo.No).ToString())
				{
                    yn.Value = YesNo.No;
				}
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
		/// Builds a fresh table holding only the configured fields, read straight from the
		/// controls, so the output keys mirror what SetFields set up.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable htTemp = new Hashtable();
			if(htFields.ContainsKey("Date"))
			{
				htTemp.Add("Date", date.Value);
			}
			if(htFields.ContainsKey("Time"))
			{
				htTemp.Add("Time", txtTime.Text);
			}
			if(htFields.ContainsKey("YesNo") && !hidePersonContent)
			{
                // NotSelected is written as an empty string, otherwise the enum's integer as text;
                // for example Yes becomes ((int)YesNo.Yes).ToString(), which SetData matches on
                // the way back in.
                htTemp.Add("YesNo", (yn.Value == YesNo.NotSelected) ? "" : ((int)yn.Value).ToString());
			}
			if(htFields.ContainsKey("Place"))
			{
				htTemp.Add("Place", txtPlace.Text);
			}
			if(htFields.ContainsKey("Person"))
			{
				htTemp.Add("Person", txtPerson.Text);
			}

			return htTemp;
		}		

		/// <summary>
		/// Three passes in order: every provider's own Validate (such as required checks), then
		/// custom cross-field errors, then SetErrors on every provider to show the results. isValid
		/// becomes false if any step fails.
		/// </summary>
		public override bool ValidateData()
		{
			bool isValid = true;

			// Validate all required fields
			foreach (ErrorProviderControl err in errProviders.Values)
			{
				if (!err.Validate())
				{
					isValid = false;
				}
			}

			// Validate date
            if (date.Value.Length > 0 && Utils.IsBeforeToday(date.Value))
			{
                // A date before today is a blocking error for ordinary users; for admins the same
                // message is added only as a warning and isValid stays true.
                if (!IsAdminUser)
                {
                    ((ErrorProviderControl)errProviders["Date"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errDateAfterToday"));
                    isValid = false;
                }
                else
                    ((ErrorProviderControl)errProviders["Date"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errDateAfterToday"), ErrorsType.Warning);
			}

            // The time format is checked only when something was typed; an empty time is left to
            // the provider's required check.
            if (txtTime.Text.Trim().Length > 0 && !Validation.IsTime(txtTime.Text))
			{
				((ErrorProviderControl)errProviders["Time"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDTIncorrectTime"));
				isValid = false;
			}

            if (!hidePersonContent)
            {
                // With no answer chosen there is no rule on the persons text; Yes requires it to
                // be non-blank and No requires it to be blank (after trimming).
                if (yn.Value != YesNo.NotSelected)
                {
                    if (yn.Value == YesNo.Yes)
                    {
                        if (txtPerson.Text.Trim().Length == 0)
                        {
                            ((ErrorProviderControl)errProviders["Person"]).AddCustomError(ResMan.GetString("errFldYes"));
                            isValid = false;
                        }
                    }
                    if (yn.Value == YesNo.No)
                    {
                        if (txtPerson.Text.Trim().Length > 0)
                        {
                            ((ErrorProviderControl)errProviders["Person"]).AddCustomError(ResMan.GetString("errFldNo"));
                            isValid = false;
                        }
                    }
                }
            }
			// Validate all errors, wich carry on from external validation
			foreach (ErrorProviderControl err in errProviders.Values)
			{
				// Runs after all custom errors are added, so each provider shows its required and
				// cross-field messages together.
				err.SetErrors();
			}

			return isValid;
		}

        /// <summary>
        /// Prints top to bottom: PrintHeight is the height used so far and h the height still free.
        /// After each block the two are adjusted, and nothing further is printed once IsClipped is
        /// set.
        /// </summary>
        public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
        {
            int h = Height; // изчерпан ресурс от височината на страницата за печат
            int headerWidth = Width - 2 * Offset;

            IsClipped = false;
            PrintHeight = 0;

            int maxWidthText = headerWidth;
            int PStart = Printing.PrintString(g, lblTitle.Text, new Rectangle(P.X + Offset, P.Y + Offset,
                maxWidthText, h), LabelFontBold, ref IsClipped);
            PrintHeight += PStart;
            h -= PStart;

            if (!IsClipped)
            {
                StringBuilder sBuildr = new StringBuilder();
                sBuildr.Append(lblDate.Text);
                sBuildr.Append(" ");
                sBuildr.Append(TELVEVEL.Common.Utils.getPrintString(date.PrintValue.ToString()));

                int P1 = Printing.PrintString(g, sBuildr.ToString(),
                    new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, headerWidth, h), LabelFont, ref IsClipped);

                StringBuilder sBuildr2 = new StringBuilder();
                sBuildr2.Append(lblTime.Text);
                sBuildr2.Append(" ");
                sBuildr2.Append(TELVEVEL.Common.Utils.getPrintString(txtTime.Text));
                SizeF printStringSize = g.MeasureString(sBuildr2.ToString(), TextFont);
                // Right-aligns the time text inside the header width: with P.X 0, Width 600 and
                // Offset 10, headerWidth is 580, and a measured width of 80 gives xT 500.
                int xT = P.X + headerWidth - (int)printStringSize.Width;

                int P2 = Printing.PrintString(g, sBuildr2.ToString(), new Rectangle(xT,
                P.Y + Offset + PrintHeight, (int)printStringSize.Width + Offset, h), LabelFont, ref IsClipped);

                // Date and time share one row, so only the date block's height P1 plus one Offset
                // is added; the time block's height P2 is not counted.
                PrintHeight = PrintHeight + P1 + Offset;
                h = h - P1 - Offset;


                if (!IsClipped)
                {
                    StringBuilder sBuildr4 = new StringBuilder();
                    sBuildr4.Append(lblPlace.Text);
                    sBuildr4.Append(" ");
                    sBuildr4.Append(TELVEVEL.Common.Utils.getPrintString(txtPlace.Text));
                    int P4 = Printing.PrintString(g, sBuildr4.ToString(), new Rectangle(P.X + Offset,
                        P.Y + Offset + PrintHeight, headerWidth, h), LabelFont, ref IsClipped);
                    PrintHeight += P4;
                    h -= P4;

                    if (!IsClipped)
                    {
                        if (!hidePersonContent)
                        {
                            int P5;

                            maxWidthText = headerWidth;
                            // The yes/no box is drawn GroupYesNoOffset from the right edge, and
                            // the title beside it is narrowed by the same amount so its text does
                            // not run under the box.
                            Printing.PrintYesNoGroup(g, new Point(P.X + Width - GroupYesNoOffset, 
                                P.Y + Offset + PrintHeight), yn.Value);

                            maxWidthText = headerWidth - GroupYesNoOffset;
                            P5 = Printing.PrintString(g, lblYesNoTitle.Text, new Rectangle(P.X + Offset,
                                P.Y + Offset + PrintHeight, maxWidthText, h), LabelFontBold, ref IsClipped);
                            PrintHeight += P5; 
                            h -= P5;

                            if (!IsClipped)
                            {
                                if (lblPersonInfo.Visible)
                                {
                                    int P6 = Printing.PrintString(g, lblPersonInfo.Text, new Rectangle(P.X + Offset,
                                        P.Y + Offset + PrintHeight, headerWidth, h), LabelFont, ref IsClipped);
                                    PrintHeight += P6;
                                    h -= P6;
                                }
                                if (!IsClipped)
                                {
                                    int P7 = Printing.PrintString(g, txtPerson.Text, new Rectangle(P.X + Offset,
                                        P.Y + Offset + PrintHeight, headerWidth, h), TextFont, 2, ref IsClipped);
                                    PrintHeight += P7;
                                    h -= P7;
                                }
                            }
                        }
                    }
                }
            }

            // Bottom padding is added only when something was printed, then the frame is drawn
            // from TopOffset down to the final height.
            PrintHeight += PrintHeight > 0 ? Offset : 0;
            Printing.PrintRectangle(g, P.X, P.Y + TopOffset, Width, PrintHeight - TopOffset);
        }

		/// <summary>
		/// Lays out a 700-pixel column starting at x 20, so right-aligned items end at x 720.
		/// ControlHeight is the running vertical position, and each row adds its height plus a gap.
		/// BaseDraw is called with the final total.
		/// </summary>
		public override void ControlLoad()
		{
			int iWidth = 700;
            ControlHeight = 20;

			// Заглавие
			Font fTemp = new Font(this.Font, FontStyle.Bold);
			// Measuring against the 700-pixel width wraps long titles, so the label height covers
			// every wrapped line.
			SizeF TitleSize = g.MeasureString(lblTitle.Text, fTemp, iWidth);
			this.lblTitle.Font = fTemp;
			this.lblTitle.Size = new Size(iWidth, (int)TitleSize.Height);
			this.lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight += this.lblTitle.Height + 10;

			fTemp = new Font(this.Font, FontStyle.Regular);
			// Дата
			SizeF DateSize = g.MeasureString(lblDate.Text, Font);
			this.lblDate.Size = new Size((int)DateSize.Width, (int)DateSize.Height);
			this.lblDate.Location = new System.Drawing.Point(20, ControlHeight);

			this.date.Location = new System.Drawing.Point(20 + (int)DateSize.Width, ControlHeight);

			// Час
			int pos = 720 - this.txtTime.Width; 
			// The time box's right edge sits at 720, and its label is placed 10 pixels to its
			// left.
			this.txtTime.Location = new System.Drawing.Point(pos, ControlHeight);
			SizeF TimeSize = g.MeasureString(lblTime.Text, Font);
			this.lblTime.Size = new Size((int)TimeSize.Width, (int)TimeSize.Height);
			this.lblTime.Location = new System.Drawing.Point(pos - (int)TimeSize.Width - 10, ControlHeight);

			ControlHeight += txtTime.Height + 10;

			// Място
			SizeF PlaceSize = g.MeasureString(lblPlace.Text, fTemp, iWidth);
			this.lblPlace.Font = fTemp;
			this.lblPlace.Size = new Size((int)PlaceSize.Width + 10, (int)PlaceSize.Height);
			this.lblPlace.Location = new Point(20, ControlHeight + 3);

			int pos1 = 20 + this.lblPlace.Width;
			// The width iWidth - pos1 + 20 makes the box end at x 720 whatever the label width:
			// pos1 + (700 - pos1 + 20) = 720.
			this.txtPlace.Size = new Size(iWidth - pos1 + 20, ControlHeight);
			this.txtPlace.Location = new Point(pos1, ControlHeight);
			ControlHeight += lblPlace.Height + 10;

            if (!hidePersonContent)
            {
                // Лица, които са оправомощени да присъстват при отварянето на офертите
                SizeF YesNoTitleSize = g.MeasureString(lblYesNoTitle.Text, fTemp, iWidth);
                this.lblYesNoTitle.Font = fTemp;
                this.lblYesNoTitle.Size = new Size(iWidth, (int)YesNoTitleSize.Height);
                this.lblYesNoTitle.Location = new Point(20, ControlHeight + 10);

                // да/не
                int posLeft = 720 - yn.Width;
                // The yes/no group is right-aligned at x 720, on the same row as its title.
                yn.Location = new System.Drawing.Point(posLeft, ControlHeight + 10);

                ControlHeight += lblYesNoTitle.Height + 20;

                if (lblPersonInfo.Visible)
                {
                    SizeF PersonInfo = g.MeasureString(lblPersonInfo.Text, fTemp, iWidth);
                    this.lblPersonInfo.Font = fTemp;
                    this.lblPersonInfo.Size = new Size((int)PersonInfo.Width + 10, (int)PersonInfo.Height);
                    this.lblPersonInfo.Location = new Point(20, ControlHeight);
                    ControlHeight += lblPersonInfo.Height + 20;
                }

                // Текстово поле за посочване на лица
                this.txtPerson.Size = new Size(700, 48);
                this.txtPerson.Location = new Point(20, ControlHeight);
                ControlHeight += this.txtPerson.Height + 10;
            }

            ControlHeight += 20;
			
			// Runs last, after ControlHeight holds the total height of every row laid out above.
			BaseDraw();
		}
	}
}
