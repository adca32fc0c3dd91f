/*
 * Edits one or more notice references, each held in an SGNumber as a prefix, two number parts and
 * a date. The references are grouped into optional sections built from a property table: a yes/no
 * answer, a prior notice with an optional radio list, a contract notice with a radio list, an
 * ex-ante checkbox, and a checkbox with a growable list of extra references. SetProperties creates
 * only the sections whose flags are set, and those flags then gate layout, validation, printing
 * and XML output. Data round-trips as an XML fragment through GetData and SetData. The extra
 * references live in three parallel string lists, and reArrangeForm rebuilds their rows from those
 * lists, so typed values must be copied back first.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Text;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class SGMsgControl : NordaTro.BaseControl
	{	
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblHeaderText;
		private System.Windows.Forms.Button btnAddOther;
		private System.Windows.Forms.Panel pnlOther;
		private NordaTro.CustomControls.YesNoGroup yn;

		/// <summary>
		/// The section flags below are set only in SetProperties. When a flag stays false, the
		/// matching child control (yn, a radio list or an SGNumber) is never created and stays
		/// null; chkOther and chkExAnte are the exceptions, since they come from
		/// InitializeComponent.
		/// </summary>
		private bool hasYesNo = false;
	
		private Hashtable htFields = new Hashtable();
		private int titleWidth;
		private Graphics g;
		private bool isMandatory = false;
		private bool checkNoticePrefix = false;

		private int journalType;

		/// <summary>
		/// hasPriorNotice adds the prior SGNumber. hasPriorRadio is set independently, by a
		/// non-empty PriorNotice property, and adds a radio list whose items come from the
		/// nomenclature named in priorNoticeNom.
		/// </summary>
		private bool hasPriorRadio = false;
		private bool hasPriorNotice = false;
		private string priorNoticeNom = "";
		private NordaTro.CustomControls.RadioButtonList rblPriorNotice;
		private DataTable priorNoticeTable = new DataTable();
		private NordaTro.CustomControls.SGNumber sgnPriorNotice;

		private bool hasContractNotice = false;
		private string contractNoticeNom = "";
		private NordaTro.CustomControls.RadioButtonList rblContractNotice;
		private DataTable contractNoticeTable = new DataTable();
		private NordaTro.CustomControls.SGNumber sgnContractNotice;

		private bool hasOther = false;
		private System.Windows.Forms.CheckBox chkOther;
		private bool isLimitedLayout = false;

		private bool hasExAnte = false;
		private NordaTro.CustomControls.SGNumber sgnExAnte;
		private System.Windows.Forms.CheckBox chkExAnte;

		/// <summary>
		/// otherSGMSG, delButtons and the three sgn*Values lists run in parallel: index j in each
		/// describes the same extra reference row, and that row's error provider is keyed
		/// "sgnOther" plus j.
		/// </summary>
		private ArrayList otherSGMSG = new ArrayList();
		private ArrayList delButtons = new ArrayList();
		private ArrayList delButTooltips = new ArrayList();
		/// <summary>
		/// The Y position where the extra-reference panel starts. ControlLoad records it, and
		/// populateSGMSG resets ControlHeight to it on every rebuild.
		/// </summary>
		private int startControlHeight;

		private ArrayList sgnPrefValues = new ArrayList();
		private ArrayList sgnNumValues = new ArrayList();
		private ArrayList sgnDateValues = new ArrayList();

		/// <summary>
		/// The column count passed to both radio lists. It stays 3 unless ColumnsNumber parses as
		/// an integer.
		/// </summary>
		private int rblFormatColumns = 3;
		private System.Windows.Forms.Label lblYesNo;
		
		private System.ComponentModel.Container components = null;

		public SGMsgControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// g is stored before SetProperties runs, because the SGNumber and RadioButtonList
			// constructors there receive it, and ControlLoad measures text with it later.
			this.g = g;
			// SetProperties must run before SetFields: SetFields reads the has* flags and binds
			// the radio lists that SetProperties creates.
			SetProperties(htProperties);
			SetFields();
		}

		/// <summary>
		/// Настройва контролата според подадените свойства
		/// </summary>
		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if (htProperties.ContainsKey("HeaderText"))
			{
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			}

			if (htProperties.ContainsKey("YesNoText"))
			{
				lblYesNo.Text = htProperties["YesNoText"].ToString();
			}

			if (htProperties.ContainsKey("ColumnsNumber"))
			{
				// A non-numeric ColumnsNumber is swallowed here, so the default of 3 columns is
				// kept.
				try
				{
					rblFormatColumns = int.Parse(htProperties["ColumnsNumber"].ToString());
				}
				catch
				{
				}
			}

			// JournalType and IsLimitedLayout are read before the section blocks because every
			// SGNumber constructor below receives them; reading them later would build the fields
			// with 0 and false.
			if (htProperties.ContainsKey("JournalType"))
			{
				journalType = int.Parse(htProperties["JournalType"].ToString());
			}

			// Only the exact string "1" turns a flag on; "0", "true" or a missing key all leave it
			// false.
			if (htProperties.ContainsKey("IsLimitedLayout") && htProperties["IsLimitedLayout"].ToString().Equals("1"))
			{
				isLimitedLayout = true;
			}

			if (htProperties.ContainsKey("IsMandatory") && htProperties["IsMandatory"].ToString().Equals("1"))
			{
				isMandatory = true;
			}

			if (htProperties.ContainsKey("CheckNoticePrefix") && htProperties["CheckNoticePrefix"].ToString().Equals("1"))
			{
				checkNoticePrefix = true;
			}

			if (htProperties.ContainsKey("HasYesNo") && htProperties["HasYesNo"].ToString().Equals("1"))
			{
				hasYesNo = true;
				lblYesNo.Visible = true;
				yn = new YesNoGroup();
				yn.showClearLink();
				yn.TabStop = false;
				this.Controls.Add(yn);
				// SetChildIndex 0 brings the new control to the front of the z-order. Every
				// control added below gets the same treatment.
				this.Controls.SetChildIndex(yn, 0);
				// Each section registers an error provider under a fixed key ("YesNo", "PriorSGN",
				// "PriorRadio", "ContractRadio", "ContractSGN", "Other", "ExAnteSGN",
				// "ExAnteCheck"). ValidateData looks these keys up to attach its custom messages.
				ErrorProviderControl epcYesNo = new ErrorProviderControl(this, yn);
				errProviders.Add("YesNo", epcYesNo);
			}

			if (htProperties.ContainsKey("HasPrior") && htProperties["HasPrior"].ToString().Equals("1"))
			{
				hasPriorNotice = true;
				sgnPriorNotice = new SGNumber(g, journalType, isLimitedLayout);
				sgnPriorNotice.TabStop = false;
				this.Controls.Add(sgnPriorNotice);
				this.Controls.SetChildIndex(sgnPriorNotice, 0);
				ErrorProviderControl epcPriorSGN = new ErrorProviderControl(this, sgnPriorNotice);
				errProviders.Add("PriorSGN", epcPriorSGN);
			}

			if (htProperties.ContainsKey("PriorNotice") && htProperties["PriorNotice"].ToString().Length > 0)
			{
				hasPriorRadio = true;
				rblPriorNotice = new RadioButtonList(g, 680, rblFormatColumns, this.Font, Align.Left);
				rblPriorNotice.HasClear = true;
				this.Controls.Add(rblPriorNotice);
				this.Controls.SetChildIndex(rblPriorNotice, 0);
				priorNoticeNom = htProperties["PriorNotice"].ToString();
				ErrorProviderControl epcPriorRadio = new ErrorProviderControl(this, rblPriorNotice);
				errProviders.Add("PriorRadio", epcPriorRadio);
			}

			if (htProperties.ContainsKey("ContractNotice") && htProperties["ContractNotice"].ToString().Length > 0)
			{
				hasContractNotice = true;
				rblContractNotice = new RadioButtonList(g, 680, rblFormatColumns, this.Font, Align.Left);
				rblContractNotice.HasClear = true;
				this.Controls.Add(rblContractNotice);
				this.Controls.SetChildIndex(rblContractNotice, 0);
				sgnContractNotice = new SGNumber(g, journalType, isLimitedLayout);
				sgnContractNotice.TabStop = false;
				this.Controls.Add(sgnContractNotice);
				this.Controls.SetChildIndex(sgnContractNotice, 0);
				contractNoticeNom = htProperties["ContractNotice"].ToString();
				ErrorProviderControl epcContractRadio = new ErrorProviderControl(this, rblContractNotice);
				errProviders.Add("ContractRadio", epcContractRadio);
				ErrorProviderControl epcContractSGN = new ErrorProviderControl(this, sgnContractNotice);
				errProviders.Add("ContractSGN", epcContractSGN);
			}

			if (htProperties.ContainsKey("HasOther") && htProperties["HasOther"].ToString().Equals("1"))
			{
				hasOther = true;
				// chkOther already exists from the designer, so only its error provider is added
				// here. Its reference rows are created later from the parallel lists.
				ErrorProviderControl epcOther = new ErrorProviderControl(this, chkOther);
				errProviders.Add("Other", epcOther);
				if (htProperties.ContainsKey("OtherText"))
				{
					chkOther.Text = htProperties["OtherText"].ToString();
				}
			}

			if (htProperties.ContainsKey("HasExAnte") && htProperties["HasExAnte"].ToString().Equals("1"))
			{
				hasExAnte = true;
				bool exAnteLimitedLayout = false;
				// The ex-ante field takes its own ExAnteLimitedLayout flag, independent of the
				// isLimitedLayout used by the other fields.
				if (htProperties.ContainsKey("ExAnteLimitedLayout") && htProperties["ExAnteLimitedLayout"].ToString().Equals("1"))
				{
					exAnteLimitedLayout = true;
				}
				sgnExAnte = new SGNumber(g, journalType, exAnteLimitedLayout);
				sgnExAnte.TabStop = false;
				this.Controls.Add(sgnExAnte);
				this.Controls.SetChildIndex(sgnExAnte, 0);
				ErrorProviderControl epcExAnteSGN = new ErrorProviderControl(this, sgnExAnte);
				errProviders.Add("ExAnteSGN", epcExAnteSGN);
				ErrorProviderControl epcExAnteCheck = new ErrorProviderControl(this, chkExAnte);
				errProviders.Add("ExAnteCheck", epcExAnteCheck);
				if (htProperties.ContainsKey("ExAnteText"))
				{
					chkExAnte.Text = htProperties["ExAnteText"].ToString();
				}
			}
			else
			{
				// With no ex-ante section the designer checkbox is hidden here. chkOther,
				// btnAddOther and pnlOther are hidden in ControlLoad instead.
				chkExAnte.Visible = false;
			}
		}

		/// <summary>
		/// Зарежда номенклатурите за радиобутоните
		/// </summary>
		private void SetFields()
		{
			if (hasPriorRadio)
			{
				// The bound table is kept in a field because printContent reads its Key, Value and
				// ID columns again to draw the radio list on paper.
				priorNoticeTable = comData.GetNom(priorNoticeNom);
				rblPriorNotice.Bind(priorNoticeTable);
			}

			if (hasContractNotice)
			{
				contractNoticeTable = comData.GetNom(contractNoticeNom);
				rblContractNotice.Bind(contractNoticeTable);
			}
		}

		/// <summary>
		/// Проверява дали контролата има попълнен радиобутон с указания за предшестваща публикация
		/// и дали радиобутона е във вярно състояние
		/// </summary>
		/// <returns>true - има предшестваща публикация, false - без предшестваща публикация</returns>
		public bool HasPreviousPublication()
		{
			// Returns true only when the answer is Yes; No and an unanswered group both give
			// false. yn exists only when HasYesNo was "1".
			if (yn.Value == YesNo.Yes)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public override Hashtable GetData()
		{
			// The single key "_sgmsg" carries the fragment built by generateXML; SetData reads the
			// same key back.
			Hashtable htData = new Hashtable();
			htData.Add("_sgmsg", generateXML());
			return htData;
		}

		public override void SetData(Hashtable htData)
		{
			string xml = "";

			if (htData.ContainsKey("_sgmsg"))
			{
				xml = htData["_sgmsg"].ToString();
			}

			// The fragment holds several sibling elements, or none, so it is wrapped in one root
			// as XmlDocument requires. Missing data gives "<root></root>": no element matches, and
			// only reArrangeForm runs.
			xml = string.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", xml);
			XmlDocument xdoc = new XmlDocument();
			xdoc.LoadXml(xml);

			XmlElement xmlEl = (XmlElement)xdoc.SelectSingleNode("root/yesno");
			if (xmlEl != null)
			{
				string str = xmlEl.GetAttribute("value");
					// "1" selects Yes and "0" selects No. An empty value, which generateXML writes
					// for an unanswered group, leaves yn unchanged.
					if (str == "1")
					{
						yn.Value = YesNo.Yes;
					}
					else if (str == "0")
					{
						yn.Value = YesNo.No;
					}
			}
	
			xmlEl = (XmlElement)xdoc.SelectSingleNode("root/prior_notice");
			if (xmlEl != null)
			{
				if (hasPriorRadio)
				{
					rblPriorNotice.Value = xmlEl.GetAttribute("value");
				}

				// The reference fields come from the first child msg element, read by attribute
				// position in the overload below.
				populateSGNumber(xmlEl, sgnPriorNotice);
			}
	
			xmlEl = (XmlElement)xdoc.SelectSingleNode("root/contract_notice");
			if (xmlEl != null)
			{
				rblContractNotice.Value = xmlEl.GetAttribute("value");

				populateSGNumber(xmlEl, sgnContractNotice);
			}
			
			xmlEl = (XmlElement)xdoc.SelectSingleNode("root/exante_notice");
			if (xmlEl != null)
			{
				// The checkbox is ticked only for the exact value "1".
				chkExAnte.Checked = xmlEl.GetAttribute("value").Equals("1");
				populateSGNumber(xmlEl, sgnExAnte);
			}

			xmlEl = (XmlElement)xdoc.SelectSingleNode("root/other_notice");
			if (xmlEl != null)
			{
				chkOther.Checked = xmlEl.GetAttribute("value").Equals("1");

				// Each msg element appends its pref, num and date to the parallel lists instead of
				// replacing them; the rows themselves are created by reArrangeForm below. For
				// example, two msg elements give two rows.
				XmlNodeList xList = xdoc.SelectNodes("root/other_notice/msg");
				foreach (XmlElement msg in xList)
				{
					if (msg != null)
					{
						sgnPrefValues.Add(msg.GetAttribute("pref"));
						sgnNumValues.Add(msg.GetAttribute("num"));
						sgnDateValues.Add(msg.GetAttribute("date"));
					}
				}
			}

			reArrangeForm(new EventArgs());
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

			// Click handlers are unhooked, and the ToolTip created for each delete button is
			// emptied and disposed, before the base class disposes the control.
			btnAddOther.Click -= new EventHandler(btnAddOther_Click);
			foreach (Button b in delButtons)
			{
				b.Click -= new EventHandler(btnDel_Click);
			}

			ToolTip tt;
			foreach (object obj in delButTooltips)
			{
				tt = (ToolTip)obj;
				tt.RemoveAll();
				tt.Dispose();
				tt = null;
			}
			delButTooltips.Clear();

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SGMsgControl));
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.chkOther = new System.Windows.Forms.CheckBox();
			this.pnlOther = new System.Windows.Forms.Panel();
			this.btnAddOther = new System.Windows.Forms.Button();
			this.chkExAnte = new System.Windows.Forms.CheckBox();
			this.lblYesNo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(24, 64);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.Size = new System.Drawing.Size(800, 23);
			this.lblHeaderText.TabIndex = 2;
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(24, 24);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(0, 16);
			this.lblTitle.TabIndex = 3;
			// 
			// chkOther
			// 
			this.chkOther.Location = new System.Drawing.Point(8, 104);
			this.chkOther.Name = "chkOther";
			this.chkOther.Size = new System.Drawing.Size(560, 16);
			this.chkOther.TabIndex = 0;
			// 
			// pnlOther
			// 
			this.pnlOther.Location = new System.Drawing.Point(24, 232);
			this.pnlOther.Name = "pnlOther";
			this.pnlOther.Size = new System.Drawing.Size(832, 100);
			this.pnlOther.TabIndex = 3;
            //
            // btnAddOther
            //
            this.btnAddOther.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddOther.Image = ((System.Drawing.Image)(resources.GetObject("btnAddOther.Image")));
            this.btnAddOther.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAddOther.Location = new System.Drawing.Point(24, 112);
            this.btnAddOther.Name = "btnAddOther";
            this.btnAddOther.Size = new System.Drawing.Size(75, 23);
            this.btnAddOther.TabIndex = 0;
            this.btnAddOther.Text = "Добави";
            this.btnAddOther.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddOther.UseVisualStyleBackColor = false;
            this.btnAddOther.Click += new System.EventHandler(this.btnAddOther_Click);
            //
            // chkExAnte
            //
            this.chkExAnte.Location = new System.Drawing.Point(16, 384);
            this.chkExAnte.Name = "chkExAnte";
            this.chkExAnte.Size = new System.Drawing.Size(560, 16);
            this.chkExAnte.TabIndex = 4;
            //
            // lblYesNo
            //
            this.lblYesNo.Location = new System.Drawing.Point(16, 432);
            this.lblYesNo.Name = "lblYesNo";
            this.lblYesNo.Size = new System.Drawing.Size(360, 23);
            this.lblYesNo.TabIndex = 6;
            this.lblYesNo.Visible = false;
            //
            // SGMsgControl
            //
            this.Controls.Add(this.lblYesNo);
            this.Controls.Add(this.chkExAnte);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.chkOther);
            this.Controls.Add(this.btnAddOther);
            this.Controls.Add(this.pnlOther);
            this.Name = "SGMsgControl";
            this.Size = new System.Drawing.Size(928, 464);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.pnlOther, 0);
            this.Controls.SetChildIndex(this.btnAddOther, 0);
            this.Controls.SetChildIndex(this.chkOther, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.chkExAnte, 0);
            this.Controls.SetChildIndex(this.lblYesNo, 0);
            this.ResumeLayout(false);

        }
		#endregion
		
		/// <summary>
		/// Проверява дали контролата е попълнена правилно.
		/// Осъществява се валидация на всички контроли дефинирани на ниво страница.
		/// </summary>
		/// <returns>true - попълнена правилно, false - грешка при попълване</returns>
		public override bool ValidateData()
		{
			bool isValid = true;
			ErrorProviderControl epc;

			// First, each provider runs its own Validate. Custom errors are added afterwards, and
			// SetErrors at the end shows them. A failure clears isValid, but the loop keeps going
			// so every provider gets validated.
			foreach (object obj in errProviders.Values)
			{
				epc = (ErrorProviderControl)obj;
				if (!epc.Validate())
				{
					isValid = false;
				}
			}

			// The ok_* flags stay true for absent sections. A present section sets its flag to
			// false, and sets it back to true only when both its selector and its fields are
			// empty. The yes/no logic below reads these flags.
			bool ok_priorRadio = true;
			bool ok_contractRadio = true;
			bool ok_exanteCheck = true;
			bool Error = false;
			bool ok_otherCheck = true;
			int i;
			SGNumber sgn;

			#region Предварително

			if (hasPriorNotice)
			{
				ok_priorRadio = false;
				if (hasPriorRadio)
				{
					// With a radio value chosen the field must be filled in. The empty, incomplete
					// and non-numeric checks are chained, so only the first failure among them is
					// reported; the date and prefix checks run independently of them.
					if (rblPriorNotice.Value != null) // има стойност в радиобутона, та и данни
					{
						if (sgnPriorNotice.IsEmpty())
						{
							((ErrorProviderControl)errProviders["PriorSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNoData"));
							isValid = false;
						}
						else if (!sgnPriorNotice.IsCorrect())
						{
							((ErrorProviderControl)errProviders["PriorSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGIncomplete"));
							isValid = false;
						}
						else if (!sgnPriorNotice.IsNumeric())
						{
							((ErrorProviderControl)errProviders["PriorSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNotNumber"));
							isValid = false;
						}
						if (sgnPriorNotice.Date.Length > 0 && sgnPriorNotice.IsDateAfterToday())
						{
							((ErrorProviderControl)errProviders["PriorSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGWrongDate"));
							isValid = false;
						}
						// With CheckNoticePrefix on, a numeric prefix is read as a year that must
						// lie between 2004 and the current year, inclusive. For example, "2003" is
						// rejected and "2004" is accepted.
						if (checkNoticePrefix && sgnPriorNotice.Prefix.Length > 0 && sgnPriorNotice.IsNumeric())
						{
							i = int.Parse(sgnPriorNotice.Prefix);
							if (i > DateTime.Now.Year || i < 2004)
							{
								((ErrorProviderControl)errProviders["PriorSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGWrongPrefixValue"));
								isValid = false;
							}
						}
					}
					else // ако радиобутона е празен, то няма да се валидира
					{
						// An empty radio list with data in the field puts the error on the radio
						// list. Only when both are empty is the section counted as confirmed
						// empty.
						if (!sgnPriorNotice.IsEmpty())
						{
							((ErrorProviderControl)errProviders["PriorRadio"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNoNotice"));
							isValid = false;
						}
						else
						{
							ok_priorRadio = true;
						}
					}
				}
				else
				{
					// Without a radio list, an empty field is an error only when the control is
					// mandatory. Under a yes/no group it is an error only when the answer is also
					// Yes. In every empty case the section counts as confirmed empty.
					if (sgnPriorNotice.IsEmpty())
					{
						if (hasYesNo)
						{
							if (yn.Value == YesNo.Yes && isMandatory)
							{
								((ErrorProviderControl)errProviders["PriorSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNoData"));
								isValid = false;
							}
						}
						else if (isMandatory)
						{
							((ErrorProviderControl)errProviders["PriorSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNoData"));
							isValid = false;
						}
						ok_priorRadio = true;
					}
					else if (!sgnPriorNotice.IsCorrect())
					{
						((ErrorProviderControl)errProviders["PriorSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGIncomplete"));
						isValid = false;
					}
					else if (!sgnPriorNotice.IsNumeric())
					{
						((ErrorProviderControl)errProviders["PriorSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNotNumber"));
						isValid = false;
					}
					if (sgnPriorNotice.Date.Length > 0 && sgnPriorNotice.IsDateAfterToday())
					{
						((ErrorProviderControl)errProviders["PriorSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGWrongDate"));
						isValid = false;
					}
					if (checkNoticePrefix && sgnPriorNotice.Prefix.Length > 0 && sgnPriorNotice.IsNumeric())
					{
						i = int.Parse(sgnPriorNotice.Prefix);
						if (i > DateTime.Now.Year || i < 2004)
						{
							((ErrorProviderControl)errProviders["PriorSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGWrongPrefixValue"));
							isValid = false;
						}
					}
				}
			}
			#endregion

			#region Договорна

			if (hasContractNotice)
			{
				ok_contractRadio = false;
				if (rblContractNotice.Value != null) // има стойност в радиобутона, та и данни
				{
					if (sgnContractNotice.IsEmpty())
					{
						((ErrorProviderControl)errProviders["ContractSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNoData"));
						isValid = false;
					}
					else if (!sgnContractNotice.IsCorrect())
					{
						((ErrorProviderControl)errProviders["ContractSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGIncomplete"));
						isValid = false;
					}
					else if (!sgnContractNotice.IsNumeric())
					{
						((ErrorProviderControl)errProviders["ContractSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNotNumber"));
						isValid = false;
					}
					if (sgnContractNotice.Date.Length > 0 && sgnContractNotice.IsDateAfterToday())
					{
						((ErrorProviderControl)errProviders["ContractSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGWrongDate"));
						isValid = false;
					}
					if (checkNoticePrefix && sgnContractNotice.Prefix.Length > 0 && sgnContractNotice.IsNumeric())
					{
						i = int.Parse(sgnContractNotice.Prefix);
						if (i > DateTime.Now.Year || i < 2004)
						{
							((ErrorProviderControl)errProviders["ContractSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGWrongPrefixValue"));
							isValid = false;
						}
					}
					// In limited layout with journalType 3, the contract prefix must be a
					// six-digit number from 100000 to 999999. For example, "12345" fails. This
					// check runs in addition to the year check above.
					if (isLimitedLayout && journalType == 3 && sgnContractNotice.IsNumeric())
					{
						i = int.Parse(sgnContractNotice.Prefix);
						if (i < 100000 || i > 999999) // ако е контрол за договорна поръчка с ограничен лейаут - проверява се префикс НОП - само 6-цифрен номер!
						{
							((ErrorProviderControl)errProviders["ContractSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGWrongPrefixValue"));
							isValid = false;
						}
					}
				}
				else // ако радиобутона е празен, то няма да се валидира
				{
					if (!sgnContractNotice.IsEmpty())
					{
						((ErrorProviderControl)errProviders["ContractRadio"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNoNotice"));
						isValid = false;
					}
					else
					{
						ok_contractRadio = true;
					}
				}
			}
			#endregion

			#region Предварителна

			if(hasExAnte)
			{
				ok_exanteCheck = false;
				// The ex-ante section follows the same pattern as the contract section, with the
				// checkbox in place of the radio list.
				if(chkExAnte.Checked)
				{
					if (sgnExAnte.IsEmpty())
					{
						((ErrorProviderControl)errProviders["ExAnteSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNoData"));
						isValid = false;
					}
					else if (!sgnExAnte.IsCorrect())
					{
						((ErrorProviderControl)errProviders["ExAnteSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGIncomplete"));
						isValid = false;
					}
					else if (!sgnExAnte.IsNumeric())
					{
						((ErrorProviderControl)errProviders["ExAnteSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNotNumber"));
						isValid = false;
					}
					if (sgnExAnte.Date.Length > 0 && sgnExAnte.IsDateAfterToday())
					{
						((ErrorProviderControl)errProviders["ExAnteSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGWrongDate"));
						isValid = false;
					}
					if (checkNoticePrefix && sgnExAnte.Prefix.Length > 0 && sgnExAnte.IsNumeric())
					{
						i = int.Parse(sgnExAnte.Prefix);
						if (i > DateTime.Now.Year || i < 2004)
						{
							((ErrorProviderControl)errProviders["ExAnteSGN"]).AddCustomError(ResMan.GetString("errCtrlSGMSGWrongPrefixValue"));
							isValid = false;
						}
					}
				}
				else // ако чекбокса е празен, то няма да се валидира
				{
					if (!sgnExAnte.IsEmpty())
					{
						((ErrorProviderControl)errProviders["ExAnteCheck"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNoNotice"));
						isValid = false;
					}
					else
					{
						ok_exanteCheck = true;
					}
				}
			}

			#endregion
			
			#region Друга

			if (hasOther)
			{
				ok_otherCheck = false;

				if (chkOther.Checked)
				{
					// i counts the rows and also builds each row's provider key, matching the
					// "sgnOther" plus index keys made in createSGMSG.
					i = 0;
					foreach (object obj in otherSGMSG)
					{
						sgn = (SGNumber)obj;
						if (sgn.IsEmpty())
						{
							((ErrorProviderControl)errProviders["sgnOther" + i.ToString()]).AddCustomError(ResMan.GetString("errCtrlSGMSGNoData"));
							isValid = false;
						}
						else if (!sgn.IsCorrect())
						{
							((ErrorProviderControl)errProviders["sgnOther" + i.ToString()]).AddCustomError(ResMan.GetString("errCtrlSGMSGIncomplete"));
							isValid = false;
						}
						else if (!sgn.IsNumeric())
						{
							((ErrorProviderControl)errProviders["sgnOther" + i.ToString()]).AddCustomError(ResMan.GetString("errCtrlSGMSGNotNumber"));
							isValid = false;
						}
						if (sgn.Date.Length > 0 && sgn.IsDateAfterToday())
						{
							((ErrorProviderControl)errProviders["sgnOther" + i.ToString()]).AddCustomError(ResMan.GetString("errCtrlSGMSGWrongDate"));
							isValid = false;
						}
						if (checkNoticePrefix && sgn.Prefix.Length > 0 && sgn.IsNumeric())
						{
							int s = int.Parse(sgn.Prefix);
							if (s > DateTime.Now.Year || s < 2004)
							{
								((ErrorProviderControl)errProviders["sgnOther" + i.ToString()]).AddCustomError(ResMan.GetString("errCtrlSGMSGWrongPrefixValue"));
								isValid = false;
							}
						}
						i++;
					}
					// A ticked checkbox with no rows at all gets a message on the "Other"
					// provider.
					if (i == 0)
					{
						((ErrorProviderControl)errProviders["Other"]).AddCustomError(ResMan.GetString("errCtrlSGMSGYesNotices"));
					}
				}
				else
				{
					// With the checkbox cleared, every non-empty row is flagged on its own
					// provider, and one summary message goes to "Other".
					i = 0;
					Error = false;
					foreach (object obj in otherSGMSG)
					{
						sgn = (SGNumber)obj;
						if (!sgn.IsEmpty())
						{
							((ErrorProviderControl)errProviders["sgnOther" + i.ToString()]).AddCustomError(ResMan.GetString("errCtrlSGMSGEnteredData"));
							Error = true;
							isValid = false;
						}
						i++;
					}
					if (Error)
					{
						((ErrorProviderControl)errProviders["Other"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNoNotices"));
						isValid = false;
					}
					else
					{
						ok_otherCheck = true;
					}
				}
			}

			#endregion

			#region Логика на контролата

			if (hasYesNo)
			{
				// Each *_valid flag is true when its section exists and was not confirmed empty,
				// meaning a selector is set or data was typed. For example, a chosen prior radio
				// value leaves ok_priorRadio false, so prior_valid is true.
				bool other_valid = hasOther && !ok_otherCheck;
                bool exante_valid = hasExAnte && !ok_exanteCheck;
				bool contract_valid = hasContractNotice && !ok_contractRadio;
				bool prior_valid = hasPriorNotice && !ok_priorRadio;
				if (yn.Value == YesNo.Yes)
				{
					// A Yes answer needs at least one section carrying a notice.
					if (!prior_valid && !contract_valid && !exante_valid && !other_valid)
					{
						((ErrorProviderControl)errProviders["YesNo"]).AddCustomError(ResMan.GetString("errCtrlSGMSGMissingNotice"));
						isValid = false;
					}
				}
				else if (yn.Value == YesNo.No)
				{
					// A No answer allows no section carrying a notice.
					if (prior_valid || contract_valid || exante_valid || other_valid)
					{
						((ErrorProviderControl)errProviders["YesNo"]).AddCustomError(ResMan.GetString("errCtrlSGMSGNoNotices"));
						isValid = false;
					}
				}
				else
				{
					// An unanswered group is an error only when the control is mandatory.
					if (isMandatory)
					{
						((ErrorProviderControl)errProviders["YesNo"]).AddCustomError(ResMan.GetString("errCtrlSGMSGOptions"));
						isValid = false;
					}
				}
			}

			#endregion

			// SetErrors runs last so that each provider shows both its own errors and the custom
			// ones added above.
			foreach (object obj in errProviders.Values)
			{
				epc = (ErrorProviderControl)obj;
				epc.SetErrors();
			}
			
			return isValid;
		}

		/// <summary>
		/// Функцията се извиква при печат на страницата, в която се намира текущата контрола.
		/// Тя изчертава контролата върху графичната повърхност, предоставена й като първи аргумент от извикващата страница.
		/// Извиква се за всички контроли една след друга.
		/// </summary>
		/// <param name="g">Графична повърхност, върху която се изчертава контролата.</param>
		/// <param name="p">Абсолютната позиция (ляво горе) на чертаещата се контрола във формата за печат.</param>
		/// <param name="width">Избраната за печат ширина спрямо оразмерената контрола - потенциален проблем при валидации на размера.</param>
		/// <param name="avHeight">Наличната височина за печат.</param>
		/// <param name="topOffset">Височина от горния край на малкия бутон за печат до заглавната част на формата. На този офсет се 
		/// поставя локалния Y0 на чертаещата се контрола.</param>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{ 
			// The clip state and height are reset on every call. printContent accumulates
			// PrintHeight, and the Printing helpers set IsClipped when the text does not fit in
			// the available height.
			IsClipped = false;
			PrintHeight = 0;

			printContent(g, p, width, avHeight);

			// A bottom margin is added only if something was printed. For example, 120 printed
			// with Offset 10 gives 130.
			PrintHeight += (PrintHeight > 0 ? this.Offset : 0);
			
			// The frame starts topOffset below p.Y, so its height is PrintHeight minus topOffset.
			Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}

		/// <summary>
		/// Изчертава съдържанието на контролата, докато има място за печат
		/// </summary>
		private void printContent(Graphics g, Point p, int width, int avHeight)
		{
			// Every step draws at p.Y + Offset + PrintHeight, adds the height it used to
			// PrintHeight and subtracts it from avHeight. Returning on a clip skips every later
			// section once the space runs out.
			int stringWidth = width - 2 * this.Offset;
			int yMove;
			if (hasYesNo)
			{
				// With a separate yes/no label, the title gets the full width and the group is
				// drawn on the label's row. Otherwise the group sits beside the title, which is
				// narrowed by GroupYesNoOffset.
				if (lblYesNo.Text.Length > 0)
				{
					yMove = Printing.PrintString(g, lblTitle.Text,
						new Rectangle(p.X + this.Offset, p.Y + this.Offset,
						stringWidth, avHeight), 
						LabelFontBold, ref IsClipped);
					PrintHeight += yMove;
					avHeight -= yMove;
					if (IsClipped) return;
					Printing.PrintYesNoGroup(g,
						new Point(p.X + width - this.GroupYesNoOffset,
						p.Y + this.Offset + PrintHeight),
						yn.Value);
					int yMove2 = Printing.PrintString(g, this.lblYesNo.Text ,
						new Rectangle(p.X + this.Offset, 
						p.Y + this.Offset + PrintHeight, stringWidth - this.GroupYesNoOffset, avHeight), 
						LabelFont, ref IsClipped);
					PrintHeight += yMove2;
					avHeight -= yMove2;
					if (IsClipped) return;
				}
				else
				{
					Printing.PrintYesNoGroup(g,
						new Point(p.X + width - this.GroupYesNoOffset,
						p.Y + this.Offset),
						yn.Value);
					int yMove3 = Printing.PrintString(g, lblTitle.Text,
						new Rectangle(p.X + this.Offset, p.Y + this.Offset,
						stringWidth - this.GroupYesNoOffset, avHeight), 
						LabelFontBold, ref IsClipped);
					PrintHeight += yMove3;
					avHeight -= yMove3;
					if (IsClipped) return;
				}
			}
			else
			{
				yMove = Printing.PrintString(g, lblTitle.Text,
					new Rectangle(p.X + this.Offset, p.Y + this.Offset,
					stringWidth, avHeight), 
					LabelFontBold, ref IsClipped);
				PrintHeight += yMove;
				avHeight -= yMove;
				if (IsClipped) return;
			}

			int yMove4;
			// печат на текста зад заглавието
			if (lblHeaderText.Text.Length > 0)
			{
				yMove4 = Printing.PrintString(g, lblHeaderText.Text,
					new Rectangle(p.X + this.Offset, p.Y + this.Offset + PrintHeight,
					stringWidth, avHeight), LabelFont, ref IsClipped);
				PrintHeight += yMove4;
				avHeight -= yMove4;
				if (IsClipped) return;
			}

			if (hasPriorNotice)
			{
				PrintHeight += this.Offset;
				avHeight -= this.Offset;

				// бутончета
				if (hasPriorRadio)
				{
					ArrayList values;
					ArrayList selectedItems;
					ArrayList descrValues;
					
					values = new ArrayList();
					selectedItems = new ArrayList();
					descrValues = new ArrayList();
					// Builds the lists for PrintButtonList: values holds every Value,
					// selectedItems holds the position of the row whose Key matches the chosen
					// value, and descrValues holds the rows whose ID is "TEXT", ignoring case.
					// IndexOf returns the first equal Value, so duplicate values point to the
					// first one.
					foreach (DataRow dr in this.priorNoticeTable.Rows)
					{
						values.Add(dr["Value"]);
						if (rblPriorNotice.Value == dr["Key"].ToString())
						{
							selectedItems.Add(values.IndexOf(dr["Value"]));
						}

						if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
						{
							descrValues.Add(dr["Value"]);
						}
					}	
					int yMove5 = Printing.PrintButtonList(g, new Rectangle(p.X + this.Offset, 
						p.Y + PrintHeight + this.Offset, width, avHeight), 2, Align.Left, values, selectedItems, 
						descrValues, -1, "", ref IsClipped);
					PrintHeight += yMove5;
					avHeight -= yMove5;
				}

				// печат на текстбоксовете
				int yMove6 = Printing.PrintString(g, sgnPriorNotice.GetContent(), new Rectangle(p.X + this.Offset, 
					p.Y + this.Offset + PrintHeight, stringWidth, avHeight), LabelFont, ref IsClipped);
				PrintHeight += yMove6;
				avHeight -= yMove6;
				if (IsClipped) return;
			}
			

			if (hasContractNotice)
			{
				PrintHeight += this.Offset;
				avHeight -= this.Offset;
				ArrayList values;
				ArrayList selectedItems;
				ArrayList descrValues;

				values = new ArrayList();
				selectedItems = new ArrayList();
				descrValues = new ArrayList();
				// The contract radio list is printed the same way as the prior one, from its
				// stored nomenclature table.
				foreach (DataRow dr in this.contractNoticeTable.Rows)
				{
					values.Add(dr["Value"]);
					if (rblContractNotice.Value == dr["Key"].ToString())
					{
						selectedItems.Add(values.IndexOf(dr["Value"]));
					}

					if (dr["ID"].ToString().ToUpper().Equals("TEXT"))
					{
						descrValues.Add(dr["Value"]);
					}
				}	
				int yMove7 = Printing.PrintButtonList(g, new Rectangle(p.X + this.Offset, 
					p.Y + PrintHeight + this.Offset, width, avHeight), 2,
					Align.Left, values, selectedItems, descrValues, -1, "", ref IsClipped);
				PrintHeight += yMove7;
				avHeight -= yMove7;

				// печат на текстбоксовете
				int yMove8 = Printing.PrintString(g, sgnContractNotice.GetContent(), new Rectangle(p.X + this.Offset,
					p.Y + this.Offset + PrintHeight, stringWidth, avHeight), LabelFont, ref IsClipped);
				PrintHeight += yMove8;
				avHeight -= yMove8;
				if (IsClipped) return;
			}


			if (hasExAnte)
			{
				PrintHeight += this.Offset;
				avHeight -= this.Offset;

				// кутия с чек и текст зад нея
				int yMove9 = Printing.PrintBoxText(g, new Rectangle(p.X + this.Offset,
					p.Y + this.Offset + PrintHeight, stringWidth, avHeight),
					chkExAnte.Checked, chkExAnte.Text, ref IsClipped);
				PrintHeight += yMove9;
				avHeight -= yMove9;
				if (IsClipped) return;

				// текстбоксовете след кутията с чек
				int yMove10 = Printing.PrintString(g, sgnExAnte.GetContent(), 
					new Rectangle(p.X + this.Offset, p.Y + this.Offset + PrintHeight, 
					stringWidth, avHeight), LabelFont, ref IsClipped);
				PrintHeight += yMove10;
				avHeight -= yMove10;
				if (IsClipped) return;
			}

		
			if (hasOther)
			{
				PrintHeight += this.Offset;
				avHeight -= this.Offset;

				// кутия с чек и текст зад нея
				int yMove11 = Printing.PrintBoxText(g, new Rectangle(p.X + this.Offset,
					p.Y + this.Offset + PrintHeight, stringWidth, avHeight),
					chkOther.Checked, chkOther.Text, ref IsClipped);
				PrintHeight += yMove11;
				avHeight -= yMove11;
				if (IsClipped) return;

				// текстбоксовете след кутията с чек
				foreach (SGNumber s in otherSGMSG)
				{
					int yMove12 = Printing.PrintString(g, s.GetContent(), 
						new Rectangle(p.X + this.Offset, p.Y + this.Offset + PrintHeight, 
						stringWidth, avHeight), LabelFont, ref IsClipped);
					PrintHeight += yMove12;
					avHeight -= yMove12;
				}
			}
		}

		/// <summary>
		/// Съставя 'минимален фрейм', който да побира всички контроли без препокриване
		/// Взима се предвид максималната позицията и сумата от размерите на всяка една от подконтролите	
		/// </summary>
		public override void ControlLoad()
		{
			// ControlHeight serves as the running Y position. Each element is placed at it, and it
			// then grows by the element's height, usually plus a 10-pixel gap.
			ControlHeight = 20;
			int widthOne = 700;
			int widthTwo = widthOne;

			// Without a separate yes/no label, the group shares the title's row, so the title
			// width is reduced by yn.Width.
			if (hasYesNo && lblYesNo.Text.Length == 0)
			{
				widthTwo -= yn.Width;
			}

			int yOld = ControlHeight;
			System.Drawing.Font font = new Font(Font, FontStyle.Bold); 
			SizeF size = g.MeasureString(lblTitle.Text, font, widthTwo);
			lblTitle.Font = font;
			lblTitle.Size = new Size(widthTwo, (int)size.Height);
			lblTitle.Location = new Point(20, ControlHeight);

			// For example, a title measured at 16 pixels high moves the next row to 20 + 16 + 10 =
			// 46.
			ControlHeight += lblTitle.Height + 10;

			if (hasYesNo)
			{
				yn.Visible = true;
				if (lblYesNo.Text.Length > 0)
				{
					yOld = ControlHeight;
					SizeF sizeStr = g.MeasureString(lblYesNo.Text, this.Font, widthOne - yn.Width - 20);
					lblYesNo.Size = new Size(widthOne - yn.Width, (int)sizeStr.Height);
					lblYesNo.Location = new Point(20, ControlHeight);
					ControlHeight += (int)sizeStr.Height + 10;
				}
				// yOld is the title row, or the label row when a yes/no label exists; the group is
				// placed at the right edge of that row.
				yn.Location = new Point(ControlWidth - yn.Width - 20, yOld);
			}

			if (lblHeaderText.Text.Length > 0)
			{
				SizeF size2 = g.MeasureString(lblHeaderText.Text, this.Font, widthOne);
				lblHeaderText.Visible = true;
				lblHeaderText.Size = new Size(widthOne, (int)size2.Height);
				lblHeaderText.Location = new Point(20, ControlHeight);
				ControlHeight += (int)size2.Height + 10;
			}
			else
			{
				lblHeaderText.Visible = false;
			}

			// предварително
			if (hasPriorNotice)
			{
				// бутончета
				if (hasPriorRadio)
				{
					rblPriorNotice.Location = new Point(20, ControlHeight);
					ControlHeight += rblPriorNotice.Height;
				}
				
				// текстбоксовете след бутончетата
				sgnPriorNotice.Location = new Point(20, ControlHeight);
				ControlHeight += sgnPriorNotice.Height + 10;
			}

			// договорна
			if (hasContractNotice)
			{
				// бутончета
				rblContractNotice.Location = new Point(20, ControlHeight);
				ControlHeight += rblContractNotice.Height;
				
				// текстбоксовете след бутончетата
				sgnContractNotice.Location = new Point(20, ControlHeight);
				ControlHeight += sgnContractNotice.Height + 10;
			}
			
			// предварителна
			if(hasExAnte)
			{
				// чек бокса с текст отзад
				SizeF size1 = g.MeasureString (chkExAnte.Text, this.Font, widthOne);
				chkExAnte.Location = new Point(25, ControlHeight);
				// The checkbox is widened to its measured text plus 20 pixels, which leaves room
				// for the box itself.
				chkExAnte.Width = (int)size1.Width+20;
				ControlHeight += this.chkExAnte.Height;

				// текстбоксовете след чек бокса с текст
				sgnExAnte.Location = new Point(20, ControlHeight);
				ControlHeight += sgnExAnte.Height + 10;		
			}
			
			// останали
			if (hasOther)
			{
				pnlOther.Visible = true;

				// чек бокса с текст отзад
				SizeF size1 = g.MeasureString (this.chkOther.Text, this.Font, widthOne);
				chkOther.Location = new Point(25, ControlHeight);
				chkOther.Width = (int)(size1.Width+20);
				ControlHeight += chkOther.Height;
					
				// панел за текстбоксовете след чек бокса с текст + бутони за изтриване
				startControlHeight = ControlHeight;

				// createSGMSG builds rows from the parallel lists, which hold entries only if
				// SetData or the buttons added them. populateSGMSG lays them out and leaves
				// ControlHeight 20 pixels below the add button.
				createSGMSG();
				populateSGMSG();
				// The 20 removed here is added back after the branch, so both branches end 20
				// pixels below their last element.
				ControlHeight -= 20;
			}
			else
			{
				chkOther.Visible = false;
				btnAddOther.Visible = false;
				pnlOther.Visible = false;
			}

			ControlHeight += 20;

			BaseDraw();
		}

		public void reArrangeForm(EventArgs e)
		{
			// The order matters: clearSGMSG removes the "sgnOther" keys so that createSGMSG can
			// add them again, since Hashtable.Add throws on a duplicate key.
			clearSGMSG();
			createSGMSG();
			populateSGMSG();

			// Outside data-only mode the parent is cast to Panel and resized to the new
			// ControlHeight; a parent of any other type makes the cast throw InvalidCastException.
			if(!DataOnly)
			{
				Panel panelSGMSG= (Panel)this.Parent;
				panelSGMSG.Height = ControlHeight;
				BaseDraw();
				ControlResize(e);
			}
		}

		/// <summary>
		/// Създава текущо въведените в контролата бланки
		/// </summary>
		private void createSGMSG()
		{
			// Each list entry gets one SGNumber, one error provider, one delete button and one
			// tooltip. Placing and filling the rows is left to populateSGMSG.
			for (int i = 0; i < sgnPrefValues.Count; i++)
			{
				SGNumber sgn = new SGNumber(g, journalType, isLimitedLayout);
				ErrorProviderControl epc = new ErrorProviderControl(this, sgn);
				errProviders.Add("sgnOther" + i.ToString(), epc);

				otherSGMSG.Add(sgn);

				Button btnDel = new Button();
				btnDel.Image = ResMan.GetImage("garbage16x16.png");
				btnDel.ImageAlign = ContentAlignment.MiddleCenter;
				btnDel.Size = new Size(20, 20);
				btnDel.BackColor = SystemColors.Control;
				ToolTip tt = new ToolTip();
				tt.SetToolTip(btnDel, "Изтриване");
				delButTooltips.Add(tt);
				// All delete buttons share btnDel_Click; the Tag set in populateSGMSG tells them
				// apart.
				btnDel.Click += new EventHandler(btnDel_Click);
				delButtons.Add(btnDel);
			}
		}

		/// <summary>
		/// Изтрива текущо въведените в контролата бланки
		/// </summary>
		private void clearSGMSG()
		{
			// Removes the keys sgnOther0 through sgnOther(n-1), one for each current row, before
			// the row lists are emptied.
			int i = 0;
			foreach (object obj in otherSGMSG)
			{
				SGNumber sgn = (SGNumber)obj;
				errProviders.Remove("sgnOther" + i.ToString());
				i++;
			}
			otherSGMSG.Clear();
			delButtons.Clear();
		}

		/// <summary>
		/// Визуализира текущо въведените в контролата бланки
		/// </summary>
		private void populateSGMSG()
		{
			if (hasOther)
			{
				pnlOther.SuspendLayout();
				// The panel is emptied and refilled. i is the running Y inside the panel, and j is
				// the row index into every parallel list.
				pnlOther.Controls.Clear();
				pnlOther.Height = 0;
				pnlOther.Width = 700;

				ControlHeight = startControlHeight;

				int j = 0;
				int i = 0;
				SGNumber sgn;
				foreach (object obj in otherSGMSG)
				{
					sgn = (SGNumber)obj;
					pnlOther.Controls.Add(sgn);
					pnlOther.Controls.SetChildIndex(sgn, 0);
					sgn.Location= new Point(0, i);

					// The row's values come from the parallel lists at j. The lists have at least
					// as many entries as there are rows whenever the rows were created from those
					// same lists.
					populateSGNumber(sgnPrefValues[j].ToString(), sgnNumValues[j].ToString(), 
						sgnDateValues[j].ToString(), sgn);

					Button btnDel = (Button)delButtons[j];
					pnlOther.Controls.Add(btnDel);
					pnlOther.Controls.SetChildIndex(btnDel, 0);
					// The Tag stores the row index that btnDel_Click parses back.
					btnDel.Tag = j.ToString();
					// The delete button sits just right of its row and 3 pixels down.
					btnDel.Location  = new Point(sgn.Width, i + 3);
					i += sgn.Height;
					j++;
				}

				// For example, two rows 30 pixels high give a 60-pixel panel, and the add button
				// lands at startControlHeight + 70.
				pnlOther.Height = i;
				pnlOther.Location = new Point(20, startControlHeight);
				pnlOther.ResumeLayout();

				ControlHeight = startControlHeight + pnlOther.Height + 10;

				btnAddOther.Location  = new Point(20, ControlHeight);
				ControlHeight += btnAddOther.Height + 20;
			}
		}

		/// <summary>
		/// Пълни контрола за бланка със стойности от 
		/// подадения описател на XMLелемент за бланка
		/// </summary>
		/// <param name="xmlEl">Описател на XMLелемент за бланка</param>
		/// <param name="sgn">Контрола за бланка за попълване със стойности</param>
		private void populateSGNumber(XmlElement xmlEl, SGNumber sgn)
		{
			// Reads the first child element's attributes by position: 0 is pref, 1 is num and 2 is
			// date, in the order generateXMLNode sets them. That child needs at least three
			// attributes.
			populateSGNumber(xmlEl.ChildNodes.Item(0).Attributes.Item(0).InnerText,
				xmlEl.ChildNodes.Item(0).Attributes.Item(1).InnerText, 
				xmlEl.ChildNodes.Item(0).Attributes.Item(2).InnerText, sgn);
		}

		/// <summary>
		/// Пълни контрола за бланка със подадените стойности
		/// </summary>
		/// <param name="pref">Стойност на префикс</param>
		/// <param name="num">Стойност за номер на бланка</param>
		/// <param name="date">Стойност за дата</param>
		/// <param name="sgn">Контрола за бланка за попълване със стойности</param>
		private void populateSGNumber(string pref, string num, string date, SGNumber sgn)
		{
			sgn.Prefix = pref;
			// num is split at its first dash. "12-345" gives "12" and "345", and "-" gives two
			// empty parts. An empty string skips the split, and a non-empty num must contain a
			// dash for Substring to succeed.
			if(num!="")
			{
				 sgn.Num1  = num.Substring(0, num.IndexOf("-"));
				 sgn.Num2  = num.Substring(num.IndexOf("-") + 1);
			}
			if (date != "") sgn.Date  = date;
		}

		/// <summary>
		/// Генерира xml елемент за бланка
		/// </summary>
		/// <returns>Генериран xml елемент за бланка</returns>
		public string generateXMLNode(string pref, string num, string date)
		{
			// SetAttribute escapes the values, and InnerXml returns a single element of the form
			// <msg pref="" num="" date="" />.
			XmlDocument xDoc = new XmlDocument();
			xDoc.LoadXml("<msg />");
			XmlElement node = xDoc.DocumentElement;
			node.SetAttribute("pref", pref);
			node.SetAttribute("num", num);
			node.SetAttribute("date", date);
			return xDoc.InnerXml;
		}

		/// <summary>
		/// Генерира xml елемент с всички съдържащи се в контролата бланки
		/// </summary>
		/// <returns>Генериран xml елемент с всички съдържащи се в контролата бланки</returns>
		public string generateXML()
		{

			// Sections are written in a fixed order (yesno, prior_notice, contract_notice,
			// exante_notice, other_notice), and only for sections that exist. Each notice wraps
			// one msg element, or one per row for other_notice, whose num joins both parts with a
			// dash.
			StringBuilder sb = new StringBuilder();

			if (hasYesNo)
			{
				// An unanswered group writes an empty value, which SetData later leaves
				// unanswered.
				string yesno = "";
				if (yn.Value == YesNo.Yes)
				{
					yesno = "1";
				}
				else if (yn.Value == YesNo.No)
				{
					yesno = "0";
				}
				sb.Append(String.Format("<yesno value=\"{0}\" />",
					yesno));
			}

			if (hasPriorNotice)
			{
				if (hasPriorRadio)
				{
					sb.Append(String.Format("<prior_notice value=\"{0}\">", 
						rblPriorNotice.Value));
				}
				else
				{
					sb.Append("<prior_notice value=\"\">");
				}
				sb.Append(generateXMLNode(sgnPriorNotice.Prefix, sgnPriorNotice.Num1 + "-" + 
					sgnPriorNotice.Num2, sgnPriorNotice.Date));
				sb.Append(String.Format("</prior_notice>"));
			}

			if (hasContractNotice)
			{
				sb.Append(String.Format("<contract_notice value=\"{0}\">", 
					rblContractNotice.Value));
				sb.Append(generateXMLNode(sgnContractNotice.Prefix,
					sgnContractNotice.Num1 + "-" + sgnContractNotice.Num2, sgnContractNotice.Date));
				sb.Append(String.Format("</contract_notice>"));
			}

			if (hasExAnte)
			{
				sb.Append(String.Format("<exante_notice value=\"{0}\">", 
					chkExAnte.Checked?"1":"0"));
				sb.Append(generateXMLNode(sgnExAnte.Prefix,
					sgnExAnte.Num1 + "-" + sgnExAnte.Num2, sgnExAnte.Date));
				sb.Append(String.Format("</exante_notice>"));
			}

			if (hasOther)
			{
				sb.Append(String.Format("<other_notice value=\"{0}\">", 
					chkOther.Checked?"1":"0"));

				foreach (object obj in otherSGMSG)
				{
					SGNumber sgn = (SGNumber)obj;
					sb.Append(generateXMLNode(sgn.Prefix,
						sgn.Num1 + "-" + sgn.Num2, sgn.Date));
				}
				sb.Append(String.Format("</other_notice>"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Записва въведените бланки в полетата на контролата
		/// </summary>
		private void saveCurrentData()
		{
			// Copies the typed values from the live rows into the parallel lists. reArrangeForm
			// builds fresh SGNumbers from those lists, so edits not saved here would be lost.
			int i = 0;
			foreach (object obj in otherSGMSG)
			{
				SGNumber sgn = (SGNumber)obj;
				sgnPrefValues[i] = sgn.Prefix;
				sgnNumValues[i] = sgn.Num1 + "-" + sgn.Num2;
				sgnDateValues[i] = sgn.Date;
				i++;
			}
		}

		/// <summary>
		/// Изтрива определена вече създадена бланка
		/// </summary>
		private void btnDel_Click(object sender, EventArgs e)
		{
			saveCurrentData();
			Button btnDel = (Button)sender;
			// After RemoveAt, later entries shift down by one; the rebuild then renumbers the tags
			// and provider keys. For example, deleting row 1 of 3 turns the former row 2 into row
			// 1.
			int index = int.Parse(btnDel.Tag.ToString());
			sgnPrefValues.RemoveAt(index);
			sgnNumValues.RemoveAt(index);
			sgnDateValues.RemoveAt(index);
			reArrangeForm(e);
		}

		/// <summary>
		/// Създава нова бланка
		/// </summary>
		private void btnAddOther_Click(object sender, EventArgs e)
		{
			saveCurrentData();
			// Adds an empty entry. populateSGNumber skips the empty num and date, so the new row
			// appears blank.
			sgnPrefValues.Add("");
			sgnNumValues.Add("");
			sgnDateValues.Add("");
			reArrangeForm(e);
		}

		public override void SetFocus()
		{
			// Focus goes to the last row, which after an add is the new one; with no rows it goes
			// to the add button.
			if (otherSGMSG.Count > 0)
			{
				((SGNumber)otherSGMSG[otherSGMSG.Count - 1]).Focus();
			}
			else
			{
				this.btnAddOther.Focus();
			}
		}

		public ArrayList GetValue(string fieldName)
		{
			ArrayList a = new ArrayList();

			// An unknown field name returns an empty list. "other_date" gives one date per extra
			// row, in row order.
			switch (fieldName)
			{
				case "exante_date" :
				{
					a.Add(sgnExAnte.Date);
					break;
				}
				case "prior_date" :
				{
					a.Add(sgnPriorNotice.Date);
					break;
				}
				case "contract_date" :
				{
					a.Add(sgnContractNotice.Date);
					break;
				}
				case "other_date" :
				{
					foreach (object obj in otherSGMSG)
					{
						SGNumber sgn = (SGNumber)obj;
						a.Add(sgn.Date);
					}
					break;
				}
			}

			return a;
		}

		public string GetRadioValue(string fieldName)
		{
			switch (fieldName)
			{
				case "exante_check" :
				{
					return (this.chkExAnte.Checked==false)?"0":"1";
				}
				case "prior_radio" :
				{
					return this.rblPriorNotice.Value;
				}
				case "contract_radio" :
				{
					return this.rblContractNotice.Value;
				}
				case "YesNo" :
				{
					// Maps the answer to "1" or "0", and to an empty string when unanswered,
					// matching the values generateXML writes.
					if (yn.Value == YesNo.Yes)
					{
						return "1";
					}
					else if (yn.Value == YesNo.No)
					{
						return "0";
					}
					else
					{
						return "";
					}
				}
			}
			// Any field name not listed above returns null.
			return null;
		}
	}
}
