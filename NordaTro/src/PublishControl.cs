/*
 * Shows and checks where a notice was published: a number with a date, and a three-part number
 * held in a ROPNumber control, with labels on each. The constructor adds the DateControl and
 * ROPNumber children, applies the properties table and then the fields table. That order matters
 * because SetFields reads allowLetters, maxLength and ROPNoRequired. SetData and GetData move
 * values keyed by field name, and GetData returns only the keys listed in htFields. ValidateData
 * runs the error providers, adds cross-field errors and then shows them all. ControlLoad (screen)
 * and Print (page) both lay the same parts out top to bottom, skipping the groups that have no
 * fields.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using TELVEVEL.Common;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class PublishControl : BaseControl
	{
		#region Members

		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.Label lblAddText;
		private System.Windows.Forms.Label lblOr;
		private System.Windows.Forms.Label lblSubTitle;
		private System.Windows.Forms.Label lblSGNumber;
		private System.Windows.Forms.TextBox txtSGNumber;
		private System.Windows.Forms.Label lblROPNumber;

		/// <summary>
		/// Graphics supplied by the constructor, used only in ControlLoad to measure label text
		/// before sizing the labels.
		/// </summary>
		private System.Drawing.Graphics g;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Field definitions kept from the constructor; GetData uses their keys to decide which
		/// values to return.
		/// </summary>
		private Hashtable htFields = new Hashtable();

		private DateControl date;
		private ROPNumber ropNumber ;

		/// <summary>
		/// Upper bound for the number; 0 turns off the range check in ValidateData.
		/// </summary>
		private int numberLimit = 0;
		/// <summary>
		/// 0 leaves the text box's designer MaxLength of 4000 in place.
		/// </summary>
		private int maxLength = 0;
		private bool allowLetters = false;
		private bool ROPNoRequired = false;

		/// <summary>
		/// Both start true; SetFields clears each one when none of its field keys are present, and
		/// ControlLoad and Print then hide or skip that group.
		/// </summary>
		private bool hasROPNumber = true;
		private bool hasSGNumber = true;

		#endregion Members

		#region Constructors

		public PublishControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			this.InitializeComponent();
			this.g = g;

			this.date = new DateControl();
			this.date.TabStop = false;
			this.Controls.Add(this.date);
			// Index 0 puts the new child at the front of the z-order, above the designer-created
			// labels.
			this.Controls.SetChildIndex(this.date, 0);

			this.ropNumber = new ROPNumber();
			this.Controls.Add(this.ropNumber);
			this.Controls.SetChildIndex(this.ropNumber, 0);

			this.SetProperties(htProperties);
			this.SetFields(htFields);
		}

		#endregion Constructors

		#region Class methods

		#region Init

		/// <summary>
		/// Absent keys leave the designer defaults and the field initialisers unchanged.
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
			if(htProperties.ContainsKey("Title"))
			{
				this.lblTitle.Text = htProperties["Title"].ToString();
			}
			if(htProperties.ContainsKey("SubTitle"))
			{
				this.lblSubTitle.Text = htProperties["SubTitle"].ToString();
			}
			if(htProperties.ContainsKey("ROPNumberText"))
			{
				this.lblROPNumber.Text = htProperties["ROPNumberText"].ToString();
			}
			if(htProperties.ContainsKey("NumberLimit"))
			{
				// int.Parse throws if the value is not an integer, so a bad NumberLimit or
				// MaxLength stops construction.
				this.numberLimit = int.Parse(htProperties["NumberLimit"].ToString());
			}
			if(htProperties.ContainsKey("MaxLength"))
			{
				this.maxLength = int.Parse(htProperties["MaxLength"].ToString());
			}
			// Only the exact string "1" turns the flag on; any other value leaves it false.
			if(htProperties.ContainsKey("AllowLetters")
				&& htProperties["AllowLetters"].ToString().Equals("1"))
			{
				this.allowLetters = true;
			}
			if(htProperties.ContainsKey("ROPNumberRequired")
				&& htProperties["ROPNumberRequired"].ToString().Equals("1"))
			{
				this.ROPNoRequired = true;
			}
		}

		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;

			// The number-and-date group is dropped only when both keys are missing, so a date
			// field alone still shows the number text box.
			if(!htFields.ContainsKey("SGNumber") && !htFields.ContainsKey("Date"))
			{
				this.hasSGNumber = false;
			}
			if(htFields.ContainsKey("SGNumber"))
			{		
				FieldData fldData = (FieldData)htFields["SGNumber"];

				if(fldData.DefValue != null)
				{
					this.txtSGNumber.Text = fldData.DefValue;
				}
				
				// Without AllowLetters the provider also requires an integer; the 1..numberLimit
				// range is checked separately in ValidateData.
				ErrorProviderControl errPrv = new ErrorProviderControl(this, txtSGNumber);
				errPrv.Required = !fldData.Optional;
				
                if (!allowLetters) 
				{
					errPrv.Integer = true;
				}              
				
                errPrv.FieldName = fldData.Name;
				this.errProviders.Add("SGNumber", errPrv);

				if(this.maxLength > 0)
				{
					this.txtSGNumber.MaxLength = this.maxLength;
				}
			}
			if(htFields.ContainsKey("Date"))
			{		
				FieldData fldData = (FieldData)htFields["Date"];

				if(fldData.DefValue != null)
				{
					// The date default is passed to the control as the same string type as the
					// text box default.
					this.date.Value = fldData.DefValue;
				}

				ErrorProviderControl errPrv = new ErrorProviderControl(this, date);
				errPrv.Required = !fldData.Optional;
				errPrv.FieldName = fldData.Name;
				this.errProviders.Add("Date", errPrv);
			}

			//ROP number
			if(!htFields.ContainsKey("Number1") && !htFields.ContainsKey("Number2") && !htFields.ContainsKey("Number3"))
			{
				this.hasROPNumber = false;
			}
			if(htFields.ContainsKey("Number1"))
			{		
				FieldData fldData = (FieldData)htFields["Number1"];

				if(fldData.DefValue != null)
				{
					this.ropNumber.Number1 = fldData.DefValue;
				}
			}

			if(htFields.ContainsKey("Number2"))
			{		
				FieldData fldData = (FieldData)htFields["Number2"];

				if(fldData.DefValue != null)
				{
					this.ropNumber.Number2 = fldData.DefValue;
				}
			}

			if(htFields.ContainsKey("Number3"))
			{		
				FieldData fldData = (FieldData)htFields["Number3"];

				if(fldData.DefValue != null)
				{
					this.ropNumber.Number3 = fldData.DefValue;
				}
			}

			// This provider is added even when no NumberN key exists. Its Required flag comes from
			// the ROPNumberRequired property, not from any field's Optional flag.
			ErrorProviderControl errPrv1 = new ErrorProviderControl(this, ropNumber);
			errPrv1.Required = this.ROPNoRequired;
			errPrv1.FieldName = "Уникален номер";
			this.errProviders.Add("ROPNumber", errPrv1);

		}
 
		#endregion

		#region Data methods

		/// <summary>
		/// Only keys present in htData are written; the other controls keep their current values.
		/// </summary>
		public override void SetData(System.Collections.Hashtable htData)
		{
			if(htData.ContainsKey("Date"))
			{
				this.date.Value = htData["Date"].ToString();
			}
			if(htData.ContainsKey("SGNumber"))
			{
				this.txtSGNumber.Text = htData["SGNumber"].ToString();
			}
			if(htData.ContainsKey("Number1"))
			{
				this.ropNumber.Number1 = htData["Number1"].ToString();
			}
			if(htData.ContainsKey("Number2"))
			{
				this.ropNumber.Number2 = htData["Number2"].ToString();
			}
			if(htData.ContainsKey("Number3"))
			{
				this.ropNumber.Number3 = htData["Number3"].ToString();
			}
		}

		/// <summary>
		/// A value is returned only if its key was defined in htFields, even when the control holds
		/// text.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();

			if(htFields.ContainsKey("Date"))
			{
				htData.Add("Date", this.date.Value);
			}
			if(htFields.ContainsKey("SGNumber"))
			{
				htData.Add("SGNumber", this.txtSGNumber.Text);
			}
			if(htFields.ContainsKey("Number1"))
			{
				htData.Add("Number1", this.ropNumber.Number1);
			}
			if(htFields.ContainsKey("Number2"))
			{
				htData.Add("Number2", this.ropNumber.Number2);
			}
			if(htFields.ContainsKey("Number3"))
			{
				htData.Add("Number3", this.ropNumber.Number3);
			}

			return htData;
		}
      
        /// <summary>
        /// Every check runs even after one fails, so all errors are collected and shown together;
        /// the result is false if any check failed.
        /// </summary>
        public override bool ValidateData()
		{
			bool ret = true;

			//error providers validation
			ErrorProviderControl epc;
			foreach(Object obj in this.errProviders.Values)
			{
				epc = (ErrorProviderControl)obj;
				if (!epc.Validate()) 
				{
					ret = false;
				}
			}

			//SGNumber ckeck
			if(this.hasSGNumber)
			{
				if(this.numberLimit > 0)
				{
					// The range check runs only for non-blank integer text; blank or non-numeric
					// text is left to the providers. Example with numberLimit 500: "0" and "600"
					// fail, "250" passes.
					if(this.txtSGNumber.Text.Trim().Length > 0 && (TELVEVEL.Common.Validation.IsInteger(this.txtSGNumber.Text) &&
						(int.Parse(this.txtSGNumber.Text) < 1 || int.Parse(this.txtSGNumber.Text) > this.numberLimit)))
					{
						((ErrorProviderControl)this.errProviders["SGNumber"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errNumberLimit"),this.numberLimit) );
						ret = false;
					}
				}
				// The number and the date must both be filled or both empty, because && binds
				// tighter than ||. Example: number "12" with an empty date gives the error. If
				// there is no SGNumber provider, the error goes to the Date provider.
				if(this.txtSGNumber.Text.Trim().Length > 0 && this.date.Value.Length == 0 
					|| this.txtSGNumber.Text.Trim().Length == 0 && this.date.Value.Length > 0)
				{
					((ErrorProviderControl)(this.errProviders["SGNumber"] ?? this.errProviders["Date"])).AddCustomError( TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPublishSGN"));
					ret = false;
				}
			}

			//ROP number check
			if(this.hasROPNumber)
			{
				// Several ROP errors can pile up: a required number that is only partly filled
				// fails here and again at the partial-value check below.
				if(this.ROPNoRequired && !this.ropNumber.HasFullValue)
				{
					((ErrorProviderControl)this.errProviders["ROPNumber"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errFldNotEmpty"),"Уникален номер"));
					ret = false;
				}
				if(this.ropNumber.HasValue && !this.ropNumber.IsValid)
				{
					((ErrorProviderControl)this.errProviders["ROPNumber"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPublishROPNoFormat")));
					ret = false;
				}
				
				if(this.ropNumber.HasValue && !this.ropNumber.HasFullValue)
				{
					((ErrorProviderControl)this.errProviders["ROPNumber"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPublishROPNo")));
					ret = false;
				}
			}
			
			//validate again all errprov to show custom errors
			foreach(Object obj in this.errProviders.Values)
			{
				epc = (ErrorProviderControl)obj;
				epc.SetErrors();
			}
			return ret;
		}

		#endregion Data methods

		#region Form methods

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

		#endregion Form methods

		#region Control methods

		/// <summary>
		/// ControlHeight grows as each part is placed. Example with a top border and a 13-pixel
		/// title: 10 + 10 = 20, then the title sits at y = 20 and the height becomes 43.
		/// </summary>
		public override void ControlLoad()
		{
			this.ControlHeight = 10;

            // The extra 10 pixels are a top margin, added only when the border style draws a top
            // edge.
            if (this.PanelBorderStyle != PanelBorder.NoBottomTop && this.PanelBorderStyle != PanelBorder.NoTop) this.ControlHeight += 10;
			
			// Measuring with width 700 gives the wrapped height, so long titles take more lines
			// while the label width stays fixed at 700.
			Font titleFont = new Font(this.Font, FontStyle.Bold);
			Font italicFont = new Font(this.Font, FontStyle.Italic);

			//title label
			SizeF titleSize = this.g.MeasureString(this.lblTitle.Text,titleFont,700);
			this.lblTitle.Font = titleFont;
			this.lblTitle.Size = new Size(700, (int)titleSize.Height);
			this.lblTitle.Location = new Point(20, this.ControlHeight);
			this.ControlHeight = this.ControlHeight + this.lblTitle.Height + 10;

			if(this.hasSGNumber)
			{
				// Number label, text box, date label and date picker share one row, each placed at
				// the right edge of the one before, using their designer widths.
				int x = 20;
				this.lblSGNumber.Location = new Point(x, this.ControlHeight);
				x = x + this.lblSGNumber.Width;
				this.txtSGNumber.Location = new Point(x, this.ControlHeight);
				x = x + this.txtSGNumber.Width;
				this.lblDate.Location = new Point(x, this.ControlHeight);
				x = x + this.lblDate.Width;
				this.date.Location = new Point(x, this.ControlHeight);
				// 23 is the row height, plus a 10-pixel gap.
				this.ControlHeight = this.ControlHeight + 23 + 10; //textbox height

				SizeF addTextSize = this.g.MeasureString(this.lblAddText.Text,italicFont,700);
				this.lblAddText.Font = italicFont;
				this.lblAddText.Size = new Size(700, (int)addTextSize.Height);
				this.lblAddText.Location = new Point(20, this.ControlHeight);
				this.ControlHeight = this.ControlHeight + this.lblAddText.Height + 10;
			}
			else
			{
				this.lblSGNumber.Visible = false;
				this.txtSGNumber.Visible = false;
				this.lblDate.Visible = false;
				this.date.Visible = false;
				this.lblAddText.Visible = false;
			}

			if(this.hasSGNumber && this.hasROPNumber)
			{
				// The "or" label appears only between the two groups when both are shown.
				this.lblOr.Location = new Point(60, this.ControlHeight);
				this.ControlHeight = this.ControlHeight + 23;
			}
			else
			{
				this.lblOr.Visible = false;
			}


			if(this.hasROPNumber)
			{
				//subtitle label
				if(this.lblSubTitle.Text.Length > 0)
				{
					SizeF subTitleSize = this.g.MeasureString(this.lblSubTitle.Text,titleFont,700);
					this.lblSubTitle.Font = titleFont;
					this.lblSubTitle.Size = new Size(700, (int)subTitleSize.Height);
					this.lblSubTitle.Location = new Point(20, this.ControlHeight);
					this.ControlHeight = this.ControlHeight + this.lblSubTitle.Height + 10;
				}
				
				int x1 = 20;
				// With empty label text, the ROPNumber control moves to x = 20 instead of
				// following the label.
				if(this.lblROPNumber.Text.Length > 0)
				{
					this.lblROPNumber.Location = new Point(x1, this.ControlHeight);
					x1 = x1 + this.lblROPNumber.Width;
				}
				this.ropNumber.Location = new Point(x1, this.ControlHeight);
				this.ControlHeight = this.ControlHeight + 23;
			}
			else
			{
				this.lblSubTitle.Visible = false;
				this.lblROPNumber.Visible = false;
				this.ropNumber.Visible = false;
			}
			
			this.ControlHeight = this.ControlHeight + 10;
            // Bottom margin, the counterpart of the top-border check at the start.
            if (this.PanelBorderStyle != PanelBorder.NoBottomTop && this.PanelBorderStyle != PanelBorder.NoBottom) this.ControlHeight += 10;    	
			
  
			//erase background because clip region could be s mall
			this.BaseDraw();
		}

		#endregion Control methods

		#region Print methods

		/// <summary>
		/// The page version follows the ControlLoad order. Each PrintString returns the height
		/// used; that adds to PrintHeight and is taken off avHeight, so the next line starts below
		/// it in the space left.
		/// </summary>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			// Text is inset by Offset on both sides.
			int w = width - 2 * this.Offset;

			//draw overflow
			this.IsClipped = false;
            this.PrintHeight = 0;

			//title label
			int h = Printing.PrintString(g, this.lblTitle.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset, w, avHeight), this.LabelFontBold, ref this.IsClipped);
            this.PrintHeight += h;
			avHeight = avHeight - h;

			// When a line is clipped, the method returns at once with IsClipped still true, and
			// the closing rectangle is not drawn.
			if(this.IsClipped)
			{
				return;
			}

			if(this.hasSGNumber)
			{
				// Labels and values are joined into one string, so the row wraps as a single
				// paragraph instead of keeping the screen columns.
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append(this.lblSGNumber.Text);
				sb.Append(" ");
				sb.Append(Utils.getPrintString(this.txtSGNumber.Text));
				sb.Append(" ");
				sb.Append(this.lblDate.Text);
				sb.Append(" ");
				sb.Append(Utils.getPrintString(this.date.PrintValue.ToString()));
				int h1 = Printing.PrintString(g, sb.ToString(), new Rectangle(p.X + this.Offset, p.Y + this.Offset + this.PrintHeight, w, avHeight), this.LabelFont, ref this.IsClipped);
                this.PrintHeight += h1;
				avHeight = avHeight - h1;
			
				if(this.IsClipped)
				{
					return;
				}

				int h2 = Printing.PrintString(g, this.lblAddText.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset + this.PrintHeight, w, avHeight), this.LabelFont, ref this.IsClipped);
                this.PrintHeight += h2;
				avHeight = avHeight - h2;

				if(this.IsClipped)
				{
					return;
				}
			}

			if(this.hasSGNumber && this.hasROPNumber)
			{
				//lblOr

				int h1 = Printing.PrintString(g, this.lblOr.Text, new Rectangle(p.X + 4 * this.Offset, p.Y + this.Offset + this.PrintHeight, w, avHeight), this.LabelFont, ref this.IsClipped);
                this.PrintHeight += h1;
				avHeight = avHeight - h1;
			
				if(this.IsClipped)
				{
					return;
				}
			}

			if(this.hasROPNumber)
			{
				//subtitle label
				if(this.lblSubTitle.Text.Length > 0)
				{
                    int hSub = Printing.PrintString(g, this.lblSubTitle.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset + this.PrintHeight, w, avHeight), this.LabelFontBold, ref this.IsClipped);
                    this.PrintHeight += hSub;
					avHeight = avHeight - hSub;

					if(this.IsClipped)
					{
						return;
					}
				}

				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				//lbl lblROPNumber
				if(this.lblROPNumber.Text.Length > 0)
				{
					sb.Append(this.lblROPNumber.Text);
					sb.Append(" ");
				}
				sb.Append(Utils.getPrintString(this.ropNumber.PrintValue.ToString()));
                int h1 = Printing.PrintString(g, sb.ToString(), new Rectangle(p.X + this.Offset, p.Y + this.Offset + this.PrintHeight, w, avHeight), this.LabelFont, ref this.IsClipped);
                this.PrintHeight += h1;
				avHeight = avHeight - h1;
			
				if(this.IsClipped)
				{
					return;
				}
			}

            // A bottom offset is added only if something was printed.
            this.PrintHeight += this.PrintHeight > 0 ? this.Offset : 0;

			//draw rectangle around control
            Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);
		}

		#endregion Print methods

		#endregion Class methods

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblSGNumber = new System.Windows.Forms.Label();
			this.lblDate = new System.Windows.Forms.Label();
			this.txtSGNumber = new System.Windows.Forms.TextBox();
			this.lblAddText = new System.Windows.Forms.Label();
			this.lblOr = new System.Windows.Forms.Label();
			this.lblSubTitle = new System.Windows.Forms.Label();
			this.lblROPNumber = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pnlControlPanel
			// 
			this.pnlControlPanel.Name = "pnlControlPanel";
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(24, 192);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(712, 16);
			this.lblTitle.TabIndex = 2;
			this.lblTitle.Text = "В \"Официален вестник\" на Европейския съюз или в \"Държавен вестник\" на Република България (когато е приложимо)";
			// 
			// lblSGNumber
			// 
			this.lblSGNumber.Location = new System.Drawing.Point(24, 232);
			this.lblSGNumber.Name = "lblSGNumber";
			this.lblSGNumber.Size = new System.Drawing.Size(40, 16);
			this.lblSGNumber.TabIndex = 3;
			this.lblSGNumber.Text = "номер:";
			// 
			// lblDate
			// 
			this.lblDate.Location = new System.Drawing.Point(224, 232);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(24, 16);
			this.lblDate.TabIndex = 4;
			this.lblDate.Text = "от:";
			// 
			// txtSGNumber
			// 
			this.txtSGNumber.Location = new System.Drawing.Point(72, 232);
			this.txtSGNumber.MaxLength = 4000;
			this.txtSGNumber.Name = "txtSGNumber";
			this.txtSGNumber.TabIndex = 5;
			this.txtSGNumber.Text = "";
			// 
			// lblAddText
			// 
			this.lblAddText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
			this.lblAddText.Location = new System.Drawing.Point(24, 264);
			this.lblAddText.Name = "lblAddText";
			this.lblAddText.Size = new System.Drawing.Size(416, 16);
			this.lblAddText.TabIndex = 6;
			this.lblAddText.Text = "(посочва се датата на публикуването на обявлението в ел.страница на ОВ/ДВ)";
			// 
			// lblOr
			// 
			this.lblOr.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
			this.lblOr.Location = new System.Drawing.Point(144, 296);
			this.lblOr.Name = "lblOr";
			this.lblOr.Size = new System.Drawing.Size(40, 16);
			this.lblOr.TabIndex = 7;
			this.lblOr.Text = "и/или";
			// 
			// lblSubTitle
			// 
			this.lblSubTitle.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lblSubTitle.Location = new System.Drawing.Point(24, 328);
			this.lblSubTitle.Name = "lblSubTitle";
			this.lblSubTitle.Size = new System.Drawing.Size(240, 16);
			this.lblSubTitle.TabIndex = 8;
			this.lblSubTitle.Text = "В Регистъра на обществените поръчки";
			// 
			// lblROPNumber
			// 
			this.lblROPNumber.Location = new System.Drawing.Point(24, 368);
			this.lblROPNumber.Name = "lblROPNumber";
			this.lblROPNumber.Size = new System.Drawing.Size(100, 16);
			this.lblROPNumber.TabIndex = 9;
			this.lblROPNumber.Text = "уникален номер:";
			// 
			// PublishControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblROPNumber,
																		  this.lblSubTitle,
																		  this.lblOr,
																		  this.lblAddText,
																		  this.txtSGNumber,
																		  this.lblDate,
																		  this.lblSGNumber,
																		  this.lblTitle});
			this.Name = "PublishControl";
			this.Size = new System.Drawing.Size(888, 416);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblSGNumber, 0);
			this.Controls.SetChildIndex(this.lblDate, 0);
			this.Controls.SetChildIndex(this.txtSGNumber, 0);
			this.Controls.SetChildIndex(this.lblAddText, 0);
			this.Controls.SetChildIndex(this.lblOr, 0);
			this.Controls.SetChildIndex(this.lblSubTitle, 0);
			this.Controls.SetChildIndex(this.lblROPNumber, 0);
			this.ResumeLayout(false);
		}

		#endregion Component Designer generated code
	}
}
