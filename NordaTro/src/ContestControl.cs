/*
 * A form section for a contest-type answer, shown and printed: the user picks an option from a
 * radio list bound to a lookup table, then enters either one participant count or a minimum and
 * maximum. The constructor applies the properties first, so the lookup name is known before
 * SetFields binds the list and creates one error provider per configured field. SetData and
 * GetData move values by the same field keys. ValidateData runs the per-field checks, then
 * cross-field rules that depend on the selected option. ControlLoad lays the controls out at
 * runtime, and Print renders the same content onto a Graphics surface.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using NordaTro.CustomControls;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;


namespace NordaTro
{
	public class ContestControl : BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.Label lblMinNumber;
		private System.Windows.Forms.TextBox txtMinNumber;
		private System.Windows.Forms.Label lblMaxNumber;
		private System.Windows.Forms.TextBox txtMaxNumber;
		private System.Drawing.Graphics g;
		private NordaTro.CustomControls.RadioButtonList rblContest;
		/// <summary>
		/// Replaced in SetFields; GetData returns only the keys present here.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// Name of the lookup passed to comData.GetNom; stays empty unless the properties supply
		/// "ContestNom".
		/// </summary>
		private string contestNom = ""; 
		/// <summary>
		/// Rows bound to the radio list; Print reads the columns "Key", "Value" and "ID" from them.
		/// Stays an empty table when no "Contest" field is configured.
		/// </summary>
		private System.Data.DataTable contestTable = new System.Data.DataTable();

		private System.ComponentModel.Container components = null;

		public ContestControl(System.Drawing.Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();

			this.g = g;
	
			// The radio list is built here rather than in InitializeComponent because it needs the
			// Graphics object passed to the constructor.
			rblContest = new NordaTro.CustomControls.RadioButtonList(g, 360, 1, this.Font, Align.Left);
			this.Controls.Add(rblContest);
			this.Controls.SetChildIndex(rblContest, 0);
			// Order matters: SetProperties sets contestNom, which SetFields then uses to load the
			// lookup table.
			SetProperties(htProperties);
			SetFields(htFields);
		}


		/// <summary>
		/// Every key is optional. The number label is always overwritten, replacing the designer
		/// text with one of two fixed strings. The longer string is chosen only when "ES_Specific"
		/// is exactly "1".
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
			if(htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if(htProperties.ContainsKey("ContestNom"))
			{
				contestNom = htProperties["ContestNom"].ToString();
			}

			if(htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
			{
				lblNumber.Text="Прогнозен брой участници ";
			}
			else
			{
				lblNumber.Text="Брой участници ";
			}

		}

		/// <summary>
		/// For each field key present, this fills the default value and registers an error provider
		/// under the same key. Required is the inverse of FieldData.Optional. The three numeric
		/// fields are also flagged as integers.
		/// </summary>
		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;
		
			FieldData data;
			ErrorProviderControl errProvider;
			
			if(htFields.ContainsKey("Contest"))
			{
				data = (FieldData)htFields["Contest"];
				contestTable = comData.GetNom(contestNom);
				rblContest.Bind(contestTable);
				
				errProvider = new ErrorProviderControl(this, rblContest);
				errProvider.Required = !data.Optional;
				errProvider.FieldName = data.Name;
				errProviders.Add("Contest", errProvider);
			}
			
			
			if(htFields.ContainsKey("Number"))
			{
				data = (FieldData)htFields["Number"];
				
				txtNumber.Text = data.DefValue;
				
				errProvider = new ErrorProviderControl(this, txtNumber);
				errProvider.Integer = true;
				errProvider.Required = !data.Optional;
				errProvider.FieldName = data.Name;
				errProviders.Add("Number", errProvider);
			}
			
	
			if(htFields.ContainsKey("MinNumber"))
			{
				data = (FieldData)htFields["MinNumber"];
				
				txtMinNumber.Text = data.DefValue;
				
				errProvider = new ErrorProviderControl(this, txtMinNumber);
				errProvider.Integer = true;
				errProvider.Required = !data.Optional;
				errProvider.FieldName = data.Name;
				errProviders.Add("MinNumber", errProvider);
			}
			
			if(htFields.ContainsKey("MaxNumber"))
			{
				data = (FieldData)htFields["MaxNumber"];
				
				txtMaxNumber.Text = data.DefValue;
				
				errProvider = new ErrorProviderControl(this, txtMaxNumber);
				errProvider.Integer = true;
				errProvider.Required = !data.Optional;
				errProvider.FieldName = data.Name;
				errProviders.Add("MaxNumber", errProvider);
			}
		}


		/// <summary>
		/// Only keys present in htData are applied; any other field keeps its current text or
		/// selection.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if(htData.ContainsKey("Contest"))
			{
				rblContest.Value = htData["Contest"].ToString();
			}

			if(htData.ContainsKey("Number"))
			{
				txtNumber.Text = htData["Number"].ToString();
			}

			if(htData.ContainsKey("MinNumber"))
			{
				txtMinNumber.Text = htData["MinNumber"].ToString();
			}

			if(htData.ContainsKey("MaxNumber"))
			{
				txtMaxNumber.Text = htData["MaxNumber"].ToString();
			}
		}

		public override Hashtable GetData()
		{
			Hashtable hash = new Hashtable();

			if(htFields.ContainsKey("Contest"))
			{
				// A null selection is sent as an empty string so the entry always has a value.
				hash.Add("Contest", rblContest.Value == null? "" : rblContest.Value);
			}

			if(htFields.ContainsKey("Number"))
			{
				hash.Add("Number", txtNumber.Text);
			}

			if(htFields.ContainsKey("MinNumber"))
			{
				hash.Add("MinNumber", txtMinNumber.Text);
			}

			if(htFields.ContainsKey("MaxNumber"))
			{
				hash.Add("MaxNumber", txtMaxNumber.Text);
			}
			return hash;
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
		/// <summary>
		/// The locations and label sizes set here are overwritten by ControlLoad.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.lblMinNumber = new System.Windows.Forms.Label();
			this.txtMinNumber = new System.Windows.Forms.TextBox();
			this.lblMaxNumber = new System.Windows.Forms.Label();
			this.txtMaxNumber = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(320, 16);
			this.lblTitle.TabIndex = 0;
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(8, 52);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(88, 16);
			this.lblNumber.TabIndex = 1;
			this.lblNumber.Text = "Прогнозен брой участници ";
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(96, 48);
			this.txtNumber.MaxLength = 10;
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(56, 20);
			this.txtNumber.TabIndex = 2;
			// 
			// lblMinNumber
			// 
			this.lblMinNumber.Location = new System.Drawing.Point(160, 52);
			this.lblMinNumber.Name = "lblMinNumber";
			this.lblMinNumber.Size = new System.Drawing.Size(120, 16);
			this.lblMinNumber.TabIndex = 3;
			this.lblMinNumber.Text = "или минимален брой";
			// 
			// txtMinNumber
			// 
			this.txtMinNumber.Location = new System.Drawing.Point(280, 48);
			this.txtMinNumber.MaxLength = 10;
			this.txtMinNumber.Name = "txtMinNumber";
			this.txtMinNumber.Size = new System.Drawing.Size(56, 20);
			this.txtMinNumber.TabIndex = 4;
			// 
			// lblMaxNumber
			// 
			this.lblMaxNumber.Location = new System.Drawing.Point(336, 52);
			this.lblMaxNumber.Name = "lblMaxNumber";
			this.lblMaxNumber.Size = new System.Drawing.Size(104, 16);
			this.lblMaxNumber.TabIndex = 5;
			this.lblMaxNumber.Text = "и максимален брой";
			// 
			// txtMaxNumber
			// 
			this.txtMaxNumber.Location = new System.Drawing.Point(440, 48);
			this.txtMaxNumber.MaxLength = 10;
			this.txtMaxNumber.Name = "txtMaxNumber";
			this.txtMaxNumber.Size = new System.Drawing.Size(56, 20);
			this.txtMaxNumber.TabIndex = 6;
			// 
			// ContestControl
			// 
			this.Controls.Add(this.txtMaxNumber);
			this.Controls.Add(this.lblMaxNumber);
			this.Controls.Add(this.txtMinNumber);
			this.Controls.Add(this.lblMinNumber);
			this.Controls.Add(this.txtNumber);
			this.Controls.Add(this.lblNumber);
			this.Controls.Add(this.lblTitle);
			this.Name = "ContestControl";
			this.Size = new System.Drawing.Size(640, 120);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblNumber, 0);
			this.Controls.SetChildIndex(this.txtNumber, 0);
			this.Controls.SetChildIndex(this.lblMinNumber, 0);
			this.Controls.SetChildIndex(this.txtMinNumber, 0);
			this.Controls.SetChildIndex(this.lblMaxNumber, 0);
			this.Controls.SetChildIndex(this.txtMaxNumber, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public override bool ValidateData()
		{
			bool valid = true;

			// Every provider is validated, without stopping at the first failure, so all field
			// errors are collected before SetErrors shows them.
			foreach(ErrorProviderControl errorProvider in errProviders.Values)
			{
				if(!errorProvider.Validate())
				{						
					valid = false;
				}	
			}

			// Counts are allowed only when the option at index 1 is selected, and forbidden at
			// index 0.
			if(rblContest.SelectedIndex == 1)
			{
				if(txtNumber.Text.Trim().Length > 0 || txtMinNumber.Text.Trim().Length > 0 || txtMaxNumber.Text.Trim().Length > 0)
				{
					// This flags an error when the single count and the range are both filled. For
					// example, Number "10" with Min "8" gives true == true, so it errors. Number
					// "10" alone gives true == false, so it passes. The case where all are empty
					// is excluded by the outer test.
					if (txtNumber.Text.Trim().Length > 0 == (txtMinNumber.Text.Trim().Length > 0 || txtMaxNumber.Text.Trim().Length > 0))
					{
						((ErrorProviderControl)errProviders["Number"]).AddCustomError(ResMan.GetString("errCtrlBNJustOne"));
						if (txtMinNumber.Text.Trim().Length > 0)
							((ErrorProviderControl)errProviders["MinNumber"]).AddCustomError(ResMan.GetString("errCtrlBNJustOne"));
						if (txtMaxNumber.Text.Trim().Length > 0)
							((ErrorProviderControl)errProviders["MaxNumber"]).AddCustomError(ResMan.GetString("errCtrlBNJustOne"));
						valid = false;
					}
				}
				
				// Range order check. Min "10" and Max "10" fails because 10 >= 10; Min "6" and Max
				// "10" passes. IsInteger guards each int.Parse.
				if(Validation.IsInteger(txtMinNumber.Text) && txtMinNumber.Text.Trim().Length > 0 &&
					Validation.IsInteger(txtMaxNumber.Text) && txtMaxNumber.Text.Trim().Length > 0 && 
					int.Parse(txtMinNumber.Text) >= int.Parse(txtMaxNumber.Text))
				{
					((ErrorProviderControl)errProviders["MinNumber"]).AddCustomError(ResMan.GetString("errCtrlBNRange"));
					((ErrorProviderControl)errProviders["MaxNumber"]).AddCustomError(ResMan.GetString("errCtrlBNRange"));
					valid = false;
				}
				
				// This and the two checks below require each filled count to be at least 5. For
				// example, "4" errors and "5" passes.
				if(Validation.IsInteger(txtNumber.Text) && txtNumber.Text.Trim().Length > 0 && 
					int.Parse(txtNumber.Text) < 5)
				{
					((ErrorProviderControl)errProviders["Number"]).AddCustomError(ResMan.GetString("errCtrlBNNum5"));
					valid = false;
				}

				if(Validation.IsInteger(txtMinNumber.Text) && txtMinNumber.Text.Trim().Length > 0 && 
					int.Parse(txtMinNumber.Text) < 5)
				{
					((ErrorProviderControl)errProviders["MinNumber"]).AddCustomError(ResMan.GetString("errCtrlBNMin5"));
					valid = false;
				}

				if(Validation.IsInteger(txtMaxNumber.Text) && txtMaxNumber.Text.Trim().Length > 0 && 
					int.Parse(txtMaxNumber.Text) < 5)
				{
					((ErrorProviderControl)errProviders["MaxNumber"]).AddCustomError(ResMan.GetString("errCtrlBNMax5"));
					valid = false;
				}
			}
			else if(rblContest.SelectedIndex == 0)
			{
				if(txtNumber.Text.Trim().Length > 0 || txtMinNumber.Text.Trim().Length > 0 || txtMaxNumber.Text.Trim().Length > 0)
				{
					((ErrorProviderControl)errProviders["MaxNumber"]).AddCustomError(ResMan.GetString("errCtrlBNLimit"));
					valid = false;
				}
			}

			foreach(ErrorProviderControl error in errProviders.Values)
			{
				error.SetErrors();
			}

			return valid;
		}

		public override void Print(Graphics g, System.Drawing.Point P, int Width, int Height, int TopOffset)
		{
			int height = Height;
			int width = Width - 2 * Offset;
			IsClipped = false;
			PrintHeight = 0;

			int controlWidth = width;
			// Each later block prints only while nothing has been clipped. The height left shrinks
			// by what was just printed.
			int h = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(P.X + Offset, P.Y + Offset, controlWidth, height), LabelFontBold, ref IsClipped);
			PrintHeight += h;
			height -= h;
			
			if (!IsClipped)
			{
				ArrayList alContests = new ArrayList();
				ArrayList alContestSelected = new ArrayList();
				ArrayList alContestExtra = new ArrayList();

				// Builds the label list and the index of the row whose Key matches the selection.
				// IndexOf returns the first match, so a duplicate Value would mark the earlier
				// position. Rows whose ID equals "TEXT", ignoring case, go into the extra list.
				foreach (System.Data.DataRow row in contestTable.Rows)
				{
					alContests.Add (row["Value"]);
					if (rblContest.Value == row["Key"].ToString())
						alContestSelected.Add (alContests.IndexOf (row["Value"]));
					if (row["ID"].ToString().ToUpper().Equals("TEXT"))
						alContestExtra.Add (row["Value"]);
				}
				int progH = TELVEVEL.Common.Printing.PrintButtonList (g, new Rectangle(P.X + Offset, P.Y + PrintHeight + Offset, width, height), alContests, alContestSelected, alContestExtra, ref IsClipped);
				PrintHeight += progH; height -= progH;
				if (!IsClipped)
				{
					// The count line joins each label with its printed value.
					string strText = string.Format ("{0} {1} {2} {3} {4} {5}", lblNumber.Text, Utils.getPrintString(txtNumber.Text), lblMinNumber.Text, 
						Utils.getPrintString(txtMinNumber.Text), lblMaxNumber.Text, Utils.getPrintString(txtMaxNumber.Text));
					int numH = TELVEVEL.Common.Printing.PrintString(g, strText, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, width, height), LabelFont, ref IsClipped);
					PrintHeight = PrintedHeight + numH + Offset;
					height = height - numH - Offset;
				}
			}
			// A bottom margin is added only when something was printed. The frame then starts at
			// TopOffset below P.
			PrintHeight += PrintHeight > 0 ? Offset : 0;
			TELVEVEL.Common.Printing.PrintRectangle(g,P.X, P.Y + TopOffset, Width, PrintHeight - TopOffset);
		}

		/// <summary>
		/// Stacks the controls top-down from y = 20, with ControlHeight as the running cursor. For
		/// example, a 16-pixel title moves the cursor to 36, where the radio list starts. The list
		/// height plus 10 then gives the row for the counts.
		/// </summary>
		public override void ControlLoad()
		{
			int width = 700;
			ControlHeight = 20;
	
			Font lblTitleFont = new Font(this.Font, FontStyle.Bold);
			// The title wraps within 700 pixels; its measured height sets the label height.
			SizeF lblTitleSizeF = g.MeasureString(lblTitle.Text, lblTitleFont, width);
			lblTitle.Font = lblTitleFont;
			lblTitle.Size = new Size(width, (int)lblTitleSizeF.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight += lblTitle.Height;

			this.rblContest.Location = new Point(20,ControlHeight);
			ControlHeight = ControlHeight + rblContest.Height + 10;
			
			Font lblNumberFont = new Font(this.Font, FontStyle.Regular);		
			int x = 20;

			SizeF lblNumberSizeF = g.MeasureString(lblNumber.Text, lblNumberFont);
			lblNumber.Font = lblNumberFont;
			// Each label is its measured text width plus 10 pixels, and its text box follows
			// directly to the right on the same row.
			lblNumber.Size = new Size((int)lblNumberSizeF.Width + 10, (int)lblNumberSizeF.Height);
			lblNumber.Location = new Point(x,ControlHeight);
			x += lblNumber.Width;
			txtNumber.Location = new Point(x,ControlHeight);
			x += txtNumber.Width + 10;

			SizeF lblMinNumberSizeF = g.MeasureString(lblMinNumber.Text, lblNumberFont);
			lblMinNumber.Font = lblNumberFont;
			lblMinNumber.Size = new Size((int)lblMinNumberSizeF.Width + 10, (int)lblMinNumberSizeF.Height);
			lblMinNumber.Location = new Point(x,ControlHeight);
			x += lblMinNumber.Width;
			txtMinNumber.Location = new Point(x,ControlHeight);
			x += txtMinNumber.Width;

			SizeF lblMaxNumberSizeF = g.MeasureString(lblMaxNumber.Text, lblNumberFont);
			lblMaxNumber.Font = lblNumberFont;
			lblMaxNumber.Size = new Size((int)lblMaxNumberSizeF.Width + 10, (int)lblMaxNumberSizeF.Height);
			// The gap before the maximum label is added here instead of after the minimum box.
			lblMaxNumber.Location = new Point(x+10,ControlHeight);
			x += lblMaxNumber.Width + 10;
			txtMaxNumber.Location = new Point(x,ControlHeight);

			ControlHeight = ControlHeight + this.lblMinNumber.Height + 10;
			
			ControlHeight += 20;// Space for the controlPanel
			
			// BaseDraw runs after ControlHeight is final, including the 20 pixels reserved below.
			BaseDraw();

		}

	}
}
