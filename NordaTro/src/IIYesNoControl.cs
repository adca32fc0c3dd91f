/*
 * Builds a form block with a bold title, up to two labeled yes/no groups and an optional footer,
 * set up from property and field hashtables passed to the constructor. SetFields creates a
 * YesNoGroup and an error provider for each of the "YesNo1" and "YesNo2" field keys that is
 * present. The hasYN flags it sets control layout, printing and which values GetData returns.
 * Values go in and out as the integer text of the YesNo enum. ControlLoad and Print both follow
 * the same order of title, first group, second group and footer, stacking heights as they go.
 */
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

using NordaTro.CustomControls;

namespace NordaTro
{
	public class IIYesNoControl : BaseControl
	{
        Label lblTitle;
        Label lblFooterText;
        Label lblYN1;
        Label lblYN2;
		/// <summary>
		/// Created in SetFields only when its field key exists, so it stays null otherwise; hasYN1
		/// and hasYN2 record which groups exist.
		/// </summary>
		YesNoGroup yn;
		YesNoGroup yn2;

		bool hasYN1=false;
		bool hasYN2=false;

		/// <summary>
		/// Graphics passed to the constructor and read only by ControlLoad to measure text.
		/// </summary>
		Graphics g;

		/// <summary>
		/// Replaced in SetFields; GetData reports only the keys found here.
		/// </summary>
		Hashtable htFields=new Hashtable();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public IIYesNoControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
            // InitializeComponent runs first so SetProperties can write label texts, and the
            // groups are created afterwards in SetFields.
            InitializeComponent();
			this.g=g;
			SetProperties(htProperties);
			SetFields(htFields);
		}

        void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("Title"))
            {
                lblTitle.Text=htProperties["Title"].ToString();
            }
            // A missing FooterText leaves the footer empty, and ControlLoad then hides it.
            if (htProperties.ContainsKey("FooterText"))
            {
                lblFooterText.Text=htProperties["FooterText"].ToString();
            }
            if (htProperties.ContainsKey("LabelText1"))
            {
                lblYN1.Text=htProperties["LabelText1"].ToString();
            }
            if (htProperties.ContainsKey("LabelText2"))
            {
                lblYN2.Text=htProperties["LabelText2"].ToString();
            }
        }

        void SetFields(Hashtable htFlds)
		{
			htFields=htFlds;

			FieldData fd;
			if (htFields.ContainsKey("YesNo1"))
			{
				fd=(FieldData)htFields["YesNo1"];
				hasYN1=true;
				yn=new NordaTro.CustomControls.YesNoGroup();
				yn.TabStop=false;
				base.Controls.Add(yn);
				// Index 0 brings the new group to the front of the child order.
				base.Controls.SetChildIndex(yn, 0);

				ErrorProviderControl erP=new ErrorProviderControl(this, yn);
				erP.Required=!fd.Optional;
				erP.FieldName=fd.Name;
				errProviders.Add("YesNo1", erP);

				// DefValue is compared with the enum's integer text, so only an exact match sets a
				// value; any other default, null included, leaves the group as it was constructed.
				if (fd.DefValue == ((int)YesNo.Yes).ToString() )
				{
					yn.Value = YesNo.Yes;
				}
				if (fd.DefValue == ((int)YesNo.No).ToString() )
				{
					yn.Value = YesNo.No;
				}
			}
			if (htFields.ContainsKey("YesNo2"))
			{
				fd=(FieldData)htFields["YesNo2"];
				hasYN2=true;
				yn2=new NordaTro.CustomControls.YesNoGroup();
				yn2.TabStop=false;
				base.Controls.Add(yn2);
				base.Controls.SetChildIndex(yn2, 0);

				ErrorProviderControl erP=new ErrorProviderControl(this, yn2);
				erP.Required=!fd.Optional;
				erP.FieldName=fd.Name;
				errProviders.Add("YesNo2", erP);

				if (fd.DefValue == ((int)YesNo.Yes).ToString() )
				{
					yn2.Value = YesNo.Yes;
				}
				if (fd.DefValue == ((int)YesNo.No).ToString() )
				{
					yn2.Value = YesNo.No;
				}
			}
			
		}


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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblFooterText = new System.Windows.Forms.Label();
            this.lblYN1 = new System.Windows.Forms.Label();
            this.lblYN2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(16, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            // 
            // lblFooterText
            // 
            this.lblFooterText.Location = new System.Drawing.Point(16, 120);
            this.lblFooterText.Name = "lblFooterText";
            this.lblFooterText.TabIndex = 1;
            // 
            // lblYN1
            // 
            this.lblYN1.Location = new System.Drawing.Point(8, 40);
            this.lblYN1.Name = "lblYN1";
            this.lblYN1.TabIndex = 0;
            // 
            // lblYN2
            // 
            this.lblYN2.Location = new System.Drawing.Point(8, 72);
            this.lblYN2.Name = "lblYN2";
            this.lblYN2.TabIndex = 1;
            // 
            // IIYesNoControl
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblFooterText);
            this.Controls.Add(this.lblYN2);
            this.Controls.Add(this.lblYN1);
            this.Name = "IIYesNoControl";
            this.Size = new System.Drawing.Size(888, 192);
            this.Controls.SetChildIndex(this.lblYN1, 0);
            this.Controls.SetChildIndex(this.lblYN2, 0);
            this.Controls.SetChildIndex(this.lblFooterText, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.ResumeLayout(false);
		}

		#endregion


		public override bool ValidateData()
		{
			bool ret=true;
			// Every provider is validated and has its errors set in the same pass, so one failure
			// does not stop later groups from being checked.
			foreach (ErrorProviderControl erP in errProviders.Values)
			{
				if (!erP.Validate())
				{
					ret=false;
				}
				erP.SetErrors();
			}
			return ret;
		}

		public override void SetData(Hashtable htData)
		{
			// A value other than the Yes or No integer text leaves the group unchanged, so passing
			// NotSelected here does nothing.
			if (htData.ContainsKey("YesNo1"))
			{
				if (htData["YesNo1"].ToString() == ((int)YesNo.Yes).ToString() )
				{
					yn.Value = YesNo.Yes;
				}
				if (htData["YesNo1"].ToString() == ((int)YesNo.No).ToString() )
				{
					yn.Value = YesNo.No;
				}
			}

			if (htData.ContainsKey("YesNo2"))
			{
				if (htData["YesNo2"].ToString() == ((int)YesNo.Yes).ToString() )
				{
					yn2.Value = YesNo.Yes;
				}
				if (htData["YesNo2"].ToString() == ((int)YesNo.No).ToString() )
				{
					yn2.Value = YesNo.No;
				}
			}

		}

		/// <summary>
		/// An unanswered group is returned as an empty string, not the integer of NotSelected.
		/// </summary>
		public override Hashtable GetData()
		{
			Hashtable ht=new Hashtable();
			if (htFields.ContainsKey("YesNo1"))
			{
				ht.Add("YesNo1", (yn.Value == YesNo.NotSelected? "":((int)yn.Value).ToString()) );
			}
			if (htFields.ContainsKey("YesNo2"))
			{
				ht.Add("YesNo2", (yn2.Value == YesNo.NotSelected? "":((int)yn2.Value).ToString()) );
			}
			return ht;
		}

		/// <param name="p">current print position</param>
		/// <param name="width">print width</param>
		/// <param name="avHeight">available height</param>
		/// <param name="topOffset">offset from the top of the control (used for drawing rectangle around control)</param>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			int innerWidth=width-2*Offset;

			// The text column stops GroupYesNoOffset short of the inner width, which leaves room
			// for the group drawn at p.X + width - GroupYesNoOffset.
			int printYNWidth=innerWidth-GroupYesNoOffset;

			IsClipped=false;
			PrintHeight=0;
			int LabelHeight=Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, innerWidth, avHeight), LabelFontBold, ref IsClipped);
			PrintHeight+=LabelHeight;
			avHeight-=LabelHeight;
			if (IsClipped)
			{
				goto quit;
			}
			
			if (hasYN1)
			{
				// Each group is drawn at the top of its row, and its bold label decides how tall
				// the row is.
				Printing.PrintYesNoGroup(g, new Point(p.X + width-GroupYesNoOffset, p.Y + Offset + PrintHeight), yn.Value);

				int yn1height=Printing.PrintString(g, lblYN1.Text, new Rectangle(p.X + Offset , p.Y + Offset + PrintHeight, printYNWidth, avHeight), LabelFontBold, ref IsClipped);
				PrintHeight+=yn1height;
				avHeight-=yn1height;
				if (IsClipped)
				{
					goto quit;
				}
			}
			if (hasYN2)
			{
				Printing.PrintYesNoGroup(g, new Point(p.X + width-GroupYesNoOffset, p.Y + Offset + PrintHeight), yn2.Value);
				int yn2height=Printing.PrintString(g, lblYN2.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, printYNWidth, avHeight), LabelFontBold, ref IsClipped);
				PrintHeight+=yn2height;
				avHeight-=yn2height;
				if (IsClipped)
				{
					goto quit;
				}
			}
			// The footer is the last block, so clipping here simply falls through to quit.
			if ( lblFooterText.Text.Length>0 )
			{
				int FooterHeight=Printing.PrintString(g, lblFooterText.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, innerWidth, avHeight), LabelFont, ref IsClipped);
				PrintHeight+=FooterHeight;
				avHeight-=FooterHeight;
			}

// Bottom padding of Offset is added only when something was printed, and the frame starts at p.Y +
// topOffset.
quit:
			PrintHeight+= PrintHeight > 0 ? Offset : 0;
		
			Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
		}

		public override void ControlLoad()
		{
			// Layout starts at y 20, and each block adds its height plus 10.
			ControlHeight=20;
			int innerWidth=700;
			// Uses the width of whichever group exists; with no group the column ends at 720.
			int printYNWidth=720-(hasYN1 ? yn.Width : (hasYN2 ? yn2.Width : 0));
			// Labels wrap 20 pixels short of the group column, so a group 100 pixels wide gives a
			// column at x 620 and labels 600 pixels wide.
			int printWidth=printYNWidth-20;
			
			Font fontBold=new Font(this.Font, FontStyle.Bold);

			SizeF siLabel=g.MeasureString(lblTitle.Text, fontBold, innerWidth);
			
			lblTitle.Font=fontBold;
			lblTitle.Size=new Size(innerWidth, (int)siLabel.Height);
			lblTitle.Location=new Point(20,ControlHeight);
			ControlHeight+=lblTitle.Height+10;

			if (hasYN1)
			{
				// Each group shares its label's top edge, and the row height comes from the bold
				// label measured at printWidth.
				yn.Location=new Point(printYNWidth, ControlHeight);
				SizeF siLabel1=g.MeasureString(lblYN1.Text, fontBold, printWidth);
				lblYN1.Font=fontBold;
				lblYN1.Size=new Size(printWidth, (int)siLabel1.Height);
				lblYN1.Location=new Point(20,ControlHeight);
				ControlHeight+=lblYN1.Height+10;
			}
			if (hasYN2)
			{
				yn2.Location=new Point(printYNWidth, ControlHeight);
				SizeF siLabel2=g.MeasureString(lblYN2.Text, fontBold, printWidth);
				lblYN2.Font=fontBold;
				lblYN2.Size=new Size(printWidth, (int)siLabel2.Height);
				lblYN2.Location=new Point(20,ControlHeight);
				ControlHeight+=lblYN2.Height+10;
			}
			if ( lblFooterText.Text.Length>0 )
			{
				SizeF siFooter=g.MeasureString(lblFooterText.Text, this.Font, innerWidth);
				lblFooterText.Visible=true;
				lblFooterText.Size=new Size(innerWidth, (int)siFooter.Height);
				lblFooterText.Location=new Point(20,ControlHeight);
				ControlHeight+=lblFooterText.Height+10;
			}
			else
			{
				lblFooterText.Visible=false;
			}

			// Adds 20 pixels of padding below the last block before BaseDraw is called.
			ControlHeight+=20;

			BaseDraw();

		}

	}
}
