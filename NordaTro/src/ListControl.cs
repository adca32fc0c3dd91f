/*
 * Shows a bold title and one drop-down list, and exchanges the selected key under "ListValue". The
 * list's items come from the nomenclature named by the "ListValue" field. The constructor adds the
 * combo box. SetFields then binds a copy of the nomenclature with a blank first row, applies any
 * default value, decides whether a choice is required and registers a validator. ValidateData,
 * GetData and Print read the combo box's current selection or text. ControlLoad sizes the field to
 * fill the row beside its optional label.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro
{
    /// <summary>
    /// Labelled drop-down list field filled from a nomenclature.
    /// </summary>
    public class ListControl : BaseControl
    {
        private Graphics g;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblField;
        /// <summary>
        /// Field definitions from the constructor; GetData returns a value only when they contain
        /// "ListValue".
        /// </summary>
        private System.Collections.Hashtable htFields = new Hashtable();

        /// <summary>
        /// Comes from the field's Optional flag and, for one nomenclature, from a date check. When
        /// false, an empty selection passes validation.
        /// </summary>
        private bool isRequired = false;
        /// <summary>
        /// Created together with the control and added to Controls in the constructor, so it exists
        /// even when no "ListValue" field is configured.
        /// </summary>
        private NordaTro.CustomControls.ComboxBoxMultiline cbField = new NordaTro.CustomControls.ComboxBoxMultiline();
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ListControl(Graphics g,Hashtable htProperties, Hashtable htFields)
        {
            InitializeComponent();

            this.Controls.Add(cbField);
            // Index 0 brings the combo box in front of the designer-created labels.
            this.Controls.SetChildIndex(cbField, 0);
            
            this.g = g;
            SetProperties(htProperties);
            SetFields(htFields);
        }

        private void SetProperties(Hashtable htProperties)
        {
            if(htProperties.ContainsKey("Title"))
            {
                lblTitle.Text = htProperties["Title"].ToString();
            }

            if(htProperties.ContainsKey("FieldText"))
            {
                lblField.Text = htProperties["FieldText"].ToString();
            }
        }

        private void SetFields(Hashtable htFlds)
        {
            htFields = htFlds;
            if(htFields.ContainsKey("ListValue"))
            {
                
                // This early DefValue assignment does not last, because SelectedIndex = 0 below
                // replaces it before DefValue is applied again.
                FieldData fldListValue = (FieldData)htFields["ListValue"];
                
                if (fldListValue.DefValue != null) {
                    cbField.SelectedValue = fldListValue.DefValue;
                }
      
                System.Data.DataTable dtListValue = new System.Data.DataTable();
                CommonData cd = CommonData.Instance;

                // The nomenclature table is copied, so inserting the blank row below changes only
                // this control's list and not the table GetNom returned.
                dtListValue = cd.GetNom(fldListValue.NomName).Copy();


                cbField.DropDownHeight = 200;
                cbField.Width = 550;
                cbField.ValueMember = "Key";
                cbField.DisplayMember = "Value";
                cbField.DataSource = dtListValue;

                // A blank first row with an empty key and text lets the user leave the field
                // unset. SelectedIndex 0 selects it, then DefValue, if given, replaces it.
                DataRow drEmptyRow = dtListValue.NewRow();
                drEmptyRow["Value"] = "";
                drEmptyRow["Key"] = "";
                dtListValue.Rows.InsertAt(drEmptyRow, 0);

                cbField.SelectedIndex = 0;

                if (fldListValue.DefValue != null) {
                    cbField.SelectedValue = fldListValue.DefValue;
                }



                isRequired = !fldListValue.Optional;

                // An optional field on this nomenclature becomes required once today reaches a
                // fixed cut-off.
                if (!isRequired && fldListValue.NomName == "FORM_BG5_PROFESSIONAL_AREA")
                {
                    
                    // The culture's format is cloned because the current culture's DateTimeFormat
                    // can be read-only. Setting ShortDatePattern on the clone makes the cut-off
                    // string parse with DateFormat without changing the application culture.
                    var formatInfo = (DateTimeFormatInfo)Application.CurrentCulture.DateTimeFormat.Clone();
                    formatInfo.ShortDatePattern = DateFormat;

                    var newVersionOfCategorySetting = DateTime.Parse("01/01/2018", formatInfo);
                    isRequired = DateTime.Today >= newVersionOfCategorySetting;
                }
                CustomControls.ErrorProviderControl errorProvider = new CustomControls.ErrorProviderControl(this, cbField);
                errorProvider.FieldName = fldListValue.Name;
                // Registered under "ListValue". ValidateData looks it up by that key only when
                // isRequired is true, which can only happen inside this branch.
                errProviders.Add("ListValue", errorProvider);
                
            }
        }
        public override bool ValidateData()
        {
            bool isValid = true;

            
            // All validators run before the required check, and SetErrors runs after it, so the
            // custom message is shown together with the others.
            foreach (object key in errProviders.Values)
            {
                CustomControls.ErrorProviderControl errorProvider = (CustomControls.ErrorProviderControl) key;
                if (!errorProvider.Validate())
                {
                    isValid = false;
                }
            }

            // SelectedValue is null when nothing is selected and an empty string for the blank
            // first row; both count as missing.
            if (isRequired && (cbField.SelectedValue == null || cbField.SelectedValue.ToString() == ""))
            {
                ((CustomControls.ErrorProviderControl) errProviders["ListValue"]).AddCustomError(ResMan.GetString("errListNotEmpty"));
                isValid = false;
            }

          
            
            // Show errors
            
            foreach (object key in errProviders.Values)
            {
                CustomControls.ErrorProviderControl errorProvider = (CustomControls.ErrorProviderControl)key;
                errorProvider.SetErrors();
            }
            
            return isValid;
        }

        public override void SetData(Hashtable htData)
        {
            if (htData.ContainsKey("ListValue"))
            {
                // The stored key is passed as a string, and the combo box selects the row whose
                // Key matches it.
                cbField.SelectedValue = htData["ListValue"].ToString();
            }
        }	

        public override Hashtable GetData()
        {
            Hashtable htData = new Hashtable();

            if (htFields.ContainsKey("ListValue"))
                htData.Add("ListValue", cbField.SelectedValue);

            return htData;
        }

        #region IPrintable Members

        public override void Print(Graphics g, System.Drawing.Point p, int width, int avHeight, int topOffset)
        {
            int cnt = width - 2*Offset;

            IsClipped = false;

            PrintHeight = 0;
            
            // Print title
            int h = Printing.PrintString(g,lblTitle.Text,new Rectangle(p.X + Offset, p.Y + Offset, cnt, avHeight), LabelFontBold, ref IsClipped);
            

            PrintHeight += h;
            avHeight -= h;

            if (IsClipped)
            {
                // Out of space - return PrintHeight
            }
            else
            {
                StringBuilder printValue = new StringBuilder();

                    
                // The printed line is the field label and a space, then the selected text, or a
                // row of underscores when the selection has no visible text.
                if (lblField.Text.Length > 0) {
                    printValue.Append(lblField.Text);
                    printValue.Append(" ");
                }

             
                
                if (cbField.Text.Trim().Length > 0){
                    printValue.Append(cbField.Text);
                } else {
                    printValue.Append("____________");
                }
                    int hValue = Printing.PrintString(g, printValue.ToString(), new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, cnt, avHeight), LabelFont, ref IsClipped);
                    PrintHeight += hValue;
                    avHeight -= hValue;            
            }

            // Offset padding is added only when something was printed, and the border is drawn
            // only when HasBorder is set.
            PrintHeight += PrintHeight > 0?Offset:0;

            if (HasBorder)
            {
                Printing.PrintRectangle(g, p.X, p.Y+topOffset, width, PrintHeight-topOffset);
            }
        }

        #endregion

        /// <summary>
        /// Example: a label 90 pixels wide gets width 100, and the combo box then starts at x 120
        /// and is 600 wide, filling the 700-pixel row. Without a label, the combo box takes all 700
        /// pixels from x 20.
        /// </summary>
        public override void ControlLoad()
        {
            
            ControlHeight = 20;
            int controlWidth = 700;
            
            

            Font ft = new Font(this.Font, FontStyle.Bold);
            SizeF tSizeF = g.MeasureString(lblTitle.Text, ft, controlWidth);
            lblTitle.Font = ft;
            lblTitle.Size = new Size(controlWidth,(int) tSizeF.Height);
            lblTitle.Location = new Point(20,ControlHeight);
            ControlHeight = ControlHeight + lblTitle.Height + 10;
            
            int nextX = 0;

            
            // Field label
            if (lblField.Text.Length > 0)
            {
                // The label is measured in the control's regular font, not the bold title font.
                SizeF szLField = g.MeasureString(lblField.Text, Font);
                lblField.Size = new Size((int)szLField.Width + 10, (int)szLField.Height);
                lblField.Location = new Point(20 + nextX, ControlHeight);
                nextX += (int)szLField.Width + 10;

                

                cbField.Width = controlWidth - nextX;
            }
            else
            {
                cbField.Width = controlWidth;
            }


            cbField.Location = new Point(20 + nextX, ControlHeight);


      
            // The field row adds a fixed 43 pixels rather than a measured height.
            ControlHeight += 43;
            

            // Draw border
            BaseDraw();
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

      
        private void InitializeComponent()
        {
          
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblField = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(12, 163);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(368, 23);
            this.lblTitle.TabIndex = 0;
            // 
            // lblField
            // 
            this.lblField.Location = new System.Drawing.Point(12, 200);
            this.lblField.Name = "lblField";
            this.lblField.Size = new System.Drawing.Size(150, 23);
            this.lblField.TabIndex = 3;
            // 
            // ListControl
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblField);
            this.Name = "ListControl";
            this.Size = new System.Drawing.Size(923, 295);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblField, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
