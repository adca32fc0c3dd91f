/*
 * Two report-page controls that share one life cycle, inherited from BaseControl: the constructor
 * applies label properties and a field table, SetData loads stored values, ValidateData checks
 * them through per-field error providers, GetData returns a table holding only the configured
 * fields, ControlLoad lays the child controls out using the Graphics object captured at
 * construction, and Print draws the same content to a page. QuarterControl selects a quarter and a
 * year. HeaderControlV5 edits a name and a number, plus a contract number when that field is
 * configured. In each class, the field table passed to the constructor decides which keys are
 * read, validated and returned.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;

namespace NordaTro
{
	/// <summary>
	/// Summary description for QuarterControl.
	/// </summary>
	public class QuarterControl : NordaTro.BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblFor;
		private System.Windows.Forms.ComboBox cbQuarter;
		private System.Windows.Forms.Label lblQuarter;
		private System.Windows.Forms.ComboBox cbYear;
		private System.Windows.Forms.Label lblYear;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Replaced by the constructor's table in SetFields. ValidateData and GetData read it
		/// afterwards to decide whether the year and the quarter are in use.
		/// </summary>
		private System.Collections.Hashtable htFields = new System.Collections.Hashtable();
		/// <summary>
		/// Measuring surface kept for ControlLoad; Print draws on the Graphics object passed to it
		/// instead.
		/// </summary>
		private System.Drawing.Graphics g;

		public QuarterControl(System.Drawing.Graphics g, System.Collections.Hashtable htProperties, System.Collections.Hashtable htFields)
		{
			InitializeComponent();

			//Set combobox options
			this.cbQuarter.Items.Add("I (януари, февруари, март)");
			// The four entries sit at indexes 0 to 3, so quarter number q maps to index q-1
			// everywhere in this class.
			this.cbQuarter.Items.Add("II (април, май, юни)");
			this.cbQuarter.Items.Add("III (юли, август, септември)");
			this.cbQuarter.Items.Add("IV (октомври, ноември, декември)");

			DataTable dtQuarterYears = new DataTable();
			TELVEVEL.Common.CommonData cd = TELVEVEL.Common.CommonData.Instance;
			// Copy gives the year combo its own table, separate from the one GetNom returns.
			// Binding happens before SetFields so that a default year can be matched against the
			// Key column.
			dtQuarterYears = cd.GetNom("QUARTER_YEARS").Copy();
			this.cbYear.DataSource = dtQuarterYears;
			this.cbYear.ValueMember = "Key";
			this.cbYear.DisplayMember = "Value";


			this.g = g;
			// Properties and fields are applied only after the combos are filled; a default value
			// set earlier would have no item to select.
			this.SetProperties(htProperties);
			this.SetFields(htFields);
		}

		private void SetProperties(System.Collections.Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title"))
			{
				// Without a Title entry the label keeps its designer state and shows no text.
				this.lblTitle.Text = htProperties["Title"].ToString();
				this.lblTitle.Visible = true;
			}

		}

		private void SetFields(System.Collections.Hashtable htFlds)
		{
			htFields = htFlds;
          
			TELVEVEL.Common.FieldData fieldData;
			
			//cbQuarter
			if (htFields.ContainsKey("Quarter"))
			{
				fieldData = (TELVEVEL.Common.FieldData)htFields["Quarter"];

				if (fieldData.DefValue != null)
				{
					// int.Parse throws on a default that is not a number. Values outside 1 to 4
					// leave the quarter unselected; for example "3" selects index 2.
					int q = int.Parse(fieldData.DefValue);
					if (q >=1 && q <= 4) {
						this.cbQuarter.SelectedIndex = q-1;
					}
				}

			
				NordaTro.CustomControls.ErrorProviderControl errProvider = new NordaTro.CustomControls.ErrorProviderControl(this, cbQuarter);
				errProvider.Required = !fieldData.Optional;
				errProvider.FieldName = fieldData.Name;
				// Hashtable.Add rejects an existing key, so SetFields may run only once per
				// instance; it is called from the constructor.
				this.errProviders.Add("Quarter", errProvider);
				
				this.lblQuarter.Visible = true;
				this.cbQuarter.Visible = true;
				
			} else {
				// A hidden quarter combo is what ValidateData, Print and ControlLoad test to skip
				// the quarter.
				this.lblQuarter.Visible = false;
				this.cbQuarter.Visible = false;
			}

			//cbYear
			if (htFields.ContainsKey("Year"))
			{
				fieldData = (TELVEVEL.Common.FieldData)htFields["Year"];

				if (fieldData.DefValue != null)
				{
					// SelectedValue is matched against the Key column; a default with no matching
					// key leaves the selection unchanged.
					this.cbYear.SelectedValue = fieldData.DefValue;
				}

			
				NordaTro.CustomControls.ErrorProviderControl errProvider = new NordaTro.CustomControls.ErrorProviderControl(this, cbYear);
				// Unlike the quarter, the year combo and its labels are never hidden, even when no
				// "Year" field is configured.
				errProvider.Integer = true;
				errProvider.Required = !fieldData.Optional;
				errProvider.FieldName = fieldData.Name;
				this.errProviders.Add("Year", errProvider);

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
           
 
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblFor = new System.Windows.Forms.Label();
			this.cbQuarter = new System.Windows.Forms.ComboBox();
			this.lblQuarter = new System.Windows.Forms.Label();
			this.cbYear = new System.Windows.Forms.ComboBox();
			this.lblYear = new System.Windows.Forms.Label();
			this.SuspendLayout();

			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(368, 23);
			this.lblTitle.TabIndex = 0;

			this.lblFor.Location = new System.Drawing.Point(8, 40);
			this.lblFor.Name = "lblFor";
			this.lblFor.Size = new System.Drawing.Size(16, 23);
			this.lblFor.TabIndex = 1;
			this.lblFor.Text = "за";

			this.cbQuarter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbQuarter.Location = new System.Drawing.Point(40, 40);
			this.cbQuarter.Name = "cbQuarter";
			this.cbQuarter.Size = new System.Drawing.Size(180, 21);
			this.cbQuarter.TabIndex = 2;
			
			this.lblQuarter.Location = new System.Drawing.Point(168, 40);
			this.lblQuarter.Name = "lblQuarter";
			this.lblQuarter.TabIndex = 3;
			this.lblQuarter.Text = "тримесечие на";

			this.cbYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbYear.Location = new System.Drawing.Point(280, 40);
			this.cbYear.Name = "cbYear";
			this.cbYear.TabIndex = 4;
			this.cbYear.Size = new System.Drawing.Size(80, 20);
			
			this.lblYear.Location = new System.Drawing.Point(392, 40);
			this.lblYear.Name = "lblYear";
			this.lblYear.TabIndex = 5;
			this.lblYear.Text = "година";

			this.Controls.Add(this.lblYear);
			this.Controls.Add(this.cbYear);
			this.Controls.Add(this.lblQuarter);
			this.Controls.Add(this.cbQuarter);
			this.Controls.Add(this.lblFor);
			this.Controls.Add(this.lblTitle);
			this.Name = "QuarterControl";
			this.Size = new System.Drawing.Size(904, 144);
			
			this.Controls.SetChildIndex(this.lblYear, 0);
			this.Controls.SetChildIndex(this.cbYear, 0);
			this.Controls.SetChildIndex(this.lblQuarter, 0);
			this.Controls.SetChildIndex(this.cbQuarter, 0);
			this.Controls.SetChildIndex(this.lblFor, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);

			this.ResumeLayout(false);

		}
		#endregion

		//Abstract methods
		/// <summary>
		/// Validate data in all controls and returns True/False
		/// </summary>
		/// <returns>Returns True of False</returns>
		public override bool ValidateData()
		{
			// The result comes from each provider's Validate. The quarter and year checks
			// below add messages through AddCustomError and also set bResult to false.
			bool bResult = true;
			NordaTro.CustomControls.ErrorProviderControl epc;
			//Validate all error providers
			foreach (object o in errProviders.Values)
			{
				epc = (NordaTro.CustomControls.ErrorProviderControl)o;
				if (!epc.Validate()) bResult = false;
			}

			//Check quarter
			if (cbQuarter.Visible && cbQuarter.SelectedIndex == -1) {
				((NordaTro.CustomControls.ErrorProviderControl)errProviders["Quarter"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errQuarter"));
				bResult = false;
			}
			//Check year
			if (htFields.ContainsKey("Year") && cbYear.SelectedIndex == 0) {
				((NordaTro.CustomControls.ErrorProviderControl)errProviders["Year"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errQuarterYearEmpty"));
				bResult = false;
			}
			// SelectedIndex > 0 is tested first, so the empty first row is never parsed. A key
			// later than the current calendar year, such as next year, is rejected.
			if (htFields.ContainsKey("Year") && cbYear.SelectedIndex > 0 && int.Parse(cbYear.SelectedValue.ToString()) > DateTime.Today.Year) {
				((NordaTro.CustomControls.ErrorProviderControl)errProviders["Year"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errQuarterYear"));
				bResult = false;
			}


			//Set errors
			foreach (object o in errProviders.Values)
			{
				epc = (NordaTro.CustomControls.ErrorProviderControl)o;
				epc.SetErrors();
			}
			return bResult;
		}


		/// <summary>
		/// Set data when loads for specific report page
		/// </summary>
		/// <param name="htData"></param>
		public override void SetData(System.Collections.Hashtable htData)
		{
			if (htData.ContainsKey("Quarter"))
			{
				// Stored quarters are parsed from their string form. A value outside 1 to 4 leaves
				// the previous selection in place, and a missing key changes nothing.
				int q = int.Parse(htData["Quarter"].ToString());
				if (q >=1 && q <= 4) {
					this.cbQuarter.SelectedIndex = q-1;
				}
			}

			if (htData.ContainsKey("Year"))
			{
				this.cbYear.SelectedValue = htData["Year"].ToString();
			}

		}

		/// <summary>
		/// Get updated data to be saved on specific report page
		/// </summary>
		public override System.Collections.Hashtable GetData()
		{
			System.Collections.Hashtable htResult = new System.Collections.Hashtable();
			if (htFields.ContainsKey("Quarter")) {
				// Index plus one gives the quarter number: index 2 is stored as 3, and no
				// selection (-1) is stored as 0.
				htResult.Add("Quarter", 1+this.cbQuarter.SelectedIndex);
			}

			if (htFields.ContainsKey("Year")) {
				// The bound Key value of the selected row, in whatever type the year table holds.
				htResult.Add("Year", this.cbYear.SelectedValue);
			}


			return htResult;
		}

		/// <summary>
		/// Print control to graphics object
		/// </summary>
		/// <param name="g">Graphics object to print to</param>
		/// <param name="p">Point to start from</param>
		public override void Print(System.Drawing.Graphics g, System.Drawing.Point p, int width, int avHeight, int topOffset)
		{
			// Offset is left free on both sides. PrintString reports overflow through the
			// IsClipped field passed by reference.
			int availableWidth = width - 2*Offset;
			IsClipped = false;
			PrintHeight = 0;
			
			//Print title
			int titleHeight = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, availableWidth, avHeight), this.LabelFontBold, ref IsClipped);
			PrintHeight = PrintHeight + titleHeight;
			avHeight = avHeight - titleHeight;

			// The sentence line is skipped once the title has overflowed the available height.
			if (!IsClipped) {
				System.Text.StringBuilder sbPrint = new System.Text.StringBuilder();
				sbPrint.Append(lblFor.Text);
				if (cbQuarter.Visible) {
					sbPrint.Append(" ");
					// An unselected quarter, or an empty year text, prints as a blank "____" so
					// the printed sentence keeps its shape.
					if (cbQuarter.SelectedIndex >= 0)
						sbPrint.Append(TELVEVEL.Common.Utils.FormatQuarterText(1+cbQuarter.SelectedIndex));
					else
						sbPrint.Append("____");
					sbPrint.Append(" ");
					sbPrint.Append(lblQuarter.Text);
				}
				sbPrint.Append(" ");

				// cbYear.Text is the displayed Value column, not the Key returned by GetData.
				if (cbYear.Text.Trim().Length > 0)
					sbPrint.Append(cbYear.Text);
				else
					sbPrint.Append("____");
				sbPrint.Append(" ");
				sbPrint.Append(lblYear.Text);

				int estimatedHeight = TELVEVEL.Common.Printing.PrintString(g, sbPrint.ToString(), new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, availableWidth, avHeight), this.LabelFont, ref IsClipped);
			
				PrintHeight = PrintHeight + estimatedHeight;
				avHeight = avHeight - estimatedHeight;
			}

			// The bottom Offset margin is added only when something was printed. The frame starts
			// topOffset below p and is shortened by the same amount.
			PrintHeight = (PrintHeight > 0 ? PrintHeight + Offset :  PrintHeight);
			TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}

		/// <summary>
		/// Calculate each control's rectangle
		/// </summary>
		public override void ControlLoad()
		{
			// Layout starts 20 pixels down. The optional bold title is measured at a fixed width
			// of 700 and takes its height plus a 10-pixel gap.
			ControlHeight = 20;
			Font tempFont;
			SizeF sizeToPrint;

			if (lblTitle.Visible) {
				tempFont = new Font(this.Font, FontStyle.Bold);
				sizeToPrint = g.MeasureString(lblTitle.Text, tempFont, 700);
				lblTitle.Font = tempFont;
				lblTitle.Size = new Size(700, (int)sizeToPrint.Height);
				lblTitle.Location = new Point(20, ControlHeight);
				ControlHeight +=   lblTitle.Height +  10;
			}

			// tLeft accumulates each element's width plus a 10-pixel gap along one row; a hidden
			// quarter adds nothing, so the year moves left.
			int tLeft = 0;
			sizeToPrint = g.MeasureString(lblFor.Text, this.Font);
			lblFor.Size = new Size((int)sizeToPrint.Width + 10, (int)sizeToPrint.Height);
			lblFor.Location = new Point(20, ControlHeight);
			tLeft += (int)sizeToPrint.Width + 10;

			if (cbQuarter.Visible) {
				cbQuarter.Location = new Point(20 + tLeft, ControlHeight);
				tLeft += cbQuarter.Width + 10;
				sizeToPrint = g.MeasureString(lblQuarter.Text, this.Font);
				lblQuarter.Size = new Size((int)sizeToPrint.Width + 10, (int)sizeToPrint.Height);
				lblQuarter.Location = new Point(20 + tLeft, ControlHeight);
				tLeft += (int)sizeToPrint.Width + 10;
			}

			cbYear.Location = new Point(20 + tLeft, ControlHeight);
			tLeft += cbYear.Width + 10;
			sizeToPrint = g.MeasureString(lblYear.Text, this.Font);
			lblYear.Size = new Size((int)sizeToPrint.Width + 10, (int)sizeToPrint.Height);
			lblYear.Location = new Point(20 + tLeft, ControlHeight);

			// The row takes 23 pixels plus a 10-pixel gap, then a 20-pixel bottom margin. With a
			// title 18 high: 20 + 28 = 48 for the row, and the final height is 48 + 33 + 20 = 101.
			ControlHeight += 23 + 10;
			ControlHeight += 20;
			this.BaseDraw();

		}

	}



	#region Version 5.0

	public class HeaderControlV5 : BaseControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Collections.Hashtable htFields = new System.Collections.Hashtable();
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.TextBox txtContract;
		private System.Windows.Forms.Label lblContract;
		private System.Drawing.Graphics g;
		/// <summary>
		/// Set only when a "Contract" field is configured. It chooses the two-row layout and print
		/// path and lets SetData fill the contract box.
		/// </summary>
		private bool hasContract = false;

		public HeaderControlV5(System.Drawing.Graphics g, System.Collections.Hashtable htProperties, System.Collections.Hashtable htFields)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.g = g;
			this.SetProperties(htProperties);
			this.SetFields(htFields);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void SetProperties(System.Collections.Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Name"))
			{
				// Each label keeps its designer text unless the properties table supplies one.
				this.lblName.Text = htProperties["Name"].ToString();
			}

			if (htProperties.ContainsKey("Number"))
			{
				this.lblNumber.Text = htProperties["Number"].ToString();
			}

			if (htProperties.ContainsKey("Contract"))
			{
				this.lblContract.Text = htProperties["Contract"].ToString();
			}
		}

		private void SetFields(System.Collections.Hashtable htFlds)
		{
			htFields = htFlds;
          
			TELVEVEL.Common.FieldData fieldData;
			NordaTro.CustomControls.ErrorProviderControl errProvider;
			//Name
			if (htFields.ContainsKey("Name"))
			{
				fieldData = (TELVEVEL.Common.FieldData)htFields["Name"];

				// The name and number labels and boxes stay visible even when their fields are
				// absent; only the contract pair is hidden.
				this.txtName.Text = fieldData.DefValue;
			
				errProvider = new NordaTro.CustomControls.ErrorProviderControl(this, txtName);
				errProvider.Required = !fieldData.Optional;
				errProvider.FieldName = fieldData.Name;
				this.errProviders.Add("Name", errProvider);
			}

			//Number
			if (htFields.ContainsKey("Number"))
			{
				fieldData = (TELVEVEL.Common.FieldData)htFields["Number"];

				this.txtNumber.Text = fieldData.DefValue;
			
				errProvider = new NordaTro.CustomControls.ErrorProviderControl(this, txtNumber);
				errProvider.Required = !fieldData.Optional;

				errProvider.FieldName = fieldData.Name;
				this.errProviders.Add("Number", errProvider);
			}

			//Contract
			if (htFields.ContainsKey("Contract"))
			{
				fieldData = (TELVEVEL.Common.FieldData)htFields["Contract"];

				this.txtContract.Text = fieldData.DefValue;
				hasContract = true;
			
				errProvider = new NordaTro.CustomControls.ErrorProviderControl(this, txtContract);
				errProvider.Required = !fieldData.Optional;

				errProvider.FieldName = fieldData.Name;
				this.errProviders.Add("Contract", errProvider);

				//Set Tab Orders
				this.txtContract.TabIndex = 1;
				this.txtName.TabIndex = 3;
			} else {
				lblContract.Visible = false;
				txtContract.Visible = false;
			}
		}


		/// <summary>
		/// Validate data in all controls and returns True/False
		/// </summary>
		/// <returns>Returns True of False</returns>
		public override bool ValidateData()
		{
			// This class has no checks of its own; the result is just the providers' combined
			// verdict.
			bool bResult = true;
			NordaTro.CustomControls.ErrorProviderControl epc;
			//Validate all error providers
			foreach (object o in errProviders.Values)
			{
				epc = (NordaTro.CustomControls.ErrorProviderControl)o;
				if (!epc.Validate()) bResult = false;
			}

			//Set errors
			foreach (object o in errProviders.Values)
			{
				epc = (NordaTro.CustomControls.ErrorProviderControl)o;
				epc.SetErrors();
			}
			return bResult;
		}


		/// <summary>
		/// Set data when loads for specific report page
		/// </summary>
		/// <param name="htData"></param>
		public override void SetData(System.Collections.Hashtable htData)
		{
			// Each box is cleared first, so a missing or null entry leaves it empty rather than
			// keeping text from earlier data.
			this.txtName.Text = "";
			if (htData.ContainsKey("Name") && htData["Name"] != null)
			{
				this.txtName.Text = htData["Name"].ToString();
			}

			this.txtNumber.Text = "";
			if (htData.ContainsKey("Number") && htData["Number"] != null)
			{
				this.txtNumber.Text = htData["Number"].ToString();
			}

			this.txtContract.Text = "";
			// The contract box is filled only when the contract field is configured, even if the
			// data contains a contract.
			if (hasContract && htData.ContainsKey("Contract") && htData["Contract"] != null)
			{
				this.txtContract.Text = htData["Contract"].ToString();
			}
		}

		/// <summary>
		/// Get updated data to be saved on specific report page
		/// </summary>
		public override System.Collections.Hashtable GetData()
		{
			System.Collections.Hashtable htResult = new System.Collections.Hashtable();

			//Name
			if (htFields.ContainsKey("Name"))
			{
				htResult.Add("Name", txtName.Text);
			}
			//Number
			if (htFields.ContainsKey("Number"))
			{
				htResult.Add("Number", txtNumber.Text);
			}
			//Contract
			if (htFields.ContainsKey("Contract"))
			{
				htResult.Add("Contract", txtContract.Text);
			}

			return htResult;
		}

		/// <summary>
		/// Calculate each control's rectangle
		/// </summary>
		public override void ControlLoad()
		{
			ControlHeight = 20;
			int Width = 700;
			int left = 20;
			Font tempFont = new Font(this.Font, FontStyle.Bold);

			if (hasContract) {
				// Contract layout: contract and number pairs share the first row, each box 100
				// wide; the name moves to a second row 33 pixels lower, and its box takes the rest
				// of the 700 width.
				SizeF nameSize = this.g.MeasureString(lblName.Text, tempFont, Width);
				SizeF numSize = this.g.MeasureString(lblNumber.Text, tempFont, Width);
				SizeF contractSize = this.g.MeasureString(lblContract.Text, tempFont, Width);
				lblContract.Font = tempFont;
				lblContract.Size = new Size((int)contractSize.Width + 10, (int)contractSize.Height + 5);
				lblContract.Location = new Point(left, ControlHeight);
				left += lblContract.Width;
				txtContract.Size = new Size(100,23);
				txtContract.Location = new Point(left, ControlHeight);
				left += txtContract.Width;

				lblNumber.Font = tempFont;
				lblNumber.Size = new Size((int)numSize.Width + 10, (int)numSize.Height + 5);
				lblNumber.Location = new Point(left, ControlHeight);
				left += lblNumber.Width;
				txtNumber.Size = new Size(100,23);
				txtNumber.Location = new Point(left, ControlHeight);

				ControlHeight += 33;

				lblName.Font = tempFont;
				lblName.Size = new Size((int)nameSize.Width + 10, (int)nameSize.Height + 5);
				lblName.Location = new Point(20, ControlHeight);
				txtName.Size = new Size(Width - (int)nameSize.Width, 23);
				txtName.Location = new Point(20 + (int)nameSize.Width, ControlHeight);
			} else {
				SizeF nameSize = this.g.MeasureString(lblName.Text, tempFont, Width);
				SizeF numSize = this.g.MeasureString(lblNumber.Text, this.Font, Width);
				
				int colWidth;
				// One row in which the name box gets three columns and the number box one. For
				// example, with labels 100 and 120 wide: (700 - 100 - 120 - 20) / 4 = 115, giving
				// boxes of 345 and 115.
				colWidth = (Width - (int)nameSize.Width - (int)numSize.Width - 20) / 4;

				lblName.Font = tempFont;
				lblName.Size = new Size((int)nameSize.Width + 10, (int)nameSize.Height + 5);
				lblName.Location = new Point(left, ControlHeight);
				left += lblName.Width;
				txtName.Size = new Size(colWidth * 3, 23);
				txtName.Location = new Point(left, ControlHeight);

				left += colWidth*3 + 10;

				lblNumber.Font = this.Font;
				lblNumber.Size = new Size((int)numSize.Width + 10, (int)numSize.Height + 5);
				lblNumber.Location = new Point(left, ControlHeight);
				left += lblNumber.Width;
				txtNumber.Size = new Size(colWidth, 23);
				txtNumber.Location = new Point(left, ControlHeight);
			}
			// The last row adds 23 pixels, and a border adds a further 20-pixel margin.
			ControlHeight += 23;
			if (HasBorder == true) ControlHeight += 20;
			BaseDraw();

		}



		/// <summary>
		/// Initializes the control
		/// </summary>
		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.txtContract = new System.Windows.Forms.TextBox();
			this.lblContract = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Font = new System.Drawing.Font("Trebuchet MS", 8.5F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(15, 185);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(102, 18);
			this.lblName.TabIndex = 5;
			this.lblName.Text = " Наименование:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(124, 182);
			this.txtName.MaxLength = 200;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(390, 21);
			this.txtName.TabIndex = 1;
			// 
			// lblNumber
			// 
			this.lblNumber.AutoSize = true;
			this.lblNumber.Location = new System.Drawing.Point(520, 185);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(126, 18);
			this.lblNumber.TabIndex = 6;
			this.lblNumber.Text = "Референтен номер: ";
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(653, 182);
			this.txtNumber.MaxLength = 50;
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(207, 21);
			this.txtNumber.TabIndex = 2;
			// 
			// txtContract
			// 
			this.txtContract.Location = new System.Drawing.Point(124, 225);
			this.txtContract.MaxLength = 100;
			this.txtContract.Name = "txtContract";
			this.txtContract.Size = new System.Drawing.Size(207, 21);
			this.txtContract.TabIndex = 3;
			// 
			// lblContract
			// 
			this.lblContract.AutoSize = true;
			this.lblContract.Location = new System.Drawing.Point(15, 228);
			this.lblContract.Name = "lblContract";
			this.lblContract.Size = new System.Drawing.Size(74, 18);
			this.lblContract.TabIndex = 8;
			this.lblContract.Text = "Поръчка №:";
			// 
			// HeaderControlV5
			// 
			this.Controls.Add(this.txtContract);
			this.Controls.Add(this.lblContract);
			this.Controls.Add(this.txtNumber);
			this.Controls.Add(this.lblNumber);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Name = "HeaderControlV5";
			this.Size = new System.Drawing.Size(890, 269);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblName, 0);
			this.Controls.SetChildIndex(this.txtName, 0);
			this.Controls.SetChildIndex(this.lblNumber, 0);
			this.Controls.SetChildIndex(this.txtNumber, 0);
			this.Controls.SetChildIndex(this.lblContract, 0);
			this.Controls.SetChildIndex(this.txtContract, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		

        /// <summary>
		/// Print control to graphics object
		/// </summary>
		/// <param name="g">Graphics object to print to</param>
		/// <param name="p">Point to start from</param>
		public override void Print(System.Drawing.Graphics g, System.Drawing.Point p, int width, int avHeight, int topOffset)
		{
			int availableWidth = width - 2*Offset;

			IsClipped = false;
			PrintHeight = 0;
			if (hasContract) {
				//Contract
				int contractWidth = availableWidth/3;
				int hcontract = TELVEVEL.Common.Printing.PrintString(g, lblContract.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, contractWidth, avHeight),this.LabelFont, ref IsClipped);
				int vcontract = TELVEVEL.Common.Printing.PrintString(g, txtContract.Text, 	new Rectangle(p.X + Offset + contractWidth, p.Y + Offset + PrintHeight, availableWidth - contractWidth, avHeight), this.TextFont, ref IsClipped);

				PrintHeight = PrintHeight + hcontract;
				avHeight = avHeight - hcontract;

				//Number
				int hnum = TELVEVEL.Common.Printing.PrintString(g, lblNumber.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, contractWidth, avHeight),this.LabelFont, ref IsClipped);
				int vnum = TELVEVEL.Common.Printing.PrintString(g, txtNumber.Text, 	new Rectangle(p.X + Offset + contractWidth, p.Y + Offset + PrintHeight, availableWidth - contractWidth, avHeight), this.TextFont, ref IsClipped);

				PrintHeight = PrintHeight + hnum;
				avHeight = avHeight - hnum;
            
				//Name
				int hname = TELVEVEL.Common.Printing.PrintString(g, lblName.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, availableWidth, avHeight),this.LabelFontBold, ref IsClipped);
				PrintHeight = PrintHeight + hname;
				avHeight = avHeight - hname;

				// The name text is printed only if nothing has overflowed yet.
				if (!IsClipped) {
					//Description
					int hdesc = TELVEVEL.Common.Printing.PrintString(g, txtName.Text, 	new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, availableWidth, avHeight), this.TextFont, ref IsClipped);

					PrintHeight = PrintHeight + hdesc;
					avHeight = avHeight - hdesc;
				}
			} else {
				// Without a contract, the name label and text each use the full width, and the
				// number row splits into a one-quarter label and a three-quarter value. Each later
				// block prints only while nothing is clipped.
				int columnWidth = availableWidth/4;
				//Name
				int hname = TELVEVEL.Common.Printing.PrintString(g, lblName.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, availableWidth, avHeight),this.LabelFontBold, ref IsClipped);
				PrintHeight = PrintHeight + hname;
				avHeight = avHeight - hname;

				if (!IsClipped) {
					//Description
					int hdesc = TELVEVEL.Common.Printing.PrintString(g, txtName.Text, 	new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, availableWidth, avHeight), this.TextFont, ref IsClipped);

					PrintHeight = PrintHeight + hdesc;
					avHeight = avHeight - hdesc;

					if (!IsClipped) {
						//Number
						int hnum = TELVEVEL.Common.Printing.PrintString(g, lblNumber.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, columnWidth, avHeight),this.LabelFont, ref IsClipped);
						int vnum = TELVEVEL.Common.Printing.PrintString(g, txtNumber.Text, 	new Rectangle(p.X + Offset + columnWidth, p.Y + Offset + PrintHeight, columnWidth*3, avHeight), this.TextFont, ref IsClipped);

						PrintHeight = PrintHeight + hnum;
						avHeight = avHeight - hnum;
					}
				}
			}

			// As in QuarterControl, the bottom margin is added only when something was printed,
			// and the frame starts topOffset below p.
			PrintHeight = (PrintHeight > 0 ? PrintHeight + Offset :  PrintHeight);
			TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
			
		}
	}
	#endregion
}
