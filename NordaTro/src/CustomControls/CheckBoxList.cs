using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// A grid of check boxes bound to a DataTable and filled column by column. It can add an
	/// "other" text box and per-row text fields, which are enabled only while their box is checked.
	/// </summary>
	public class CheckBoxList : UserControl
	{
		public delegate void CheckedChangedEvent(object source, EventArgs e);
		public event CheckedChangedEvent OnCheckedChangedEvent;

	/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region private vars
		/// <summary>
		/// Must not be zero, because Bind divides by it.
		/// </summary>
		private int columns = 1;
		private int rows = 0;
		private int width = 0;
		private int ctrlHeight=0;

		private Graphics g;
		private System.Drawing.Font font;

		private Hashtable htTextFields = new Hashtable();
		private Hashtable htTextValidate = new Hashtable();
	
		private ArrayList chkArray = new ArrayList();

		private System.Data.DataTable dataTbl;

		//control variables
		private TextBox txt;
		private CheckBox chkOther;

		//Text alignment
		private TELVEVEL.Common.Align textAlign;
		#endregion

		/// <summary>
		/// g only measures label text during Bind. width is split evenly between the columns.
		/// </summary>
		public CheckBoxList(Graphics g, int width, int columns, Font f, TELVEVEL.Common.Align a)
		{
			this.columns = columns;
			this.width = width;
			this.g = g;
			this.font = f;
			this.textAlign = a;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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

			foreach(Control c in this.Controls)
			{
				if(c is LinkLabel)
					((LinkLabel)c).LinkClicked -= new LinkLabelLinkClickedEventHandler(CheckBoxList_LinkClicked);
				if(c is CheckBox)
					((CheckBox)c).CheckedChanged -= new EventHandler(cb_CheckedChanged);
			}

			base.Dispose( disposing );
		}

		#region public props
		public int CtrlHeight
		{
			get{ return ctrlHeight; }
		}

		/// <summary>
		/// The names of the checked boxes, in table order. The setter checks exactly the boxes
		/// whose names are in the list and unchecks the rest. Unknown names are ignored.
		/// </summary>
		public ArrayList Value
		{
			get
			{
				ArrayList a = new ArrayList();
				foreach(CheckBox cb in chkArray)
					if(cb.Checked)
						a.Add(cb.Name);
				
				return a;
			}
			set
			{
				foreach(CheckBox cb in chkArray)
					cb.Checked = value.Contains(cb.Name);
			}
		}

		/// <summary>
		/// Each checked name maps to its field's text, or to an empty string when the row has no
		/// field. Box names must be unique, since Hashtable.Add throws on a repeated key.
		/// </summary>
		public Hashtable FieldValue
		{
			get
			{
				Hashtable ht = new Hashtable();
				foreach(CheckBox cb in chkArray)
					if(cb.Checked)
					{
						ht.Add(cb.Name, "");
						if(htTextFields.ContainsKey(cb.Name))
						{
							TextBox txt = (TextBox)htTextFields[cb.Name];
							ht[cb.Name] = txt.Text;
						}
					}
				return ht;
			}
			// Everything is cleared first. Boxes are checked before texts are written, because
			// unchecking a box blanks its field. Nothing is unchecked after this point, so the
			// written texts stay.
			set
			{
				foreach(CheckBox cb in chkArray)
					cb.Checked = false;

				foreach(TextBox txt in htTextFields.Values)
					txt.Text = "";

				foreach(string key in value.Keys)
				{
					foreach(CheckBox cb in chkArray)
						if(value.Contains(cb.Name))
							cb.Checked = true;
					
					if(value[key] != null)
					{
						if(htTextFields.ContainsKey(key))
							((TextBox)htTextFields[key]).Text = (string)value[key];
					}
				}
			}
		}
		
		/// <summary>
		/// Null when Bind added no "other" text box.
		/// </summary>
		public string OtherValue
		{
			get
			{
				if(Controls.Contains(txt))
					return txt.Text;
				else
					return null;
			}
			set
			{
				if(Controls.Contains(txt))
					txt.Text = value;
			}
		}

		#endregion

		#region SetSeparatedValue
		/// <summary>
		/// Example: val "a,b;x" with ';' as the field delimiter and ',' as the value delimiter
		/// checks a and b and sets the other text to "x". A null val leaves the control unchanged,
		/// and parts after the second field are ignored.
		/// </summary>
		public void SetSeparatedValue(string val, char[] fldDelimiter, char[] valDelimiter)
		{
			if(val != null)
			{
				string[] valArray = val.Split(fldDelimiter);
				string[] arrVal = valArray[0].Split(valDelimiter);
				
                Value = new ArrayList(arrVal);

				if(valArray.Length > 1)
					OtherValue = valArray[1];
			}
		}

		public string GetSeparatedValue(string valDelimStr)
		{
			return TELVEVEL.Common.Utils.JoinArrayList(Value, valDelimStr);
		}

		public string GetSeparatedValue(string fldDelimStr, string valDelimStr)
		{
			string strVal = TELVEVEL.Common.Utils.JoinArrayList(Value, valDelimStr);

			// The field delimiter and the other text are added only when the other text is
			// non-empty, so a blank one leaves no trailing delimiter.
			if(OtherValue != null && OtherValue.Length != 0)
				return strVal + fldDelimStr + OtherValue;
			else
				return strVal;
		}
		#endregion

		#region validation
		/// <summary>
		/// The other box and its text must agree. Text without the box checked fails, and the box
		/// checked without text fails. Without an "other" row the result is true.
		/// </summary>
		public bool ValidateOther()
		{
			if(Controls.Contains(txt) && txt.Text.Trim().Length > 0)
				return chkOther.Checked;
			else if(chkOther != null && chkOther.Checked==true)
				return (txt.Text.Trim().Length > 0);

			return true;
		}

		/// <summary>
		/// Each field gets a provider under "err_" plus the text box name. Field boxes are named
		/// "fld_" plus the row name, so the keys read "err_fld_&lt;name&gt;". The Validate column
		/// is split on '|': URL turns on URL checking, MULTILINE lifts the non-empty check, and any
		/// other entry becomes the Pattern, a later entry replacing an earlier one.
		/// </summary>
		public void SetupErrorProviders(ref Hashtable errProviders)
		{
			foreach(TextBox txt in htTextFields.Values)
			{
				ErrorProviderControl error = new ErrorProviderControl(this, txt);
				error.StringNotEmptyTED=true;

				if(htTextValidate.ContainsKey(txt.Name))
				{
					string[] arrValidate = htTextValidate[txt.Name].ToString().Split('|');				
					if(arrValidate.Length == 0)
						continue;
					
					for(int i=0; i<arrValidate.Length; i++)
						switch(arrValidate[i].ToUpper())
						{
							case "URL":
								error.URL=true;
								break;
							case "MULTILINE":
								error.StringNotEmptyTED=false;
								break;
							default:
								error.Pattern=arrValidate[i];
								break;
						}
				}

				errProviders.Add("err_"+txt.Name, error);
			}
		}

		/// <summary>
		/// Needs SetupErrorProviders to have run first, for its "err_" keys. A checked box with a
		/// field must have text, unless the row's Validate entry contains OPTIONAL in any letter
		/// case.
		/// </summary>
		public bool Validate(ref Hashtable errProviders)
		{
			bool status = true;

			foreach(CheckBox cb in chkArray)
				if(cb.Checked && htTextFields.ContainsKey(cb.Name))
				{
					TextBox txt = (TextBox)htTextFields[cb.Name];
					if(!htTextValidate.ContainsKey(txt.Name) || !htTextValidate[txt.Name].ToString().ToUpper().Contains("OPTIONAL"))
					{
						if(txt.Text.Length == 0)
						{
							((ErrorProviderControl)errProviders["err_"+txt.Name]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTxtEmpty"));
							status=false;
						}
					}
				}

			return status;
		}
		#endregion

		#region printing
        public int PrintWithOther(Graphics g, Rectangle r, out bool IsClipped)
		{
			IsClipped = false;
			ArrayList arrItems = new ArrayList();
			ArrayList arrChecked = new ArrayList();
			ArrayList arrTexts=new ArrayList();
			int linkOthIdx=-1;

			foreach(DataRow dr in dataTbl.Rows)
			{
				// A '|' in the table text stands for a line break, as on screen.
				string itmVal = dr["Value"].ToString().Replace("|", Environment.NewLine);
				int id = arrItems.Add(itmVal);

				if(Value.Contains(dr["Key"].ToString()))
					arrChecked.Add(id);

				if(dr["ID"].ToString()=="OTHER")
                    linkOthIdx = id;

                // TEXT rows have no visible box on screen and are passed as text-only items.
                if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
                    arrTexts.Add(itmVal);
			}

			return TELVEVEL.Common.Printing.PrintButtonList(g, 
														r, 
														columns, 
														textAlign, 
														arrItems, 
														arrChecked, 
														arrTexts, 
														linkOthIdx, 
														OtherValue, 
														ref IsClipped);
		}

        public int Print(Graphics g, Rectangle r, out bool IsClipped)
		{
			ArrayList arrItems = new ArrayList();
            Hashtable htValues = new Hashtable();
			ArrayList arrTexts = new ArrayList();

			foreach(DataRow dr in dataTbl.Rows)
			{
				string key = dr["Key"].ToString();
				string itmVal = dr["Value"].ToString().Replace("|", Environment.NewLine);
				int id = arrItems.Add(itmVal);

                // FieldValue is rebuilt on every read. A row whose key is checked gets its field
                // text on a new line.
                if (FieldValue != null && FieldValue.ContainsKey(key))
                    htValues.Add(id, "\n" + FieldValue[key].ToString());

                if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
                    arrTexts.Add(itmVal);
			}

			return TELVEVEL.Common.Printing.PrintButtonList(g, 
														r, 
														columns, 
														textAlign, 
														arrItems,
														arrTexts,
														htValues,
														null, 
                                                        out IsClipped);
		}
		#endregion

		public void Bind(System.Data.DataTable t)
		{
			Bind(t, "Key", "Value", "ID", "OTHER");
		}

		/// <summary>
		/// Every row must have Style and MaxLength columns, which are read by these fixed names,
		/// and the DataRow indexer throws on an unknown column. LINK rows also need LinkArea and
		/// LinkURL, and FIELD rows need Validate and Size.
		/// </summary>
		public void Bind(System.Data.DataTable t, string nameColumn, string textColumn, string idColumn, string otherKey)
		{

			this.SuspendLayout();
			dataTbl = t;
			int ctrlWidth = width/columns;
			
			// Rows per column are rounded up. Example: 7 rows in 3 columns of a 700-wide control
			// give rows 3 and columns 233 wide. Items 0–2 go in the first column, 3–5 in the
			// second and 6 in the third.
			this.rows = t.Rows.Count / columns;
			
			if(t.Rows.Count % columns != 0)
				rows++;
			
			int rowCount=0;

			int columnCount = 1;
			int xPos = 0;
			int yPos = 0;
            int textHeight = 25;
            int maxTxtWidth = 300;

			foreach(DataRow dr in t.Rows)
			{
				// A new column starts when the count reaches rows times the columns used so far,
				// and yPos returns to the top.
				if(rowCount == rows*columnCount)
				{
					yPos=0;
					columnCount++;
					xPos+= ctrlWidth;
				}

				int tmpYPos = yPos;
				int tmpWidth = ctrlWidth;

				CheckBox cb = new CheckBox();
				cb.Width = 20;
				cb.Name = dr[nameColumn].ToString();
				cb.CheckedChanged += new System.EventHandler(cb_CheckedChanged);

				if(idColumn!=null && dr[idColumn].ToString().ToUpper().Equals("TEXT"))
					cb.Visible=false;
				
				chkArray.Add(cb);				

				Control lbl = new Control();
				if(idColumn!=null && dr[idColumn].ToString().ToUpper()=="LINK")
				{
					// LinkArea holds "start,length". The second number is passed as the length.
					string[] arrArea = dr["LinkArea"].ToString().Split(',');
					int lnkStart = int.Parse(arrArea[0]);
					int lnkEnd = int.Parse(arrArea[1]);

					lbl = new LinkLabel();
					lbl.Tag = dr["LinkURL"].ToString();
					((LinkLabel)lbl).LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(CheckBoxList_LinkClicked);
					((LinkLabel)lbl).LinkArea = new System.Windows.Forms.LinkArea(lnkStart, lnkEnd);
				}
				else
				{
					lbl = new System.Windows.Forms.Label();
					((Label)lbl).AutoSize=false;
				}

				string txtValue = dr[textColumn].ToString();
				lbl.Text = txtValue.Replace("|", Environment.NewLine);
				Font objFont = font;
				// BOLD or ITALIC, in any letter case, changes the font. Any other value keeps the
				// base font.
				if(dr["Style"] != null)
				{
					if(dr["Style"].ToString().ToUpper().Equals("BOLD"))
						objFont = new Font(font, System.Drawing.FontStyle.Bold);
					else if(dr["Style"].ToString().ToUpper().Equals("ITALIC"))
						objFont = new Font(font, System.Drawing.FontStyle.Italic);
				}

                // The label wraps at the column width less the check box, and it is made 5 pixels
                // wider than measured.
                SizeF textSize = g.MeasureString(lbl.Text, objFont, ctrlWidth - cb.Width);
                lbl.Font = objFont;
				lbl.Size = new Size((int)textSize.Width + 5, (int)textSize.Height); 
				this.Controls.Add(lbl);

                // The row height follows this label, and the next row starts 5 pixels below it.
                textHeight = (int)textSize.Height;

				if(textAlign == TELVEVEL.Common.Align.Left)
				{
					lbl.Location = new System.Drawing.Point(xPos+cb.Width, yPos+5);
					cb.Location = new System.Drawing.Point(xPos+5, yPos);
				}
				else
				{
					lbl.Location = new System.Drawing.Point(xPos+5, yPos+5); 
					cb.Location = new System.Drawing.Point(xPos+5+ctrlWidth-cb.Width, yPos);
				}

				// tmpWidth keeps what is left of the column beside the label, and it is used to
				// put an 'L' field on the same line. Example: a 233 column with a 20 box and text
				// 100 wide leaves 108, so the field starts 125 pixels into the column.
				tmpWidth -= (5+cb.Width+(int)textSize.Width);
				yPos = yPos + textHeight + 5; 

				this.Controls.Add(cb);
			
				// The default is 4000. A value that does not parse leaves 0, since TryParse sets
				// its out argument on failure.
				int txtMaxLength = 4000;
				if(dr["MaxLength"] != null && dr["MaxLength"].ToString().Length > 0)
					int.TryParse(dr["MaxLength"].ToString(), out txtMaxLength);

				// The other text box sits under its row and starts disabled. txt and chkOther keep
				// only the last matching row.
				if(idColumn!=null && otherKey != null)
				{
					if(otherKey.ToLower() == dr[idColumn].ToString().ToLower())
					{
						txt = new System.Windows.Forms.TextBox();
						txt.Name = otherKey;
						txt.MaxLength = txtMaxLength;
						txt.Enabled=false;
						// Text boxes are at most 300 pixels wide, less the check box width.
						int txtWidth = maxTxtWidth < ctrlWidth ? maxTxtWidth : ctrlWidth;
                        txt.Size = new System.Drawing.Size(txtWidth - cb.Width, 23);

						if(textAlign == TELVEVEL.Common.Align.Left)
						{
							txt.Location = new System.Drawing.Point(xPos+cb.Width, yPos+5);
						}
						else
						{
							txt.Location = new System.Drawing.Point(xPos+5, yPos+5); 
						}

						yPos = yPos + txt.Height + 5; 
						chkOther=cb;

						this.Controls.Add(txt);					
					}
				}
			
				if(idColumn != null && dr[idColumn].ToString().ToUpper().Equals("FIELD"))
				{
					TextBox2 txtBox = new TextBox2();
					txtBox.Name = "fld_"+dr[nameColumn].ToString();
					txtBox.Enabled=false;
					txtBox.MaxLength = txtMaxLength;
					txtBox.IsMultiline=dr["Validate"] != null && dr["Validate"].ToString().Contains("MULTILINE");

					//width
					int txtWidth = maxTxtWidth < ctrlWidth ? maxTxtWidth : ctrlWidth;
					txtWidth -= cb.Width;

					//height
					int txtHeight = 23;

					// Size "R<n>" gives a multi-line box of n lines at 16 pixels each. Only one
					// digit is read, so "R4" gives 64 pixels, and the box spans the column less
					// the check box and 20 more. "L<w>" gives a single line w pixels wide, placed
					// beside the label and taking no row of its own.
					bool SizePos = true;
					if(dr["Size"] != null)
					{
						string sz = dr["Size"].ToString();
						if(sz.Length > 0 && sz[0] == 'R')
						{
							txtBox.Multiline=true;
							txtBox.ScrollBars=ScrollBars.Vertical;
							txtWidth = ctrlWidth -cb.Width - 20;
							txtHeight = 16 * int.Parse(sz[1].ToString());
						}
						if(sz.Length > 0 && sz[0] == 'L')
						{
							txtBox.Multiline=false;
							txtWidth = int.Parse(sz.Remove(0, 1));
							SizePos=false;
						}
					}

					txtBox.Size = new System.Drawing.Size(txtWidth, txtHeight);

					if(SizePos)
					{
						if(textAlign == TELVEVEL.Common.Align.Left)
						{
							txtBox.Location = new System.Drawing.Point(xPos+cb.Width, yPos+5);
						}
						else
						{
							txtBox.Location = new System.Drawing.Point(xPos+5, yPos+5); 
						}
						yPos = yPos + txtBox.Height + 5; 
					}
					else
					{
						// When the label is taller, the field drops so its bottom lines up with
						// the text. A label 30 high and a field 23 high give an offset of 7.
						int yOffset = textHeight > txtHeight ? textHeight - txtHeight : 0;
						txtBox.Location = new System.Drawing.Point(xPos+(ctrlWidth - tmpWidth), tmpYPos+yOffset+5);
					}
					
					this.Controls.Add(txtBox);

					// Keyed by row name, so a repeated name throws.
					htTextFields.Add(dr[nameColumn].ToString(), txtBox);
					if(dr["Validate"] != null)
						htTextValidate.Add(txtBox.Name, dr["Validate"].ToString());
				}
				
				rowCount++;

				// The control height is that of the tallest column.
				if(yPos > ctrlHeight) ctrlHeight=yPos;
			}
			this.Size = new System.Drawing.Size(width, ctrlHeight);
			this.ResumeLayout();
		}

        #region private procs
        private void cb_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            
            // A field follows its own box: enabled when checked, disabled and blanked when
            // unchecked.
            if (htTextFields != null && htTextFields.ContainsKey(cb.Name))
            {
                TextBox txt = (TextBox)htTextFields[cb.Name];
                if (cb.Checked==false)
                {
                    txt.Enabled = false;
                    txt.Text= "";
                } 
                else 
                {
                    txt.Enabled=true;
                }
            }

            // The other text follows chkOther on every change of any box.
            if(chkOther != null)
			{
				if(chkOther.Checked == false)
				{
					txt.Enabled=false;
					txt.Text="";
				} 
				else 
				{
					txt.Enabled=true;
				}
			}

			if(OnCheckedChangedEvent != null)
				OnCheckedChangedEvent(this, e);
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		private void CheckBoxList_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			LinkLabel lnk = (LinkLabel)sender;
			// The link opens in IExplore with the URL held in Tag.
			System.Diagnostics.Process.Start("IExplore", lnk.Tag.ToString());
		}
		#endregion
	}
}
