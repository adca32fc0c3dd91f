/*
 * Implements a Windows Forms block where the user enters either an expected number of operators or
 * a minimum/maximum range, plus a free-text criteria field. The constructor lays out the designer
 * controls, sets label texts from a property table, then binds field definitions and creates one
 * ErrorProviderControl per configured field in the inherited errProviders table. ControlLoad later
 * measures the labels with the supplied Graphics and stacks the rows top to bottom, adding to
 * ControlHeight. ValidateData, GetData and Print only touch the fields that SetFields found in the
 * field table, and the "ValidateV7" property switches between two sets of validation rules.
 */
namespace NordaTro {
	using System;
	using System.Collections;
	using System.Drawing; 
	using System.ComponentModel;
	using System.Windows.Forms;
	
	using TELVEVEL.Common;
	using TELVEVEL.Common.Resources;
	using NordaTro.CustomControls;

	public class BidderNumberControl : BaseControl {
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblSubTitle;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.Label lblMinNumber;
		private System.Windows.Forms.TextBox txtMinNumber;
		private System.Windows.Forms.Label lblMaxNumber;
		private System.Windows.Forms.TextBox txtMaxNumber;
		private System.Windows.Forms.Label lblFooterText;
		private System.Windows.Forms.TextBox txtContent;
		/// <summary>
		/// Wrap width in pixels for the title, subtitle and footer labels, and also the
		/// left-aligned row width. It is assigned 700 in ControlLoad.
		/// </summary>
		private int titleWidth;
		/// <summary>
		/// Graphics passed to the constructor and kept for text measuring in ControlLoad. Print
		/// uses its own Graphics parameter instead.
		/// </summary>
		private Graphics g;
		/// <summary>
		/// Replaced wholesale by SetFields. Its keys ("Number", "MinNumber", "MaxNumber",
		/// "Content") decide which inputs are validated, returned by GetData and, for Content,
		/// shown and printed.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// Visible line count of the criteria box. It gives both the on-screen height (5 * 16 = 80
		/// px) and the row limit passed to PrintString.
		/// </summary>
		private int contentNumRows = 5;
		/// <summary>
		/// Set only when the "ValidateV7" property equals "1". It selects the first rule branch in
		/// ValidateData.
		/// </summary>
		private bool validateV7 = false;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Order matters: InitializeComponent must create the labels and text boxes before
		/// SetProperties writes their texts and SetFields fills their values.
		/// </summary>
		public BidderNumberControl(Graphics g, Hashtable htProperties, Hashtable htFields) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.g = g;
			SetProperties(htProperties);
            SetFields(htFields);
		}

		/// <summary>
		/// Fills the labels in three passes. First one of two built-in label sets is chosen by
		/// "ES_Specific", then the V7 flag is read, and last any explicit *Text property overrides
		/// the chosen set. A missing "Title" leaves the title empty, which later hides it on screen
		/// and skips it when printing.
		/// </summary>
		private void SetProperties(Hashtable htProperties) {
			if(htProperties.ContainsKey("Title")) lblTitle.Text = htProperties["Title"].ToString();
			// Only the exact string "1" selects the first set. Any other value, or no key at all,
			// falls to the else branch.
			if(htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1") {
				lblSubTitle.Text = "(ограничени процедури и процедури на договаряне, състезателен диалог)";
				lblNumber.Text = "Предвиден брой на операторите";
				lblMinNumber.Text = "или предвиден минимален брой";
				lblMaxNumber.Text = "и (в приложимите случаи) максимален брой";
				lblFooterText.Text = "Обективни критерии за избор на ограничен брой кандидати:";
			}
			else{
				lblSubTitle.Text = "(ограничена процедура, процедура на договаряне и състезателен диалог)";
				lblNumber.Text = "брой";
				lblMinNumber.Text = "или минимален брой";
				lblMaxNumber.Text = "и (когато е приложимо) максимален брой ";
				lblFooterText.Text = "Критерии за ограничаване броя кандидатите:";
			}

			if(htProperties.ContainsKey("ValidateV7") && htProperties["ValidateV7"].ToString() == "1") validateV7 = true;

			// These overrides run after the ES_Specific choice, so they win over both built-in
			// sets.
			if(htProperties.ContainsKey("SubTitleText")) lblSubTitle.Text = htProperties["SubTitleText"].ToString();
			if(htProperties.ContainsKey("NumberText")) lblNumber.Text = htProperties["NumberText"].ToString();
			if(htProperties.ContainsKey("MinNumberText")) lblMinNumber.Text = htProperties["MinNumberText"].ToString();
			if(htProperties.ContainsKey("MaxNumberText")) lblMaxNumber.Text = htProperties["MaxNumberText"].ToString();
			if(htProperties.ContainsKey("FooterText")) lblFooterText.Text = htProperties["FooterText"].ToString();
		}

		/// <summary>
		/// For each known key present in the field table, loads the default text, optionally
		/// narrows MaxLength and registers a validator. Absent keys leave the box at its designer
		/// state with no validator. This should run once per instance, because errProviders.Add
		/// rejects a key that is already present.
		/// </summary>
		private void SetFields(Hashtable htFlds) 
		{
			// The caller's table is kept by reference, not copied.
			htFields = htFlds;
            FieldData fld;
			if(htFields.ContainsKey("Number")) {
				fld = (FieldData)htFields["Number"];
				txtNumber.Text = fld.DefValue;
				// A MaxLength of zero or less keeps the designer limit (10 for the numbers, 4000
				// for the content).
				if(fld.MaxLength > 0) txtNumber.MaxLength = fld.MaxLength;
				ErrorProviderControl epc = new ErrorProviderControl(this, txtNumber);
				// The three number boxes are validated as integers. The content box below only
				// gets the Required check.
				epc.Integer = true;
				epc.Required = !fld.Optional;
				epc.FieldName = fld.Name;
				// The key used here is the one ValidateData later uses to look up this provider
				// and attach custom errors.
				errProviders.Add("Number", epc);
			}
			if(htFields.ContainsKey("MinNumber")) {
				fld = (FieldData)htFields["MinNumber"];
				txtMinNumber.Text = fld.DefValue;
				if(fld.MaxLength > 0) txtMinNumber.MaxLength = fld.MaxLength;
				ErrorProviderControl epc = new ErrorProviderControl(this, txtMinNumber);
				epc.Integer = true;
				epc.Required = !fld.Optional;
				epc.FieldName = fld.Name;
				errProviders.Add("MinNumber", epc);

			}
			if(htFields.ContainsKey("MaxNumber")) {
				fld = (FieldData)htFields["MaxNumber"];
				txtMaxNumber.Text = fld.DefValue;
				if(fld.MaxLength > 0) txtMaxNumber.MaxLength = fld.MaxLength;
				ErrorProviderControl epc = new ErrorProviderControl(this, txtMaxNumber);
				epc.Integer = true;
				epc.Required = !fld.Optional;
				epc.FieldName = fld.Name;
				errProviders.Add("MaxNumber", epc);
			}
			if(htFields.ContainsKey("Content")) {
				fld = (FieldData)htFields["Content"];
				txtContent.Text = fld.DefValue;
				ErrorProviderControl epc = new ErrorProviderControl(this, txtContent);
				epc.Required = !fld.Optional;
				epc.FieldName = fld.Name;
				errProviders.Add("Content", epc);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblSubTitle = new System.Windows.Forms.Label();
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.lblMinNumber = new System.Windows.Forms.Label();
			this.txtMinNumber = new System.Windows.Forms.TextBox();
			this.lblMaxNumber = new System.Windows.Forms.Label();
			this.txtMaxNumber = new System.Windows.Forms.TextBox();
			this.lblFooterText = new System.Windows.Forms.Label();
			this.txtContent = new System.Windows.Forms.TextBox();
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
			this.lblTitle.Size = new System.Drawing.Size(424, 16);
			this.lblTitle.TabIndex = 0;
			// 
			// lblSubTitle
			// 
			this.lblSubTitle.Location = new System.Drawing.Point(8, 8);
			this.lblSubTitle.Name = "lblSubTitle";
			this.lblSubTitle.Size = new System.Drawing.Size(424, 16);
			this.lblSubTitle.TabIndex = 0;
			this.lblSubTitle.Text = "(ограничени и договорени процедури, конкурсен диалог)";
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(0, 24);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(40, 16);
			this.lblNumber.TabIndex = 1;
			this.lblNumber.Text = "Прогнозен брой на операторите";
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(40, 24);
			this.txtNumber.MaxLength = 10;
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(40, 20);
			this.txtNumber.TabIndex = 2;
			this.txtNumber.Text = "";
			// 
			// lblMinNumber
			// 
			this.lblMinNumber.Location = new System.Drawing.Point(8, 48);
			this.lblMinNumber.Name = "lblMinNumber";
			this.lblMinNumber.Size = new System.Drawing.Size(120, 16);
			this.lblMinNumber.TabIndex = 3;
			this.lblMinNumber.Text = "или прогнозен минимален брой";
			// 
			// txtMinNumber
			// 
			this.txtMinNumber.Location = new System.Drawing.Point(128, 48);
			this.txtMinNumber.MaxLength = 10;
			this.txtMinNumber.Name = "txtMinNumber";
			this.txtMinNumber.Size = new System.Drawing.Size(40, 20);
			this.txtMinNumber.TabIndex = 4;
			this.txtMinNumber.Text = "";
			// 
			// lblMaxNumber
			// 
			this.lblMaxNumber.Location = new System.Drawing.Point(176, 48);
			this.lblMaxNumber.Name = "lblMaxNumber";
			this.lblMaxNumber.Size = new System.Drawing.Size(232, 16);
			this.lblMaxNumber.TabIndex = 5;
			this.lblMaxNumber.Text = "и, в приложимите случаи, максимален брой";
			// 
			// txtMaxNumber
			// 
			this.txtMaxNumber.Location = new System.Drawing.Point(400, 48);
			this.txtMaxNumber.MaxLength = 10;
			this.txtMaxNumber.Name = "txtMaxNumber";
			this.txtMaxNumber.Size = new System.Drawing.Size(40, 20);
			this.txtMaxNumber.TabIndex = 6;
			this.txtMaxNumber.Text = "";
			// 
			// lblFooterText
			// 
			this.lblFooterText.Location = new System.Drawing.Point(8, 72);
			this.lblFooterText.Name = "lblFooterText";
			this.lblFooterText.Size = new System.Drawing.Size(408, 16);
			this.lblFooterText.TabIndex = 7;
			this.lblFooterText.Text = "Обективни критерии за избор на ограничен брой кандидати:";
			// 
			// txtContent
			// 
			this.txtContent.Location = new System.Drawing.Point(8, 96);
			this.txtContent.MaxLength = 4000;
			this.txtContent.Name = "txtContent";
			this.txtContent.Size = new System.Drawing.Size(616, 48);
			this.txtContent.TabIndex = 8;
			this.txtContent.Multiline = true;
			this.txtContent.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtContent.Text = "";
			// 
			// BidderNumberControl
			// 
			this.Controls.Add(this.txtContent);
			this.Controls.Add(this.lblFooterText);
			this.Controls.Add(this.txtMaxNumber);
			this.Controls.Add(this.lblMaxNumber);
			this.Controls.Add(this.txtMinNumber);
			this.Controls.Add(this.lblMinNumber);
			this.Controls.Add(this.txtNumber);
			this.Controls.Add(this.lblNumber);
			this.Controls.Add(this.lblSubTitle);
			this.Controls.Add(this.lblTitle);
			this.Name = "BidderNumberControl";
			this.Size = new System.Drawing.Size(672, 150);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblSubTitle, 0);
			this.Controls.SetChildIndex(this.lblNumber, 0);
			this.Controls.SetChildIndex(this.txtNumber, 0);
			this.Controls.SetChildIndex(this.lblMinNumber, 0);
			this.Controls.SetChildIndex(this.txtMinNumber, 0);
			this.Controls.SetChildIndex(this.lblMaxNumber, 0);
			this.Controls.SetChildIndex(this.txtMaxNumber, 0);
			this.Controls.SetChildIndex(this.lblFooterText, 0);
			this.Controls.SetChildIndex(this.txtContent, 0);
			this.ResumeLayout(false);
		}
		#endregion

		#region BaseControl implementation
		/// <summary>
		/// Runs every provider's own check first, then adds cross-field errors, and only then calls
		/// SetErrors on all providers. The method returns false if any step failed. Every provider
		/// is checked even after a failure, so all problems are reported at once.
		/// </summary>
		public override bool ValidateData() {
			bool ret = true;

			foreach(ErrorProviderControl ep in errProviders.Values) {
				if(!ep.Validate()) {
					ret = false;
				}
			}

			// Whitespace-only text counts as empty in all three presence tests.
			if(validateV7) {
				bool hasNumber = txtNumber.Text.Trim().Length > 0;
				bool hasMinNumber = txtMinNumber.Text.Trim().Length > 0;
				bool hasMaxNumber = txtMaxNumber.Text.Trim().Length > 0;
			
				// Number and a min/max range are mutually exclusive. For example, Number "5" with
				// MinNumber "3" puts the "just one" error on both filled boxes and leaves
				// MaxNumber alone.
				if(hasNumber && (hasMinNumber || hasMaxNumber)) {
					if(errProviders["Number"] != null) ((ErrorProviderControl)errProviders["Number"]).AddCustomError(ResMan.GetString("errCtrlBNJustOne"));
					if(hasMinNumber) {
						((ErrorProviderControl)errProviders["MinNumber"]).AddCustomError(ResMan.GetString("errCtrlBNJustOne"));
					}
					if(hasMaxNumber) {
						((ErrorProviderControl)errProviders["MaxNumber"]).AddCustomError(ResMan.GetString("errCtrlBNJustOne"));
					}
					ret = false;
				}
				// The integer checks guard int.Parse. The test is ">=", so an equal pair also
				// fails, e.g. Min 5 and Max 5, as well as Min 10 and Max 5.
				if(hasMinNumber && hasMaxNumber 
					&& TELVEVEL.Common.Validation.IsInteger(txtMinNumber.Text) && TELVEVEL.Common.Validation.IsInteger(txtMaxNumber.Text) 
					&& int.Parse(txtMinNumber.Text) >= int.Parse(txtMaxNumber.Text)) {
					((ErrorProviderControl)errProviders["MinNumber"]).AddCustomError(ResMan.GetString("errCtrlBNRange"));
					((ErrorProviderControl)errProviders["MaxNumber"]).AddCustomError(ResMan.GetString("errCtrlBNRange"));
					ret = false;
				}
				// In V7 mode, criteria text with no number at all is rejected. This test uses
				// untrimmed length, so text made only of spaces still counts.
				if(!hasNumber && !hasMinNumber && !hasMaxNumber && txtContent.Text.Length > 0) {
					((ErrorProviderControl)errProviders["Content"]).AddCustomError(ResMan.GetString("errCtrlBNContentInvalid"));
					ret = false;
				}
			}
			else{
				// Same exclusivity rule as the V7 branch, written with inline trims instead of the
				// has* flags.
				if(txtNumber.Text.Trim().Length > 0 && (txtMinNumber.Text.Trim().Length > 0 || txtMaxNumber.Text.Trim().Length > 0)) {
					if(errProviders["Number"] != null) ((ErrorProviderControl)errProviders["Number"]).AddCustomError(ResMan.GetString("errCtrlBNJustOne"));
					if(txtMinNumber.Text.Trim().Length > 0) {
						((ErrorProviderControl)errProviders["MinNumber"]).AddCustomError(ResMan.GetString("errCtrlBNJustOne"));
					}
					if(txtMaxNumber.Text.Trim().Length > 0) {
						((ErrorProviderControl)errProviders["MaxNumber"]).AddCustomError(ResMan.GetString("errCtrlBNJustOne"));
					}
					ret = false;
				}
				else {
					// A maximum without a minimum adds the errCtrlBNMin message, which SetErrors
					// then shows. Unlike the other checks, this one does not set ret to false.
					if(txtMinNumber.Text.Trim().Length == 0 && txtMaxNumber.Text.Trim().Length > 0) {
						((ErrorProviderControl)errProviders["MinNumber"]).AddCustomError(ResMan.GetString("errCtrlBNMin"));
					}
				}
				// Same min >= max range test as in V7 mode. The IsInteger checks keep int.Parse
				// from seeing non-numeric text.
				if(TELVEVEL.Common.Validation.IsInteger(txtMinNumber.Text) && txtMinNumber.Text.Trim().Length > 0 && TELVEVEL.Common.Validation.IsInteger(txtMaxNumber.Text)
					&& txtMaxNumber.Text.Trim().Length > 0 && int.Parse(txtMinNumber.Text) >= int.Parse(txtMaxNumber.Text)) {
					((ErrorProviderControl)errProviders["MinNumber"]).AddCustomError(ResMan.GetString("errCtrlBNRange"));
					((ErrorProviderControl)errProviders["MaxNumber"]).AddCustomError(ResMan.GetString("errCtrlBNRange"));
					ret = false;
				}
				// When a content field is configured, an integer Number requires criteria text.
				// For example, Number "3" with empty content fails, while a min/max range alone
				// does not need it.
				if(htFields.ContainsKey("Content")) {
					if(TELVEVEL.Common.Validation.IsInteger(txtNumber.Text) && txtNumber.Text.Trim().Length > 0 && txtContent.Text.Trim().Length == 0) {
						((ErrorProviderControl)errProviders["Content"]).AddCustomError(ResMan.GetString("errCtrlBNContent"));
						ret = false;
					}
				}
			}

			// Errors are applied only after all custom errors above have been added.
			foreach(ErrorProviderControl ep in errProviders.Values) {
				ep.SetErrors();
			}
			return ret;
		}

		/// <summary>
		/// Overwrites only the boxes whose key is present with a non-null value. Other boxes keep
		/// their current text.
		/// </summary>
		public override void SetData(Hashtable htData) {
			if(htData.ContainsKey("Number") && htData["Number"] != null) txtNumber.Text = htData["Number"].ToString();
			if(htData.ContainsKey("MinNumber") && htData["MinNumber"] != null) txtMinNumber.Text = htData["MinNumber"].ToString();
			if(htData.ContainsKey("MaxNumber") && htData["MaxNumber"] != null) txtMaxNumber.Text = htData["MaxNumber"].ToString();
			if(htData.ContainsKey("Content") && htData["Content"] != null) txtContent.Text = htData["Content"].ToString();
		}

		/// <summary>
		/// Returns the raw, untrimmed box text, including empty strings, but only for keys
		/// configured in htFields.
		/// </summary>
		public override Hashtable GetData() {
			Hashtable ht = new Hashtable();
			if(htFields.ContainsKey("Number")) ht.Add("Number", txtNumber.Text);
			if(htFields.ContainsKey("MinNumber")) ht.Add("MinNumber", txtMinNumber.Text);
			if(htFields.ContainsKey("MaxNumber")) ht.Add("MaxNumber", txtMaxNumber.Text);
			if(htFields.ContainsKey("Content")) ht.Add("Content", txtContent.Text);
			return ht;
		}

		/// <summary>
		/// Prints each row in turn and advances PrintHeight by the height PrintString reports. It
		/// stops at the first clipped row and then draws the frame. AvailableWidth leaves Offset on
		/// both sides; for example, Width 700 with Offset 5 gives 690.
		/// </summary>
		public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset) {
			int AvailableHeight = Height;
			int AvailableWidth = Width - (2 * Offset);
			IsClipped = false;
			PrintHeight = 0;

			int printWidth = AvailableWidth;
			int iRetValue;

			// An empty title or subtitle is skipped, matching ControlLoad, which hides those
			// labels.
			if(lblTitle.Text.Length > 0) {
				iRetValue = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(P.X + Offset, P.Y + Offset, printWidth, AvailableHeight), LabelFontBold, ref IsClipped);
				PrintHeight += iRetValue;
				AvailableHeight -= iRetValue;
				if(IsClipped == true) goto XIT;
			}
			if(lblSubTitle.Text.Length > 0) {
				iRetValue = TELVEVEL.Common.Printing.PrintString(g, lblSubTitle.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, printWidth, AvailableHeight), LabelFont, ref IsClipped);
				PrintHeight += iRetValue + Offset;
				AvailableHeight -= iRetValue - Offset;
				if(IsClipped == true) goto XIT;
			}

			// Each printed row joins the label with the field value through getPrintString. The
			// min and max pair share a single row.
			iRetValue = TELVEVEL.Common.Printing.PrintString(g, lblNumber.Text + " " + TELVEVEL.Common.Utils.getPrintString(txtNumber.Text), new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, AvailableWidth, AvailableHeight), LabelFont, ref IsClipped);
			PrintHeight += iRetValue;
			AvailableHeight -= iRetValue;
			if(IsClipped == true) goto XIT;

			iRetValue = TELVEVEL.Common.Printing.PrintString(g, lblMinNumber.Text + " " + TELVEVEL.Common.Utils.getPrintString(txtMinNumber.Text) + " " + lblMaxNumber.Text + " " + TELVEVEL.Common.Utils.getPrintString(txtMaxNumber.Text), new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, AvailableWidth, AvailableHeight), LabelFont, ref IsClipped);
			PrintHeight = PrintedHeight + iRetValue + Offset;
			AvailableHeight = AvailableHeight - iRetValue - Offset;
			if(IsClipped == true) goto XIT;

			if(htFields.ContainsKey("Content")) {
				iRetValue = TELVEVEL.Common.Printing.PrintString(g, lblFooterText.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, printWidth, AvailableHeight), LabelFont, ref IsClipped);
				PrintHeight += iRetValue;
				AvailableHeight -= iRetValue;
				if(IsClipped == true) goto XIT;	
			
				iRetValue = TELVEVEL.Common.Printing.PrintString(g, txtContent.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, AvailableWidth, AvailableHeight), TextFont, contentNumRows, ref IsClipped);
				PrintHeight += iRetValue;
				AvailableHeight -= iRetValue;
				if(IsClipped == true) goto XIT;
			}
			// Whether reached by a jump or by falling through, a bottom margin of Offset is added
			// when anything was printed.
			XIT:
			PrintHeight += (PrintHeight > 0) ? Offset : 0;

			// The frame starts TopOffset below P and is shortened by the same amount, so its
			// bottom edge still matches the printed content.
			TELVEVEL.Common.Printing.PrintRectangle(g, P.X, P.Y + TopOffset, Width, PrintHeight - TopOffset);
		}

		/// <summary>
		/// Lays the controls out from top to bottom, starting at y = 20 and adding each row's
		/// measured height plus spacing to ControlHeight. It then calls BaseDraw. It relies on the
		/// label texts set in the constructor and on the Graphics stored there.
		/// </summary>
		public override void ControlLoad() {
			titleWidth = 700;
			ControlHeight = 20;
			Font fC = new Font(Font, FontStyle.Regular);
			
			if(lblTitle.Text.Length > 0) {
				Font fB = new Font(Font, FontStyle.Bold);
				// Measuring with width 700 lets a long title wrap, and the label height then grows
				// to fit the wrapped lines.
				SizeF size = g.MeasureString(lblTitle.Text, fB, titleWidth);
				lblTitle.Font = fB;
				lblTitle.Size = new Size(titleWidth, (int)size.Height);
				lblTitle.Location = new Point(20, ControlHeight);
				ControlHeight += lblTitle.Height;
			} else {
				lblTitle.Visible = false;
			}

			if(lblSubTitle.Text.Length > 0) {
				SizeF size = g.MeasureString(lblSubTitle.Text, fC, titleWidth);
				lblSubTitle.Font = fC;
				lblSubTitle.Size = new Size((int)size.Width + 10, (int)size.Height);
				lblSubTitle.Location = new Point(20, ControlHeight);
				ControlHeight += lblSubTitle.Height +10;
			} else {
				lblSubTitle.Visible = false;
			}

			// The number row is measured without a width limit, so it stays on one line. A label
			// 180.4 px wide becomes 190 px, placing txtNumber at x = 20 + 190 = 210.
			SizeF firstLabelSize = g.MeasureString(lblNumber.Text, fC);
			lblNumber.Font = fC;
			lblNumber.Size = new Size((int)firstLabelSize.Width + 10, (int)firstLabelSize.Height);
			lblNumber.Location = new Point(20, ControlHeight);
			txtNumber.Location = new Point(20 + lblNumber.Width, ControlHeight);
			ControlHeight += lblNumber.Height + 10;

			SizeF minNumberLabelSize = g.MeasureString(lblMinNumber.Text, fC);
			// currLocation tracks the x position across the min/max row, moving past each label
			// and box as it is placed.
			int currLocation = 20;
			lblMinNumber.Font = fC;
			lblMinNumber.Size = new Size((int)minNumberLabelSize.Width + 10, (int)minNumberLabelSize.Height);
			lblMinNumber.Location = new Point(20, ControlHeight);
			currLocation += lblMinNumber.Width;
			txtMinNumber.Location = new Point(currLocation, ControlHeight);
			currLocation += txtMinNumber.Width;

			SizeF maxNumberLabelSize = g.MeasureString(lblMaxNumber.Text, fC);
			lblMaxNumber.Font = fC;
			lblMaxNumber.Size = new Size((int)maxNumberLabelSize.Width + 10, (int)maxNumberLabelSize.Height);
			// The max label gets a 10 px gap after the min box. currLocation then advances by the
			// label width alone.
			lblMaxNumber.Location = new Point(currLocation + 10, ControlHeight);
			currLocation += lblMaxNumber.Width;
			txtMaxNumber.Location = new Point(currLocation, ControlHeight);
			ControlHeight += lblMinNumber.Height+10;

			// Without a Content field, the footer and criteria box are hidden and take no height.
			// Print likewise skips them.
			if(htFields.ContainsKey("Content")) {
				SizeF footerTextSize = g.MeasureString(lblFooterText.Text, fC, titleWidth);
				lblFooterText.Font = fC;
				lblFooterText.Size = new Size((int)footerTextSize.Width, (int)footerTextSize.Height);
				lblFooterText.Location = new Point(20, ControlHeight);
				ControlHeight += lblFooterText.Height;

				// Fixed 700 px width, with height equal to rows times 16 px.
				txtContent.Size = new Size(700, contentNumRows*16);
				txtContent.Location = new Point(20, ControlHeight);		
				ControlHeight += txtContent.Height+10;
			} else {
				lblFooterText.Visible = false;
				txtContent.Visible = false;
			}

			// A 20 px bottom margin, matching the top margin ControlHeight started with.
			ControlHeight += 20;
			BaseDraw();
		}
		#endregion
	}
}
