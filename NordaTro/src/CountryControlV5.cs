/*
 * Lays out and handles one form section: a title, a checkbox list bound to the "Origin"
 * nomenclature, and a growing stack of Country row controls with an add button below them. The
 * constructor copies the title and builds the checkbox list and error providers. ControlLoad then
 * fixes PanelY, the y where the row panel begins. Adding, deleting or loading rows changes
 * arrCountries and calls ReloadAll, which lays the panel out again from PanelY and resizes the
 * parent. Most members use chk, which SetFields creates only when the fields include "Origin".
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using TELVEVEL.Common;
using NordaTro.CustomControls;
using TELVEVEL.Common.Resources;

namespace NordaTro
{
	/// <summary>
	/// Country V5 form control. 
	/// </summary>
	public class CountryControlV5 : BaseControl
	{
		#region Member Variables

		/// <summary>
		/// Measuring surface from the constructor; it is used to build the checkbox list and to
		/// measure the title. Print takes its own g parameter, which hides this field.
		/// </summary>
		private Graphics g;
		/// <summary>
		/// Set by ControlLoad just below the checkbox list, and read by every LoadCountryControls
		/// call, so the rows line up only after ControlLoad has run.
		/// </summary>
		private int PanelY = 0;
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// Country row controls in display order; layout, GetData and Print all read from this
		/// list.
		/// </summary>
		private ArrayList arrCountries = new ArrayList();

		private NordaTro.CustomControls.CheckBoxList chk;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel pnlCountry;
		private System.Windows.Forms.Button btnAdd;
		#endregion

		#region Constructors

		/// <summary>
		/// InitializeComponent must run first, because SetProperties writes to lblTitle and
		/// SetFields attaches an error provider to btnAdd.
		/// </summary>
		public CountryControlV5(Graphics g, Hashtable htProperties, Hashtable htFields) : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.g = g;

			SetProperties(htProperties);
			SetFields(htFields);
		}

		#endregion

		#region Member functions

		/// <summary>
		/// Assigns data from XML to control properties
		/// </summary>
		/// <param name="htProperties">Hashtable of properties</param>
		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title")) lblTitle.Text = htProperties["Title"].ToString();
		}

		/// <summary>
		/// Assigns data from XML to the bindable controls and NomDB data for combos
		/// </summary>
		/// <param name="htFlds">Hashtable of CtrlField objects</param>
		private void SetFields(Hashtable htFlds)
		{
			// Replaces the default empty table; GetData decides which keys to return by checking
			// this table.
			htFields = htFlds;

			if (htFields.ContainsKey("Origin"))
			{
				FieldData fldOrigin = (FieldData)htFields["Origin"];
				chk = new CustomControls.CheckBoxList(g, 700, 1, Font, Align.Left);
				chk.Bind(comData.GetNom(fldOrigin.NomName));
				chk.OnCheckedChangedEvent += new CustomControls.CheckBoxList.CheckedChangedEvent(chk_OnCheckedChangedEvent);
				this.Controls.Add(chk);
				// Index 0 puts the list at the front of the z-order, above the designer controls.
				Controls.SetChildIndex(chk, 0);

				ErrorProviderControl tmpError = new ErrorProviderControl(this, chk);
				tmpError.FieldName = fldOrigin.Name;
				errProviders.Add("Origin", tmpError);
			}

			if (htFields.ContainsKey("Country"))
			{
				FieldData fldCountries = (FieldData)htFields["Country"];
				// The countries have no single input control, so their errors are attached to the
				// add button.
				ErrorProviderControl tmpError = new ErrorProviderControl(this, btnAdd);
				tmpError.FieldName = fldCountries.Name;
				errProviders.Add("Country", tmpError);
			}
		}

		/// <summary>
		/// OnCheckedChanged event
		/// </summary>
		private void chk_OnCheckedChangedEvent(object source, EventArgs e)
		{
			// Rows can be added only while the option keyed "2" is checked.
			btnAdd.Enabled = chk.FieldValue.ContainsKey("2");
			// Unchecking that option while rows exist shows a warning, and OK clears the rows. Any
			// other result keeps the rows, but the button is still disabled.
			if (!chk.FieldValue.ContainsKey("2") && arrCountries.Count > 0) {
				if (MessageBoxEx.Show(@"Избраните държави извън Общността ще бъдат изтрити!",
					"", System.Windows.Forms.MessageBoxIcon.Exclamation,System.Windows.Forms.MessageBoxButtons.OK)
					== System.Windows.Forms.DialogResult.OK) {
					arrCountries.Clear();
					ReloadAll(e);
				}
			}
		}

		/// <summary>
		/// dispose
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}

			// Removal with a new delegate works because delegate equality compares the target and
			// the method.
			foreach (NordaTro.CustomControls.Country c in arrCountries) {
				c.OnDeleteEvent -= new NordaTro.CustomControls.Country.DeleteEvent(c_OnDeleteEvent);
			}
			if (chk != null) chk.OnCheckedChangedEvent -= new NordaTro.CustomControls.CheckBoxList.CheckedChangedEvent(chk_OnCheckedChangedEvent);
			btnAdd.Click -= new EventHandler(btnAdd_Click);
			base.Dispose(disposing);
		}

		/// <summary>
		/// Validates control data
		/// </summary>
		/// <returns></returns>
		public override bool ValidateData()
		{
			bool valid = true;

			// Every provider is checked rather than stopping at the first failure, so all errors
			// are collected together.
			foreach (ErrorProviderControl err in errProviders.Values)
			{
				if (!err.Validate()) valid = false;
			}

			// Needs a "Country" entry in errProviders; the custom error is recorded before
			// SetErrors runs below, so it is shown too.
			if (chk.FieldValue.ContainsKey("2") && arrCountries.Count == 0) {
				((ErrorProviderControl)errProviders["Country"]).AddCustomError(ResMan.GetString("errCtrlCountryNone"));
				valid = false;
			}

			foreach (ErrorProviderControl err in errProviders.Values)
			{
				err.SetErrors();
			}

			return valid;
		}

		/// <summary>
		/// Sets the field data into the bindable control
		/// </summary>
		/// <param name="htData"></param>
		public override void SetData(Hashtable htData)
		{
			bool hadRows = arrCountries.Count > 0;
			arrCountries.Clear();

			if (htData.ContainsKey("Origin") && htData["Origin"] != null) chk.SetSeparatedValue(htData["Origin"].ToString(), FldDelimiter, ValDelimiter);
			if (htData.ContainsKey("Country") && htData["Country"] != null) {
				SetCountryValues(htData["Country"].ToString());
			}
			if (hadRows && arrCountries.Count == 0) ReloadAll(new EventArgs());
		}

		/// <summary>
		/// Gets hashtable with data from the control
		/// </summary>
		/// <returns></returns>
		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();
			// Origin is written with "^" and "|", and countries are joined with "|", the separator
			// SetCountryValues splits on.
			if (htFields.ContainsKey("Origin")) htData.Add("Origin", chk.GetSeparatedValue("^", "|"));
			if (htFields.ContainsKey("Country")) htData.Add("Country", GetCountryValues("|"));

			return htData;
		}

		/// <summary>
		/// Arranges the child controls and computes the control height
		/// </summary>
		public override void ControlLoad()
		{
			// Example: a title measured 32 high puts chk at 20+32+10=62; with a chk height of 40,
			// PanelY is 102.
			ControlHeight = 20;

			//Title
			Font titleFont = new Font(Font, FontStyle.Bold);
			int titleWidth = 700;
			SizeF titleSize = g.MeasureString(lblTitle.Text, titleFont, titleWidth);

			lblTitle.Font = titleFont;
			lblTitle.Size = new Size(titleWidth, (int)titleSize.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight += lblTitle.Height + 10;

			chk.Location = new Point(20, ControlHeight);
			ControlHeight += chk.CtrlHeight;
			PanelY = ControlHeight;

			LoadCountryControls();
			// LoadCountryControls has already set ControlHeight to just below the button; this
			// adds the bottom margin.
			ControlHeight += 10;

			BaseDraw();
		}

		/// <summary>
		/// Prints data to the graphics object
		/// </summary>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			// Each section prints only if the one before it was not clipped, and its height is
			// taken from avHeight.
			int ctrlWidth = width - (2 * Offset);
			IsClipped = false;
			PrintHeight = 0;
			int tmpPrintHeight = 0;

			//Title
			tmpPrintHeight = Printing.PrintString(g, lblTitle.Text,
				new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, ctrlWidth, avHeight),
				LabelFontBold, ref IsClipped);
			PrintHeight += tmpPrintHeight;
			avHeight -= tmpPrintHeight;

			if (!IsClipped)
			{
				// Check
				tmpPrintHeight = chk.Print(g, new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, width, avHeight), out IsClipped);
				PrintHeight += tmpPrintHeight;
				avHeight -= tmpPrintHeight;

				if (!IsClipped)
				{
					// Countries
					string countries = GetCountryValues(",");
					string countryText = @"Държава: ";
					// An empty country list prints a fixed placeholder after the label.
					countryText += (countries.Length == 0) ? @"[][]" : countries;
					tmpPrintHeight = Printing.PrintString(g, countryText,
						new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, ctrlWidth, avHeight),
						LabelFont, ref IsClipped);
					PrintHeight += tmpPrintHeight;
					avHeight -= tmpPrintHeight;
				}
			}

			// Bottom padding is added only when something was printed; the border starts at
			// topOffset.
			PrintHeight += (PrintHeight > 0) ? Offset : 0;
			Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}
		#endregion

		/// <summary>
		/// In DataOnly mode only the panel and ControlHeight are rebuilt. Otherwise the parent,
		/// which must be a Panel, gets the new height.
		/// </summary>
		private void ReloadAll(EventArgs e) {
			LoadCountryControls();

			if (!DataOnly)
			{
				// Same bottom margin as ControlLoad, so both paths give an equal height.
				ControlHeight += 10;
				((Panel)Parent).Height = ControlHeight;
				BaseDraw();

				ControlResize(e);
			}
		}

		private void SetCountryValues(string values) {
			if (values != null && values.Length > 0) {
				// Split all values
				string[] countries = values.Split('|');
				foreach (string cc in countries) {
					AddCountry(cc);
				}
				ReloadAll(new EventArgs());
			}
		}

		private string GetCountryValues(string delimiter) {
			ArrayList al = new ArrayList();
			foreach (NordaTro.CustomControls.Country c in arrCountries) {
				// Skips empty and duplicate values: rows BG, DE, BG, "" give "BG|DE".
				if (c.Value.Length > 0 && !al.Contains(c.Value)) al.Add(c.Value);
			}
			return Utils.JoinArrayList(al, delimiter);
		}

		private void LoadCountryControls() {
			pnlCountry.SuspendLayout();
			// Clear detaches the rows without disposing them, so the same Country instances are
			// added back below.
			pnlCountry.Controls.Clear();

			int y = 0;
			foreach (NordaTro.CustomControls.Country ctrl in arrCountries) {

				pnlCountry.Controls.Add(ctrl);
				pnlCountry.Controls.SetChildIndex(ctrl, 0);
				ctrl.Location = new Point(0, y);
				// Rows stack with no gap: three rows 25 high sit at 0, 25 and 50, and the panel is
				// 75 high.
				y = y + ctrl.Height;
			}

			pnlCountry.Height = y;
			pnlCountry.Location = new Point(20, PanelY);
			pnlCountry.ResumeLayout();

			// The button sits 10 below the panel, and ControlHeight ends 10 below the button.
			ControlHeight = PanelY + pnlCountry.Height + 10;
			btnAdd.Enabled = chk.FieldValue.ContainsKey("2");
			btnAdd.Location = new Point(20, ControlHeight);
			ControlHeight = ControlHeight + btnAdd.Height + 10;
		}

		private void AddCountry(string cc) {
			// New rows start empty unless AddCountry gets a value; each row's delete event is
			// hooked here.
			NordaTro.CustomControls.Country c = new NordaTro.CustomControls.Country(false);
			if (cc != null) c.Value = cc;
			c.OnDeleteEvent += new NordaTro.CustomControls.Country.DeleteEvent(c_OnDeleteEvent);
			arrCountries.Add(c);
		}

		/// <summary>
		/// The new row is last in the list, so after the relayout it gets the focus.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e) {
			AddCountry(null);
			ReloadAll(e);
			((NordaTro.CustomControls.Country)arrCountries[arrCountries.Count - 1]).SetInitialFocus();
		}

		private void c_OnDeleteEvent(object source, EventArgs e) {
			NordaTro.CustomControls.Country c = (NordaTro.CustomControls.Country)source;
			// Focus then moves to the last remaining row, if any rows are left.
			int i = arrCountries.IndexOf(c);
			arrCountries.RemoveAt(i);
			ReloadAll(e);
			if (arrCountries.Count > 0) { ((NordaTro.CustomControls.Country)arrCountries[arrCountries.Count - 1]).SetInitialFocus(); }
		}

		#region Component Designer generated code
		
		/// <summary>
		/// Positions and sizes set here are replaced at runtime by ControlLoad and
		/// LoadCountryControls.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CountryControlV5));
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlCountry = new System.Windows.Forms.Panel();
			this.btnAdd = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(12, 180);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(400, 16);
			this.lblTitle.TabIndex = 57;
			// 
			// pnlCountry
			// 
			this.pnlCountry.Location = new System.Drawing.Point(10, 211);
			this.pnlCountry.Name = "pnlCountry";
			this.pnlCountry.Size = new System.Drawing.Size(422, 41);
			this.pnlCountry.TabIndex = 58;
			// 
			// btnAdd
			// 
			this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
			this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
			this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnAdd.Location = new System.Drawing.Point(10, 269);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(120, 23);
			this.btnAdd.TabIndex = 59;
			this.btnAdd.Text = "Добави Държава";
			this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnAdd.UseVisualStyleBackColor = false;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// CountryControlV5
			// 
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.pnlCountry);
			this.Controls.Add(this.lblTitle);
			this.Name = "CountryControlV5";
			this.Size = new System.Drawing.Size(889, 309);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.pnlCountry, 0);
			this.Controls.SetChildIndex(this.btnAdd, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
