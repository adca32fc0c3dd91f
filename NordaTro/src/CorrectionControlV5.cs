/*
 * A WinForms form control that keeps a list of text, date and CPV correction sub-controls, turns
 * them into one stored string, rebuilds them from that string, validates them and prints them.
 * Each Add*Correction method creates a sub-control tagged with a generated ID, appends it to
 * arrCorrections and registers an error provider under the tag plus "_CORR"; OnDeleteEvent removes
 * both again. LoadCorrectionControls stacks the sub-controls vertically from PanelY, which
 * ControlLoad sets, and ReloadAll then resizes the parent panel and redraws. SetData wraps the
 * stored string in a root element, parses it as XML and sends each correction element back through
 * the same Add methods.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Xml;
using System.Windows.Forms;

using TELVEVEL.Common;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class CorrectionControlV5 : NordaTro.BaseControl
	{
		private Panel pnlCorrections;
		private Button btnAddText;
		private Label lblTitle;
		private Button btnAddCPV;
		private Button btnAddDate;
		/// <summary>
		/// Vertical position of the corrections panel, fixed in ControlLoad just below the title
		/// label; LoadCorrectionControls lays everything out from it.
		/// </summary>
		private int PanelY = 0;
		private Panel pnlButtons;
		/// <summary>
		/// Correction sub-controls in insertion order, which is also their on-screen, serialization
		/// and print order.
		/// </summary>
		private ArrayList arrCorrections = new ArrayList();
		/// <summary>
		/// Used only in ControlLoad to measure the title text.
		/// </summary>
		private Graphics g;
		/// <summary>
		/// Cleared only when the "Optional" property equals "1"; while true, ValidateData demands
		/// at least one correction.
		/// </summary>
		private bool isRequired = true;

		#region " Конструктор "
		public CorrectionControlV5(Graphics g, Hashtable htProperties, Hashtable htFields) : base()
		{
			InitializeComponent();	

			this.g = g;			
			SetProperties(htProperties);

			// Provider attached to the title label, used for the "no corrections" error;
			// OnDeleteEvent removes only keys beginning with a correction tag, so this one is
			// kept.
			ErrorProviderControl epc = new ErrorProviderControl(this, this.lblTitle);
			epc.FieldName = "Корекции";
			errProviders.Add("Corrections", epc);
		}
		#endregion

		#region " ROPControl interface impementation "
		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if (htProperties.ContainsKey("Optional"))
			{
				if (htProperties["Optional"].ToString() == "1")
				{
					isRequired = false;
				}
			}
		}

		//get state of the current control and assemble data in a hashtable
		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();

			StringBuilder sb = new StringBuilder();

			// The result concatenates each non-empty correction's own GetData output with no
			// separator; with no corrections the key still exists and holds an empty string.
			foreach (CorrectionV5 cr in arrCorrections)
			{
				if (cr.IsEmpty()) continue;

				sb.Append(cr.GetData());
			}

			htData.Add("_corrections_v5", sb.ToString());

			return htData;
		}

		public override void SetData(Hashtable htData)
		{			
			string xml = "";

			if (htData.ContainsKey("_corrections_v5"))
			{
				xml = TELVEVEL.Common.Utils.EscapeXml(htData["_corrections_v5"].ToString());
			}

			// The single root element lets a run of sibling correction elements parse as one
			// document; a missing key gives an empty root and no corrections.
			xml = String.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", xml);

			//parse xml here
			XmlDocument xDD = new XmlDocument();
			xDD.LoadXml(xml);

			//foreach correction TAG found...
			foreach (XmlNode node in xDD.SelectNodes("root/correction"))
			{
				if (node == null) continue;

				// Every correction element must carry section, lot and title children and a type
				// attribute, since each value is read without a null check.
				string sectionNo = ((XmlElement)node.SelectSingleNode("section")).InnerText;
				string lotNo = ((XmlElement)node.SelectSingleNode("lot")).InnerText;
				string textTitle = ((XmlElement)node.SelectSingleNode("title")).InnerText;
		
				string correctionType = node.Attributes["type"].Value;

				// Type values other than "text", "date" and "cpv" are skipped. Parsed corrections
				// are appended to whatever arrCorrections already holds.
				if (correctionType == "text")  
				{
					string txtOld = ((XmlElement)node.SelectSingleNode("text_old")).InnerText;
                    string txtNew = ((XmlElement)node.SelectSingleNode("text_new")).InnerText;

					TELVEVEL.Common.TextCorrection tc = new TELVEVEL.Common.TextCorrection(sectionNo, lotNo, textTitle, txtOld, txtNew);
						
					AddTextCorrection(tc);
				}
				else if (correctionType == "date")
				{
					string dtOld = ((XmlElement)node.SelectSingleNode("date_old")).InnerText;
					string dtNew = ((XmlElement)node.SelectSingleNode("date_new")).InnerText;
					string tmOld = ((XmlElement)node.SelectSingleNode("time_old")).InnerText;
					string tmNew = ((XmlElement)node.SelectSingleNode("time_new")).InnerText;

					TELVEVEL.Common.DateCorrection dc = new TELVEVEL.Common.DateCorrection(sectionNo, lotNo, textTitle, dtOld, dtNew, tmOld, tmNew);

					AddDatesCorrection(dc);
				}
				else if (correctionType == "cpv")
				{					
					// A missing cpv_old or cpv_new block gives empty strings through getCPVs.
					XmlNode mcpvOldNode = node.SelectSingleNode("cpv_old/mcpv");

					string mcpvOld;
                    string scpvOld;

					getCPVs(mcpvOldNode, out mcpvOld, out scpvOld);

					XmlNode mcpvNewNode = node.SelectSingleNode("cpv_new/mcpv");

					string mcpvNew;
					string scpvNew;

					getCPVs(mcpvNewNode, out mcpvNew, out scpvNew);

					TELVEVEL.Common.CPVCorrection cc = new TELVEVEL.Common.CPVCorrection(sectionNo, lotNo, textTitle, mcpvOld, mcpvNew, scpvOld, scpvNew);

					AddCPVCorrection(cc);
				}
			}

			// Layout and redraw run once, after every element has been added.
			ReloadAll(new EventArgs());
		}

        /// <summary>
        /// Takes the main code from the node's "value" attribute and joins the first attribute of
        /// each child with ", ". Example: an mcpv with value "A" and two children whose first
        /// attributes are "1" and "2" gives mcpv "A" and scpv "1, 2".
        /// </summary>
        private void getCPVs(XmlNode node, out string mcpv, out string scpv)
		{
			mcpv = "";
			scpv = "";

			if (node == null) return;

			mcpv = node.Attributes["value"].Value;

			// With no main code the children are ignored and scpv stays empty.
			if (mcpv.Length == 0) return;

			if (node.HasChildNodes)
			{
				string list = "";
                
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					list += i > 0 ? ", " : "";
					list += node.ChildNodes[i].Attributes.Item(0).InnerText;
				}

				scpv = list;
			}
		}

		//do validity checks
		public override bool ValidateData()
		{			
			// Checks continue after a failure so that every error is registered before SetErrors
			// shows them.
			bool bRet = true;

			//Check if anything is not proper for some controls
			foreach (ErrorProviderControl epc in errProviders.Values)
			{
				if (!epc.Validate())  //true - няма проблем, false - има проблеми
				{
					bRet = false;
				}
			}

			//if this control is required and there are no added corrections
			if (this.isRequired && this.arrCorrections.Count == 0)
			{
				//add a general custom error
				((ErrorProviderControl)errProviders["Corrections"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlCorrectionV5Empty"));

				// Count includes empty corrections, which the loop below skips, so a list holding
				// only empty corrections still passes this check.
				bRet = false;
			}

			foreach (CorrectionV5 cr in arrCorrections)
			{
				if (cr.IsEmpty()) continue;

				// Same key that the Add*Correction methods registered for this correction's
				// provider.
				string key = cr.Tag.ToString() + "_CORR";
				
				// A lot number is accepted only for sections starting with "II.2.", equal to "V"
				// or starting with "V.". Example: section "II.1.2" with lot "1" is an error,
				// "II.2.1" with lot "1" is not; an empty section never triggers it.
				bool isSectionNoValid = cr.SectionNo.StartsWith("II.2.") || cr.SectionNo.Equals("V") || cr.SectionNo.StartsWith("V.");

				if (cr.SectionNo.Length > 0 && !isSectionNoValid && cr.LotNo.Length > 0)
				{
					((ErrorProviderControl)errProviders[key]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlCorrectionV5LotSection"));

					bRet = false;
				}

				if (cr is TextsCorrectionV5)
				{
					TextsCorrectionV5 tcv = (TextsCorrectionV5)cr;
					if (!tcv.IsValid())
					{
						((ErrorProviderControl)errProviders[key]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlTextCorrectionValidV5"));

						bRet = false;
					}
				}

				if (cr is DatesCorrectionV5)
				{
					DatesCorrectionV5 dcv = (DatesCorrectionV5)cr;
					if (!dcv.IsValid())
	                {
						((ErrorProviderControl)errProviders[key]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDateCorrectionValidV5"));

						bRet = false;
	                }
					else
					{
						// On either side, old or new, a time given without its date is an error.
						if ((dcv.Date1Value.Length==0 && dcv.Time1Value.Length>0) ||
							(dcv.Date2Value.Length==0 && dcv.Time2Value.Length>0))
						{
							((ErrorProviderControl)errProviders[key]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDateHourCorrectionValidV5"));

							bRet = false;
						}

						if (!dcv.IsTimeValid())
						{
							((ErrorProviderControl)errProviders[key]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlDTIncorrectTime"));

							bRet = false;
						}
					}
				}

				if (cr is CPVCorrectionV5)
				{
					CPVCorrectionV5 ccv = (CPVCorrectionV5)cr;

					// Main CPV codes are required on both sides only for section "II.1.2";
					// "II.2.2" uses the correction's own IsValid; other sections get no
					// CPV-specific check.
					switch(ccv.SectionNo)
					{
						case "II.1.2":
							if (ccv.MCPV1.Length == 0 || ccv.MCPV2.Length==0)  
                            {
								((ErrorProviderControl)errProviders[key]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlMainCPVCorrectionValidV5"));
                              
								bRet = false;
							}
							break;

                        case "II.2.2":                   
                            if (!ccv.IsValid())  
                            {
								((ErrorProviderControl)errProviders[key]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlAddCPVCorrectionValidV5"));

								bRet = false;
							}
							break;
                    }
                    
                }
            }

			foreach (ErrorProviderControl epc in errProviders.Values)
			{
				epc.SetErrors();  //raise an error for each CORR-key epc to let user see errors for empty corrections
			}

			return bRet;
		}

		public override void  Print(System.Drawing.Graphics g, System.Drawing.Point p, int width, int avHeight, int topOffset)
		{
			// Content width leaves Offset free on both the left and the right.
			int printWidth = width - 2 * this.Offset;
			IsClipped = false;
			PrintHeight = 0;

			//print control label
			int h = TELVEVEL.Common.Printing.PrintString(g, this.lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, printWidth, avHeight),	this.LabelFontBold, ref IsClipped);

			PrintHeight += h;
			avHeight -= h;

			// If even the title was clipped, PrintHeight holds only the title height and nothing
			// else is drawn.
			if (IsClipped) return;
			
			foreach (CorrectionV5 cr in arrCorrections)
			{
				if (cr.IsEmpty()) continue;

				// Each correction advances avHeight, PrintHeight and IsClipped through the ref
				// arguments; a false result stops the loop.
				if (!cr.Print(g, p, width, ref avHeight, ref this.PrintHeight, ref IsClipped))
				{
					break;
				}
			}
	
			if (IsClipped) return;

			// Bottom padding is added only when something was printed.
			this.PrintHeight += this.PrintHeight > 0 ? this.Offset : 0;


			// The frame starts topOffset below p.Y and is shortened by the same amount, so its
			// bottom edge stays at p.Y plus PrintHeight.
			TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}

		public override void ControlLoad()
		{			
			// Layout begins 20 pixels from the top.
			ControlHeight = 20;
						
			int panelWidth = 700;
			
			Font labelFont = new Font(this.Font, FontStyle.Bold);
						
			//Autoset title size, font and location
			SizeF s = this.g.MeasureString(this.lblTitle.Text, labelFont, panelWidth);

			this.lblTitle.Font = labelFont;
			this.lblTitle.Size = new Size((int)s.Width + 20, (int)s.Height);
			this.lblTitle.Location = new Point(20, this.ControlHeight);			
            ControlHeight += this.lblTitle.Height;
			pnlCorrections.Width = panelWidth;

			PanelY = ControlHeight;
						
			// This resets ControlHeight to cover the panel and the buttons; the 10 added after it
			// is bottom margin.
			LoadCorrectionControls();			
			
            ControlHeight += 10;
			base.BaseDraw();
		}

            //set the indicated field as focused and selected
        public override void SetFocus()
        {
            if (arrCorrections.Count == 0) //няма никакви параграфи
            {
                pnlCorrections.Focus();
            }
            else
            {
                // Focus goes to the most recently added correction.
                CorrectionV5 cr = (CorrectionV5)arrCorrections[arrCorrections.Count - 1];
                cr.SetInitialFocus();
            }
        }

        #endregion

        #region " Dispose "

        //the component designer variable
        private System.ComponentModel.IContainer components = null;

        /// Clean up any resources being used.
		/// 
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			//No leaks!!!
			this.btnAddCPV.Click -= new EventHandler(this.btnAddCPV_Click);
			// Handlers are detached whether or not disposing is true.
			this.btnAddDate.Click -= new EventHandler(this.btnAddDate_Click);
			this.btnAddText.Click -= new EventHandler(this.btnAddText_Click);

			// Delete handlers are removed from each correction still in the list.
			foreach (CorrectionV5 c in arrCorrections)
			{
				c.OnDeleteEvent -= new NordaTro.CustomControls.CorrectionV5.DeleteEvent(this.OnDeleteEvent);
			}
			base.Dispose (disposing);
		}
		#endregion

        #region " HELPER METHODS "

        /// <summary>
        /// Designer layout; the positions of the panel and the buttons are overwritten by
        /// LoadCorrectionControls at run time.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CorrectionControlV5));
            this.pnlCorrections = new Panel();
            this.btnAddText = new Button();
            this.lblTitle = new Label();
            this.btnAddCPV = new Button();
            this.btnAddDate = new Button();
            this.pnlButtons = new Panel();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlCorrections
            // 
            this.pnlCorrections.Location = new System.Drawing.Point(10, 220);
            this.pnlCorrections.Name = "pnlCorrections";
            this.pnlCorrections.Size = new System.Drawing.Size(680, 100);
            this.pnlCorrections.TabIndex = 12;
            // 
            // btnAddText
            // 
            this.btnAddText.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddText.Image = ((System.Drawing.Image)(resources.GetObject("btnAddText.Image")));
            this.btnAddText.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAddText.Location = new System.Drawing.Point(0, 0);
            this.btnAddText.Name = "btnAddText";
            this.btnAddText.Size = new System.Drawing.Size(135, 23);
            this.btnAddText.TabIndex = 13;
            this.btnAddText.Text = "Редакция на текст";
            this.btnAddText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddText.UseVisualStyleBackColor = false;
            this.btnAddText.Click += new System.EventHandler(this.btnAddText_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(12, 183);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(100, 23);
            this.lblTitle.TabIndex = 14;
            // 
            // btnAddCPV
            // 
            this.btnAddCPV.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddCPV.Image = ((System.Drawing.Image)(resources.GetObject("btnAddCPV.Image")));
            this.btnAddCPV.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAddCPV.Location = new System.Drawing.Point(141, 0);
            this.btnAddCPV.Name = "btnAddCPV";
            this.btnAddCPV.Size = new System.Drawing.Size(135, 23);
            this.btnAddCPV.TabIndex = 15;
            this.btnAddCPV.Text = "Редакция на CPV";
            this.btnAddCPV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddCPV.UseVisualStyleBackColor = false;
            this.btnAddCPV.Click += new System.EventHandler(this.btnAddCPV_Click);
            // 
            // btnAddDate
            // 
            this.btnAddDate.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddDate.Image = ((System.Drawing.Image)(resources.GetObject("btnAddDate.Image")));
            this.btnAddDate.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAddDate.Location = new System.Drawing.Point(282, 0);
            this.btnAddDate.Name = "btnAddDate";
            this.btnAddDate.Size = new System.Drawing.Size(135, 23);
            this.btnAddDate.TabIndex = 16;
            this.btnAddDate.Text = "Редакция на дата";
            this.btnAddDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddDate.UseVisualStyleBackColor = false;
            this.btnAddDate.Click += new System.EventHandler(this.btnAddDate_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnAddText);
            this.pnlButtons.Controls.Add(this.btnAddDate);
            this.pnlButtons.Controls.Add(this.btnAddCPV);
            this.pnlButtons.Location = new System.Drawing.Point(10, 326);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(424, 25);
            this.pnlButtons.TabIndex = 17;
            // 
            // CorrectionControlV5
            // 
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlCorrections);
            this.Name = "CorrectionControlV5";
            this.Size = new System.Drawing.Size(904, 362);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.pnlCorrections, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.pnlButtons, 0);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		private void LoadCorrectionControls()
		{
			this.pnlCorrections.SuspendLayout();
			// The panel is rebuilt from arrCorrections on every call, so controls of deleted
			// corrections disappear here.
			this.pnlCorrections.Controls.Clear();

			int cur = 0;
			foreach (CorrectionV5 cr in this.arrCorrections)
			{
				this.pnlCorrections.Controls.Add(cr);
				this.pnlCorrections.Controls.SetChildIndex(cr, 0);
				
				// Corrections are stacked with no gap. Example: heights 100 and 80 give y
				// positions 0 and 100 and a panel height of 180.
				cr.Location = new Point(0, cur);
				cur += cr.Height;
			}

			this.pnlCorrections.Height = cur;
			this.pnlCorrections.Location = new Point(20, PanelY);
			this.pnlCorrections.ResumeLayout();

            // Buttons go 10 pixels below the panel. Example: PanelY 43 and panel height 180 put
            // the buttons at y 233, and ControlHeight becomes 233 + 25 + 10 = 268.
            this.ControlHeight = this.PanelY + this.pnlCorrections.Height + 10;
			pnlButtons.Location = new Point(20, ControlHeight);
			ControlHeight+= pnlButtons.Height + 10;
		}

		/// <summary>
		/// The tag is the hex form of the 32-bit hash of a new GUID string. A null argument gives a
		/// blank correction, as the add button does.
		/// </summary>
		private void AddTextCorrection(TELVEVEL.Common.TextCorrection cr)
		{
			//create an ID
			string correctionUID = System.Guid.NewGuid().ToString().GetHashCode().ToString("x");

			TextsCorrectionV5 tcv = new TextsCorrectionV5();
			tcv.Tag = correctionUID;

			if (cr != null)
			{
				tcv.SectionNo = cr.SectionNo;
				tcv.LotNo = cr.LotNo;
				tcv.TextTitle = cr.Title;
				tcv.Text1 = cr.TextOriginal;
				tcv.Text2 = cr.TextCorrected;
			}

			tcv.OnDeleteEvent+=new CorrectionV5.DeleteEvent(this.OnDeleteEvent);

			this.arrCorrections.Add(tcv);

			ErrorProviderControl epc = new ErrorProviderControl(this, tcv);
			epc.FieldName = correctionUID + "_CORR";

			// Hashtable.Add throws if the key already exists.
			errProviders.Add(correctionUID + "_CORR", epc);  //one for correction container
		}

		/// <summary>
		/// Same steps as AddTextCorrection, but it copies dates and times.
		/// </summary>
		private void AddDatesCorrection(TELVEVEL.Common.DateCorrection cr)
		{
			//create an ID
			string correctionUID = System.Guid.NewGuid().ToString().GetHashCode().ToString("x");

			DatesCorrectionV5 dcv = new DatesCorrectionV5();
			dcv.Tag = correctionUID;

			if (cr != null)
			{
				dcv.SectionNo = cr.SectionNo;
				dcv.LotNo = cr.LotNo;
				dcv.TextTitle = cr.Title;
				dcv.Date1Value = cr.DateOriginal;
				dcv.Date2Value = cr.DateCorrected;
				dcv.Time1Value = cr.TimeOriginal;
				dcv.Time2Value = cr.TimeCorrected;
			}

			dcv.OnDeleteEvent+=new CorrectionV5.DeleteEvent(this.OnDeleteEvent);

			this.arrCorrections.Add(dcv);

			ErrorProviderControl epc = new ErrorProviderControl(this, dcv);
			epc.FieldName = correctionUID + "_CORR";

			errProviders.Add(correctionUID + "_CORR", epc);  //one for correction container
		}

		/// <summary>
		/// Same steps as AddTextCorrection, but it copies main and supplementary CPV values for the
		/// old and new sides.
		/// </summary>
		private void AddCPVCorrection(TELVEVEL.Common.CPVCorrection cr)
		{
			//create an ID
			string correctionUID = System.Guid.NewGuid().ToString().GetHashCode().ToString("x");

			CPVCorrectionV5 ccv = new CPVCorrectionV5();
			ccv.Tag = correctionUID;

			if (cr != null)
			{
				ccv.SectionNo = cr.SectionNo;
				ccv.LotNo = cr.LotNo;
				ccv.TextTitle = cr.Title;
				ccv.MCPV1 = cr.MCPVOriginal;
                ccv.MCPV2 = cr.MCPVCorrected;
				ccv.SCPV1 = cr.SCPVOriginal;
				ccv.SCPV2 = cr.SCPVCorrected;
			}

			ccv.OnDeleteEvent+=new CorrectionV5.DeleteEvent(this.OnDeleteEvent);

			this.arrCorrections.Add(ccv);

			ErrorProviderControl epc = new ErrorProviderControl(this, ccv);
			epc.FieldName = correctionUID + "_CORR";

			errProviders.Add(correctionUID + "_CORR", epc);  //one for correction container
		}

		private void ReloadAll(System.EventArgs e)
		{
			this.LoadCorrectionControls();

			// In DataOnly mode only the internal layout is recomputed; the parent is neither
			// resized nor redrawn.
			if (!this.DataOnly)
			{
				((Panel)this.Parent).Height = this.ControlHeight;
				this.ControlHeight += 10;
				this.BaseDraw();

				ControlResize(e);
			}
		}

        #endregion

        #region " EVENTS "

        /// <summary>
        /// Each add button appends a blank correction of its kind and then lays out again.
        /// </summary>
        private void btnAddText_Click(object sender, System.EventArgs e)
		{
			this.AddTextCorrection(null);
			this.ReloadAll(e);
		}

		private void btnAddCPV_Click(object sender, System.EventArgs e)
		{
			this.AddCPVCorrection(null);
			this.ReloadAll(e);
        }

		private void btnAddDate_Click(object sender, System.EventArgs e)
		{
			this.AddDatesCorrection(null);
			this.ReloadAll(e);
		}

		private void OnDeleteEvent(object source, System.EventArgs e)
		{
			// The source must be a correction in arrCorrections; IndexOf returns -1 otherwise and
			// RemoveAt throws.
			CorrectionV5 ch = (CorrectionV5)source;
			int ix = arrCorrections.IndexOf(ch);
			arrCorrections.RemoveAt(ix);
		
			ArrayList arr = new ArrayList();
			string key;

			// Matching keys are collected first, because a Hashtable cannot be changed while it is
			// being enumerated.
			foreach (object k in errProviders.Keys)
			{
				key = (string)k;

				if (key.StartsWith(ch.Tag.ToString() + "_CORR"))
				{
					arr.Add(key);
				}
			}

			foreach (object k in arr)
			{
				key = (string)k;

				errProviders.Remove(key);
			}
		
			this.ReloadAll(e);
		}
		#endregion
    }
}
