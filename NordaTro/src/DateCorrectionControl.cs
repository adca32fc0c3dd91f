/*
 * Shows an editable list of date correction rows and stores them as one XML fragment under the
 * "_date_corrections" key. Each row is a DatesCorrection child with a place title plus an old and
 * a new date and time. The constructor seeds fixed default rows from the "Dates" nomenclature.
 * SetData then fills matching default rows or appends extra ones, and the add button and each
 * row's delete event change the list later. arrDates holds the rows in display and save order, and
 * errProviders holds one validator per row, keyed by the row's tag plus "_DATE". Changes after
 * construction end in LoadDateControls, which depends on ControlLoad having set PanelY.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro
{
	/// <summary>
	/// List of date corrections, each with an old and a new value.
	/// </summary>
	public class DateCorrectionControl : BaseControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblCol1;
		private System.Windows.Forms.Label lblCol2;
		private System.Windows.Forms.Label lblCol3;

		/// <summary>
		/// Graphics handed in by the constructor; each row is built with it and ControlLoad
		/// measures label text with it.
		/// </summary>
		private Graphics g;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Panel pnlDates;

        /// <summary>
        /// Rows of the "Dates" nomenclature: each row's Key picks the slot of its default row, and
        /// its Value becomes that row's title.
        /// </summary>
        private DataTable dataTbl = new DataTable();
        /// <summary>
        /// Row controls in display order; a row's position plus one is the key written into the
        /// saved XML.
        /// </summary>
        private System.Collections.ArrayList arrDates = new ArrayList();

        /// <summary>
        /// Top of the row panel, set by ControlLoad just below the column headings; it stays 0
        /// until ControlLoad has run.
        /// </summary>
        private int PanelY = 0;

		/// <summary>
		/// Default rows are created here but are only placed on screen once ControlLoad lays them
		/// out.
		/// </summary>
		public DateCorrectionControl(Graphics g,Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();

            this.g = g;

			SetProperties(htProperties);
		}

		private void SetProperties(Hashtable htProperties)
		{
			if(htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

            if(htProperties.ContainsKey("Dates"))
			{
				// Default rows go to slot Key minus one in table order, so keys are expected to
				// run 1, 2, 3 and so on: keys 1, 2, 3 land at indexes 0, 1, 2. ArrayList.Insert
				// throws if a key is more than one past the current count, and Int32.Parse throws
				// if Key is not an integer.
				dataTbl = comData.GetNom(htProperties["Dates"].ToString());

                foreach (DataRow dr in dataTbl.Rows)
                {
                    int key = Int32.Parse(dr["Key"].ToString());
                    AddDateControl(dr["Value"].ToString(),"","","","",key,true);
                }
			}

		}

        /// <summary>
        /// Rebuilds the panel from arrDates, stacking rows top to bottom. It then moves the add
        /// button below the panel and sets ControlHeight to the button's bottom plus 10. Example:
        /// PanelY 90 and two rows 30 high give a panel 60 high and put the button at y 160. With a
        /// 23-pixel button, ControlHeight becomes 193.
        /// </summary>
        private void LoadDateControls()
        {
            pnlDates.SuspendLayout();
            pnlDates.Controls.Clear();
            int y = 0;

            foreach (CustomControls.DatesCorrection dc in arrDates)
            {
                pnlDates.Controls.Add(dc);
                // Setting each added row to child index 0 brings it in front of the rows added
                // before it in the z-order.
                pnlDates.Controls.SetChildIndex(dc,0);
                dc.Location = new Point(0, y);
                y += dc.Height;
            }
            pnlDates.Height = y;

            pnlDates.Location = new Point(20, PanelY);
            pnlDates.ResumeLayout();

            ControlHeight = PanelY + pnlDates.Height + 10;
            btnAdd.Location = new Point(20, ControlHeight);

            ControlHeight = ControlHeight + btnAdd.Height+ 10;
        }

        /// <summary>
        /// Adds a blank user row: key 0 appends it after all existing rows, and isDefault false
        /// makes it deletable.
        /// </summary>
        private void AddDateControl()
        {
            AddDateControl("", "", "", "", "",0,false);
        }

        /// <summary>
        /// Creates one row, wires its delete event and registers its validator under a generated
        /// tag. The tag lets later code find the validator that belongs to the row.
        /// </summary>
        private void AddDateControl(string title, string date1, string time1, string date2, string time2, int key, bool isDefault)
        {
            // Generate unique tag
            string tag = Guid.NewGuid().ToString().GetHashCode().ToString("x");


            CustomControls.DatesCorrection dc = new CustomControls.DatesCorrection(g, isDefault);

            dc.OnDeleteEvent +=new CustomControls.DatesCorrection.DeleteEvent(d_OnDeleteEvent);
            dc.DatesText = title;
            dc.Date1Value = date1;
            dc.Time1Value = time1;
            dc.Date2Value = date2;
            dc.Time2Value = time2;
            dc.Tag = tag;
            dc.Key = key;
            dc.CanDelete = !isDefault;

            // Default rows cannot be deleted. Among them, key 1 must have a time, and keys 2 and 3
            // show no time field at all.
            if (isDefault)
            {
                if (key == 2 || key == 3){
                    dc.ShowTime = false;
                }
                if(key==1)
                {
                    dc.RequireTime=true;
                }
            }
            // If there is a defined key - put it in chosen slot. Otherwise it's an user enter and we put it in the end

            if (key > 0)
            {
                // Keyed rows are inserted at their slot so their order follows their keys; user
                // rows are always appended last.
                arrDates.Insert(key - 1, dc);
            }
            else
            {
                arrDates.Add(dc);
            }

            CustomControls.ErrorProviderControl errorDC = new CustomControls.ErrorProviderControl(this, dc);
            errorDC.FieldName = tag + "_DATE";
            // ValidateData and d_OnDeleteEvent rebuild this same key from dc.Tag, which keeps
            // validators and rows paired.
            errProviders.Add(tag + "_DATE", errorDC);
            
            btnAdd.Enabled = true;

        }


        /// <summary>
        /// Geneates XML from array of DateCorrection controls
        /// </summary>
        /// <returns>XML string</returns>
        private string  generateXML()
        {
            // Writes one date element per non-empty row, with all text escaped by
            // SecurityElement.Escape so characters such as < and & stay valid. The key attribute
            // is the row's position plus one, not dc.Key, so skipped empty rows leave gaps in the
            // numbering. Example: with three default rows and one user row after them, the user
            // row is saved with key 4. On reload, SetData finds no row with Key 4 and appends it
            // as a user row.
            StringBuilder sbXML = new StringBuilder();
                 
            foreach (CustomControls.DatesCorrection dateCorrection in  arrDates)
            {
                if (!dateCorrection.IsEmpty())
                {
                    sbXML.Append(string.Format( "<date key=\"{0}\">", 1+arrDates.IndexOf(dateCorrection)));

                    sbXML.Append(string.Format( "<title>{0}</title>", System.Security.SecurityElement.Escape(dateCorrection.DatesText))) ;

                    sbXML.Append(string.Format( "<old_value>{0}</old_value>", System.Security.SecurityElement.Escape(dateCorrection.Date1Value))) ;
                    sbXML.Append(string.Format( "<old_time>{0}</old_time>", System.Security.SecurityElement.Escape(dateCorrection.Time1Value))) ;

                    sbXML.Append(string.Format( "<new_value>{0}</new_value>", System.Security.SecurityElement.Escape(dateCorrection.Date2Value))) ;
                    sbXML.Append(string.Format( "<new_time>{0}</new_time>", System.Security.SecurityElement.Escape(dateCorrection.Time2Value))) ;

                    sbXML.Append("</date>");
                }
            }

            return sbXML.ToString();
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
            
            // Detaches the add-button handler and each row's delete handler. Removing a newly
            // built delegate works because delegate equality compares target and method.
            btnAdd.Click -= new EventHandler(btnAdd_Click);
            foreach (CustomControls.DatesCorrection dateCorrection in arrDates)
            {
                dateCorrection.OnDeleteEvent -= new NordaTro.CustomControls.DatesCorrection.DeleteEvent(d_OnDeleteEvent);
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DateCorrectionControl));
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblCol1 = new System.Windows.Forms.Label();
            this.lblCol2 = new System.Windows.Forms.Label();
            this.lblCol3 = new System.Windows.Forms.Label();
            this.pnlDates = new System.Windows.Forms.Panel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 168);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 2;
            // 
            // lblCol1
            // 
            this.lblCol1.Location = new System.Drawing.Point(16, 208);
            this.lblCol1.Name = "lblCol1";
            this.lblCol1.Size = new System.Drawing.Size(304, 23);
            this.lblCol1.TabIndex = 3;
            this.lblCol1.Text = "Място на датите, които трябва да бъдат променени:";
            // 
            // lblCol2
            // 
            this.lblCol2.Location = new System.Drawing.Point(344, 208);
            this.lblCol2.Name = "lblCol2";
            this.lblCol2.TabIndex = 4;
            this.lblCol2.Text = "Вместо:";
            // 
            // lblCol3
            // 
            this.lblCol3.Location = new System.Drawing.Point(504, 208);
            this.lblCol3.Name = "lblCol3";
            this.lblCol3.TabIndex = 5;
            this.lblCol3.Text = "Да се чете:";
            // 
            // pnlDates
            // 
            this.pnlDates.Location = new System.Drawing.Point(16, 240);
            this.pnlDates.Name = "pnlDates";
            this.pnlDates.Size = new System.Drawing.Size(680, 100);
            this.pnlDates.TabIndex = 12;
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAdd.Location = new System.Drawing.Point(16, 360);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.TabIndex = 13;
            this.btnAdd.Text = "Добави";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // DateCorrectionControl
            // 
            this.Controls.Add(this.pnlDates);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lblCol3);
            this.Controls.Add(this.lblCol2);
            this.Controls.Add(this.lblCol1);
            this.Controls.Add(this.lblTitle);
            this.Name = "DateCorrectionControl";
            this.Size = new System.Drawing.Size(850, 448);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblCol1, 0);
            this.Controls.SetChildIndex(this.lblCol2, 0);
            this.Controls.SetChildIndex(this.lblCol3, 0);
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.Controls.SetChildIndex(this.pnlDates, 0);
            this.ResumeLayout(false);
            
		}		
		#endregion

		/// <summary>
		/// SetData - loads the date corrections from the collection
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			// A missing "_date_corrections" entry leaves valCorr empty, which becomes an empty
			// root and adds no rows.
			string valCorr = "";
			if(htData.ContainsKey("_date_corrections"))
			{
                valCorr = htData["_date_corrections"].ToString();
			}

			// The stored value is a bare run of date elements with no single root, so it is
			// wrapped to form one document. LoadXml throws on malformed text.
			valCorr = string.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>",valCorr);

			// Parse into document
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(valCorr);

			// Pass the information to the date correction controls
			XmlNodeList forms =  doc.SelectNodes("root/date");

			foreach (XmlElement date in forms)
			{
				if(date != null)
				{
                    // The key attribute must hold an integer. Each date element is expected to
                    // carry old_value, old_time, new_value and new_time, and also title when no
                    // row matches, because their InnerText is read directly.
                    int key = Int32.Parse(date.GetAttribute("key"));
                    XmlElement title = (XmlElement)date.SelectSingleNode("title");
                    XmlElement old_value = (XmlElement)date.SelectSingleNode("old_value");
                    XmlElement old_time = (XmlElement)date.SelectSingleNode("old_time");
                    XmlElement new_value = (XmlElement)date.SelectSingleNode("new_value");
                    XmlElement new_time = (XmlElement)date.SelectSingleNode("new_time");
   
                    bool isNotDefault = true;

                    // A saved entry whose key equals a row's Key updates that row in place and
                    // keeps the row's nomenclature title. User rows have Key 0 and keys written by
                    // generateXML start at 1, so saved user rows never match and are appended with
                    // their saved title.
                    foreach (NordaTro.CustomControls.DatesCorrection dc in arrDates)
                    {
                        if (dc.Key == key)
                        {
                            dc.Date1Value = old_value.InnerText;
                            dc.Time1Value = old_time.InnerText;
                            dc.Date2Value = new_value.InnerText;
                            dc.Time2Value = new_time.InnerText;
                            isNotDefault = false;
                            break;
                        }
                    }

                    if (isNotDefault)
                    {
                        AddDateControl(title.InnerText, old_value.InnerText, old_time.InnerText,new_value.InnerText, new_time.InnerText,0,false);
                    }
				}
			}

            // Lays the rows out again and, outside DataOnly mode, resizes the parent to the new
            // content height.
            ReloadAll(new EventArgs());
		}

		/// <summary>
		/// GetData - returns the date corrections as XML
		/// </summary>
		/// <returns></returns>
		
		public override Hashtable GetData()
		{
            // Always returns the single "_date_corrections" entry; it holds an empty string when
            // every row is empty.
            return new Hashtable(){{ "_date_corrections", generateXML()}};
		}

		#region Validation

		/// <summary>
		/// Runs in three passes: every validator's own checks, then the custom row rules, then
		/// SetErrors on every validator. No pass stops early, so all problems from one call show at
		/// once.
		/// </summary>
		public override bool ValidateData()
		{
            // Validate generated controls
            bool isValid = true;
            foreach (Object key in errProviders.Values)
            {
                CustomControls.ErrorProviderControl errorProvider = (CustomControls.ErrorProviderControl)key;
                if (!errorProvider.Validate())
                {
                    isValid = false;
                }
            }

            // Validate for time
            foreach (CustomControls.DatesCorrection dc in arrDates)
            {
                string tag = dc.Tag.ToString() + "_DATE";

                //At least one date should be entered - and this date can not be equal to any other
                if (!dc.IsEmpty())
                {
                    // Empty rows are skipped. An incomplete row gets a message that depends on
                    // RequireTime. Only a complete row is then checked for equal old and new
                    // values and for a valid time, and it can receive both of those messages.
                    if (!dc.IsCorrect())
                    {
                        if (dc.RequireTime)
                        {
                            ((CustomControls.ErrorProviderControl) errProviders[tag]).AddCustomError(ResMan.GetString("errCtrlDateTimeCorrectionEmpty"));
                        }
                        else
                        {
                            ((CustomControls.ErrorProviderControl) errProviders[tag]).AddCustomError(ResMan.GetString("errCtrlDateCorrectionEmpty"));
                        }
                        isValid = false;
                    }
                    else
                    {

                        if (dc.IsEqual())
                        {
                            ((CustomControls.ErrorProviderControl)errProviders[tag]).AddCustomError(ResMan.GetString("errCtrlDateCorrectionEqual"));
                            isValid = false;
                        }


                        if (!dc.IsTimeValid())
                        {
                            ((CustomControls.ErrorProviderControl)errProviders[tag]).AddCustomError(ResMan.GetString("errCtrlDTIncorrectTime"));
                            isValid = false;
                        }
                    }
                }
            }

            // Show errors
            foreach (Object key in errProviders.Values)
            {
                CustomControls.ErrorProviderControl errorProvider = (CustomControls.ErrorProviderControl)key;
                errorProvider.SetErrors();
            }


            return isValid;
		}

		#endregion

		#region Interface support

        /// <summary>
        /// Lays out the title, the three column headings and the row panel from the top down,
        /// advancing ControlHeight after each band. Example: a 20-pixel title puts the headings at
        /// 20 + 10 + 20 = 50. If the tallest heading is 30, PanelY becomes 90. The headings sit at
        /// x 20, 320 and 510 with widths 300, 190 and 190.
        /// </summary>
        public override void ControlLoad()
        {
            
            ControlHeight = 20;

            int lbl1XPos = 20;

            int controlWidth = 700;
            
            // Set the title
            Font ft = new Font(this.Font, FontStyle.Bold);
            SizeF tSizeF = g.MeasureString(lblTitle.Text, ft, controlWidth);
            lblTitle.Font = ft;
            lblTitle.Size = new Size(controlWidth,(int) tSizeF.Height);
            lblTitle.Location = new Point(lbl1XPos,ControlHeight);
            ControlHeight = ControlHeight + 10 + lblTitle.Height;

            // Set the labels - they are 2 lines at max
            SizeF szLabel1 = g.MeasureString(lblCol1.Text,ft, 300);
            lblCol1.Font = ft;
            lblCol1.Size = new Size(300,(int) szLabel1.Height);
            lblCol1.Location = new Point(lbl1XPos,ControlHeight);

            SizeF szLabel2 = g.MeasureString(lblCol2.Text,ft, 190);
            lblCol2.Font = ft;
            lblCol2.Size = new Size(190,(int) szLabel2.Height);
            lblCol2.Location = new Point(lbl1XPos + 300,ControlHeight);

            SizeF szLabel3 = g.MeasureString(lblCol3.Text,ft, 190);
            lblCol3.Font = ft;
            lblCol3.Size = new Size(190,(int) szLabel3.Height);
            lblCol3.Location = new Point(lbl1XPos + 300+190,ControlHeight);

            ControlHeight = ControlHeight + 10 + Utils.Max(lblCol1.Height, lblCol2.Height, lblCol3.Height);

            
            // Controls panel
            pnlDates.Width = controlWidth;
            // PanelY must be set before LoadDateControls, which places the panel and the add
            // button from it.
            PanelY = ControlHeight;
            LoadDateControls();
            ControlHeight += 10;

            // Draw border
            BaseDraw();
            
        }
		#endregion

        #region IPrintable Members

        /// <summary>
        /// Prints the title, a header row and one line per non-empty row in three columns. It stops
        /// as soon as PrintString reports through IsClipped that text no longer fits in avHeight.
        /// Example: width 800 and Offset 10 give an inner width of 780, a first column of 390 and
        /// two columns of 200, starting at x + 10, x + 400 and x + 600.
        /// </summary>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            int cnt = width - 2*Offset;

            IsClipped = false;

            PrintHeight = 0;

            int colWidth1 = width / 2 - Offset;
            int colWidth23 = (width) / 4;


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
                // Header line
                g.DrawLine(new Pen(BorderColor,1F),p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

                //Header
                int h1 = Printing.PrintString(g,lblCol1.Text,new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, colWidth1, avHeight), LabelFontBold, ref IsClipped);
                int h2 = Printing.PrintString(g,lblCol2.Text,new Rectangle(p.X + Offset + colWidth1, p.Y + Offset+ PrintHeight, colWidth23, avHeight), LabelFontBold, ref IsClipped);
                int h3 = Printing.PrintString(g,lblCol3.Text,new Rectangle(p.X + Offset + colWidth1+colWidth23, p.Y + Offset+ PrintHeight, colWidth23, avHeight), LabelFontBold, ref IsClipped);
                // A row's height is its tallest cell plus Offset. avHeight shrinks by the same
                // amount, so later text is measured against the space actually left.
                int hTemp = Offset + Utils.Max(h1, h2, h3);

                PrintHeight += hTemp;
                avHeight -= hTemp;

                if (IsClipped)
                {
                    // Out of space - return PrintHeight
                }
                else
                {
                    g.DrawLine(new Pen(BorderColor,1F),p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

                    // Print all moves
                   
                    foreach (CustomControls.DatesCorrection dc in  arrDates)
                    {
                        if (!dc.IsEmpty())
                        {
                            int s1 = Printing.PrintString(g, dc.DatesText, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, colWidth1, avHeight), LabelFont, ref IsClipped);
                            int s2 = Printing.PrintString(g, dc.Date1PrintValue, new Rectangle(p.X + Offset + colWidth1, p.Y + Offset + PrintHeight, colWidth23, avHeight), LabelFont, ref IsClipped);
                            int s3 = Printing.PrintString(g, dc.Date2PrintValue, new Rectangle(p.X + Offset + colWidth1 + colWidth23, p.Y + Offset + PrintHeight, colWidth23, avHeight), LabelFont, ref IsClipped);

                            int hTemp1 = Offset + Utils.Max(s1, s2, s3);


                            
                            PrintHeight += hTemp1;
                            avHeight -= hTemp1;
                            if (IsClipped) break;
                        
                        }
                    }

                    if (IsClipped)
                    {
                        
                    }
                    else
                    {

                        // When nothing was clipped, this padding and the one after the outer block
                        // together add two Offset units below the last row.
                        PrintHeight += PrintHeight > 0 && !IsClipped ? Offset : 0;

                        
                    }
                }
                        
            }
            
            PrintHeight += PrintHeight > 0 && !IsClipped ? Offset : 0;
            // The border starts topOffset below p.Y, and its height is reduced by the same amount,
            // so its bottom stays at the end of the printed content.
            Printing.PrintRectangle(g, p.X, p.Y+topOffset, width, PrintHeight-topOffset);
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// At the end of normal load - resize the panels so we can click buttons outside
        /// </summary>
        /// <param name="e"></param>
        private void ReloadAll(EventArgs e)
        {
            // Restacks the rows. Outside DataOnly mode, the parent takes ControlHeight before the
            // extra 10 is added, and the border is then drawn with the larger value before the
            // resize is raised.
            LoadDateControls();

            // If we are in preview mode + Data only, this is not really required
            if (!DataOnly)
            {
                Parent.Height = ControlHeight;
                ControlHeight += 10;
                BaseDraw();

                ControlResize(e);
            }
        }
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The new row is appended last, so after layout the last element of arrDates is the
            // row that receives focus.
            AddDateControl();

            ReloadAll(e);

            ((CustomControls.DatesCorrection)arrDates[arrDates.Count-1]).SetInitialFocus();
        }
        private void d_OnDeleteEvent(object source, EventArgs e)
        {
            CustomControls.DatesCorrection dc = (CustomControls.DatesCorrection)source;
            // The row is found by identity. Removing its validator under the same tag keeps
            // errProviders in step with arrDates. Focus then moves to whichever row is now last,
            // if any remains.
            int newKey = arrDates.IndexOf(dc);
            arrDates.RemoveAt(newKey);		
            errProviders.Remove(dc.Tag.ToString() + "_DATE");
            btnAdd.Enabled = true;

            ReloadAll(e);

            if (arrDates.Count > 0)
                ((CustomControls.DatesCorrection)arrDates[arrDates.Count - 1]).SetInitialFocus();

        }

        #endregion
	}
}
