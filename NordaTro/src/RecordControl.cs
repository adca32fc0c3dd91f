/*
 * RecordControl is a panel that collects the filing details of a record. It covers the client
 * partide, subsidiary, outgoing number and date, an ES send date with publish and e-sender
 * checkboxes, an optional three-part ROP number and a submitter comment, plus an operator panel
 * for admin users. The constructor creates the date controls, SetProperties reads behaviour flags,
 * and SetFields decides which fields exist, loads their defaults and registers one
 * ErrorProviderControl per field in errProviders. ControlLoad then lays out the visible rows top
 * to bottom from those flags, and must run after construction. SetData and GetData exchange string
 * Hashtables keyed by field name, ValidateData adds cross-field checks, and Print draws the same
 * rows until the space runs out.
 */
using System;
using System.Collections;
using System.ComponentModel;

using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using NordaTro.CustomControls;
using System.Text;

using TELVEVEL.Common;

namespace NordaTro
{
	/// <summary>
	/// Inherits errProviders, IsAdminUser, ControlHeight, ControlWidth, Offset, PrintHeight,
	/// IsClipped, the label and text fonts, pnlControlPanel and BaseDraw from BaseControl, since
	/// none of them is declared here.
	/// </summary>
	public class RecordControl : BaseControl
	{		
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblPartide;
		private System.Windows.Forms.TextBox txtPartide;
		private System.Windows.Forms.Label lblSubsidiary;
		private System.Windows.Forms.TextBox txtSubsidiary;
		private System.Windows.Forms.Label lblOutNum;
		private System.Windows.Forms.TextBox txtOutNum;
		private System.Windows.Forms.Label lblSubmitContent;
		private System.Windows.Forms.TextBox txtSubmitComment;
		private System.Windows.Forms.Label lblOutDate;		
		private System.Windows.Forms.Label lblESDate;
		private System.Windows.Forms.Label lblReceiveDate;
		private System.Windows.Forms.Label lblSGNumber;
		private System.Windows.Forms.Label lblSGDate;
		private System.Windows.Forms.Label lblInNum;
		private System.Windows.Forms.Label lblInDate;
		private System.Windows.Forms.Label lblOperComment;
		private System.Windows.Forms.TextBox txtOperComment;
		private System.Windows.Forms.TextBox txtSGNumber;
		private System.Windows.Forms.TextBox txtInNum;
		private System.Windows.Forms.CheckBox chkES;
		private System.Windows.Forms.LinkLabel lblESNote;
		private System.Windows.Forms.Panel pnlOper;
		private System.Windows.Forms.CheckBox chkPublish;
		private System.Windows.Forms.Label lblPublish;
		/// <summary>
		/// Graphics passed to the constructor and used only by ControlLoad to measure wrapped label
		/// text; Print draws on the Graphics it is given instead.
		/// </summary>
		private System.Drawing.Graphics g;
		/// <summary>
		/// The date controls are created in code rather than by the designer; receive, SG and in
		/// dates are built only for admin users, so every later use of them sits inside an
		/// IsAdminUser branch.
		/// </summary>
		private DateControl dcOutDate;
		private DateControl dcReceiveDate;
		private DateControl dcSGDate;
		private DateControl dcInDate;
		private DateControl dcESDate;
		/// <summary>
		/// Created only by SetFields when all three Number fields are configured; hasROPNumber
		/// guards every access, so it stays null otherwise.
		/// </summary>
		private ROPNumber ropNumber;
		
		private System.Windows.Forms.Label lblRopNumber;		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		//Params
		private bool hasESDate = false;
		/// <summary>
		/// Set by the ESDateAfterToday property; rejects an ES date before today, but only when the
		/// e-sender-today check does not apply.
		/// </summary>
		private bool isESDateAfterToday = false;
		/// <summary>
		/// Set by the ESenderToday property; while chkES is checked, a non-empty ES date must equal
		/// today.
		/// </summary>
		private bool checkESenderToday = false;
		/// <summary>
		/// True unless ShowSG is "0"; false removes the SG number and date row from layout,
		/// printing and the future-date check.
		/// </summary>
		private bool showSG = true;
		/// <summary>
		/// True only when Number1, Number2 and Number3 are all configured fields.
		/// </summary>
		private bool hasROPNumber = false;
		/// <summary>
		/// Cleared when the Number1 field is optional; the Optional flags of Number2 and Number3
		/// are not consulted.
		/// </summary>
		private bool ROPNumberRequired = true;


		/// <summary>
		/// Replaced by SetFields with the caller's table; its keys decide which values GetData
		/// returns.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		
		#region Constructors & Destructors

		public RecordControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			// Designer controls must exist before SetProperties changes chkES and lblESNote and
			// before SetFields fills them.
			InitializeComponent();			
			this.g = g;
					
			//----------
			dcOutDate = new DateControl();
			// Date controls are kept out of the tab order.
			dcOutDate.TabStop = false;
			
			
			this.Controls.Add(dcOutDate);
			// Index 0 puts the control in front of the z-order so the designer's overlapping
			// labels do not hide it.
			this.Controls.SetChildIndex(dcOutDate,0);
			//----------
			if(IsAdminUser)
			{
				// The admin-only date controls are not added to this.Controls here; ControlLoad
				// places them inside pnlOper.
				dcReceiveDate = new DateControl();
				dcReceiveDate.TabStop = false;			
				//----------
				dcSGDate = new DateControl();
				dcSGDate.TabStop = false;
				//----------
				dcInDate = new DateControl();
				dcInDate.TabStop = false;
			}
			//----------
			dcESDate = new DateControl();
			dcESDate.TabStop = false;
			
			// dcESDate is always added, even when no ESDate field exists; ControlLoad hides it in
			// that case.
			this.Controls.Add(dcESDate);
			this.Controls.SetChildIndex(dcESDate,0);
			//----------
			SetProperties(htProperties);
			
			// Runs after all date controls exist because it assigns their default values and wires
			// error providers to them.
			SetFields(htFields);						
		}
		//--------------------------------------------------
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if disposing</param>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The link handler is detached whether or not disposing is true.
			this.lblESNote.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblESNote_LinkClicked);

			base.Dispose (disposing);
		}
		#endregion
		//--------------------------------------------------
		#region ControlDesignerCode

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblPartide = new System.Windows.Forms.Label();
			this.txtPartide = new System.Windows.Forms.TextBox();
			this.lblSubsidiary = new System.Windows.Forms.Label();
			this.txtSubsidiary = new System.Windows.Forms.TextBox();
			this.lblOutNum = new System.Windows.Forms.Label();
			this.txtOutNum = new System.Windows.Forms.TextBox();
			this.lblSubmitContent = new System.Windows.Forms.Label();
			this.txtSubmitComment = new System.Windows.Forms.TextBox();
			this.lblOutDate = new System.Windows.Forms.Label();
			this.lblESDate = new System.Windows.Forms.Label();
			this.lblReceiveDate = new System.Windows.Forms.Label();
			this.lblSGNumber = new System.Windows.Forms.Label();
			this.lblSGDate = new System.Windows.Forms.Label();
			this.lblInNum = new System.Windows.Forms.Label();
			this.lblInDate = new System.Windows.Forms.Label();
			this.lblOperComment = new System.Windows.Forms.Label();
			this.txtOperComment = new System.Windows.Forms.TextBox();
			this.txtSGNumber = new System.Windows.Forms.TextBox();
			this.txtInNum = new System.Windows.Forms.TextBox();
			this.pnlOper = new System.Windows.Forms.Panel();
			this.chkES = new System.Windows.Forms.CheckBox();
			this.lblESNote = new System.Windows.Forms.LinkLabel();
			this.chkPublish = new System.Windows.Forms.CheckBox();
			this.lblPublish = new System.Windows.Forms.Label();
			this.lblRopNumber = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(400, 16);
			this.lblTitle.TabIndex = 9;
			this.lblTitle.Text = "Деловодна информация";
			// 
			// lblPartide
			// 
			this.lblPartide.Location = new System.Drawing.Point(8, 48);
			this.lblPartide.Name = "lblPartide";
			this.lblPartide.Size = new System.Drawing.Size(152, 16);
			this.lblPartide.TabIndex = 8;
			this.lblPartide.Text = "Партида на възложителя:";
			// 
			// txtPartide
			// 
			this.txtPartide.Location = new System.Drawing.Point(168, 48);
			this.txtPartide.MaxLength = 10;
			this.txtPartide.Name = "txtPartide";
			this.txtPartide.Size = new System.Drawing.Size(100, 21);
			this.txtPartide.TabIndex = 1;
			// 
			// lblSubsidiary
			// 
			this.lblSubsidiary.Location = new System.Drawing.Point(8, 72);
			this.lblSubsidiary.Name = "lblSubsidiary";
			this.lblSubsidiary.Size = new System.Drawing.Size(144, 16);
			this.lblSubsidiary.TabIndex = 7;
			this.lblSubsidiary.Text = "Поделение:";
			// 
			// txtSubsidiary
			// 
			this.txtSubsidiary.Location = new System.Drawing.Point(168, 72);
			this.txtSubsidiary.MaxLength = 4000;
			this.txtSubsidiary.Name = "txtSubsidiary";
			this.txtSubsidiary.Size = new System.Drawing.Size(100, 21);
			this.txtSubsidiary.TabIndex = 2;
			// 
			// lblOutNum
			// 
			this.lblOutNum.Location = new System.Drawing.Point(8, 96);
			this.lblOutNum.Name = "lblOutNum";
			this.lblOutNum.Size = new System.Drawing.Size(144, 16);
			this.lblOutNum.TabIndex = 6;
			this.lblOutNum.Text = "Изходящ номер:";
			// 
			// txtOutNum
			// 
			this.txtOutNum.Location = new System.Drawing.Point(168, 96);
			this.txtOutNum.MaxLength = 30;
			this.txtOutNum.Name = "txtOutNum";
			this.txtOutNum.Size = new System.Drawing.Size(100, 21);
			this.txtOutNum.TabIndex = 3;
			// 
			// lblSubmitContent
			// 
			this.lblSubmitContent.Location = new System.Drawing.Point(8, 120);
			this.lblSubmitContent.Name = "lblSubmitContent";
			this.lblSubmitContent.Size = new System.Drawing.Size(152, 16);
			this.lblSubmitContent.TabIndex = 5;
			this.lblSubmitContent.Text = "Коментар на възложителя:";
			// 
			// txtSubmitComment
			// 
			this.txtSubmitComment.Location = new System.Drawing.Point(168, 120);
			this.txtSubmitComment.MaxLength = 4000;
			this.txtSubmitComment.Multiline = true;
			this.txtSubmitComment.Name = "txtSubmitComment";
			this.txtSubmitComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtSubmitComment.Size = new System.Drawing.Size(400, 56);
			this.txtSubmitComment.TabIndex = 4;
			// 
			// lblOutDate
			// 
			this.lblOutDate.Location = new System.Drawing.Point(272, 96);
			this.lblOutDate.Name = "lblOutDate";
			this.lblOutDate.Size = new System.Drawing.Size(45, 16);
			this.lblOutDate.TabIndex = 2;
			this.lblOutDate.Text = "от дата";
			// 
			// lblESDate
			// 
			this.lblESDate.Location = new System.Drawing.Point(272, 96);
			this.lblESDate.Name = "lblESDate";
			this.lblESDate.Size = new System.Drawing.Size(150, 32);
			this.lblESDate.TabIndex = 3;
			this.lblESDate.Text = "Дата на изпращане на обявлението до ОВ на ЕС:";
			// 
			// lblReceiveDate
			// 
			this.lblReceiveDate.Location = new System.Drawing.Point(8, 216);
			this.lblReceiveDate.Name = "lblReceiveDate";
			this.lblReceiveDate.Size = new System.Drawing.Size(144, 16);
			this.lblReceiveDate.TabIndex = 0;
			this.lblReceiveDate.Text = "Дата на получаване:";
			// 
			// lblSGNumber
			// 
			this.lblSGNumber.Location = new System.Drawing.Point(8, 240);
			this.lblSGNumber.Name = "lblSGNumber";
			this.lblSGNumber.Size = new System.Drawing.Size(144, 16);
			this.lblSGNumber.TabIndex = 0;
			this.lblSGNumber.Text = "Публ. в ДВ брой:";
			// 
			// lblSGDate
			// 
			this.lblSGDate.Location = new System.Drawing.Point(272, 232);
			this.lblSGDate.Name = "lblSGDate";
			this.lblSGDate.Size = new System.Drawing.Size(45, 16);
			this.lblSGDate.TabIndex = 0;
			this.lblSGDate.Text = "от дата";
			// 
			// lblInNum
			// 
			this.lblInNum.Location = new System.Drawing.Point(8, 264);
			this.lblInNum.Name = "lblInNum";
			this.lblInNum.Size = new System.Drawing.Size(144, 16);
			this.lblInNum.TabIndex = 0;
			this.lblInNum.Text = "Входящ номер:";
			// 
			// lblInDate
			// 
			this.lblInDate.Location = new System.Drawing.Point(272, 256);
			this.lblInDate.Name = "lblInDate";
			this.lblInDate.Size = new System.Drawing.Size(45, 16);
			this.lblInDate.TabIndex = 0;
			this.lblInDate.Text = "от дата";
			// 
			// lblOperComment
			// 
			this.lblOperComment.Location = new System.Drawing.Point(8, 288);
			this.lblOperComment.Name = "lblOperComment";
			this.lblOperComment.Size = new System.Drawing.Size(144, 16);
			this.lblOperComment.TabIndex = 0;
			this.lblOperComment.Text = "Коментар (служебен):";
			// 
			// txtOperComment
			// 
			this.txtOperComment.Location = new System.Drawing.Point(160, 280);
			this.txtOperComment.MaxLength = 4000;
			this.txtOperComment.Multiline = true;
			this.txtOperComment.Name = "txtOperComment";
			this.txtOperComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtOperComment.Size = new System.Drawing.Size(400, 56);
			this.txtOperComment.TabIndex = 8;
			// 
			// txtSGNumber
			// 
			this.txtSGNumber.Location = new System.Drawing.Point(168, 232);
			this.txtSGNumber.MaxLength = 10;
			this.txtSGNumber.Name = "txtSGNumber";
			this.txtSGNumber.Size = new System.Drawing.Size(100, 20);
			this.txtSGNumber.TabIndex = 6;
			// 
			// txtInNum
			// 
			this.txtInNum.Location = new System.Drawing.Point(168, 256);
			this.txtInNum.MaxLength = 30;
			this.txtInNum.Name = "txtInNum";
			this.txtInNum.Size = new System.Drawing.Size(100, 20);
			this.txtInNum.TabIndex = 7;
			// 
			// pnlOper
			// 
			this.pnlOper.BackColor = System.Drawing.Color.LightGray;
			this.pnlOper.Location = new System.Drawing.Point(24, 232);
			this.pnlOper.Name = "pnlOper";
			this.pnlOper.Size = new System.Drawing.Size(832, 100);
			this.pnlOper.TabIndex = 10;
			// 
			// chkES
			// 
			this.chkES.Location = new System.Drawing.Point(160, 168);
			this.chkES.Name = "chkES";
			this.chkES.Size = new System.Drawing.Size(16, 24);
			this.chkES.TabIndex = 0;
			// 
			// lblESNote
			// 
			this.lblESNote.LinkArea = new System.Windows.Forms.LinkArea(15, 14);
			this.lblESNote.Location = new System.Drawing.Point(176, 176);
			this.lblESNote.Name = "lblESNote";
			this.lblESNote.Size = new System.Drawing.Size(464, 24);
			this.lblESNote.TabIndex = 1;
			this.lblESNote.TabStop = true;
			this.lblESNote.Text = "Съгласен съм с Общите условия на АОП за използване на услугата Електронен подател" +
				".";
			this.lblESNote.UseCompatibleTextRendering = true;
			this.lblESNote.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblESNote_LinkClicked);
			// 
			// chkPublish
			// 
			this.chkPublish.Location = new System.Drawing.Point(160, 192);
			this.chkPublish.Name = "chkPublish";
			this.chkPublish.Size = new System.Drawing.Size(16, 24);
			this.chkPublish.TabIndex = 11;
			this.chkPublish.Visible = false;
			// 
			// lblPublish
			// 
			this.lblPublish.Location = new System.Drawing.Point(176, 200);
			this.lblPublish.Name = "lblPublish";
			this.lblPublish.Size = new System.Drawing.Size(440, 16);
			this.lblPublish.TabIndex = 12;
			this.lblPublish.Text = "Обявлението подлежи на публикуване в ОВ на ЕС";
			this.lblPublish.Visible = false;
			// 
			// lblRopNumber
			// 
			this.lblRopNumber.Location = new System.Drawing.Point(8, 176);
			this.lblRopNumber.Name = "lblRopNumber";
			this.lblRopNumber.Size = new System.Drawing.Size(150, 32);
			this.lblRopNumber.TabIndex = 13;
			this.lblRopNumber.Text = "Уникален номер на поръчката в РОП:";
			this.lblRopNumber.Visible = false;
			// 
			// RecordControl
			// 
			this.Controls.Add(this.lblRopNumber);
			this.Controls.Add(this.lblPublish);
			this.Controls.Add(this.chkPublish);
			this.Controls.Add(this.chkES);
			this.Controls.Add(this.lblESNote);
			this.Controls.Add(this.lblESDate);
			this.Controls.Add(this.lblOutDate);
			this.Controls.Add(this.txtSubmitComment);
			this.Controls.Add(this.lblSubmitContent);
			this.Controls.Add(this.txtOutNum);
			this.Controls.Add(this.lblOutNum);
			this.Controls.Add(this.txtSubsidiary);
			this.Controls.Add(this.lblSubsidiary);
			this.Controls.Add(this.txtPartide);
			this.Controls.Add(this.lblPartide);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.pnlOper);
			this.Name = "RecordControl";
			this.Size = new System.Drawing.Size(912, 360);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.pnlOper, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblPartide, 0);
			this.Controls.SetChildIndex(this.txtPartide, 0);
			this.Controls.SetChildIndex(this.lblSubsidiary, 0);
			this.Controls.SetChildIndex(this.txtSubsidiary, 0);
			this.Controls.SetChildIndex(this.lblOutNum, 0);
			this.Controls.SetChildIndex(this.txtOutNum, 0);
			this.Controls.SetChildIndex(this.lblSubmitContent, 0);
			this.Controls.SetChildIndex(this.txtSubmitComment, 0);
			this.Controls.SetChildIndex(this.lblOutDate, 0);
			this.Controls.SetChildIndex(this.lblESDate, 0);
			this.Controls.SetChildIndex(this.lblESNote, 0);
			this.Controls.SetChildIndex(this.chkES, 0);
			this.Controls.SetChildIndex(this.chkPublish, 0);
			this.Controls.SetChildIndex(this.lblPublish, 0);
			this.Controls.SetChildIndex(this.lblRopNumber, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		//--------------------------------------------------
		#region Methods
		/// <summary>
		/// Sets data to the control
		/// </summary>
		/// <param name="htData">Hashtable of data with field name and value pairs </param>
		public override void SetData(Hashtable htData)
		{
			// Each key is optional; a missing key leaves the current value, such as a default from
			// SetFields, in place. A key holding null makes ToString throw NullReferenceException.
			if (htData.ContainsKey("Partide"))
			{
				txtPartide.Text = htData["Partide"].ToString();
			}
			if (htData.ContainsKey("Subsidiary"))
			{
				txtSubsidiary.Text = htData["Subsidiary"].ToString();
			}
			if (htData.ContainsKey("OutNum"))
			{
				txtOutNum.Text = htData["OutNum"].ToString();
			}
			if (htData.ContainsKey("OutDate"))
			{
				dcOutDate.Value = htData["OutDate"].ToString();
			}
			if (htData.ContainsKey("ESDate"))
			{
				dcESDate.Value = htData["ESDate"].ToString();
			}
			if (htData.ContainsKey("Publish"))
			{
				// Only the exact string "1" checks the box; "0", "true" or any other text clears
				// it.
				chkPublish.Checked = htData["Publish"].ToString().Equals("1");
			}
			if (htData.ContainsKey("ESender"))
			{
				chkES.Checked = htData["ESender"].ToString().Equals("1");
			}
			if (htData.ContainsKey("SubmitComment"))
			{
				txtSubmitComment.Text = htData["SubmitComment"].ToString();
			}
			// ROP values are ignored unless the three-part number control was created.
			if (this.hasROPNumber)
			{
				if (htData.ContainsKey("Number1"))
				{
					ropNumber.Number1 = htData["Number1"].ToString();
				}
				if (htData.ContainsKey("Number2"))
				{
					ropNumber.Number2 = htData["Number2"].ToString();
				}
				if (htData.ContainsKey("Number3"))
				{
					ropNumber.Number3 = htData["Number3"].ToString();
				}
			}
			// Operator values are loaded only for admin users, the only case in which their date
			// controls exist.
			if(IsAdminUser)
			{
				if (htData.ContainsKey("ReceiveDate"))
				{
					dcReceiveDate.Value = htData["ReceiveDate"].ToString();
				}
				if (htData.ContainsKey("InNum"))
				{
					txtInNum.Text = htData["InNum"].ToString();
				}
				if (htData.ContainsKey("InDate"))
				{
					dcInDate.Value = htData["InDate"].ToString();
				}
				if (htData.ContainsKey("SGNumber"))
				{
					txtSGNumber.Text = htData["SGNumber"].ToString();
				}
				if (htData.ContainsKey("SGDate"))
				{
					dcSGDate.Value = htData["SGDate"].ToString();
				}
				if (htData.ContainsKey("OperComment"))
				{
					txtOperComment.Text = htData["OperComment"].ToString();
				}
			}
		}

		/// <summary>
		/// Collects data from all controls
		/// </summary>
		/// <returns>Hashtable of data with field name and value pairs</returns>
		public override Hashtable GetData()
		{
			// A new table is built on each call; only fields present in htFields are returned, so
			// SetData and GetData can carry different key sets.
			Hashtable retVal = new Hashtable();
			if (htFields.ContainsKey("Partide"))
			{
				retVal.Add("Partide", txtPartide.Text);
			}
			if (htFields.ContainsKey("Subsidiary"))
			{
				retVal.Add("Subsidiary", txtSubsidiary.Text);
			}
			if (htFields.ContainsKey("OutNum"))
			{
				retVal.Add("OutNum", txtOutNum.Text);
			}
			if (htFields.ContainsKey("OutDate"))
			{
				retVal.Add("OutDate", dcOutDate.Value);
			}
			if (htFields.ContainsKey("ESDate"))
			{
				retVal.Add("ESDate", dcESDate.Value);
			}
			if (htFields.ContainsKey("Publish"))
			{
				// Checkbox state is encoded as "1"/"0", the same form SetData and SetFields read
				// back.
				retVal.Add("Publish", chkPublish.Checked ? "1" : "0");
			}
			if (htFields.ContainsKey("ESender"))
			{
				retVal.Add("ESender", chkES.Checked ? "1" : "0");
			}
			if (htFields.ContainsKey("SubmitComment"))
			{
				retVal.Add("SubmitComment", txtSubmitComment.Text);
			}
			// Number keys are returned only if the ROP control exists, even when htFields has some
			// of them.
			if (this.hasROPNumber)
			{
				if (htFields.ContainsKey("Number1"))
				{
					retVal.Add("Number1", ropNumber.Number1);
				}
				if (htFields.ContainsKey("Number2"))
				{
					retVal.Add("Number2", ropNumber.Number2);
				}
				if (htFields.ContainsKey("Number3"))
				{
					retVal.Add("Number3", ropNumber.Number3);
				}
			}
			// Operator fields are never returned for non-admin users, whatever htFields holds.
			if(IsAdminUser)
			{
				if (htFields.ContainsKey("ReceiveDate"))
				{
					retVal.Add("ReceiveDate", dcReceiveDate.Value);
				}
				if (htFields.ContainsKey("InNum"))
				{
					retVal.Add("InNum", txtInNum.Text);
				}
				if (htFields.ContainsKey("InDate"))
				{
					retVal.Add("InDate", dcInDate.Value);
				}
				if (htFields.ContainsKey("SGNumber"))
				{
					retVal.Add("SGNumber", txtSGNumber.Text);
				}
				if (htFields.ContainsKey("SGDate"))
				{
					retVal.Add("SGDate", dcSGDate.Value);
				}
				if (htFields.ContainsKey("OperComment"))
				{
					retVal.Add("OperComment", txtOperComment.Text);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Controls data validation
		/// </summary>
		/// <returns>True - valid, False - invalid</returns>
		public override bool ValidateData()
		{
			// Every check runs, even after a failure, so all errors are collected before they are
			// shown.
			bool blnValid = true;
			ErrorProviderControl err;
			// First each provider runs its own required and integer checks; the custom rules below
			// only add to them.
			foreach (object obj in this.errProviders.Values)
			{
				err = (ErrorProviderControl)obj;
				if(!err.Validate()) blnValid = false;
			}
			//Custom validations		
			//При въведена дата - задължително полето за номер
			if(this.dcOutDate.Value.Length>0 && this.txtOutNum.Text.Trim().Length==0) 
			{
				((ErrorProviderControl)this.errProviders["OutNum"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlRecNum")); blnValid = false;   
			}
			//При въведен номер - задължително датата
			if(this.dcOutDate.Value.Length==0 && this.txtOutNum.Text.Trim().Length>0) 
			{
				((ErrorProviderControl)this.errProviders["OutDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlRecDate"));  blnValid = false;  
			}


			//-----------
			if (this.chkPublish.Visible)
			{
				// A checked publish box needs an ES date, and a date without the box is also
				// rejected, so the two must agree. Both rules apply only when the Publish field
				// made the checkbox visible.
				if(this.chkPublish.Checked && dcESDate.Value.Length == 0)
				{
					((ErrorProviderControl)this.errProviders["ESDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlESDatePublish")); blnValid = false;
				}

				if (!this.chkPublish.Checked && dcESDate.Value.Length > 0)
				{
					((ErrorProviderControl)this.errProviders["Publish"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlESDatePublishEmpty")); blnValid = false;
				}
			}

			//датата за публикуване в ОВЕС да е равна на текущата си дата 
			//да се появява само когато потребителя е маркирал ел подател.			
			if(checkESenderToday && chkES.Checked) 
			{
				// Because of the else-if, the after-today rule is skipped whenever this branch
				// runs. For example, with both flags set and chkES checked, yesterday's date gets
				// only the equal-today error.
				if(this.dcESDate.Value.Length>0 && !Utils.IsEQToday(this.dcESDate.Value))
				{
					((ErrorProviderControl)this.errProviders["ESDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDTDateEQToday")); blnValid = false;
				}
			}
			else if(isESDateAfterToday)
			{
				// An empty ES date passes both date rules; whether it is required depends only on
				// the ESDate provider.
				if(this.dcESDate.Value.Length>0 && Utils.IsBeforeToday(this.dcESDate.Value))
				{
					((ErrorProviderControl)this.errProviders["ESDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errDateAfterToday")); blnValid = false;
				}
			}
			//--------------
			if(hasROPNumber)
			{
				// The three ROP errors can stack: a partly filled number gives the partial-value
				// error, also the required error when required, and the format error if IsValid
				// fails.
				if(ROPNumberRequired && !ropNumber.HasFullValue)
				{
					((ErrorProviderControl)this.errProviders["ROPNumber"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errFldNotEmpty"), "Уникален номер")); blnValid = false;
				}
				if(ropNumber.HasValue && !ropNumber.IsValid)
				{
					((ErrorProviderControl)this.errProviders["ROPNumber"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPublishROPNoFormat")));
					blnValid = false;
				}
				if(ropNumber.HasValue && !ropNumber.HasFullValue)
				{
					((ErrorProviderControl)this.errProviders["ROPNumber"]).AddCustomError(string.Format(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlPublishROPNo")));						
					blnValid = false;
				}
			}
			//Only Operator
			if(IsAdminUser)
			{
				// The SG date may not lie in the future. The error is passed with
				// ErrorsType.Error, and this check marks the data as invalid.
				if(this.showSG && dcSGDate.Value.Length>0 && Utils.IsAfterToday(this.dcSGDate.Value))
				{
					((ErrorProviderControl)this.errProviders["SGDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errDateBeforeToday"), ErrorsType.Error); blnValid = false;
				}
				// The incoming date may not precede the outgoing date; the error is shown at
				// InDate. Both dates must be non-empty for the comparison to run.
				if(this.dcOutDate.Value.Length>0 && this.dcInDate.Value.Length>0 && Utils.IsDateAfterAnother(dcOutDate.Value,dcInDate.Value))
				{
					((ErrorProviderControl)this.errProviders["InDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlRecDates")); blnValid = false;
				}
				//При въведена дата - задължително полето за номер
				if(this.dcInDate.Value.Length>0 && this.txtInNum.Text.Trim().Length==0) 
				{
					((ErrorProviderControl)this.errProviders["InNum"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlRecNum")); blnValid = false;   
				}			
				//Задължително поле
				if(this.txtPartide.Text.Trim().Length==0) 
				{
					((ErrorProviderControl)this.errProviders["Partide"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlRecPartide")); blnValid = false;   
				}
				//Задължително поле
				if(this.dcReceiveDate.Value.Length==0) 
				{
					((ErrorProviderControl)this.errProviders["ReceiveDate"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlRecReceiveDate")); blnValid = false;   
				}
			}
			//---
			foreach (object obj in this.errProviders.Values)
			{
				// Errors are pushed to the screen only after every custom error has been added.
				err = (ErrorProviderControl)obj;
				err.SetErrors();
			}
			//---
			return blnValid;
		}

		/// <summary>
		/// Returns count line breaks (CR LF) as text, e.g. 2 gives "\r\n\r\n".
		/// </summary>
		private static string CrLf2St(int count)
		{
			// A count of 0 yields an empty string; a negative count makes StringBuilder.Insert
			// throw ArgumentOutOfRangeException.
			return new System.Text.StringBuilder().Insert(0, "\r\n", count).ToString();
		}

		/// <summary>
		/// Prints record
		/// </summary>
		/// <param name="g">Graphics object</param>
		/// <param name="P">Print object start point</param>
		/// <param name="Width">Print object width</param>
		/// <param name="Height">Print object height</param>
		/// <param name="TopOffset">Print object top offset (in QN)</param>
		public override void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
		{
			//Текущо
			int HeightValue = Height;
			//----------
			int ISizeValue = Width - 2*Offset;

			// Both are reset on each call, so PrintHeight ends as the height used by this call and
			// IsClipped reports whether it ran out of room.
			IsClipped = false;
			PrintHeight = 0;
			//---------- 
			//------
			int temp;
			// Same as ISizeValue; both are the width less an Offset margin on each side.
			int IPrintSize = ISizeValue;	
			//------ Title
			//Print Title
			temp = Printing.PrintString(g
				, lblTitle.Text
				, new Rectangle(P.X + Offset, P.Y + Offset, IPrintSize, HeightValue)
				, LabelFontBold
				, ref IsClipped
				);
			
			// Each row follows this pattern: the next rectangle starts PrintHeight lower and gets
			// HeightValue of space. For example, with Height 500 and a 20-pixel title, the next
			// row starts 20 lower with 480 left.
			PrintHeight += temp;
			HeightValue -= temp;
			//------
			if(IsClipped) return;
			//------
			temp = Printing.PrintString(g
				, string.Format("{0} {1}",lblPartide.Text, Utils.getPrintString(txtPartide.Text))
				, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
				, LabelFont
				, ref IsClipped
				);
			// The partide row is followed by no clip check, so printing goes on to the subsidiary
			// and outgoing rows.
			PrintHeight += temp;
			HeightValue -= temp;
			//------
			if(lblSubsidiary.Visible)
			{
				// Printed only when SetFields left the subsidiary visible, matching the layout in
				// ControlLoad.
				temp = Printing.PrintString(g
					, string.Format("{0} {1}",lblSubsidiary.Text, Utils.getPrintString(txtSubsidiary.Text))
					, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
					, LabelFont
					, ref IsClipped
					);
				
				PrintHeight += temp;
				HeightValue -= temp;
			}
			//------
			temp = Printing.PrintString(g
				, string.Format("{0} {1} {2} {3}",lblOutNum.Text,Utils.getPrintString(txtOutNum.Text,3),lblOutDate.Text, Utils.getPrintString(dcOutDate.Value))
				, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
				, LabelFont
				, ref IsClipped
				);

			PrintHeight += temp;
			HeightValue -= temp;
			// The ROP row is printed with the control's PrintValue and is present only when the
			// three-part number exists.
			if(this.hasROPNumber)
			{
				temp = Printing.PrintString(g
					, string.Format("{0} {1}",lblRopNumber.Text,Utils.getPrintString(ropNumber.PrintValue.ToString()))
					, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
					, LabelFont
					, ref IsClipped
					);

				PrintHeight += temp;
				HeightValue -= temp;
			}

			// The ES block appears only when the ESDate field is configured; the publish box
			// inside it also needs the Publish field.
			if(this.hasESDate)
			{
				if(this.chkPublish.Visible)
				{
					// PrintBoxText draws the checkbox state next to its caption and returns the
					// height it used.
					temp = Printing.PrintBoxText(g
						, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
						, this.chkPublish.Checked
						, this.lblPublish.Text
						, ref IsClipped
						);

					PrintHeight += temp;
					HeightValue -= temp;
					if(IsClipped) return;
				}

				
				//------
				temp = Printing.PrintString(g
					, string.Format("{0} {1}",lblESDate.Text, Utils.getPrintString(dcESDate.PrintValue))
					, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
					, LabelFont
					, ref IsClipped
					);

				PrintHeight += temp;
				HeightValue -= temp;
				if(IsClipped) return;

				// The e-sender agreement is printed with chkES's checked state, even if the
				// checkbox was disabled by DisableESender.
				temp = Printing.PrintBoxText(g
					, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
					, this.chkES.Checked
					, this.lblESNote.Text
					, ref IsClipped
					);

				PrintHeight += temp;
				HeightValue -= temp;
				if(IsClipped) return;
			}
			//------
			temp = Printing.PrintString(g
				, lblSubmitContent.Text
				, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, IPrintSize, HeightValue)
				, LabelFont
				, ref IsClipped
				);
			
			PrintHeight += temp;
			HeightValue -= temp;
			//---
			if(IsClipped) return;
			//---
			temp=Printing.PrintString(g
				, this.txtSubmitComment.Text+CrLf2St(1)
				, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
				, TextFont
				, 3
				, ref IsClipped
				);

			// An extra Offset gap separates the comment block from the operator rows below.
			PrintHeight += temp + Offset;
			HeightValue -= temp + Offset;
			//---
			if(IsClipped) return;
			//---
			//Проверка за оператор или администратор
			if(IsAdminUser)
			{
				//------
				temp = Printing.PrintString(g
					, string.Format("{0} {1}",lblReceiveDate.Text, Utils.getPrintString(dcReceiveDate.PrintValue))
					, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
					, LabelFont
					, ref IsClipped
					);
				
				PrintHeight += temp;
				HeightValue -= temp;
				//---
				if(IsClipped) return;
				//------
				if(showSG)
				{
					temp = Printing.PrintString(g
						, string.Format("{0} {1} {2} {3}",lblSGNumber.Text,Utils.getPrintString(txtSGNumber.Text),lblSGDate.Text, Utils.getPrintString(dcSGDate.PrintValue))
						, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
						, LabelFont
						, ref IsClipped
						);

					PrintHeight += temp;
					HeightValue -= temp;
					//---
					if(IsClipped) return;
				}
				//------
				temp = Printing.PrintString(g
					, string.Format("{0} {1} {2} {3}",lblInNum.Text,Utils.getPrintString(txtInNum.Text,3),lblInDate.Text, Utils.getPrintString(dcInDate.PrintValue))
					, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
					, LabelFont
					, ref IsClipped
					);
				
				PrintHeight += temp;
				HeightValue -= temp;		
				//---
				if(IsClipped) return;
				//------
				temp = Printing.PrintString(g
					, lblOperComment.Text
					, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, IPrintSize, HeightValue)
					, LabelFont
					, ref IsClipped
					);
				
				PrintHeight += temp;
				HeightValue -= temp;
				//---
				if(IsClipped) return;
				//---
				temp=Printing.PrintString(g
					, txtOperComment.Text+CrLf2St(1)
					, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, ISizeValue, HeightValue)
					, TextFont
					, 3
					, ref IsClipped
					);
			
				PrintHeight += temp + Offset;
				HeightValue -= temp + Offset;
				//---
				if(IsClipped) return;

			}//if
		}

		/// <summary>
		/// Control startup function
		/// </summary>
		public override void ControlLoad()
		{
			//START -----------------------------------------------------
			int Left = 20;
			// Second is the x position of the input column and Left that of the label column.
			int Second = 205;
			// ControlHeight is the running y position; each row moves it down by its height plus a
			// 10-pixel gap.
			ControlHeight = 10;
			// The top margin grows by 10 unless the border style is NoTop or NoBottomTop. The
			// matching bottom margin is added before BaseDraw.
			if(this.PanelBorderStyle!=PanelBorder.NoTop && this.PanelBorderStyle!=PanelBorder.NoBottomTop) ControlHeight +=10;
			SizeF size;
			
			//Title
			Font fB = new Font(this.Font, FontStyle.Bold);
			// Measuring at width 700 gives the height of the wrapped bold title, so a long title
			// gets a taller label.
			size = g.MeasureString(lblTitle.Text, fB, 700);
			lblTitle.Font = fB;
			lblTitle.Size = new Size(700,(int)size.Height);
			lblTitle.Location = new Point(Left, ControlHeight);
			
			ControlHeight = ControlHeight + lblTitle.Height + 10;

			//--------------------------------------
			Font f1 = new Font(this.Font, FontStyle.Regular);
			//--------------------------------------
			// Partide
			lblPartide.Font = f1;
			lblPartide.Location = new Point(Left, ControlHeight);

			txtPartide.Location = new Point(Second, ControlHeight);
			//--------------------------------------
			ControlHeight = ControlHeight + lblPartide.Height + 10;
			//---
			if(lblSubsidiary.Visible)
			{
				// Subsidiary
				lblSubsidiary.Font = f1;
				lblSubsidiary.Location = new Point(Left, ControlHeight);

				txtSubsidiary.Location = new Point(Second, ControlHeight);

				//--------------------------------------
				ControlHeight = ControlHeight + lblSubsidiary.Height + 10;
			}
			//---
			// OutNum, Date
			lblOutNum.Font = f1;
			lblOutNum.Location = new Point(Left, ControlHeight);
			txtOutNum.Location = new Point(Second, ControlHeight);

			lblOutDate.Font = f1;
			// Out date label and control follow the text box on the same row. With designer sizes
			// 100 and 45 the date control lands at x = 205 + 100 + 45 = 350.
			lblOutDate.Location = new Point(Second+ txtOutNum.Width, ControlHeight);

			dcOutDate.Location = new Point(Second+ txtOutNum.Width + lblOutDate.Width, ControlHeight);
			//--------------------------------------
			ControlHeight = ControlHeight + lblOutNum.Height + 10;
			//------
			//ROPNumber
			if(this.hasROPNumber)
			{
				// ROPNumber
				lblRopNumber.Font = f1;
				lblRopNumber.Location = new Point(Left, ControlHeight);
				ropNumber.Location = new Point(Second, ControlHeight);
				//------------------------
				ControlHeight += lblRopNumber.Height;
			}
			//------
			//ESenderDate
			if(this.hasESDate)
			{
				if(this.chkPublish.Visible)
				{
					// The checkbox is resized to 23×23 so the caption offset below matches its
					// width.
					this.chkPublish.Size = new Size(23,23);
					this.chkPublish.Location = new Point(Second, ControlHeight);

					// The caption sits 5 pixels lower to line up with the checkbox's text
					// baseline.
					this.lblPublish.Location = new Point(Second+chkPublish.Size.Width, ControlHeight+5);
					
					// The caption wraps in the width left of the control, e.g. ControlWidth 900
					// gives 900 − 205 − 23 − 20 = 652.
					size = g.MeasureString(lblPublish.Text, this.Font, ControlWidth - Second - chkPublish.Size.Width-20);
					this.lblPublish.Size = new Size(ControlWidth - Second - chkPublish.Size.Width-20, (int)size.Height);

					ControlHeight = ControlHeight + (int)size.Height + 10;
				}				
				// ESenderDate
				lblESDate.Font = f1;
				lblESDate.Location = new Point(Left, ControlHeight);
				dcESDate.Location = new Point(Second, ControlHeight);
				
				// The ES date label's height, 32 in the designer, moves the e-sender checkbox row
				// directly below it.
				ControlHeight += lblESDate.Height;

				this.chkES.Size = new Size(23,23);
				this.chkES.Location = new Point(Second, ControlHeight);

				this.lblESNote.Location = new Point(Second+chkES.Size.Width, ControlHeight+5);

				size = g.MeasureString(lblESNote.Text, this.Font, ControlWidth - Second - chkES.Size.Width-20);
				// The label is sized to its measured wrapped height, so the longer text set by
				// ESNoteMil gets more rows.
				this.lblESNote.Size = new Size(ControlWidth - Second - chkES.Size.Width-20, (int)size.Height);

				ControlHeight = ControlHeight + lblESNote.Height+10;
			}
			else
			{
				// Without an ESDate field, the ES date and e-sender agreement are hidden; Print
				// skips them through hasESDate.
				lblESDate.Visible = false;
				dcESDate.Visible = false;
				chkES.Visible = false;
				lblESNote.Visible = false;

			}
			//------
			lblSubmitContent.Font = f1;
			lblSubmitContent.Location = new Point(Left, ControlHeight);
			txtSubmitComment.Location = new Point(Second, ControlHeight);
			
			// The comment row advances by the text box height, since the multiline box is taller
			// than its label.
			ControlHeight = ControlHeight + txtSubmitComment.Height + 10;

			//----------
			//Ако е оператор/админ	
			if(IsAdminUser)
			{
				//------------
				this.pnlOper.SuspendLayout();
				//------------
				this.pnlOper.Height = 0;
				this.pnlOper.Width = 700;

				this.pnlOper.Location = new Point(Left, ControlHeight);

				// r is the y position inside pnlOper, measured from the panel's own top.
				int r = 10;
				//Left
				Left -= 20;
				Second -= 20;
				//---------------
				this.pnlOper.Controls.Add(this.lblReceiveDate);
				// Admin controls are moved into the panel here rather than at construction, so
				// this method adds them once per call.
				this.pnlOper.Controls.SetChildIndex(lblReceiveDate,0);			
				
				this.pnlOper.Controls.Add(this.dcReceiveDate);
				this.pnlOper.Controls.SetChildIndex(dcReceiveDate,0);
				
				//ReceiveDate
				//--------------------------------------
				lblReceiveDate.Font = f1;
				lblReceiveDate.Location = new Point(Left, r);
			
				dcReceiveDate.Location = new Point(Second, r);
				//--------------------------------------
				r += lblReceiveDate.Height + 10;
				//--------------------------------------
				//SGNumber, Date
				if(this.showSG)
				{
					// The SG number and date controls join the panel only when showSG is set.
					this.pnlOper.Controls.Add(this.lblSGNumber);
					this.pnlOper.Controls.SetChildIndex(lblSGNumber,0);
					
					this.pnlOper.Controls.Add(this.txtSGNumber);
					this.pnlOper.Controls.SetChildIndex(txtSGNumber,0);

					lblSGNumber.Font = f1;
					lblSGNumber.Location = new Point(Left, r);
					
					txtSGNumber.Location = new Point(Second, r);
					
					this.pnlOper.Controls.Add(this.lblSGDate);
					this.pnlOper.Controls.SetChildIndex(lblSGDate,0);

					this.pnlOper.Controls.Add(this.dcSGDate);
					this.pnlOper.Controls.SetChildIndex(dcSGDate,0);

					lblSGDate.Font = f1;
					lblSGDate.Location = new Point(Second+txtSGNumber.Width, r);

					dcSGDate.Location = new Point(Second+txtSGNumber.Width+lblSGDate.Width, r);
					//--------------------------------------
					r += lblSGNumber.Height + 10;
				}							
	
				//--------------------------------------
				//InNum, Date

				this.pnlOper.Controls.Add(this.lblInNum);
				this.pnlOper.Controls.SetChildIndex(lblInNum,0);

				this.pnlOper.Controls.Add(this.txtInNum);
				this.pnlOper.Controls.SetChildIndex(txtInNum,0);

				lblInNum.Font = f1;
				lblInNum.Location = new Point(Left, r);
					
				txtInNum.Location = new Point(Second, r);
					
				this.pnlOper.Controls.Add(this.lblInDate);
				this.pnlOper.Controls.SetChildIndex(lblInDate,0);

				this.pnlOper.Controls.Add(this.dcInDate);
				this.pnlOper.Controls.SetChildIndex(dcInDate,0);

				lblInDate.Font = f1;
				lblInDate.Location = new Point(Second+txtInNum.Width, r);

				dcInDate.Location = new Point(Second+txtInNum.Width+lblInDate.Width, r);
				//--------------------------------------
				r += lblOutNum.Height + 10;
				//--------------------------------------
				//lblOperComment
				this.pnlOper.Controls.Add(this.lblOperComment);
				this.pnlOper.Controls.SetChildIndex(lblOperComment,0);

				lblOperComment.Location = new Point(Left, r);																					

				//------
				this.pnlOper.Controls.Add(this.txtOperComment);
				this.pnlOper.Controls.SetChildIndex(txtOperComment,0);

				txtOperComment.Location = new Point(Second, r);

				r += txtOperComment.Height;
				
				//--

				r += 10;

				// The panel height is the sum of the rows placed, plus the bottom gap.
				this.pnlOper.Height = r;

				// The literal 20 is used because Left was already reduced to 0 for the inner
				// layout.
				this.pnlOper.Location = new Point(20, ControlHeight);	
				
				this.pnlOper.ResumeLayout();
	
				ControlHeight = ControlHeight + pnlOper.Height + 10;
			}		
			else
			{
				// Non-admin users never see the operator panel, and its controls were never
				// created.
				this.pnlOper.Visible = false;
			}
			ControlHeight += 10;
			//--------------------------------------
			if(this.PanelBorderStyle!=PanelBorder.NoBottom && this.PanelBorderStyle!=PanelBorder.NoBottomTop) ControlHeight +=10;
			// BaseDraw runs last, after ControlHeight includes both margins.
			BaseDraw();

			//END -------------------------------------------------------
		}
		#endregion
		//--------------------------------------------------
		#region Events
		private void lblESNote_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Starts a separate browser process with a fixed document address whenever the link
			// part of the note is clicked.
			System.Diagnostics.Process.Start("IExplore","http://www.aop.bg/fckedit2/user/File/bg/practika/e_sender_e.pdf");
		}
		#endregion
		//--------------------------------------------------
		#region Service
		//--------------------------------------------------
		private void SetProperties(Hashtable htProperties)
		{
			// Each flag reacts only to an exact string: "1" turns a feature on, and for ShowSG "0"
			// turns it off. Any other value keeps the default.
			if (htProperties.ContainsKey("DisableESender") && htProperties["DisableESender"].ToString()=="1")
			{
				chkES.Enabled = false;
			}
			//ESDateAfterToday
			if (htProperties.ContainsKey("ESDateAfterToday") && htProperties["ESDateAfterToday"].ToString()=="1")
			{
				this.isESDateAfterToday = true;
			}
			//ESenderToday
			if (htProperties.ContainsKey("ESenderToday") && htProperties["ESenderToday"].ToString()=="1")
			{
				this.checkESenderToday = true;
			}			
			//ShowSG
			if (htProperties.ContainsKey("ShowSG") && htProperties["ShowSG"].ToString()=="0")
			{
				this.showSG = false;
			}
			//ESNoteMil
			if (htProperties.ContainsKey("ESNoteMil") && htProperties["ESNoteMil"].ToString()=="1")
			{
				// This longer agreement text replaces the designer text; ControlLoad measures
				// whichever text is set, so the label grows to fit.
				lblESNote.Text = "Съгласен съм с Общите условия на АОП за използване на услугата Електронен подател, "
					+ "а в случай на невъзложена поръчка,  АОП да изпрати данните, необходими за публикуване на обявление "
					+ "за допълнителна информация, информация за незавършена процедура или Corrigendum до ОВ на ЕС, в съответствие "
					+ "с Общите условия на АОП за използване на услугата Електронен подател";
			}	
		}

		//--------------------------------------------------
		private void SetFields(Hashtable htFlds)
		{			
			// The caller's table is kept by reference, so GetData follows the same key set.
			htFields = htFlds;
			//--------------------------------------
			FieldData fld;
			//--------------------------------------

			if (htFields.ContainsKey("Partide"))
			{
				// Each configured value must be a FieldData; any other type makes the cast throw
				// InvalidCastException.
				fld = (FieldData)htFields["Partide"];

				// A null DefValue leaves the designer's empty text.
				if(fld.DefValue!=null) 
				{
					this.txtPartide.Text = fld.DefValue;
				}

				ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.txtPartide);
				ep.Integer = true;
				// Required is the inverse of the field's Optional flag; ValidateData later adds
				// its own custom rules on top.
				ep.Required = !fld.Optional;
				ep.FieldName = fld.Name;
				// The provider is stored under the field key that ValidateData uses to attach
				// custom errors; Hashtable.Add throws on a duplicate key, so this method can run
				// only once per instance.
				this.errProviders.Add("Partide",ep);
			}
			//--------------------------------------
			if (htFields.ContainsKey("Subsidiary"))
			{
				fld = (FieldData)htFields["Subsidiary"];

				if(fld.DefValue!=null)
				{
					this.txtSubsidiary.Text = fld.DefValue;
				}

				ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.txtSubsidiary);
				ep.Required = !fld.Optional;
				ep.FieldName = fld.Name;
				this.errProviders.Add("Subsidiary",ep);
			}
			else
			{
				// Hiding the label is also the signal ControlLoad and Print check before laying
				// out or printing the subsidiary row.
				lblSubsidiary.Visible = false;
				txtSubsidiary.Visible = false;
			}
			//--------------------------------------
			if (htFields.ContainsKey("OutNum"))
			{
				fld = (FieldData)htFields["OutNum"];

				if(fld.DefValue!=null) 
				{
					this.txtOutNum.Text = fld.DefValue;
				}
				
				ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.txtOutNum);
				ep.Required = !fld.Optional;
				ep.FieldName = fld.Name;
				this.errProviders.Add("OutNum",ep);
			}
			//--------------------------------------
			if (htFields.ContainsKey("OutDate"))
			{
				fld = (FieldData)htFields["OutDate"];

				if(fld.DefValue!=null)
				{
					this.dcOutDate.Value = fld.DefValue;
				}
				
				ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.dcOutDate);
				ep.Required = !fld.Optional;
				ep.FieldName = fld.Name;
				this.errProviders.Add("OutDate",ep);
			}
			//--------------------------------------
			if (htFields.ContainsKey("ESDate"))
			{
				// Turns on the ES block in ControlLoad and Print.
				hasESDate = true;
				fld = (FieldData)htFields["ESDate"];
				if(fld.DefValue!=null) 
				{
					this.dcESDate.Value = fld.DefValue;
				}
				
				ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.dcESDate);
				ep.Required = !fld.Optional;
				ep.FieldName = fld.Name;
				this.errProviders.Add("ESDate",ep);
			}
			//ROPNumber
			if(htFields.ContainsKey("Number1") && htFields.ContainsKey("Number2") && htFields.ContainsKey("Number3"))
			{
				this.hasROPNumber = true;
				//------
				this.lblRopNumber.Visible = true;
				this.ropNumber = new ROPNumber();
				//------
				this.Controls.Add(ropNumber);
				this.Controls.SetChildIndex(ropNumber,0);
				//------
				fld = (FieldData)htFields["Number1"];
				if(fld.DefValue!=null) 
				{
					this.ropNumber.Number1 = fld.DefValue;
				}
				// Only Number1's Optional flag decides whether the whole ROP number is required.
				if(fld.Optional)this.ROPNumberRequired=false;

				fld = (FieldData)htFields["Number2"];
				if(fld.DefValue!=null) 
				{
					this.ropNumber.Number2 = fld.DefValue;
				}
				fld = (FieldData)htFields["Number3"];
				if(fld.DefValue!=null) 
				{
					this.ropNumber.Number3 = fld.DefValue;
				}
				
				ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.ropNumber);
				ep.Required = ROPNumberRequired;
				// The error name is a fixed label rather than any field's Name, because one
				// provider covers all three parts.
				ep.FieldName = "Уникален номер";
				// Stored under "ROPNumber", not a field key, which is the key ValidateData uses
				// for the ROP errors.
				this.errProviders.Add("ROPNumber",ep);
			}
			//--------------------------------------
			if (htFields.ContainsKey("Publish"))
			{
				fld = (FieldData)htFields["Publish"];
				if(fld.DefValue!=null) 
				{
					// Only a default of "1" checks the box; any other non-null default clears it.
					this.chkPublish.Checked = fld.DefValue=="1";
				}
				// Making the checkbox visible also turns on the publish/ES-date checks in
				// ValidateData and the publish box in Print.
				this.chkPublish.Visible = true;
				this.lblPublish.Visible = true;
				ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.chkPublish);
				ep.Required = !fld.Optional;
				ep.FieldName = fld.Name;
				this.errProviders.Add("Publish",ep);
			}
			
			//--------------------------------------
			if (htFields.ContainsKey("ESender"))
			{
				fld = (FieldData)htFields["ESender"];
				if(fld.DefValue!=null) 
				{
					// Only a default of "1" checks the e-sender box; other non-null defaults clear
					// it.
					this.chkES.Checked = fld.DefValue=="1";
				}
				ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.chkES);
				ep.Required = !fld.Optional;
				ep.FieldName = fld.Name;
				this.errProviders.Add("ESender",ep);
			}
			//--------------------------------------
			if (htFields.ContainsKey("SubmitComment"))
			{
				fld = (FieldData)htFields["SubmitComment"];
				if(fld.DefValue!=null) 
				{
					this.txtSubmitComment.Text = fld.DefValue;
				}
				ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.txtSubmitComment);
				ep.Required = !fld.Optional;
				ep.FieldName = fld.Name;
				this.errProviders.Add("SubmitComment",ep);
			}
			//--------------------------------------
			//Ако е администратор или оператор
			if(IsAdminUser)
			{
				//--------------------------------------
				if (htFields.ContainsKey("ReceiveDate"))
				{
					// The operator-panel fields are registered only for admin users, so the
					// admin-only checks in ValidateData never see providers for these controls
					// otherwise.
					fld = (FieldData)htFields["ReceiveDate"];
					if(fld.DefValue!=null) 
					{
						this.dcReceiveDate.Value = fld.DefValue;
					}
					ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.dcReceiveDate);
					ep.Required = !fld.Optional;
					ep.FieldName = fld.Name;
					this.errProviders.Add("ReceiveDate",ep);
				}
				//--------------------------------------
				if (htFields.ContainsKey("SGNumber"))
				{
					fld = (FieldData)htFields["SGNumber"];
					if(fld.DefValue!=null) 
					{
						this.txtSGNumber.Text = fld.DefValue;
					}
					ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.txtSGNumber);
					// The SG number is checked as an integer, like the partide.
					ep.Integer = true;
					ep.Required = !fld.Optional;
					ep.FieldName = fld.Name;
					this.errProviders.Add("SGNumber",ep);
				}
				//--------------------------------------
				if (htFields.ContainsKey("SGDate"))
				{
					fld = (FieldData)htFields["SGDate"];
					if(fld.DefValue!=null) 
					{
						this.dcSGDate.Value = fld.DefValue;
					}
					ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.dcSGDate);
					ep.Required = !fld.Optional;
					ep.FieldName = fld.Name;
					this.errProviders.Add("SGDate",ep);
				}
				//--------------------------------------
				if (htFields.ContainsKey("InNum"))
				{
					fld = (FieldData)htFields["InNum"];
					if(fld.DefValue!=null) 
					{
						this.txtInNum.Text = fld.DefValue;
					}
					ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.txtInNum);
					ep.Required = !fld.Optional;
					ep.FieldName = fld.Name;
					this.errProviders.Add("InNum",ep);
				}
				//--------------------------------------
				if (htFields.ContainsKey("InDate"))
				{
					fld = (FieldData)htFields["InDate"];
					if(fld.DefValue!=null) 
					{
						this.dcInDate.Value = fld.DefValue;
					}
					ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.dcInDate);
					ep.Required = !fld.Optional;
					ep.FieldName = fld.Name;
					this.errProviders.Add("InDate",ep);
				}
				//--------------------------------------
				if (htFields.ContainsKey("OperComment"))
				{
					fld = (FieldData)htFields["OperComment"];
					if(fld.DefValue!=null) 
					{
						this.txtOperComment.Text = fld.DefValue;
					}
					ErrorProviderControl ep = new ErrorProviderControl((BaseControl)this, this.txtOperComment);
					ep.Required = !fld.Optional;
					ep.FieldName = fld.Name;
					// The operator comment's provider is the last one registered; GetData returns
					// this value only for admin users.
					this.errProviders.Add("OperComment",ep);
				}
				//--------------------------------------
			}//if
		}
		#endregion
	}
}
