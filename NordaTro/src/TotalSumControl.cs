/*
 * Lets a user enter a total sum and its breakdown into sub-values, validates them, and lays them
 * out for screen and print. The sub-value categories are the rows of the table returned by
 * comData.GetNom, and each row gets one caption label and one text box. The constructor order
 * matters: SetProperties loads that table, CreateControls builds the controls from it, and
 * SetFields attaches defaults and error providers to those controls. Sub-values are passed in and
 * out as a "Key:Value|Key:Value" string. ControlLoad and Print both split the width 30/70 between
 * the total column and the sub-value columns, and each sub-value column gets an equal share.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

using NordaTro.CustomControls;
using TELVEVEL.Common;

namespace NordaTro
{
	public class TotalSumControl : BaseControl
	{
		private System.Windows.Forms.Label lblTotalSum;
		private System.Windows.Forms.TextBox txtTotalSum;
		private System.Windows.Forms.Label lblSubValues;
		private System.Windows.Forms.Label lblVat;
		private System.Windows.Forms.Panel pnlTotalSum;
		private System.Windows.Forms.Panel pnlSubValues;

		/// <summary>
		/// Field descriptors passed to the constructor. Their "TotalSum" and "SubValues" keys
		/// decide which error providers exist and which entries GetData returns.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// Each row supplies a "Key", used as the lookup key and text box Tag, and a "Value", used
		/// as the caption. The table stays empty unless "SubValuesNom" is set, and then no
		/// sub-value controls are created.
		/// </summary>
		private System.Data.DataTable dataTbl = new DataTable();

		/// <summary>
		/// Holds the text boxes in table row order, which sets the column order in GetData,
		/// ValidateData and Print. The two hashtables below map the same Key to that row's text box
		/// and label.
		/// </summary>
		private ArrayList subValuesControls = new ArrayList();
		private Hashtable htSubValuesControls = new Hashtable();
		private Hashtable htSubValuesLabels = new Hashtable();

		/// <summary>
		/// Used by ControlLoad to measure text when sizing labels.
		/// </summary>
		private System.Drawing.Graphics g;

		private System.ComponentModel.IContainer components = null;

		public TotalSumControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();

			this.g = g;

			SetProperties(htProperties);
			CreateControls();
			SetFields(htFields);
		}

		#region Private Methods
		/// <summary>
		/// A new control is added at the end and then moved to child index 0, so the latest one is
		/// frontmost. Positions are left at their defaults until ControlLoad runs. A duplicate Key
		/// makes Hashtable.Add throw.
		/// </summary>
		private void CreateControls() 
		{
			pnlSubValues.SuspendLayout();
			
			Label lbl;
			TextBox txt;
			foreach(DataRow row in dataTbl.Rows) {
				lbl = new Label();
				lbl.Text = row["Value"].ToString();
				htSubValuesLabels.Add(row["Key"].ToString(), lbl);
				pnlSubValues.Controls.Add(lbl);
				pnlSubValues.Controls.SetChildIndex(lbl, 0);

				txt = new TextBox();
				txt.Tag = row["Key"].ToString();
				subValuesControls.Add(txt);
				htSubValuesControls.Add(row["Key"].ToString(), txt);
				pnlSubValues.Controls.Add(txt);
				pnlSubValues.Controls.SetChildIndex(txt, 0);
			}

			pnlSubValues.ResumeLayout();
		}

		private void SetProperties(Hashtable htProperties) 
		{
			if (htProperties.ContainsKey("Title")) {
				lblTotalSum.Text = htProperties["Title"].ToString();
			}
			// This provider is attached to the whole panel and gets no required or decimal rules.
			// It only carries the sum-mismatch error added in ValidateData.
			if (htProperties.ContainsKey("SubValuesNom")) {
				dataTbl = comData.GetNom(htProperties["SubValuesNom"].ToString());

				ErrorProviderControl errProvider = new ErrorProviderControl(this, pnlSubValues);
				errProviders.Add("SubValues", errProvider);
			}
			// Only the exact string "0" hides the label; any other value leaves it visible.
			if (htProperties.ContainsKey("ShowVAT") && htProperties["ShowVAT"].ToString() == "0") {
				lblVat.Visible = false;
			}
			if (htProperties.ContainsKey("ShowSubValuesText") && htProperties["ShowSubValuesText"].ToString() == "0") {
				lblSubValues.Visible = false;
			}
		}

		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;

			FieldData fldData;
			// The total must be a decimal and is required unless the field is marked optional.
			if (htFields.ContainsKey("TotalSum")) {
				fldData = (FieldData)htFields["TotalSum"];

				if (fldData.DefValue != null) {
					txtTotalSum.Text = fldData.DefValue;
				}

				ErrorProviderControl errProvider = new ErrorProviderControl(this, txtTotalSum);
				errProvider.Required = !fldData.Optional;
				errProvider.Decimal = true;
				errProvider.FieldName = fldData.Name;
				errProviders.Add("TotalSum", errProvider);
			}
			// Defaults are applied before the per-row providers exist. Each provider is registered
			// as "SubValue" plus the Key, named by the row caption, and takes its required flag
			// from the single "SubValues" field.
			if (htFields.ContainsKey("SubValues")) {
				fldData = (FieldData)htFields["SubValues"];

				if (fldData.DefValue != null) {
					SetSubValues(fldData.DefValue);
				}
				TextBox txt;
				foreach(DataRow row in dataTbl.Rows) {
					txt = (TextBox)htSubValuesControls[row["Key"].ToString()];
					ErrorProviderControl errProvider = new ErrorProviderControl(this, txt);
					errProvider.Decimal = true;
					errProvider.FieldName = row["Value"].ToString();
					errProvider.Required = !fldData.Optional;
					errProviders.Add("SubValue"+row["Key"].ToString(), errProvider);
				}
			}
		}

		/// <summary>
		/// Fills text boxes from a string such as "A:10|B:5": the box tagged A gets "10" and the
		/// box tagged B gets "5". Boxes whose keys are absent from the string keep their current
		/// text.
		/// </summary>
		private void SetSubValues(string v)
		{
			string[] parts = v.Split('|');
			string[] part;
			foreach(String s in parts)
			{
				part = s.Split(':');

				((TextBox)htSubValuesControls[part[0]]).Text = part[1];
			}
		}
		#endregion

		#region Designer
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlTotalSum = new System.Windows.Forms.Panel();
			this.txtTotalSum = new System.Windows.Forms.TextBox();
			this.lblTotalSum = new System.Windows.Forms.Label();
			this.pnlSubValues = new System.Windows.Forms.Panel();
			this.lblSubValues = new System.Windows.Forms.Label();
			this.lblVat = new System.Windows.Forms.Label();
			this.pnlTotalSum.SuspendLayout();
			this.pnlSubValues.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlControlPanel
			// 
			this.pnlControlPanel.Name = "pnlControlPanel";
			// 
			// pnlTotalSum
			// 
			this.pnlTotalSum.Controls.Add(this.txtTotalSum);
			this.pnlTotalSum.Controls.Add(this.lblTotalSum);
			this.pnlTotalSum.Location = new System.Drawing.Point(16, 16);
			this.pnlTotalSum.Name = "pnlTotalSum";
			this.pnlTotalSum.Size = new System.Drawing.Size(240, 120);
			this.pnlTotalSum.TabIndex = 0;
			// 
			// txtTotalSum
			// 
			this.txtTotalSum.Location = new System.Drawing.Point(8, 72);
			this.txtTotalSum.MaxLength = 4000;
			this.txtTotalSum.Name = "txtTotalSum";
			this.txtTotalSum.Size = new System.Drawing.Size(176, 20);
			this.txtTotalSum.TabIndex = 1;
			this.txtTotalSum.Text = "";
			// 
			// lblTotalSum
			// 
			this.lblTotalSum.Location = new System.Drawing.Point(8, 16);
			this.lblTotalSum.Name = "lblTotalSum";
			this.lblTotalSum.TabIndex = 0;
			// 
			// pnlSubValues
			// 
			this.pnlSubValues.Controls.Add(this.lblSubValues);
			this.pnlSubValues.Location = new System.Drawing.Point(264, 16);
			this.pnlSubValues.Name = "pnlSubValues";
			this.pnlSubValues.Size = new System.Drawing.Size(576, 120);
			this.pnlSubValues.TabIndex = 1;
			// 
			// lblSubValues
			// 
			this.lblSubValues.Location = new System.Drawing.Point(16, 16);
			this.lblSubValues.Name = "lblSubValues";
			this.lblSubValues.TabIndex = 0;
			this.lblSubValues.Text = "от които за";
			// 
			// lblVat
			// 
			this.lblVat.Location = new System.Drawing.Point(16, 160);
			this.lblVat.Name = "lblVat";
			this.lblVat.Size = new System.Drawing.Size(272, 23);
			this.lblVat.TabIndex = 2;
			this.lblVat.Text = "* Стойностите се посочват в лв., без ДДС";
			// 
			// TotalSumControl
			// 
			this.Controls.Add(this.pnlTotalSum);
			this.Controls.Add(this.pnlSubValues);
			this.Controls.Add(this.lblVat);
			this.Name = "TotalSumControl";
			this.Size = new System.Drawing.Size(880, 272);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblVat, 0);
			this.Controls.SetChildIndex(this.pnlSubValues, 0);
			this.Controls.SetChildIndex(this.pnlTotalSum, 0);
			this.pnlTotalSum.ResumeLayout(false);
			this.pnlSubValues.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Only keys present in htData are applied; any other text stays as it is.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if (htData.ContainsKey("TotalSum")) {
				this.txtTotalSum.Text = htData["TotalSum"].ToString();
			}
			if (htData.ContainsKey("SubValues")) {
				SetSubValues(htData["SubValues"].ToString());
			}
		}

		/// <summary>
		/// Returns only the entries declared in htFields. For example, rows A=10 and B empty give
		/// "A:10|B:", which SetSubValues can read back.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable htD = new Hashtable();

			if (htFields.ContainsKey("TotalSum")) 
			{
				htD.Add("TotalSum", txtTotalSum.Text);
			}
			if (htFields.ContainsKey("SubValues")) 
			{
				StringBuilder sb = new StringBuilder();
				foreach(TextBox txt in subValuesControls) 
				{
					sb.Append(txt.Tag.ToString());
					sb.Append(":");
					sb.Append(txt.Text);
					sb.Append("|");
				}
				string s = sb.ToString();
				// Drops the "|" appended after the last entry.
				htD.Add("SubValues", s.Remove(s.Length-1, 1));
			}
			
			return htD;
		}

		/// <summary>
		/// Runs every check instead of stopping at the first failure, so all errors are shown at
		/// once.
		/// </summary>
		public override bool ValidateData()
		{
			bool res = true;

			foreach(object o in errProviders.Values) {
				ErrorProviderControl errProv = (ErrorProviderControl)o;
				if (!errProv.Validate()) {
					res = false;
				}
			}

			// Text that is not a decimal is skipped here because the provider's decimal rule
			// already reports it. Parsing uses the invariant culture with currency style, matching
			// the sum below.
			if ((Validation.IsDecimal(this.txtTotalSum.Text)) &&
				(decimal.Parse(this.txtTotalSum.Text, NumberStyles.Currency, CultureInfo.InvariantCulture) < 0)) 
			{
				((ErrorProviderControl)errProviders["TotalSum"]).AddCustomError(Resources.ResMan.GetString("errValueNotPositive"));
				res = false;
			}
			
			TextBox txt;
			foreach(Object o in subValuesControls) {
				txt = (TextBox)o;
				if ((Validation.IsDecimal(txt.Text)) &&
					(decimal.Parse(txt.Text, NumberStyles.Currency, CultureInfo.InvariantCulture) < 0)) 
				{
					((ErrorProviderControl)errProviders["SubValue" + txt.Tag.ToString()]).AddCustomError(Resources.ResMan.GetString("errValueNotPositive"));
					res = false;
				}
			}

			// Sub-values that are not decimals count as zero. With a total of 15, sub-values 10
			// and 5 pass, but 10 and "abc" sum to 10 and fail.
			decimal subVals = 0;
			foreach(Object o in subValuesControls) {
				txt = (TextBox)o;
				if (Validation.IsDecimal(txt.Text)) {
					subVals = subVals + decimal.Parse(txt.Text, NumberStyles.Currency, CultureInfo.InvariantCulture);
				}
			}

			// The sums are compared only when the total itself parses.
			if (Validation.IsDecimal(this.txtTotalSum.Text)) {
				decimal tsum = decimal.Parse(this.txtTotalSum.Text, NumberStyles.Currency, CultureInfo.InvariantCulture);
				if (tsum != subVals) {
					((ErrorProviderControl)errProviders["SubValues"]).AddCustomError(Resources.ResMan.GetString("errCtrlTotalSumEQ"));
					res = false;
				}
			}

			// Called last so the custom errors added above are displayed together with each
			// provider's own errors.
			foreach(Object o in errProviders.Values) {
				ErrorProviderControl errProv = (ErrorProviderControl)o;
				errProv.SetErrors();
			}

			return res;
		}

		/// <summary>
		/// Prints the header row, the captions row, the values row and the optional VAT note.
		/// PrintHeight grows and avHeight shrinks after each row, and printing stops early once
		/// IsClipped is set. Example: width 600 and Offset 5 give ow=590, colLblW=177,
		/// colDataW=403, and 134 per column for three rows.
		/// </summary>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			int ow = width - 2 * this.Offset;

			this.IsClipped = false;
			this.PrintHeight = 0;

			int colLblW  = ow * 30 / 100;
			int colDataW = ow * 70 / 100 - 2 * Offset;

			int lblHght = Printing.PrintString(g, lblTotalSum.Text, new Rectangle(p.X+Offset, p.Y+Offset, colLblW-Offset, avHeight), this.LabelFontBold, ref this.IsClipped);
			int subValHght = 0;

			if (this.lblSubValues.Visible) {
				subValHght = Printing.PrintString(g, lblSubValues.Text, new Rectangle(p.X+Offset+colLblW, p.Y+Offset, colDataW, avHeight), LabelFontBold, ref this.IsClipped);

				g.DrawLine(new Pen(this.BorderColor, 1), p.X+colLblW, p.Y+Offset+subValHght, p.X+width, p.Y+Offset+subValHght);
			}

			// The header band is as tall as the taller of the title and the sub-values caption.
			this.PrintHeight = this.PrintHeight + Math.Max(lblHght, subValHght);
			avHeight = avHeight - Math.Max(lblHght, subValHght);
			if (this.IsClipped) {
				return;
			}
			
			int colSubValW  = colDataW / dataTbl.Rows.Count;
			int i = 0;
			int subValCtrlsHght = 0;
			int tmp;
			foreach(DataRow row in dataTbl.Rows) {
				tmp = Printing.PrintString(g, 
					row["Value"].ToString(), 
					new Rectangle(p.X+Offset+colLblW+(i*colSubValW), p.Y+Offset+subValHght, colSubValW, avHeight - subValHght), 
					LabelFont, ref this.IsClipped);

				if (tmp > subValCtrlsHght) {
					subValCtrlsHght = tmp;
				}

				i++;
			}
			// Captions start below the sub-values caption, beside the title, so only the part
			// extending past the header band is added. With lblHght 40, subValHght 20 and captions
			// 30, the total is 50, so 10 is added.
			if (subValCtrlsHght+subValHght > Math.Max(lblHght, subValHght)) {
				PrintHeight = PrintHeight + (subValCtrlsHght+subValHght) - Math.Max(lblHght, subValHght);
				avHeight = avHeight - (subValCtrlsHght+subValHght) + Math.Max(lblHght, subValHght);
			}
			g.DrawLine(new Pen(this.BorderColor, 1), 
				p.X, p.Y+PrintHeight+Offset, 
				p.X+width, p.Y+PrintHeight+Offset);

			if (IsClipped) {
				return;
			}

			// The total goes in the left column, and each sub-value goes under its caption's
			// column.
			int txtSumHght = Printing.PrintString(g, Utils.getPrintString(txtTotalSum.Text), 
				new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, colLblW-Offset, avHeight), 
				this.TextFont, ref this.IsClipped);

			i = 0;
			int subValTxtsHght = 0;
			foreach(TextBox txt in subValuesControls) {
				tmp = Printing.PrintString(g, 
					Utils.getPrintString(txt.Text),
					new Rectangle(p.X+Offset+colLblW+(i*colSubValW), p.Y+Offset+PrintHeight, colSubValW, avHeight), 
					this.TextFont, ref this.IsClipped);

				if (tmp > subValTxtsHght) {
					subValTxtsHght = tmp;
				}

				i++;
			}

			PrintHeight = PrintHeight + Math.Max(txtSumHght, subValTxtsHght);
			avHeight = avHeight - Math.Max(txtSumHght, subValTxtsHght);

			// Separates the total column from the sub-value columns over the full printed height.
			g.DrawLine(new Pen(this.BorderColor, 1), 
				p.X+colLblW, p.Y, 
				p.X+colLblW, p.Y+PrintHeight+Offset);
			
			g.DrawLine(new Pen(this.BorderColor, 1), 
				p.X, p.Y+PrintHeight+Offset, 
				p.X+width, p.Y+PrintHeight+Offset);
			
			if (IsClipped) {
				return;
			}

			if (lblVat.Visible) {
				int lblVatHght = Printing.PrintString(g, lblVat.Text, 
					new Rectangle(p.X+Offset, p.Y+Offset+PrintHeight, width, avHeight), 
					LabelFont, ref this.IsClipped);
				PrintHeight = PrintHeight + lblVatHght;
				avHeight = avHeight - lblVatHght;
			}

			// Bottom padding is added only when something was printed.
			PrintHeight = PrintHeight + ((PrintHeight > 0) ? Offset : 0);

			// The border begins topOffset below p.Y.
			Printing.PrintRectangle(g, p.X, p.Y+topOffset, width, PrintHeight-topOffset);
		}

		/// <summary>
		/// Lays out the control on screen at a fixed width of 700, split 210/490. ControlHeight
		/// starts at 20 and grows with each section.
		/// </summary>
		public override void ControlLoad() 
		{
			base.ControlHeight = 20;

			int ow = 700;

			int pnl1Wdth = ow * 30 / 100;
			int pnl2Wdth = ow * 70 / 100;

			Font lblFont = new Font(this.Font, FontStyle.Bold);
			Font lblFontI = new Font(this.Font, FontStyle.Italic);

			pnlTotalSum.Location = new Point(20, ControlHeight);
			pnlTotalSum.Width = pnl1Wdth;

			pnlSubValues.Location = new Point(20+pnl1Wdth, ControlHeight);
			pnlSubValues.Width = pnl2Wdth;

			#region Sizing pnlTotalSum -> lblTotalSum
			int pnlTotHght = 0;

			SizeF size = g.MeasureString(lblTotalSum.Text, lblFont, pnl1Wdth);
			lblTotalSum.Font = lblFont;
			lblTotalSum.Size = new Size((int)size.Width+10, (int)size.Height);
			lblTotalSum.Location = new Point(0, 0);

			pnlTotHght = pnlTotHght + lblTotalSum.Height;
			#endregion

			#region Sizing pnlSubValues
			int pnlSubHght = 0;

			if (lblSubValues.Visible) {
				size = g.MeasureString(lblSubValues.Text, lblFont, pnl2Wdth);
				lblSubValues.Font = lblFont;
				lblSubValues.Size = new Size((int)size.Width+10, (int)size.Height);
				lblSubValues.Location = new Point(0, 0);

				pnlSubHght = pnlSubHght + lblSubValues.Height;
			}
			#endregion

			#region Sizing pnlSubValues -> for each row lblSubValue[key] and txtSubValue[key]
			int lblSubHght = 0;
			// With three rows each column is 163 wide, and each text box is two thirds of that,
			// 108.
			int subValWdth = pnl2Wdth / dataTbl.Rows.Count;
			int i = 0;
			foreach(DataRow row in dataTbl.Rows) {
				Label lblSub = (Label)htSubValuesLabels[row["Key"].ToString()];
				size = g.MeasureString(lblSub.Text, this.Font, subValWdth);
				lblSub.Size = new Size((int)size.Width+10, (int)size.Height);
				lblSub.Location = new Point(i*subValWdth, pnlSubHght);
				if (lblSub.Height > lblSubHght) {
					lblSubHght = lblSub.Height;
				}

				TextBox txtSub = (TextBox)htSubValuesControls[row["Key"].ToString()];
				txtSub.Size = new Size(subValWdth*2/3, 23);
				// Y=0 is temporary; the loop below moves every text box to textBoxTop once the
				// caption heights are known.
				txtSub.Location = new Point(i*subValWdth, 0);

				i++;
			}

			pnlSubHght = pnlSubHght + lblSubHght;
			#endregion

			// Puts the total box and the sub-value boxes on one line, below the taller of the two
			// label stacks.
			int textBoxTop = Math.Max(pnlTotHght, pnlSubHght);
			foreach(Control c in pnlSubValues.Controls) {
				if (c is TextBox) {
					c.Location = new Point(c.Location.X, textBoxTop);
				}
			}

			#region Sizing pnlTotalSum -> txtTotalSum
			txtTotalSum.Location = new Point(0, textBoxTop);
			txtTotalSum.Size = new Size(pnl1Wdth*2/3, 23);
			// Both panels get the same height, with 23 matching the text box height set above.
			pnlSubValues.Height = pnlTotalSum.Height = textBoxTop + 23;

			ControlHeight = ControlHeight + pnlSubValues.Height + 10;
			#endregion

			#region Sizing lblVat
			if (lblVat.Visible) {
				size = g.MeasureString(lblVat.Text, lblFontI, ow);
				lblVat.Font = lblFontI;
				lblVat.Size = new Size(700, (int)size.Height);
				lblVat.Location = new Point(20, ControlHeight);

				ControlHeight = ControlHeight + (int)size.Height + 10;
			}
			#endregion
			ControlHeight = ControlHeight + 10;

			BaseDraw();
		}
		#endregion
	}
}
