/*
 * Builds a form control for choosing languages from a nomenclature list shown as a checkbox grid,
 * plus an optional free-text "other" box. The constructor sets label texts from the property
 * table. It then builds the checkbox list from the "Language" field entry and fills the text box
 * from the "Other" entry. The hasLang and hasOther flags set there decide what ControlLoad lays
 * out, what ValidateData checks, what SetData and GetData exchange, and what Print draws.
 * ControlLoad stacks the title, list and other row top to bottom, and Print renders the same
 * content onto a Graphics surface while tracking the height it used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using System.Text;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro
{
	/// <summary>
	/// Summary description for LanguageControl.
	/// </summary>
	public class LanguageControl : NordaTro.BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblOther;
		private System.Windows.Forms.TextBox txtOther;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Passed both to the on-screen CheckBoxList and to Printing.PrintButtonList, so the screen
		/// and the printed grid share one value.
		/// </summary>
		private int columns = 10;

		private Hashtable htFields = new Hashtable();
		private CheckBoxList chk;

		private DataTable dataTbl = new DataTable();
		private Graphics g;

		/// <summary>
		/// Only set true inside the "Language" branch of SetFields, so a required language always
		/// has a registered error provider.
		/// </summary>
		private bool reqLang = false;
		private bool hasLang = false;
		private bool hasOther = false;

		public LanguageControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();
			this.g = g;
			SetProperties(htProperties);
			SetFields(htFields);
		}

		#region Init/Bind

		private void SetProperties(Hashtable htProperties)
		{
			if(htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}

			if(htProperties.ContainsKey("OtherText"))
			{
				lblOther.Text = htProperties["OtherText"].ToString();
			}
		}

		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;
			FieldData myFld;

			if(htFields.ContainsKey("Language"))
			{
				myFld = (FieldData)htFields["Language"];
				this.reqLang = !myFld.Optional;
				this.hasLang = true;

				// The table is kept because Print later reads its Key, Value and ID columns again.
				dataTbl = comData.GetNom(myFld.NomName);
				chk = new CheckBoxList(this.g, 700, this.columns, this.Font, Align.Left);
				chk.Bind(this.dataTbl, "Key", "Value", null, null);
				chk.SetSeparatedValue(myFld.DefValue, FldDelimiter, ValDelimiter);

				this.Controls.Add(chk);
				// Index 0 puts the list at the front of the child z-order.
				this.Controls.SetChildIndex(chk, 0);

				ErrorProviderControl errProvider = new ErrorProviderControl(this, chk);
				errProvider.FieldName = myFld.Name;
				errProviders.Add("Language",errProvider);
			}

			if(htFields.ContainsKey("Other"))
			{
				myFld = (FieldData)htFields["Other"];
				this.txtOther.Text = myFld.DefValue;
				this.hasOther = true;
			}
		}
		#endregion

		#region DesignerCode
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
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblOther = new System.Windows.Forms.Label();
			this.txtOther = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(24, 24);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(0, 16);
			// 
			// lblOther
			// 
			this.lblOther.Location = new System.Drawing.Point(8, 72);
			this.lblOther.Name = "lblOther";
			this.lblOther.Size = new System.Drawing.Size(168, 23);
			this.lblOther.Text = "Друг:";
			// 
			// txtOther
			// 
			this.txtOther.Location = new System.Drawing.Point(8, 96);
			this.txtOther.Name = "txtOther";
			this.txtOther.Size = new System.Drawing.Size(528, 20);
			this.txtOther.MaxLength = 4000;
			this.txtOther.TabIndex = 0;
			this.txtOther.Text = "";
			// 
			// LanguageControl
			// 
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.txtOther);
			this.Controls.Add(this.lblOther);
			this.Name = "LanguageControl";
			this.Size = new System.Drawing.Size(848, 264);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.txtOther, 0);
			this.Controls.SetChildIndex(this.lblOther, 0);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		#region NordaTroMethods

		public override bool ValidateData()
		{
			bool valid = true;
			// Short-circuiting keeps chk from being read when no Language field exists, because
			// chk is then never created.
			bool isLangSelected = this.hasLang && this.chk.Value.Count > 0;
			bool isOtherSet = this.hasOther && this.txtOther.Text.Trim().Length > 0;

			// Either a checked language or non-blank other text satisfies a required field. For
			// example, nothing checked and other text "  " trims to length 0, so the error is
			// added.
			if(this.reqLang && !(isLangSelected || isOtherSet))
			{
				((ErrorProviderControl) errProviders["Language"]).AddCustomError(ResMan.GetString("errLangNotSelected"));
				valid = false;
			}

			// Every provider gets SetErrors whether or not validation failed.
			foreach( ErrorProviderControl errP in errProviders.Values )
			{
				errP.SetErrors();
			}

			return valid;
		}

		public override void SetData(Hashtable htData)
		{
			if(htData.ContainsKey("Other"))
			{
				this.txtOther.Text = htData["Other"].ToString();
			}

			if(htData.ContainsKey("Language"))
			{
				this.chk.SetSeparatedValue(htData["Language"].ToString(), FldDelimiter, ValDelimiter);
			}
		}

		public override Hashtable GetData()
		{
			Hashtable htRes = new Hashtable();

			if(htFields.ContainsKey("Other"))
			{
				htRes.Add("Other",this.txtOther.Text );
			}

			if(htFields.ContainsKey("Language"))
			{
				htRes.Add("Language", this.chk.GetSeparatedValue("^","|"));
			}

			return htRes;
		}


		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			// Removes the Offset margin from both sides of the available width.
			int activeWidth = width - 2 * Offset;
			IsClipped = false;

			PrintHeight = 0;

			int printedH = Printing.PrintString(g, this.lblTitle.Text, 
				new Rectangle(p.X + Offset, p.Y+ Offset , activeWidth, avHeight),  this.LabelFontBold, ref IsClipped);


			PrintHeight += printedH;
			avHeight -= printedH;

			if(!IsClipped)
			{
				if(this.hasLang)
				{
					ArrayList lst = new ArrayList();
					ArrayList sel = new ArrayList();
					ArrayList texts = new ArrayList();

					foreach(DataRow dr in this.dataTbl.Rows)
					{
						lst.Add(dr["Value"]);

						// sel collects positions into lst. IndexOf returns the first match, so two
						// rows with the same Value text both map to the first row's position.
						if(chk.Value.Contains(dr["Key"].ToString()))
						{
							sel.Add(lst.IndexOf(dr["Value"]));
						}

						// Rows whose ID is "TEXT" in any letter case are passed separately to
						// PrintButtonList.
						if(dr["ID"].ToString().ToUpper().Equals("TEXT"))
						{
							texts.Add(dr["Value"]);
						}
					}

					printedH = Printing.PrintButtonList(g, new Rectangle(p.X + Offset, p.Y + PrintHeight + Offset, width, avHeight), 
						this.columns, Align.Left, lst, sel, texts, -1, null, ref IsClipped);

					PrintHeight += printedH;
					avHeight -= printedH;
				}

				if(!IsClipped)
				{
					if(this.hasOther)
					{
						//Other
						StringBuilder sb = new StringBuilder();
						sb.Append(this.lblOther.Text);
						sb.Append(" ");
						sb.Append(Utils.getPrintString(this.txtOther.Text));


						printedH = Printing.PrintString(g, sb.ToString(), 
							new Rectangle(p.X, p.Y + Offset + PrintHeight, width, avHeight),  this.LabelFont, ref IsClipped);

						PrintHeight += printedH;
						avHeight -= printedH;
					}
				}
			}

			// Bottom padding is added only if something was printed. For example, 40 printed with
			// Offset 5 gives 45, and the frame drawn is 45 minus topOffset tall.
			PrintHeight+=PrintHeight>0? Offset:0;
			Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}

		public override void ControlLoad()
		{
			// Starts the running layout height at a 20-pixel top margin. Each block below adds its
			// own height plus 10.
			this.ControlHeight = 20;
			SizeF sz;
			int maxWidth = 700;
			int tmp;

			Font fnt = new Font(this.Font, FontStyle.Bold);
			sz = g.MeasureString(this.lblTitle.Text, fnt, maxWidth);
			this.lblTitle.Font = fnt;
			this.lblTitle.Size = new Size(maxWidth, (int) sz.Height);
			this.lblTitle.Location = new Point(20, this.ControlHeight);
			this.ControlHeight += lblTitle.Height + 10;

			if(this.hasLang)
			{
				this.chk.Location = new Point(20,this.ControlHeight);
				this.ControlHeight += chk.CtrlHeight + 10;
			}

			if(this.hasOther)
			{
				this.lblOther.Visible = true;
				this.txtOther.Visible = true;

				tmp = 0;
				sz = g.MeasureString(this.lblOther.Text,Font, maxWidth);
				// The label width is its measured text width plus 10 pixels of gap before the text
				// box.
				tmp = (int) sz.Width + 10;
				this.lblOther.Visible = true;
				this.lblOther.Size = new Size(tmp, (int) sz.Height);
				this.lblOther.Location = new Point(20,this.ControlHeight);
				// The text box gets half of the width left after the label. For example, a
				// 40-pixel label gives tmp 50 and a width of (700 - 50) / 2 = 325.
				this.txtOther.Size = new Size((maxWidth - tmp)/2, 23);
				this.txtOther.Location = new Point(20 + tmp,this.ControlHeight);
				this.ControlHeight += txtOther.Height + 10;
			}
			else
			{
				this.lblOther.Visible = false;
				this.txtOther.Visible = false;
			}

			// Adds a 20-pixel bottom margin before BaseDraw uses the final ControlHeight.
			this.ControlHeight += 20;

			this.BaseDraw();
		}
		#endregion
	}
}
