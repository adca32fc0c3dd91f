/*
 * Builds a WinForms panel for entering a duration as months, as days, or as a start and end date,
 * with an optional award date and an optional choice between a dated and an unlimited term. The
 * constructor fills the designer labels and adds the date controls. It then applies label texts
 * and flags from a properties table, and builds controls and ErrorProviderControl entries from a
 * fields table keyed by field name. ControlLoad must run afterwards: it measures texts with the
 * stored Graphics and stacks the rows, accumulating ControlHeight. SetData and GetData move values
 * through hashtables under the same keys, ValidateData adds cross-field rules to the per-field
 * checks, and Print renders the same rows.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using NordaTro.CustomControls;
using TELVEVEL.Common;

namespace NordaTro
{

	/// <summary>
	/// The control's shape is fixed at construction. The AwardDate, Months, Days, StartDate,
	/// EndDate and Indefinite keys in the fields table decide which controls exist, which error
	/// providers are registered, and which rows are laid out and printed.
	/// </summary>
	public class IIIDatesControl : BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblHeaderText;
		private System.Windows.Forms.Label lblAward;
		private System.Windows.Forms.Label lblMonths;
		private System.Windows.Forms.TextBox txtMonths;
		private System.Windows.Forms.Label lblDays;
		private System.Windows.Forms.TextBox txtDays;
		private System.Windows.Forms.Label lblRemark;
		private System.Windows.Forms.Label lblFooterText;
		private System.Windows.Forms.Label lblStart;
		private System.Windows.Forms.Label lblEnd;

		/// <summary>
		/// Graphics handed in by the constructor and used only in ControlLoad to measure label
		/// texts, so it must still be usable when ControlLoad runs.
		/// </summary>
		private System.Drawing.Graphics g;

		/// <summary>
		/// Created only in SetFields when the AwardDate field is configured, so it stays null
		/// otherwise; code that reads it is guarded by hasAward or by the AwardDate key.
		/// </summary>
		private NordaTro.CustomControls.DateControl dcAward;
		private NordaTro.CustomControls.DateControl dcStart;
		private NordaTro.CustomControls.DateControl dcEnd;

		/// <summary>
		/// rb1 and rb2 exist only when the Indefinite field is configured: rb1 selects a dated term
		/// with the start and end dates enabled, and rb2 selects the unlimited term. Other code
		/// tests them for null before use.
		/// </summary>
		private NordaTro.CustomControls.RadioButton2 rb1;
		private NordaTro.CustomControls.RadioButton2 rb2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region [...] Variables

		// data fields
		bool hasAward = false;
		/// <summary>
		/// Set from the IsMandatory property; when true, ValidateData requires at least one of
		/// months, days, start date or end date to be filled.
		/// </summary>
		bool isMandatory = false;
		/// <summary>
		/// Defaults to true, so dates in the past are reported unless the IsAfterToday property is
		/// present and not "1".
		/// </summary>
		bool isAfterToday = true;
		/// <summary>
		/// Replaced by the table passed to SetFields; GetData uses its keys to decide which values
		/// to return.
		/// </summary>
		Hashtable htFields = new Hashtable();
		#endregion

		#region [...] Constructor
		/// <summary>
		/// The fields table maps each key to a FieldData whose DefValue, MaxLength, Optional and
		/// Name configure the matching control and its error provider.
		/// </summary>
		public IIIDatesControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();

			this.g = g;

			// The start and end date controls are created for every configuration, and before
			// SetFields, which assigns their default values and error providers; SetChildIndex 0
			// brings each to the front of the z-order.
			this.dcStart = new NordaTro.CustomControls.DateControl();
			this.dcStart.TabStop = false;
			this.Controls.Add(this.dcStart);
			this.Controls.SetChildIndex(this.dcStart, 0);

			this.dcEnd = new NordaTro.CustomControls.DateControl();
			this.dcEnd.TabStop = false;
			this.Controls.Add(this.dcEnd);
			this.Controls.SetChildIndex(this.dcEnd, 0);

			// Properties set label texts and flags first, then fields create the optional
			// controls. In Indefinite mode SetFields hides several of the labels just filled, and
			// ControlLoad and PrintContent later test that visibility.
			this.SetProperties(htProperties);
			this.SetFields(htFields);
		}

		#endregion

		#region [...] Logic

		/// <summary>
		/// Applies the label texts and flags given in the properties table.
		/// </summary>
		/// <param name="htProperties"></param>
		private void SetProperties(Hashtable htProperties)
		{
			// Either specific flag equal to "1" picks one wording set for the three duration
			// labels, otherwise the other set is used. Both replace the designer text of lblMonths
			// and lblRemark, and the DaysText, MonthsText and AddDateText properties below
			// override whichever set was chosen.
			if ((htProperties.ContainsKey("ES_Specific") && (htProperties["ES_Specific"].ToString() == "1"))
				|| (htProperties.ContainsKey("MIL_Specific") && (htProperties["MIL_Specific"].ToString() == "1")))
			{
				this.lblDays.Text = "или в дни";
				this.lblMonths.Text = "Продължителност в месеци:";
				this.lblRemark.Text = "(считано от възлагането на поръчката)";
			}
			else
			{
				this.lblDays.Text = "или дни";
				this.lblMonths.Text = "Срок на изпълнение в месеци:";
				this.lblRemark.Text = "(от сключване на договора)";
			}

			if (htProperties.ContainsKey("Title"))
			{
				this.lblTitle.Text = htProperties["Title"].ToString();
			}
			if (htProperties.ContainsKey("HeaderText"))
			{
				this.lblHeaderText.Text = htProperties["HeaderText"].ToString();
			}
			if (htProperties.ContainsKey("AwardText"))
			{
				this.lblAward.Text = htProperties["AwardText"].ToString();
			}
			if (htProperties.ContainsKey("FooterText"))
			{
				this.lblFooterText.Text = htProperties["FooterText"].ToString();
			}
			if (htProperties.ContainsKey("StartText"))
			{
				this.lblStart.Text = htProperties["StartText"].ToString();
			}
			if (htProperties.ContainsKey("EndText"))
			{
				this.lblEnd.Text = htProperties["EndText"].ToString();
			}
			if (htProperties.ContainsKey("DaysText"))
			{
				this.lblDays.Text = htProperties["DaysText"].ToString();
			}
			if (htProperties.ContainsKey("MonthsText"))
			{
				this.lblMonths.Text = htProperties["MonthsText"].ToString();
			}
			if (htProperties.ContainsKey("AddDateText"))
			{
				this.lblRemark.Text = htProperties["AddDateText"].ToString();
			}
			// Only the exact string "1" turns the flag on; any other value leaves it false.
			if (htProperties.ContainsKey("IsMandatory") && htProperties["IsMandatory"].ToString().Equals("1"))
			{
				this.isMandatory = true;
			}
			if (htProperties.ContainsKey("IsAfterToday"))
			{
				// Unlike IsMandatory, the presence of the key decides here: any value other than
				// "1" turns the past-date check off.
				this.isAfterToday = htProperties["IsAfterToday"].ToString().Equals("1");	
			}
		}

		/// <summary>
		/// Creates the field controls and their error providers from the fields table.
		/// </summary>
		/// <param name="htFlds"></param>
		private void SetFields(Hashtable htFlds)
		{
			this.htFields = htFlds;

			FieldData FD;

			if (this.htFields.ContainsKey("AwardDate"))
			{
				FD = (FieldData)this.htFields["AwardDate"];

				this.dcAward = new NordaTro.CustomControls.DateControl();
				this.dcAward.TabStop = false;
				this.Controls.Add(this.dcAward);
				this.Controls.SetChildIndex(this.dcAward, 0);

				// A null default leaves the date control as created.
				if (FD.DefValue != null) this.dcAward.Value=FD.DefValue;

				// Each configured field gets an ErrorProviderControl in errProviders under the
				// same key as in the fields table. ValidateData looks providers up by these keys,
				// and FieldName feeds the messages it formats.
				ErrorProviderControl EPC=new ErrorProviderControl(this, this.dcAward);
				EPC.Required = !FD.Optional;
				EPC.FieldName = FD.Name;
				this.errProviders.Add("AwardDate", EPC);

				// Always true here because the enclosing check already found the key; without an
				// AwardDate field hasAward keeps its false default.
				this.hasAward = this.htFields.ContainsKey("AwardDate");
			}

			if (this.htFields.ContainsKey("Months"))
			{
				FD = (FieldData)this.htFields["Months"];
				if (FD.DefValue != null) this.txtMonths.Text = FD.DefValue;
				// A MaxLength of zero or less keeps the designer limits of 4 characters for months
				// and 5 for days.
				if (FD.MaxLength > 0) this.txtMonths.MaxLength = FD.MaxLength;

				ErrorProviderControl EPC=new ErrorProviderControl(this, this.txtMonths);
				// Positive is set for the two numeric fields only, not for the dates.
				EPC.Positive = true;
				EPC.Required = !FD.Optional;
				EPC.FieldName = FD.Name;
				this.errProviders.Add("Months", EPC);
			}

			if (this.htFields.ContainsKey("Days"))
			{
				FD = (FieldData)this.htFields["Days"];
				if (FD.DefValue != null) this.txtDays.Text = FD.DefValue;
				if (FD.MaxLength > 0) this.txtDays.MaxLength = FD.MaxLength;

				ErrorProviderControl EPC=new ErrorProviderControl(this, this.txtDays);
				EPC.Positive = true;
				EPC.Required = !FD.Optional;
				EPC.FieldName = FD.Name;
				this.errProviders.Add("Days", EPC);
			}

			if (this.htFields.ContainsKey("StartDate"))
			{
				FD = (FieldData)this.htFields["StartDate"];
				if (FD.DefValue != null)
				{
					this.dcStart.Value=FD.DefValue;
				}

				ErrorProviderControl EPC=new ErrorProviderControl(this, this.dcStart);
				EPC.Required = !FD.Optional;
				EPC.FieldName = FD.Name;
				this.errProviders.Add("StartDate", EPC);
			}

			if (this.htFields.ContainsKey("EndDate"))
			{
				FD = (FieldData)this.htFields["EndDate"];
				if (FD.DefValue != null)
				{
					this.dcEnd.Value=FD.DefValue;
				}

				ErrorProviderControl EPC=new ErrorProviderControl(this, this.dcEnd);
				EPC.Required = !FD.Optional;
				EPC.FieldName = FD.Name;
				this.errProviders.Add("EndDate", EPC);
			}


			// In Indefinite mode the months and days row, the remark and the footer are hidden.
			// Both dates start disabled until rb1 is chosen through rb_CheckedChanged, and
			// PrintContent and ControlLoad skip the hidden rows by testing Visible.
			if (this.htFields.ContainsKey("Indefinite"))
			{
				FD = (FieldData)this.htFields["EndDate"];
				
				// radio buttons
				this.rb1 = new NordaTro.CustomControls.RadioButton2();
				// rb1 has no text; ControlLoad places it at x=20 beside the start row, whose label
				// serves as its caption.
				this.rb1.Text = "";
				this.rb1.AutoSize = false;
				// Both buttons share one handler, which Dispose detaches again.
				this.rb1.CheckedChanged +=new EventHandler(this.rb_CheckedChanged);
				this.Controls.Add(this.rb1);
				this.Controls.SetChildIndex(this.rb1, 0);
				
				this.rb2 = new NordaTro.CustomControls.RadioButton2();
				this.rb2.Text = "Неограничен срок на действие";
				this.rb2.AutoSize = false;
				this.rb2.CheckedChanged +=new EventHandler(this.rb_CheckedChanged);
				this.Controls.Add(this.rb2);
				this.Controls.SetChildIndex(this.rb2, 0);

				this.txtDays.Visible = false;				
				this.lblDays.Visible = false;				
				this.txtMonths.Visible = false;				
				this.lblMonths.Visible = false;
				this.lblRemark.Visible = false;
				this.lblFooterText.Visible = false;
				
				this.dcStart.Enabled = false;
				this.dcEnd.Enabled = false;				
			}


		}

		/// <summary>
		/// enable or disable start and end date controls depending on rb1 value, clear them when rb2 is checked
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event argumets</param>
		private void rb_CheckedChanged(object sender, EventArgs e)
		{
			// The handler reads both buttons rather than the sender, so it gives the same result
			// whichever button raised it.
			this.dcStart.Enabled = this.rb1.Checked;
			this.dcEnd.Enabled = this.rb1.Checked;

			if (this.rb2.Checked)
			{
				// Dates entered before switching to the unlimited term are cleared rather than
				// left behind the disabled controls.
				this.dcStart.Clear();
				this.dcEnd.Clear();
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

			// The handlers were attached only when both radio buttons were created, so they are
			// detached under the same condition.
			if (this.rb1 != null && this.rb2 != null)
			{
				this.rb1.CheckedChanged -= new EventHandler(this.rb_CheckedChanged);
				this.rb2.CheckedChanged -= new EventHandler(this.rb_CheckedChanged);
			}

			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.lblAward = new System.Windows.Forms.Label();
			this.lblMonths = new System.Windows.Forms.Label();
			this.txtMonths = new System.Windows.Forms.TextBox();
			this.lblDays = new System.Windows.Forms.Label();
			this.txtDays = new System.Windows.Forms.TextBox();
			this.lblRemark = new System.Windows.Forms.Label();
			this.lblFooterText = new System.Windows.Forms.Label();
			this.lblStart = new System.Windows.Forms.Label();
			this.lblEnd = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(28, 184);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(352, 16);
			this.lblTitle.TabIndex = 0;
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(28, 200);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.Size = new System.Drawing.Size(352, 16);
			this.lblHeaderText.TabIndex = 1;
			// 
			// lblAward
			// 
			this.lblAward.Location = new System.Drawing.Point(28, 224);
			this.lblAward.Name = "lblAward";
			this.lblAward.Size = new System.Drawing.Size(100, 16);
			this.lblAward.TabIndex = 2;
			// 
			// lblMonths
			// 
			this.lblMonths.Location = new System.Drawing.Point(20, 240);
			this.lblMonths.Name = "lblMonths";
			this.lblMonths.Size = new System.Drawing.Size(100, 16);
			this.lblMonths.TabIndex = 3;
			this.lblMonths.Text = "Срок на действие в месеци:";
			// 
			// txtMonths
			// 
			this.txtMonths.Location = new System.Drawing.Point(124, 240);
			this.txtMonths.MaxLength = 4;
			this.txtMonths.Name = "txtMonths";
			this.txtMonths.Size = new System.Drawing.Size(32, 21);
			this.txtMonths.TabIndex = 4;
			// 
			// lblDays
			// 
			this.lblDays.Location = new System.Drawing.Point(180, 240);
			this.lblDays.Name = "lblDays";
			this.lblDays.Size = new System.Drawing.Size(64, 16);
			this.lblDays.TabIndex = 5;
			this.lblDays.Text = "или дни";
			// 
			// txtDays
			// 
			this.txtDays.Location = new System.Drawing.Point(252, 240);
			this.txtDays.MaxLength = 5;
			this.txtDays.Name = "txtDays";
			this.txtDays.Size = new System.Drawing.Size(40, 21);
			this.txtDays.TabIndex = 6;
			// 
			// lblRemark
			// 
			this.lblRemark.Location = new System.Drawing.Point(324, 240);
			this.lblRemark.Name = "lblRemark";
			this.lblRemark.Size = new System.Drawing.Size(72, 16);
			this.lblRemark.TabIndex = 7;
			this.lblRemark.Text = "(считано от датата на възлагане на поръчката)";
			// 
			// lblFooterText
			// 
			this.lblFooterText.Location = new System.Drawing.Point(28, 264);
			this.lblFooterText.Name = "lblFooterText";
			this.lblFooterText.Size = new System.Drawing.Size(208, 16);
			this.lblFooterText.TabIndex = 8;
			// 
			// lblStart
			// 
			this.lblStart.Location = new System.Drawing.Point(28, 280);
			this.lblStart.Name = "lblStart";
			this.lblStart.Size = new System.Drawing.Size(100, 16);
			this.lblStart.TabIndex = 9;
			// 
			// lblEnd
			// 
			this.lblEnd.Location = new System.Drawing.Point(28, 296);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Size = new System.Drawing.Size(100, 16);
			this.lblEnd.TabIndex = 10;
			// 
			// IIIDatesControl
			// 
			this.Controls.Add(this.lblEnd);
			this.Controls.Add(this.lblStart);
			this.Controls.Add(this.lblFooterText);
			this.Controls.Add(this.lblRemark);
			this.Controls.Add(this.txtDays);
			this.Controls.Add(this.lblDays);
			this.Controls.Add(this.txtMonths);
			this.Controls.Add(this.lblMonths);
			this.Controls.Add(this.lblAward);
			this.Controls.Add(this.lblHeaderText);
			this.Controls.Add(this.lblTitle);
			this.Name = "IIIDatesControl";
			this.Size = new System.Drawing.Size(915, 409);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblHeaderText, 0);
			this.Controls.SetChildIndex(this.lblAward, 0);
			this.Controls.SetChildIndex(this.lblMonths, 0);
			this.Controls.SetChildIndex(this.txtMonths, 0);
			this.Controls.SetChildIndex(this.lblDays, 0);
			this.Controls.SetChildIndex(this.txtDays, 0);
			this.Controls.SetChildIndex(this.lblRemark, 0);
			this.Controls.SetChildIndex(this.lblFooterText, 0);
			this.Controls.SetChildIndex(this.lblStart, 0);
			this.Controls.SetChildIndex(this.lblEnd, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion


		#region [...] Public methods
		/// <summary>
		/// SetData
		/// </summary>
		/// <param name="htData">Хаштабле с данни за попълване</param>
		public override void SetData(Hashtable htData)
		{
			// A missing or null AwardDate leaves the award date as it was. Missing months, days,
			// start or end values reset those controls to empty, so values from earlier data do
			// not remain.
			if (htData.ContainsKey("AwardDate") && htData["AwardDate"] != null) this.dcAward.Value=htData["AwardDate"].ToString(); 
			if (htData.ContainsKey("Months") && htData["Months"] != null) this.txtMonths.Text=htData["Months"].ToString(); else this.txtMonths.Text="";
			if (htData.ContainsKey("Days") && htData["Days"] != null) this.txtDays.Text=htData["Days"].ToString(); else this.txtDays.Text="";
			if (htData.ContainsKey("StartDate") && htData["StartDate"] != null) this.dcStart.Value=htData["StartDate"].ToString(); else this.dcStart.Value="";
			if (htData.ContainsKey("EndDate") && htData["EndDate"] != null) this.dcEnd.Value=htData["EndDate"].ToString(); else this.dcEnd.Value="";
			
			// Indefinite "0" checks rb1 and "1" checks rb2. Any other value unchecks both, which
			// ValidateData then reports as a missing choice.
			if (htData.ContainsKey("Indefinite") && htData["Indefinite"] != null) 
			{
				this.rb1.Checked = htData["Indefinite"].ToString().Equals("0");
				this.rb2.Checked = htData["Indefinite"].ToString().Equals("1");
			}
		}

		/// <summary>
		///  Връща данните, попълнени в контролите
		/// </summary>
		/// <returns>Хаш таблица с попълнени данни.</returns>
		public override Hashtable GetData()
		{
			// Only keys configured in the fields table are returned, with values as entered.
			// Indefinite is "0" or "1" depending on the checked button and is left out when
			// neither is checked.
			Hashtable returnData=new Hashtable();

			if (this.htFields.ContainsKey("AwardDate")) returnData.Add("AwardDate", this.dcAward.Value);
			if (this.htFields.ContainsKey("Months")) returnData.Add("Months", this.txtMonths.Text);
			if (this.htFields.ContainsKey("Days")) returnData.Add("Days", this.txtDays.Text);
			if (this.htFields.ContainsKey("StartDate")) returnData.Add("StartDate", this.dcStart.Value);
			if (this.htFields.ContainsKey("EndDate")) returnData.Add("EndDate", this.dcEnd.Value);
			if (this.htFields.ContainsKey("Indefinite"))
			{
				if (this.rb1.Checked) returnData.Add("Indefinite", "0");
				if (this.rb2.Checked) returnData.Add("Indefinite", "1");
			}

			return returnData;
		}

		public override bool ValidateData()
		{
			bool returnValue = true;

			// Every provider validates even after one fails, so all field errors are collected
			// before the cross-field rules add custom errors. Nothing is shown until SetErrors
			// runs at the end.
			foreach (ErrorProviderControl ECP in this.errProviders.Values)
			{
				if (!ECP.Validate())
				{
					returnValue = false;
				}
			}

			// Dates are parsed with a copy of the current culture whose short date pattern comes
			// from the DateFormat resource, so the application's culture object itself is not
			// altered.
			System.Globalization.DateTimeFormatInfo DateFormat = (System.Globalization.DateTimeFormatInfo)Application.CurrentCulture.DateTimeFormat.Clone();
			DateFormat.ShortDatePattern = TELVEVEL.Common.Resources.ResMan.GetString("DateFormat");
			// Today stands in for a date left empty. Each comparison below also requires the
			// relevant text to be non-empty, so the default never decides a result.
			DateTime DtAward = DateTime.Today;
			DateTime DtStart = DateTime.Today;
			DateTime DtEnd = DateTime.Today;

			if (this.hasAward)
			{
				if (this.dcAward.Value.Length > 0)
				{
					DtAward = DateTime.Parse(this.dcAward.Value, DateFormat);

					// A past award date fails validation for ordinary users. For admin users the
					// same message is added as a warning, and returnValue is left unchanged.
					if (this.isAfterToday && DtAward < DateTime.Today) 
						if (!IsAdminUser)
						{
							((ErrorProviderControl)this.errProviders["AwardDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDTDateAfterToday"));
							returnValue = false;
						}
						else
						{
							((ErrorProviderControl)this.errProviders["AwardDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDTDateAfterToday"), TELVEVEL.Common.ErrorsType.Warning);
						}
						
				}
			}
			// When the radio buttons exist, one of them must be chosen, and choosing the dated
			// term makes both dates required; these errors go to the StartDate and EndDate
			// providers.
			if (this.rb1 != null && this.rb2 != null)
			{
				// дали това задължително поле RB1 OR RB2 е избрано
				if (!this.rb1.Checked && !this.rb2.Checked)
				{
					((ErrorProviderControl)this.errProviders["StartDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DRBRequired"));
					returnValue = false;
				}
				else
				{
					// щом е избрано RB1
					if (this.rb1.Checked)
					{
						if (this.dcStart.Value.Length == 0)
						{
							((ErrorProviderControl)this.errProviders["StartDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DDatesRequired"));
							returnValue = false;
						}

						if (this.dcEnd.Value.Length == 0)
						{
							((ErrorProviderControl)this.errProviders["EndDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DDatesRequired"));
							returnValue = false;
						}
					}
				}
			}

			// AND NOT OPTIONAL
			if (this.isMandatory)
			{
				// The check fails only when all four inputs are blank, putting errCtrl3DAtLeastOne
				// on the Days provider; a value in any one of them passes.
				if (this.txtMonths.Text.Trim().Length == 0 && this.txtDays.Text.Trim().Length == 0 && this.dcStart.Value.Length == 0 && this.dcEnd.Value.Length == 0)
				{
					((ErrorProviderControl)this.errProviders["Days"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DAtLeastOne"));
					returnValue = false;
				}
			}

			// Start and end are parsed only when entered; empty ones keep the Today default.
			if (this.dcStart.Value.Length>0) 
			{
				DtStart = DateTime.Parse(this.dcStart.Value, DateFormat);
			}

			if (this.dcEnd.Value.Length>0) 
			{
				DtEnd = DateTime.Parse(this.dcEnd.Value, DateFormat);
			}

			if (this.isAfterToday && this.dcStart.Value.Length > 0 && DtStart < DateTime.Today) 
			{
				if (!IsAdminUser)
				{
					((ErrorProviderControl)this.errProviders["StartDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDTDateAfterToday"));
					returnValue = false;
				}
				else
				{
					((ErrorProviderControl)this.errProviders["StartDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDTDateAfterToday"), TELVEVEL.Common.ErrorsType.Warning);
				}

			}

			if (this.isAfterToday && this.dcEnd.Value.Length > 0 && DtEnd < DateTime.Today) 
			{
				if (!IsAdminUser)
				{
					((ErrorProviderControl)this.errProviders["EndDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDTDateAfterToday"));
					returnValue = false;
				}
				else
				{
					((ErrorProviderControl)this.errProviders["EndDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDTDateAfterToday"), TELVEVEL.Common.ErrorsType.Warning);
				}
			}

			// When anything is filled, Utils.JustOne judges three flags: months, days, and the two
			// dates as one group, since start or end filled makes a single flag. If it rejects
			// them, every filled field gets errCtrl3DJustOne so each conflicting entry is marked.
			if ((this.txtMonths.Text.Trim().Length > 0 || this.txtDays.Text.Trim().Length > 0 || this.dcStart.Value.Length > 0 || this.dcEnd.Value.Length > 0) 
				&& !Utils.JustOne(this.txtMonths.Text.Trim().Length > 0, this.txtDays.Text.Trim().Length > 0, this.dcStart.Value.Length > 0 || this.dcEnd.Value.Length > 0))
			{
				if (this.txtMonths.Text.Trim().Length > 0) 
					((ErrorProviderControl)this.errProviders["Months"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DJustOne"));
				if (this.txtDays.Text.Trim().Length > 0) 
					((ErrorProviderControl)this.errProviders["Days"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DJustOne"));
				if (this.dcStart.Value.Length > 0) 
					((ErrorProviderControl)this.errProviders["StartDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DJustOne"));
				if (this.dcEnd.Value.Length > 0) 
					((ErrorProviderControl)this.errProviders["EndDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DJustOne"));
				returnValue = false;
			}
   
			// The end must fall strictly after the start. A start and end on the same day give
			// DtEnd <= DtStart and mark both dates with errCtrl3DRange.
			if (this.dcStart.Value.Length > 0 && this.dcEnd.Value.Length > 0 && DtEnd <= DtStart) 
			{
				((ErrorProviderControl)this.errProviders["StartDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DRange"));
				((ErrorProviderControl)this.errProviders["EndDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DRange"));
				returnValue = false;
			}

			// валидиране за предвиден ли е AwardDate
			if (this.hasAward)
			{
				// The start may not precede the award date. The message is formatted with the
				// FieldName of the StartDate and AwardDate providers, and for admin users it is
				// only a warning.
				if (this.dcStart.Value.Length > 0 && this.dcAward.Value.Length > 0 && DtStart < DtAward) 
				{
					if (!IsAdminUser) 
					{
					((ErrorProviderControl)this.errProviders["StartDate"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DDates"), ((ErrorProviderControl)this.errProviders["StartDate"]).FieldName, ((ErrorProviderControl)this.errProviders["AwardDate"]).FieldName));
						returnValue = false;
					} 
					else 
					{
					((ErrorProviderControl)this.errProviders["StartDate"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errCtrl3DDates"), ((ErrorProviderControl)this.errProviders["StartDate"]).FieldName, ((ErrorProviderControl)this.errProviders["AwardDate"]).FieldName), TELVEVEL.Common.ErrorsType.Warning);
					}
				}
			}
			// Errors, custom ones included, are displayed only here, after all rules have run.
			foreach (ErrorProviderControl ECP in this.errProviders.Values)
			{
				ECP.SetErrors();
			}
			return returnValue;
		}

		/// <summary>
		/// Print
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="P">Начална точка</param>
		/// <param name="Width">Ширина</param>
		/// <param name="Height">Височина</param>
		public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
		{
			// The horizontal Offset is removed on both sides before content is printed; the height
			// limit is passed on unchanged.
			int ControlMaxHeight = Height;
			int ControlMaxWidth = Width - 2 * this.Offset;

			// IsClipped and PrintHeight are reset for each print, then PrintContent adds the
			// height of each printed row.
			this.IsClipped = false;
			this.PrintHeight = 0;

			this.PrintContent(g, P, ControlMaxWidth, ControlMaxHeight);

			// Add any necessary final offset
			this.PrintHeight += this.PrintHeight > 0 ? this.Offset : 0;
			// Print separator box that is usually not clipped because control height should be pre-calculated
			if (this.HasBorder)
			{
				// The border starts TopOffset below P and is TopOffset shorter than the printed
				// height, so its bottom edge lies at P.Y + PrintHeight.
				TELVEVEL.Common.Printing.PrintRectangle(
					g, 
					P.X, 
					P.Y + TopOffset, 
					Width, 
					this.PrintHeight - TopOffset 
					);
			}
		}

		/// <summary>
		/// Prints the texts and values of the control until the available height is exhausted
		/// </summary>
		private void PrintContent(Graphics g, Point P, int ControlMaxWidth, int ControlMaxHeight)
		{
			// header/title
			int MaxWidth = ControlMaxWidth;
			// Each row prints at the current PrintHeight below the top, adds its height to
			// PrintHeight and takes it from the remaining ControlMaxHeight. Once a row reports
			// clipping, printing stops so nothing is drawn past the available height.
			int h = TELVEVEL.Common.Printing.PrintString(g, 
				this.lblTitle.Text, 
				new Rectangle(P.X + this.Offset, P.Y + this.Offset, MaxWidth, ControlMaxHeight), 
				this.LabelFontBold, 
				ref this.IsClipped);
			this.PrintHeight += h;
			ControlMaxHeight -= h;
			if (this.IsClipped) return;

			// text in header/Title
			if (this.hasAward)
			{
				h = TELVEVEL.Common.Printing.PrintString(g, 
					this.lblHeaderText.Text, 
					new Rectangle(P.X + this.Offset, P.Y + this.Offset + this.PrintHeight, MaxWidth, ControlMaxHeight), 
					this.LabelFont, 
					ref this.IsClipped);
				this.PrintHeight += h;
				ControlMaxHeight -= h;
				if (this.IsClipped) return;
			}
			
			// DateAward
			if (this.hasAward)
			{
				StringBuilder sbAward = new StringBuilder() ;
				sbAward.Append(this.lblAward.Text);
				sbAward.Append(" ");
				sbAward.Append(Utils.getPrintString(this.dcAward.PrintValue));

				h = TELVEVEL.Common.Printing.PrintString(g, 
					sbAward.ToString(), 
					new Rectangle(P.X + this.Offset, P.Y + this.Offset + this.PrintHeight, MaxWidth, ControlMaxHeight), 
					this.LabelFont, 
					ref this.IsClipped);
				this.PrintHeight += h;
				ControlMaxHeight -= h;
				if (this.IsClipped) return;
			}

			// 3 Days
			if (this.txtDays.Visible && this.txtMonths.Visible)
			{
				// The months and days row is printed only when both text boxes are visible, which
				// they are not in Indefinite mode. It joins the labels, the values through
				// Utils.getPrintString and the remark into one line.
				StringBuilder sbThreeDays = new StringBuilder();
				sbThreeDays.Append(this.lblMonths.Text);
				sbThreeDays.Append(" ");
				sbThreeDays.Append(Utils.getPrintString(this.txtMonths.Text));
				sbThreeDays.Append(" ");
				sbThreeDays.Append(this.lblDays.Text);
				sbThreeDays.Append("  ");
				sbThreeDays.Append(Utils.getPrintString(this.txtDays.Text));
				sbThreeDays.Append("  ");
				sbThreeDays.Append(this.lblRemark.Text);
			
				h = TELVEVEL.Common.Printing.PrintString(g, 
					sbThreeDays.ToString(), 
					new Rectangle(P.X + this.Offset, P.Y + this.Offset + this.PrintHeight, MaxWidth, ControlMaxHeight), 
					this.LabelFont, 
					ref this.IsClipped);
				this.PrintHeight += h;
				ControlMaxHeight -= h;
				if (this.IsClipped) return;
			}

			if (this.lblFooterText.Visible)
			{
				h = TELVEVEL.Common.Printing.PrintString(g, 
					this.lblFooterText.Text, 
					new Rectangle(P.X + this.Offset, P.Y + this.Offset + this.PrintHeight, MaxWidth, ControlMaxHeight), 
					this.LabelFont, 
					ref this.IsClipped);
				this.PrintHeight += h;
				ControlMaxHeight -= h;
				if (this.IsClipped) return;
			}

			// optBoxLeft stays 0 without rb1. With rb1, the width of the printed option box shifts
			// the start and end lines right so they sit beside the box, as on screen, where the
			// dates begin at x=40 after rb1 at x=20.
			int optBoxLeft = 0;
			if (this.rb1 != null)
			{
				Size optBoxSize = TELVEVEL.Common.Printing.PrintBox(g, 
					new Point(P.X + this.Offset, P.Y + this.Offset + this.PrintHeight), 
					this.rb1.Checked, 
					ControlMaxHeight, ref this.IsClipped);
				optBoxLeft += optBoxSize.Width;
			}

			StringBuilder sbStart = new StringBuilder() ;
			sbStart.Append(this.lblStart.Text);
			sbStart.Append(" ");
			sbStart.Append(Utils.getPrintString(this.dcStart.PrintValue));

			h = TELVEVEL.Common.Printing.PrintString(g, 
				sbStart.ToString(), 
				new Rectangle(P.X + this.Offset + optBoxLeft , P.Y + this.Offset + this.PrintHeight, MaxWidth, ControlMaxHeight), 
				this.LabelFont, 
				ref this.IsClipped);
			this.PrintHeight += h;
			ControlMaxHeight -= h;
			if (this.IsClipped) return;

			StringBuilder sbEnd = new StringBuilder() ;
			sbEnd.Append(this.lblEnd.Text);
			sbEnd.Append(" ");
			sbEnd.Append(Utils.getPrintString(this.dcEnd.PrintValue));

			h = TELVEVEL.Common.Printing.PrintString(g, 
				sbEnd.ToString(), 
				new Rectangle(P.X + this.Offset + optBoxLeft, P.Y + this.Offset + this.PrintHeight, MaxWidth, ControlMaxHeight), 
				this.LabelFont, 
				ref this.IsClipped);
			this.PrintHeight += h;
			ControlMaxHeight -= h;
			if (this.IsClipped) return;


			if (this.rb2 != null)
			{
				// The unlimited-term option prints as a box with rb2's text and, being the last
				// row, needs no clipping check.
				h = TELVEVEL.Common.Printing.PrintBoxText(g, new Rectangle(P.X + this.Offset, P.Y + this.Offset + this.PrintHeight, ControlMaxWidth, ControlMaxHeight), 
					this.rb2.Checked, 
					this.rb2.Text, 
					ref this.IsClipped);
				this.PrintHeight += h;
				ControlMaxHeight -= h;
			}
		}

		public override void ControlLoad() 
		{
			// ControlHeight works as a running y coordinate: each row is placed at the current
			// value, which then advances by the row height plus 10. For example, with top padding
			// the title starts at y=20, and a title measured 32 high moves ControlHeight to 62.
			base.ControlHeight = 10;
			// The top padding is added for every border style except NoBottomTop and NoTop.
			if (PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop && PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoTop) base.ControlHeight += 10;
			
			// The title is measured in bold and wrapped at 700 pixels, so a long title grows in
			// height rather than width.
			System.Drawing.Font labelFontB = new Font(base.Font, FontStyle.Bold);
			SizeF textRect = g.MeasureString(this.lblTitle.Text, labelFontB, 700);
			this.lblTitle.Font = labelFontB;
			this.lblTitle.Size = new Size(700, (int)textRect.Height);
			this.lblTitle.Location = new Point(20, ControlHeight);
			base.ControlHeight += lblTitle.Height + 10;

			System.Drawing.Font labelFont = new Font(base.Font, FontStyle.Regular);
			if (this.hasAward)            
			{
				SizeF textRectTitleHeader = g.MeasureString(this.lblHeaderText.Text, base.Font, 700);
				this.lblHeaderText.Font = labelFont;
				this.lblHeaderText.Size = new Size(700, (int)textRectTitleHeader.Height);
				this.lblHeaderText.Location = new Point(20, ControlHeight);
				base.ControlHeight += (int)textRectTitleHeader.Height + 10;

				SizeF textRectAward = g.MeasureString(lblAward.Text, labelFont);
				this.lblAward.Font = labelFont;
				// Single-line labels are sized to their measured width plus 10, and the date
				// control is placed right after the label.
				this.lblAward.Size = new Size((int)textRectAward.Width + 10, (int)textRectAward.Height);
				this.lblAward.Location = new Point(40, ControlHeight);
				dcAward.Location = new Point(40+lblAward.Width, ControlHeight);

				base.ControlHeight += (dcAward.Height + 10);
			}
			else
			{
				this.lblHeaderText.Visible=false;
				this.lblAward.Visible=false;
			}

			if (this.txtDays.Visible && this.txtMonths.Visible)
			{
				// The row is built left to right from x=20. For instance, a months label measured
				// 150 wide becomes 160 and puts txtMonths at 180; its designer width of 32 plus a
				// gap of 10 then starts lblDays at 222.
				int xPosDem = 20;
				SizeF textRectMonths = g.MeasureString(lblMonths.Text, labelFont);
				this.lblMonths.Font = labelFont;
				this.lblMonths.Size = new Size((int)textRectMonths.Width + 10, (int)textRectMonths.Height);
				this.lblMonths.Location = new Point(xPosDem, ControlHeight);
			
				xPosDem += lblMonths.Width;
				this.txtMonths.Location = new Point(xPosDem, ControlHeight);
			
				xPosDem += txtMonths.Width + 10;
			
				SizeF textRectDays = g.MeasureString(lblDays.Text, labelFont);
				this.lblDays.Font = labelFont;
				this.lblDays.Size = new Size((int)textRectDays.Width + 10, (int)textRectDays.Height);
				this.lblDays.Location = new Point(xPosDem, ControlHeight);
			
				xPosDem += lblDays.Width;
				this.txtDays.Location = new Point(xPosDem, ControlHeight);
			
				xPosDem += txtDays.Width+10;
			
				SizeF textRectRemark = g.MeasureString(lblRemark.Text, labelFont);
				this.lblRemark.Font = labelFont;
				this.lblRemark.Size = new Size((int)textRectRemark.Width + 10, (int)textRectRemark.Height);
				this.lblRemark.Location = new Point(xPosDem, ControlHeight);
				base.ControlHeight += lblMonths.Height + 10;
			}

			if (this.lblFooterText.Visible)
			{
				SizeF textRectFooter = g.MeasureString(this.lblFooterText.Text, this.Font, 700);
				this.lblFooterText.Font = labelFont;
				this.lblFooterText.Size = new Size(700, (int)textRectFooter.Height);
				this.lblFooterText.Location = new Point(20, ControlHeight);

				base.ControlHeight += lblFooterText.Height + 10;
			}

			// rb1 sits 5 pixels above the top of the start row at x=20, while the start label
			// begins at x=40, leaving room for the button.
			if (this.rb1 != null)
			{
				this.rb1.Width = 23;
				this.rb1.Location = new Point(20, ControlHeight - 5);
			}

			SizeF textRectStart = g.MeasureString(lblStart.Text, labelFont);
			this.lblStart.Font = labelFont;
			this.lblStart.Size = new Size((int)textRectStart.Width + 10, (int)textRectStart.Height);
			this.lblStart.Location = new Point(40, ControlHeight);

			this.dcStart.Location = new Point(40 + lblStart.Width, ControlHeight);

			base.ControlHeight += lblStart.Height + 10;

			SizeF textRectEnd = g.MeasureString(lblEnd.Text, labelFont);
			this.lblEnd.Font = labelFont;
			this.lblEnd.Size = new Size((int)textRectEnd.Width + 10, (int)textRectEnd.Height);
			this.lblEnd.Location = new Point(40, ControlHeight);

			this.dcEnd.Location = new Point(40 + lblEnd.Width, ControlHeight);

			base.ControlHeight += lblEnd.Height + 10;
		
			if (this.rb2 != null)
			{
				// rb2 uses a fixed height of 23 instead of a measured one, and the row advances by
				// that height plus 10.
				this.rb2.Size = new Size(700, 23);    //de-facto size of OptBox - hardcoded here
				this.rb2.Location = new Point(20, ControlHeight);

				base.ControlHeight += 23 + 10;
			}

			// The final 10 plus the optional bottom padding mirror the top padding, and BaseDraw
			// is called only once ControlHeight is complete.
			base.ControlHeight += 10;
			// The bottom padding is added for every border style except NoBottomTop and NoBottom.
			if (PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottomTop && PanelBorderStyle != TELVEVEL.Common.PanelBorder.NoBottom) base.ControlHeight += 10;
			
			base.BaseDraw();
		}

		#endregion

	}
}
