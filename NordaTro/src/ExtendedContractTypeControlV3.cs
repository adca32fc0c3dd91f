/*
 * A Windows Forms control that records a contract type, chosen with three radio buttons for works,
 * supplies and services, plus optional detail fields: a works list, a supplies list, a service
 * category with a yes/no group, a location box and a NUTS code. The constructor builds the
 * designer controls, applies the display properties and then creates only those detail controls
 * whose keys appear in the field table. For each one it sets a has flag and registers an error
 * provider in errProviders. ValidateData, GetData, PrintContent and ControlLoad read those flags,
 * so SetFields must run before any of them. ControlLoad lays the controls out top to bottom by
 * adding up ControlHeight, and PrintContent draws the same content in three printed columns.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Resources;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro {
	public class ExtendedContractTypeControlV3 : BaseControl
	{
		private Label lblTitle;
		private Label lblHeaderText;
		private RadioButton rbWorks;
		private RadioButton rbSupplies;
		private RadioButton rbServices;
		private Panel pnlWorks;
		private Panel pnlSupplies;
		private Panel pnlServices;
		private Label lblWorksLocation;
		private TextBox txtWorksLocation;
		private Label lblServicesCat;
		
		/// <summary>
		/// Graphics passed to the constructor. ControlLoad uses it to measure label text, and it is
		/// also handed to each RadioButtonList when that list is built.
		/// </summary>
		private Graphics g;
		private RadioButtonList rblWorks;
		private RadioButtonList rblSupplies;
		private YesNoGroup yn;
		private ServiceCategory sCat;
		private NordaTro.CustomControls.NUTSCode ncWorks;

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Width of each of the three column panels. The constructor sets it to 226, the radio
		/// lists are built 20 narrower (206), and ControlLoad derives every column's x position
		/// from it.
		/// </summary>
		private int pnlWidth = 0;
		/// <summary>
		/// Height of the location box in text rows. ControlLoad sizes the box at textRows * 16
		/// pixels (32 for 2 rows), and PrintContent passes it to PrintString when printing the
		/// location text.
		/// </summary>
		private int textRows = 2;
		/// <summary>
		/// The has flags are set only in SetFields, from the keys present in the field table.
		/// reqLocation and reqNUTS are the negation of the matching FieldData.Optional.
		/// </summary>
		private bool hasLocation = false;
		private bool hasNUTS = false;
		private bool hasYN = false;
		private bool hasSvrCat = false;
		private bool hasWorks = false;
		private bool hasSupplies = false;
		private bool reqLocation = false;
		private bool reqNUTS = false;
		/// <summary>
		/// Set only from the ES_Specific property. The only effect shown here is a different
		/// caption for the service category.
		/// </summary>
		private bool isEU = false;
		/// <summary>
		/// Replaced by the caller's table in SetFields. GetData checks it for ContractType to
		/// decide whether to output that key.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// Nomenclature tables with Key and Value columns. They are bound to the works and supplies
		/// lists and read again at print time, when the ID column is also read.
		/// </summary>
		private DataTable tblWorks = new DataTable();
		private DataTable tblSupplies = new DataTable();
		
		/// <summary>
		/// Order matters. InitializeComponent must create the designer controls before InitControls
		/// and SetProperties touch them. SetProperties must set isEU before SetFields reads it, and
		/// InitControls must create the NUTS control before SetFields wraps it in an error
		/// provider.
		/// </summary>
		public ExtendedContractTypeControlV3(Graphics g, Hashtable htProperties, Hashtable htFields) {
			InitializeComponent();

			this.g = g;
			// Overrides the field's initial 0; ControlLoad and the radio list widths depend on
			// this value.
			this.pnlWidth = 226;
			
			InitControls();
			SetProperties(htProperties);
			SetFields( htFields );
		}

		/// <summary>
		/// Adds frame borders to the three column panels and always creates the NUTS control, even
		/// when no NUTS field is configured. ControlLoad positions the NUTS control only when
		/// hasNUTS is set.
		/// </summary>
		private void InitControls() {
			pnlWorks.BorderStyle = BorderStyle.FixedSingle;
			pnlSupplies.BorderStyle = BorderStyle.FixedSingle;
			pnlServices.BorderStyle = BorderStyle.FixedSingle;
			
			//Create Nuts Controls
			ncWorks = new NordaTro.CustomControls.NUTSCode();
			Controls.Add(ncWorks);
			// Index 0 brings the new control to the front of the z-order.
			Controls.SetChildIndex(ncWorks, 0);

		}
		
		/// <summary>
		/// Every key is optional. A missing key leaves the designer text, which is empty for the
		/// title, header and notice labels.
		/// </summary>
		private void SetProperties( Hashtable htProperties ) {
			if (htProperties.ContainsKey("Title"))
				lblTitle.Text = htProperties["Title"].ToString();

			// The Notice text is shown in the label inside the services panel.
			if (htProperties.ContainsKey("Notice"))
				lblServicesCat.Text = htProperties["Notice"].ToString();

			if (htProperties.ContainsKey("HeaderText"))
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			
			// Only the exact string "1" sets isEU. Any other value, or no key at all, clears it.
			if (htProperties.ContainsKey ("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
				isEU = true;
			else 
				isEU = false;

			// A value of "1" drops the lettered prefixes from the three radio captions; otherwise
			// the captions keep them.
			if (htProperties.ContainsKey ("HideLetters") && htProperties["HideLetters"].ToString() == "1") {
				rbWorks.Text = "Строителство";
				rbSupplies.Text = "Доставки";
				rbServices.Text = "Услуги";
			}
			else {
				rbWorks.Text = "(а) Строителство";
				rbSupplies.Text = "(б) Доставки";
				rbServices.Text = "(в) Услуги";
			}
		}
		
		/// <summary>
		/// Precondition: the table must contain ContractType, because that entry's FieldData name
		/// is read without a ContainsKey check. Every other field is optional and gets its control,
		/// flag and error provider only when its key is present.
		/// </summary>
		private void SetFields( Hashtable htFlds ) {
			htFields = htFlds;
			FieldData fd;
			ErrorProviderControl ep;
			
			//Create ErrorProviders
			errProviders.Add("ContractType", new ErrorProviderControl(this,null,lblTitle));
			((ErrorProviderControl)errProviders["ContractType"]).FieldName = ((FieldData)htFields["ContractType"]).Name;
			
		
			//Create WorksRadio controls if existing
			if ( htFields.ContainsKey("WorksRadio") ) {
				
				fd = (FieldData)htFields["WorksRadio"];
				
				hasWorks = true;

				// The list is filled from the nomenclature named by the field, bound on Key and
				// Value, and preset from the field's default value split by FldDelimiter. Tag
				// keeps the field name that ValidateData puts into its not-selected message.
				tblWorks = comData.GetNom(fd.NomName);
				rblWorks = new RadioButtonList(g, pnlWidth - 20, 1, this.Font, TELVEVEL.Common.Align.Left);
				rblWorks.HasClear = true;
				rblWorks.Location = new Point(0, 0);
				rblWorks.Bind(tblWorks, "Key", "Value", null, null);
				rblWorks.Tag = fd.Name;
				rblWorks.SetSeparatedValue(fd.DefValue, FldDelimiter);
				pnlWorks.Controls.Add(rblWorks);
				// Index 0 puts the list on top inside its panel.
				pnlWorks.Controls.SetChildIndex(rblWorks, 0);
				ep = new ErrorProviderControl(this,rblWorks);
				ep.FieldName = fd.Name;
				errProviders.Add("WorksRadio", ep);
			}

			//Create SuppliesRadio controls if existing
			if ( htFields.ContainsKey("SuppliesRadio") ) {
				
				fd = (FieldData)htFields["SuppliesRadio"];
				
				hasSupplies = true;
				tblSupplies = comData.GetNom(fd.NomName);
				rblSupplies = new RadioButtonList(g, pnlWidth - 20, 1, this.Font, TELVEVEL.Common.Align.Left);
				rblSupplies.HasClear = true;
				rblSupplies.Location = new Point(0, 0);
				rblSupplies.Bind(tblSupplies, "Key", "Value", null, null);
				rblSupplies.Tag = fd.Name;
				rblSupplies.SetSeparatedValue(fd.DefValue, FldDelimiter);
				pnlSupplies.Controls.Add(rblSupplies);
				pnlSupplies.Controls.SetChildIndex(rblSupplies, 0);
				ep = new ErrorProviderControl(this, rblSupplies);
				ep.FieldName = fd.Name;
				errProviders.Add("SuppliesRadio", ep);
			}

			//Set Location
			
			if ( htFields.ContainsKey("Location") ) {
				
				hasLocation = true;
				fd = (FieldData)htFields["Location"];
				lblWorksLocation.Visible = true;
				txtWorksLocation.Visible = true;
				// Stored here but applied to the error provider only in ValidateData.
				reqLocation = !fd.Optional;

				ep = new ErrorProviderControl(this, txtWorksLocation);
				ep.FieldName = fd.Name;
				errProviders.Add("WorksLocation", ep);
			}
			else {
				lblWorksLocation.Visible = false;
				txtWorksLocation.Visible = false;
			}

			//Set Nuts
			if ( htFields.ContainsKey("NUTS") ) {
				
				hasNUTS = true;
				fd = (FieldData)htFields["NUTS"];
				reqNUTS = !fd.Optional;
				ep = new ErrorProviderControl(this, ncWorks);
				ep.FieldName = fd.Name;
				errProviders.Add("WorksNUTS", ep);
			}

			//Create ServiceCategory control if existing
			if ( htFields.ContainsKey("ServiceCategory") ) {
				lblServicesCat.Visible = true;
				fd = (FieldData)htFields["ServiceCategory"];
				
				hasSvrCat = true;

				// Built from the field's nomenclature name and placed at the top of the services
				// panel. ControlLoad later stacks the notice label and yes/no group below it.
				sCat = new ServiceCategory(fd.NomName);
				sCat.Location = new Point(0, 0);
				// When isEU is set, the control's category caption is replaced.
				if (isEU) sCat.CategoryText = "Категория услуги:";
				pnlServices.Controls.Add(sCat);
				pnlServices.Controls.SetChildIndex(sCat, 0);
				ep = new ErrorProviderControl(this, sCat);
				ep.Integer = true;
				ep.FieldName = fd.Name;
				errProviders.Add("ServiceCategory", ep);
			}
			else
				lblServicesCat.Visible = false;

			//Create NoticeRadio control if existing
			if ( htFields.ContainsKey("NoticeRadio") ) {
				
				fd = (FieldData)htFields["NoticeRadio"];
				
				hasYN = true;

				// The yes/no group is added to the services panel with a clear link, and it is
				// skipped by tab navigation because TabStop is false.
				yn = new YesNoGroup();
				yn.TabStop = false;
				yn.showClearLink();
				pnlServices.Controls.Add(yn);
				pnlServices.Controls.SetChildIndex(yn, 0);
				ep = new ErrorProviderControl(this, yn);
				ep.FieldName = fd.Name;
				errProviders.Add("NoticeRadio", ep);
			}
		}

		/// <summary>
		/// Components are disposed only on the disposing path. The service category control is
		/// disposed on either path and then set to null, so a second call skips it.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) components.Dispose();
			}
			if (sCat!=null) {
				sCat.Dispose();
				sCat = null;
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.pnlWorks = new System.Windows.Forms.Panel();
			this.txtWorksLocation = new System.Windows.Forms.TextBox();
			this.lblWorksLocation = new System.Windows.Forms.Label();
			this.pnlSupplies = new System.Windows.Forms.Panel();
			this.pnlServices = new System.Windows.Forms.Panel();
			this.lblServicesCat = new System.Windows.Forms.Label();
			this.rbWorks = new System.Windows.Forms.RadioButton();
			this.rbSupplies = new System.Windows.Forms.RadioButton();
			this.rbServices = new System.Windows.Forms.RadioButton();
			this.pnlServices.SuspendLayout();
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
			this.lblTitle.Size = new System.Drawing.Size(384, 23);
			this.lblTitle.TabIndex = 0;
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(8, 40);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.Size = new System.Drawing.Size(384, 23);
			this.lblHeaderText.TabIndex = 1;
			// 
			// pnlWorks
			// 
			this.pnlWorks.Location = new System.Drawing.Point(8, 112);
			this.pnlWorks.Name = "pnlWorks";
			this.pnlWorks.Size = new System.Drawing.Size(296, 40);
			this.pnlWorks.TabIndex = 2;
			// 
			// txtWorksLocation
			// 
			this.txtWorksLocation.Location = new System.Drawing.Point(8, 208);
			this.txtWorksLocation.MaxLength = 4000;
			this.txtWorksLocation.Multiline = true;
			this.txtWorksLocation.Name = "txtWorksLocation";
			this.txtWorksLocation.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtWorksLocation.Size = new System.Drawing.Size(824, 40);
			this.txtWorksLocation.TabIndex = 1;
			this.txtWorksLocation.Text = "";
			// 
			// lblWorksLocation
			// 
			this.lblWorksLocation.Location = new System.Drawing.Point(16, 176);
			this.lblWorksLocation.Name = "lblWorksLocation";
			this.lblWorksLocation.Size = new System.Drawing.Size(656, 23);
			this.lblWorksLocation.TabIndex = 0;
			this.lblWorksLocation.Text = "Основна площадка или място на изпълнение на строителството, място на доставката" +
				" или място на предоставяне на услугите";
			// 
			// pnlSupplies
			// 
			this.pnlSupplies.Location = new System.Drawing.Point(312, 112);
			this.pnlSupplies.Name = "pnlSupplies";
			this.pnlSupplies.Size = new System.Drawing.Size(256, 40);
			this.pnlSupplies.TabIndex = 3;
			// 
			// pnlServices
			// 
			this.pnlServices.Controls.Add(this.lblServicesCat);
			this.pnlServices.Location = new System.Drawing.Point(576, 112);
			this.pnlServices.Name = "pnlServices";
			this.pnlServices.Size = new System.Drawing.Size(256, 40);
			this.pnlServices.TabIndex = 4;
			// 
			// lblServicesCat
			// 
			this.lblServicesCat.Location = new System.Drawing.Point(8, 8);
			this.lblServicesCat.Name = "lblServicesCat";
			this.lblServicesCat.TabIndex = 2;
			// 
			// rbWorks
			// 
			this.rbWorks.Location = new System.Drawing.Point(16, 80);
			this.rbWorks.Name = "rbWorks";
			this.rbWorks.Size = new System.Drawing.Size(112, 24);
			this.rbWorks.TabIndex = 5;
			// 
			// rbSupplies
			// 
			this.rbSupplies.Location = new System.Drawing.Point(320, 80);
			this.rbSupplies.Name = "rbSupplies";
			this.rbSupplies.TabIndex = 6;
			// 
			// rbServices
			// 
			this.rbServices.Location = new System.Drawing.Point(576, 80);
			this.rbServices.Name = "rbServices";
			this.rbServices.TabIndex = 7;
			// 
			// ExtendedContractTypeControlV3
			// 
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblHeaderText);
			this.Controls.Add(this.pnlWorks);
			this.Controls.Add(this.pnlSupplies);
			this.Controls.Add(this.pnlServices);
			this.Controls.Add(this.rbWorks);
			this.Controls.Add(this.rbSupplies);
			this.Controls.Add(this.rbServices);
			this.Controls.Add(this.txtWorksLocation);
			this.Controls.Add(this.lblWorksLocation);
			this.Name = "ExtendedContractTypeControlV3";
			this.Size = new System.Drawing.Size(888, 312);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblWorksLocation, 0);
			this.Controls.SetChildIndex(this.txtWorksLocation, 0);
			this.Controls.SetChildIndex(this.rbServices, 0);
			this.Controls.SetChildIndex(this.rbSupplies, 0);
			this.Controls.SetChildIndex(this.rbWorks, 0);
			this.Controls.SetChildIndex(this.pnlServices, 0);
			this.Controls.SetChildIndex(this.pnlSupplies, 0);
			this.Controls.SetChildIndex(this.pnlWorks, 0);
			this.Controls.SetChildIndex(this.lblHeaderText, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.pnlServices.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs in four steps: push the required flags, run each provider's own Validate, add
		/// cross-field errors that depend on the chosen contract type, then call SetErrors on every
		/// provider. No step stops at the first failure, so all errors are collected and shown
		/// together, and any single failure makes the result false.
		/// </summary>
		public override bool ValidateData()
		{
			bool retVal = true;
			ErrorProviderControl ep;
			
			// Required is refreshed on each call so the providers reflect the Optional settings
			// read in SetFields.
			if (hasLocation) ((ErrorProviderControl)errProviders["WorksLocation"]).Required = reqLocation;
			if (hasNUTS) ((ErrorProviderControl)errProviders["WorksNUTS"]).Required = reqNUTS;
			
			foreach (object obj in errProviders.Values)
			{
				ep = ((ErrorProviderControl)obj);
				if (!ep.Validate())
					retVal = false;
			}

			// Exactly one contract type is expected; with none checked the error goes to the
			// title's provider.
			if (!rbWorks.Checked && !rbSupplies.Checked && !rbServices.Checked)
			{
				((ErrorProviderControl)errProviders["ContractType"]).AddCustomError(ResMan.GetString("errCtrlECTNoContractType"));
				retVal = false;
			}

			// Works chosen: the works list must have a selection, while the supplies list, service
			// category and yes/no answer must all be empty.
			if (rbWorks.Checked)
			{
				if (hasWorks && rblWorks.Value == null)
				{
					((ErrorProviderControl)errProviders["WorksRadio"]).AddCustomError(string.Format(ResMan.GetString("errRadioNotSelected"), rblWorks.Tag.ToString()));
					retVal = false;
				}

				if (hasSupplies && rblSupplies.Value != null)
				{
					((ErrorProviderControl)errProviders["SuppliesRadio"]).AddCustomError(ResMan.GetString("errCtrlECTRadioNoMatch"));
					retVal = false;
				}

				if (hasSvrCat && sCat.Value.Length > 0)
				{
					((ErrorProviderControl)errProviders["ServiceCategory"]).AddCustomError(ResMan.GetString("errCtrlECTSrvCatNoMatch"));
					retVal = false;
				}

				if (hasYN && yn.Value != YesNo.NotSelected)
				{
					((ErrorProviderControl)errProviders["NoticeRadio"]).AddCustomError(ResMan.GetString("errCtrlECTNoticeNoMatch"));
					retVal = false;
				}
			}

			// Supplies chosen: the mirror of the works rules, requiring a supplies selection and
			// an empty works list, category and answer.
			if (rbSupplies.Checked)
			{
				if (hasSupplies && rblSupplies.Value == null)
				{
					((ErrorProviderControl)errProviders["SuppliesRadio"]).AddCustomError(string.Format(ResMan.GetString("errRadioNotSelected"), rblSupplies.Tag.ToString()));
					retVal = false;
				}

				if (hasWorks && rblWorks.Value != null)
				{
					((ErrorProviderControl)errProviders["WorksRadio"]).AddCustomError(ResMan.GetString("errCtrlECTRadioNoMatch"));
					retVal = false;
				}

				if (hasSvrCat && sCat.Value.Length > 0)
				{
					((ErrorProviderControl)errProviders["ServiceCategory"]).AddCustomError(ResMan.GetString("errCtrlECTSrvCatNoMatch"));
					retVal = false;
				}

				if (hasYN && yn.Value != YesNo.NotSelected)
				{
					((ErrorProviderControl)errProviders["NoticeRadio"]).AddCustomError(ResMan.GetString("errCtrlECTNoticeNoMatch"));
					retVal = false;
				}
			}

			// Services chosen: a category is required and both radio lists must be empty. The
			// answer rules below depend on the category number.
			if (rbServices.Checked)
			{
				if (hasSvrCat && sCat.Value.Length == 0)
				{
					((ErrorProviderControl)errProviders["ServiceCategory"]).AddCustomError(ResMan.GetString("errCtrlECTNoSrvCat"));
					retVal = false;
				}

				if (hasWorks && rblWorks.Value != null)
				{
					((ErrorProviderControl)errProviders["WorksRadio"]).AddCustomError(ResMan.GetString("errCtrlECTRadioNoMatch"));
					retVal = false;
				}

				if (hasSupplies && rblSupplies.Value != null)
				{
					((ErrorProviderControl)errProviders["SuppliesRadio"]).AddCustomError(ResMan.GetString("errCtrlECTRadioNoMatch"));
					retVal = false;
				}

				// A category from 17 to 27 inclusive needs an answer while the group is visible.
				// For example, category 20 with NotSelected adds an error.
				if (hasSvrCat && hasYN && sCat.IsInteger() && sCat.IntValue>=17 && sCat.IntValue<=27 && yn.Visible && yn.Value == YesNo.NotSelected)
				{
					((ErrorProviderControl)errProviders["NoticeRadio"]).AddCustomError(string.Format(ResMan.GetString("errCtrlECTNoticeNoReq"), "17", "27"));
					retVal = false;
				}

				// A category below 17 must have no answer. For example, category 5 with Yes adds
				// an error. Categories above 27 are checked by neither rule, and both rules use
				// the same message with 17 and 27 inserted.
				if (hasSvrCat && hasYN && sCat.IsInteger() && sCat.IntValue < 17 && yn.Visible && yn.Value != YesNo.NotSelected)
				{
					((ErrorProviderControl)errProviders["NoticeRadio"]).AddCustomError(string.Format(ResMan.GetString("errCtrlECTNoticeNoReq"), "17", "27"));
					retVal = false;
				}

				if ( hasSvrCat && !sCat.IsValueValid() )
				{
					((ErrorProviderControl)errProviders["ServiceCategory"]).AddCustomError(ResMan.GetString("errServiceCategory"));
					retVal = false;
				}
			}
			
			// Errors are displayed only after every custom error has been added, so each provider
			// shows its full set.
			foreach (object obj in errProviders.Values)
			{
				ep = ((ErrorProviderControl)obj);
				ep.SetErrors();
			}
			
			return retVal;
		}

		/// <summary>
		/// Each key is optional and applied only when present. ContractType is applied last: "0",
		/// "1" and "2" check the works, supplies or services button. Any other integer, an empty
		/// value or a missing key unchecks all three, and non-numeric text makes int.Parse throw a
		/// FormatException.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if ( htData.ContainsKey("WorksRadio") )
				rblWorks.SetSeparatedValue(htData["WorksRadio"].ToString(), FldDelimiter);

			if ( htData.ContainsKey("SuppliesRadio") )
				rblSupplies.SetSeparatedValue(htData["SuppliesRadio"].ToString(), FldDelimiter);

			if ( htData.ContainsKey("NoticeRadio") ) {
				// "1" maps to Yes, "0" to No, and anything else, including an empty string, to
				// NotSelected. GetData writes the same forms back.
				if ( htData["NoticeRadio"].ToString()==1.ToString() )
					yn.Value = YesNo.Yes;
				else if ( htData["NoticeRadio"].ToString()==0.ToString() )
					yn.Value = YesNo.No;
				else
					yn.Value = YesNo.NotSelected;
			}
			
			if ( htData.ContainsKey("ServiceCategory") )
				sCat.Value = htData["ServiceCategory"].ToString();

			if ( htData.ContainsKey("Location") ) 
				txtWorksLocation.Text = htData["Location"].ToString();
			
			if ( htData.ContainsKey("NUTS") ) 
				ncWorks.Value = htData["NUTS"].ToString();
				
			if ( htData.ContainsKey("ContractType") && htData["ContractType"].ToString().Length > 0) 
				switch ( int.Parse(htData["ContractType"].ToString()) ) {
					case 0:
						rbWorks.Checked = true;
						break;
					case 1:
						rbSupplies.Checked = true;
						break;
					case 2:
						rbServices.Checked = true;
						break;
					default:
						rbWorks.Checked = false;
						rbSupplies.Checked = false;
						rbServices.Checked = false;
						break;
				}
			else {
				rbWorks.Checked = false;
				rbSupplies.Checked = false;
				rbServices.Checked = false;
			}
			
		}
		
		/// <summary>
		/// Builds a new table holding only the fields this control was configured with, under the
		/// same keys SetData reads. The lists are written with "^" as the separator.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable ht = new Hashtable();
			
			if (hasWorks)
				ht.Add("WorksRadio", rblWorks.GetSeparatedValue("^"));
			if (hasSupplies)
				ht.Add("SuppliesRadio", rblSupplies.GetSeparatedValue("^"));
			if (hasYN)
				ht.Add("NoticeRadio", yn.Value==YesNo.NotSelected?"":((int)yn.Value).ToString());
			if (hasSvrCat)
				ht.Add("ServiceCategory", sCat.Value);
			// ContractType is written as "0", "1" or "2" for the checked button, or "" when none
			// is checked, mirroring the codes SetData accepts.
			if (htFields.ContainsKey("ContractType")) {
				if ( rbWorks.Checked )
					ht.Add("ContractType", 0.ToString());
				else if ( rbSupplies.Checked)
					ht.Add("ContractType", 1.ToString());
				else if (rbServices.Checked)
					ht.Add("ContractType", 2.ToString());
				else
					ht.Add("ContractType", "");
			}

			if ( hasLocation )
				ht.Add("Location", txtWorksLocation.Text );
			
			if ( hasNUTS )
				ht.Add("NUTS", ncWorks.Value );

			return ht;
		}
		
		/// <summary>
		/// After the content is printed, Offset is added as bottom padding if anything was printed,
		/// and the frame starts at topOffset. For example, PrintHeight 100, Offset 5 and topOffset
		/// 20 give a frame of height 85 starting at p.Y + 20.
		/// </summary>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset )
		{
			PrintContent(g, p, width, avHeight);

			PrintHeight += PrintHeight>0?Offset:0;
			Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}

		/// <summary>
		/// Each section adds its height to PrintHeight and subtracts it from avHeight. The method
		/// returns as soon as IsClipped is set, leaving PrintHeight at the height actually used.
		/// With width 600 and Offset 5: tW = 590, cW = 200 and w = 190.
		/// </summary>
		private void PrintContent(Graphics g, Point p, int width, int avHeight)
		{
			int tW = width - 2*Offset;
			int cW = (int)(width/3);
			int w = (int)(cW - 2*Offset);
			bool cWorks = false, cSupplies = false, cServices = false;
			IsClipped = false;

			PrintHeight = 0;
			//title
			int cH = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, tW, avHeight), LabelFontBold, ref IsClipped);
			PrintHeight += cH;
			avHeight -= cH;
			if (IsClipped) return;

			//text
			if ( lblHeaderText.Text.Length>0 ) {
				cH = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, tW, avHeight), LabelFont, ref IsClipped);
				PrintHeight += cH;
				avHeight -= cH;
				if (IsClipped) return;
			}
			
			// Separator line under the title and header.
			g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
			
			int curPos = PrintHeight;
			// Prints a checkbox with its caption at column starts 0, cW and 2*cW. Each box is
			// moved down 2 pixels, and each caption is shifted right by the box width.
			Size rWorks = Printing.PrintBox(g, new Point(p.X + Offset, p.Y + Offset + PrintHeight + 2), rbWorks.Checked, avHeight, ref IsClipped);
			int hWorks = Printing.PrintString(g, rbWorks.Text, new Rectangle(p.X + Offset + rWorks.Width, p.Y + Offset + PrintHeight, w, avHeight), LabelFontBold, ref IsClipped);

			Size rSupplies = Printing.PrintBox(g, new Point(p.X + Offset + cW, p.Y + Offset + PrintHeight + 2), rbSupplies.Checked, avHeight, ref IsClipped);
			int hSupplies = Printing.PrintString(g, rbSupplies.Text, new Rectangle(p.X + Offset + rSupplies.Width + cW, p.Y + Offset + PrintHeight, w, avHeight), LabelFontBold, ref IsClipped);
			
			Size rServices = Printing.PrintBox(g, new Point(p.X + Offset + 2*cW, p.Y + Offset + PrintHeight + 2), rbServices.Checked, avHeight, ref IsClipped);
			int hServices = Printing.PrintString(g, rbServices.Text, new Rectangle(p.X + Offset + 2*cW + rServices.Width, p.Y + Offset + PrintHeight, w, avHeight), LabelFontBold, ref IsClipped);
			
			// The row is as tall as the tallest of the three captions.
			PrintHeight += Utils.Max(hWorks, hSupplies, hServices);
			avHeight -= Utils.Max(hWorks, hSupplies, hServices);
			
			// Column dividers span the caption row and are drawn before the clip check, so a
			// cut-off row still has them.
			g.DrawLine(new Pen(BorderColor, 1), p.X + cW, p.Y + Offset + curPos, p.X + cW, p.Y + Offset + PrintHeight);
			g.DrawLine(new Pen(BorderColor, 1), p.X + 2*cW, p.Y + Offset + curPos, p.X + 2*cW, p.Y + Offset + PrintHeight);
			if (IsClipped) return;
			g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

			//radio box lists
			curPos = PrintHeight;
			int hWRLs = 0;
			if ( hasWorks ) {
				// keys holds display values, selItems the index of the row whose Key matches the
				// selected value, and textItems the rows whose ID equals TEXT in any letter case.
				// IndexOf returns the first equal value, so if values repeat, the earliest index
				// is used.
				ArrayList keys = new ArrayList();
				ArrayList selItems = new ArrayList();
				ArrayList textItems = new ArrayList();
				foreach (DataRow dr in tblWorks.Rows) {
					keys.Add(dr["Value"]);
					if ( rblWorks.Value==dr["Key"].ToString() )
						selItems.Add(keys.IndexOf(dr["Value"]));
					if ( dr["ID"].ToString().ToUpper().Equals("TEXT") )
						textItems.Add( dr["Value"] );
				}
				
				// cWorks records clipping for this column only; the three column flags are
				// combined below.
				hWRLs = Printing.PrintButtonList(g, new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, w, avHeight), keys, selItems, textItems, ref cWorks);
			}

			int hSRLs = 0;
			if ( hasSupplies ) {
				ArrayList keys = new ArrayList();
				ArrayList selItems = new ArrayList();
				ArrayList textItems = new ArrayList();
				foreach (DataRow dr in tblSupplies.Rows) {
					keys.Add(dr["Value"]);
					if ( rblSupplies.Value==dr["Key"].ToString() )
						selItems.Add(keys.IndexOf(dr["Value"]));
					if ( dr["ID"].ToString().ToUpper().Equals("TEXT") )
						textItems.Add( dr["Value"] );
				}
				hSRLs = Printing.PrintButtonList(g, new Rectangle(p.X + Offset + cW, p.Y + PrintHeight + Offset, w, avHeight), keys, selItems, textItems, ref cSupplies);
			}

			// The services column stacks the category number, the notice label and the yes/no
			// group. Each later piece is printed only while nothing in this column has been
			// clipped, and curSvrH tracks the height left in the column.
			int hSvrCat = 0, curSvrH = avHeight;
			if ( hasSvrCat ) {
				string svCatStr = string.Format("Категория услуга  No {0}", sCat.Value);
				
				int hSvrNo = Printing.PrintString(g, svCatStr, new Rectangle(p.X + Offset + 2*cW, p.Y + Offset + PrintHeight + hSvrCat, w, curSvrH), LabelFont, ref cServices);
				curSvrH -= hSvrNo;
				hSvrCat += hSvrNo;

				if ( !cServices ) {
					int hSNCtl = Printing.PrintString(g, lblServicesCat.Text, new Rectangle(p.X + Offset + 2*cW, p.Y + Offset + PrintHeight + hSvrCat, w, curSvrH), LabelFont, ref cServices);
					curSvrH -= hSNCtl;
					hSvrCat += hSNCtl;
				}

				if ( hasYN && !cServices ) {
					Size szCs = Printing.PrintYesNoGroup(g, new Point(p.X + Offset + 2*cW, p.Y + Offset + PrintHeight + hSvrCat), yn.Value, curSvrH, ref cServices);
					curSvrH -= szCs.Height;
					hSvrCat += szCs.Height;
				}
			}
			
			// When clipped, the row advances by the shortest column and skips the bottom
			// separator; otherwise it advances by the tallest. For column heights 80, 120 and 60
			// that is 60 when clipped and 120 when not.
			IsClipped = cWorks || cSupplies || cServices;
			if ( IsClipped ) {
				PrintHeight += Utils.Min( hWRLs, hSRLs, hSvrCat );
				avHeight -= Utils.Min( hWRLs, hSRLs, hSvrCat );
				g.DrawLine(new Pen(BorderColor, 1), p.X + cW, p.Y + Offset + curPos, p.X + cW, p.Y + Offset + PrintHeight);
				g.DrawLine(new Pen(BorderColor, 1), p.X + 2*cW, p.Y + Offset + curPos, p.X + 2*cW, p.Y + Offset + PrintHeight);
				return;
			}
			else {
				PrintHeight += Utils.Max( hWRLs, hSRLs, hSvrCat );
				avHeight -= Utils.Max( hWRLs, hSRLs, hSvrCat );
				g.DrawLine(new Pen(BorderColor, 1), p.X + cW, p.Y + Offset + curPos, p.X + cW, p.Y + Offset + PrintHeight);
				g.DrawLine(new Pen(BorderColor, 1), p.X + 2*cW, p.Y + Offset + curPos, p.X + 2*cW, p.Y + Offset + PrintHeight);

				g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);
			}
			
			// Prints the location caption at full text width, then the entered text with textRows
			// passed to PrintString. The separator is drawn before the clip check.
			if ( hasLocation ) {
				cH = Printing.PrintString(g, lblWorksLocation.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, tW, avHeight), LabelFont, ref IsClipped);
				PrintHeight += cH;
				avHeight -= cH;
				if (IsClipped) return;

				cH = Printing.PrintString(g, txtWorksLocation.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, tW, avHeight), TextFont, textRows, ref IsClipped);
				PrintHeight += cH;
				avHeight -= cH;

				g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

				if (IsClipped) return;
			}

			// The NUTS line is printed at the single-column width w, not the full width.
			if ( hasNUTS ) {
				string nutsCodeLine = string.Format("код NUTS: {0}", ncWorks.Value);
				cH = Printing.PrintString(g, nutsCodeLine, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, w, avHeight), LabelFont, ref IsClipped);
				PrintHeight += cH;
				avHeight -= cH;
			}
		}

		/// <summary>
		/// Lays the controls out top to bottom, starting at y = 20 and adding each block's height
		/// plus 10 pixels of spacing to ControlHeight. Label heights come from text measured at a
		/// wrap width of 700, so long titles take several lines.
		/// </summary>
		public override void ControlLoad()
		{
			ControlHeight = 20;

			int labelWidth = 700;

			Font boldFont = new Font(this.Font, FontStyle.Bold);
			Font italicFont = new Font(this.Font, FontStyle.Italic);

			SizeF sizeTitle = g.MeasureString(lblTitle.Text, boldFont, labelWidth);

			//Title
			lblTitle.Font = boldFont;
			lblTitle.Size = new Size(labelWidth, (int)sizeTitle.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight += lblTitle.Height;

			//HeaderText
			SizeF sizeText = g.MeasureString(lblHeaderText.Text, italicFont, labelWidth);
			lblHeaderText.Font = italicFont;
			lblHeaderText.Size = new Size(labelWidth, (int)sizeText.Height);
			lblHeaderText.Location = new Point(20, ControlHeight);
			ControlHeight += lblHeaderText.Height + 10;

			//Radio Buttons
			SizeF m;

			m = g.MeasureString(rbWorks.Text, boldFont, pnlWidth);
			// The width is the measured works caption plus 33 pixels, and the same size is given
			// to all three buttons.
			rbWorks.Size = new Size((int)m.Width + 10 + 23, (int)m.Height);
			rbWorks.Location = new Point(25, ControlHeight);
			rbWorks.Font = boldFont;
			
			rbSupplies.Size = new Size((int)m.Width + 10 + 23, (int)m.Height);
			// With pnlWidth 226 the buttons sit at x = 25, 261 and 497, which is 5 pixels right of
			// their panels at 20, 256 and 492.
			rbSupplies.Location = new Point(40 + pnlWidth - 5, ControlHeight);
			rbSupplies.Font = boldFont;
			
			rbServices.Size = new Size((int)m.Width + 10 + 23, (int)m.Height);
			rbServices.Location = new Point(50 + 2*pnlWidth - 5, ControlHeight);
			rbServices.Font = boldFont;

			ControlHeight += (int)m.Height + 10;

			//Panels
			int pnlHeight = 0;
			// Tracks the tallest content among the three panels. All panels get that height plus
			// 10; for content heights 80, 60 and 70, every panel is 90 high.
			int peak = 0;
			
			//WorksPanel
			pnlWorks.Location = new Point(20, ControlHeight);
			if ( hasWorks ) {
				peak = rblWorks.CtrlHeight;
			}
			else
				pnlWorks.Visible = false;

			//SuppliesPanel
			int supW = 0;
			pnlSupplies.Location = new Point(30 + pnlWidth, ControlHeight);
			if ( hasSupplies ) {
				supW = rblSupplies.CtrlHeight;
			}
			else
				pnlSupplies.Visible = false;
			
			peak = Math.Max(peak, supW);

			//ServicesPanel
			int svrW = 0;
			pnlServices.Location = new Point(40 + 2*pnlWidth, ControlHeight);
			
			if ( hasSvrCat ) {
				// The services panel stacks the category control, then the notice label wrapped to
				// pnlWidth - 10, then the yes/no group, whose x is set so it ends 20 pixels short
				// of the panel's right edge.
				svrW += sCat.Height;
				SizeF scSz = g.MeasureString(lblServicesCat.Text, italicFont, pnlWidth - 10);
				lblServicesCat.Font = italicFont;
				lblServicesCat.Size = new Size(pnlWidth - 10, (int)scSz.Height);
				lblServicesCat.Location = new Point(5, svrW);
				svrW += (int)scSz.Height;
				
				if ( hasYN ) {
					yn.Location = new Point(pnlWidth - yn.Width - 20, svrW);
					svrW += yn.Height;
				}
			}
			
			peak = Math.Max(peak, svrW);
			
			pnlHeight = pnlHeight + 10 + peak;

			pnlWorks.Size = new Size(pnlWidth, pnlHeight);
			pnlSupplies.Size = new Size(pnlWidth, pnlHeight);
			pnlServices.Size = new Size(pnlWidth, pnlHeight);
			// The services panel is never hidden here, so when the other two panels are hidden its
			// border is removed and it shows alone without a frame.
			if ( !pnlWorks.Visible && !pnlSupplies.Visible )
				pnlServices.BorderStyle = BorderStyle.None;
			
			ControlHeight = ControlHeight + pnlHeight + 10;
			
			//Location
			if ( hasLocation ) {
				SizeF lbLoc = g.MeasureString(lblWorksLocation.Text, this.Font, labelWidth);

				lblWorksLocation.Size = new Size(labelWidth, (int)lbLoc.Height);
				lblWorksLocation.Location = new Point(20, ControlHeight);
				ControlHeight = ControlHeight + lblWorksLocation.Height + 10;

				// Height is textRows * 16, which is 32 pixels for 2 rows.
				txtWorksLocation.Size = new Size(labelWidth, textRows * 16);
				txtWorksLocation.Location = new Point(20, ControlHeight);
				ControlHeight = ControlHeight + 10 + textRows * 16;
			}

			//Nuts code
			if ( hasNUTS ) {
				// The NUTS control is placed below everything else only when the field is
				// configured.
				ncWorks.Location = new Point(20, ControlHeight);
				ControlHeight = ControlHeight + ncWorks.Height + 10;
			}

			// Bottom padding before the control's frame is drawn.
			ControlHeight += 10;
			
			//Draw control box
			BaseDraw();
		}
	}
}
