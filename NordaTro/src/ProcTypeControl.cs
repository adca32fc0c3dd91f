using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using TELVEVEL.Common;
using NordaTro.CustomControls;

namespace NordaTro
{
	/// <summary>
	/// Control for selecting the procedure type with its justification and yes/no details.
	/// </summary>
	public class ProcTypeControl : BaseControl
	{
		/// <summary>
		/// Control for choosing a procedure type from a nomenclature table; each type's row can add
		/// a justification textbox, a yes/no group or a reason label, all kept in htControls under
		/// a prefix plus the row's Key.
		/// </summary>
		private System.Windows.Forms.Label lblTitle;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Field definitions keyed by "ProcType", "YesNo" and "Justification"; replaced wholesale
		/// by SetFields.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// Maps names built as prefix + Key ("rb", "txt", "yn", "lbl", "lblTitle", "lblText",
		/// "line") to the created controls. Add throws on a duplicate name, so Keys must be unique
		/// and a REASON row and a JUSTIFICATION row cannot share one.
		/// </summary>
		private Hashtable htControls = new Hashtable();
		private Graphics g;
		private bool isOptional = false;
		private bool isProcTypeFldOptional = false;
		private string procReasonText;
		private string helpText;
		private string yesnoText;
		private bool isEUSpecific = false;
		private bool showGrid = false;
		private DataTable dataTbl = new DataTable();
		/// <summary>
		/// Error providers to leave out of the next ValidateData only; the list is cleared at the
		/// end of every validation.
		/// </summary>
		private ArrayList skipControlValidation = new ArrayList();

		public ProcTypeControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();
			
			this.g = g;

			// Properties must be applied before SetFields, because InitControls copies yesnoText,
			// helpText and procReasonText into the labels it creates.
			SetProperties(htProperties);
			SetFields(htFields);
		}

		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title")) 
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if (htProperties.ContainsKey("IsOptional") && htProperties["IsOptional"].ToString().Equals("1"))
			{
				isOptional = true;
			}
			
			// The key read here is "ES_Specific"; when it is "1" the EU-specific default texts
			// below are chosen.
			if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString()=="1")
			{
				isEUSpecific = true;
			}
			
			if (htProperties.ContainsKey("ProcReasonText"))
			{
				this.procReasonText = htProperties["ProcReasonText"].ToString();
			}
			else
			{
				if (isEUSpecific)
					this.procReasonText = "Обосноваване на избора на процедура на договаряне без предварително обявяване на конкурентно възлагане на поръчка: моля, попълнете приложение Г";
				else
					this.procReasonText = "Основания за избора на процедура на договаряне без обявление: моля, попълнете Приложение Г";		

			}
			
			if (htProperties.ContainsKey("HelpText"))
			{
				this.helpText = htProperties["HelpText"].ToString();
			}
			else
			{
				if (isEUSpecific)
					this.helpText = "Ако да, посочете имената и адресите на икономическите оператори, които вече са избрани, в рубрика VІ.3) ''Допълнителна информация''";
				else
					this.helpText = "Ако да, посочете имената и адресите на вече избраните кандидати в раздел VI.3) Допълнителна информация";
			}
			
			if (htProperties.ContainsKey("YesNoText"))
			{
				this.yesnoText = htProperties["YesNoText"].ToString();
			}
			else
			{
				if (isEUSpecific)
					this.yesnoText = "Вече има избрани кандидати:";
				else
					this.yesnoText = "Има вече избрани кандидати:";
			}
		}

		private void SetFields(Hashtable htFlds)
		{
			// Kept by reference, so GetData later reads whichever keys this table holds.
			htFields = htFlds;

			if (htFields.ContainsKey("ProcType"))
			{
				//procedure type group control
				FieldData fld = (FieldData)htFields["ProcType"];
				// The nomenclature table needs "Key", "Value" and "ID" columns; its rows fix the
				// order of the radio buttons, the layout and the printing.
				dataTbl = comData.GetNom(fld.NomName);
				isProcTypeFldOptional = fld.Optional;

				//initialize the control fields
				InitControls(fld.DefValue);

				string type = fld.DefValue;

				//add an error provider for the procedure type
				ErrorProviderControl errPtype = new ErrorProviderControl(this, lblTitle, lblTitle);
				errPtype.FieldName = fld.Name;
				errProviders.Add("ProcType",errPtype);

				// The stored yes/no and justification values are restored only into the controls
				// of the default type; other types stay empty.
				if (htControls.ContainsKey("yn" + type))
				{
					//the corresponding YN procedure type group control
					YesNoGroup yn = (YesNoGroup)htControls["yn" + type];

					if (htFields.ContainsKey("YesNo"))
					{
						fld = (FieldData)htFields["YesNo"];
						// Only the numeric strings of Yes and No are taken; any other stored value
						// leaves the group at its initial state.
						if (fld.DefValue == ((int)YesNo.Yes).ToString())
						{
							yn.Value = YesNo.Yes;
						}
						if (fld.DefValue == ((int)YesNo.No).ToString())
						{
							yn.Value = YesNo.No;
						}
					}
				}

				if (htControls.ContainsKey("txt" + type))
				{
					//the corresponding justification textbox
					TextBox txt = (TextBox)htControls["txt" + type];

					if (htFields.ContainsKey("Justification"))
					{
						fld = (FieldData)htFields["Justification"];
						txt.Text = fld.DefValue;
					}
				}
			}

			//add an error provider for the yesno and justification control
			foreach (Control c in this.Controls)
			{
				if (c is YesNoGroup)
				{
					YesNoGroup yn = (YesNoGroup)c;
					ErrorProviderControl errYN = new ErrorProviderControl(this, yn);
					errYN.FieldName = ((FieldData)htFields["YesNo"]).Name;
					errProviders.Add(yn.Name, errYN);
				}

				if (c is TextBox)
				{
					TextBox txt = (TextBox)c;
					ErrorProviderControl errTxt = new ErrorProviderControl(this, txt);
					errTxt.FieldName = ((FieldData)htFields["Justification"]).Name;
					errProviders.Add(txt.Name, errTxt);
				}
			}
		}

		private void InitControls(string defValue)
		{
			foreach (DataRow row in dataTbl.Rows)
			{
				//radio button for selecting the procedure type
				RadioButton rb = new RadioButton();
				rb.Name = "rb" + row["Key"].ToString();
				rb.Text = row["Value"].ToString();
				rb.Visible = false;
				rb.Checked = (defValue == row["Key"].ToString());
				this.Controls.Add(rb);
				// Index 0 puts each new control at the front of the z-order, above lblTitle and
				// the base panel.
				this.Controls.SetChildIndex(rb, 0);
				htControls.Add(rb.Name, rb);

				// The match on "JUSTIFICATION" ignores case, but "YESNO" and "REASON" below are
				// compared exactly, so their rows must be upper case.
				if (row["ID"].ToString().ToUpper() == "JUSTIFICATION")
				{
					//label for the justification textbox
					Label lblJust = new Label();
					lblJust.Text = "Основания за избора на ускорена процедура:";
					lblJust.Name = "lbl" + row["Key"].ToString();
					lblJust.Visible = false;
					this.Controls.Add(lblJust);
					this.Controls.SetChildIndex(lblJust, 0);
					htControls.Add(lblJust.Name, lblJust);


					//text box for the justification
					TextBox txt = new TextBox();
					txt.Name = "txt" + row["Key"].ToString();
					txt.MaxLength = 4000;
					txt.Multiline = true;
					txt.Visible = false;
					this.Controls.Add(txt);
					this.Controls.SetChildIndex(txt, 0);
					htControls.Add(txt.Name, txt);
					// Any row with extra controls turns on the separator lines between rows in
					// ControlLoad.
					showGrid=true;
				}
				else if (row["ID"].ToString() == "YESNO")	
				{
					//yes/no group control for "there are already selected candidates"
					YesNoGroup ynBool = new YesNoGroup();
					ynBool.TabStop = false;
					ynBool.Name = "yn" + row["Key"].ToString();
					ynBool.Visible = false;
					this.Controls.Add(ynBool);
					this.Controls.SetChildIndex(ynBool, 0);
					htControls.Add(ynBool.Name, ynBool);

					//title for that group
					Label lblBool = new Label();
					lblBool.Text = yesnoText;
					lblBool.Name = "lblTitle" + row["Key"].ToString();
					lblBool.Visible = false;
					this.Controls.Add(lblBool);
					this.Controls.SetChildIndex(lblBool, 0);
					htControls.Add(lblBool.Name, lblBool);

					//"on what grounds" text
					Label lblBoolText = new Label();
					lblBoolText.Text = helpText;
					lblBoolText.Name = "lblText" + row["Key"].ToString();
					lblBoolText.Visible = false;
					lblBoolText.Font = new Font(Font, FontStyle.Italic);
					this.Controls.Add(lblBoolText);
					this.Controls.SetChildIndex(lblBoolText, 0);
					htControls.Add(lblBoolText.Name, lblBoolText);
					showGrid=true;
				}
				else if (row["ID"].ToString() == "REASON")
				{
					//label for procedure reason
					Label lblReason = new Label();
					lblReason.Text = procReasonText;
					lblReason.Name = "lbl" + row["Key"].ToString();
					lblReason.Visible = false;
					this.Controls.Add(lblReason);
					this.Controls.SetChildIndex(lblReason, 0);
					htControls.Add(lblReason.Name, lblReason);
					showGrid=true;
				}

				//a black line for control separation
				Panel pnlLine = new Panel();				
				pnlLine.BackColor = Color.Black;
				pnlLine.Name = "line" + row["Key"].ToString();
				pnlLine.Visible = false;
				this.Controls.Add(pnlLine);
				this.Controls.SetChildIndex(pnlLine, 0);
				htControls.Add(pnlLine.Name, pnlLine);

			}

			// The clear button exists only for optional controls, and ControlLoad expects
			// "clear_button" and "lblClear" exactly when isOptional is set.
			if (isOptional)
			{
				//button for deselecting the procedure type group control 
				Button btnClear = new Button();
				btnClear.Image = TELVEVEL.Common.Resources.ResMan.GetImage("clear_7.png");
				btnClear.FlatStyle = FlatStyle.Flat;
				btnClear.ImageAlign = ContentAlignment.MiddleCenter;
				btnClear.BackColor = SystemColors.Control;
				btnClear.Name = "btnClear";
				btnClear.Size = new Size(12, 12);
				btnClear.TabIndex = 1;
				btnClear.Click +=new EventHandler(Clear_Click);
				this.Controls.Add(btnClear);
				this.Controls.SetChildIndex(btnClear, 0);
				htControls.Add("clear_button", btnClear);
				ToolTip tooltip=new ToolTip();
				tooltip.SetToolTip(btnClear,TELVEVEL.Common.Resources.ResMan.GetString("clearText"));

				//label for the clear button
				Label lblClear = new Label();
				lblClear.Text = TELVEVEL.Common.Resources.ResMan.GetString("clearText");
				lblClear.Name = "lblClear";
				this.Controls.Add(lblClear);
				
				this.Controls.SetChildIndex(lblClear, 0);
				htControls.Add(lblClear.Name, lblClear);
			}
		}

		private void Clear_Click(object sender, EventArgs e)
		{
			// Unchecks every radio button, leaving no type selected; textbox and yes/no values are
			// not reset here.
			foreach (Control c in this.Controls)
			{
				if (c is RadioButton)
				{
					RadioButton rb = (RadioButton)c;
					rb.Checked = false;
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(16, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(100, 23);
			this.lblTitle.TabIndex = 0;
			this.Controls.Add(this.lblTitle);
			// 
			// ProcTypeControl
			// 
			this.Name = "ProcTypeControl";
			this.Size = new System.Drawing.Size(600, 360);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.ResumeLayout(false);

		}
		#endregion

		public override void AddSkipControlValidation(string ctrlName)
		{
			// Names not registered as error providers are ignored.
			if (errProviders.ContainsKey(ctrlName))
			{
				skipControlValidation.Add((ErrorProviderControl)errProviders[ctrlName]);
			}										
		}


		//validates data entered and gets the number of invalid entries
		public override bool ValidateData()
		{
			bool isValid = true;
			string type = null;

			//find the selected procedure type radio button and corresponding control
			foreach(Control c in this.Controls)
			{
				if (c is RadioButton)
				{
					RadioButton rb = (RadioButton)c;
					if (rb.Checked)
					{
						// Strips the "rb" prefix to recover the Key; if several buttons are
						// checked, the last one in control order wins.
						type = rb.Name.Substring(2);
					}
				}
			}

			//if procedure type radio button is not selected 
			if (!isProcTypeFldOptional && type == null && 
				!skipControlValidation.Contains((ErrorProviderControl)errProviders["ProcType"]))
			{
				((ErrorProviderControl)errProviders["ProcType"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPTNoType"));
				isValid = false;
			}

			//set the corresponding names of justification textbox and YesNo control
			string txtName = "txt" + type;
			string ynName = "yn" + type;

			//validate that the corresponding textbox/yesno control is not empty/skipped
			//and that no other controls are filled in/selected
			foreach (Control c in this.Controls)
			{
				if (c is TextBox)
				{
					TextBox txt = (TextBox)c;
					// The details of the selected type must be filled in, and the details of every
					// other type must be empty, so leftover input from a previously chosen type
					// fails validation.
					if (txt.Name == txtName && txt.Text.Trim().Length == 0)
					{
						((ErrorProviderControl)errProviders[txt.Name]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPTNoJustification"));
						isValid = false;
					}
					if (txt.Name != txtName && txt.Text.Trim().Length > 0)
					{
						((ErrorProviderControl)errProviders[txt.Name]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPTJustificationMatch"));
						isValid = false;
					}
				}

				if (c is YesNoGroup)
				{
					YesNoGroup yn = (YesNoGroup)c;
					if (yn.Name == ynName && yn.Value == YesNo.NotSelected)
					{
						((ErrorProviderControl)errProviders[yn.Name]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPTNoYesNo"));
						isValid = false;
					}
					if (yn.Name != ynName && yn.Value != YesNo.NotSelected)
					{
						((ErrorProviderControl)errProviders[yn.Name]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPTYesNoMatch"));
						isValid = false;
					}
				}
			}

			//set errors from all the error providers
			foreach (ErrorProviderControl err in errProviders.Values)
			{
				err.SetErrors();
			}
			skipControlValidation.Clear();
			return isValid;
		}

		//sets the data for controls
		public override void SetData(Hashtable htData)
		{
			string type = null;

			//set the field for procedure type
			if (htData.ContainsKey("ProcType"))
			{
				// An unknown ProcType leaves type null, so the justification and yes/no values
				// below are not applied.
				if (htControls.ContainsKey("rb" + htData["ProcType"].ToString()))
				{
					type = htData["ProcType"].ToString();
					RadioButton rbtn = (RadioButton)htControls["rb" + type];
					rbtn.Checked = true;
				}
			}

			//set the field for justification
			if (htData.ContainsKey("Justification"))
			{
				if (htControls.ContainsKey("txt" + type))
				{
					TextBox txt = (TextBox)htControls["txt" + type];
					txt.Text = htData["Justification"].ToString();
				}
			}

			//set the field for yesno
			if (htData.ContainsKey("YesNo"))
			{
				if (htControls.ContainsKey("yn" + type))
				{
					YesNoGroup yn = (YesNoGroup)htControls["yn" + type];
					if (htData["YesNo"].ToString() == ((int)YesNo.Yes).ToString())
					{
						yn.Value = YesNo.Yes;
					}
					if (htData["YesNo"].ToString() == ((int)YesNo.No).ToString())
					{
						yn.Value = YesNo.No;
					}
				}
			}
		}

		//returns a hashtable with the fields and their data
		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();
			string type = null;

			//get the field for procedure type
			if (htFields.ContainsKey("ProcType"))
			{
				foreach (Control c in this.Controls)
				{
					if (c is RadioButton)
					{
						RadioButton rb = (RadioButton)c;
						if (rb.Checked)
						{
							// Returns the first checked button's Key; with no selection "ProcType"
							// is left out of the result.
							type = rb.Name.Substring(2);
							htData.Add("ProcType", type);
							break;
						}
					}
				}
			}

			//get the field for justification
			if (htFields.ContainsKey("Justification"))
			{
				if (htControls.ContainsKey("txt" + type))
				{
					TextBox txt = (TextBox)htControls["txt" + type];
					htData.Add("Justification", txt.Text);
				}
			}

			//get the field for yesno
			if (htFields.ContainsKey("YesNo"))
			{
				if (htControls.ContainsKey("yn" + type))
				{
					YesNoGroup yn = (YesNoGroup)htControls["yn" + type];
					// NotSelected becomes an empty string; Yes and No are stored as their integer value,
					// the same form SetData and SetFields read back.
					htData.Add("YesNo", (yn.Value == YesNo.NotSelected) ? "" : ((int)yn.Value).ToString());
				}
				else
				{
					// "YesNo" is always returned when the field exists, empty when the selected
					// type has no yes/no group.
					htData.Add("YesNo", "");
				}
			}

			return htData;
		}

		//prints the control with data
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			//calculate width of data controls
			int contWidth = width - 2 * Offset;

			//set that control is not clipped and print height is 0
			IsClipped = false;
			PrintHeight = 0;

			//calculate the size of the radio button labels
			int maxLblWidth = 0;
			foreach (Control c in this.Controls)
			{
				if (c is RadioButton)
				{
					RadioButton rb = (RadioButton)c;
					SizeF size = g.MeasureString(rb.Text, LabelFont, contWidth);
					maxLblWidth = Math.Max((int)size.Width, maxLblWidth);
				}
			}
			// The header column is the widest radio text plus one Offset; the detail columns start
			// to its right.
			maxLblWidth += Offset;
			
			//calculate the YesNo controls width 
			int groupYesNoWidth = contWidth - maxLblWidth - Printing.BoxSize - 2 * Offset;

			//print the procedure type title
			if (lblTitle.Text.Length > 0)
			{
				PrintHeight += Printing.PrintString(g, lblTitle.Text, 
					new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, contWidth, avHeight),
					LabelFontBold, ref IsClipped);
				// avHeight is the space still free on the page and goes down by each printed
				// height.
				avHeight -= PrintHeight;

				//print the separating line unless the page is exhausted
				if (!IsClipped)
				{
					g.DrawLine(new Pen(BorderColor, 1), 
						p.X, p.Y + Offset + PrintHeight, 
						p.X + width, p.Y + Offset + PrintHeight);
				}
			}

			if (!IsClipped)
			{
				int txtOffset = p.X + 2 * Offset + Printing.BoxSize;

				//print all procedure type headers
				foreach (DataRow r in this.dataTbl.Rows)
				{
					//check if page is exhausted
					if (avHeight <= Printing.BoxSize)
					{
						IsClipped = true;
						break;
					}

					//get RadioButton for this procedure type
					RadioButton rb = (RadioButton)htControls["rb" + r["Key"].ToString()];

					//print the checkbox
					Printing.PrintBox(g, 
						new Point(p.X + Offset, p.Y + Offset + PrintHeight + 2),
						rb.Checked);

					//print header
					int curHeight = Printing.PrintString(g, rb.Text, 
						new Rectangle(txtOffset, p.Y + Offset + PrintHeight, 
						maxLblWidth, avHeight),
						LabelFont, ref IsClipped);

					//if this is justification print header and textbox
					if (r["ID"].ToString().ToUpper() == "JUSTIFICATION")
					{
						//get the label for this justification textbox
						Label lblJust = (Label)htControls["lbl" + r["Key"].ToString()];

						//print height
						curHeight = Printing.PrintString(g, lblJust.Text, 
							new Rectangle(txtOffset + maxLblWidth, p.Y + Offset + PrintHeight, 
							groupYesNoWidth, avHeight),
							LabelFont, ref IsClipped);
						// For a justification row, the height counted is the justification
						// label's, not the header's, which it replaces in curHeight.
						PrintHeight += curHeight;
						avHeight -= curHeight;

						//check if page is exhausted
						if (IsClipped)
						{
							break;
						}

						//get the textbox
						TextBox txt = (TextBox)htControls["txt" + r["Key"].ToString()];

						//print the justification
						curHeight = Printing.PrintString(g, txt.Text, 
							new Rectangle(txtOffset + maxLblWidth, p.Y + Offset + PrintHeight, 
							groupYesNoWidth, avHeight),
							LabelFont, 1, ref IsClipped);

						//height = sum(heights) + offset
						PrintHeight = PrintHeight + curHeight + Offset;
						avHeight = avHeight - curHeight - Offset;

						//check if page is exhausted
						if (IsClipped)
						{
							break;
						}
					}
					else if (r["ID"].ToString().ToUpper() == "REASON")	
					{
						//get the label for this reason
						Label lblReason = (Label)htControls["lbl" + r["Key"].ToString()];
			
						//height = sum(heights) + offset
						PrintHeight = PrintHeight + curHeight + Offset;
						avHeight = avHeight - curHeight - Offset;

						//check if page is exhausted
						if (IsClipped)
						{
							break;
						}
						curHeight = Printing.PrintString(g, lblReason.Text, 
							new Rectangle(txtOffset, p.Y + Offset + PrintHeight, 
							contWidth - Printing.BoxSize - 2 * Offset, avHeight),
							LabelFont, ref IsClipped);

						//height = sum(heights)
						PrintHeight += curHeight;
						avHeight -= curHeight;

						//check if page is exhausted
						if (IsClipped)
						{
							break;
						}
					}
					else if (r["ID"].ToString() == "YESNO")	
					{
						// Puts the yes/no boxes at the right of the detail column,
						// GroupYesNoOffset wide in from its edge.
						int ynOffset = groupYesNoWidth - GroupYesNoOffset + 2 * Offset;

						//get the YesNo procedure type group control
						YesNoGroup ynBool = (YesNoGroup)htControls["yn" + r["Key"].ToString()];

						//print the YesNo group control
						Printing.PrintYesNoGroup(g, 
							new Point(txtOffset + maxLblWidth + ynOffset, 
							p.Y + Offset + PrintHeight),
							ynBool.Value);

						//get the title label for this group
						Label lblBool = (Label)htControls["lblTitle" + r["Key"].ToString()];

						//print height
						curHeight = Printing.PrintString(g, lblBool.Text, 
							new Rectangle(txtOffset + maxLblWidth, p.Y + Offset + PrintHeight, 
							ynOffset, avHeight),
							LabelFont, ref IsClipped);
						
						//height = sum(heights) + offset
						PrintHeight = PrintHeight + curHeight + Offset;
						avHeight = avHeight - curHeight - Offset;

						//check if page is exhausted
						if (IsClipped)
						{
							break;
						}

						//get the help text label for this group
						Label lblBoolText = (Label)htControls["lblText" + r["Key"].ToString()];

						//print height
						curHeight = Printing.PrintString(g, lblBoolText.Text, 
							new Rectangle(txtOffset + maxLblWidth, p.Y + Offset + PrintHeight, 
							groupYesNoWidth, avHeight),
							LabelFontItalic, ref IsClipped);
						
						//height = sum(heights) + offset
						PrintHeight = PrintHeight + curHeight + Offset;
						avHeight = avHeight - curHeight - Offset;

						//check if page is exhausted
						if (IsClipped)
						{
							break;
						}

					}
					else
					{		
						//height = sum(heights) + offset
						PrintHeight = PrintHeight + curHeight + Offset;
						avHeight = avHeight - curHeight - Offset;

						//check if page is exhausted
						if (IsClipped)
						{
							break;
						}
					}

					//print the separating line
					g.DrawLine(new Pen(BorderColor, 1), 
						p.X, p.Y + Offset + PrintHeight, 
						p.X + width, p.Y + Offset + PrintHeight);
				}
			}

			//print outline for the whole procedure
			PrintHeight += (PrintHeight > 0) ? Offset : 0;
			Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}

		//
		//Set positions of all the controls
		//
		public override void ControlLoad()
		{
			//set the initial height offset
			ControlHeight = 20;

			//get some sizes
			int contWidth = 700;
			// Fixed layout width of 700: the header column is 700/3 + 20 = 253, the detail column
			// 700 - 253 - 20 = 427, and detail controls start at x = 273.
			int maxLblWidth = contWidth / 3  + 20;
			int groupYesNoWidth = contWidth - maxLblWidth - 20;
			int txtOffset = 20 + maxLblWidth;  
			
			//set the title bounds
			Font boldFont = new Font(Font, FontStyle.Bold);
			SizeF size = g.MeasureString(lblTitle.Text, boldFont, contWidth);
			lblTitle.Font = boldFont;
			lblTitle.Size = new Size((int)size.Width + 10, (int)size.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight += lblTitle.Height +10;

			int rowNo = 1;
			//set all controls
			foreach (DataRow rCols in dataTbl.Rows)
			{
				//show the needed controls
				if (showGrid && !(rowNo==1 && lblTitle.Text.Length==0))
				{
					Panel pnl = (Panel)htControls["line" + rCols["Key"].ToString()];
					pnl.Visible = true;
					pnl.Size = new Size(720, 1);
					pnl.Location = new Point(10, ControlHeight);
					ControlHeight += 10;
				}

				int curHeight = ControlHeight;

				//set the radio button bounds
				RadioButton rb = (RadioButton)htControls["rb" + rCols["Key"].ToString()];
				size = g.MeasureString(rb.Text, Font, contWidth - 20);
				// The width adds 10 pixels of padding and 23 pixels for the radio glyph.
				rb.Size = new Size((int)size.Width + 10 + 23, (int)size.Height);
				rb.Location = new Point(20, curHeight);
				rb.Visible = true;

				// A row is at least 23 pixels high, even for a short header.
				int rbHeight = Math.Max(23, (int)size.Height);

				if (rCols["ID"].ToString().ToUpper() == "JUSTIFICATION")
				{
					//set the justification label
					Label lblReason = (Label)htControls["lbl" + rCols["Key"].ToString()];
					size = g.MeasureString(lblReason.Text, Font, groupYesNoWidth);
					lblReason.Size = new Size(groupYesNoWidth, (int)size.Height);
					lblReason.Location = new Point(txtOffset, curHeight);
					lblReason.Visible = true;
					curHeight += lblReason.Height;

					//set the justification textbox
					TextBox txt = (TextBox)htControls["txt" + rCols["Key"].ToString()];
					txt.Size = new Size(groupYesNoWidth, 46);
					txt.Location = new Point(txtOffset, curHeight);
					txt.Visible = true;
					curHeight += 46;

				}
				else if (rCols["ID"].ToString().ToUpper() == "REASON")
				{
					//set the reason label
					Label lblReason = (Label)htControls["lbl" + rCols["Key"].ToString()];
					size = g.MeasureString(lblReason.Text, Font, contWidth - 23);
					lblReason.Size = new Size(contWidth - 23, (int)size.Height);
					// The reason label sits under the radio button: x = 43 is 20 + 23 to line up
					// with the text, and y adds 23 + 5 to clear the button.
					lblReason.Location = new Point(43, 
						curHeight + 23 + 5);
					lblReason.Visible = true;

					curHeight += (int)size.Height;
				}
				else if (rCols["ID"].ToString() == "YESNO")
				{
					//set the exemption YesNo group and set the title
					YesNoGroup ynBool = (YesNoGroup)htControls["yn" + rCols["Key"].ToString()];
					ynBool.showClearLink();
					// Right-aligns the group at x = 700; the title to its left gets the rest of
					// the detail column minus 10.
					int ynOffset = 700 - ynBool.Width;
					ynBool.Location = new Point(ynOffset, curHeight);
					ynBool.Visible = true;

					int ynTitleWidth = groupYesNoWidth - 10 - ynBool.Width;

					//set the exemption yesno title
					Label lblBool = (Label)htControls["lblTitle" + rCols["Key"].ToString()];
					size = g.MeasureString(lblBool.Text, Font, ynTitleWidth);
					lblBool.Size = new Size(ynTitleWidth, (int)size.Height);
					lblBool.Location = new Point(txtOffset, curHeight);
					lblBool.Visible = true;
					curHeight += lblBool.Height;

					//set the exemption yesno text
					Label lblBoolText = (Label)htControls["lblText" + rCols["Key"].ToString()];
					SizeF size2 = g.MeasureString(lblBoolText.Text, Font, groupYesNoWidth);
					lblBoolText.Size = new Size(groupYesNoWidth, (int)size2.Height);
					lblBoolText.Location = new Point(txtOffset, curHeight);
					lblBoolText.Visible = true;
					curHeight += lblBoolText.Height;
				}

				// The next row starts at curHeight plus the radio height, so each row also leaves
				// a gap of rbHeight below its details.
				ControlHeight = rbHeight + curHeight;

				rowNo++;
			}

			//set clear button size and location
			if (isOptional)
			{
				Button btnClear = (Button)htControls["clear_button"];
				// Placed 5 pixels up, overlapping the gap left after the last row.
				btnClear.Location = new Point(20, ControlHeight -5);

				Label lblClear = (Label)htControls["lblClear"];
				size = g.MeasureString(lblClear.Text, Font, groupYesNoWidth);
				lblClear.Size = new Size(groupYesNoWidth, (int)size.Height);
				lblClear.Location = new Point(20 + btnClear.Width + 5, ControlHeight -5);
				lblClear.Visible = true;
				ControlHeight += lblClear.Height;
			}

			ControlHeight += 20;

			//draw the base draw area 
			BaseDraw();
		}
	}
}
