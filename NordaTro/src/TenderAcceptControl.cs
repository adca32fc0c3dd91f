/*
 * A user control that edits a tender-acceptance deadline, given either as a date plus a time or as
 * a number of days, with a type picked from a radio list. The constructor builds the date and
 * radio controls. SetProperties then fills the label texts, and SetFields registers one
 * ErrorProviderControl per defined field in errProviders. ValidateData runs every registered
 * provider, adds cross-field errors and then shows them all. ControlLoad stacks the controls
 * downwards by growing ControlHeight, and Print lays the same content out on paper with
 * PrintHeight and avHeight.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class TenderAcceptControl : BaseControl
	{
		private Label lblTitle;
		private Label lblTime;
		private TextBox txtTime;
		private Label lblSG;		
		/// <summary>
		/// Field definitions keyed by Date, Time, Days and Type. SetFields replaces this empty
		/// table, and GetData returns only the keys found here.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		private Label lblDate;		
		private TextBox txtDays;
		/// <summary>
		/// Graphics kept for measuring label text in ControlLoad; Print is handed its own Graphics.
		/// </summary>
		private Graphics g;
        private DateControl date;
        private RadioButtonList rblType;
        /// <summary>
        /// Filled only when a Type field is defined, and Print reads its Key, Value and ID columns.
        /// Without a Type field it stays empty and Print lists no options.
        /// </summary>
        private DataTable typeTable = new System.Data.DataTable();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent must run first because SetProperties writes to the designer labels.
        /// The date and rblType controls must exist before SetFields assigns defaults to them and
        /// wraps them in error providers.
        /// </summary>
        public TenderAcceptControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.g = g;
								
			date = new DateControl();
            date.TabStop = false;
            this.Controls.Add(date);
            // Index 0 brings the control to the front of the z-order, as is done for rblType
            // below.
            this.Controls.SetChildIndex(date, 0);

            rblType = new RadioButtonList(g, 700, 1, this.Font, TELVEVEL.Common.Align.Left);
            rblType.HasClear = true;
            this.Controls.Add(rblType);
            this.Controls.SetChildIndex(rblType, 0);

			SetProperties(htProperties);
			SetFields(htFields);						
		}
			
		/// <summary>
		/// Keys that are missing leave the designer text of that label unchanged.
		/// </summary>
		private void SetProperties(System.Collections.Hashtable htProperties)
		{
			// Titlular
			if(htProperties.ContainsKey("Title"))
				lblTitle.Text = htProperties["Title"].ToString();	            

			if(htProperties.ContainsKey("DateText"))
				lblDate.Text = htProperties["DateText"].ToString();	
			if(htProperties.ContainsKey("TimeText"))
				lblTime.Text = htProperties["TimeText"].ToString();
		}

		private void SetFields(Hashtable htFlds)
		{
			// The table is replaced rather than merged, so GetData and ValidateData follow the
			// caller's field set.
			htFields = htFlds;				
					
			TELVEVEL.Common.FieldData fd;

			if(htFields.ContainsKey("Date"))
			{
				fd = (TELVEVEL.Common.FieldData)htFields["Date"];
				if(fd.DefValue != null)
				{		
					date.Value = fd.DefValue;		
				}
				
				// The provider is stored under the field key, and Required is the inverse of the
				// field's Optional flag.
				ErrorProviderControl eDop = new ErrorProviderControl(this, date);
				eDop.Required = !fd.Optional;					
				eDop.FieldName = fd.Name;
				errProviders.Add("Date",eDop);
			}		
			
			if(htFields.ContainsKey("Time"))
			{
				fd = (TELVEVEL.Common.FieldData)htFields["Time"];
				if(fd.DefValue != null)
				{		
					txtTime.Text = fd.DefValue;		
				}
				
				ErrorProviderControl eSG = new ErrorProviderControl(this,txtTime);
				eSG.Required = !fd.Optional;					
				eSG.FieldName = fd.Name;
				errProviders.Add("Time",eSG);
			}		

			if(htFields.ContainsKey("Days"))
			{
				fd = (TELVEVEL.Common.FieldData)htFields["Days"];
				if(fd.DefValue != null)
				{		
					txtDays.Text = fd.DefValue;		
				}
				
				ErrorProviderControl eSG = new ErrorProviderControl(this,txtDays);
				eSG.Required = !fd.Optional;
				// Days is the only field whose provider is marked Integer.
				eSG.Integer = true;
				eSG.FieldName = fd.Name;
				errProviders.Add("Days",eSG);
			}	
			
			if(htFields.ContainsKey("Type"))
			{
				fd = (TELVEVEL.Common.FieldData)htFields["Type"];
				
				// The table loaded here feeds both the radio list and the option list in Print.
				typeTable = comData.GetNom(fd.NomName);
				rblType.Bind(typeTable);
				
				ErrorProviderControl eO = new ErrorProviderControl(this,rblType);
				eO.Required = !fd.Optional;					
				eO.FieldName = fd.Name;
				errProviders.Add("Type",eO);
			}
		}

		/// <summary>
		/// Any key present in htData is written, whether or not it is defined in htFields. The Type
		/// value is split using FldDelimiter.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if(htData.ContainsKey("Date"))				
				date.Value = htData["Date"].ToString();

			if(htData.ContainsKey("Time"))
				txtTime.Text = htData["Time"].ToString();
			
			if(htData.ContainsKey("Days"))
				txtDays.Text = htData["Days"].ToString();

            if (htData.ContainsKey("Type"))
                rblType.SetSeparatedValue(htData["Type"].ToString(), FldDelimiter);
		}
		

		/// <summary>
		/// Values are returned as raw text, and Type is joined with "^".
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable ht = new Hashtable();
			
			if(htFields.ContainsKey("Date"))										
				ht.Add("Date",date.Value);							
						
			if(htFields.ContainsKey("Time"))										
				ht.Add("Time",txtTime.Text);

			if(htFields.ContainsKey("Days"))										
				ht.Add("Days",txtDays.Text);

            if (htFields.ContainsKey("Type"))
                ht.Add("Type", rblType.GetSeparatedValue("^"));												
			
			return ht;		
		}

		public override bool ValidateData()
		{						
			bool retVal = true;
			
			// The loop keeps going after a failure, so every field collects its errors before any
			// are shown.
			foreach(ErrorProviderControl eDop in errProviders.Values)
			{								
				if(!eDop.Validate())
				{
					retVal = false;						
				}								
			}

            // bDate needs both a date and a non-blank time. For example, a set date with a time of
            // "  " gives false.
            bool bDate = (date.Value.Length > 0 && txtTime.Text.Trim().Length > 0);
            bool bDays = (txtDays.Text.Trim().Length > 0);
            


            // Custom Validation
            if (TELVEVEL.Common.Utils.JustOne(bDate, bDays, false) == false)
            {
                ((ErrorProviderControl)errProviders["Date"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTenderAcceptDateDaysNo"));
                ((ErrorProviderControl)errProviders["Days"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTenderAcceptDateDaysNo"));                
                // Reached when the utility check on bDate and bDays returns false. The same
                // resource message is attached to both Date and Days.
                retVal = false;
            }

            // True when exactly one of date and time is filled. For example, a date with an empty
            // time marks both Date and Time.
            if ((date.Value.Length > 0 && txtTime.Text.Trim().Length == 0) ||
                (date.Value.Length == 0 && txtTime.Text.Trim().Length > 0))
            {
                ((ErrorProviderControl)errProviders["Date"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTenderAcceptDateTime"));
                ((ErrorProviderControl)errProviders["Time"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTenderAcceptDateTime"));
                retVal = false;
            }

            // Custom Validation
            if (bDays)
            {   
                // Days must stand alone, so any date or time text next to it is an error on Days.
                if (date.Value.Length > 0 || txtTime.Text.Trim().Length > 0)
                {
                    ((ErrorProviderControl)errProviders["Days"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTenderAcceptDaysOnly"));
                    retVal = false;
                }
            }
           
            if (txtTime.Text.Trim().Length > 0)
            {
                // Only non-blank times are checked, but the untrimmed text is passed to IsTime.
                if (!TELVEVEL.Common.Validation.IsTime(txtTime.Text))
                {
                    ((ErrorProviderControl)errProviders["Time"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDTIncorrectTime"));
                    retVal = false;
                }
            }                                                        
						
			foreach(ErrorProviderControl eDop in errProviders.Values)
			{								
				// Errors are shown only after every custom error has been added, so they all
				// appear together.
				eDop.SetErrors();											
			}
			return retVal;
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
            this.lblTime = new System.Windows.Forms.Label();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.lblSG = new System.Windows.Forms.Label();
            this.txtDays = new System.Windows.Forms.TextBox();
            this.lblDate = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Name = "pnlControlPanel";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(16, 176);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(688, 23);
            this.lblTitle.TabIndex = 2;
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(608, 232);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(32, 23);
            this.lblTime.TabIndex = 3;
            this.lblTime.Text = "Час:";
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(648, 232);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(72, 20);
            this.txtTime.TabIndex = 4;
            this.txtTime.Text = "";
            // 
            // lblSG
            // 
            this.lblSG.Location = new System.Drawing.Point(24, 280);
            this.lblSG.Name = "lblSG";
            this.lblSG.Size = new System.Drawing.Size(256, 23);
            this.lblSG.TabIndex = 5;
            this.lblSG.Text = "или с брой дни от датата на обнародване в ДВ:";
            // 
            // txtDays
            // 
            this.txtDays.Location = new System.Drawing.Point(296, 280);
            this.txtDays.Name = "txtDays";
            this.txtDays.Size = new System.Drawing.Size(72, 20);
            this.txtDays.TabIndex = 6;
            this.txtDays.Text = "";
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(56, 232);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(56, 23);
            this.lblDate.TabIndex = 7;
            this.lblDate.Text = "До дата:";
            // 
            // TenderAcceptControl
            // 
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.txtDays);
            this.Controls.Add(this.lblSG);
            this.Controls.Add(this.txtTime);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblTitle);
            this.Name = "TenderAcceptControl";
            this.Size = new System.Drawing.Size(912, 368);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblTime, 0);
            this.Controls.SetChildIndex(this.txtTime, 0);
            this.Controls.SetChildIndex(this.lblSG, 0);
            this.Controls.SetChildIndex(this.txtDays, 0);
            this.Controls.SetChildIndex(this.lblDate, 0);
            this.ResumeLayout(false);
        }
		#endregion
        		
		public override void ControlLoad()
		{		
			// Init Height
			ControlHeight = 20;
           

			// Titlular
			Font LabelFontB = new Font(this.Font,FontStyle.Bold);
			// Measuring with a width of 700 wraps the title text, which gives the label the height
			// it needs.
			SizeF sz = g.MeasureString(lblTitle.Text, LabelFontB, 700);                            
			lblTitle.Font = LabelFontB;			
			lblTitle.Size = new Size(700,(int)sz.Height);
			lblTitle.Location = new Point(20,ControlHeight);
			ControlHeight += lblTitle.Height + 10;			
		
			
			rblType.Location = new Point(20, ControlHeight);
			ControlHeight += rblType.Height + 10;

            int wDate = 0;
            int hDate = 0;
			// To Date			
			if(lblDate.Text.Length > 0)
			{
				lblDate.Visible = true;						
				sz = g.MeasureString(lblDate.Text, this.Font);			
				lblDate.Size = new Size((int)sz.Width, (int)sz.Height);
				lblDate.Location = new Point(20, ControlHeight);

                wDate = (int)sz.Width;
                hDate = (int)sz.Height;
			}
			else
			{
				lblDate.Visible = false;
			}
			// The date control starts 30 px past the left edge plus the label width. When the
			// label is hidden, wDate stays 0 and the control sits at x = 30.
			date.Location = new Point(30 + wDate, ControlHeight);
			
			// The date row is at least 20 px tall.
			hDate = hDate < 20?20:hDate;

			// Time
            txtTime.Visible = true;
			lblTime.Visible = true;
			// The right edge of the time box is fixed at 720, and its label sits 10 px to the left
			// of it. A 72 px box gives timeX = 648.
			int timeX = 720 - txtTime.Width;
			txtTime.Location = new Point(timeX, ControlHeight);
			sz = g.MeasureString(lblTime.Text, this.Font);			
			lblTime.Size = new Size((int)sz.Width, (int)sz.Height);
			lblTime.Location = new Point(timeX - (int)sz.Width - 10, ControlHeight);

			// The row height is the largest of the date label, the 20 px minimum and the time
			// label.
			hDate = (int)sz.Height > hDate ? (int)sz.Height : hDate;
                        
			ControlHeight += hDate + 10;
											

			//Days
			sz = g.MeasureString(lblSG.Text, this.Font, 700);
			lblSG.Size = new Size((int)sz.Width + 10, (int)sz.Height);
			lblSG.Location = new Point(20, ControlHeight);

			// The days box is placed right after the padded label and 3 px above its top.
			txtDays.Location = new Point(20 + lblSG.Width, ControlHeight - 3);
			ControlHeight += lblSG.Height + 20;
                                                
			// BaseDraw is called after ControlHeight holds the full stacked height.
			BaseDraw();
		}
        	


		/// <summary>
		/// Each section is printed only if the one before it did not set IsClipped, and avHeight
		/// shrinks by each printed height.
		/// </summary>
		public override void Print(System.Drawing.Graphics g, System.Drawing.Point p, int width, int avHeight, int topOffset)
		{
			int wid = width - 2 * Offset;
			IsClipped = false;
			PrintHeight = 0;

			//Titlular
			int hT = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset,p.Y + Offset, wid, avHeight), LabelFontBold, ref IsClipped);
			PrintHeight += hT;
			avHeight -= hT;			

			if(!IsClipped)
			{
				//Type
				ArrayList values = new ArrayList();
				ArrayList checkedItems = new ArrayList();
				ArrayList labelItems = new ArrayList();
				foreach (DataRow r in typeTable.Rows)
				{
					values.Add(r["Value"]);

					// The checked entry is recorded as the index of its Value in values. IndexOf
					// returns the first match, so a repeated Value maps to its earlier position.
					if (rblType.Value == r["Key"].ToString())
						checkedItems.Add(values.IndexOf(r["Value"]));

					// Rows whose ID equals "TEXT" in any letter case are passed as label items.
					if(r["ID"].ToString().ToUpper().Equals("TEXT"))
						labelItems.Add(r["Value"]);
				}

				int hR = TELVEVEL.Common.Printing.PrintButtonList(g, new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, wid,avHeight), values, checkedItems, labelItems, ref IsClipped);
				PrintHeight += hR;
				avHeight -= hR;			
				if(!IsClipped)
				{
					//To Date
					StringBuilder build = new StringBuilder();
					
					if(lblDate.Text.Length > 0)
					{
						build.Append(lblDate.Text);
						build.Append(" ");
					}
					build.Append(TELVEVEL.Common.Utils.getPrintString(date.PrintValue.ToString()));
					int hD = TELVEVEL.Common.Printing.PrintString(g, build.ToString(), new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight,wid,avHeight), LabelFont, ref IsClipped);

					//Time
					StringBuilder build1 = new StringBuilder();
					build1.Append(lblTime.Text);
					build1.Append(" ");
					build1.Append(TELVEVEL.Common.Utils.getPrintString(txtTime.Text));
					SizeF sz = g.MeasureString(build1.ToString(), TextFont);
					// The time text is right-aligned to p.X + wid on the same line as the date.
					int xTime = p.X + wid - (int)sz.Width;
					int hT1 = TELVEVEL.Common.Printing.PrintString(g, build1.ToString(), new Rectangle(xTime, p.Y + Offset + PrintHeight,(int)sz.Width + Offset,avHeight), LabelFont, ref IsClipped);


					// Only the date height moves PrintHeight down; the time line shares that row.
					PrintHeight += hD;
					avHeight -= hD;			
					if(!IsClipped)
					{
						//Days
						StringBuilder build2 = new StringBuilder();
						build2.Append(lblSG.Text);
						build2.Append(" ");
						build2.Append(TELVEVEL.Common.Utils.getPrintString(txtDays.Text));
						int hDays = TELVEVEL.Common.Printing.PrintString(g, build2.ToString(), new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight,wid,avHeight), LabelFont, ref IsClipped);
						PrintHeight += hDays;
						avHeight -= hDays;			
					}
				}
			}
			
			// The bottom Offset is added only when something was printed. The border then starts
			// at topOffset.
			PrintHeight += PrintHeight > 0 ? Offset : 0;
			TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);			
		}
	}
}
