/*
 * Builds a form section with a title, a date and time, a yes/no choice, a price with currency, and
 * payment conditions, then moves its values in and out as string-keyed Hashtables, validates them,
 * prints them and lays them out. The constructor creates the designer controls, adds three custom
 * controls in code, and then applies display properties and field definitions. SetFields registers
 * one ErrorProviderControl per configured field in errProviders under the same key. ValidateData
 * runs each provider's own check and then cross-field rules, and shows all errors at the end.
 * Print draws the section block by block and stops early when output is clipped. ControlLoad
 * stacks the controls using text sizes measured with the Graphics passed to the constructor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using TELVEVEL.Common;
using NordaTro.CustomControls;
using System.Windows.Forms;

namespace NordaTro
{
	public class SpecificationsControl : BaseControl
	{
		private Label lblTitle;
		private Label lblHeaderText;
	    private Label lblDate;
	    private Label lblTime;
		/// <summary>
		/// Created in the constructor, not in InitializeComponent, together with yn and
		/// priceCurrency.
		/// </summary>
		private DateControl date;
		private TextBox txtTime;
        private System.Windows.Forms.Panel pnlLine;
		private System.Windows.Forms.Label lblYesNoTitle;
		private System.Windows.Forms.Label lblPrice;
		private System.Windows.Forms.TextBox txtPrice;
		private System.Windows.Forms.Label lblConditions;
		private System.Windows.Forms.TextBox txtConditions;
        private CurrencySelector priceCurrency;
        private YesNoGroup yn;
        /// <summary>
        /// Used only by ControlLoad to measure label text; Print receives its own Graphics
        /// parameter, which hides this field inside that method.
        /// </summary>
        private System.Drawing.Graphics g;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Field definitions keyed by "Date", "Time", "YesNo", "Price", "PriceCurr" and
        /// "Conditions"; GetData returns exactly the keys present here.
        /// </summary>
        private Hashtable htFields = new Hashtable();
        /// <summary>
        /// Set only when the "FullDateTime" property is "1"; it makes ValidateData require date and
        /// time together.
        /// </summary>
        private bool fullDateTime = false;

        /// <summary>
        /// InitializeComponent must run first so that the labels exist before SetProperties writes
        /// to them, and the three code-created controls must exist before SetFields wraps them in
        /// error providers.
        /// </summary>
        public SpecificationsControl(Graphics g,Hashtable htProperties,Hashtable htFields)
		{
			InitializeComponent();
	        this.g = g;

            this.date = new DateControl();
            this.date.TabStop = false;
            this.Controls.Add(this.date);
            // Index 0 brings the control to the front of the z-order, which is the same treatment
            // the designer controls get.
            this.Controls.SetChildIndex(this.date, 0);
            this.yn = new YesNoGroup();
            this.yn.showClearLink();
            this.yn.TabStop = false;
            this.Controls.Add(this.yn);
            this.Controls.SetChildIndex(this.yn, 0);
            this.priceCurrency = new CurrencySelector();
            this.priceCurrency.TabStop = false;
            this.Controls.Add(this.priceCurrency);
            this.Controls.SetChildIndex(this.priceCurrency, 0);

	        SetProperties(htProperties);
            SetFields(htFields);
         }

        /// <summary>
        /// A missing key leaves the designer text in place. The price and conditions labels are
        /// always rewritten: "ES_Specific" equal to "1" picks one wording, and any other value or
        /// no key picks the other. fullDateTime is only ever switched on here.
        /// </summary>
        private void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("Title"))
            {
                this.lblTitle.Text=htProperties["Title"].ToString();

            }
            if (htProperties.ContainsKey("HeaderText"))
            {
                this.lblHeaderText.Text = htProperties["HeaderText"].ToString();


            }
            if (htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString()=="1")
            {
                this.lblPrice.Text = "(ако да, посочете само с цифри) Цена:";
                this.lblConditions.Text = "Условия и начин на плащане:";
            }
            else
            {
                this.lblPrice.Text = "Ако да, цена (в цифри):";
                this.lblConditions.Text = "Условия и начин за плащане:";
            }

            if (htProperties.ContainsKey("FullDateTime") && htProperties["FullDateTime"].ToString()=="1")
            {
                this.fullDateTime = true;
            }

        }

        /// <summary>
        /// For each known key that is present, this applies the field's default value and creates a
        /// provider with Required = !Optional and the field's name, registered under the same key.
        /// A field that is absent gets no provider and no default.
        /// </summary>
        private void SetFields(Hashtable htFlds)
        {
            this.htFields = htFlds;
            FieldData fld;
            //Date
            if (htFields.ContainsKey("Date"))
            {
                fld = (TELVEVEL.Common.FieldData)htFields["Date"];

                // A null default leaves the control's current value unchanged.
                if (fld.DefValue != null)
                    date.Value = fld.DefValue;

                ErrorProviderControl dateErrProvider = new ErrorProviderControl(this, date);
                dateErrProvider.Required = (!fld.Optional);
                dateErrProvider.FieldName = (fld.Name);

                errProviders.Add("Date", dateErrProvider);
            }

            //Time
            if (htFields.ContainsKey("Time"))
            {
                fld = (TELVEVEL.Common.FieldData)htFields["Time"];

                if (fld.DefValue != null)
                    txtTime.Text = fld.DefValue;

                ErrorProviderControl timeErrProvider = new ErrorProviderControl(this, this.txtTime);
                timeErrProvider.Required = !fld.Optional;
                timeErrProvider.FieldName = (fld.Name);

                errProviders.Add("Time", timeErrProvider);
            }


            //Yes/No
            if (htFields.ContainsKey("YesNo"))
            {
                fld = (TELVEVEL.Common.FieldData)htFields["YesNo"];

                ErrorProviderControl ynErrProvider = new ErrorProviderControl(this, yn);
                ynErrProvider.Required = (!fld.Optional);
                ynErrProvider.FieldName = (fld.Name);
                errProviders.Add("YesNo", ynErrProvider);

                // The default is compared with the enum member's integer written as a string; any
                // other string, including null, leaves the group unselected.
                if(fld.DefValue==Convert.ToInt32(TELVEVEL.Common.YesNo.Yes).ToString()) yn.Value=TELVEVEL.Common.YesNo.Yes;
                if (fld.DefValue == Convert.ToInt32(TELVEVEL.Common.YesNo.No).ToString()) yn.Value = TELVEVEL.Common.YesNo.No;
            }

            //Price
            if (htFields.ContainsKey("Price"))
            {
                fld = (TELVEVEL.Common.FieldData)htFields["Price"];

                this.txtPrice.Text = fld.DefValue;

                ErrorProviderControl priceEP = new ErrorProviderControl(this,
                    this.txtPrice);
                priceEP.Decimal = true;
                priceEP.Required = !fld.Optional;
                priceEP.FieldName = (fld.Name);
                errProviders.Add("Price", priceEP);
            }
           
            //Currency
            if (htFields.ContainsKey("PriceCurr"))
            {
                // No default is applied to the currency, so the selector keeps its initial value.
                fld = (TELVEVEL.Common.FieldData)htFields["PriceCurr"];

                ErrorProviderControl priceCurrErrProvider = new ErrorProviderControl(this, this.priceCurrency);
                priceCurrErrProvider.Required = !fld.Optional;
                priceCurrErrProvider.FieldName = (fld.Name);
                errProviders.Add("PriceCurr", priceCurrErrProvider);
            }

            //Conditions
            if (htFields.ContainsKey("Conditions"))
            {
                fld = (TELVEVEL.Common.FieldData)htFields["Conditions"];

                this.txtConditions.Text = fld.DefValue;

                ErrorProviderControl conditionsEP = new ErrorProviderControl(this,
                    this.txtConditions);
                conditionsEP.Required = !fld.Optional;
                conditionsEP.FieldName = (fld.Name);
                errProviders.Add("Conditions", conditionsEP);
            }
        }
        

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components!=null)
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
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.pnlLine = new System.Windows.Forms.Panel();
            this.lblYesNoTitle = new System.Windows.Forms.Label();
            this.lblPrice = new System.Windows.Forms.Label();
            this.txtPrice = new System.Windows.Forms.TextBox();
            this.lblConditions = new System.Windows.Forms.Label();
            this.txtConditions = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Name = "pnlControlPanel";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(432, 16);
            this.lblTitle.TabIndex = 0;
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(8, 24);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Size = new System.Drawing.Size(432, 16);
            this.lblHeaderText.TabIndex = 1;
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(8, 40);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(40, 16);
            this.lblDate.TabIndex = 2;
            this.lblDate.Text = "Дата:";
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(280, 40);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(32, 16);
            this.lblTime.TabIndex = 3;
            this.lblTime.Text = "Час:";
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(312, 40);
            this.txtTime.MaxLength = 6;
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(72, 20);
            this.txtTime.TabIndex = 4;
            this.txtTime.Text = "";
            // 
            // pnlLine
            // 
            this.pnlLine.BackColor = System.Drawing.Color.Black;
            this.pnlLine.Location = new System.Drawing.Point(24, 232);
            this.pnlLine.Name = "pnlLine";
            this.pnlLine.Size = new System.Drawing.Size(800, 1);
            this.pnlLine.TabIndex = 10;
            // 
            // lblYesNoTitle
            // 
            this.lblYesNoTitle.Location = new System.Drawing.Point(8, 64);
            this.lblYesNoTitle.Name = "lblYesNoTitle";
            this.lblYesNoTitle.Size = new System.Drawing.Size(112, 16);
            this.lblYesNoTitle.TabIndex = 5;
            this.lblYesNoTitle.Text = "Платими документи";
            // 
            // lblPrice
            // 
            this.lblPrice.Location = new System.Drawing.Point(8, 80);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new System.Drawing.Size(136, 16);
            this.lblPrice.TabIndex = 6;
            this.lblPrice.Text = "Ако да, цена (посочете само цифри):";
            // 
            // txtPrice
            // 
            this.txtPrice.Location = new System.Drawing.Point(136, 80);
            this.txtPrice.MaxLength = 15;
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(72, 20);
            this.txtPrice.TabIndex = 7;
            this.txtPrice.Text = "";
            // 
            // lblConditions
            // 
            this.lblConditions.Location = new System.Drawing.Point(8, 104);
            this.lblConditions.Name = "lblConditions";
            this.lblConditions.Size = new System.Drawing.Size(160, 16);
            this.lblConditions.TabIndex = 8;
            this.lblConditions.Text = "Условия и начин за плащане:";
            // 
            // txtConditions
            // 
            this.txtConditions.Location = new System.Drawing.Point(16, 120);
            this.txtConditions.MaxLength = 4000;
            this.txtConditions.Multiline = true;
            this.txtConditions.Name = "txtConditions";
            this.txtConditions.Size = new System.Drawing.Size(408, 40);
            this.txtConditions.TabIndex = 9;
            this.txtConditions.Text = "";
            // 
            // SpecificationsControl
            // 
            this.Controls.Add(this.txtConditions);
            this.Controls.Add(this.lblConditions);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.lblPrice);
            this.Controls.Add(this.lblYesNoTitle);
            this.Controls.Add(this.pnlLine);
            this.Controls.Add(this.txtTime);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.lblTitle);
            this.Name = "SpecificationsControl";
            this.Size = new System.Drawing.Size(576, 168);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.Controls.SetChildIndex(this.lblDate, 0);
            this.Controls.SetChildIndex(this.lblTime, 0);
            this.Controls.SetChildIndex(this.txtTime, 0);
            this.Controls.SetChildIndex(this.pnlLine, 0);
            this.Controls.SetChildIndex(this.lblYesNoTitle, 0);
            this.Controls.SetChildIndex(this.lblPrice, 0);
            this.Controls.SetChildIndex(this.txtPrice, 0);
            this.Controls.SetChildIndex(this.lblConditions, 0);
            this.Controls.SetChildIndex(this.txtConditions, 0);
            this.ResumeLayout(false);

        }
		#endregion
		
		#region Data set / validate / get

		/// <summary>
		/// Only keys present in htData overwrite controls, and all other controls keep their
		/// current values. A YesNo value matching neither integer string leaves the selection as it
		/// was rather than clearing it.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			//Date
			if(htData.ContainsKey("Date"))
			{
				this.date.Value = htData["Date"].ToString();
			}
			//Time
			if(htData.ContainsKey("Time"))
			{
				this.txtTime.Text = htData["Time"].ToString();
			}
			//Yes/No
			if(htData.ContainsKey("YesNo"))
			{
                if (htData["YesNo"].ToString() == Convert.ToInt32(YesNo.Yes).ToString()) this.yn.Value = YesNo.Yes;
                if (htData["YesNo"].ToString() == Convert.ToInt32(YesNo.No).ToString()) this.yn.Value = YesNo.No;
			}
			//Price
			if(htData.ContainsKey("Price"))
			{
				this.txtPrice.Text = htData["Price"].ToString();
			}
			//Currency
			if(htData.ContainsKey("PriceCurr"))
			{
                this.priceCurrency.Value=htData["PriceCurr"].ToString();
			}
			//Conditions
			if(htData.ContainsKey("Conditions"))
			{
				this.txtConditions.Text = htData["Conditions"].ToString();
			}
		}

		/// <summary>
		/// Keys follow htFields, not htData, so a field with no definition is never returned even
		/// if it was set.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable ht=new Hashtable();

			if(this.htFields.ContainsKey("Date"))
				ht.Add("Date",date.Value);
			if(this.htFields.ContainsKey("Time"))
				ht.Add("Time",this.txtTime.Text);
			if(this.htFields.ContainsKey("YesNo"))
				ht.Add("YesNo",yn.Value==YesNo.NotSelected?"":Convert.ToInt32(yn.Value).ToString());
			if(this.htFields.ContainsKey("Price"))
				ht.Add("Price",this.txtPrice.Text);
			if(htFields.ContainsKey("PriceCurr"))
                ht.Add("PriceCurr",priceCurrency.Value);
			if(this.htFields.ContainsKey("Conditions"))
				ht.Add("Conditions",this.txtConditions.Text);

			return ht;
		}
		
		/// <summary>
		/// Every check runs without short-circuiting, so all fields collect their errors in one
		/// pass, and res ends false if any check failed.
		/// </summary>
		public override bool ValidateData()
		{
			bool res = true;

            //Validate Controls
            foreach (ErrorProviderControl errProvider in errProviders.Values)
            {
                // The providers' own checks (required, and decimal for the price) run before the
                // custom errors below are appended.
                if (!errProvider.Validate())
                    res = false;
            }			

            //Time
            if ((txtTime.Text.Trim().Length > 0) && (!Validation.IsTime(txtTime.Text)))
            {
                ((ErrorProviderControl)errProviders["Time"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDTIncorrectTime"));
                res = false;
            }

            // Exactly one of date and time being filled flags the empty one; both empty or both
            // filled passes this rule.
            if (fullDateTime)
            {
                if (this.date.Value.Length == 0 && this.txtTime.Text.Trim().Length > 0)
                {
                    ((ErrorProviderControl)errProviders["Date"]).AddCustomError(String.Format(TELVEVEL.Common.Resources.ResMan.GetString("errFldNotEmpty"), ((ErrorProviderControl)errProviders["Date"]).FieldName));
                    res = false;
                }

                if (this.date.Value.Length > 0 && this.txtTime.Text.Trim().Length == 0)
                {
                    ((ErrorProviderControl)errProviders["Time"]).AddCustomError(String.Format(TELVEVEL.Common.Resources.ResMan.GetString("errFldNotEmpty"), ((ErrorProviderControl)errProviders["Time"]).FieldName));
                    res = false;
                }
            }
	
			//YesNo
            if (this.yn.Value != YesNo.NotSelected)
            {

                //- Yes
                if (this.yn.Value == YesNo.Yes)
                {
                    if (this.txtPrice.Text.Trim().Length == 0)
                    {
                        ((ErrorProviderControl)errProviders["Price"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldYes"));
                        res = false;
                    }
                    if (this.txtConditions.Text.Trim().Length == 0)
                    {
                        ((ErrorProviderControl)errProviders["Conditions"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldYes"));
                        res = false;
                    }

                }
                //- No
                if (this.yn.Value == YesNo.No)
                {
                    if (this.txtPrice.Text.Trim().Length > 0)
                    {
                        ((ErrorProviderControl)errProviders["Price"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldNo"));
                        res = false;
                    }
                    if (this.txtConditions.Text.Trim().Length > 0)
                    {
                        ((ErrorProviderControl)errProviders["Conditions"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errFldNo"));
                        res = false;
                    }

                }

            }

            // Price and currency must be given together, whatever the yes/no choice; for example,
            // price "100" with an empty currency puts errCtrlPriceNoCurr on the currency provider.
            if (this.txtPrice.Text.Trim().Length > 0 && this.priceCurrency.Value.Equals(""))
            {
                ((ErrorProviderControl)errProviders["PriceCurr"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPriceNoCurr"));
                res = false;
            }
            if (this.txtPrice.Text.Trim().Length == 0 && !this.priceCurrency.Value.Equals(""))
            {
                ((ErrorProviderControl)errProviders["PriceCurr"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPriceNoPrice"));
                res = false;
            }
            // Errors are shown only after every custom error has been added, so each provider
            // displays its full list.
            foreach (ErrorProviderControl errProvider in errProviders.Values)
            {
                errProvider.SetErrors();
            }
			return res;
		}
		#endregion Data set / validate / get

		#region PRINT

		//PRINT
		public override void Print(Graphics g,Point P,int Width,int Height,int TopOffset)
		{
			// Y is the height still available and shrinks by each block's height; PrintHeight is
			// the running offset below P.Y+Offset. PrintString sets IsClipped when text does not
			// fit, and each block then finishes the frame and returns.
			int Y=Height;
			// Offset is subtracted as a margin on both the left and the right sides.
			int ControlWidth=Width-2*Offset;
			this.IsClipped=false;

			this.PrintHeight=0;
			int WidthWithoutRightInfo=ControlWidth;
	
			//Title Bold
			int DeltaHeight=TELVEVEL.Common.Printing.PrintString(g,this.lblTitle.Text,new System.Drawing.Rectangle(P.X+Offset,P.Y+Offset,WidthWithoutRightInfo,Y),this.LabelFontBold,ref this.IsClipped);
			this.PrintHeight+=DeltaHeight;
			Y-=DeltaHeight;
			if(this.IsClipped) {FinishPrint(g,P,Width,TopOffset);return;}
	
			//HeaderText Normal
			DeltaHeight=TELVEVEL.Common.Printing.PrintString(g,this.lblHeaderText.Text,new System.Drawing.Rectangle(P.X+Offset,P.Y+Offset+PrintHeight,WidthWithoutRightInfo,Y),this.LabelFont,ref this.IsClipped);
			this.PrintHeight+=DeltaHeight;
			Y-=DeltaHeight;
			if(this.IsClipped) {FinishPrint(g,P,Width,TopOffset);return;}

			//Date + Time
			System.Text.StringBuilder DT=new System.Text.StringBuilder();
            //date
            if (this.lblDate.Text.Length > 0)
            {
                DT.Append(lblDate.Text); DT.Append(" ");
            }
			DT.Append(Utils.getPrintString(this.date.PrintValue.ToString()));
			// Date and time share one row: only the date's height advances PrintHeight, and the
			// time's height is not added.
			DeltaHeight=TELVEVEL.Common.Printing.PrintString(g,DT.ToString(),new System.Drawing.Rectangle(P.X+Offset,P.Y+Offset+PrintHeight,ControlWidth,Y),this.LabelFont,ref this.IsClipped);
			//time
			System.Text.StringBuilder TS=new System.Text.StringBuilder();
			if(this.lblTime.Text.Length>0) {TS.Append(this.lblTime.Text);TS.Append(" ");TS.Append(Utils.getPrintString(this.txtTime.Text));}
			SizeF	widthTime=g.MeasureString(TS.ToString(),this.TextFont);
			// The time is right-aligned by its measured width; for example, with ControlWidth 700
			// and a measured width of 60, it starts at P.X+640.
			int TimePosX=P.X+ControlWidth-(int)widthTime.Width;
			TELVEVEL.Common.Printing.PrintString(g,TS.ToString(),new System.Drawing.Rectangle(TimePosX,P.Y+Offset+PrintHeight,(int)widthTime.Width+Offset,Y),this.LabelFont, ref this.IsClipped);
			this.PrintHeight+=DeltaHeight;
			Y-=DeltaHeight;
			if(this.IsClipped) {FinishPrint(g,P,Width,TopOffset);return;}

			//Line
			g.DrawLine( new Pen(this.BorderColor),P.X+Offset,P.Y+Offset+PrintHeight,P.X+Offset+ControlWidth,P.Y+Offset+PrintHeight);
			PrintHeight+=Offset;

			//Yes  No
			WidthWithoutRightInfo=ControlWidth;
			// The yes/no boxes are drawn GroupYesNoOffset from the right edge, and the title width
			// is reduced by that amount so the text does not run under them.
			TELVEVEL.Common.Printing.PrintYesNoGroup(g,new Point(P.X+Width-GroupYesNoOffset,P.Y+Offset+this.PrintHeight),this.yn.Value);
			WidthWithoutRightInfo=ControlWidth-this.GroupYesNoOffset;


			//Title
			DeltaHeight=TELVEVEL.Common.Printing.PrintString(g,this.lblYesNoTitle.Text,new System.Drawing.Rectangle(P.X+Offset,P.Y+Offset+PrintHeight,WidthWithoutRightInfo,Y),this.LabelFontBold,ref this.IsClipped);
			this.PrintHeight+=DeltaHeight;
			Y-=DeltaHeight;
			if(this.IsClipped) {FinishPrint(g,P,Width,TopOffset);return;}

			//Price
			System.Text.StringBuilder price=new System.Text.StringBuilder();
			price.Append(this.lblPrice.Text);price.Append(" ");price.Append(Utils.getPrintString(this.txtPrice.Text));
			// The price line joins the label, the value, three spaces, and then the currency label
			// and text.
			price.Append("   ");price.Append(this.priceCurrency.Label);
			price.Append(this.priceCurrency.CurrencyText);
			DeltaHeight=TELVEVEL.Common.Printing.PrintString(g,price.ToString(),new System.Drawing.Rectangle(P.X+Offset,P.Y+Offset+PrintHeight,ControlWidth,Y),this.LabelFont,ref this.IsClipped);
			this.PrintHeight+=DeltaHeight;
			Y-=DeltaHeight;
			if(this.IsClipped) {FinishPrint(g,P,Width,TopOffset);return;}

			//Conditions title
			DeltaHeight=TELVEVEL.Common.Printing.PrintString(g,this.lblConditions.Text,new System.Drawing.Rectangle(P.X+Offset,P.Y+Offset+PrintHeight,ControlWidth,Y),this.LabelFont,ref this.IsClipped);
			this.PrintHeight+=DeltaHeight;
			Y-=DeltaHeight;
			if(this.IsClipped) {FinishPrint(g,P,Width,TopOffset);return;}

			// This is the last block, so it needs no early return because FinishPrint follows in
			// either case.
			DeltaHeight=TELVEVEL.Common.Printing.PrintString(g,this.txtConditions.Text,new System.Drawing.Rectangle(P.X+Offset,P.Y+Offset+PrintHeight,ControlWidth,Y),this.TextFont,3,ref this.IsClipped);
			this.PrintHeight+=DeltaHeight;
			Y-=DeltaHeight;

			FinishPrint(g,P,Width,TopOffset);
		}

		/// <summary>
		/// Bottom padding of Offset is added only if something was printed. The frame starts at
		/// P.Y+TopOffset, so its height is PrintHeight minus TopOffset.
		/// </summary>
		private void FinishPrint(Graphics g,Point P,int Width,int TopOffset)
		{
			this.PrintHeight+=this.PrintHeight>0?Offset:0;
			TELVEVEL.Common.Printing.PrintRectangle(g,P.X,P.Y+TopOffset,Width,this.PrintHeight-TopOffset);
		}
		#endregion


		/// <summary>
		/// Controls are stacked from y=20 with a left margin of 20 and a right edge of 720 (20 plus
		/// LabelWidth 700), and ControlHeight accumulates into the final height before BaseDraw.
		/// Label texts are measured here, so SetProperties must already have run.
		/// </summary>
		public override void ControlLoad()
		{

			//ControlWidth
			int LabelWidth=700;
			
			//ControlHeight
			ControlHeight=20;

			//lblTitle
			Font NewFont=new Font(this.Font,FontStyle.Bold);
			SizeF SizeTitle=g.MeasureString(lblTitle.Text,NewFont,LabelWidth);
			this.lblTitle.Font=NewFont;
			this.lblTitle.Size=new Size(LabelWidth,(int)SizeTitle.Height);
			this.lblTitle.Location=new Point(20,ControlHeight);
			ControlHeight+=this.lblTitle.Height+10;

			//lblHeaderText
			NewFont=new Font(this.Font,FontStyle.Regular);
			SizeF SizeHeaderText=g.MeasureString(lblHeaderText.Text,NewFont,LabelWidth);
			this.lblHeaderText.Font=NewFont;
			// The header label is sized to its measured width plus 10, while the title spans the
			// full LabelWidth.
			this.lblHeaderText.Size=new Size((int)SizeHeaderText.Width+10,(int)SizeHeaderText.Height);
			this.lblHeaderText.Location=new Point(20,ControlHeight);
			ControlHeight+=this.lblHeaderText.Height+10;

			//lblDate
			SizeF SizeDate=g.MeasureString(lblDate.Text,this.Font);
			this.lblDate.Size=new Size((int)SizeDate.Width,(int)SizeDate.Height);
			this.lblDate.Location=new Point(20,ControlHeight);
            // The date control sits right after the measured label, and the row height is taken
            // from txtTime.
            this.date.Location = new Point(20 + (int)SizeDate.Width, ControlHeight);

			//txtTime
			int TimePosX=720-this.txtTime.Width;
			this.txtTime.Location=new Point(TimePosX,ControlHeight);
			//lblTime
			SizeF SizeTime=g.MeasureString(lblTime.Text,this.Font);
			this.lblTime.Size=new Size((int)SizeTime.Width,(int)SizeTime.Height);
			this.lblTime.Location=new Point(TimePosX-(int)SizeTime.Width,ControlHeight);		

			ControlHeight+=txtTime.Height+10;

			//Line
			this.pnlLine.Width=LabelWidth;
			this.pnlLine.Location=new Point(20,ControlHeight);

			//YesNo Title
			Font BoldFont=new Font(this.Font,FontStyle.Bold);
			SizeF SizeTitleYesNo=g.MeasureString(lblYesNoTitle.Text,BoldFont,LabelWidth);
			this.lblYesNoTitle.Font=BoldFont;
			this.lblYesNoTitle.Size=new Size(LabelWidth,(int)SizeTitleYesNo.Height);
			// The title and the yes/no group both sit 10 below the line, and the +20 below covers
			// that gap plus 10 of spacing.
			this.lblYesNoTitle.Location=new Point(20,ControlHeight+10);
			//Yes/No
			int YesNoPosX=720-yn.Width;
			this.yn.Location=new Point(YesNoPosX,ControlHeight+10);
			
			ControlHeight+=this.lblYesNoTitle.Height+20;

			//Price
			SizeF PriceSize=this.g.MeasureString(lblPrice.Text,NewFont);
			this.lblPrice.Font=NewFont;
			this.lblPrice.Size=new Size((int)PriceSize.Width+10,(int)PriceSize.Height);
			this.lblPrice.Location=new Point(20,ControlHeight);
			this.txtPrice.Location=new Point(20+lblPrice.Width,ControlHeight);
			//Currency
			int CurrencyPosX = 390; 
			this.priceCurrency.Location=new Point(CurrencyPosX,ControlHeight);

			ControlHeight+=lblPrice.Height+10;

			//Conditions Title
			SizeF SizeConditions=g.MeasureString(lblConditions.Text,NewFont,LabelWidth);
			this.lblConditions.Font=NewFont;
			this.lblConditions.Size=new Size((int)SizeConditions.Width+10,(int)SizeConditions.Height);
			this.lblConditions.Location=new Point(20,ControlHeight);
			ControlHeight+=this.lblConditions.Height;

			//Conditions textbox
			this.txtConditions.Size=new Size(LabelWidth,48);
			this.txtConditions.Location=new Point(20,ControlHeight);
			ControlHeight+=this.txtConditions.Height+10;
			// This adds an extra 20 px of bottom padding beyond the usual 10 px gap.
			ControlHeight+=20;
			this.BaseDraw( );
	    }
	  
	}
}
