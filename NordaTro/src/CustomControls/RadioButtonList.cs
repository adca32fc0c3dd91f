/*
 * Builds a column grid of radio buttons from a DataTable, with wrapped labels, an optional
 * free-text "other" box, per-row field textboxes and an optional clear button, then exposes the
 * selection, validates it and prints it. Bind fills the shared state that the rest reads: rbArray
 * in table order, htTextFields from radio name to field textbox, and dataTbl for printing.
 * radio_CheckedChanged keeps only the checked row's textbox enabled and clears the rest.
 * SetupErrorProviders must run before Validate, because Validate looks up the providers it stored
 * under "err_" + textbox name.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
	#region RadioButtonList Control

    /// <summary>
    /// The Graphics and Font passed in are used by Bind to measure label text, so the Graphics must
    /// still be usable when Bind runs.
    /// </summary>
    public class RadioButtonList : System.Windows.Forms.UserControl
	{
		#region events and delegates

		public delegate void CheckedChangedEvent(object source, EventArgs e);
		/// <summary>
		/// Raised on every CheckedChanged of any radio, whether it became checked or unchecked, so
		/// moving the selection between two buttons can raise it twice.
		/// </summary>
		public event CheckedChangedEvent OnCheckedChangedEvent;

		#endregion

		#region fields

		System.Drawing.Graphics g;
		Font font = null;
		private System.ComponentModel.Container components = null;

		private Align textAlign;
		private int columns = 1;
		/// <summary>
		/// Radios per column, set in Bind to the row count divided by columns, rounded up.
		/// </summary>
		private int rows = 0;
		private int width = 0;
		/// <summary>
		/// Bottom of the deepest column found during Bind; it becomes the control's height.
		/// </summary>
		private int ctrlHeight = 0;
		bool hasClear = false;
		bool hasClearShort = false;
		private ToolTip ttFilter;
		private Button btnClear = new Button();
		private DataTable dataTbl = null;

		ArrayList rbArray = new ArrayList();
		/// <summary>
		/// htTextFields maps a radio's Name to its field textbox; htTextValidate maps that
		/// textbox's Name ("fld_" + radio name) to the row's Validate text.
		/// </summary>
		Hashtable htTextFields = new Hashtable();
		Hashtable htTextValidate = new Hashtable();
		/// <summary>
		/// The single "other" textbox and its radio; if several rows match otherKey, the last one
		/// wins.
		/// </summary>
		TextBox txt;
		RadioButton rbOther;

		#endregion

		#region constructor

		/// <summary>
		/// columns must be at least 1, since Bind divides both the width and the row count by it.
		/// </summary>
		public RadioButtonList(Graphics g, int width, int columns, Font f, Align a)
		{
			this.columns = columns;
			this.width = width;
			this.g = g;
			this.font = f;
			this.textAlign = a;
			InitializeComponent();
		}

		#endregion

		#region destructor
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Removing with a fresh delegate works because delegate removal matches on target and
			// method.
			btnClear.Click -= new EventHandler(Clear_Click);
			foreach (RadioButton rb in rbArray)
			{
				rb.CheckedChanged -= new EventHandler( radio_CheckedChanged );
			}
			if (ttFilter != null)
			{
				ttFilter.RemoveAll();
				ttFilter.Dispose();
				ttFilter = null;
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Properties
		public int CtrlHeight
		{
			get { return this.ctrlHeight; }
		}
        public string Value
        {
           get 
           { 
              // Returns the Name, which is the key column value, of the first checked radio, or
              // null when none is checked or Bind has not run.
              foreach (RadioButton rb in rbArray)
              {
                 if (rb.Checked)
                 {
                    return rb.Name;
                 }
              }
              return null;
           }
           set 
           {
              // Everything is unchecked first, so a null or unknown key leaves no selection; for
              // example, Value = "X" with no radio named X clears the list.
              RadioButton _rb;
              foreach (object o in rbArray)
              {
                 _rb = (RadioButton)o;
                 _rb.Checked = false;
              }
              foreach (object o in rbArray)
              {
                 _rb = (RadioButton)o;
                 if (_rb.Name == value)
                 {
                    _rb.Checked = true;
                 }
              }
           }
        }

		public Hashtable FieldValue
		{
			get
			{
				// The result holds at most one entry: the checked radio's name mapped to its field
				// text, or "" when that row has no textbox. An empty table means nothing is
				// checked.
				Hashtable htResult;
				TextBox txt;
				
				foreach (RadioButton rb in rbArray)
				{
					if (rb.Checked)
					{
						htResult = new Hashtable();
						htResult.Add(rb.Name, "");
						if (htTextFields.ContainsKey(rb.Name))
						{
							txt = (TextBox)htTextFields[rb.Name];
							htResult[rb.Name] = txt.Text;
						}
						return htResult;
					}
				}
				return new Hashtable();
			}
			set
			{
				// Clears every selection and field text, then applies only a table with exactly
				// one entry; any other count leaves the list blank.
				RadioButton rb;
				foreach (object o in rbArray)
				{
					rb = (RadioButton)o;
					rb.Checked = false;
				}
				foreach (TextBox txt in htTextFields.Values)
				{
					txt.Text = "";
				}
				
				if (value.Count == 1)
				{
					foreach (string sKey in value.Keys)//it Count == 1 
					{
						foreach (object o in rbArray)
						{
							rb = (RadioButton)o;
							if (rb.Name.Equals(sKey))
							{
								rb.Checked = true;
								break;
							}
						}
						// A null text still checks the radio but leaves its textbox empty.
						if (value[sKey] != null)
						{
							if (htTextFields.ContainsKey(sKey))
							{
								((TextBox)(htTextFields[sKey])).Text = (string)(value[sKey]);
							}
						}
					}
				}
			}
		}

		public string OtherValue
		{
			get 
			{
				// Null here means Bind created no other textbox, which callers can tell apart from
				// empty text.
				if (this.Controls.Contains(txt))
				{
					return txt.Text;
				}
				else return null;
			}
			set
			{
				if (this.Controls.Contains(txt))
				{
					txt.Text = value;
				}
			}
		}

		public int SelectedIndex
		{
			get
			{
				foreach (RadioButton rb in rbArray)
				{
					if (rb.Checked)
					{
						return rbArray.IndexOf(rb);
					}
				}
				return -1;
			}
			set
			{
				// The ArrayList indexer throws for a value outside 0..count-1, including -1, so
				// this setter cannot clear the selection.
				RadioButton rb = (RadioButton)rbArray[value];
				rb.Checked = true;
			}
		}

		public bool HasClear
		{
			// Both flags are read only by Bind, so they must be set before binding. HasClear adds
			// the button with a caption, and HasClearShort adds the button with an empty label.
			set  { this.hasClear = value; }
		}
		public bool HasClearShort
		{
			set  { this.hasClearShort = value; }
		}
		#endregion

		#region public methods

		public void SetSeparatedValue(string val, char[] fldDelimiter)
		{

			// Example: "3;note" with ';' selects radio "3" and puts "note" in the other textbox.
			// Parts after the second are ignored, and a null val changes nothing.
			if (val != null)
			{
				string[] valArr = val.Split(fldDelimiter);
				this.Value = valArr[0];
				if (valArr.Length > 1)
				{
					this.OtherValue = valArr[1];
				}
			}
		}
	
		public string GetSeparatedValue(string fldDelimStr)
		{
			string sResult;
			// The reverse of SetSeparatedValue: Value "3" and OtherValue "note" with ";" give
			// "3;note", while no selection and empty other text give "".
			sResult = (this.Value != null) ? this.Value : "";

			return (this.OtherValue != null && this.OtherValue.Length > 0) ? sResult + fldDelimStr + this.OtherValue : sResult;
		}

		public bool ValidateOther()
		{
			// Returns false in two cases: the other text has content but its radio is unchecked,
			// or the other radio is checked with whitespace-only text. Every other case passes,
			// including lists with no other option.
			if (this.Controls.Contains(txt) && txt.Text.Trim().Length>0 )
				return rbOther.Checked;
			else          
			{
				if ( rbOther != null && rbOther.Checked )
				{
					return txt.Text.Trim().Length>0;
				}
				else return true;
			}

		}

        /// <summary>
        /// Adds one ErrorProviderControl per field textbox, keyed "err_" + textbox name.
        /// Hashtable.Add throws on a duplicate key, so a second call with the same table fails.
        /// Empty text is reported by default unless the row's Validate text carries MULTILINE.
        /// </summary>
        public void SetupErrorProviders(ref Hashtable errProviders)
        {
            //attach error providers to textboxes
            ErrorProviderControl ec;
            foreach (TextBox txt in htTextFields.Values)
            {
                ec = new ErrorProviderControl(this, txt);
                ec.StringNotEmptyTED = true;

                if (htTextValidate.ContainsKey(txt.Name))
                {
                    // The Validate column holds tokens separated by '|', matched upper-cased. Any
                    // token other than URL or MULTILINE is used as the pattern, as written, so with
                    // several such tokens the last one wins.
                    string[] tValidate = htTextValidate[txt.Name].ToString().Split('|');
                    if (tValidate.Length == 0) continue;

                    for (int i = 0; i < tValidate.Length; i++)
                    {
                        switch (tValidate[i].ToUpper())
                        {
                            case "URL":
                                ec.URL = true;
                                break;
                            case "MULTILINE":
                                ec.StringNotEmptyTED = false;
                                break;
                            default:
                                ec.Pattern = tValidate[i];
                                break;
                        }
                    }
                }
                errProviders.Add("err_" + txt.Name, ec);
            }
        }

		/// <summary>
		/// Only the checked radio's field textbox is examined. Empty text adds the resource message
		/// to its provider and returns false; the provider must already exist, because the lookup
		/// result is cast and used directly.
		/// </summary>
		public bool Validate(ref Hashtable errProviders)
		{
			bool bResult = true;
			TextBox txt;
			foreach (RadioButton rb in rbArray)
			{
				if (rb.Checked)
				{
					if (htTextFields.ContainsKey(rb.Name))
					{
						txt = (TextBox)htTextFields[rb.Name];
						if (txt.Text.Length == 0)
						{
							((ErrorProviderControl)errProviders["err_"+txt.Name]).AddCustomError(ResMan.GetString("errCtrlTxtEmpty"));
							bResult = false;
						}
					}
				}
			}
			return bResult;
		}

		//print for RadioButtonList with other option
		public int PrintWithOther(Graphics g, Rectangle r, out bool IsClipped)
		{
			IsClipped = false;

            // The printer gets one label per table row with '|' turned into line breaks, the index
            // of the row whose Key equals Value, and the labels of TEXT rows. The OTHER row's
            // index lets it print OtherValue. dataTbl must be set by Bind first.
            ArrayList arrlTemp = new ArrayList();
            ArrayList arrlChecked = new ArrayList();
            ArrayList arrlTextFields = new ArrayList();
            int iOtherIndex = -1;
            foreach (DataRow dr in this.dataTbl.Rows)
            {
                string sTemp = dr["Value"].ToString().Replace("|", Environment.NewLine);
                int iIndex = arrlTemp.Add(sTemp);
                if (Value != null && Value.Equals(dr["Key"].ToString()))
                {
                    arrlChecked.Add(iIndex);
                }
                // Here the ID must be exactly "OTHER", while "TEXT" is matched in any case.
                if (dr["ID"].ToString() == "OTHER")
                {
                    iOtherIndex = iIndex;
                }
                if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
                {
                    arrlTextFields.Add(sTemp);
                }
            }

            return TELVEVEL.Common.Printing.PrintButtonList(g, r, columns, textAlign, arrlTemp, arrlChecked, arrlTextFields, iOtherIndex, OtherValue, ref IsClipped);
		}

		//general print for RadioButtonList
		public int Print(Graphics g, Rectangle r, out bool IsClipped)
		{

            ArrayList arrlTemp = new ArrayList();
            Hashtable htChecked = new Hashtable();
            ArrayList arrlTextFields = new ArrayList();

            foreach (DataRow dr in this.dataTbl.Rows)
            {
                string sKey = dr["Key"].ToString();
                string sTemp = dr["Value"].ToString().Replace("|", Environment.NewLine);
                int iIndex = arrlTemp.Add(sTemp);
                // The checked row maps to "\n" plus its field text, so the typed value prints
                // under its label. FieldValue holds at most one key, so at most one row is marked.
                if (FieldValue != null && FieldValue.ContainsKey(sKey))
                {
                    htChecked.Add(iIndex, "\n" + FieldValue[sKey].ToString());
                }
                if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
                {
                    arrlTextFields.Add(sTemp);
                }
            }

            return TELVEVEL.Common.Printing.PrintButtonList(g, r, columns, textAlign, arrlTemp, arrlTextFields, htChecked, null, out IsClipped);
        }

		public void Bind(ArrayList arrl)
		{
			// Turns a plain list into a table keyed by position: ["Yes","No"] gives radios named
			// "0" and "1". With no ID column, no other or field textboxes are created.
			DataTable t = new DataTable();
			t.Columns.Add("Value");
			t.Columns.Add("Name");
			for (int i=0; i<arrl.Count; i++)
			{
				DataRow newRow = t.NewRow();
				newRow["Value"] = i;
				newRow["Name"] = arrl[i].ToString();
				t.Rows.Add(newRow);
			}
			Bind(t, "Value", "Name", null, null);
		}


		public void Bind(DataTable t)
		{
			// Uses the Key column for radio names, Value for labels and ID to mark OTHER, TEXT and
			// FIELD rows.
			Bind(t, "Key", "Value", "ID", "OTHER");
		}

		public void Bind(DataTable t, string nameColumn, string textColumn, string idColumn, string otherKey)
		{
			this.SuspendLayout();
			dataTbl = t;
            // The clear row goes at the end of the table so it is laid out last, and it is removed
            // again after layout so dataTbl no longer holds it when printing.
            DataRow dr = t.NewRow();
			if (hasClear || hasClearShort)
			{
				dr[nameColumn] = "CHECK_CLEAR_BTN";
				dr[textColumn] = (hasClear)?"изчистване на избора":"";
				t.Rows.Add(dr);
			}
			// With width 550, 1 column and 7 rows, iDelta is 550 and rows is 7. With 2 columns,
			// iDelta is 275 and rows is 4, which is 7/2 rounded up.
			int iDelta = width / columns;
			rows = t.Rows.Count / columns;
			if (t.Rows.Count % columns != 0)
			{
				rows ++;
			}
			int iRowCount = 0, iColCount = 1;
			int px = 0, py = 0;
			int lblHeight = 25;
			int iMaxWidth = 300; //for textbox
			bool hasStyle = t.Columns.Contains("Style");
			bool hasMaxLength = t.Columns.Contains("MaxLength");
			bool hasValidate = t.Columns.Contains("Validate");
			bool hasSize = t.Columns.Contains("Size");

			foreach (DataRow row in t.Rows)
			{
				// Starts a new column after every rows items: with rows 4, items 0 to 3 fill the
				// first column, and item 4 resets py to 0 and shifts px by iDelta.
				if (iRowCount == rows * iColCount)
				{
					py = 0;
					iColCount ++;
					px += iDelta;
				}
				// Remember the row's top and, once reduced below, the width left after the label;
				// both are used to place an 'L'-sized field on the label's line.
				int tempPy = py;
				int tempPx = iDelta;
				if (row[nameColumn].ToString().Equals("CHECK_CLEAR_BTN"))
				{
					this.btnClear.Image = ResMan.GetImage("clear_7.png");
					this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
					this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
					this.btnClear.BackColor = System.Drawing.SystemColors.Control;
					this.btnClear.Name = "btnClear";
					this.btnClear.Size = new System.Drawing.Size (12, 12);
					this.btnClear.TabIndex = 1;
					this.btnClear.Click += new EventHandler (Clear_Click);
					ttFilter = new ToolTip();
					ttFilter.SetToolTip(this.btnClear, ResMan.GetString("clearText"));
					Label lbl = new Label();
					lbl.Text = row[textColumn].ToString();
					// The label wraps within the column width left beside the button, and its
					// measured height decides how far py advances.
					SizeF sz = g.MeasureString(lbl.Text, this.font, iDelta-btnClear.Width); 
					lbl.Font = this.font;
					lbl.Size = new Size((int)sz.Width + 5, (int)sz.Height);
                    this.Controls.Add(lbl);
					lblHeight = (int)sz.Height;
					if (this.textAlign == Align.Left)
					{
						btnClear.Location = new Point(px+5, py+5);
						lbl.Location = new Point(px + btnClear.Width + 10, py + 4);
					}
					else
					{
						btnClear.Location = new Point(px + iDelta - btnClear.Width, py+5);
						lbl.Location = new Point(px + 5, py + 4);
					}
					
					py = py + Math.Max(btnClear.Height, lblHeight) + 5;
					this.Controls.Add(this.btnClear);
				}
				else
				{
					RadioButton rb = new RadioButton();
					rb.Width = 20;
					rb.Name =  row[nameColumn].ToString();
					rb.CheckedChanged += new EventHandler(this.radio_CheckedChanged);
					// TEXT rows keep a hidden radio, so rbArray stays in step with the table while
					// only the label shows.
					if (idColumn != null) if (row[idColumn].ToString().ToUpper().Equals("TEXT"))
					{
						rb.Visible = false;
					}
					rbArray.Add(rb);

                    Label lbl = new Label();
					string lblTemp = row[textColumn].ToString();
					lbl.Text = lblTemp.Replace("|", Environment.NewLine);
                    Font f = this.font;
                    // Style accepts BOLD or ITALIC in any case; other values keep the base font.
                    if (hasStyle && row["Style"] != null)
                    {
                        if (row["Style"].ToString().ToUpper().Equals("BOLD"))
                        {
                            f = new System.Drawing.Font(this.font, System.Drawing.FontStyle.Bold);
                        }
                        else if (row["Style"].ToString().ToUpper().Equals("ITALIC"))
                        {
                            f = new System.Drawing.Font(this.font, System.Drawing.FontStyle.Italic);
                        }
                    }
					SizeF sz = g.MeasureString(lbl.Text, f, iDelta - rb.Width); 
					lbl.Font = f;
					lbl.Size = new System.Drawing.Size((int)sz.Width + 5, (int)sz.Height);
					this.Controls.Add(lbl);
					lblHeight = (int)sz.Height;
					if (this.textAlign == Align.Left)
					{
						lbl.Location = new Point(px + rb.Width, py + 5);
						rb.Location = new Point(px+5, py);
					}
					else
					{
						lbl.Location = new Point(px + 5, py + 5);
						rb.Location = new Point(px + 5 + iDelta - rb.Width, py );
					}
					// The width left in the column after the label: with iDelta 550 and a 200-wide
					// label, tempPx is 550 - (5 + 20 + 200) = 325.
					tempPx -= (5 + rb.Width + (int)sz.Width);
					py = py + lblHeight + 5;
					this.Controls.Add(rb);


					//hold MaxLength
					int maxLen = 4000;
					if (hasMaxLength && row["MaxLength"] != null && row["MaxLength"].ToString().Length > 0)
					{
						// An empty MaxLength keeps 4000, but a non-numeric one leaves 0, because
						// TryParse writes 0 when it fails.
						int.TryParse(row["MaxLength"].ToString(), out maxLen);
					}

					//add other textbox if there is such
					if ( idColumn != null  && otherKey != null )
                    {
                        // otherKey is matched against ID in any case. The textbox starts disabled
                        // until radio_CheckedChanged enables it.
                        if (otherKey.ToLower() == row[idColumn].ToString().ToLower())
                        {
                            txt = new TextBox();
                            txt.Name = otherKey;
							txt.MaxLength = maxLen;
							txt.Enabled = false;
							// Textboxes are at most 300 pixels wide, or the column width if that
							// is narrower, less the radio width.
							int iWidth = iMaxWidth < iDelta ? iMaxWidth : iDelta;
							txt.Size = new System.Drawing.Size(iWidth-rb.Width, 23);
							if (this.textAlign == Align.Left)
							{
								txt.Location = new Point(px + rb.Width, py+5);
							}
							else
							{
								txt.Location = new Point(px + 5, py+5);
							}
							py = py+ txt.Height + 5;
							this.Controls.Add(txt);
							this.rbOther = rb;
						}
					}

					//add textbox 
					if (idColumn != null && row[idColumn].ToString().ToUpper().Equals("FIELD"))
					{
						TextBox2 txt = new TextBox2();
						txt.Name = "fld_" + row[nameColumn].ToString();
						txt.MaxLength = maxLen;
						txt.Enabled = false;
						// MULTILINE is matched case-sensitively here, while SetupErrorProviders
						// upper-cases its tokens.
						txt.IsMultiline = hasValidate && row["Validate"]!=null && row["Validate"].ToString().Contains("MULTILINE");
						int iWidth = iMaxWidth < iDelta ? iMaxWidth : iDelta;
						iWidth -= rb.Width;
						int iHeight = 23;
						bool below = true;
						// "R3" makes a 3-line (48 px) scrolling box spanning the column, and only
						// the single digit after R is read. "L120" makes a 120 px box on the
						// label's line. Otherwise the 23 px box goes below the label.
						if (hasSize && row["Size"]!=null )
						{
							string sSize = row["Size"].ToString();
							if (sSize.Length>0)
							{
								if (sSize[0]=='R')  // multiline
								{
									txt.Multiline = true;
									txt.ScrollBars = ScrollBars.Vertical;
									// 16 - height of line
									iWidth = iDelta - rb.Width - (20);
									iHeight = 16 * int.Parse(sSize[1].ToString());
								}
								if (sSize.Length>0)
								{
									if (sSize[0]=='L')  // fixed width, placed beside the label
									{
										txt.Multiline = false;
										iWidth = int.Parse(sSize.Remove(0,1));
										below = false;

									}
								}

							}
						}
						txt.Size = new System.Drawing.Size(iWidth, iHeight);
						if (below)
						{
							if (this.textAlign == Align.Left)
							{
								txt.Location = new Point(px + rb.Width, py+5);
							}
							else
							{
								txt.Location = new Point(px + 5, py+5);
							}
							py = py + txt.Height + 5;
						}
						else
						{
							int delta = lblHeight > iHeight ? lblHeight - iHeight : 0;
							// On the label's line, x is px plus 5, the radio width and the label
							// width; for a 200-wide label that is px + 225. A label taller than
							// the box lowers the box by the difference.
							txt.Location = new Point(px + (iDelta - tempPx), tempPy + delta + 5);
						}
						this.Controls.Add(txt);
						// Hashtable.Add throws if two FIELD rows share a name.
						htTextFields.Add(row[nameColumn].ToString(), txt);
                        if (hasValidate && row["Validate"] != null) htTextValidate.Add(txt.Name, row["Validate"].ToString());
					}
				}
				iRowCount++;
				if (py > ctrlHeight ) ctrlHeight = py;
			}
			this.Size = new Size(this.width, this.ctrlHeight);
			if (hasClear || hasClearShort)
			{
				t.Rows.Remove(dr);
			}
			this.ResumeLayout();
		}

		#endregion

		#region private methods

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		private void Clear_Click(object sender, System.EventArgs e)
		{
            // Unchecking raises CheckedChanged, but the handler only updates textboxes for a newly
            // checked button, so they are cleared here directly.
            foreach (RadioButton rb in this.rbArray)
			{
				rb.Checked = false;
			}
            if (txt != null)
            {
				txt.Text = "";
				txt.Enabled = false;
            }
            foreach (TextBox txt in htTextFields.Values)
            {
				txt.Text = "";
				txt.Enabled = false;
            }
		}

		private void radio_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rb = (RadioButton) sender;
			// Only the event of the newly checked button updates textboxes. The field of every
			// other row is emptied and disabled, so switching rows discards typed text.
			if (rb.Checked)
			{
				foreach (RadioButton rbTemp in rbArray)
				{
					if (htTextFields != null && htTextFields.ContainsKey(rbTemp.Name ))
					{
						TextBox txt = (TextBox)(htTextFields[rbTemp.Name]);
						if (rbTemp.Name != rb.Name)
						{
							txt.Enabled = false;
							txt.Text = "";
						}
						else
						{
							txt.Enabled = true;
						}
					}
				}
				// The other textbox follows the same rule: it is enabled only while its radio is
				// checked, and emptied otherwise.
				if (rbOther != null )
				{
					if (!rbOther.Checked)
					{
						txt.Enabled = false;
						txt.Text = "";
					}
					else
					{
						txt.Enabled = true;
					}
				}
			}
			//callback
			if(OnCheckedChangedEvent != null)
				OnCheckedChangedEvent(this, e);
		}

		#endregion
	}

	#endregion
}
