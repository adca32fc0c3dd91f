/*
 * Builds and runs a form section for a subcontracting question. It has a yes/no group, a price
 * with a currency, a percentage share, a not-known checkbox and a free-text description. The
 * constructor creates the yes/no group and currency selector, then applies display properties and
 * field definitions; each configured field key gets an error provider, and the same keys decide
 * which values GetData returns. SetData loads saved strings into the controls, and ValidateData
 * runs each provider plus cross-field rules that depend on the yes/no answer before showing the
 * errors. ControlLoad lays the controls out by measuring text with the Graphics handed to the
 * constructor, and Print draws the same content onto a page, stopping at the first clipped piece.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Resources;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro
{
	/// <summary>
	/// Relies on BaseControl members not declared here: errProviders, Offset, the label and text
	/// fonts, PrintHeight, IsClipped, ControlHeight, PanelBorderStyle and pnlControlPanel.
	/// </summary>
	public class SubContractControl : BaseControl
	{
		private System.Windows.Forms.Label		lblTitle;
		private System.Windows.Forms.Label		lblHeaderText;
		private System.Windows.Forms.Label		lblPrice;
		private System.Windows.Forms.TextBox	txtPrice;
		private System.Windows.Forms.Label		lblProportion;
		private System.Windows.Forms.TextBox	txtProportion;
		private System.Windows.Forms.Label		lblPercentage;
		private System.Windows.Forms.CheckBox	chkNotKnown;
		private System.Windows.Forms.Label		lblNotKnown;
		private System.Windows.Forms.Label		lblDescription;
		private System.Windows.Forms.TextBox    txtDescription;
		private System.Windows.Forms.Panel		pnlLine;

		/// <summary>
		/// Replaced by the caller's table in SetFields; from then on its keys, not the keys of any
		/// loaded data, decide which entries GetData emits.
		/// </summary>
		Hashtable		htFields	= new Hashtable();

		/// <summary>
		/// Created in the constructor rather than by InitializeComponent, so the designer layout
		/// never positions it; ControlLoad does.
		/// </summary>
		YesNoGroup			yn;
		CurrencySelector	priceCurrency;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Kept from the constructor and used by ControlLoad to measure label text; Print receives
		/// its own Graphics instead.
		/// </summary>
		Graphics	g;

		#region Global
		public SubContractControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			// Must run first because SetProperties and SetFields write to the designer-created
			// labels and text boxes, which are null until this call.
			InitializeComponent();
			
			this.g = g;

			yn = new YesNoGroup();
			yn.TabStop = false;
			Controls.Add(yn);
			// Index 0 moves the group to the front of the z-order, so it is drawn above any
			// designer control it overlaps.
			Controls.SetChildIndex(yn, 0);
			
			priceCurrency = new CurrencySelector();
			priceCurrency.TabStop = false;
			Controls.Add(priceCurrency);
			Controls.SetChildIndex(priceCurrency, 0);

			// The yes/no group and currency selector are created before this, because SetFields
			// attaches error providers to them.
			SetProperties(htProperties);
			SetFields(htFields);

		}

		/// <summary>
		/// Every key is optional, and a missing key keeps the designer text. The value is read
		/// through ToString, so an entry that is present but holds null would throw.
		/// </summary>
		void SetProperties(Hashtable htProperties)
		{
			if(htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if(htProperties.ContainsKey("FooterText"))
			{
				lblDescription.Text = htProperties["FooterText"].ToString();
			}

			// Only the exact string "1" selects the first header text; any other value, such as
			// "true", falls to the else branch.
			if(htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString() == "1")
			{
				lblHeaderText.Text = "Ако да, посочете стойност или дял от поръчката, които е възможно да бъдат възложени на подизпълнители (посочете само цифри):";
			}
			else
			{
				lblHeaderText.Text = "Ако да, посочете стойността или дела от договора, който ще се изълнява от подизпълнители";
			}

			// Runs after the ES_Specific choice, so an explicit HeaderText always overrides both
			// built-in texts.
			if(htProperties.ContainsKey("HeaderText"))
			{
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
			}

			if(htProperties.ContainsKey("PriceText"))
			{
				lblPrice.Text = htProperties["PriceText"].ToString();
			}
		}

		/// <summary>
		/// For each key found, casts the entry to FieldData, applies its default where one is used,
		/// and registers an error provider under the same key. ValidateData later indexes
		/// errProviders by these exact keys.
		/// </summary>
		void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;

			FieldData			fld;
			ErrorProviderControl errProvider;

			if(htFields.ContainsKey("YesNo"))
			{
				fld = (FieldData)htFields["YesNo"];
				errProvider = new ErrorProviderControl(this, yn);
				errProvider.Required = !fld.Optional;
				errProvider.FieldName = fld.Name;
				errProviders.Add("YesNo", errProvider);

				// A default that matches neither Yes nor No leaves the group unchanged.
				if(fld.DefValue == ((int)YesNo.Yes).ToString())
				{
					yn.Value = YesNo.Yes;
				}
				if(fld.DefValue == ((int)YesNo.No).ToString())
				{
					yn.Value = YesNo.No;
				}
			}

			// The price box gets its default text before its provider is built, and Decimal = true
			// has the provider check the text as a number.
			if(htFields.ContainsKey("Price"))
			{
				fld = (FieldData)htFields["Price"];
                txtPrice.Text = fld.DefValue;
				errProvider = new ErrorProviderControl(this, txtPrice);
				errProvider.Decimal = true;
				errProvider.Required = !fld.Optional;
				errProvider.FieldName = fld.Name;
				errProviders.Add("Price", errProvider);
			}

			// Unlike the other fields, no default value is applied to the currency selector here.
			if(htFields.ContainsKey("PriceCurr"))
			{
				fld = (FieldData)htFields["PriceCurr"];
				errProvider = new ErrorProviderControl(this, priceCurrency);
				errProvider.Required = !fld.Optional;
				errProvider.FieldName = fld.Name;
				errProviders.Add("PriceCurr", errProvider);
			}

			// Only Percent2 and the field name are set, so the Required flag stays at whatever
			// ErrorProviderControl defaults to, whatever fld.Optional says.
			if(htFields.ContainsKey("Proportion"))
			{
				fld = (FieldData)htFields["Proportion"];
                txtProportion.Text = fld.DefValue;
				errProvider = new ErrorProviderControl(this, txtProportion);
				errProvider.Percent2 = true;
				errProvider.FieldName = fld.Name;
				errProviders.Add("Proportion", errProvider);
			}

			if(htFields.ContainsKey("NotKnown"))
			{
				fld = (FieldData)htFields["NotKnown"];
				errProvider = new ErrorProviderControl(this, chkNotKnown);
				errProvider.Required = !fld.Optional;
				errProvider.FieldName = fld.Name;
				errProviders.Add("NotKnown", errProvider);

				// "1" checks the box and "0" clears it; any other default leaves the designer
				// state, which is unchecked.
				if(fld.DefValue == "1")
				{
					chkNotKnown.Checked = true;
				}
				if(fld.DefValue == "0")
				{
					chkNotKnown.Checked = false;
				}
			}

			if(htFields.ContainsKey("Description"))
			{
				fld = (FieldData)htFields["Description"];
				txtDescription.Text = fld.DefValue;
				errProvider = new ErrorProviderControl(this, txtDescription);
				errProvider.Required = !fld.Optional;
				errProvider.FieldName = fld.Name;
				errProviders.Add("Description", errProvider);
			}
		}

		/// <summary>
		/// Only keys present in htData change a control, and the others keep their current values.
		/// Each value is compared as a string, so a stored empty string for YesNo resets the group
		/// to NotSelected.
		/// </summary>
		public override void SetData(Hashtable htData)
		{
			if(htData.ContainsKey("YesNo"))
			{
				// Unknown yes/no values reset the group to NotSelected, while unknown NotKnown values
				// below leave the checkbox as it was.
				if(htData["YesNo"].ToString() == ((int)YesNo.Yes).ToString())
				{
					yn.Value = YesNo.Yes;
				}
				else if(htData["YesNo"].ToString() == ((int)YesNo.No).ToString())
				{
					yn.Value = YesNo.No;
				}
				else
				{
					yn.Value = YesNo.NotSelected;
				}
			}
			
			if(htData.ContainsKey("Price"))
			{
                txtPrice.Text = htData["Price"].ToString();
			}

			if(htData.ContainsKey("PriceCurr"))
			{
				// Passed through as a string; what the selector does with an unknown code is
				// decided inside CurrencySelector.
				priceCurrency.Value = htData["PriceCurr"].ToString();
			}
			
			if(htData.ContainsKey("Proportion"))
			{
                txtProportion.Text = htData["Proportion"].ToString();
            }

			if(htData.ContainsKey("NotKnown"))
			{
				if(htData["NotKnown"].ToString() == "1")
				{
					chkNotKnown.Checked = true;
				}
				if(htData["NotKnown"].ToString() == "0")
				{
					chkNotKnown.Checked = false;
				}
			}

			if(htData.ContainsKey("Description"))
			{
				txtDescription.Text = htData["Description"].ToString();
			}
		}

		/// <summary>
		/// Builds a fresh table of strings keyed by the configured fields. NotKnown is written as
		/// "1" or "0", the same strings SetData accepts, so saving and reloading keeps every
		/// field's state.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable	htData	= new Hashtable();

			if(htFields.ContainsKey("YesNo"))
			{
				// NotSelected is saved as an empty string, not as its numeric value, so SetData reads it
				// back as NotSelected.
				htData.Add("YesNo", (yn.Value == YesNo.NotSelected) ? "" : ((int)yn.Value).ToString());
			}

			if(htFields.ContainsKey("Price"))
			{
                htData.Add("Price", txtPrice.Text);
			}

			if(htFields.ContainsKey("PriceCurr"))
			{
				htData.Add("PriceCurr", priceCurrency.Value);
			}

			if(htFields.ContainsKey("Proportion"))
			{
                htData.Add("Proportion", txtProportion.Text);
            }

			if(htFields.ContainsKey("NotKnown"))
			{
				htData.Add("NotKnown", chkNotKnown.Checked ? "1" : "0");
			}

			if(htFields.ContainsKey("Description"))
			{
				htData.Add("Description", txtDescription.Text);
			}

			return htData;
		}

		/// <summary>
		/// Runs every provider's own check even after one fails, so all messages are gathered in
		/// one pass. It then adds cross-field errors and only at the end tells each provider to
		/// show its errors. When the answer is NotSelected, the cross-field rules are skipped
		/// entirely.
		/// </summary>
		public override bool ValidateData()
		{
			bool					bRet	= true;
			ErrorProviderControl	epc;

			foreach(object o in errProviders.Values)
			{
				epc = (ErrorProviderControl)o;

				if(!epc.Validate())
				{
					bRet = false;
				}
			}

			if(yn.Value != YesNo.NotSelected)
			{
				// A No answer requires every dependent field to be empty. Each hit indexes
				// errProviders directly, so all five field keys must have been configured in
				// htFields or the cast of a missing entry fails.
				if(yn.Value == YesNo.No)
				{
					// The price, share and description are trimmed, so text made only of spaces
					// counts as empty here. The currency value is tested as it stands.
					if(txtPrice.Text.Trim().Length > 0)
					{
						((ErrorProviderControl)errProviders["Price"]).AddCustomError(ResMan.GetString("errFldNo"));
						bRet = false;
					}
					if(priceCurrency.Value.Length > 0)
					{
						((ErrorProviderControl)errProviders["PriceCurr"]).AddCustomError(ResMan.GetString("errFldNo"));
						bRet = false;
					}
					if(txtProportion.Text.Trim().Length > 0)
					{
						((ErrorProviderControl)errProviders["Proportion"]).AddCustomError(ResMan.GetString("errFldNo"));
						bRet = false;
					}
					if(chkNotKnown.Checked)
					{
						((ErrorProviderControl)errProviders["NotKnown"]).AddCustomError(ResMan.GetString("errFldNo"));
						bRet = false;
					}
					if(txtDescription.Text.Trim().Length > 0)
					{
						((ErrorProviderControl)errProviders["Description"]).AddCustomError(ResMan.GetString("errFldNo"));
						bRet = false;
					}
				}
				else
				{
					// For a Yes answer exactly one of the three choices must be made. Price and
					// currency count as one choice, so a price without currency still blocks
					// entering a share; the pairing itself is checked below.
					if(!Utils.JustOne((txtPrice.Text.Length > 0)||(priceCurrency.Value.Length > 0), (txtProportion.Text.Length > 0),chkNotKnown.Checked))
					{
						((ErrorProviderControl)errProviders["PriceCurr"]).AddCustomError(ResMan.GetString("errCtrlSubJustOne"));
						bRet = false;
					}
					// These two checks pair the price with its currency in both directions; each
					// error lands on the field that is missing.
					if(txtPrice.Text.Trim().Length > 0 && priceCurrency.Value.Length == 0)
					{
						((ErrorProviderControl)errProviders["PriceCurr"]).AddCustomError(ResMan.GetString("errCtrlPriceNoCurr"));
						bRet = false;
					}
					if(txtPrice.Text.Trim().Length == 0 && priceCurrency.Value.Length > 0)
					{
                        ((ErrorProviderControl)errProviders["Price"]).AddCustomError(ResMan.GetString("errCtrlPriceNoPrice"));
                        bRet = false;
					}
					// A description is required once a price or share is entered, but a checked
					// not-known box alone does not require one.
					if((txtPrice.Text.Trim().Length > 0 || txtProportion.Text.Length > 0)&& txtDescription.Text.Trim().Length == 0)
					{
						((ErrorProviderControl)errProviders["Description"]).AddCustomError(string.Format(ResMan.GetString("errFldNotEmpty"), ((ErrorProviderControl)errProviders["Description"]).FieldName));
						bRet = false;
					}
				}
			}

			// Must come after every AddCustomError call above; errors added after this loop would
			// not be shown until the next validation.
			foreach(object o in errProviders.Values)
			{
				epc = (ErrorProviderControl)o;
				epc.SetErrors();
			}

			return bRet;
		}

		/// <summary>
		/// Disposes the designer component container if one exists, then lets the base control
		/// release the rest.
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
			base.Dispose( disposing );
		}
		
		#endregion

		#region Designer Generated Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblHeaderText = new System.Windows.Forms.Label();
            this.lblPrice = new System.Windows.Forms.Label();
            this.txtPrice = new System.Windows.Forms.TextBox();
            this.lblProportion = new System.Windows.Forms.Label();
            this.txtProportion = new System.Windows.Forms.TextBox();
            this.chkNotKnown = new System.Windows.Forms.CheckBox();
            this.lblNotKnown = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.pnlLine = new System.Windows.Forms.Panel();
            this.lblPercentage = new System.Windows.Forms.Label();
            this.pnlControlPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 16);
            this.lblTitle.TabIndex = 0;
            // 
            // lblHeaderText
            // 
            this.lblHeaderText.Location = new System.Drawing.Point(8, 24);
            this.lblHeaderText.Name = "lblHeaderText";
            this.lblHeaderText.Size = new System.Drawing.Size(512, 16);
            this.lblHeaderText.TabIndex = 1;
            this.lblHeaderText.Text = "Ако да, стойност или дял от поръчката, за които е възможно да бъдат възложени на" +
                " трети страни като подизпълнители (посочете само цифри)";
            // 
            // lblPrice
            // 
            this.lblPrice.Location = new System.Drawing.Point(8, 40);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new System.Drawing.Size(168, 16);
            this.lblPrice.TabIndex = 2;
            this.lblPrice.Text = "Стойност, без да се включва ДДС:";
            // 
            // txtPrice
            // 
            this.txtPrice.Location = new System.Drawing.Point(168, 40);
            this.txtPrice.MaxLength = 15;
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(72, 20);
            this.txtPrice.TabIndex = 3;
            this.txtPrice.Text = "";
            // 
            // lblProportion
            // 
            this.lblProportion.Location = new System.Drawing.Point(256, 40);
            this.lblProportion.Name = "lblProportion";
            this.lblProportion.Size = new System.Drawing.Size(32, 16);
            this.lblProportion.TabIndex = 4;
            this.lblProportion.Text = "Дял:";
            // 
            // txtProportion
            // 
            this.txtProportion.Location = new System.Drawing.Point(312, 40);
            this.txtProportion.MaxLength = 6;
            this.txtProportion.Name = "txtProportion";
            this.txtProportion.Size = new System.Drawing.Size(40, 20);
            this.txtProportion.TabIndex = 5;
            this.txtProportion.Text = "";
            // 
            // chkNotKnown
            // 
            this.chkNotKnown.Location = new System.Drawing.Point(384, 40);
            this.chkNotKnown.Name = "chkNotKnown";
            this.chkNotKnown.TabIndex = 6;
            this.chkNotKnown.Text = "Не е известно";
            // 
            // lblNotKnown
            // 
            this.lblNotKnown.Location = new System.Drawing.Point(8, 72);
            this.lblNotKnown.Name = "lblNotKnown";
            this.lblNotKnown.Size = new System.Drawing.Size(512, 16);
            this.lblNotKnown.TabIndex = 9;
            this.lblNotKnown.Text = "Не е известно";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(8, 72);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(512, 16);
            this.lblDescription.TabIndex = 7;
            this.lblDescription.Text = "Кратко описание на дела (стойността) от договора, който ще се изпълнява от подиз" +
                "пълнители ";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(8, 88);
            this.txtDescription.MaxLength = 4000;
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(496, 48);
            this.txtDescription.TabIndex = 8;
            this.txtDescription.Text = "";
            // 
            // pnlLine
            // 
            this.pnlLine.BackColor = System.Drawing.Color.Black;
            this.pnlLine.Location = new System.Drawing.Point(24, 232);
            this.pnlLine.Name = "pnlLine";
            this.pnlLine.Size = new System.Drawing.Size(800, 1);
            this.pnlLine.TabIndex = 10;
            // 
            // lblPercentage
            // 
            this.lblPercentage.Location = new System.Drawing.Point(344, 32);
            this.lblPercentage.Name = "lblPercentage";
            this.lblPercentage.Size = new System.Drawing.Size(16, 16);
            this.lblPercentage.TabIndex = 11;
            this.lblPercentage.Text = "%";
            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Controls.Add(this.lblPercentage);
            this.pnlControlPanel.Name = "pnlControlPanel";
            // 
            // SubContractControl
            // 
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblNotKnown);
            this.Controls.Add(this.chkNotKnown);
            this.Controls.Add(this.txtProportion);
            this.Controls.Add(this.lblProportion);
            this.Controls.Add(this.lblPercentage);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.lblPrice);
            this.Controls.Add(this.lblHeaderText);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlLine);
            this.Name = "SubContractControl";
            this.Size = new System.Drawing.Size(792, 150);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.pnlLine, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblHeaderText, 0);
            this.Controls.SetChildIndex(this.lblPrice, 0);
            this.Controls.SetChildIndex(this.txtPrice, 0);
            this.Controls.SetChildIndex(this.lblPercentage, 0);
            this.Controls.SetChildIndex(this.lblProportion, 0);
            this.Controls.SetChildIndex(this.txtProportion, 0);
            this.Controls.SetChildIndex(this.chkNotKnown, 0);
            this.Controls.SetChildIndex(this.lblNotKnown, 0);
            this.Controls.SetChildIndex(this.lblDescription, 0);
            this.Controls.SetChildIndex(this.txtDescription, 0);
            this.pnlControlPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region Print
		/// <summary>
		/// Draws each section top to bottom. Each PrintString call returns the height it used,
		/// which is added to PrintHeight and taken off the remaining nHeight. Example: Height 500
		/// and a 20-pixel title leave nHeight 480 for the header. On the first clip it returns at
		/// once, leaving PrintHeight at the height drawn so far and skipping the border.
		/// </summary>
		public override  void Print(Graphics g, Point P, int Width, int Height, int TopOffset)
		{
			int		nHeight = Height;
			int nWidth = Width - 2*Offset;

            IsClipped = false;

			PrintHeight = 0;

			int     nW = nWidth;

			// The group is drawn at the right edge, GroupYesNoOffset in from it, and nW is
			// narrowed so the title wraps before reaching it. Later sections use the full nWidth
			// because they start below the group.
			Printing.PrintYesNoGroup(g, new Point(P.X + Width - GroupYesNoOffset, P.Y + Offset), yn.Value);
			nW = nWidth - GroupYesNoOffset;

			//title
			int h = Printing.PrintString(g, lblTitle.Text, new Rectangle(P.X + Offset, P.Y + Offset, nW, nHeight), LabelFontBold, ref IsClipped);
			PrintHeight += h;
			nHeight -= h;
			if(IsClipped)
			{
				return;
			}

			//headertext
			h = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, nWidth, nHeight), LabelFont,ref IsClipped);
			PrintHeight += h;
			nHeight -= h;
			if(IsClipped)
			{
				return;
			}

			//price
			StringBuilder sb = new StringBuilder();
			sb.Append(lblPrice.Text);
			sb.Append (" ");
            // The raw price text goes through Utils.GetMoney, and the currency label and text
            // follow after three spaces.
            sb.Append( Utils.GetMoney(txtPrice.Text));
			sb.Append("   ");
			sb.Append(priceCurrency.Label);
			sb.Append(priceCurrency.CurrencyText);

			h = Printing.PrintString(g, sb.ToString(), new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, nWidth, nHeight), LabelFont,ref IsClipped);
			PrintHeight += h;
			nHeight -= h;
			if(IsClipped)
			{
				return;
			}

			//proportion
			sb = new StringBuilder();
			sb.Append(lblProportion.Text);
			sb.Append (" ");
            // The share is passed through the same Utils.GetMoney call as the price, then the
            // percent label is appended after a space.
            sb.Append( Utils.GetMoney(txtProportion.Text));

			h = Printing.PrintString(g, String.Format("{0} {1}", sb.ToString(), lblPercentage.Text) ,new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, nWidth, nHeight), LabelFont,ref IsClipped);
			PrintHeight += h;
			nHeight -= h;
			
			if(IsClipped)
			{
				return;
			}

			//line
			g.DrawLine(new Pen(BorderColor), P.X + Offset,P.Y + Offset + PrintHeight,P.X + Offset + nWidth,P.Y + Offset + PrintHeight);
			PrintHeight += Offset;

			//description
			h = Printing.PrintString(g, lblDescription.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, nWidth, nHeight), LabelFont,ref IsClipped);
			PrintHeight += h;
			nHeight -= h;
			if(IsClipped)
			{
				return;
			}

			h = Printing.PrintString(g, txtDescription.Text, new Rectangle(P.X + Offset, P.Y + Offset + PrintHeight, nWidth, nHeight), TextFont, 2, ref IsClipped);
			PrintHeight += h;
			nHeight -= h;
			if(IsClipped)
			{
				return;
			}

			// Bottom padding is added only when something was printed.
			PrintHeight += (PrintHeight > 0) ? Offset : 0;

			// The border starts TopOffset below P.Y, so its height subtracts TopOffset to end at
			// the printed bottom.
			Printing.PrintRectangle(g, P.X, P.Y + TopOffset, Width, PrintHeight - TopOffset);

		}
		#endregion

		#region ControLoad

		/// <summary>
		/// Rebuilds ControlHeight from the top down, using 10-pixel gaps. It adds 10 more at the
		/// top unless the top border is suppressed, and 10 more at the bottom unless the bottom
		/// border is suppressed, then calls BaseDraw. Example: a yn width of 100 puts the group at
		/// x 620 and limits the title to 600 pixels.
		/// </summary>
		public override void ControlLoad()
		{
			ControlHeight = 10;
			
			if(PanelBorderStyle != PanelBorder.NoBottomTop && PanelBorderStyle != PanelBorder.NoTop)
				ControlHeight += 10;

			int nLoc = 720 - yn.Width;
			yn.Location = new Point(nLoc, ControlHeight);
			
			int nMaxWidth = nLoc - 20; //because of the checkbox with the label, in Price part

			//title
			Font newFont = new Font(Font, FontStyle.Bold);
			// Measured with a width limit so the height covers every wrapped line of the title.
			SizeF szF = g.MeasureString(lblTitle.Text, newFont, nMaxWidth);

			lblTitle.Font = newFont;
			lblTitle.Size = new Size(nMaxWidth, (int)szF.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight += (int)szF.Height + 10;
			
			Font oldFont = new Font(Font, FontStyle.Regular);

			//headertext
			SizeF sz = g.MeasureString(lblHeaderText.Text, oldFont, 700);
			lblHeaderText.Font = oldFont;
			lblHeaderText.Size = new Size(700, (int)sz.Height);
			lblHeaderText.Location = new Point(20, ControlHeight);
			ControlHeight += lblHeaderText.Height + 10;

			//price
			SizeF szPrice = g.MeasureString(lblPrice.Text, oldFont);

			// Despite its name, nTop holds the running x position across the row: label, then text
			// box, then the currency selector 10 pixels further right.
			int nTop = 20;
			lblPrice.Font = oldFont;
			lblPrice.Size = new Size((int)szPrice.Width + 10, (int)szPrice.Height);
			lblPrice.Location = new Point(nTop, ControlHeight);
			nTop += lblPrice.Width;

			txtPrice.Location = new Point(nTop, ControlHeight);
			nTop += txtPrice.Width + 10;

			priceCurrency.Location = new Point(nTop, ControlHeight);
			ControlHeight += lblPrice.Height + 10;

			//proportion
			SizeF szProportion = g.MeasureString(lblProportion.Text, oldFont);

			nTop = 20;
			lblProportion.Font = oldFont;
			// The label width is the unwrapped text width plus 10 pixels of padding, the same rule
			// used for the price and percent labels.
			lblProportion.Size = new Size((int)szProportion.Width + 10, (int)szProportion.Height);
			lblProportion.Location = new Point(nTop, ControlHeight);
			nTop += lblProportion.Width;

			txtProportion.Location = new Point(nTop, ControlHeight);
			// No gap is added here, so the percent sign sits directly after the share box.
			nTop += txtProportion.Width;

			SizeF szPercentage = g.MeasureString(lblPercentage.Text, oldFont);

			lblPercentage.Font = oldFont;
			lblPercentage.Size = new Size((int)szPercentage.Width + 10, (int)szPercentage.Height);
			lblPercentage.Location = new Point(nTop, ControlHeight);
			nTop += lblPercentage.Width;

			chkNotKnown.Location = new Point(nTop, ControlHeight);
			// Hidden because the checkbox already shows its own text.
			lblNotKnown.Visible = false;
			ControlHeight += lblProportion.Height + 10;

			pnlLine.Width = 700;
			pnlLine.Location = new Point(20,ControlHeight);
			ControlHeight += 5;

			//description header
			sz = g.MeasureString(lblDescription.Text, Font,700);
			lblDescription.Font = oldFont;
			lblDescription.Size = new Size(700, (int)sz.Height);
			lblDescription.Location = new Point(20, ControlHeight);
			ControlHeight += (int)sz.Height;

			//description
			txtDescription.Size = new Size(700, 32);
			txtDescription.Location = new Point(20, ControlHeight);
			ControlHeight += txtDescription.Height;

			ControlHeight += 10;

			if(PanelBorderStyle != PanelBorder.NoBottom && PanelBorderStyle != PanelBorder.NoBottomTop)
				ControlHeight += 10;

			BaseDraw();
		}
		
		#endregion
	}
}
