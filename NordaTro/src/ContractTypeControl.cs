/*
 * A form section that lets the user choose supplies or services as the contract type, with an
 * optional service category, place of performance and NUTS code. The constructor order matters:
 * InitControls sets default texts and hides the location row, SetProperties then reads the EU flag
 * and may override label texts, and SetFields creates the optional child controls and registers an
 * error provider for each in the inherited errProviders table. ControlLoad lays the controls out
 * on screen with the stored Graphics, and Print repeats the same rows on a page while tracking
 * PrintHeight. ValidateData, GetData and SetData exchange values through hashtables, with the
 * contract type coded as "1", "2" or "".
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro
{
    public class ContractTypeControl : NordaTro.BaseControl
    {
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblHeaderText;
        private System.Windows.Forms.RadioButton rbSupplies;
        private System.Windows.Forms.RadioButton rbServices;
        private System.Windows.Forms.Label lblNotice;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.TextBox txtLocation;
        /// <summary>
        /// Only ControlLoad uses this Graphics, to measure label text; Print and PrintContent take
        /// their own Graphics parameter, which hides this field inside them.
        /// </summary>
        private System.Drawing.Graphics g;
        /// <summary>
        /// sCat and nuts stay null unless SetFields finds the matching field key; hasServCat and
        /// hasNUTS record whether they were created.
        /// </summary>
        private NordaTro.CustomControls.ServiceCategory sCat;
        private NordaTro.CustomControls.NUTSCode nuts;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// SetFields replaces this with the caller's table, and GetData writes only the keys that
        /// appear in it.
        /// </summary>
        private Hashtable htFields = new Hashtable();
        private bool hasNUTS = false;
        private bool hasServCat = false;
        /// <summary>
        /// Set by SetProperties; it picks the default header text and the service category caption.
        /// </summary>
        private bool isEU = false;

        /// <summary>
        /// SetProperties must follow InitControls so that "Notice" and "Title" properties can
        /// override the defaults, and SetFields must follow SetProperties because it reads isEU.
        /// </summary>
        public ContractTypeControl(Graphics g, Hashtable htProperties, Hashtable htFields)
        {           
            InitializeComponent();

            this.g = g;
            
            InitControls();
            SetProperties(htProperties);
            SetFields(htFields);
        }

        private void InitControls()
        {
            lblLocation.Text = "Основно място на изпълнение или на доставка:";
            // The location row stays hidden until SetFields finds a "Location" field; ControlLoad
            // and PrintContent test txtLocation.Visible to decide whether to lay out or print that
            // row.
            lblLocation.Visible = false;
            txtLocation.Visible = false;

            lblNotice.Text = "(относно категории услуги 1-27, моля виж Приложение II към Директива 2004/18/ЕО)";
        }

        private void SetProperties(Hashtable htProperties)
        {
            // The EU flag is on only when the "ES_Specific" value's text is exactly "1"; a missing
            // key or any other value gives false.
            if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1") {
                isEU = true;
            }
            else {
                isEU = false;
            }

            if (htProperties.ContainsKey("Title")) {
                lblTitle.Text = htProperties["Title"].ToString();
            }

            if (htProperties.ContainsKey("Notice")) {
                lblNotice.Text = htProperties["Notice"].ToString();
            }

            if (htProperties.ContainsKey("HeaderText")) {
                lblHeaderText.Text = htProperties["HeaderText"].ToString();
            }
            else {
                // With no "HeaderText" property, one of two fixed instruction texts is chosen by
                // the EU flag.
                if (isEU)
                    lblHeaderText.Text = "(Изберете само една категория - доставки или услуги, която съответства на конкретния предмет на вашата поръчка или покупка/и)";
                else
                    lblHeaderText.Text = "(Изберете само един обект – доставки или услуги, който съответства на конкретния предмет на вашата поръчка)";
            }
        }

        private void SetFields(Hashtable htFlds)
        {
            htFields = htFlds;
            FieldData fd;

            // The "ContractType" entry gives ValidateData a provider, tied to the title label, on
            // which to hang the error for a missing supplies/services choice.
            ErrorProviderControl pcHeadline = new ErrorProviderControl(this, null, lblTitle);
            errProviders.Add("ContractType", pcHeadline);

            if (htFields.ContainsKey("Location")) {
                fd = (FieldData)htFields["Location"];

                // Showing both controls here is what later turns on the location row in
                // ControlLoad and PrintContent.
                lblLocation.Visible = true;
                txtLocation.Visible = true;

                NordaTro.CustomControls.ErrorProviderControl location = new NordaTro.CustomControls.ErrorProviderControl(this, txtLocation);
                location.FieldName = fd.Name;
                // A field is required exactly when its FieldData is not marked Optional; the NUTS
                // and category providers follow the same rule.
                location.Required = !fd.Optional;

                errProviders.Add("Location", location);
            }

            if (htFields.ContainsKey("NUTS")) {
                fd = (FieldData)htFields["NUTS"];
                hasNUTS = true;

                nuts = new NordaTro.CustomControls.NUTSCode();
                this.Controls.Add(nuts);
                // Child index 0 puts the new control at the front of the z-order, as
                // InitializeComponent does for the designer controls.
                this.Controls.SetChildIndex(nuts, 0);

                NordaTro.CustomControls.ErrorProviderControl nut = new NordaTro.CustomControls.ErrorProviderControl(this, nuts);
                nut.FieldName = fd.Name;
                nut.Required = !fd.Optional;

                errProviders.Add("NUTS", nut);
            }

            if (htFields.ContainsKey("ServiceCategory")) {
                fd = (FieldData)htFields["ServiceCategory"];
                hasServCat = true;
                
                sCat = new NordaTro.CustomControls.ServiceCategory();
                // This position is temporary; ControlLoad later moves the category control beside
                // the radio buttons.
                sCat.Location = new Point (0, 0);

                // Outside EU mode the category control keeps its own default caption.
                if (isEU)
                    sCat.CategoryText = "Категория услуги:";

                this.Controls.Add(sCat);
                this.Controls.SetChildIndex(sCat, 0);

                NordaTro.CustomControls.ErrorProviderControl sc = new NordaTro.CustomControls.ErrorProviderControl(this, sCat);
                sc.Integer = true;
                sc.FieldName = fd.Name;
                sc.Required = !fd.Optional;

                errProviders.Add("ServiceCategory", sc);
            }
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.rbSupplies = new System.Windows.Forms.RadioButton();
            this.rbServices = new System.Windows.Forms.RadioButton();
            this.lblNotice = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.txtLocation = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(8, 40);
            this.lblHeaderText.Name = "lblHeaderText";
            // 
            // rbSupplies
            // 
            this.rbSupplies.Location = new System.Drawing.Point(8, 72);
            this.rbSupplies.Name = "rbSupplies";
            this.rbSupplies.Size = new System.Drawing.Size(72, 24);
            this.rbSupplies.Text = "Доставки";
            // 
            // rbServices
            // 
            this.rbServices.Location = new System.Drawing.Point(120, 72);
            this.rbServices.Name = "rbServices";
            this.rbServices.Size = new System.Drawing.Size(56, 24);
            this.rbServices.Text = "Услуги";
            // 
            // lblNotice
            // 
            this.lblNotice.Location = new System.Drawing.Point(280, 72);
            this.lblNotice.Name = "lblNotice";
            // 
            // lblLocation
            // 
            this.lblLocation.Location = new System.Drawing.Point(8, 104);
            this.lblLocation.Name = "lblLocation";
            // 
            // txtLocation
            // 
            this.txtLocation.Location = new System.Drawing.Point(8, 136);
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.Size = new System.Drawing.Size(408, 20);
            this.txtLocation.MaxLength = 4000;
            this.txtLocation.TabIndex = 0;
            this.txtLocation.Text = "";

            this.Controls.Add(this.txtLocation);
            this.Controls.Add(this.lblLocation);
            this.Controls.Add(this.lblNotice);
            this.Controls.Add(this.rbServices);
            this.Controls.Add(this.rbSupplies);
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.lblTitle);
            this.Name = "ContractTypeControl";
            this.Controls.SetChildIndex(this.txtLocation, 0);
            this.Controls.SetChildIndex(this.lblLocation, 0);
            this.Controls.SetChildIndex(this.lblNotice, 0);
            this.Controls.SetChildIndex(this.rbServices, 0);
            this.Controls.SetChildIndex(this.rbSupplies, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Size = new System.Drawing.Size(888, 240);
            this.ResumeLayout(false);
        }
        #endregion

        /***********************************************/
        //Public function to validate all fields of the control and indicate that there is 
        //a validation error. 
        //Should be consumed before accepting user input.
        public override bool ValidateData ()
        {
            // Every provider is validated before any early exit, so all field errors are collected
            // and shown together rather than only the first.
            bool valid = true;

            foreach (ErrorProviderControl epc in errProviders.Values)
            {
                if (!epc.Validate())
                    valid = false;
            }            

            // Neither radio button checked is an error recorded on the "ContractType" provider.
            if (!rbSupplies.Checked && !rbServices.Checked)
            {
                ((ErrorProviderControl)errProviders["ContractType"]).AddCustomError(Resources.ResMan.GetString("errCtrlECTNoContractType"));
                valid = false;
            }

            // Supplies with a category number filled in is inconsistent, so a non-empty category
            // becomes an error.
            if (rbSupplies.Checked) //Supplies
            {
                if (hasServCat)
                {
                    if (sCat.Value.Length > 0)
                    {
                        ((ErrorProviderControl)errProviders["ServiceCategory"]).AddCustomError(Resources.ResMan.GetString("errCtrlECTSrvCatNoMatch"));
                        valid = false;
                    }
                }
            }
            else if (rbServices.Checked) //Services
            {                
                // Services needs a category: an empty value and a value that fails IsValueValid
                // are separate checks, and each can add its own error.
                if (hasServCat)
                {
                    if (sCat.Value.Length == 0)
                    {
                        ((ErrorProviderControl)errProviders["ServiceCategory"]).AddCustomError(Resources.ResMan.GetString("errCtrlECTNoSrvCat"));
                        valid = false;
                    }

                    if (!sCat.IsValueValid())
                    {
                        ((ErrorProviderControl)errProviders["ServiceCategory"]).AddCustomError(Resources.ResMan.GetString("errServiceCategory"));
                        valid = false;
                    }
                }                
            }
            
            // SetErrors runs last so that the custom errors added above are shown along with those
            // from Validate.
            foreach (ErrorProviderControl epc in errProviders.Values)
            {
                epc.SetErrors();
            }
        
            return valid;
        }
                
        /// <summary>
        /// Keys absent from htData leave the current control values unchanged.
        /// </summary>
        public override void SetData (Hashtable htData)
        {
            if (htData.ContainsKey("ServiceCategory"))
                sCat.Value = htData["ServiceCategory"].ToString();

            if (htData.ContainsKey("Location"))
                txtLocation.Text = htData["Location"].ToString();

            if (htData.ContainsKey("NUTS"))
                nuts.Value = htData["NUTS"].ToString();
            

            if (htData.ContainsKey("ContractType") && htData["ContractType"].ToString().Length > 0)
            {
                // "1" checks supplies and "2" checks services; any other integer clears both, and
                // int.Parse throws FormatException for non-numeric text.
                switch(int.Parse(htData["ContractType"].ToString()))
                {
                    case 1: rbSupplies.Checked = true; 
                        break;
                    case 2: rbServices.Checked = true; 
                        break;
                    default:
                        rbSupplies.Checked = false;
                        rbServices.Checked = false;
                        break;
                }                
            }
            else
            {
                // A missing or empty "ContractType" leaves no choice made.
                rbSupplies.Checked = false;
                rbServices.Checked = false;
            }
        }

        public override Hashtable GetData ()
        {
            Hashtable data = new Hashtable();
            
            if (htFields.ContainsKey("ServiceCategory"))
                data.Add("ServiceCategory", sCat.Value);

            // The contract type is written only when the field set lists "ContractType", using the
            // same "1"/"2" coding that SetData reads, and "" when nothing is chosen.
            if (htFields.ContainsKey("ContractType"))
            {
                if (rbSupplies.Checked)
                    data.Add("ContractType", "1");
                else if (rbServices.Checked)
                    data.Add("ContractType", "2");
                else
                    data.Add("ContractType", "");
            }

            if (htFields.ContainsKey("Location"))
                data.Add("Location", txtLocation.Text);

            if (htFields.ContainsKey("NUTS"))
                data.Add("NUTS", nuts.Value);
                        
            return data;
        }

        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            // Both values are inherited state that PrintContent adds to, so they are reset before
            // each print pass.
            IsClipped = false;
            this.PrintHeight = 0;            

            PrintContent(g, p, width, avHeight);
            
            // Bottom padding of Offset is added only if something was printed; for example a
            // PrintHeight of 120 with Offset 5 becomes 125.
            this.PrintHeight += this.PrintHeight > 0 ? Offset : 0;
            // The frame starts topOffset below p.Y and is shortened by the same amount; with
            // topOffset 20 and height 125 it spans 105 pixels from p.Y + 20.
            Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);
        }

        private void PrintContent(Graphics g, Point p, int width, int avHeight)
        {
            int pOffsetWidth = width - (2 * Offset);            
            
            // The choice row splits the width 20/20/60 percent, each column less 2*Offset; for
            // width 800 and Offset 5 that gives 150, 150 and 470, with pOffsetWidth 790.
            int col1Width = (((width * 20) / 100) - 2*Offset);
            int col2Width = (((width * 20) / 100) - 2 * Offset);
            int col3Width = (((width * 60) / 100) - 2 * Offset);

            #region Title +  HeaderText

            // Each PrintString returns the height it used; that height grows PrintHeight and
            // shrinks avHeight, and a clip set by reference stops printing below the clipped item.
            int printedHeaderHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle (p.X + Offset, p.Y + Offset, pOffsetWidth, avHeight), this.LabelFontBold, ref IsClipped);
            this.PrintHeight += printedHeaderHeight;
            avHeight -= printedHeaderHeight;

            if (IsClipped)
                return;

            int printedHeaderTextHeight = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, pOffsetWidth, avHeight), this.LabelFont, ref IsClipped);
            this.PrintHeight += printedHeaderTextHeight;
            avHeight -= printedHeaderTextHeight;

            if (IsClipped)
                return;
            #endregion

            // A full-width separator line is drawn at the current PrintHeight before the choice
            // row.
            g.DrawLine(new Pen(this.BorderColor, 1), p.X, p.Y + Offset + this.PrintHeight, p.X + width, p.Y + Offset + this.PrintHeight);

            // Each check box sits 2 pixels below the row top, and its label starts right after the
            // box width; the services box is shifted right by col1Width.
            Size boxSuppliesSize = Printing.PrintBox(g, new Point (p.X + Offset, p.Y + Offset + this.PrintHeight + 2), this.rbSupplies.Checked, avHeight, ref IsClipped);
            int suppliesHeight = Printing.PrintString(g, rbSupplies.Text, new Rectangle (p.X + Offset + boxSuppliesSize.Width, p.Y + Offset + PrintHeight, col1Width, avHeight), this.LabelFontBold, ref IsClipped);

            Size boxServicesSize = Printing.PrintBox(g, new Point (p.X + Offset + col1Width, p.Y + Offset + this.PrintHeight + 2), this.rbServices.Checked, avHeight, ref IsClipped);
            int servicesHeight = Printing.PrintString(g, rbServices.Text, new Rectangle(p.X + Offset + boxServicesSize.Width + col1Width, p.Y + Offset + PrintHeight, col2Width, avHeight), this.LabelFontBold, ref IsClipped);

            int serviceCategoryHeight = 0;
            
            string srvCatText;

            if (hasServCat)
            {
                // The category number and the notice text are printed together in the third
                // column, and the notice appears only when a category field exists.
                srvCatText = String.Format("Категория услуга  No {0}", sCat.Value) + "\n" + lblNotice.Text;

                serviceCategoryHeight = Printing.PrintString(g, srvCatText, new Rectangle(p.X + Offset + col1Width + col2Width, p.Y + Offset + PrintHeight, col3Width, avHeight), this.LabelFont, ref IsClipped);
            }
            
            // The row advances by its tallest cell, so a two-line notice sets the row height even
            // when the radio labels are short.
            this.PrintHeight += Utils.Max(new int[]{suppliesHeight, servicesHeight, serviceCategoryHeight});
            avHeight -= Utils.Max(new int[] { suppliesHeight, servicesHeight, serviceCategoryHeight });

            // Clipping is checked only after all three cells are drawn, so the whole row is
            // attempted before printing stops.
            if (IsClipped)
                return;

            if (txtLocation.Visible)
            {
                g.DrawLine(new Pen(this.BorderColor, 1), p.X, p.Y + Offset + this.PrintHeight, p.X + width, p.Y + Offset + this.PrintHeight);

                int printedLocHeight = Printing.PrintString(g, lblLocation.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, pOffsetWidth, avHeight), this.LabelFont, ref IsClipped);
                this.PrintHeight += printedLocHeight;
                avHeight -= printedLocHeight;

                int locTextWidth = ((width * 80) / 100) - 2 * Offset;
                // The location row splits 80/20; for width 800 and Offset 5 the text column is 630
                // and the NUTS column 150.
                int locOtherWidth = ((width * 20) / 100) - 2 * Offset;

                int printedLoc = Printing.PrintString(g, txtLocation.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, locTextWidth, avHeight), this.LabelFont, 1, ref IsClipped);
                int printedOther = 0;

                if (hasNUTS)
                {
                    printedOther = Printing.PrintString(g, String.Format("код NUTS: {0}", nuts.Value), new Rectangle(p.X + Offset + locTextWidth, p.Y + Offset + PrintHeight, locOtherWidth, avHeight), this.LabelFont, ref IsClipped);
                }
                
                // As in the choice row, the taller of the location text and the NUTS cell sets the
                // row height.
                this.PrintHeight += Math.Max(printedLoc, printedOther);
                avHeight -= Math.Max(printedLoc, printedOther);

                if (IsClipped)
                    return;
            }
        }

        public override void ControlLoad()
        {
            // Layout starts 20 pixels from the top on a fixed 700-pixel width, so the columns are
            // 105, 105 and 490 pixels wide.
            this.ControlHeight = 20;
            int wControl = 700;
            int wCol1 = wControl * 15 / 100;//15%
            int wCol2 = wControl * 15 / 100;//15%
            int wCol3 = wControl * 70 / 100;//70%

            // Both fonts keep the family and size of this.Font and change only the style.
            Font f12Bold = new Font(this.Font, FontStyle.Bold);
            Font f10Italic = new Font(this.Font, FontStyle.Italic);

            //Define Title
            SizeF headerSize = g.MeasureString(lblTitle.Text, f12Bold, wControl);
            lblTitle.Font = f12Bold;
            lblTitle.Size = new Size(wControl, (int)headerSize.Height);
            lblTitle.Location = new Point(20, this.ControlHeight);

            this.ControlHeight += lblTitle.Height;

            //Define HeaderText
            SizeF headerTextSize = g.MeasureString(lblHeaderText.Text, f10Italic, wControl);
            lblHeaderText.Font = f10Italic;
            lblHeaderText.Size = new Size(wControl, (int)headerTextSize.Height);
            lblHeaderText.Location = new Point(20, this.ControlHeight);

            this.ControlHeight += lblHeaderText.Height + 10;

            //Define rbSupplies
            SizeF suppliesSize = g.MeasureString(rbSupplies.Text, this.Font, wCol1);
            rbSupplies.Font = f12Bold;
            // Each radio button is its measured text width plus 33 pixels wide; measured text of
            // 60 pixels gives a 93-pixel button.
            rbSupplies.Size = new Size((int)suppliesSize.Width + 10 + 23, (int)suppliesSize.Height);
            rbSupplies.Location = new Point(20, this.ControlHeight);

            //Define rbServices
            SizeF servicesSize = g.MeasureString(rbServices.Text, this.Font, wCol2);
            rbServices.Font = f12Bold;
            rbServices.Size = new Size((int)servicesSize.Width + 10 + 23, (int)servicesSize.Height);
            // The services button starts one column to the right, at x = 20 + 105 = 125.
            rbServices.Location = new Point(20 + wCol1, this.ControlHeight);

            int serviceCatHeight = 0;
            if (this.hasServCat)
            {
                // The category control starts 10 pixels above the radio row at x = 220, and the
                // notice is placed directly beneath it at x = 230.
                int startCatControlHeight = this.ControlHeight-10;
                sCat.Location = new Point(10 + wCol1 + wCol2, startCatControlHeight);
                startCatControlHeight += sCat.Height;

                SizeF serviceCatSize = g.MeasureString(lblNotice.Text, this.Font, wCol3);
                lblNotice.Size = new Size(wCol3, (int)serviceCatSize.Height);
                lblNotice.Location = new Point(20 + wCol1 + wCol2, startCatControlHeight);

                // The category cell's height is the control plus the notice, so it can exceed the
                // radio buttons and set the row height.
                serviceCatHeight = sCat.Height + (int)serviceCatSize.Height;
            }

            this.ControlHeight += (10 + Utils.Max(new int[] { rbSupplies.Height, rbServices.Height, serviceCatHeight }));

            if (this.txtLocation.Visible)
            {
                SizeF locSize = g.MeasureString(lblLocation.Text, this.Font, wControl);
                lblLocation.Size = new Size(wControl, (int)locSize.Height);
                lblLocation.Location = new Point(20, this.ControlHeight);

                this.ControlHeight += lblLocation.Height+10;

                // With NUTS, the NUTS control is right-aligned against the 700-pixel width; a
                // 200-pixel-wide NUTS control gives nutsLeft 500 and a 460-pixel text box.
                int nutsLeft = wControl;
                if (this.hasNUTS)
                {
                    nutsLeft = wControl - this.nuts.Width;

                    nuts.Location = new Point(nutsLeft, this.ControlHeight);
                }

                // Without NUTS, nutsLeft stays at the full layout width, so the box spans the
                // row less 40 pixels.
                txtLocation.Size = new Size(nutsLeft - 40, 23);
                txtLocation.Location = new Point(20, this.ControlHeight);

                this.ControlHeight += txtLocation.Height + 10;
            }


            // A final 10 pixels of bottom padding is added once the last visible row is placed.
            this.ControlHeight += 10;

            // BaseDraw runs only after every position and the final ControlHeight are set.
            BaseDraw();
        }
    }
}
