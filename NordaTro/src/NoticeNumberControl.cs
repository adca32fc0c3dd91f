/*
 * Shows a ROPNumber input under a title and an optional header label, as one form section driven
 * by two hashtables. The constructor builds the designer labels and adds the number control. It
 * then applies display properties before field definitions, so the required flag and the number
 * format are set before the error provider is built. The field definitions decide whether the
 * number travels as one "Number" value or as separate "Number1" to "Number3" parts, and SetData,
 * GetData and SetFields all follow that split. ControlLoad and Print stack the same three items
 * from top to bottom.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

using NordaTro.CustomControls;

namespace NordaTro
{
	public class NoticeNumberControl : BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// Supplied by the caller; ControlLoad measures label text on it, so it must still be
		/// usable when layout runs.
		/// </summary>
		private System.Drawing.Graphics g;
		private NordaTro.CustomControls.ROPNumber ropNumber;
		private System.Windows.Forms.Label lblHeaderText;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Replaced by the caller's definitions in SetFields; its keys, not the data given to
		/// SetData, decide which entries GetData returns.
		/// </summary>
		private Hashtable htFields = new Hashtable();			
		/// <summary>
		/// First set from the "ROPNumberRequired" property, then overwritten from the "Number"
		/// field's Optional flag when that field is defined; ValidateData reads the final value.
		/// </summary>
		private bool isRequired = false ;
		/// <summary>
		/// Inserted into the validation messages; SetFields replaces it with the "Number" field's
		/// name when that field is defined.
		/// </summary>
		private string fldName = "Уникален номер в РОП";
		
		public NoticeNumberControl(Graphics g , Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();
			
			ropNumber = new ROPNumber();
			this.Controls.Add(ropNumber);
			// Index 0 puts the number control at the front of the child order, ahead of the
			// designer labels.
			this.Controls.SetChildIndex(ropNumber, 0);	
			this.g = g;
			
			// Properties go first because SetFields reads isRequired, which SetProperties may
			// already have set.
			SetProperties(htProperties);
			SetFields(htFields);
		}
		
		private void SetProperties(Hashtable htProperties)
		{
			if(htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}
			if(htProperties.ContainsKey("HeaderText"))
			{
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			}
			// Only the exact string "1" counts as true; any other value keeps the default false.
			if(htProperties.ContainsKey("ROPNumberRequired") && htProperties["ROPNumberRequired"].ToString().Equals("1"))
			{
				this.isRequired = true ;
			}
			if(htProperties.ContainsKey("SSI_REG") && htProperties["SSI_REG"].ToString().Equals("1"))
			{
				ropNumber.SetFormat(NumberFormat.SSIFormat);
			}
		}
		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;
			FieldData fld ;	
			
			// An error provider is registered under "ROPNumber" whichever key layout is used;
			// ValidateData looks it up by that key.
			ErrorProviderControl errPrv = new ErrorProviderControl(this, ropNumber);
			errPrv.Required = isRequired;
			// A single "Number" field takes precedence; the three parts are read only when it is
			// absent, so a definition with both layouts uses the full value alone.
			if(htFields.ContainsKey("Number"))
			{
				fld = (FieldData) htFields["Number"] ;
				if(fld.DefValue != null)
					ropNumber.FullValue = fld.DefValue;
				this.isRequired = !fld.Optional ;
				this.fldName = fld .Name ;
			}		
			else
			{
				if(htFields.ContainsKey("Number1"))
				{
					fld = (FieldData) htFields["Number1"] ;
					if(fld.DefValue != null)
						ropNumber.Number1 = fld.DefValue;
				}		
				if(htFields.ContainsKey("Number2"))
				{
					fld = (FieldData) htFields["Number2"] ;
					if(fld.DefValue != null)
						ropNumber.Number2 = fld.DefValue;
				}		
				if(htFields.ContainsKey("Number3"))
				{
					fld = (FieldData) htFields["Number3"] ;
					if(fld.DefValue != null)
						ropNumber.Number3 = fld.DefValue;
				}		
			}
			errPrv.FieldName = fldName;
			// Hashtable.Add throws when the key already exists, so SetFields can run only once per
			// instance.
			errProviders.Add("ROPNumber", errPrv);
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(12, 180);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(408, 16);
			this.lblTitle.TabIndex = 0;
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(12, 221);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.Size = new System.Drawing.Size(822, 16);
			this.lblHeaderText.TabIndex = 2;
			// 
			// NoticeNumberControl
			// 
			this.Controls.Add(this.lblHeaderText);
			this.Controls.Add(this.lblTitle);
			this.Name = "NoticeNumberControl";
			this.Size = new System.Drawing.Size(897, 279);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblHeaderText, 0);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// A non-null "Number" entry sets the whole value; otherwise each part key that is present
		/// is applied, and missing parts keep their current text.
		/// </summary>
		public override void SetData(Hashtable htData)
		{			
			if(htData.ContainsKey("Number") && htData["Number"]!= null)
			{
				ropNumber.FullValue = htData["Number"].ToString();
			}
			else
			{
				if(htData.ContainsKey("Number1"))
					ropNumber.Number1 = htData["Number1"].ToString();
				if(htData.ContainsKey("Number2"))
					ropNumber.Number2 = htData["Number2"].ToString();
				if(htData.ContainsKey("Number3"))
					ropNumber.Number3 = htData["Number3"].ToString();	
			}			
		}
		/// <summary>
		/// The returned keys mirror the field definitions: for example, fields {Number1, Number3}
		/// yield exactly those two entries, read from the control.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable ht = new Hashtable();
			if(htFields.ContainsKey("Number"))
			{
				ht.Add("Number", ropNumber.FullValue);
			}
			else
			{
				if(htFields.ContainsKey("Number1"))
					ht.Add("Number1", ropNumber.Number1);	
				if(htFields.ContainsKey("Number2"))
					ht.Add("Number2", ropNumber.Number2);	
				if(htFields.ContainsKey("Number3"))
					ht.Add("Number3", ropNumber.Number3);	
			}
			
			return ht;
		}
		/// <summary>
		/// The generic provider checks run first. The number check then adds at most one custom
		/// error, tested in this order: empty but required, malformed, incomplete. SetErrors
		/// finally shows everything that was collected.
		/// </summary>
		public override bool ValidateData()
		{
			bool IsDataValid = true ;
			ErrorProviderControl errPrv;
			
			foreach(object ob in errProviders.Values)
			{
				errPrv = (ErrorProviderControl) ob;
				if(!errPrv.Validate())
				{
					IsDataValid = false;
				}
			}			
			// An empty number that is not required is accepted without the format checks below.
			if(!ropNumber.HasValue)
			{
				if(isRequired)
				{
					((ErrorProviderControl)errProviders["ROPNumber"]).AddCustomError(
						string.Format(ResMan.GetString("errCtrlNoticeNoRequired") , fldName));
					IsDataValid = false ;
				}
			}
			else
			{
				if(!ropNumber.IsValid)
				{
					((ErrorProviderControl)errProviders["ROPNumber"]).AddCustomError(
						string.Format(ResMan.GetString("errCtrlNoticeNoInvalid"), fldName));
					IsDataValid = false ;
				}
				else if(!ropNumber.HasFullValue)
				{
					((ErrorProviderControl)errProviders["ROPNumber"]).AddCustomError(
						string.Format(ResMan.GetString("errCtrlNoticeNoNotFull") , fldName));
					IsDataValid = false ;
				}
			}
			
			foreach(object ob in errProviders.Values)
			{
				errPrv = (ErrorProviderControl) ob;
				errPrv.SetErrors();
			}
			return IsDataValid;
		}
		
		/// <summary>
		/// Prints the title, the optional header, then the number, placing each below the last by
		/// its returned height; it stops at the first clipped piece, leaving PrintHeight at what
		/// fit.
		/// </summary>
		public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
		{
			int maxheight = Height ;
			int maxwidth = Width - (2 * Offset);
			IsClipped = false;
			PrintHeight = 0;
			
			int lblwidth;
			int retHeight;
			
			lblwidth = maxwidth ;
			retHeight = Printing.PrintString(g, lblTitle.Text, new Rectangle(P.X + Offset , P.Y + Offset, lblwidth, maxheight), 
				LabelFontBold, ref IsClipped);
			PrintHeight += retHeight;
			maxheight -= retHeight;
			if(IsClipped)
			{
				return ;
			}
			
			if(lblHeaderText.Text.Trim().Length > 0)
			{
				int retHeight1 = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(P.X + Offset , P.Y + Offset + PrintHeight , maxwidth, maxheight), 
					base.LabelFont, ref IsClipped);
				PrintHeight += retHeight1 ;
				maxheight -= retHeight1 ;
				if(IsClipped)
				{
					return ;
				}
			}
			
			int retHeight2 = Printing.PrintString(g, Utils.getPrintString(this.ropNumber.PrintValue.ToString()), new Rectangle(P.X + Offset , P.Y + Offset+ PrintHeight , maxwidth, maxheight), 
				base.LabelFont, ref IsClipped);
			PrintHeight = PrintHeight + retHeight2 ;
			maxheight = maxheight - retHeight2 ;
			if(IsClipped)
			{
				return ;
			}						
			
			// Bottom padding is added only when something was printed; the optional border spans
			// from TopOffset down to the padded height.
			PrintHeight += PrintHeight > 0 ? Offset : 0 ; 	
			if(HasBorder)
			{
				Printing.PrintRectangle(g , P.X ,  P.Y + TopOffset , Width,PrintHeight - TopOffset);
			}
		}
		/// <summary>
		/// Stacks the rows from y=20 while adding to ControlHeight. For example, a 16-pixel title
		/// with no header gives ControlHeight 36, places the number at y=46 and ends at 36 plus the
		/// number's height plus 30.
		/// </summary>
		public override void ControlLoad()
		{
			ControlHeight = 20;
			
			int maxwdth = 700;
			Font fontBold = new Font(this.Font, FontStyle.Bold);
			Font fontItalic = new Font(this.Font, FontStyle.Italic);
			SizeF sizeString = g.MeasureString(lblTitle.Text, fontBold , maxwdth);
			lblTitle.Font = fontBold;
			lblTitle.Size = new Size((int)sizeString.Width + 20 , (int)sizeString.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight += lblTitle.Height;
			
			// With empty header text the row is hidden and adds no height, so the number sits
			// directly under the title.
			if(lblHeaderText.Text.Length > 0)
			{
				SizeF sizeString1 = g.MeasureString(lblHeaderText.Text, this.Font , maxwdth);
				lblHeaderText.Visible = true;
				lblHeaderText.Size = new Size(lblHeaderText.Width + 20 , (int)(sizeString1.Height));			
				lblHeaderText.Location = new Point(20, ControlHeight + 10 );
				ControlHeight += (int)sizeString1.Height + 10;
			}
			else
			{
				lblHeaderText.Visible = false;
			}
			ropNumber.Location = new Point(20, ControlHeight + 10);
			ControlHeight += ropNumber.Height + 30;
			base.BaseDraw();
		}
	}
}
