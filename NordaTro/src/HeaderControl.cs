/*
 * Shows and edits a header made of a number and an optional name, configured from two hashtables.
 * Properties set labels, a maximum number and whether letters are allowed. Fields decide which
 * boxes exist and attach an ErrorProviderControl to each. Validation runs those providers plus the
 * maximum check. GetData, Print and ControlLoad all depend on hasName and allowLetters set during
 * construction.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using System.Text;
using NordaTro.CustomControls;

namespace NordaTro
{
    public class HeaderControl : NordaTro.BaseControl
	{
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.ComponentModel.IContainer components = null;

		private Hashtable htFields=new Hashtable();
		private bool hasName=false;
		private bool allowLetters=false;
		private Graphics g;
		private bool hasNumberMax=false;
		private int numberMaxValue;

		public HeaderControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();

			this.g=g;
			// SetProperties must run before SetFields because allowLetters decides whether the
			// number provider gets the integer rule.
			SetProperties(htProperties);
			SetFields(htFields);
		}

		private void SetProperties(Hashtable htProperties)
		{
			if(htProperties.ContainsKey("NumberText"))
			{
				lblNumber.Text=htProperties["NumberText"].ToString();
			}

			if(htProperties.ContainsKey("NumberMaxValue"))
			{
				try
				{
					// hasNumberMax is set before parsing, so a value that fails to parse leaves it
					// true with numberMaxValue at 0.
					hasNumberMax=true;
					numberMaxValue=int.Parse(htProperties["NumberMaxValue"].ToString());
				}
				catch{}
			}

			if(htProperties.ContainsKey("AllowLetters"))
			{
				// Only the exact text "1" enables letters; any other value keeps the number
				// numeric.
				if(htProperties["AllowLetters"].ToString().Equals("1"))
				{
					allowLetters=true;
				}
			}

			if(htProperties.ContainsKey("ES_Specific") && htProperties["ES_Specific"].ToString()=="1")
			{
				lblName.Text="Заглавие";
			}
			else
			{
				lblName.Text="Наименование";
			}

			// NameText, when present, overrides whichever default label was chosen above.
			if(htProperties.ContainsKey("NameText"))
			{
				lblName.Text=htProperties["NameText"].ToString();
			}			
		}

		private void SetFields(Hashtable htFlds)
		{
			// The passed table replaces the field map; GetData later uses it to decide which keys
			// to return.
			htFields=htFlds;

			TELVEVEL.Common.FieldData fd;
			NordaTro.CustomControls.ErrorProviderControl epc;

			if(htFields.ContainsKey("Number"))
			{
				fd=(TELVEVEL.Common.FieldData)htFields["Number"];
				txtNumber.Text=fd.DefValue;
				epc=new NordaTro.CustomControls.ErrorProviderControl(this,txtNumber);
				// A field is required exactly when its FieldData is not optional.
				epc.Required=!fd.Optional;
				if(!allowLetters)
				{
					epc.Integer=true;
				}
				epc.FieldName=fd.Name;
				// The keys "Number" and "Name" are the ones ValidateData uses to look providers up
				// again.
				errProviders.Add("Number",epc);
			}

			if(htFields.ContainsKey("Name"))
			{
				fd=(TELVEVEL.Common.FieldData)htFields["Name"];
				txtName.Text=fd.DefValue;
				hasName=true;
				epc=new NordaTro.CustomControls.ErrorProviderControl(this,txtName);
				epc.Required=!fd.Optional;
				epc.FieldName=fd.Name;
				errProviders.Add("Name",epc);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			txtNumber.TextChanged -= new System.EventHandler(this.txtNumber_TextChanged);
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// pnlControlPanel
			// 
			this.pnlControlPanel.Name = "pnlControlPanel";
			//
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(8, 72);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(168, 23);
			this.lblNumber.TabIndex = 2;
			this.lblNumber.Text = "Номер:";
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(8, 96);
			this.txtNumber.MaxLength = 25;
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(528, 20);
			this.txtNumber.TabIndex = 0;
			this.txtNumber.Text = "";
			this.txtNumber.TextChanged += new System.EventHandler(this.txtNumber_TextChanged);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 128);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(272, 23);
			this.lblName.TabIndex = 3;
			this.lblName.Text = "Заглавие";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(8, 152);
			this.txtName.MaxLength = 4000;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(528, 20);
			this.txtName.TabIndex = 2;
			this.txtName.Text = "";
			// 
			// HeaderControl
			// 
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtNumber);
			this.Controls.Add(this.lblNumber);
			this.Name = "HeaderControl";
			this.Size = new System.Drawing.Size(600, 320);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblNumber, 0);
			this.Controls.SetChildIndex(this.txtNumber, 0);
			this.Controls.SetChildIndex(this.lblName, 0);
			this.Controls.SetChildIndex(this.txtName, 0);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Валидира данните в контролата
		/// </summary>
		public override bool ValidateData()
		{
			bool valid=true;

			// Every provider is validated with no early exit, so all fields collect their errors
			// in one pass.
			foreach(NordaTro.CustomControls.ErrorProviderControl epc in  errProviders.Values)
			{
				if(!epc.Validate())
				{
					valid=false;
				}
			}

			// The maximum is checked only in numeric mode; e.g. with a maximum of 100, "150" adds
			// an error that shows 100.
			if(hasNumberMax &&txtNumber.Text.Length>0 && !allowLetters)
			{				
				try
				{
					int number=int.Parse(txtNumber.Text);
					if(number>numberMaxValue)
					{
						((NordaTro.CustomControls.ErrorProviderControl)errProviders["Number"]).AddCustomError(string.Format(ResMan.GetString("errCtrlHeaderNumberMax"),numberMaxValue));
						valid=false;
					}
				}
				catch{}							
			}		

			// Errors are displayed only after the custom maximum error has been added, so that it
			// is shown as well.
			foreach(NordaTro.CustomControls.ErrorProviderControl epc in  errProviders.Values)
			{
				epc.SetErrors();
			}

			return valid;
		}

		/// <summary>
		/// Задава данни в контролата от Has таблица
		/// </summary>
		/// <param name="htData">Has таблица ключ-стойност със задаваните данни</param>
		public override void SetData(Hashtable htData)
		{
			// Only keys present in htData are applied; the other box keeps its text.
			if(htData.ContainsKey("Number"))
			{
				txtNumber.Text=htData["Number"].ToString();
			}
			if(htData.ContainsKey("Name"))
			{
				txtName.Text=htData["Name"].ToString();
			}
		}

		/// <summary>
		/// Връща данните които дава контрола във вид на Has таблица
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable htData=new Hashtable();

			// Keys follow the configured fields, not what SetData received.
			if(htFields.ContainsKey("Number"))
			{
				htData.Add("Number",txtNumber.Text);
			}

			if(htFields.ContainsKey("Name"))
			{
				htData.Add("Name",txtName.Text);
			}

			return htData;
		}	

		/// <summary>
		/// Функция за печат върху подадена повърхност
		/// </summary>
		/// <param name="g">Повърхността върху която да се рисува</param>
		/// <param name="p">Точка от където започва рисуването</param>
		/// <param name="width">Ширина на зоната, която ще заема контрола</param>
		public override void Print(Graphics g, Point p, int width,int avHeight,int topOffset)
		{
			// Offset is taken from both sides and added to the start point, so the text sits
			// inside a margin.
			int w = width-2*Offset;
			IsClipped=false;
			PrintHeight=0;
			StringBuilder longstr=new StringBuilder();
			longstr.Append(lblNumber.Text);
            longstr.Append(": ");
			longstr.Append(Utils.getPrintString(txtNumber.Text));
			
			if(hasName)
			{
				longstr.Append(" ");
				longstr.Append(lblName.Text);
				longstr.Append(": ");
				longstr.Append(Utils.getPrintString(txtName.Text));
			}			
			
			// Number and name are printed as a single wrapped string; PrintString returns the
			// height used and sets IsClipped when the text does not fit.
			int labelHeight=Printing.PrintString(g,longstr.ToString(),new Rectangle(p.X+Offset,p.Y+Offset,w,avHeight),LabelFont, ref IsClipped);
			PrintHeight+=labelHeight;
			avHeight-=labelHeight;

			// The bottom Offset is added only when something was printed.
			PrintHeight+=PrintHeight>0?Offset:0;
		}

		/// <summary>
		/// Подрежда елементите на контрола и изчислява височината му
		/// </summary>
		public override void ControlLoad()
		{	
			// Top padding is 10, plus 10 more unless the border is NoTop or NoBottomTop.
			ControlHeight=10;			
			if(this.PanelBorderStyle!= PanelBorder.NoTop && PanelBorderStyle!=PanelBorder.NoBottomTop)ControlHeight+=10;	
			int maxlblWidth=700;
			int posX = 20;

			Font lblFont;
			// Labels are bold only under the All border.
			if(this.PanelBorderStyle!=PanelBorder.All)
			{
				lblFont=new Font(this.Font,FontStyle.Regular);
			}
			else
			{
				lblFont=new Font(this.Font,FontStyle.Bold);
			}

			SizeF textSize=g.MeasureString(lblNumber.Text, lblFont, maxlblWidth);
			this.lblNumber.Font=lblFont;
			// Labels are sized from measured text plus 10 pixels; e.g. a label measured at 60
			// pixels gets width 70 at x=20, and the number box then starts at 90.
			this.lblNumber.Size = new Size((int)textSize.Width+10, (int)textSize.Height+5);
			this.lblNumber.Location = new Point(posX, ControlHeight);
			posX+= this.lblNumber.Width;

			this.txtNumber.Size=new Size(30,ControlHeight);
			this.txtNumber.Location=new Point(posX, ControlHeight);
			posX+=this.txtNumber.Width;

			// A 20-pixel gap separates the number box from the name label.
			posX+=20;

			if(this.hasName)
			{
				SizeF nameSize=g.MeasureString(lblName.Text, lblFont, maxlblWidth);
				this.lblName.Font=lblFont;
				this.lblName.Size = new Size((int)nameSize.Width+10, (int)nameSize.Height+5);
				this.lblName.Location = new Point(posX, ControlHeight);
				posX+= this.lblName.Width;

				// The name box takes whatever width is left up to 700 pixels.
				this.txtName.Size=new Size(maxlblWidth-posX,ControlHeight);
				this.txtName.Location=new Point(posX, ControlHeight);
			}

			// Height grows by the measured number-label height only, e.g. 20 top + 15 text + 10 +
			// 10 bottom gives 55.
			ControlHeight+=(int)textSize.Height;
			
			ControlHeight+=10;
			// Bottom padding is 10, plus 10 more unless the border is NoBottom or NoBottomTop.
			if(this.PanelBorderStyle!= PanelBorder.NoBottom && this.PanelBorderStyle!=PanelBorder.NoBottomTop)ControlHeight+=10;
			

			// BaseDraw runs last, once ControlHeight holds the final value.
			BaseDraw();
		}

		private void txtNumber_TextChanged(object sender, System.EventArgs e)
		{
			if(!allowLetters)
			{
				// Only in numeric mode are leading zeros stripped; "0" becomes empty.
				txtNumber.Text=txtNumber.Text.TrimStart(new char[]{'0'});
			}
		}
	}
}
