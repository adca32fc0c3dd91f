/*
 * Shows a number, a lot number and a name in text boxes, set up from a property table and a field
 * table, and reports them back as a table keyed "Number", "Lot" and "Name". The constructor
 * applies properties before fields, because AllowLetters decides whether the number validator
 * demands an integer. ValidateData runs the per-field validators, then two cross-field rules, and
 * only then shows all errors. ControlLoad lays the boxes out in two rows, measured with the stored
 * Graphics. Print renders all three values as one wrapped line.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro
{
	/// <summary>
	/// Summary description for Header.
	/// </summary>
	public class HeaderControlV3 : BaseControl
	{
		/// <summary>
		/// Upper bound for the lot number, read only when hasLotMax is true.
		/// </summary>
		private int lotMaxValue;

		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblLotNo;
		private System.Windows.Forms.TextBox txtLotNo;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// Measuring surface kept from the constructor for ControlLoad; Print uses the Graphics
		/// passed to it instead.
		/// </summary>
		private Graphics g;

		private bool allowLetters = false;	

		/// <summary>
		/// Set only when LotMaxValue parses as an integer, so a bad value disables the cap instead
		/// of failing construction.
		/// </summary>
		private bool hasLotMax = false;

		public HeaderControlV3(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();
			this.g = g;

			this.SetProperties(htProperties);
			this.SetFields(htFields);
		}

		/// <summary>
		/// Reads optional keys; any absent key leaves the designer default in place.
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("NumberText"))
			{
				this.lblNumber.Text = htProperties["NumberText"].ToString();
			}

			// A value such as "abc" makes int.Parse throw; the empty catch leaves hasLotMax false,
			// so no cap is checked.
			if (htProperties.ContainsKey("LotMaxValue"))
			{
				try
				{
					lotMaxValue = int.Parse(htProperties["LotMaxValue"].ToString());
					this.hasLotMax = true;
				}
				catch {}
			}

			if (htProperties.ContainsKey("AllowLetters"))
			{
				// Only the exact string "1" enables letters; any other value, such as "true",
				// keeps the number integer-only.
				if(htProperties["AllowLetters"].ToString().Equals("1"))
				{
					this.allowLetters = true;
				}
			}

			// An unparsable length is ignored and the designer limit of 4 characters stays.
			if (htProperties.ContainsKey("LotMaxLength"))
			{
				try
				{
					this.txtLotNo.MaxLength = int.Parse(htProperties["LotMaxLength"].ToString());
				}
				catch {}
			}

			if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
			{
				this.lblName.Text = "Заглавие";
			}
			else
			{
				this.lblName.Text = "Наименование";
			}

			// Checked after the ES_Specific choice, so an explicit NameText wins over either
			// default label.
			if (htProperties.ContainsKey("NameText"))
			{
				this.lblName.Text = htProperties["NameText"].ToString();
			}
		}

		/// <summary>
		/// Adopts the caller's field table, which later decides what GetData returns and whether
		/// the Name rule applies, and registers one validator per configured field in errProviders
		/// under the same key.
		/// </summary>
		private void SetFields(Hashtable htFlds)
		{
			this.htFields = htFlds;

			FieldData fld;
			ErrorProviderControl cntrl;

			if (htFields.ContainsKey("Number"))
			{
				fld = (FieldData)htFields["Number"];
				this.txtNumber.Text = fld.DefValue;
				cntrl = new ErrorProviderControl(this, txtNumber);
				cntrl.Required = !(fld.Optional);
				// Depends on SetProperties having run first; with AllowLetters "1" the number may
				// contain letters.
				if (!this.allowLetters)
				{
					cntrl.Integer = true;
				}
				cntrl.FieldName = fld.Name;
				this.errProviders.Add("Number", cntrl);
			}

			if (htFields.ContainsKey("Name"))
			{
				fld = (FieldData)htFields["Name"];
				this.txtName.Text = fld.DefValue;
				cntrl = new ErrorProviderControl(this, txtName);
				cntrl.Required = !(fld.Optional);
				cntrl.FieldName = fld.Name;
				this.errProviders.Add("Name", cntrl);
			}

			if (htFields.ContainsKey("Lot"))
			{
				fld = (FieldData)htFields["Lot"];
				this.txtLotNo.Text = fld.DefValue;
				cntrl = new ErrorProviderControl(this, txtLotNo);
				cntrl.Required = !(fld.Optional);
				// The lot is integer-checked whatever AllowLetters says.
				cntrl.Integer = true;
				cntrl.FieldName = fld.Name;
				this.errProviders.Add("Lot", cntrl);
			}
		}

		/// <summary>
		/// Strips leading zeros as the text changes, including default values and SetData, so "007"
		/// becomes "7" and "000" becomes empty; the result has no leading zeros, so a repeat pass
		/// leaves it unchanged.
		/// </summary>
		private void txtLotNo_TextChanged(object sender, System.EventArgs e)
		{
			this.txtLotNo.Text = txtLotNo.Text.TrimStart('0');
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Detaches the handler that InitializeComponent attached, before the base class
			// disposes.
			this.txtLotNo.TextChanged -= new System.EventHandler(this.txtLotNo_TextChanged);
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtLotNo = new System.Windows.Forms.TextBox();
			this.lblLotNo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.pnlControlPanel.Name = "pnlControlPanel";
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(8, 72);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(168, 23);
			this.lblNumber.TabIndex = 2;
			this.lblNumber.Text = "Номер:";
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(8, 96);
			this.txtNumber.MaxLength = 25;
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(528, 20);
			this.txtNumber.TabIndex = 0;
			this.txtNumber.Text = "";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 128);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(272, 23);
			this.lblName.TabIndex = 3;
			this.lblName.Text = "Заглавие";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(8, 152);
			this.txtName.MaxLength = 400;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(528, 20);
			this.txtName.TabIndex = 2;
			this.txtName.Text = "";
			// 
			// txtLotNo
			// 
			this.txtLotNo.Location = new System.Drawing.Point(8, 224);
			this.txtLotNo.MaxLength = 4;
			this.txtLotNo.Name = "txtLotNo";
			this.txtLotNo.Size = new System.Drawing.Size(528, 20);
			this.txtLotNo.TabIndex = 4;
			this.txtLotNo.Text = "";
			this.txtLotNo.TextChanged += new System.EventHandler(this.txtLotNo_TextChanged);
			// 
			// lblLotNo
			// 
			this.lblLotNo.Location = new System.Drawing.Point(8, 200);
			this.lblLotNo.Name = "lblLotNo";
			this.lblLotNo.Size = new System.Drawing.Size(136, 23);
			this.lblLotNo.TabIndex = 5;
			this.lblLotNo.Text = "Обособена позиция №:";
			// 
			// HeaderControlV3
			// 
			this.Controls.Add(this.txtLotNo);
			this.Controls.Add(this.lblLotNo);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtNumber);
			this.Controls.Add(this.lblNumber);
			this.Name = "HeaderControlV3";
			this.Size = new System.Drawing.Size(600, 320);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblNumber, 0);
			this.Controls.SetChildIndex(this.txtNumber, 0);
			this.Controls.SetChildIndex(this.lblName, 0);
			this.Controls.SetChildIndex(this.txtName, 0);
			this.Controls.SetChildIndex(this.lblLotNo, 0);
			this.Controls.SetChildIndex(this.txtLotNo, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#region Override Functions
		/// <summary>
		/// Every validator runs, so all faulty fields are marked in one pass; the result is false
		/// if any check fails.
		/// </summary>
		public override bool ValidateData()
		{
			bool result = true;
			ErrorProviderControl cntrl;

			foreach(object obj in errProviders.Values)
			{
				cntrl = (ErrorProviderControl)obj;
				if(!cntrl.Validate()) 
				{
					result = false;
				}
			}

			// A lot number without a name is an error on the Name field; the htFields check means
			// a Name validator was registered.
			if (htFields.ContainsKey("Name") && txtLotNo.Text.Length > 0 && txtName.Text.Length == 0)
			{
				((ErrorProviderControl)errProviders["Name"]).AddCustomError(ResMan.GetString("errCtrlHeaderV3"));
				result = false;
			}

			// With LotMaxValue 50, a lot of "75" adds an error showing 50; text that does not
			// parse is skipped here.
			if (hasLotMax && txtLotNo.Text.Length > 0)
			{
				try
				{
					int number = int.Parse(this.txtLotNo.Text);
					if(number > lotMaxValue)
					{
						((ErrorProviderControl)errProviders["Lot"]).AddCustomError(string.Format(ResMan.GetString("errCtrlHeaderNumberMax"), lotMaxValue));
						result = false;
					}
				}
				catch{}
			}

			// Errors are shown only after the custom errors above are added, so they appear
			// together with the validators' own.
			foreach(object obj in errProviders.Values)
			{
				cntrl = (ErrorProviderControl)obj;
				cntrl.SetErrors();
			}

			return result;
		}
		/// <summary>
		/// Copies only the keys present; a lot value passes through txtLotNo_TextChanged, so "012"
		/// is shown as "12".
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if (htData.ContainsKey("Number"))
			{
				this.txtNumber.Text = htData["Number"].ToString();
			}
			if (htData.ContainsKey("Name"))
			{
				this.txtName.Text = htData["Name"].ToString();
			}
			if (htData.ContainsKey("Lot"))
			{
				this.txtLotNo.Text = htData["Lot"].ToString();
			}
		}

		/// <summary>
		/// Reports only fields named in the field table, whatever SetData was given.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable localResult = new Hashtable();

			if (htFields.ContainsKey("Number"))
			{
				localResult.Add("Number", txtNumber.Text);
			}

			if (htFields.ContainsKey("Name"))
			{
				localResult.Add("Name", txtName.Text);
			}

			if (htFields.ContainsKey("Lot"))
			{
				localResult.Add("Lot", txtLotNo.Text);
			}

			return localResult;
		}

		/// <summary>
		/// Prints number, lot and name as one string within the margins; PrintHeight is its wrapped
		/// height plus one Offset gap when anything printed.
		/// </summary>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			int aviableWidth = width - 2 * Offset;
			int halfWidth = (width - 4 * Offset) / 2;

			IsClipped = false;
			this.PrintHeight = 0;

			//---------------
			// Print title

			string sts = this.lblNumber.Text + ": " + Utils.getPrintString(this.txtNumber.Text) + " " + this.lblLotNo.Text + " " + Utils.getPrintString(this.txtLotNo.Text) + " " + this.lblName.Text + " " + Utils.getPrintString(this.txtName.Text);
			int tmpHeight = Printing.PrintString(g, sts, new Rectangle(p.X + Offset, p.Y + Offset, aviableWidth, avHeight), LabelFont, ref IsClipped);
			PrintHeight += tmpHeight;
			avHeight -= tmpHeight;

			PrintHeight += PrintHeight > 0 ? Offset : 0;
		}
		
		public override void ControlLoad()
		{
			// First row: number label at x 20, a 100-wide number box, a 20 gap, then the lot label
			// and a 50-wide lot box. A number label measuring 60 wide becomes 70, so the box
			// starts at 90 and the lot label at 210.
			ControlHeight = 20;
			int containerWidth = 700;
			int textX = 20;
			Font theLableFont = new Font(this.Font, FontStyle.Bold);

			SizeF sizeLbl = g.MeasureString(this.lblNumber.Text, theLableFont, containerWidth);
			this.lblNumber.Font = theLableFont;
			this.lblNumber.Size = new Size((int)sizeLbl.Width + 10, (int)sizeLbl.Height + 5);
			this.lblNumber.Location = new Point(textX, ControlHeight);
			textX += lblNumber.Width;
			this.txtNumber.Size = new Size(100, 23);
			this.txtNumber.Location = new Point(textX, ControlHeight);
			textX += this.txtNumber.Width;
			textX += 20;

			SizeF width = g.MeasureString(this.lblLotNo.Text, theLableFont, containerWidth);
			this.lblLotNo.Font = theLableFont;
			this.lblLotNo.Size = new Size((int)width.Width + 10, (int)width.Height + 5);
			this.lblLotNo.Location = new Point(textX, ControlHeight);
			textX += this.lblLotNo.Width;
			this.txtLotNo.Size = new Size(50, 23);
			this.txtLotNo.Location = new Point(textX, ControlHeight);
			ControlHeight += ((int)sizeLbl.Height + 10);

			textX = 20;

			SizeF sizeLblName = g.MeasureString(lblName.Text, theLableFont, containerWidth);
			this.lblName.Font = theLableFont;
			this.lblName.Size = new Size((int)sizeLblName.Width + 10, (int)sizeLblName.Height + 5);
			this.lblName.Location = new Point(textX, ControlHeight);
			textX += lblName.Width;
			// The name box fills the rest of the 700 width: a name label measuring 110 becomes 120
			// wide, so the box starts at 140 and is 560 wide.
			this.txtName.Size = new Size(containerWidth - textX, 23);
			this.txtName.Location = new Point(textX, ControlHeight);
			// The second row also advances by the number label's measured height, here plus 20.
			ControlHeight += ((int)sizeLbl.Height + 20);

			BaseDraw();
		}
		#endregion
	}
}
