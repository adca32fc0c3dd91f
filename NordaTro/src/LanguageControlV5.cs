/*
 * Builds an input panel where the user picks between two choices on a radio list and, for one of
 * them, ticks entries on a checkbox list, with an optional free-text "other" line under it. The
 * constructor reads titles from the properties table, and the fields table decides which parts
 * exist, setting hasLang and hasOther. Those two flags then gate layout in ControlLoad, checking
 * in ValidateData, the round trip through SetData and GetData, and output in Print. Both lists are
 * filled from tables that Print later walks again to rebuild the same entries on paper.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using NordaTro.CustomControls;

namespace NordaTro
{ 
    /// <summary>
    ///  Version 5 on Language Control
    /// </summary>
	public class LanguageControlV5 : BaseControl
	{
		#region Private data members

		private Label lblTitle;
		private Label lblOther;
		private TextBox txtOther;
        private CheckBoxList chk;
        private RadioButtonList rbl;

		/// <summary>
		/// Graphics passed to the constructor; the lists are built with it and ControlLoad measures
		/// text with it, while Print uses its own parameter of the same name instead.
		/// </summary>
		private Graphics g;

		///<summary>
		///Required designer variable.
		///</summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Column count for the checkbox list, used both on screen and when printing so both show
        /// the same grid.
        /// </summary>
        int columns = 8;

		/// <summary>
		/// Replaced by the caller's table in SetFields; GetData checks its keys to decide which
		/// entries to return.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// Kept after binding because Print walks its rows, reading the Key, Value and ID columns.
		/// </summary>
		private DataTable tblLang = new DataTable();
        private DataTable tblChoice = new DataTable();
		/// <summary>
		/// Set from the field's Optional flag; ValidateData checks the radio and checkbox rules
		/// only while this is true.
		/// </summary>
		private bool reqLang = false;
        private bool hasLang = false;
        private bool hasOther = false;

		#endregion Private Data Members

		#region Constructor

		/// <summary>
		/// Constructor for Language control
		/// </summary>
		public LanguageControlV5(Graphics g,Hashtable htProperties, Hashtable htFields)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			this.g = g;
			
			//
			// Initialize the instance
			//
			this.SetProperties(htProperties);
			// SetFields runs after g is stored because the lists it creates take g, and
			// InitializeComponent ran first so the labels and text box written here already exist.
			this.SetFields(htFields);
		} // LanguageControlV5()


//****************************************************************************
// function 'SetProperties(Hashtable htProperties)'
//
// Remarks:
//   Set Control Properties.
// 
// Arguments:
//   htProprties - Control Properties.
//****************************************************************************
		private void SetProperties(Hashtable htProperties)
		{
			//
			// Set title
			//
			if (htProperties.ContainsKey("Title"))
				this.lblTitle.Text = htProperties["Title"].ToString();
			//
			// Set other title
			//
			if (htProperties.ContainsKey("OtherText"))
				this.lblOther.Text = htProperties["OtherText"].ToString();
		}
		
//****************************************************************************
// function 'SetFields(Hashtable htFlds)'
//
// Remarks:
//   Set Control Fields.
// 
// Arguments:
//   htFlds - Control Fields Data.
//****************************************************************************
		private void SetFields(Hashtable htFlds)
		{
			//
			// Set instance variables
			//
			htFields = htFlds;
            // Reused for the "Language" field and then for the "Other" field.
            TELVEVEL.Common.FieldData fld;
			//
			// Set other languages
			//
			if (htFields.ContainsKey("Language"))
			{
				fld			= (TELVEVEL.Common.FieldData)htFields["Language"];

                // The radio choices come from a fixed lookup table and are bound by its "Key" and
                // "Value" columns; the keys "1" and "2" are what the rest of the class compares
                // against.
                tblChoice   = comData.GetNom("LANGUAGES_NEW_CHOICE");
                rbl         = new RadioButtonList(g, 700, 1, this.Font, TELVEVEL.Common.Align.Left);
                rbl.Bind(tblChoice, "Key", "Value", null, null);

                // A default of "ALL" selects choice "1", and any other non-empty default selects
                // "2"; an empty default leaves nothing selected.
                if ((fld.DefValue != null) && (fld.DefValue.Length > 0))
                    rbl.Value = fld.DefValue.Equals("ALL") ? "1" : "2";
                Controls.Add(rbl);
                // Index 0 puts the list at the front of the z-order, above the designer-placed
                // controls.
                Controls.SetChildIndex(rbl, 0);

				ErrorProviderControl ergprvTemp = new ErrorProviderControl(this, rbl);
				ergprvTemp.FieldName = fld.Name;
				// Registered under "Choice" so that ValidateData can attach the "nothing selected"
				// error to the radio list.
				errProviders.Add("Choice", ergprvTemp);  


                reqLang     = !fld.Optional;
                hasLang = true;
                
				// The checkbox entries come from the lookup table named by the field, so the same
				// control can be bound to different language lists.
				tblLang = comData.GetNom(fld.NomName);

                chk = new CheckBoxList(g, 660, columns, this.Font, TELVEVEL.Common.Align.Left);
                chk.Bind(tblLang, "Key", "Value", null, null);

                // The default is split into ticks only when it is not "ALL", so "ALL" leaves every
                // box clear.
                if ((fld.DefValue != null) && (fld.DefValue.Length > 0) && (!fld.DefValue.Equals("ALL")))
                    chk.SetSeparatedValue(fld.DefValue, this.FldDelimiter, this.ValDelimiter);
                Controls.Add(chk);
                Controls.SetChildIndex(chk, 0);

              
				ErrorProviderControl ergprvTemp1 = new ErrorProviderControl(this, chk);
				ergprvTemp1.FieldName = fld.Name;
				// Registered under "Language"; ValidateData attaches both mismatch errors between
				// radio and checkboxes here.
				errProviders.Add("Language", ergprvTemp1);

			}
			//
			// Set other
			//
			if (htFields.ContainsKey("Other"))
			{
				fld			 = (TELVEVEL.Common.FieldData)htFields["Other"];
				// The text box starts with the field's default value, and SetData can overwrite it
				// later.
				txtOther.Text   = fld.DefValue;
                hasOther = true;
			}
		} // SetFields()

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Designer layout; ControlLoad later moves and resizes the title, other label and text
        /// box, so these positions hold only until then.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblOther = new System.Windows.Forms.Label();
            this.txtOther = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Name = "pnlControlPanel";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(24, 24);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(0, 16);
            this.lblTitle.TabIndex = 2;
            // 
            // lblOther
            // 
            this.lblOther.Location = new System.Drawing.Point(32, 208);
            this.lblOther.Name = "lblOther";
            this.lblOther.Size = new System.Drawing.Size(168, 23);
            this.lblOther.TabIndex = 3;
            this.lblOther.Text = "Други:";
            // 
            // txtOther
            // 
            this.txtOther.Location = new System.Drawing.Point(32, 232);
            this.txtOther.MaxLength = 4000;
            this.txtOther.Name = "txtOther";
            this.txtOther.Size = new System.Drawing.Size(528, 20);
            this.txtOther.TabIndex = 0;
            this.txtOther.Text = "";
            // 
            // LanguageControlV5
            // 
            this.Controls.Add(this.lblOther);
            this.Controls.Add(this.txtOther);
            this.Controls.Add(this.lblTitle);
            this.Name = "LanguageControlV5";
            this.Size = new System.Drawing.Size(848, 408);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.txtOther, 0);
            this.Controls.SetChildIndex(this.lblOther, 0);
            this.ResumeLayout(false);

        }

        #endregion Constructor

		#region Control Implementation

//=============================================================================
#region function 'ValidateData()'
//
// Remarks:
//   Validates control data.
//
//=============================================================================
		public override bool ValidateData()
		{
			bool isValid = true;
			// True only when the checkbox list exists and has at least one ticked entry.
			bool isOelpresent = (hasLang) && (chk.Value.Count > 0);
			bool isotherpresent = (hasOther) && (txtOther.Text.Trim().Length > 0);

			if (reqLang)
			{
				// With no radio choice, a non-blank "other" text is accepted in its place. Only
				// when that is blank too is the missing choice reported.
				if (rbl.Value == null)
				{
					if (!isotherpresent)
					{
						((ErrorProviderControl)errProviders["Choice"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errLangNotSelected"));
						isValid = false;
					}
				}
				else
				{

					// Choice "1" must come with no ticks and choice "2" with at least one; for
					// example "2" with an empty list fails on the second check.
					if ((rbl.Value == "1") && (isOelpresent))
					{
						((ErrorProviderControl)errProviders["Language"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errLangEUErrSelected"));
						isValid = false;
					}

					if ((rbl.Value == "2") && !isOelpresent)
					{
						((ErrorProviderControl)errProviders["Language"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errLangEUNotSelected"));
						isValid = false;
					}
				}
			}
            // Applies the errors collected above to every registered provider, whichever branch
            // ran.
            foreach (ErrorProviderControl ergprv in errProviders.Values)
            {
                ergprv.SetErrors();
            }
			return isValid;
		} // ValidateData()

#endregion

//=============================================================================
#region function 'SetData(Hashtable htData)'
//
// Remarks:
//   Sets control data.
//
// Arguments:
//   htData - contains data.
//=============================================================================
		public override void SetData(Hashtable htData)		{

			if (htData.ContainsKey("Other"))
				txtOther.Text = htData["Other"].ToString();


			if (htData.ContainsKey("Language"))
			{
				// "ALL" selects choice "1" and leaves the checkboxes as they are. Any other value
				// selects "2" and is split into ticks using the control's delimiters.
				if (htData["Language"].ToString().Equals("ALL"))
					rbl.Value = "1";
				else
				{
					rbl.Value = "2";
					chk.SetSeparatedValue(htData["Language"].ToString(),FldDelimiter,ValDelimiter);
				}

			}
		} // SetData()

#endregion

//=============================================================================
#region function 'GetData()'
//
// Remarks:
//   Obtains control data.
//
// Returns:
//   Hashtable with control data.
//=============================================================================
		public override Hashtable GetData()
		{
			Hashtable ht = new Hashtable();

			if (htFields.ContainsKey("Other"))
				ht.Add("Other",txtOther.Text);

            if (htFields.ContainsKey("Language"))
            {
                // Choice "1" returns "ALL"; any other state, including no choice at all, returns
                // the ticked keys joined with "^" and "|".
                if (rbl.Value == "1")
                    ht.Add("Language","ALL");
                else
                    ht.Add("Language",chk.GetSeparatedValue("^","|"));
            }

			return ht;
		} // GetData()

#endregion
		
//=============================================================================
#region function 'Print()'
//
// Remarks:
//   Prints control data.
//
// Arguments:
//   g - graphics object.
//   p - current print position.
//   width  - available width.
//   avHeight - available height.
//=============================================================================
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            int x;
            // Only the title uses this narrowed width; the later blocks get the full width.
            int pnWidth = width - 2 * this.Offset;
            this.IsClipped = false;
            PrintHeight = 0;

            // Each print call returns the height it used. That height is added to PrintHeight and
            // taken off avHeight, so the next block starts below it and a clipped block stops the
            // sequence.
            x = TELVEVEL.Common.Printing.PrintString(g, this.lblTitle.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset, pnWidth, avHeight), this.LabelFontBold, ref this.IsClipped);
            this.PrintHeight += x;
            avHeight -= x;

            if (this.IsClipped)
                goto Finish;

            /* Sub A */
            if (hasLang)
            {
                ArrayList names = new ArrayList();
                ArrayList selected = new ArrayList();
                ArrayList text = new ArrayList();

                // The printer gets display texts plus the indexes of the selected ones, so the
                // radio key is matched row by row. If two rows share a Value, IndexOf gives the
                // first one's index.
                foreach (DataRow dRow in this.tblChoice.Rows)
                {
                    names.Add(dRow["Value"]);
                 
                    if (rbl.Value == dRow["Key"].ToString())
                        selected.Add(names.IndexOf(dRow["Value"]));
                    
                }

                x = TELVEVEL.Common.Printing.PrintButtonList(g, new Rectangle(p.X + this.Offset, p.Y + this.PrintHeight + this.Offset, width, avHeight), names, selected, text, ref this.IsClipped);
                this.PrintHeight += x;
                avHeight -= x;

                if (this.IsClipped)
                    goto Finish;

                // The same three lists are emptied and refilled for the checkbox block.
                names.Clear();
                selected.Clear();
                text.Clear();

                foreach (DataRow dRow in this.tblLang.Rows)
                {
                    names.Add(dRow["Value"]);
                    if (chk.Value.Contains(dRow["Key"].ToString()))
                        selected.Add(names.IndexOf(dRow["Value"]));

                    // Rows whose ID column reads "TEXT", in any case, are also added to the text
                    // list passed to the printer.
                    if (dRow["ID"].ToString().ToUpper().Equals("TEXT"))
                        text.Add(dRow["Value"]);
                }

                // Indented by four Offsets against the radio list's one, to match the deeper
                // on-screen indent of the checkboxes.
                x = TELVEVEL.Common.Printing.PrintButtonList(g, new Rectangle(p.X + 4 * this.Offset, p.Y + this.PrintHeight + this.Offset, width - 4*this.Offset, avHeight), columns, TELVEVEL.Common.Align.Left, names, selected, text, -1, null, ref this.IsClipped);
                this.PrintHeight += x;
                avHeight -= x;

                if (this.IsClipped)
                    goto Finish;
            }


            /* Sub C */
            if (hasOther)
            {
                // Prints the label text, a space and the typed text as one string.
                StringBuilder xReport = new StringBuilder();
                xReport.Append(this.lblOther.Text);
                xReport.Append(" ");
                xReport.Append(TELVEVEL.Common.Utils.getPrintString(this.txtOther.Text));
                x = TELVEVEL.Common.Printing.PrintString(g, xReport.ToString(), new Rectangle(p.X, p.Y + this.Offset + this.PrintHeight, width, avHeight), this.LabelFont, ref this.IsClipped);
                this.PrintHeight += x;
                avHeight -= x;

                if (this.IsClipped)
                    goto Finish;
            }

        // Once anything has printed, one Offset of bottom padding is added. For example,
        // PrintHeight 90 with Offset 5 becomes 95.
        Finish:
            this.PrintHeight += (this.PrintHeight > 0)?this.Offset:0;
            
            // The frame starts topOffset below p, so its height is PrintHeight less topOffset.
            // With 95 and a topOffset of 10, that gives 85.
            TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);
            
        } // Print()

#endregion

		
//=============================================================================
#region function 'ControlLoad()'
//
// Remarks:
//   Changes control size.
//=============================================================================
        public override void ControlLoad()
        {

            // ControlHeight is a running y position: each row is placed at it, then it moves past
            // that row's height plus a 10 pixel gap.
            this.ControlHeight = 20;
            //
            // Resize title label
            //
            int connMaxWidth = 700;

            Font f = new Font(this.Font, FontStyle.Bold);
            // Measuring with a 700 pixel wrap width makes the label taller when a long title needs
            // more than one line.
            SizeF objSize = g.MeasureString(lblTitle.Text, f, connMaxWidth);
            lblTitle.Font = f;
            lblTitle.Size = new Size(connMaxWidth, (int)objSize.Height);
            lblTitle.Location = new Point(20, this.ControlHeight);
            this.ControlHeight += lblTitle.Height + 10;
            /* Sub A*/
            if (hasLang)
            {
                rbl.Location = new Point(20, this.ControlHeight);
                this.ControlHeight += rbl.CtrlHeight + 10;

                // The checkbox list sits at x 60 against 20 for the radio list, so it reads as
                // belonging to the choice above it.
                chk.Location = new Point(60, this.ControlHeight);
                this.ControlHeight += chk.CtrlHeight + 10;
            }
           /* Sub C*/

            if (hasOther)
            {
            int MaxWidth = 0;
            lblOther.Visible = true;
            txtOther.Visible = true;
            SizeF objSize1 = g.MeasureString(lblOther.Text, this.Font, 700);
            // The label is as wide as its measured text plus 10. If the text measures 50 the label
            // is 60 wide, so the text box starts at x 80 and is (700 - 60) / 2 = 320 wide.
            MaxWidth = (int)objSize1.Width + 10;
            lblOther.Visible = true;
            lblOther.Size = new Size(MaxWidth, (int)objSize1.Height);
              lblOther.Location = new Point(20, this.ControlHeight);

            //
            // Resize title textBox
            //
            txtOther.Size = new Size((connMaxWidth - MaxWidth)/2 , 23);
            txtOther.Location = new Point(20 + MaxWidth, this.ControlHeight);


            this.ControlHeight += txtOther.Height + 10;
            }
            else
            {
                // Both stay hidden when there is no "Other" field, and no height is added for
                // them.
                lblOther.Visible = false;
                txtOther.Visible = false;
            }

            // A final 20 pixel bottom margin is added before BaseDraw, which runs once
            // ControlHeight holds the full height.
            this.ControlHeight += 20;
            this.BaseDraw();

        } // ControlLoad()

#endregion 

		#endregion Control Implementation

    }
}
