/*
 * Provides a form section where the user answers yes or no about contract changes and lists each
 * change as a row of clause, before, after and legal basis. SetData parses a contract XML fragment
 * into the answer and the rows, GetData serializes them back, and ValidateData checks that the
 * answer and the row count agree and that every row is filled in. Rows live in arrCC, whose order
 * gives both their on-screen numbers and the "CC"+index keys of their error providers, so adding
 * and deleting must keep those keys aligned. ControlLoad records CCPanelY, the top of the row
 * panel, which every later re-layout uses, and Print draws the same data as a bordered table.
 */
#region Using directives


using System;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Resources;
using System.Collections;
using System.Windows.Forms;
using NordaTro.CustomControls;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;


#endregion

namespace NordaTro
{
	public class ContractChangeControl : BaseControl
	{
		#region Declarations

        private Label lblTitle;
        private Panel pnlCC;
        private Label lblFooter;
        private Label lblClause;
        private Label lblBefore;
        private Label lblAfter;
        private Label lblLegal;
        private Button btnAdd;
        /// <summary>
        /// Kept from the constructor and used only to measure header text in ControlLoad.
        /// </summary>
        private System.Drawing.Graphics g;

		private YesNoGroup yn;

		private int titleWidth;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Y position of the row panel, set in ControlLoad just below the column headers;
		/// LoadCCControls stacks the panel, the add button and the footer from here.
		/// </summary>
		private int CCPanelY = 0;

		/// <summary>
		/// ContractChange rows in display order; a row's index here is also the suffix of its error
		/// provider key.
		/// </summary>
		private ArrayList arrCC = new ArrayList();

		#endregion

		#region Constructors

		/// <summary>
		/// Properties are applied after InitializeComponent so a supplied title or footer replaces
		/// the designer text.
		/// </summary>
		public ContractChangeControl(System.Drawing.Graphics g, Hashtable htProperties, Hashtable htFields)
		{
            InitializeComponent();
			
			this.g = g;

			this.SetProperties(htProperties);

			this.yn = new YesNoGroup();
			this.yn.showClearLink();
			this.yn.TabStop = false;
			this.Controls.Add(this.yn);
			// Child index 0 puts the yes/no group at the front of the z-order.
			this.Controls.SetChildIndex(this.yn, 0);
			// add error provider
			ErrorProviderControl epcYN = new ErrorProviderControl(this, yn);
			// Marked Required, so an unanswered question fails the provider's own validation.
			epcYN.Required = true;
			epcYN.FieldName = "Изменения";
			this.errProviders.Add("YesNo", epcYN);

			// Not marked Required; ValidateData adds custom errors to it when the answer and the
			// row count disagree.
			ErrorProviderControl epcCC = new ErrorProviderControl(this, this.lblTitle);
			epcCC.FieldName = "Changes";
			this.errProviders.Add("Changes", epcCC);
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Rebuilds the panel from arrCC each time, numbering rows from 1 and stacking them top to
		/// bottom. Example: two rows 30 high with CCPanelY 100 give a panel 60 high, the button at
		/// y 170 and a ControlHeight of 180 plus the button height.
		/// </summary>
		private void LoadCCControls()
		{
            pnlCC.SuspendLayout();
            pnlCC.Controls.Clear();

			int index = 1;
			int height = 0;
			foreach(ContractChange cc in this.arrCC)
			{
                pnlCC.Controls.Add(cc);
                // Child index 0 brings each newly added row to the front.
                pnlCC.Controls.SetChildIndex(cc, 0);
                cc.Number = index.ToString();
                cc.Location = new Point(0, height);
                height += cc.Height;
                index++;
			}
            pnlCC.Height = height;
			pnlCC.Location = new Point(20,this.CCPanelY);
            pnlCC.ResumeLayout();

			// ControlHeight is recomputed from CCPanelY here, not accumulated, so repeated calls
			// give the same result for the same rows.
			this.ControlHeight = this.CCPanelY + this.pnlCC.Height + 10;
			this.btnAdd.Location = new Point(20, this.ControlHeight);
			this.lblFooter.Location = new Point(30 + this.btnAdd.Width, this.ControlHeight);
			this.ControlHeight += this.btnAdd.Height + 10;
		}

		/// <summary>
		/// Only creates and registers the row; it is not placed on screen until LoadCCControls
		/// runs, which every caller reaches through ReloadAll.
		/// </summary>
		private void AddCCControl(string clause, string before, string after, string legal)
		{
			ContractChange cc = new ContractChange();
			cc.OnDeleteEvent +=new ContractChange.DeleteEvent(this.cc_OnDeleteEvent);
      
			cc.Clause = clause;
			cc.Before = before;
			cc.After = after;
			cc.Legal = legal;

			this.arrCC.Add(cc);

			ErrorProviderControl epCC = new ErrorProviderControl(this, cc);
			epCC.FieldName = "CC"+this.arrCC.IndexOf(cc).ToString();
			// The indexer assignment replaces any provider already stored under this key instead
			// of throwing on a duplicate.
			this.errProviders["CC"+this.arrCC.IndexOf(cc).ToString()] = epCC;

			this.btnAdd.Enabled = true;
		}

		/// <summary>
		/// Each change is built in its own XmlDocument so SetAttribute escapes quotes, ampersands
		/// and angle brackets in the values. Rows without values are left out, and an empty list
		/// yields an empty string.
		/// </summary>
		private string generateXML()
		{
			StringBuilder sb = new StringBuilder();
			foreach(ContractChange cc in this.arrCC)
			{
				if (cc.HasValues)
				{
					XmlDocument nodeDoc = new XmlDocument();
					nodeDoc.LoadXml("<change />");
					XmlElement node = nodeDoc.DocumentElement;
					node.SetAttribute("clause", cc.Clause);
					node.SetAttribute("before", cc.Before);
					node.SetAttribute("after", cc.After);
					node.SetAttribute("legal", cc.Legal);
					sb.Append(nodeDoc.InnerXml);
				}
			}

			return sb.ToString();
		}

		private void SetProperties(Hashtable htProperties)
		{
			#region Set Title
			// Missing keys leave the designer's default text in place.
			if (htProperties.ContainsKey("Title"))
			{
				this.lblTitle.Text = htProperties["Title"].ToString();
			}
			#endregion

			#region Set Footer
			if (htProperties.ContainsKey("FooterText"))
			{
				this.lblFooter.Text = htProperties["FooterText"].ToString();
			}
			#endregion
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Detaches the button and row handlers wired in InitializeComponent and AddCCControl
		/// before the base disposal.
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

			// unregister button handler
			this.btnAdd.Click -= new System.EventHandler(this.btnAdd_Click);
			// unregister event handlers added in loop
			foreach (ContractChange ch in this.arrCC)
			{
				ch.OnDeleteEvent -= new ContractChange.DeleteEvent(this.cc_OnDeleteEvent);
			}

			base.Dispose( disposing );
		}

		#endregion

		#region Base Control Methods

		/// <summary>
		/// Runs in three steps: every provider's own validation, then the custom rules that add
		/// errors, then SetErrors on all providers to show the result.
		/// </summary>
		public override bool ValidateData()
		{
			bool OK = true;

			// The loop does not stop at the first failure, so every provider collects its errors
			// in one pass.
			foreach(ErrorProviderControl epc in errProviders.Values)
			{
				if (!epc.Validate())
				{
					OK = false;
				}
			}

			// The answer and the row list must agree. Yes needs at least one row, No allows none,
			// and NotSelected also allows none.
			if (this.yn.Value == YesNo.NotSelected)
			{
			}
			else
			{
				if (this.yn.Value == YesNo.Yes)				
				{
					if (this.arrCC.Count == 0)
					{
						((ErrorProviderControl)this.errProviders["Changes"]).AddCustomError(ResMan.GetString("errCtrlFldChangesYes"));
						OK = false;
					}
				}

				if (this.yn.Value == YesNo.No)
				{
					if (this.arrCC.Count > 0)
					{
						((ErrorProviderControl)errProviders["Changes"]).AddCustomError(ResMan.GetString("errCtrlFldChangesNo"));
						OK = false;
					}
				}
			}

			// NotSelected with rows reuses the "No" message, because both states forbid rows.
			if (this.yn.Value == YesNo.NotSelected)
			{
				if (this.arrCC.Count > 0)
				{
					((ErrorProviderControl)errProviders["Changes"]).AddCustomError(ResMan.GetString("errCtrlFldChangesNo"));
					OK = false;
				}
			}

			if (this.arrCC.Count > 0)
			{
				foreach (ContractChange cc in this.arrCC)
				{
					// A partly filled row gets the error on its own provider, looked up by its
					// current position in arrCC.
					if (!cc.HasValues)
					{
						((ErrorProviderControl)errProviders["CC"+this.arrCC.IndexOf(cc).ToString()]).AddCustomError(ResMan.GetString("errCtrlChangesAll"));
						OK = false;
					}
				}
			}

			// Must come after all AddCustomError calls, or the custom errors would not be shown.
			foreach (ErrorProviderControl epc in this.errProviders.Values)
			{
				epc.SetErrors();
			}

			return OK;
		}

		public override void SetData(Hashtable htData)
		{			
			string strXML = "";
			if (htData.ContainsKey("_contract"))
			{
				strXML = htData["_contract"].ToString();
			}
					
            // Wrapping in a root element lets an empty value or a bare contract fragment load as a
            // well-formed document.
            strXML = string.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", strXML);
			XmlDocument doc = new XmlDocument();
			// With no resolver, the parser fetches no external entities or DTDs named in the data.
			doc.XmlResolver = null;
			doc.LoadXml(strXML);

			// When there is no contract element, the current yes/no value is left unchanged.
			XmlElement elem = (XmlElement)(doc.SelectSingleNode("root/contract"));
			if (elem != null)
			{
				string strYN = elem.GetAttribute("YesNo");
				if (strYN == ((int)YesNo.Yes).ToString())
				{
					this.yn.Value = YesNo.Yes;
				}
				else if (strYN == ((int)YesNo.No).ToString())
				{
					this.yn.Value = YesNo.No;
				}
				else
				{
					this.yn.Value = YesNo.NotSelected;
				}
			}


			// Each change element becomes a row in document order, so the XML order sets the row
			// numbers.
			foreach(XmlElement el in doc.SelectNodes("root/contract/change"))
			{
				if (el != null)
				{
					this.AddCCControl(el.GetAttribute("clause"), el.GetAttribute("before"), el.GetAttribute("after"), el.GetAttribute("legal"));
				}
			}

			// Lays out the new rows and, unless DataOnly, resizes the parent to fit them.
			this.ReloadAll(new EventArgs());
		}

		public override Hashtable GetData()
		{
			// NotSelected is stored as an empty YesNo attribute and Yes/No as their integer values.
			// SetData maps anything that is not exactly one of those integers back to NotSelected, so
			// the round trip keeps all three states.
			string strYN = (this.yn.Value == YesNo.NotSelected ? "" : ((int)yn.Value).ToString());
			string strContract = string.Format("<contract YesNo=\"{0}\">{1}</contract>", strYN, this.generateXML());
			return new Hashtable {{"_contract",strContract}};
		}

		public override void ControlLoad()
		{
			// The bold font is applied to the title and to all four column headers.
			System.Drawing.Font titleFont = new System.Drawing.Font(this.Font, FontStyle.Bold);
			System.Drawing.Font fnt = new System.Drawing.Font(this.Font, FontStyle.Italic);

			this.ControlHeight = 20;
			int grid_len = 700;
			this.yn.Visible = true;
			// Right-aligns the yes/no group to end at x 720; for a group 200 wide it sits at 520
			// and the title may wrap within 500 pixels.
			int GroupYesNoOffset = 720 - this.yn.Width;
			this.yn.Location = new Point(GroupYesNoOffset, this.ControlHeight);
			this.titleWidth = (GroupYesNoOffset - 20);

			SizeF size = this.g.MeasureString(lblTitle.Text, titleFont, this.titleWidth);
            lblTitle.Font = titleFont;
            lblTitle.Size = new Size((int)size.Width + 10, (int)size.Height);
            lblTitle.Location = new Point(20, this.ControlHeight);
            this.ControlHeight += lblTitle.Height + 10;

			int clauseWidth = 150;
			int beforeWidth = 160;
			int afterWidth = 160;
			int legalWidth = 150;

			// Headers start at x 45 with a 2-pixel gap after each column, giving clause at 45,
			// before at 197, after at 359 and legal at 521.
			int left = 45;
			SizeF sizeLabel = g.MeasureString(this.lblClause.Text, titleFont, clauseWidth);
			this.lblClause.Font = titleFont;
			this.lblClause.Size = new Size(clauseWidth, (int)sizeLabel.Height);
			this.lblClause.Location = new Point(left, this.ControlHeight);
			left += 2 + clauseWidth;

			sizeLabel = g.MeasureString(this.lblBefore.Text, titleFont, beforeWidth);
			this.lblBefore.Font = titleFont;
			this.lblBefore.Size = new Size(beforeWidth, (int)sizeLabel.Height);
			this.lblBefore.Location = new Point(left, this.ControlHeight);
			left += 2 + beforeWidth;

			sizeLabel = g.MeasureString(this.lblAfter.Text, titleFont, afterWidth);
			this.lblAfter.Font = titleFont;
			this.lblAfter.Size = new Size(afterWidth, (int)sizeLabel.Height);
			this.lblAfter.Location = new Point(left, this.ControlHeight);
			left += 2 + afterWidth;

			sizeLabel = g.MeasureString(this.lblLegal.Text, titleFont, legalWidth);
			this.lblLegal.Font = titleFont;
			this.lblLegal.Size = new Size(legalWidth, (int)sizeLabel.Height);
			this.lblLegal.Location = new Point(left, this.ControlHeight);

			// The header row is as tall as its tallest wrapped label.
			this.ControlHeight += Utils.Max(this.lblClause.Height, this.lblBefore.Height, this.lblAfter.Height, this.lblLegal.Height);

			this.pnlCC.Width = grid_len;

			// Recorded before LoadCCControls so the row panel starts just below the headers.
			this.CCPanelY = this.ControlHeight;
			this.LoadCCControls();

			this.ControlHeight += 10;
			
			this.BaseDraw();
			
		}

        public override void Print(System.Drawing.Graphics g, Point p, int width,
            int avHeight, int topOffset)
        {
            // Fills a bordered table top-down, tracking PrintHeight as the space used and avHeight
            // as the space left, and sets IsClipped when content no longer fits.
            int remainingWidth = width - 2 * Offset;
            bool isClipped = false;
            IsClipped = false;
            this.PrintHeight = 0;
            int widthWidth;

                widthWidth = remainingWidth;
                // The yes/no answer is drawn at the top right, and the title gets the width left
                // of it.
                Printing.PrintYesNoGroup(g, new Point(p.X + width - GroupYesNoOffset, p.Y + Offset), this.yn.Value);
                widthWidth = (remainingWidth - GroupYesNoOffset);

                int headerHeight = Printing.PrintString(g, this.lblTitle.Text,
                    new Rectangle(p.X + Offset, p.Y + Offset, widthWidth, avHeight), LabelFontBold, ref IsClipped);
                this.PrintHeight += headerHeight;
                avHeight -= headerHeight;

                // When the title is clipped, the table is skipped and the method returns after the
                // closing line without drawing the frame.
                if (IsClipped)
                {
                }
                else
                {

                    g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + this.PrintHeight, p.X + width, p.Y + Offset + this.PrintHeight);

                    // Columns share the width as 5, 20, 25, 25 and 25 percent; with remainingWidth
                    // 1000 the number column is 50 and each text column loses 2*Offset of padding.
                    int WidthNum = remainingWidth * 5 / 100;
                    int WidthName = remainingWidth * 20 / 100 - 2 * Offset;
                    int WidthType = remainingWidth * 25 / 100 - 2 * Offset;
                    int WidthToDate = remainingWidth * 25 / 100 - 2 * Offset;
                    int WidthIInstitution = remainingWidth * 25 / 100 - 2 * Offset;

                    // Each column starts 2*Offset past the end of the previous one, which matches
                    // the padding taken out of the widths.
                    int CCLabelClauseHeight = Printing.PrintString(
                        g,
                        this.lblClause.Text,
                        new Rectangle(p.X + 2 * Offset + WidthNum,
                        p.Y + Offset + this.PrintHeight,
                        WidthName,
                        avHeight),
                        LabelFontBold,
                        ref IsClipped);

                    int CCLabelBeforeHeight = Printing.PrintString(
                        g,
                        this.lblBefore.Text,
                        new Rectangle(p.X + 4 * Offset + WidthNum + WidthName,
                        p.Y + Offset + this.PrintHeight,
                        WidthType,
                        avHeight),
                        LabelFontBold,
                        ref IsClipped);

                    int CCLabelAfterHeight = Printing.PrintString(
                        g,
                        this.lblAfter.Text,
                        new Rectangle(p.X + 6 * Offset + +WidthNum + WidthName + WidthType,
                        p.Y + Offset + this.PrintHeight,
                        WidthToDate,
                        avHeight),
                        LabelFontBold,
                        ref IsClipped);

                    int CCLabelLegalHeight = Printing.PrintString(
                        g,
                        this.lblLegal.Text,
                        new Rectangle(p.X + 8 * Offset + WidthNum + WidthName + WidthType + WidthToDate,
                        p.Y + Offset + this.PrintHeight,
                        WidthIInstitution,
                        avHeight),
                        LabelFontBold,
                        ref IsClipped);

                    this.PrintHeight +=
                        Utils.Max(CCLabelClauseHeight,
                        CCLabelBeforeHeight,
                        CCLabelAfterHeight,
                        CCLabelLegalHeight);

                    avHeight -= Utils.Max(CCLabelClauseHeight,
                        CCLabelBeforeHeight,
                        CCLabelAfterHeight,
                        CCLabelLegalHeight);

                    g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + this.PrintHeight, p.X + width, p.Y + Offset + this.PrintHeight);

                    // A clipped header row stops the method before any rows are printed.
                    if (IsClipped)
                    {
                        return;
                    }

                    foreach (ContractChange cc in this.arrCC)
                    {
                        // The local flag is reset for each cell group, while IsClipped stays set
                        // once any cell of any row is cut off.
                        isClipped = false;
                        int gridNumHeight = Printing.PrintString(
                            g,
                            cc.Number,
                            new Rectangle(p.X + Offset, p.Y + Offset + this.PrintHeight, WidthNum, avHeight),
                            LabelFont,
                            ref isClipped);

                        if (isClipped)
                        {
                            IsClipped = true;
                        }

                        int gridNameHeight = Printing.PrintString(
                            g,
                            cc.Clause,
                            new Rectangle(p.X + 2 * Offset + WidthNum, p.Y + Offset + this.PrintHeight, WidthName, avHeight),
                            TextFont,
                            Printing.XCenter,
                            ref isClipped);

                        if (isClipped)
                        {
                            IsClipped = true;
                        }

                        int gridTypeHeight = Printing.PrintString(
                            g,
                            cc.Before,
                            new Rectangle(p.X + 4 * Offset + WidthNum + WidthName, p.Y + Offset + this.PrintHeight, WidthType, avHeight),
                            TextFont,
                            Printing.XCenter,
                            ref isClipped);

                        if (isClipped)
                        {
                            IsClipped = true;
                        }

                        int gridToDateHeight = Printing.PrintString(
                            g,
                            cc.After,
                            new Rectangle(p.X + 6 * Offset + WidthNum + WidthName + WidthType, p.Y + Offset + this.PrintHeight, WidthToDate, avHeight),
                            TextFont,
                            Printing.XCenter,
                            ref isClipped);

                        if (isClipped)
                        {
                            IsClipped = true;
                        }

                        int gridInstitutionHeight = Printing.PrintString(
                            g,
                            cc.Legal,
                            new Rectangle(p.X + 8 * Offset + WidthNum + WidthName + WidthType + WidthToDate, p.Y + Offset + this.PrintHeight, WidthIInstitution, avHeight),
                            TextFont,
                            Printing.XCenter,
                            ref isClipped);

                        if (isClipped)
                        {
                            IsClipped = true;
                        }

                        this.PrintHeight +=
                            Utils.Max(gridNumHeight,
                            gridNameHeight,
                            gridTypeHeight,
                            gridToDateHeight,
                            gridInstitutionHeight);

                        avHeight -= Utils.Max(gridNumHeight,
                            gridNameHeight,
                            gridTypeHeight,
                            gridToDateHeight,
                            gridInstitutionHeight);

                        g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + this.PrintHeight, p.X + width, p.Y + Offset + this.PrintHeight);

                        // The clipped row is still finished with its bottom line before the loop
                        // ends.
                        if (IsClipped)
                        {
                            break;
                        }
                    }
                }
        
        
                g.DrawLine(new Pen(BorderColor, 1), p.X, p.Y + Offset + this.PrintHeight, p.X + width, p.Y + Offset + this.PrintHeight);
        
                if (IsClipped)
                {
                    return;
                }
                                
                // Adds bottom padding only when something was printed.
                this.PrintHeight += this.PrintHeight > 0 ? Offset : 0;

                // The frame begins at topOffset and runs to the printed height.
                Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);
            }
        #endregion

        #region Methods
        /// <summary>
        /// Sets designer positions and sizes that ControlLoad later replaces, and subscribes the
        /// Click handler that Dispose removes.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ContractChangeControl));
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlCC = new System.Windows.Forms.Panel();
            this.lblFooter = new System.Windows.Forms.Label();
            this.lblClause = new System.Windows.Forms.Label();
            this.lblBefore = new System.Windows.Forms.Label();
            this.lblAfter = new System.Windows.Forms.Label();
            this.lblLegal = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Name = "pnlControlPanel";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(32, 24);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            // 
            // pnlCC
            // 
            this.pnlCC.Location = new System.Drawing.Point(8, 208);
            this.pnlCC.Name = "pnlCC";
            this.pnlCC.Size = new System.Drawing.Size(736, 208);
            this.pnlCC.TabIndex = 2;
            // 
            // lblFooter
            // 
            this.lblFooter.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
            this.lblFooter.Location = new System.Drawing.Point(184, 24);
            this.lblFooter.Name = "lblFooter";
            this.lblFooter.Size = new System.Drawing.Size(424, 16);
            this.lblFooter.TabIndex = 1;
            this.lblFooter.Text = "(използвайте толкова пъти, колкото са измененията/допълненията на договора)";
            // 
            // lblClause
            // 
            this.lblClause.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblClause.Location = new System.Drawing.Point(24, 80);
            this.lblClause.Name = "lblClause";
            this.lblClause.Size = new System.Drawing.Size(200, 24);
            this.lblClause.TabIndex = 2;
            this.lblClause.Text = "Променено условие от договора";
            // 
            // lblBefore
            // 
            this.lblBefore.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblBefore.Location = new System.Drawing.Point(240, 80);
            this.lblBefore.Name = "lblBefore";
            this.lblBefore.Size = new System.Drawing.Size(120, 16);
            this.lblBefore.TabIndex = 3;
            this.lblBefore.Text = "Преди промяната";
            // 
            // lblAfter
            // 
            this.lblAfter.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblAfter.Location = new System.Drawing.Point(368, 80);
            this.lblAfter.Name = "lblAfter";
            this.lblAfter.Size = new System.Drawing.Size(100, 16);
            this.lblAfter.TabIndex = 4;
            this.lblAfter.Text = "След промяната";
            // 
            // lblLegal
            // 
            this.lblLegal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblLegal.Location = new System.Drawing.Point(480, 80);
            this.lblLegal.Name = "lblLegal";
            this.lblLegal.Size = new System.Drawing.Size(200, 16);
            this.lblLegal.TabIndex = 5;
            this.lblLegal.Text = "Правно основание за промяната";
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAdd.Location = new System.Drawing.Point(24, 320);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.TabIndex = 6;
            this.btnAdd.Text = "Добави";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // ContractChangeControl
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblFooter);
            this.Controls.Add(this.lblClause);
            this.Controls.Add(this.lblBefore);
            this.Controls.Add(this.lblAfter);
            this.Controls.Add(this.lblLegal);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.pnlCC);
            this.Name = "ContractChangeControl";
            this.Size = new System.Drawing.Size(850, 432);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.pnlCC, 0);
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.Controls.SetChildIndex(this.lblLegal, 0);
            this.Controls.SetChildIndex(this.lblAfter, 0);
            this.Controls.SetChildIndex(this.lblBefore, 0);
            this.Controls.SetChildIndex(this.lblClause, 0);
            this.Controls.SetChildIndex(this.lblFooter, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.ResumeLayout(false);

        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Called after every change to arrCC so the numbering, the panel height and the button
        /// position match the list.
        /// </summary>
        private void ReloadAll(EventArgs e)
		{
			this.LoadCCControls();
            // The cast assumes the control sits directly on a Panel; the parent gets the height
            // before the extra 10 is added.
            if (!this.DataOnly)
            {
				((Panel)this.Parent).Height = this.ControlHeight;
				// This padding does not build up over calls, because the next LoadCCControls
				// recomputes ControlHeight from CCPanelY.
				this.ControlHeight += 10;

                this.BaseDraw();
                ControlResize(e);
            }
		}

		/// <summary>
		/// Adds an empty row, lays it out, then focuses it; focusing comes last so the row is
		/// already on the panel.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			this.AddCCControl(null, null, null, null);
			this.ReloadAll(e);

			((ContractChange)this.arrCC[arrCC.Count-1]).SetInitialFocus();
		}

		/// <summary>
		/// Removes the row from arrCC, so it is gone from the next layout, from GetData and from
		/// validation.
		/// </summary>
		private void cc_OnDeleteEvent(object source, EventArgs e)
		{
			ContractChange cc = (ContractChange)source;
			int index = this.arrCC.IndexOf(cc);
			this.arrCC.RemoveAt(index);

			// Shift the providers of the rows after the deleted one down by one, so each
			// "CC"+index key matches the row's new position in arrCC.
			for (int i = index; i < this.arrCC.Count; i++)
			{
				ErrorProviderControl epMoved = (ErrorProviderControl)this.errProviders["CC"+(i+1).ToString()];
				epMoved.FieldName = "CC"+i.ToString();
				this.errProviders["CC"+i.ToString()] = epMoved;
			}
			// Example: with rows 0, 1 and 2, deleting row 1 moves CC2's provider to CC1, and the
			// now unused CC2 key is removed here.
			this.errProviders.Remove("CC"+this.arrCC.Count.ToString());

			btnAdd.Enabled = true;

			this.ReloadAll(e);
		}

		#endregion
    }
}
