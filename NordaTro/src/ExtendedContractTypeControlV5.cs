/*
 * A WinForms control for choosing one of three contract kinds (works, supplies, services) by radio
 * button, with a column beneath each choice: an option list for works, one for supplies, and for
 * services a category picker plus an optional yes/no answer. An optional location text box and a
 * growable list of NUTS code editors sit below the columns. The constructor reads the properties
 * table (titles, EU/MIL flags, mode) before the fields table, so those settings are known when the
 * sub-controls are built. The keys present in the fields table decide which parts exist and are
 * recorded in the has* flags, which layout, validation, export and printing then branch on.
 * ControlLoad must run after construction to size and place everything, and the NUTS area is
 * rebuilt through ReloadAll whenever codes are loaded, added or deleted.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using NordaTro.CustomControls;
using TELVEVEL.Common;

namespace NordaTro
{
	/// <summary>
	/// Summary description for ExtendedContractTypeControlV5.
	/// </summary>
	public class ExtendedContractTypeControlV5 : NordaTro.BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblHeaderText;
		private System.Windows.Forms.Panel pnlWorks;
		private System.Windows.Forms.Label lblWorksLocation;
		private System.Windows.Forms.TextBox txtWorksLocation;
		private System.Windows.Forms.Panel pnlSupplies;
		private System.Windows.Forms.Panel pnlServices;
		private System.Windows.Forms.Label lblServicesCat;
		private System.Windows.Forms.Label lblServicesCat2;
		/// <summary>
		/// The three radio buttons are added directly to this control, not to a panel, so WinForms
		/// treats them as one group and checking one clears the other two.
		/// </summary>
		private System.Windows.Forms.RadioButton rbWorks;
		private System.Windows.Forms.RadioButton rbSupplies;
		private System.Windows.Forms.RadioButton rbServices;

		/// <summary>
		/// Designer component container, released in Dispose only when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Nomenclature tables filled by comData.GetNom in SetFields; their rows need Key, Value
		/// and ID columns, because binding uses Key/Value and Print also reads ID.
		/// </summary>
		private System.Data.DataTable tblWorks = new DataTable();
		private System.Data.DataTable tblSupplies = new DataTable();
		/// <summary>
		/// NUTSCode editors in display order; this list is the source for GetNUTSValues, the
		/// required-NUTS check and printing, and each entry gets its delete handler in AddNUTS.
		/// </summary>
		private ArrayList arrNUTS = new ArrayList();
		private System.Windows.Forms.Panel pnlNUTS;
		private System.Windows.Forms.Button btnAdd;
		/// <summary>
		/// Top of the NUTS panel, captured in ControlLoad so ReloadAll can re-lay out the panel and
		/// add button without recomputing everything above them.
		/// </summary>
		private int PanelY = 0;

		/// <summary>
		/// Graphics passed to the constructor, used for text measuring in ControlLoad and for
		/// sizing the option lists; Print draws with its own Graphics argument.
		/// </summary>
		private Graphics g;
		/// <summary>
		/// Width of each of the three columns; ControlLoad places them at x = 20, 30 + width and 40
		/// + 2 * width.
		/// </summary>
		private int pnlWidth = 0;
		/// <summary>
		/// Line count for the location box: ControlLoad gives it 16 pixels per row, and Print
		/// passes it as the line limit for the location text.
		/// </summary>
		private int textRows = 2;
		/// <summary>
		/// The has* flags are set in SetFields from which keys the fields table contains; the req*
		/// flags are the negation of the field's Optional setting.
		/// </summary>
		private bool hasLocation = false;
		private bool hasNUTS = false;
		private bool hasYN = false;
		private bool hasSvrCat = false;
		private bool hasWorks = false;
		private bool hasSupplies = false;
		private bool reqLocation = false;
		private bool reqNUTS = false;

		private RadioButtonList rblWorks;
		private RadioButtonList rblSupplies;
		private YesNoGroup yn;
		private ServiceCategory sCat;
		/// <summary>
		/// At most one of isEU and isMIL is true; SetProperties checks ES_Specific first.
		/// </summary>
		private bool isEU = false;
		private bool isMIL = false;
		/// <summary>
		/// Only an explicit "0" for ServiceCategoryPicker turns this off, and it also decides
		/// whether ValidateData checks sCat.IsValueValid.
		/// </summary>
		private bool showSCPicker = true;
		private ContractTypeMode cTypeMode = ContractTypeMode.Normal;
		/// <summary>
		/// The integer values of this enum are the strings written under "ContractType" by GetData
		/// and matched by the case labels in SetData.
		/// </summary>
		private enum ContractType { Works = 0, Supplies = 1, Services = 2 }

		/// <summary>
		/// Replaced in SetFields by the table given to the constructor; GetData checks it for the
		/// "ContractType" key.
		/// </summary>
		private System.Collections.Hashtable htFields = new Hashtable();

		#region Constructor and Destructor
		public ExtendedContractTypeControlV5(Graphics g, Hashtable htProperties,
			Hashtable htFields)
		{
			// The designer controls must exist before SetProperties and SetFields write their
			// texts, visibility and children.
			InitializeComponent();
			this.g = g;
			// With 226, ControlLoad puts the columns at x = 20, 256 and 492, and the option lists
			// get 226 - 20 = 206 pixels.
			this.pnlWidth = 226;
			this.pnlWorks.BorderStyle = BorderStyle.FixedSingle;
			this.pnlSupplies.BorderStyle = BorderStyle.FixedSingle;
			this.pnlServices.BorderStyle = BorderStyle.FixedSingle;
			// SetProperties must come first: SetFields reads isEU and showSCPicker and shows the
			// second notice label only if Notice2 already set its text, and the switch below reads
			// cTypeMode.
			SetProperties(htProperties);
			SetFields(htFields);
			// Normal mode keeps all three radios and the designer label text. SubContract hides
			// only Works. OriginalSector27 checks Works and hides all three radios, so the type
			// can't be changed, and picks the location label from the EU/MIL flags.
			switch (cTypeMode)
			{
				case ContractTypeMode.SubContract:
					this.rbWorks.Visible = false;
					this.lblWorksLocation.Text = "Основно място на изпълнение или на доставка";
					break;
				case ContractTypeMode.OriginalSector27:
					this.rbWorks.Checked = true;
					this.rbWorks.Visible = false;
					this.rbSupplies.Visible = false;
					this.rbServices.Visible = false;
					if (!isEU && !isMIL)
					{
						this.lblWorksLocation.Text = "Място на извършване на строителството";
					}
					else
					{
						this.lblWorksLocation.Text = 
							"Основна площадка или място на изпълнение на строителството";
					}
					break;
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
			// The service category control is disposed and dropped here whether or not disposing
			// is true.
			if (sCat != null)
			{
				sCat.Dispose();
				sCat = null;
			}
			// A newly built delegate for the same target and method compares equal to the one
			// attached, so -= removes the handler that InitializeComponent and AddNUTS added.
			btnAdd.Click -= new EventHandler(btnAdd_Click);
			foreach (NUTSCode nc in arrNUTS)
			{
				nc.OnDeleteEvent -= new NUTSCode.DeleteEvent(nc_OnDeleteEvent);
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer Generated Code
		/// <summary>
		/// ControlLoad later replaces most of the locations and sizes set here with values measured
		/// from the texts.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedContractTypeControlV5));
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.pnlWorks = new System.Windows.Forms.Panel();
			this.txtWorksLocation = new System.Windows.Forms.TextBox();
			this.lblWorksLocation = new System.Windows.Forms.Label();
			this.pnlSupplies = new System.Windows.Forms.Panel();
			this.pnlServices = new System.Windows.Forms.Panel();
			this.lblServicesCat2 = new System.Windows.Forms.Label();
			this.lblServicesCat = new System.Windows.Forms.Label();
			this.rbWorks = new System.Windows.Forms.RadioButton();
			this.rbSupplies = new System.Windows.Forms.RadioButton();
			this.rbServices = new System.Windows.Forms.RadioButton();
			this.pnlNUTS = new System.Windows.Forms.Panel();
			this.btnAdd = new System.Windows.Forms.Button();
			this.pnlServices.SuspendLayout();
			this.SuspendLayout();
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
			// 
			// lblWorksLocation
			// 
			this.lblWorksLocation.Location = new System.Drawing.Point(16, 176);
			this.lblWorksLocation.Name = "lblWorksLocation";
			this.lblWorksLocation.Size = new System.Drawing.Size(720, 23);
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
			this.pnlServices.Controls.Add(this.lblServicesCat2);
			this.pnlServices.Controls.Add(this.lblServicesCat);
			this.pnlServices.Location = new System.Drawing.Point(576, 112);
			this.pnlServices.Name = "pnlServices";
			this.pnlServices.Size = new System.Drawing.Size(256, 40);
			this.pnlServices.TabIndex = 4;
			// 
			// lblServicesCat2
			// 
			this.lblServicesCat2.Location = new System.Drawing.Point(128, 8);
			this.lblServicesCat2.Name = "lblServicesCat2";
			this.lblServicesCat2.Size = new System.Drawing.Size(100, 23);
			this.lblServicesCat2.TabIndex = 3;
			this.lblServicesCat2.Visible = false;
			// 
			// lblServicesCat
			// 
			this.lblServicesCat.Location = new System.Drawing.Point(8, 8);
			this.lblServicesCat.Name = "lblServicesCat";
			this.lblServicesCat.Size = new System.Drawing.Size(100, 23);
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
			this.rbSupplies.Size = new System.Drawing.Size(104, 24);
			this.rbSupplies.TabIndex = 6;
			// 
			// rbServices
			// 
			this.rbServices.Location = new System.Drawing.Point(576, 80);
			this.rbServices.Name = "rbServices";
			this.rbServices.Size = new System.Drawing.Size(104, 24);
			this.rbServices.TabIndex = 7;
			// 
			// pnlNUTS
			// 
			this.pnlNUTS.Location = new System.Drawing.Point(16, 368);
			this.pnlNUTS.Name = "pnlNUTS";
			this.pnlNUTS.Size = new System.Drawing.Size(230, 40);
			this.pnlNUTS.TabIndex = 15;
			// 
			// btnAdd
			// 
			this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
			this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
			this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.btnAdd.Location = new System.Drawing.Point(24, 440);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(120, 23);
			this.btnAdd.TabIndex = 14;
			this.btnAdd.Text = "Добави код NUTS";
			this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnAdd.UseVisualStyleBackColor = false;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// ExtendedContractTypeControlV5
			// 
			this.Controls.Add(this.pnlNUTS);
			this.Controls.Add(this.btnAdd);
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
			this.Name = "ExtendedContractTypeControlV5";
			this.Size = new System.Drawing.Size(888, 480);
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
			this.Controls.SetChildIndex(this.btnAdd, 0);
			this.Controls.SetChildIndex(this.pnlNUTS, 0);
			this.pnlServices.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Base Control members
		/// <summary>
		/// Sets the common properties for the control
		/// </summary>
		/// <param name="htProperties">Properties hashtable</param>
		private void SetProperties(Hashtable htProperties)
		{
			// Every key is optional; a missing key leaves the designer text or the field's default
			// unchanged.
			if (htProperties.ContainsKey("Title"))
			{
				this.lblTitle.Text = htProperties["Title"].ToString();
			}
			if (htProperties.ContainsKey("Notice"))
			{
				this.lblServicesCat.Text = htProperties["Notice"].ToString();
			}
			if (htProperties.ContainsKey("Notice2"))
			{
				this.lblServicesCat2.Text = htProperties["Notice2"].ToString();
			}
			if (htProperties.ContainsKey("HeaderText"))
			{
				this.lblHeaderText.Text = htProperties["HeaderText"].ToString();
			}
			// If both ES_Specific and MIL_Specific are "1", ES_Specific wins; if neither is "1",
			// both flags end up false.
			if (htProperties.ContainsKey("ES_Specific") &&
				htProperties["ES_Specific"].ToString().Equals("1"))
			{
				this.isEU = true;
				this.isMIL = false;
			}
			else if (htProperties.ContainsKey("MIL_Specific") &&
				htProperties["MIL_Specific"].ToString().Equals("1"))
			{
				this.isMIL = true;
				this.isEU = false;
			}
			else
			{
				this.isEU = false;
				this.isMIL = false;
			}
			// "1" drops the letter prefixes from the three radio captions; any other value or a
			// missing key keeps them.
			if (htProperties.ContainsKey("HideLetters") &&
				htProperties["HideLetters"].ToString().Equals("1"))
			{
				this.rbWorks.Text = "Строителство";
				this.rbSupplies.Text = "Доставки";
				this.rbServices.Text = "Услуги";
			}
			else
			{
				this.rbWorks.Text = "(а) Строителство";
				this.rbSupplies.Text = "(б) Доставки";
				this.rbServices.Text = "(в) Услуги";
			}
			if (htProperties.ContainsKey("ServiceCategoryPicker") &&
				htProperties["ServiceCategoryPicker"].ToString().Equals("0"))
			{
				this.showSCPicker = false;
			}
			// Mode "1" selects OriginalSector27 and "2" SubContract; any other value keeps the
			// Normal default.
			if (htProperties.ContainsKey("Mode") &&
				htProperties["Mode"].ToString().Equals("1"))
			{
				this.cTypeMode = ContractTypeMode.OriginalSector27;
			}
			else if (htProperties.ContainsKey("Mode") &&
				htProperties["Mode"].ToString().Equals("2"))
			{
				this.cTypeMode = ContractTypeMode.SubContract;
			}
		}

		/// <summary>
		/// Sets the fields properties
		/// </summary>
		/// <param name="htFlds">Fields properties</param>
		private void SetFields(Hashtable htFlds)
		{
			// The ContractType entry is read without a ContainsKey check, so a fields table
			// lacking it throws at the .Name access below.
			this.htFields = htFlds;
			FieldData fld;
			// This provider has no input control and is tied to the title label, so it carries
			// only custom errors such as the missing contract type.
			ErrorProviderControl errProv = new ErrorProviderControl(this, null, lblTitle);
			errProv.FieldName = ((FieldData)htFields["ContractType"]).Name;
			// ValidateData looks providers up by these keys; the location provider is stored as
			// "WorksLocation" although the field key is "Location".
			errProviders.Add("ContractType", errProv);

			if (htFields.ContainsKey("WorksRadio"))
			{
				fld = (FieldData)htFields["WorksRadio"];
				hasWorks = true;
				// The list is bound to the nomenclature rows by Key and Value; its Tag keeps the
				// field name for the "not selected" message, and the field's default value is
				// applied with FldDelimiter.
				tblWorks = comData.GetNom(fld.NomName);
				rblWorks = new RadioButtonList(g, pnlWidth - 20, 1, this.Font, Align.Horizontal);
				rblWorks.HasClear = true;
				rblWorks.Location = new Point(0,0);
				rblWorks.Bind(tblWorks, "Key", "Value", null, null);
				rblWorks.Tag = fld.Name;
				rblWorks.SetSeparatedValue(fld.DefValue, FldDelimiter);
				pnlWorks.Controls.Add(rblWorks);
				// Index 0 brings the list to the front of the panel's z-order.
				pnlWorks.Controls.SetChildIndex(rblWorks, 0);

				ErrorProviderControl errProvB = new ErrorProviderControl(this, rblWorks);
				errProvB.FieldName = fld.Name;
				errProviders.Add("WorksRadio", errProvB);
			}
			if (htFields.ContainsKey("SuppliesRadio"))
			{
				fld = (FieldData)htFields["SuppliesRadio"];
				hasSupplies = true;
				tblSupplies = comData.GetNom(fld.NomName);
				rblSupplies = new RadioButtonList(g, pnlWidth - 20, 1, this.Font, Align.Horizontal);
				rblSupplies.HasClear = true;
				rblSupplies.Location = new Point(0,0);
				rblSupplies.Bind(tblSupplies, "Key", "Value", null, null);
				rblSupplies.Tag = fld.Name;
				rblSupplies.SetSeparatedValue(fld.DefValue, FldDelimiter);
				pnlSupplies.Controls.Add(rblSupplies);
				pnlSupplies.Controls.SetChildIndex(rblSupplies, 0);

				ErrorProviderControl errProvS = new ErrorProviderControl(this, rblSupplies);
				errProvS.FieldName = fld.Name;
				errProviders.Add("SuppliesRadio", errProvS);
			}
			if (htFields.ContainsKey("Location"))
			{
				this.hasLocation = true;
				fld = (FieldData)htFields["Location"];
				this.lblWorksLocation.Visible = true;
				this.txtWorksLocation.Visible = true;
				// Only the required flag is stored here; ValidateData copies it onto the provider
				// before each validation.
				reqLocation = !fld.Optional;
				ErrorProviderControl errProvWL = 
					new ErrorProviderControl(this, this.txtWorksLocation);
				errProvWL.FieldName = fld.Name;
				errProviders.Add("WorksLocation", errProvWL);
			}
			else
			{
				this.lblWorksLocation.Visible = false;
				this.txtWorksLocation.Visible = false;
			}

			// The NUTS panel starts empty; editors arrive through SetData or the add button.
			if (htFields.ContainsKey("NUTS"))
			{
				hasNUTS = true;
				fld = (FieldData)htFields["NUTS"];
				reqNUTS = !fld.Optional;
				ErrorProviderControl errProvN = new ErrorProviderControl(this, pnlNUTS);
				errProvN.FieldName = fld.Name;
				errProviders.Add("NUTS", errProvN);

				this.pnlNUTS.Visible = true;
				this.btnAdd.Visible = true;
			}
			else
			{
				this.pnlNUTS.Visible = false;
				this.btnAdd.Visible = false;
			}

			if (htFields.ContainsKey("ServiceCategory"))
			{
				this.lblServicesCat.Visible = true;
				fld = (FieldData)htFields["ServiceCategory"];
				hasSvrCat = true;
				// The category control is built from the field's nomenclature, and its caption
				// changes only in the EU case.
				sCat = new ServiceCategory(fld.NomName);
				sCat.Location = new Point(0,0);
				sCat.ShowPicker = showSCPicker;
				if (isEU)
				{
					sCat.CategoryText = "Категория услуги:";
				}
				pnlServices.Controls.Add(sCat);
				pnlServices.Controls.SetChildIndex(sCat, 0);

				ErrorProviderControl errProvSC = new ErrorProviderControl(this, sCat);
				// The category provider is flagged as integer, matching the IsInteger/IntValue
				// checks in ValidateData.
				errProvSC.Integer = true;
				errProvSC.FieldName = fld.Name;
				errProviders.Add("ServiceCategory", errProvSC);
			}
			else
			{
				this.lblServicesCat.Visible = false;
			}

			if (htFields.ContainsKey("NoticeRadio"))
			{
				fld = (FieldData)htFields["NoticeRadio"];
				hasYN = true;
				// The second notice label is shown only when Notice2 supplied text.
				if (lblServicesCat2.Text.Length > 0)
				{
					lblServicesCat2.Visible = true;
				}
				yn = new YesNoGroup();
				yn.TabStop = false;
				yn.showClearLink();
				pnlServices.Controls.Add(yn);
				pnlServices.Controls.SetChildIndex(yn, 0);

				ErrorProviderControl errProvConf = new ErrorProviderControl(this, yn);
				errProvConf.FieldName = fld.Name;
				errProviders.Add("NoticeRadio", errProvConf);
			}
		}
		#endregion

		#region Validation and Data
		/// <summary>
		/// Validate the data
		/// </summary>
		/// <returns><c>false</c> if the data is not valid, 
		/// <c>true</c> for valid data</returns>
		public override bool ValidateData()
		{
			// Validation runs in three steps: each provider's own Validate, then cross-field rules
			// that add custom errors, then SetErrors on every provider so the collected messages
			// are displayed; any failure clears valid.
			bool valid = true;
			if (hasLocation)
			{
				((ErrorProviderControl)errProviders["WorksLocation"]).
					Required = reqLocation;
			}
			foreach (ErrorProviderControl err in errProviders.Values)
			{
				if (!err.Validate()) {valid = false;}
			}
			// A contract type must be chosen even when the radios are hidden.
			if (!rbWorks.Checked && !rbSupplies.Checked && !rbServices.Checked)
			{
				((ErrorProviderControl)errProviders["ContractType"]).
					AddCustomError(Resources.ResMan.GetString("errCtrlECTNoContractType"));
				valid = false;
			}
			// Under Works, the works list needs a value, while a supplies choice, a service
			// category or a yes/no answer counts as an error rather than being ignored.
			if (rbWorks.Checked)
			{
				if (hasWorks && rblWorks.Value == null)
				{
					((ErrorProviderControl)errProviders["WorksRadio"]).
						AddCustomError(string.Format(
						Resources.ResMan.GetString("errRadioNotSelected"), 
						rblWorks.Tag.ToString()));
					valid = false;
				}
				if (hasSupplies && rblSupplies.Value != null)
				{
					((ErrorProviderControl)errProviders["SuppliesRadio"]).
						AddCustomError(Resources.ResMan.GetString("errCtrlECTRadioNoMatch"));
					valid = false;
				}
				if (hasSvrCat && sCat.Value.Length > 0)
				{
					((ErrorProviderControl)errProviders["ServiceCategory"]).
						AddCustomError(Resources.ResMan.GetString("errCtrlECTSrvCatNoMatch"));
					valid = false;
				}
				if (hasYN && yn.Value != YesNo.NotSelected)
				{
					((ErrorProviderControl)errProviders["NoticeRadio"]).
						AddCustomError(Resources.ResMan.GetString("errCtrlECTNoticeNoMatch"));
					valid = false;
				}
			}
			// Supplies mirrors the Works rules: its own list is required and the other columns
			// must be empty.
			if (rbSupplies.Checked)
			{
				if (hasSupplies && rblSupplies.Value == null)
				{
					((ErrorProviderControl)errProviders["SuppliesRadio"]).
						AddCustomError(string.Format(
						Resources.ResMan.GetString("errRadioNotSelected"), 
						rblSupplies.Tag.ToString()));
					valid = false;
				}
				if (hasWorks && rblWorks.Value != null)
				{
					((ErrorProviderControl)errProviders["WorksRadio"]).
						AddCustomError(Resources.ResMan.GetString("errCtrlECTRadioNoMatch"));
					valid = false;
				}
				if (hasSvrCat && sCat.Value.Length > 0)
				{
					((ErrorProviderControl)errProviders["ServiceCategory"]).
						AddCustomError(Resources.ResMan.GetString("errCtrlECTSrvCatNoMatch"));
					valid = false;
				}
				if (hasYN && yn.Value != YesNo.NotSelected)
				{
					((ErrorProviderControl)errProviders["NoticeRadio"]).
						AddCustomError(Resources.ResMan.GetString("errCtrlECTNoticeNoMatch"));
					valid = false;
				}
			}
			// Services requires a category, and the works and supplies lists must be empty.
			if (rbServices.Checked)
			{
				if (hasSvrCat && sCat.Value.Length == 0)
				{
					((ErrorProviderControl)errProviders["ServiceCategory"]).
						AddCustomError(Resources.ResMan.GetString("errCtrlECTNoSrvCat"));
					valid = false;
				}
				if (hasWorks && rblWorks.Value != null)
				{
					((ErrorProviderControl)errProviders["WorksRadio"]).
						AddCustomError(Resources.ResMan.GetString("errCtrlECTRadioNoMatch"));
					valid = false;
				}
				if (hasSupplies && rblSupplies.Value != null)
				{
					((ErrorProviderControl)errProviders["SuppliesRadio"]).
						AddCustomError(Resources.ResMan.GetString("errCtrlECTRadioNoMatch"));
					valid = false;
				}
				// The category range that triggers the notice rule is 21 to 26 when isMIL is set
				// and 17 to 27 otherwise.
				int srvCatFrom = isMIL ? 21 : 17;
				int srvCatTo = isMIL ? 26 : 27;

				//if SC is second category, notice is required
				if (hasSvrCat && hasYN && 
					sCat.IsInteger() && sCat.IntValue >= srvCatFrom &&
					sCat.IntValue <= srvCatTo && yn.Visible &&
					yn.Value == YesNo.NotSelected)
				{
					((ErrorProviderControl)errProviders["NoticeRadio"]).
						AddCustomError(
						string.Format(
						Resources.ResMan.GetString("errCtrlECTNoticeNoReq"), 
						srvCatFrom, srvCatTo));
					valid = false;
				}
				if (hasSvrCat && hasYN && 
					sCat.IsInteger() && sCat.IntValue < srvCatFrom &&
					yn.Visible && yn.Value != YesNo.NotSelected)
				{
					((ErrorProviderControl)errProviders["NoticeRadio"]).
						AddCustomError(
						string.Format(
						Resources.ResMan.GetString("errCtrlECTNoticeNoReq"), 
						srvCatFrom, srvCatTo));
					valid = false;
				}
				// The value check runs only while the picker is shown.
				if (hasSvrCat && showSCPicker && !sCat.IsValueValid())
				{
					((ErrorProviderControl)errProviders["ServiceCategory"]).
						AddCustomError(Resources.ResMan.GetString("errServiceCategory"));
					valid = false;
				}
			}
			// At least one editor must hold text; blank editors don't count, and an empty list
			// fails.
			if (this.reqNUTS)
			{
				bool nutsFound = false;
				foreach (NUTSCode nc in arrNUTS)
				{
					if (nc.Value.Length > 0) 
					{
						nutsFound = true;
						break;
					}
				}
				if (!nutsFound)
				{
					((ErrorProviderControl)errProviders["NUTS"]).
						AddCustomError(Resources.ResMan.GetString("errNUTSEmpty"));
					valid = false;
				}
			}
			// SetErrors runs after all rules so the custom errors from this pass reach the
			// display.
			foreach (ErrorProviderControl errProv in errProviders.Values)
			{
				errProv.SetErrors();
			}
			return valid;
		}

		/// <summary>
		/// Fills the control with data from a Hashtable
		/// </summary>
		/// <param name="htData">Data object</param>
		public override void SetData(Hashtable htData)
		{
			// Each key is applied only when present; list values are split with FldDelimiter.
			if (htData.ContainsKey("WorksRadio"))
			{
				this.rblWorks.SetSeparatedValue(htData["WorksRadio"].ToString(), 
					FldDelimiter);
			}
			if (htData.ContainsKey("SuppliesRadio"))
			{
				this.rblSupplies.SetSeparatedValue(htData["SuppliesRadio"].ToString(), 
					FldDelimiter);
			}
			if (htData.ContainsKey("NoticeRadio"))
			{
				// The stored answer is compared with the enum's integer text. Anything else,
				// including the empty string written for NotSelected, clears the answer.
				if (htData["NoticeRadio"].ToString().Equals(((int)YesNo.Yes).ToString()))
				{
					yn.Value = YesNo.Yes;
				}
				else if (htData["NoticeRadio"].ToString().Equals(((int)YesNo.No).ToString()))
				{
					yn.Value = YesNo.No;
				}
				else
				{
					yn.Value = YesNo.NotSelected;
				}
			}
			if (htData.ContainsKey("ServiceCategory"))
			{
				this.sCat.Value = htData["ServiceCategory"].ToString();
			}
			if (htData.ContainsKey("Location"))
			{
				this.txtWorksLocation.Text = htData["Location"].ToString();
			}
			// Loading NUTS replaces the whole editor list and re-lays out the panel.
			if (htData.ContainsKey("NUTS"))
			{
				SetNUTSValues(htData["NUTS"].ToString());
			}
			// "0", "1" and "2" check the matching radio; any other number, an empty string or a
			// missing key unchecks all three, and non-numeric text makes int.Parse throw.
			if (htData.ContainsKey("ContractType") &&
				htData["ContractType"].ToString().Length > 0)
			{
				switch (int.Parse(htData["ContractType"].ToString()))
				{
					case 0:
						this.rbWorks.Checked = true;
						break;
					case 1:
						this.rbSupplies.Checked = true;
						break;
					case 2:
						this.rbServices.Checked = true;
						break;
					default:
						this.rbWorks.Checked = false;
						this.rbSupplies.Checked = false;
						this.rbServices.Checked = false;
						break;
				}
			}
			else
			{
				this.rbWorks.Checked = false;
				this.rbSupplies.Checked = false;
				this.rbServices.Checked = false;
			}
		}

		/// <summary>
		/// Returns the data from the control
		/// </summary>
		/// <returns>Hashtable with location data</returns>
		public override Hashtable GetData()
		{
			// Only parts that exist get a key, and absent values are written as empty strings,
			// matching what SetData reads back.
			Hashtable retVal = new Hashtable();
			if (hasWorks)
			{
				// Multiple selected keys are joined with "^".
				retVal.Add("WorksRadio", this.rblWorks.GetSeparatedValue("^"));
			}
			if (hasSupplies)
			{
				retVal.Add("SuppliesRadio", this.rblSupplies.GetSeparatedValue("^"));
			}
			if (hasYN)
			{
				// NotSelected becomes "", any other answer the enum's integer text that SetData
				// compares against.
				retVal.Add("NoticeRadio", 
					(yn.Value == YesNo.NotSelected) ? "" : ((int)yn.Value).ToString());
			}
			if (hasSvrCat)
			{
				retVal.Add("ServiceCategory", this.sCat.Value);
			}
			// The type key is written only if the fields table declares it; no checked radio gives
			// "", which SetData treats as clearing the choice.
			if (htFields.ContainsKey("ContractType"))
			{
				if (rbWorks.Checked)
				{
					retVal.Add("ContractType", ((int)ContractType.Works).ToString());
				}
				else if (rbSupplies.Checked)
				{
					retVal.Add("ContractType", ((int)ContractType.Supplies).ToString());
				}
				else if (rbServices.Checked)
				{
					retVal.Add("ContractType", ((int)ContractType.Services).ToString());
				}
				else
				{
					retVal.Add("ContractType", "");
				}
			}
			if (hasLocation)
			{
				retVal.Add("Location", this.txtWorksLocation.Text);
			}
			if (hasNUTS)
			{
				// Stored as non-blank codes joined with "|", the separator SetNUTSValues splits
				// on.
				retVal.Add("NUTS", GetNUTSValues());
			}
			return retVal;
		}
		#endregion

		#region Printing
		/// <summary>
		/// Prints the content of the control
		/// </summary>
		/// <param name="g">Graphics object</param>
		/// <param name="p">Start point for printing</param>
		/// <param name="width">Width availible for printing</param>
		/// <param name="avHeight">Height availible for printing</param>
		/// <param name="topOffset">Border initial offset</param>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			// The print area is split into three equal columns with Offset padding on both sides;
			// for width 900 and an Offset of 5, col = 300, usedColWidth = 290 and usedWidth = 890.
			int usedWidth = width - Offset * 2;
			int col = width / 3;
			int usedColWidth = col - Offset * 2;
			bool isClippedWorks = false;
			bool isClippedSupplies = false;
			bool isClippedOther = false;
			// PrintHeight accumulates and avHeight shrinks by each printed height; a clip returns
			// early, and the finally block still frames whatever was printed.
			this.IsClipped = false;
			this.PrintHeight = 0;
			try
			{
				int usedHeight = Printing.PrintString(g, lblTitle.Text, 
					new Rectangle(p.X + Offset, p.Y + Offset, usedWidth, avHeight), LabelFontBold, 
					ref IsClipped);
				PrintHeight += usedHeight;
				avHeight -= usedHeight;
				if (IsClipped) {return;}
				if (lblHeaderText.Text.Length > 0)
				{
					int usedHeight2= Printing.PrintString(g, lblHeaderText.Text, 
						new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, usedWidth, avHeight), 
						LabelFont, ref IsClipped);
					PrintHeight += usedHeight2;
					avHeight -= usedHeight2;
					if (IsClipped) {return;}
				}
				g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, 
					p.X + width, p.Y + Offset + PrintHeight);

				int beforeChkH = PrintHeight;
				int printWorksHeight = 0;
				int printSuppliesHeight = 0;
				int printServicesHeight = 0;

				Size worksSize;
				Size suppliesSize;
				Size servicesSize;
				// The checkbox row follows the mode, like the radios: Works prints only in Normal,
				// Supplies and Services in every mode except OriginalSector27.
				if (this.cTypeMode == ContractTypeMode.Normal)
				{
					worksSize = Printing.PrintBox(g, 
						new Point(p.X + Offset, p.Y + Offset + PrintHeight + 2), 
						rbWorks.Checked, avHeight, ref IsClipped);
					printWorksHeight = 
						Printing.PrintString(g, rbWorks.Text,
						new Rectangle(p.X + Offset + worksSize.Width, p.Y + Offset + PrintHeight, 
						usedColWidth, avHeight), LabelFontBold, ref IsClipped);
				}

				if (this.cTypeMode != ContractTypeMode.OriginalSector27)
				{
					suppliesSize = Printing.PrintBox(g, 
						new Point(p.X + Offset + col, p.Y + Offset + PrintHeight + 2), 
						rbSupplies.Checked, avHeight, ref IsClipped);
					printSuppliesHeight = 
						Printing.PrintString(g, rbSupplies.Text, 
						new Rectangle(p.X + Offset + suppliesSize.Width + col, p.Y + Offset + PrintHeight, 
						usedColWidth, avHeight), LabelFontBold,	ref IsClipped);
					servicesSize = Printing.PrintBox(g, 
						new Point(p.X + Offset + 2 * col, p.Y + Offset + PrintHeight + 2), 
						rbServices.Checked, avHeight, ref IsClipped);
					printServicesHeight = 
						Printing.PrintString(g, rbServices.Text, 
						new Rectangle(p.X + Offset + servicesSize.Width + 2 * col, p.Y + Offset + PrintHeight, 
						usedColWidth, avHeight), LabelFontBold,	ref IsClipped);
				}
				// The row advances by the tallest caption, and the column dividers run from
				// beforeChkH down to the new height.
				if (printWorksHeight > 0 || printSuppliesHeight > 0 || printServicesHeight > 0)
				{
					PrintHeight += Utils.Max(printWorksHeight, printSuppliesHeight, printServicesHeight);
					avHeight -= Utils.Max(printWorksHeight, printSuppliesHeight, printServicesHeight);
					g.DrawLine(new Pen(BorderColor, 1), p.X + col, p.Y + Offset + beforeChkH, 
						p.X + col, p.Y + Offset + PrintHeight);
					g.DrawLine(new Pen(BorderColor, 1), p.X + 2 * col, p.Y + Offset + beforeChkH, 
						p.X + 2 * col, p.Y + Offset + PrintHeight);
					if (IsClipped) {return;}
					g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, 
						p.X + width, p.Y + Offset + PrintHeight);
				}

				int beforeRadiosH = PrintHeight;
				int wbListH = 0;
				if (hasWorks)
				{
					ArrayList li = new ArrayList();
					ArrayList sel = new ArrayList();
					ArrayList info = new ArrayList();
					// Every row's Value is listed; the row whose Key equals the list's value is
					// marked selected, and rows whose ID is "TEXT" (case-insensitive) also go into
					// the info list.
					foreach(DataRow dr in tblWorks.Rows)
					{
						li.Add(dr["Value"]);
						if (rblWorks.Value == dr["Key"].ToString())
						{
							// IndexOf returns the first equal Value, so duplicate display texts
							// map to their first position.
							sel.Add(li.IndexOf(dr["Value"]));
						}
						if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
						{
							info.Add(dr["Value"]);
						}
					}
					wbListH = Printing.PrintButtonList(g, 
						new Rectangle(p.X + Offset, p.Y + 
						PrintHeight + Offset, usedColWidth, avHeight), li, sel, info,
						ref isClippedWorks);
				}
				int spListH = 0;
				if (hasSupplies)
				{
					ArrayList li = new ArrayList();
					ArrayList sel = new ArrayList();
					ArrayList info = new ArrayList();
					foreach(DataRow dr in tblSupplies.Rows)
					{
						li.Add(dr["Value"]);
						if (rblSupplies.Value == dr["Key"].ToString())
						{
							sel.Add(li.IndexOf(dr["Value"]));
						}
						if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
						{
							info.Add(dr["Value"]);
						}
					}
					spListH = Printing.PrintButtonList(g, 
						new Rectangle(p.X + Offset + col, p.Y + 
						PrintHeight + Offset, usedColWidth, avHeight), li, sel, info,
						ref isClippedSupplies);
				}

				// The services column keeps its own remaining height in srvW, starting from
				// avHeight, and its used height in srvH, so it can clip independently of the
				// lists.
				int srvH = 0;
				int srvW = avHeight;
				if (hasSvrCat)
				{
					string t = string.Format("Категория услуга  No {0}", this.sCat.Value);
					int ht = Printing.PrintString(g, t, new Rectangle(p.X + Offset + 2 * col,
						p.Y + Offset + PrintHeight + srvH, usedColWidth, srvW),
						LabelFont, ref isClippedOther);
					srvW -= ht;
					srvH += ht;
					if (!isClippedOther)
					{
						// The notice texts are joined with a newline, and the second only when
						// that label is visible and non-empty.
						StringBuilder sbServicesCat = new StringBuilder();
						sbServicesCat.Append(lblServicesCat.Text);
						if (lblServicesCat2.Visible && lblServicesCat2.Text.Length > 0)
						{
							sbServicesCat.Append("\n");
							sbServicesCat.Append(lblServicesCat2.Text);
						}
						int ht3 = Printing.PrintString(g, sbServicesCat.ToString(), 
							new Rectangle(p.X + Offset + 2 * col,
							p.Y + Offset + PrintHeight + srvH, usedColWidth, srvW),
							LabelFont, ref isClippedOther);
						srvW -= ht3;
						srvH += ht3;
					}

					if (hasYN && !isClippedOther)
					{
						Size ynSize = Printing.PrintYesNoGroup(g, 
							new Point(p.X + Offset + 2 * col, p.Y + 
							Offset + PrintHeight + srvH), this.yn.Value, srvW,
							ref isClippedOther);
						srvW -= ynSize.Height;
						srvH += ynSize.Height;
					}
				}

				// When any column clipped, the body advances only by the shortest column height
				// and printing stops before the bottom line, location and NUTS; an absent column
				// counts as 0, so with no supplies list the advance is 0.
				IsClipped = isClippedWorks || isClippedOther || isClippedSupplies;
				if (IsClipped)
				{
					PrintHeight += Utils.Min(wbListH, spListH, srvH);
					avHeight -= Utils.Min(wbListH, spListH, srvH);
					g.DrawLine(new Pen(BorderColor, 1), p.X + col, p.Y + Offset + beforeRadiosH, 
						p.X + col, p.Y + Offset + PrintHeight);
					g.DrawLine(new Pen(BorderColor, 1), p.X + 2 * col, p.Y + Offset + beforeRadiosH, 
						p.X + 2 * col, p.Y + Offset + PrintHeight);
				}
				else
				{
					// Otherwise the tallest column sets the advance; for list heights 120 and 80
					// and a services height of 60, PrintHeight grows by 120.
					PrintHeight += Utils.Max(wbListH, spListH, srvH);
					avHeight -= Utils.Max(wbListH, spListH, srvH);
					g.DrawLine(new Pen(BorderColor, 1), p.X + col, p.Y + Offset + beforeRadiosH, 
						p.X + col, p.Y + Offset + PrintHeight);
					g.DrawLine(new Pen(BorderColor, 1), p.X + 2 * col, p.Y + Offset + beforeRadiosH, 
						p.X + 2 * col, p.Y + Offset + PrintHeight);
					g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, 
						p.X + width, p.Y + Offset + PrintHeight);

					if (hasLocation)
					{
						int h = Printing.PrintString(g, lblWorksLocation.Text, 
							new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, 
							usedWidth, avHeight), LabelFont, ref IsClipped);
						PrintHeight += h;
						avHeight -= h;
						if (IsClipped) {return;}
						// The location text is limited to textRows lines.
						int h1 = Printing.PrintString(g, txtWorksLocation.Text,
							new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, 
							usedWidth, avHeight), TextFont, textRows, ref IsClipped);
						PrintHeight += h1;
						avHeight -= h1;
						g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + PrintHeight, 
							p.X + width, p.Y + Offset + PrintHeight);
						if (IsClipped) {return;}
					}

					if (hasNUTS)
					{
						// Blank editors are skipped, and printing stops at the first clipped code.
						foreach (NUTSCode nc in arrNUTS)
						{
							if (nc.Value.Length == 0) {continue;}
							string t = string.Format("код NUTS: {0}", nc.Value);
							int ht = Printing.PrintString(g, t, new Rectangle(p.X + Offset,
								p.Y + Offset + PrintHeight, usedColWidth, avHeight),
								LabelFont, ref IsClipped);
							PrintHeight += ht;
							avHeight -= ht;
							if (IsClipped) {break;}
						}
					}
				}
			}
			finally
			{
				// Bottom padding is added only if something printed; the frame starts at topOffset
				// and is drawn even after an early return.
				if (PrintHeight > 0)
				{
					PrintHeight += Offset;
				}
				Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
			}
		}
		#endregion

		#region Load and display
		/// <summary>
		/// Handles the loading of the control and sets the control position and size
		/// </summary>
		public override void ControlLoad()
		{
			// The layout stacks from y = 20 downward, with ControlHeight as the running bottom
			// edge and 700 as the text width.
			this.ControlHeight = 20;
			int w = 700;
			Font fB = new Font(this.Font, FontStyle.Bold);
			Font fI = new Font(this.Font, FontStyle.Italic);
			SizeF s = g.MeasureString(lblTitle.Text, fB, w);
			lblTitle.Font = fB;
			lblTitle.Size = new Size(w, (int)s.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight += lblTitle.Height;
			SizeF s1 = g.MeasureString(lblHeaderText.Text, fI, w);
			lblHeaderText.Font = fI;
			lblHeaderText.Size = new Size(w, (int)s1.Height);
			lblHeaderText.Location = new Point(20, ControlHeight);
			ControlHeight = ControlHeight + lblHeaderText.Height + 10;

			// All three radios are sized from the Works caption measurement; a caption measuring
			// 110 pixels gives each radio a width of 110 + 10 + 23 = 143.
			SizeF sR = g.MeasureString(rbWorks.Text, fB, pnlWidth);
			if (this.cTypeMode == ContractTypeMode.Normal)
			{
				rbWorks.Size = new Size((int)sR.Width + 10 + 23, (int)sR.Height);
				rbWorks.Location = new Point(25, ControlHeight);
				rbWorks.Font = fB;
			}

			// With pnlWidth 226, Supplies sits at x = 261 and Services at x = 497; in
			// OriginalSector27 no radio row is laid out and the height doesn't advance.
			if (this.cTypeMode != ContractTypeMode.OriginalSector27)
			{
				rbSupplies.Size = new Size((int)sR.Width + 10 + 23, (int)sR.Height);
				rbSupplies.Location = new Point(40 + pnlWidth - 5, ControlHeight);
				rbSupplies.Font = fB;
				rbServices.Size = new Size((int)sR.Width + 10 + 23, (int)sR.Height);
				rbServices.Location = new Point(50 + 2 * pnlWidth - 5, ControlHeight);
				rbServices.Font = fB;
				ControlHeight = ControlHeight + (int)sR.Height + 10;
			}

			// All three panels share one height: the tallest of the works list, supplies list and
			// services stack, plus 10. Lists of 60 and 40 and a services stack of 90 give 100.
			int pnlHg = 0;
			int pnlHW = 0;
			int pnlHS = 0;
			pnlWorks.Location = new Point(20, ControlHeight);
			if (hasWorks)
			{
				pnlHW = this.rblWorks.CtrlHeight;
			}
			else
			{
				pnlWorks.Visible = false;
			}
			pnlSupplies.Location = new Point(30 + this.pnlWidth, ControlHeight);
			if (hasSupplies)
			{
				pnlHS = this.rblSupplies.CtrlHeight;
			}
			else
			{
				pnlSupplies.Visible = false;
			}
			int pnlMaxH = System.Math.Max(pnlHW, pnlHS);
			int pnlHH = 0;
			pnlServices.Location = new Point(40 + 2 * this.pnlWidth, ControlHeight);
			if (hasSvrCat)
			{
				pnlHH += this.sCat.Height;
				SizeF sc1 = g.MeasureString(lblServicesCat.Text, fI, pnlWidth - 10);
				lblServicesCat.Font = fI;
				lblServicesCat.Size = new Size(pnlWidth - 10, (int)sc1.Height);
				lblServicesCat.Location = new Point(5, pnlHH);
				pnlHH += (int)sc1.Height;
				if (lblServicesCat2.Visible)
				{
					SizeF sc2 = g.MeasureString(lblServicesCat2.Text, this.Font, pnlWidth - 10);
					lblServicesCat2.Font = this.Font;
					lblServicesCat2.Size = new Size(pnlWidth - 10, (int)sc2.Height);
					lblServicesCat2.Location = new Point(5, pnlHH);
					pnlHH += (int)sc2.Height;
				}
				if (hasYN)
				{
					yn.Location = new Point(pnlWidth - yn.Width - 20, pnlHH);
					pnlHH += yn.Height;
				}
			}
			pnlHg += 10 + System.Math.Max(pnlMaxH, pnlHH);
			pnlWorks.Size = new Size(pnlWidth, pnlHg);
			pnlSupplies.Size = new Size(pnlWidth, pnlHg);
			pnlServices.Size = new Size(pnlWidth, pnlHg);
			// The services border is dropped when neither list panel is shown.
			if (!pnlWorks.Visible && !pnlSupplies.Visible)
			{
				pnlServices.BorderStyle = BorderStyle.None;
			}
			ControlHeight = ControlHeight + pnlHg + 10;

			if (hasLocation)
			{
				SizeF sL = g.MeasureString(lblWorksLocation.Text, this.Font, w);
				lblWorksLocation.Size = new Size(w, (int)sL.Height);
				lblWorksLocation.Location = new Point(20, ControlHeight);
				ControlHeight = ControlHeight + lblWorksLocation.Height + 10;
			
				// Two text rows give a 32-pixel location box.
				txtWorksLocation.Size = new Size(w, textRows * 16);
				txtWorksLocation.Location = new Point(20, ControlHeight);
				ControlHeight = ControlHeight + 10 + textRows * 16;
			}

			if (hasNUTS)
			{
				// The NUTS panel starts at the current bottom; LoadNUTSControls then advances
				// ControlHeight past the panel and the add button.
				this.PanelY = ControlHeight;
				LoadNUTSControls();
			}
			ControlHeight += 10;

			// BaseDraw runs last, after ControlHeight holds the full height.
			BaseDraw();
		}

		private void SetNUTSValues(string values)
		{
			// The list is cleared before splitting; a null or empty string leaves it empty without
			// a reload. Input "a|" yields two editors, the second blank.
			arrNUTS.Clear();
			if (values != null && values.Length > 0)
			{
				string[] fps = values.Split('|');
				foreach (string s in fps)
				{
					AddNUTS(s);
				}
				ReloadAll(new EventArgs());
			}
		}

		/// <summary>
		/// Blank editors are dropped, so editors holding "a", "" and "b" give "a|b".
		/// </summary>
		private string GetNUTSValues()
		{
			ArrayList al = new ArrayList();
			foreach (NUTSCode nc in arrNUTS)
			{
				if (nc.Value.Length > 0) al.Add(nc.Value);
			}
			return Utils.JoinArrayList(al, "|");
		}

		/// <summary>
		/// Editors are stacked top to bottom, and the panel height is the sum of their heights, so
		/// with no editors it is 0 and the add button sits 10 pixels below PanelY.
		/// </summary>
		private void LoadNUTSControls()
		{
			pnlNUTS.SuspendLayout();
			pnlNUTS.Controls.Clear();

			int i = 1;
			int y = 0;
			foreach (NUTSCode nc in arrNUTS)
			{
				pnlNUTS.Controls.Add(nc);
				pnlNUTS.Controls.SetChildIndex(nc, 0);
				nc.Location = new Point(0, y);
				y += nc.Height;
				i++;
			}
			pnlNUTS.Height = y;
			pnlNUTS.Location = new Point(20, this.PanelY);
			pnlNUTS.ResumeLayout();

			ControlHeight = this.PanelY + pnlNUTS.Height + 10;
			btnAdd.Location = new Point(20, ControlHeight);
			ControlHeight = ControlHeight + btnAdd.Height + 10;
		}

		private void AddNUTS(string nuts)
		{
			// A null value creates the blank editor used by the add button; the delete handler
			// lets the editor remove itself through nc_OnDeleteEvent.
			NUTSCode nc = new NUTSCode(true);
			nc.Value = nuts;
			nc.OnDeleteEvent += new NordaTro.CustomControls.NUTSCode.DeleteEvent(nc_OnDeleteEvent);
			arrNUTS.Add(nc);
			this.btnAdd.Enabled = true;
		}

		/// <summary>
		/// The NUTS area is always re-laid out, but the parent resize, redraw and resize
		/// notification are skipped in DataOnly mode; the parent is expected to be a Panel.
		/// </summary>
		private void ReloadAll(EventArgs e)
		{
			LoadNUTSControls();
			if (!this.DataOnly)
			{
				((Panel)this.Parent).Height = this.ControlHeight;
				ControlHeight += 10;
				BaseDraw();
				ControlResize(e);
			}
		}

		/// <summary>
		/// The new editor is last in the list, so it gets the focus after the reload.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			AddNUTS(null);
			ReloadAll(e);
			((NUTSCode)arrNUTS[arrNUTS.Count - 1]).SetInitialFocus();
		}

		/// <summary>
		/// The sender is removed from the list, the layout shrinks, and focus moves to the new last
		/// editor if one remains.
		/// </summary>
		private void nc_OnDeleteEvent(object source, EventArgs e)
		{
			NUTSCode nc = (NUTSCode)source;
			int id = arrNUTS.IndexOf(nc);
			arrNUTS.RemoveAt(id);
			this.btnAdd.Enabled = true;
			ReloadAll(e);
			if (arrNUTS.Count > 0)
			{
				((NUTSCode)arrNUTS[arrNUTS.Count - 1]).SetInitialFocus();
			}
		}
		#endregion
	}
}
