/*
 * Collects a reference to an earlier publication: an SG notice number through SGNumber, a
 * three-part ROP number through ROPNumber, a document type picked from the BG5_DOC_TYPE
 * nomenclature, and a document ID. The constructor builds the children, then reads the property
 * flags, and only after that the field definitions, because the error providers created there copy
 * the required flags. SetData and GetData move values in and out through Hashtables keyed by field
 * name. ValidateData adds custom errors on top of the providers' own checks. ControlLoad lays the
 * parts out top to bottom on screen, and Print writes the same sequence as text until the page
 * clips.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text;

using TELVEVEL.Common;
using NordaTro.CustomControls;

namespace NordaTro
{
	/// <summary>
	/// III_4_NumUVeroti;III_4_PopalvaneFZnanie
	/// </summary>
	public class DocumentRefControl : BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblROPNumber;
		private System.Windows.Forms.Label lblROPDocType;
		private System.Windows.Forms.Label lblROPDocID;

		/// <summary>
		/// III_5_ID
		/// </summary>
		private System.Windows.Forms.TextBox txtDocID;
		/// <summary>
		/// III_3_ID
		/// </summary>
		private System.Windows.Forms.ComboBox cbDocType;
		
		/// <summary>
		/// Required field for Publication Dossier and Notification
		/// </summary>
		private bool ROPNoRequired = false;
		/// <summary>
		/// Requires field for Contract Notice
		/// </summary>
		private bool SGNRequired = false;

		private System.Windows.Forms.Label lblFooterText;

		/// <summary>
		/// Kept from the constructor and used by ControlLoad to measure label text; Print ignores
		/// it because its own parameter g hides this field.
		/// </summary>
		private System.Drawing.Graphics g;

		CustomControls.SGNumber sgNumber;
		CustomControls.ROPNumber ropNumber;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Container for the Control controls
		/// </summary>
		private Hashtable htFields = new Hashtable();

		#region Constructors


		/// <summary>
		/// Control constructor method.
		/// </summary>
		public DocumentRefControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			// Required designer variable.
			InitializeComponent();
			this.g = g;

			ropNumber = new NordaTro.CustomControls.ROPNumber();
			this.Controls.Add(ropNumber);
			// Index 0 brings the new child to the front of the z-order, ahead of the designer-made
			// labels.
			this.Controls.SetChildIndex(ropNumber,0);

			sgNumber = new NordaTro.CustomControls.SGNumber(g,1,false);
			sgNumber.NumberText = "III.4.1) Номер на обявлението в ОВ:";
			// The SG number is left out of tab navigation.
			sgNumber.TabStop = false;
			this.Controls.Add(sgNumber);
			this.Controls.SetChildIndex(sgNumber,0);

			// Combox DocType datasource setup
			DataTable tbl = new DataTable();
			CommonData cd = CommonData.Instance;
			// DataTable.Copy gives the combo its own table with the same schema and rows, so
			// binding it does not tie the combo to the table CommonData returns.
			tbl = cd.GetNom("BG5_DOC_TYPE").Copy();
			cbDocType.DataSource = tbl;
			// The nomenclature table must have columns named Key and Value, or the binding cannot
			// resolve them.
			cbDocType.ValueMember	= "Key";
			cbDocType.DisplayMember = "Value";
			
			// SetFields copies ROPNoRequired and SGNRequired into the error providers, so
			// SetProperties must run first; in the other order both providers would stay optional.
			SetProperties(htProperties);
			SetFields(htFields);
		}

		/// <summary>
		/// Determine various Control propeties according to the Hashtable's content
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
			// Title
			if(htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}//if(htProperties.ContainsKey("Title"))

			// ROPNy number required - Publication report
			if(htProperties.ContainsKey("ROPNumberRequired"))
			{
				// Only the exact string "1" turns the flag on; "true", "0" or any other value
				// leaves it false.
				if(htProperties["ROPNumberRequired"].ToString().Equals("1"))
				{
					ROPNoRequired = true;
				}
			}//if(htReq.Contain("ROPNumberRequired"))

			// SGY number required - Contract notice
			if(htProperties.ContainsKey("SGNRequired"))
			{
				if(htProperties["SGNRequired"].ToString().Equals("1"))
				{
					SGNRequired = true;
				}
			}//if(htReq.Contain("SGNRequired"))

			// Footer text
			if(htProperties.ContainsKey("FooterText"))
			{
				lblFooterText.Text = htProperties["FooterText"].ToString();
			}//if(htProperties.ContainsKey("FooterText"))
		}//private void SetProperties(Hashtable htProperties)

		/// <summary>
		/// Determine various Control propeties according to the Hashtable's content
		/// </summary>
		private void SetFields(Hashtable htFlds)
		{
			// Replaces the empty table set at the field's initialiser; GetData later checks this
			// same reference to decide which keys it returns.
			htFields = htFlds;

			FieldData fd;

			ErrorProviderControl errProv;

			// SGMessage required fields
			errProv = new ErrorProviderControl(this, sgNumber);
			// Registered even when htFields lists no SG keys, so ValidateData can always look up
			// errProviders["SGNumber"].
			errProv.Required = SGNRequired;
			errProviders.Add("SGNumber", errProv);

			// DocID
			if(htFields.ContainsKey("DocID"))
			{
				fd = (FieldData)htFields["DocID"];
				txtDocID.Text = fd.DefValue;

				errProv = new ErrorProviderControl(this,txtDocID);
				// A field marked Optional becomes not required, and the reverse.
				errProv.Required = !fd.Optional;
				errProv.Positive	= true;
				errProv.FieldName = fd.Name;
				errProviders.Add("DocID", errProv);
			}//if(cFields.Contains("DocID"))
			
			if(htFields.ContainsKey("DocType"))
			{
				fd = (FieldData)htFields["DocType"];
				// With a null default the combo keeps whatever item the data binding selected.
				if(fd.DefValue!=null)
					cbDocType.SelectedValue = fd.DefValue;

				errProv = new ErrorProviderControl(this,cbDocType);
				errProv.Required	= !fd.Optional;
				errProv.Integer		= true;
				errProv.FieldName = fd.Name;
				errProviders.Add("DocType", errProv);
			}//if(cFields.Contains("DocType"))

			// ROPNY 1st number
			if(htFields.ContainsKey("ROPNum1"))
			{
				// The three ROP parts are only prefilled here; one shared provider for the whole
				// ROP number is registered below.
				fd = (FieldData)htFields["ROPNum1"];
				if(fd.DefValue!=null)
					ropNumber.Number1 = fd.DefValue;
			}//if(cFields.Contains("ROPNum1"))

			// ROPNY 2nd Number
			if(htFields.ContainsKey("ROPNum2"))
			{
				fd = (FieldData)htFields["ROPNum2"];
				if(fd.DefValue != null)
					ropNumber.Number2 = fd.DefValue;
			}//if(cFields.Contains("ROPNum2"))

			// ROPNY 3rd Number
			if(htFields.ContainsKey("ROPNum3"))
			{
				fd = (FieldData)htFields["ROPNum3"];
				if(fd.DefValue != null)
					ropNumber.Number3 = fd.DefValue;
			}//if(cFields.Contains("ROPNum3"))


			// Registered unconditionally, so the ROP lookups in ValidateData never miss.
			// Hashtable.Add throws on a key already present, so SGNumber, DocID, DocType and
			// ROPNumber must each be added once.
			errProv = new ErrorProviderControl(this,ropNumber);
			errProv.Required = ROPNoRequired;
			errProv.FieldName = "Уникален номер в РОП";
			errProviders.Add("ROPNumber", errProv);

		}//private void SetFields(Hashtable htProperties)

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblROPNumber = new System.Windows.Forms.Label();
			this.lblROPDocType = new System.Windows.Forms.Label();
			this.lblROPDocID = new System.Windows.Forms.Label();
			this.txtDocID = new System.Windows.Forms.TextBox();
			this.cbDocType = new System.Windows.Forms.ComboBox();
			this.lblFooterText = new System.Windows.Forms.Label();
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
			this.lblTitle.TabIndex = 2;
			// 
			// lblROPNumber
			// 
			this.lblROPNumber.Location = new System.Drawing.Point(16, 248);
			this.lblROPNumber.Name = "lblROPNumber";
			this.lblROPNumber.Size = new System.Drawing.Size(408, 23);
			this.lblROPNumber.TabIndex = 3;
			this.lblROPNumber.Text = "III.4.2) Уникален номер на поръчката в Регистъра на обществените поръчки:";
			// 
			// lblROPDocType
			// 
			this.lblROPDocType.Location = new System.Drawing.Point(16, 280);
			this.lblROPDocType.Name = "lblROPDocType";
			this.lblROPDocType.Size = new System.Drawing.Size(408, 23);
			this.lblROPDocType.TabIndex = 4;
			this.lblROPDocType.Text = "III.4.3) Вид на документа в Регистъра на обществените поръчки:";
			// 
			// lblROPDocID
			// 
			this.lblROPDocID.Location = new System.Drawing.Point(16, 320);
			this.lblROPDocID.Name = "lblROPDocID";
			this.lblROPDocID.Size = new System.Drawing.Size(448, 23);
			this.lblROPDocID.TabIndex = 5;
			this.lblROPDocID.Text = "III.4.4) Номер на документа (ID на документа) в Регистъра на обществените поръчки" +
				":";
			// 
			// txtDocID
			// 
			this.txtDocID.Location = new System.Drawing.Point(472, 320);
			this.txtDocID.MaxLength = 7;
			this.txtDocID.Name = "txtDocID";
			this.txtDocID.Size = new System.Drawing.Size(64, 20);
			this.txtDocID.TabIndex = 6;
			this.txtDocID.Text = "";
			// 
			// cbDocType
			// 
			this.cbDocType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDocType.Location = new System.Drawing.Point(456, 280);
			this.cbDocType.Name = "cbDocType";
			this.cbDocType.Size = new System.Drawing.Size(288, 21);
			this.cbDocType.TabIndex = 7;
			// 
			// lblFooterText
			// 
			this.lblFooterText.Location = new System.Drawing.Point(16, 360);
			this.lblFooterText.Name = "lblFooterText";
			this.lblFooterText.TabIndex = 8;
			// 
			// DocumentRefControl
			// 
			this.Controls.Add(this.lblFooterText);
			this.Controls.Add(this.cbDocType);
			this.Controls.Add(this.txtDocID);
			this.Controls.Add(this.lblROPDocID);
			this.Controls.Add(this.lblROPDocType);
			this.Controls.Add(this.lblROPNumber);
			this.Controls.Add(this.lblTitle);
			this.Name = "DocumentRefControl";
			this.Size = new System.Drawing.Size(850, 448);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblROPNumber, 0);
			this.Controls.SetChildIndex(this.lblROPDocType, 0);
			this.Controls.SetChildIndex(this.lblROPDocID, 0);
			this.Controls.SetChildIndex(this.txtDocID, 0);
			this.Controls.SetChildIndex(this.cbDocType, 0);
			this.Controls.SetChildIndex(this.lblFooterText, 0);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region BaseControl methods implementation
		/// <summary>
		/// Overwrites only the keys present in htData; missing keys keep their current values. A
		/// key whose value is null throws on ToString.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if(htData.ContainsKey("SGNPrefix"))
				sgNumber.Prefix = htData["SGNPrefix"].ToString();
			if(htData.ContainsKey("SGNNum1"))
				sgNumber.Num1 = htData["SGNNum1"].ToString();
			if(htData.ContainsKey("SGNNum2"))
				sgNumber.Num2 = htData["SGNNum2"].ToString();
			if(htData.ContainsKey("SGNDate"))
				sgNumber.Date = htData["SGNDate"].ToString();

			if(htData.ContainsKey("ROPNum1"))
				ropNumber.Number1 = htData["ROPNum1"].ToString();
			if(htData.ContainsKey("ROPNum2"))
				ropNumber.Number2 = htData["ROPNum2"].ToString();
			if(htData.ContainsKey("ROPNum3"))
				ropNumber.Number3 = htData["ROPNum3"].ToString();

			if(htData.ContainsKey("DocID"))
				txtDocID.Text = htData["DocID"].ToString();
			
			if(htData.ContainsKey("DocType"))
				cbDocType.SelectedValue = htData["DocType"].ToString();
		}//public override void SetData(Hashtable htData)

		/// <summary>
		/// Returns only the keys declared in htFields at construction, whatever SetData received.
		/// The SG keys come back only if the caller listed them, even though SetFields never reads
		/// them. DocType carries the combo's SelectedValue object, which can be null.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();

			if(htFields.ContainsKey("SGNPrefix"))
				htData.Add("SGNPrefix",sgNumber.Prefix);
			if(htFields.ContainsKey("SGNNum1")) 
				htData.Add("SGNNum1",sgNumber.Num1);
			if(htFields.ContainsKey("SGNNum2")) 
				htData.Add("SGNNum2",sgNumber.Num2);
			if(htFields.ContainsKey("SGNDate")) 
				htData.Add("SGNDate",sgNumber.Date);

			if(htFields.ContainsKey("ROPNum1")) 
				htData.Add("ROPNum1",ropNumber.Number1);
			if(htFields.ContainsKey("ROPNum2")) 
				htData.Add("ROPNum2",ropNumber.Number2);
			if(htFields.ContainsKey("ROPNum3")) 
				htData.Add("ROPNum3",ropNumber.Number3);

			if(htFields.ContainsKey("DocID")) 
				htData.Add("DocID",txtDocID.Text);

			if(htFields.ContainsKey("DocType")) 
				htData.Add("DocType",cbDocType.SelectedValue);

			return htData;
		}//public override void GetData()

		public override bool ValidateData()
		{
			bool valRez = true;

			//Common validations
			ErrorProviderControl errProv;
			// First pass: each provider checks its own rules, such as required, positive or
			// integer.
			foreach(object o in errProviders.Values)
			{
				errProv = (ErrorProviderControl)o;
				if(errProv.Validate()==false)
					valRez=false;
			}//foreach(object o in errProviders.Values)

			//ROPNumber validation
			if(!ropNumber.HasValue)
			{
				// An empty ROP number fails only when ROPNumberRequired was "1". A filled one is
				// checked for format and then for completeness. The else-if chain adds at most one
				// of the three ROP messages.
				if (ROPNoRequired)
				{
					((ErrorProviderControl)errProviders["ROPNumber"]).AddCustomError(string.Format(Resources.ResMan.GetString("errCtrlPublishROPNoRequired")));
					valRez = false;
				}//if (ROPNoRequired)
			}
			else if (!ropNumber.IsValid)
			{
				((ErrorProviderControl)errProviders["ROPNumber"]).AddCustomError(string.Format(Resources.ResMan.GetString("errCtrlPublishROPNoFormat")));
				valRez = false;
			}
			else if (!ropNumber.HasFullValue)
			{
				((ErrorProviderControl)errProviders["ROPNumber"]).AddCustomError(string.Format(Resources.ResMan.GetString("errCtrlPublishROPNo")));
				valRez = false;
			}//if(!this.ropNumberIsValid)

			//SGNumber Validation
			if(sgNumber.IsEmpty())
			{
				// The SG chain works the same way: it errors on empty only when required, then
				// checks that the number is complete, then that it is numeric.
				if (SGNRequired)
				{
					((ErrorProviderControl)errProviders["SGNumber"]).AddCustomError(Resources.ResMan.GetString("errCtrlSGMSGNoData"));
					valRez = false;
				}
			}//if(this.sgNumber.IsEmpty())
			else if(!sgNumber.IsCorrect())
			{
				((ErrorProviderControl)errProviders["SGNumber"]).AddCustomError(Resources.ResMan.GetString("errCtrlSGMSGIncomplete"));
				valRez = false;
			}
			else if(!sgNumber.IsNumeric())
			{
				((ErrorProviderControl)errProviders["SGNumber"]).AddCustomError(Resources.ResMan.GetString("errCtrlSGMSGNotNumber"));
				valRez = false;
			}//if(this.sgNumber.IsEmpty())

			// The date and prefix checks sit outside the chain, so they can add a second SG
			// message after one from the chain.
			if(sgNumber.Date.Length>0 && sgNumber.IsDateAfterToday())
			{
				((ErrorProviderControl)errProviders["SGNumber"]).AddCustomError(Resources.ResMan.GetString("errCtrlSGMSGWrongDate"));
				valRez = false;
			}

			// int.Parse runs only after IsNumeric returns true. The prefix is read as a year and
			// must lie between 2004 and the current year inclusive: "2003" always fails, and so
			// does any year after the current one.
			if(sgNumber.Prefix.Length>0 && sgNumber.IsNumeric())
			{
				int iPrYear = int.Parse(sgNumber.Prefix);
				if(iPrYear>DateTime.Now.Year || iPrYear < 2004)
				{
					((ErrorProviderControl)errProviders["SGNumber"]).AddCustomError(Resources.ResMan.GetString("errCtrlSGMSGWrongPrefixValue"));
					valRez = false;
				}
			}

			// Second pass: the custom errors above must all be added before SetErrors displays
			// them, or they would not appear this round.
			foreach(object o in errProviders.Values)
			{
				errProv = (ErrorProviderControl)o;
				errProv.SetErrors();
			}//foreach(object o in errProviders.Values)

			return valRez;
		}//public override bool ValidateData()

		
		public override void ControlLoad()
		{
			// ControlHeight is the running y position. For example, a title 16 high puts the SG
			// number at y 36, and each block adds its height plus a gap.
			ControlHeight = 20;
			int maxTextWidth = 700;

			Font fBold = new Font(this.Font,FontStyle.Bold);
			Font fItalic = new Font(this.Font,FontStyle.Italic);

			//Title bold
			SizeF szTitle = g.MeasureString(lblTitle.Text,fBold,maxTextWidth);
			lblTitle.Font = fBold;
			// Measured text is wrapped at 700 and given 20 extra width; the height is truncated to
			// whole pixels.
			lblTitle.Size = new Size((int)szTitle.Width + 20 , (int)szTitle.Height);
			lblTitle.Location = new Point(20,ControlHeight);
			ControlHeight += lblTitle.Height ;

			//SGNumber Control
			sgNumber.Location = new Point(20,ControlHeight);
			ControlHeight = ControlHeight + sgNumber.Height + 10;

			//ROPNumber
			SizeF szROP = g.MeasureString(lblROPNumber.Text,this.Font,maxTextWidth);
			lblROPNumber.Font = this.Font;
			lblROPNumber.Size = new Size((int)szROP.Width + 20 , (int)szROP.Height);
			lblROPNumber.Location = new Point(20,ControlHeight);
			// The label width already includes its 20 padding, so the ROP input starts at measured
			// width plus 40.
			ropNumber.Location = new Point(lblROPNumber.Width + 20 ,ControlHeight);
			ControlHeight = ControlHeight + lblROPNumber.Height + 20;
			
			//DocType
			SizeF szDT = g.MeasureString(lblROPDocType.Text,this.Font,maxTextWidth);
			lblROPDocType.Font = this.Font;
			lblROPDocType.Size = new Size((int)szDT.Width + 20 , (int)szDT.Height);
			lblROPDocType.Location = new Point(20,ControlHeight);
			// Gives the same x as the ROP and DocID inputs, measured width plus 40, computed from
			// the size rather than from the label.
			cbDocType.Location = new Point((int)szDT.Width+40,ControlHeight);
			ControlHeight = ControlHeight + lblROPDocType.Height + 20;

			//DocID
			SizeF szDI = g.MeasureString(lblROPDocID.Text,this.Font,maxTextWidth);
			lblROPDocID.Font = this.Font;
			lblROPDocID.Size = new Size((int)szDI.Width + 20 , (int)szDI.Height);
			lblROPDocID.Location = new Point(20,ControlHeight);
			txtDocID.Location = new Point(lblROPDocID.Width + 20 ,ControlHeight);
			ControlHeight = ControlHeight + lblROPDocID.Height + 20;

			// An empty footer is hidden and takes no height; Print skips it by the same test.
			if(lblFooterText.Text.Length>0)
			{
				SizeF szFooterText = g.MeasureString(lblFooterText.Text,this.Font,maxTextWidth);
				lblFooterText.Visible = true;
				lblFooterText.Size = new Size((int)szFooterText.Width + 20 , (int)szFooterText.Height);
				lblFooterText.Location = new Point(20,ControlHeight);
				ControlHeight = ControlHeight + (int)szFooterText.Height + 10;
			}//if(this.lblFooterText.Length>0)
			else
			{
				lblFooterText.Visible = false;
			}//if(this.lblFooterText.Length>0)

			// Bottom margin is added before BaseDraw, which runs once ControlHeight holds the full
			// height.
			ControlHeight += 10;

			BaseDraw();
		}//public override void ControlLoad()

		/// <summary>
		/// Each block prints at p.Y plus Offset plus the height printed so far, and avHeight
		/// shrinks by the same amount. On clipping the method returns at once with IsClipped true,
		/// PrintHeight holding the partial height, and no box drawn.
		/// </summary>
		public override void Print(Graphics g, Point p, int width, int avHeight,int topOffset)
		{
			// Offset is kept as a margin on both sides.
			int printWidth = width - (2 * Offset);
			IsClipped = false;

			PrintHeight = 0;

			//Title is Bold
			int pHeight = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset
				, p.Y + Offset, printWidth, avHeight), LabelFontBold, ref IsClipped);
			PrintHeight+=pHeight;
			avHeight-=pHeight;
			if(IsClipped) return;

			//SGNumber control print
			pHeight = TELVEVEL.Common.Printing.PrintString(g, sgNumber.GetContent(), new Rectangle(p.X + Offset
				, p.Y + Offset + PrintHeight, printWidth, avHeight), LabelFont, ref IsClipped);
			PrintHeight+=pHeight;
			avHeight-=pHeight;
			if(IsClipped) return;

			//III.4.2) Уникален номер на поръчката в Регистъра на обществените поръчки
			StringBuilder sbROP = new StringBuilder();			;
			sbROP.Append(lblROPNumber.Text);
			sbROP.Append(" ");
			sbROP.Append(TELVEVEL.Common.Utils.getPrintString(ropNumber.PrintValue.ToString()));
			pHeight = TELVEVEL.Common.Printing.PrintString(g, sbROP.ToString(), new Rectangle(p.X + Offset
				, p.Y + Offset + PrintHeight, printWidth, avHeight), LabelFont, ref IsClipped);
			PrintHeight+=pHeight;
			avHeight-=pHeight;
			if(IsClipped) return;

			//III.4.3) Вид на документа в Регистъра на обществените поръчки
			StringBuilder sbDocType = new StringBuilder();			;
			sbDocType.Append(lblROPDocType.Text);
			// A blank or whitespace-only selection prints the label followed directly by "____"
			// with no space.
			if(cbDocType.Text.Trim().Length>0)
			{
				sbDocType.Append(" ");
				sbDocType.Append(cbDocType.Text);
			}
			else
				sbDocType.Append("____");
			pHeight = TELVEVEL.Common.Printing.PrintString(g, sbDocType.ToString(), new Rectangle(p.X + Offset
				, p.Y + Offset + PrintHeight, printWidth, avHeight), LabelFont, ref IsClipped);
			PrintHeight+=pHeight;
			avHeight-=pHeight;
			if(IsClipped) return;

			//III.4.4) Номер на документа (ID на документа) в Регистъра на обществените поръчки
			StringBuilder sbDocNumber = new StringBuilder();			;
			sbDocNumber.Append(lblROPDocID.Text);
			sbDocNumber.Append(" ");
			sbDocNumber.Append(TELVEVEL.Common.Utils.getPrintString(txtDocID.Text));
			pHeight = TELVEVEL.Common.Printing.PrintString(g, sbDocNumber.ToString(), new Rectangle(p.X + Offset
				, p.Y + Offset + PrintHeight, printWidth, avHeight), LabelFont, ref IsClipped);
			PrintHeight+=pHeight;
			avHeight-=pHeight;
			if(IsClipped) return;

			if(lblFooterText.Text.Length>0)
			{
				pHeight = TELVEVEL.Common.Printing.PrintString(g, this.lblFooterText.Text, new Rectangle(p.X + Offset
					, p.Y + Offset + PrintHeight, printWidth, avHeight), LabelFont, ref IsClipped);
				PrintHeight+=pHeight;
				avHeight-=pHeight;
				if(IsClipped) return;
			}//if(this.lblFooterText.Text.Length>0)

			// Bottom padding is added only when something was printed. The box begins at p.Y plus
			// topOffset with height PrintHeight minus topOffset, so its bottom edge lands at p.Y
			// plus PrintHeight.
			PrintHeight+=(PrintHeight>0?this.Offset:0);

			//draw box
			TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight-topOffset);
		}

		#endregion
	}//End of DocumentRefContol class
}//End of NordaTro namespace
