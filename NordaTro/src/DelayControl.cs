/*
 * A form block that collects an optional yes/no answer, a period given as months or days, and
 * free-text reasons, and then shows, validates, exchanges and prints them. The constructor stores
 * the Graphics used to measure text, sets the title, and builds one ErrorProviderControl for each
 * configured field. ControlLoad positions the controls, and it depends on the hasYesNo flag and
 * the yes/no group that SetFields creates. ValidateData combines each field's own checks with
 * cross-field rules. GetData and SetData pass strings keyed by field name, and Print draws the
 * same parts onto a page until it runs out of room.
 */
namespace NordaTro
{
	using System;
	using System.Data;
	using System.Text;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Drawing.Printing;
	using System.ComponentModel;
	using System.Collections;
	using System.Windows.Forms;

	using TELVEVEL.Common;
	using TELVEVEL.Common.Resources;
	using NordaTro.CustomControls;

	public class DelayControl : BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox txtContentText;
		private System.Windows.Forms.Label lblHeaderText;
		private System.Windows.Forms.Label lblFooterText;
		private System.Windows.Forms.Label lblPrefix;
		private System.Windows.Forms.TextBox txtMonths;
		private System.Windows.Forms.Label lblMiddle;
		private System.Windows.Forms.Label lblSuffix;
		private NordaTro.CustomControls.YesNoGroup yn;
		/// <summary>
		/// Width available to the title in ControlLoad. It is narrowed when the yes/no group sits
		/// at the right; Print uses a local variable of the same name instead.
		/// </summary>
		private int titleWidth;
		/// <summary>
		/// Used only to measure text in ControlLoad; Dispose here does not release it.
		/// </summary>
		private Graphics g;
		private System.Windows.Forms.TextBox txtDays;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Row count for the reasons box: it sets the on-screen height (3 * 16 = 48 px) and is the
		/// row limit passed to printing.
		/// </summary>
		private int textRows = 3;
		/// <summary>
		/// Field definitions keyed by name, replaced by SetFields; GetData emits only the keys
		/// found here.
		/// </summary>
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// True only when the definitions include YesNo. When false, yn is never created, and
		/// layout, cross-field validation and printing skip the group.
		/// </summary>
		private bool hasYesNo = false;

		public DelayControl(System.Drawing.Graphics g, System.Collections.Hashtable htProperties, System.Collections.Hashtable htFields)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// InitializeComponent has already run, so the labels and boxes exist before
			// SetProperties and SetFields write into them.
			this.g = g;
			// ---Основни пропъртита
			SetProperties(htProperties);
			// ---Специфични пропъртита за полетата
			SetFields(htFields);
		}

		private void SetProperties(Hashtable htProperties)
		{
			// Only the Title key is read; without it the title label keeps the empty text the
			// designer leaves it.
			if(htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}
		}

		private void SetFields(Hashtable htFlds)
		{
			// Each known key below copies its default into the matching box and registers a
			// provider in errProviders under the same key, which ValidateData later looks up by
			// name. Keys that are absent get no provider.
			htFields = htFlds;

			FieldData fd;

			if(htFields.ContainsKey("Content"))
			{
				fd = (FieldData)htFields["Content"];
				txtContentText.Text = fd.DefValue;
				ErrorProviderControl ctlContent = new ErrorProviderControl(this, txtContentText);
				ctlContent.Required = !fd.Optional;
				ctlContent.FieldName = fd.Name;
				errProviders.Add("Content", ctlContent);
			}

			if(htFields.ContainsKey("Months"))
			{
				fd = (FieldData)htFields["Months"];
				txtMonths.Text = fd.DefValue;
				ErrorProviderControl ctlMonths = new ErrorProviderControl(this, txtMonths);
				// Months and Days are flagged Integer on their providers; Content is not.
				ctlMonths.Integer = true;
				ctlMonths.Required = !fd.Optional;
				ctlMonths.FieldName = fd.Name;
				errProviders.Add("Months", ctlMonths);
			}

			if(htFields.ContainsKey("Days"))
			{
				fd = (FieldData)htFields["Days"];
				txtDays.Text = fd.DefValue;
				ErrorProviderControl ctlDays = new ErrorProviderControl(this, txtDays);
				ctlDays.Integer = true;
				ctlDays.Required = !fd.Optional;
				ctlDays.FieldName = fd.Name;
				errProviders.Add("Days", ctlDays);
			}

			if(htFields.ContainsKey("YesNo"))
			{
				fd = (FieldData)htFields["YesNo"];
				hasYesNo = htFields.ContainsKey("YesNo");
				// ---Yes / No
				yn = new YesNoGroup();
				yn.showClearLink();
				yn.TabStop = false;
				// The group is created only here, so yn is null unless YesNo is configured; index
				// 0 brings it to the front of the z-order.
				this.Controls.Add(yn);
				this.Controls.SetChildIndex(yn, 0);

				ErrorProviderControl ctlYN = new ErrorProviderControl(this, yn);
				ctlYN.Required = !fd.Optional;
				ctlYN.FieldName = fd.Name;
				errProviders.Add("YesNo", ctlYN);
				// The default is matched against the numeric code of the enum, e.g. the string
				// form of (int)YesNo.Yes; any other value leaves the group unanswered.
				if(fd.DefValue == ((int)YesNo.Yes).ToString())
				{
					this.yn.Value=YesNo.Yes;
				}
				if(fd.DefValue == ((int)YesNo.No).ToString())
				{
					this.yn.Value=YesNo.No;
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
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Data related methods
		public override bool ValidateData()
		{
			bool retVal = true;
			NordaTro.CustomControls.ErrorProviderControl errProvider;

			// ---Първи проход - основни проверки. На базата на тях винаги изписваме грешка
			// ---Нека това да са проверките за наличие и т.н. Тези, които могат да бъдат плачени
			// ---от кода. В "код базея на факта" че няма да има грешки.
			foreach(NordaTro.CustomControls.ErrorProviderControl err in this.errProviders.Values)
			{
				errProvider = (NordaTro.CustomControls.ErrorProviderControl)err;
				if(!errProvider.Validate())
					retVal = false;
			}

			// ---Втори проход - мерчене на грешки в попълването
			// ---Тези проверки са по-комплексни и драскането по тях
			// ---не водят до грешки в плачения код.

			bool isMonths=(txtMonths.Text.Trim().Length>0);
			bool isDays=(txtDays.Text.Trim().Length>0);
			bool isContent=(txtContentText.Text.Trim().Length>0);

			// Cross-field rules apply only when the YesNo field exists. For example, Yes with
			// months "2", days empty and reasons filled passes; Yes with months "2" and days "10"
			// puts errCtrlDelayMDBoth on both boxes.
			if(hasYesNo)
			{
				// ---Имаме га и последния
				if(this.yn.Value!=YesNo.NotSelected)
				{
					// Only the answer-versus-fields conflict is flagged here; the stricter
					// per-field checks for Yes follow below, so a Yes with no period gets errors
					// on both YesNo and the period boxes.
					if(this.yn.Value==YesNo.Yes && !isDays && !isMonths)
					{
						((ErrorProviderControl)errProviders["YesNo"]).AddCustomError(ResMan.GetString("errCtrlDelayYes"));
						retVal=false;
					}
					// A No answer must leave months, days and reasons all blank; any entry
					// contradicts it.
					if(this.yn.Value==YesNo.No && (isMonths || isDays|| isContent))
					{
						((ErrorProviderControl)errProviders["YesNo"]).AddCustomError(ResMan.GetString("errCtrlDelayNo"));
						retVal=false;
					}
				}

				if(this.yn.Value==YesNo.Yes)
				{
					// Months and days are alternatives: exactly one must be filled when the answer
					// is Yes, never both and never neither.
					if(isMonths && isDays)
					{
						((ErrorProviderControl)errProviders["Months"]).AddCustomError(ResMan.GetString("errCtrlDelayMDBoth"));
						((ErrorProviderControl)errProviders["Days"]).AddCustomError(ResMan.GetString("errCtrlDelayMDBoth"));
						retVal=false;
					}
					if(!isMonths && !isDays)
					{
						((ErrorProviderControl)errProviders["Months"]).AddCustomError(ResMan.GetString("errCtrlDelayMDNone"));
						((ErrorProviderControl)errProviders["Days"]).AddCustomError(ResMan.GetString("errCtrlDelayMDNone"));
						retVal=false;
					}
					if(!isContent)
					{
						((ErrorProviderControl)errProviders["Content"]).AddCustomError(ResMan.GetString("errCtrlDelayContent"));
						retVal=false;
					}
				}

				// Entering a period or reasons without answering the question is reported with the
				// same message as a No conflict.
				if(this.yn.Value==YesNo.NotSelected)
				{
					if(isMonths || isDays || isContent)
					{
						((ErrorProviderControl)errProviders["YesNo"]).AddCustomError(ResMan.GetString("errCtrlDelayNo"));
						retVal=false;
					}
				}
			}

			// ---Трети проход - оцветяване на грешките (базено на извършените до тук проверки)
			foreach(NordaTro.CustomControls.ErrorProviderControl err in this.errProviders.Values)
			{
				errProvider = (NordaTro.CustomControls.ErrorProviderControl)err;
				errProvider.SetErrors();
			}

			return retVal;
		}

		public override void SetData(Hashtable htData)
		{
			// Only keys present in htData are written; the other boxes keep their current text.
			if(htData.ContainsKey("Content"))
			{
				txtContentText.Text = htData["Content"].ToString();
			}
			if(htData.ContainsKey("Months"))
			{
				txtMonths.Text = htData["Months"].ToString();
			}
			if(htData.ContainsKey("Days"))
			{
				txtDays.Text = htData["Days"].ToString();
			}
			if(htData.ContainsKey("YesNo"))
			{
				// Compared as strings against the integer codes of the enum, the same encoding
				// that GetData produces.
				if(htData["YesNo"].ToString() == ((int)YesNo.Yes).ToString())
				{
					this.yn.Value = YesNo.Yes;
				} else if(htData["YesNo"].ToString() == ((int)YesNo.No).ToString())
				{
					this.yn.Value = YesNo.No;
				} else
				{
					// Any stored value other than the Yes or No code, including an empty string,
					// clears the answer.
					this.yn.Value = YesNo.NotSelected;
				}

			}
		}

		public override System.Collections.Hashtable GetData()
		{
			// Values are the raw box text, neither trimmed nor parsed, so " 2 " is returned as
			// typed.
			Hashtable htData = new Hashtable();

			if(htFields.ContainsKey("Content"))
			{
				htData.Add("Content", txtContentText.Text);
			}
			if(htFields.ContainsKey("Months"))
			{
				htData.Add("Months", txtMonths.Text);
			}
			if(htFields.ContainsKey("Days"))
			{
				htData.Add("Days", txtDays.Text);
			}
			if(htFields.ContainsKey("YesNo"))
			{
				// An unanswered question is returned as an empty string, not as the integer value
				// of NotSelected, matching the empty default that SetFields and SetData treat as
				// unanswered.
				htData.Add("YesNo", (yn.Value==YesNo.NotSelected ? "" : ((int)yn.Value).ToString() ));
			}

			return htData;
		}
		#endregion

		#region UI Drawing
		public override void ControlLoad()
		{
			// ControlHeight serves as a running y cursor: each row is placed at it and then
			// advances it. Content spans x = 20 to 720.
			ControlHeight = 20;

			// --- Yes / No Condition
			if(hasYesNo)
			{
				yn.Visible = true;
				// Right-aligns the group at 720. For example, with a width of 120, x = 600 and the
				// title gets 580 px, leaving a 20 px gap.
				int x= 720-yn.Width;
				yn.Location = new Point(x, ControlHeight);
				titleWidth = x - 20;
			}else
			{
				titleWidth = 700;
			}

			// ---Title
			Font f = new Font(this.Font, FontStyle.Bold);

			// Measured with the wrapping width, so a long title grows taller instead of
			// overflowing.
			SizeF strSize = g.MeasureString(lblTitle.Text, f, titleWidth);
			lblTitle.Font = f;
			lblTitle.Size = new Size(titleWidth, (int)strSize.Height);
			lblTitle.Location = new Point(20, ControlHeight);
			ControlHeight += lblTitle.Height + 10;

			// ---Prefix
			int x2 = 20;
			SizeF strSize2 = g.MeasureString(lblPrefix.Text, this.Font, 700);
			lblPrefix.Visible = true;
			lblPrefix.Size = new Size((int)strSize2.Width+10, (int)strSize2.Height);
			lblPrefix.Location = new Point(x2, ControlHeight+10);
			x2 += lblPrefix.Width;

			// ---Months
			txtMonths.Size = new Size(46, 23);
			txtMonths.Location = new Point(x2, ControlHeight+10);
			x2 += txtMonths.Width+10;

			// ---Middlefix
			SizeF strSize3 = g.MeasureString(lblMiddle.Text, this.Font, 700);
			lblMiddle.Visible = true;
			lblMiddle.Size = new Size((int)strSize3.Width+10, (int)strSize3.Height);
			lblMiddle.Location = new Point(x2, ControlHeight+10);
			x2 += lblMiddle.Width;

			// ---Days
			txtDays.Size = new Size(46, 23);
			txtDays.Location = new Point(x2, ControlHeight+10);
			x2 += txtDays.Width+10;

			// ---Postfix
			SizeF strSize4 = g.MeasureString(lblSuffix.Text, this.Font, 700);
			lblSuffix.Visible = true;
			lblSuffix.Size = new Size((int)strSize4.Width+10, (int)strSize4.Height);
			lblSuffix.Location = new Point(x2, ControlHeight+10);

			// The row height comes from the prefix label alone.
			ControlHeight += (int)strSize2.Height + 10;

			// --- Header Text
			SizeF strSize5 = g.MeasureString(lblHeaderText.Text, this.Font, 700);
			lblHeaderText.Visible = true;
			lblHeaderText.Size = new Size(700, (int)strSize5.Height);
			lblHeaderText.Location = new Point(20, ControlHeight+10);
			ControlHeight += (int)strSize5.Height + 10;

			txtContentText.Size = new Size(700, textRows*16);
			// --- Content Text
			txtContentText.Location = new Point(20, ControlHeight);
			ControlHeight += txtContentText.Height;
			// --- Footer Text
			SizeF strSize6 = g.MeasureString(lblFooterText.Text, this.Font, 700);
			lblFooterText.Visible = true;
			lblFooterText.Size = new Size(700, (int)strSize6.Height);
			lblFooterText.Location = new Point(20, ControlHeight+10);
			ControlHeight += (int)strSize6.Height + 10;

			// Bottom padding is added before BaseDraw, so the final height includes it.
			ControlHeight += 20;

			this.BaseDraw();
		}
		#endregion

		#region Printing
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			//---Печат
			int prWidth = width - (2 * Offset);

			// Reset on every call. If any part reports clipping, the method returns at once with
			// IsClipped true and PrintHeight covering only what was printed, and no frame is
			// drawn.
			this.IsClipped = false;
			this.PrintHeight = 0;

			int titleWidth=prWidth;

			// --- Печат на YesNo
			if(hasYesNo)
			{
				// Drawn at the right edge, and the title is narrowed by GroupYesNoOffset so the
				// two do not overlap.
				TELVEVEL.Common.Printing.PrintYesNoGroup(g, new Point(p.X + width - GroupYesNoOffset, p.Y + Offset), this.yn.Value);
				titleWidth = prWidth - GroupYesNoOffset;
			}

			// --- Принтя тител
			int h = TELVEVEL.Common.Printing.PrintString(g,
				this.lblTitle.Text,
				new Rectangle(p.X + Offset, p.Y + Offset, titleWidth, avHeight), this.LabelFontBold, ref this.IsClipped);

			this.PrintHeight += h;
			avHeight -= h;

			if(this.IsClipped)
				return;

			// ---Префикс
			StringBuilder sb=new StringBuilder();
			sb.Append(lblPrefix.Text);
			sb.Append(" ");
			sb.Append(Utils.getPrintString(txtMonths.Text));
			sb.Append(" ");
			sb.Append(lblMiddle.Text);
			sb.Append(" ");
			sb.Append(Utils.getPrintString(txtDays.Text));
			sb.Append(" ");
			sb.Append(lblSuffix.Text);

			h = TELVEVEL.Common.Printing.PrintString(g,
				sb.ToString(),
				new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, prWidth, avHeight), this.LabelFont, ref this.IsClipped);
			this.PrintHeight += h;
			avHeight -= h;

			if(this.IsClipped)
				return;


			// --- Печат на Header Text --- //
			if(lblHeaderText.Text.Trim().Length > 0)
			{
				h = TELVEVEL.Common.Printing.PrintString(g,
					this.lblHeaderText.Text,
					new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, prWidth, avHeight), this.LabelFont, ref this.IsClipped);
				this.PrintHeight += h;
				avHeight -= h;

				if(this.IsClipped)
					return;
			}

			// --- Печат на Content Text --- //
			h = TELVEVEL.Common.Printing.PrintString(g,
				this.txtContentText.Text,
				new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, prWidth, avHeight), this.TextFont, this.textRows, ref this.IsClipped);
			this.PrintHeight += h;
			avHeight -= h;
			if(this.IsClipped)
				return;

			// --- Печат на Footer Text --- //
			if(lblFooterText.Text.Length > 0)
			{
				h = TELVEVEL.Common.Printing.PrintString(g,
					this.lblFooterText.Text,
					new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, prWidth, avHeight), this.LabelFont, ref this.IsClipped);
				this.PrintHeight += h;
				avHeight -= h;
				if(this.IsClipped)
					return;
			}

			// --- Нарисуване на контура на блока
			PrintHeight += PrintHeight > 0 ? Offset : 0;
			TELVEVEL.Common.Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);

		}
		#endregion



		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.txtContentText = new System.Windows.Forms.TextBox();
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.lblFooterText = new System.Windows.Forms.Label();
			this.lblPrefix = new System.Windows.Forms.Label();
			this.txtMonths = new System.Windows.Forms.TextBox();
			this.lblMiddle = new System.Windows.Forms.Label();
			this.txtDays = new System.Windows.Forms.TextBox();
			this.lblSuffix = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pnlControlPanel
			// 
			this.pnlControlPanel.Name = "pnlControlPanel";
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(32, 184);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(600, 23);
			this.lblTitle.TabIndex = 2;
			// 
			// txtContentText
			// 
			this.txtContentText.Location = new System.Drawing.Point(32, 328);
			this.txtContentText.MaxLength = 4000;
			this.txtContentText.Multiline = true;
			this.txtContentText.Name = "txtContentText";
			this.txtContentText.Size = new System.Drawing.Size(592, 40);
			this.txtContentText.TabIndex = 3;
			this.txtContentText.Text = "";
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(32, 296);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.Size = new System.Drawing.Size(232, 16);
			this.lblHeaderText.TabIndex = 4;
			this.lblHeaderText.Text = "Причини за забавата (когато е приложимо):";
			// 
			// lblFooterText
			// 
			this.lblFooterText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
			this.lblFooterText.Location = new System.Drawing.Point(32, 384);
			this.lblFooterText.Name = "lblFooterText";
			this.lblFooterText.Size = new System.Drawing.Size(240, 16);
			this.lblFooterText.TabIndex = 5;
			this.lblFooterText.Text = "(Кратко описание на причините за забавата)";
			// 
			// lblPrefix
			// 
			this.lblPrefix.Location = new System.Drawing.Point(40, 248);
			this.lblPrefix.Name = "lblPrefix";
			this.lblPrefix.Size = new System.Drawing.Size(192, 16);
			this.lblPrefix.TabIndex = 6;
			this.lblPrefix.Text = "Договорът е изпълнен със забава от";
			// 
			// txtMonths
			// 
			this.txtMonths.Location = new System.Drawing.Point(240, 248);
			this.txtMonths.MaxLength = 3;
			this.txtMonths.Name = "txtMonths";
			this.txtMonths.Size = new System.Drawing.Size(40, 20);
			this.txtMonths.TabIndex = 7;
			this.txtMonths.Text = "";
			// 
			// lblMiddle
			// 
			this.lblMiddle.Location = new System.Drawing.Point(288, 248);
			this.lblMiddle.Name = "lblMiddle";
			this.lblMiddle.Size = new System.Drawing.Size(72, 16);
			this.lblMiddle.TabIndex = 8;
			this.lblMiddle.Text = "месец(а) или";
			// 
			// txtDays
			// 
			this.txtDays.Location = new System.Drawing.Point(360, 248);
			this.txtDays.MaxLength = 4;
			this.txtDays.Name = "txtDays";
			this.txtDays.Size = new System.Drawing.Size(40, 20);
			this.txtDays.TabIndex = 9;
			this.txtDays.Text = "";
			// 
			// lblSuffix
			// 
			this.lblSuffix.Location = new System.Drawing.Point(408, 248);
			this.lblSuffix.Name = "lblSuffix";
			this.lblSuffix.Size = new System.Drawing.Size(256, 23);
			this.lblSuffix.TabIndex = 10;
			this.lblSuffix.Text = "дни от крайния срок на изпълнение на договора";
			// 
			// DelayControl
			// 
			this.Controls.Add(this.lblSuffix);
			this.Controls.Add(this.txtDays);
			this.Controls.Add(this.lblMiddle);
			this.Controls.Add(this.txtMonths);
			this.Controls.Add(this.lblPrefix);
			this.Controls.Add(this.lblFooterText);
			this.Controls.Add(this.lblHeaderText);
			this.Controls.Add(this.txtContentText);
			this.Controls.Add(this.lblTitle);
			this.Name = "DelayControl";
			this.Size = new System.Drawing.Size(896, 440);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.txtContentText, 0);
			this.Controls.SetChildIndex(this.lblHeaderText, 0);
			this.Controls.SetChildIndex(this.lblFooterText, 0);
			this.Controls.SetChildIndex(this.lblPrefix, 0);
			this.Controls.SetChildIndex(this.txtMonths, 0);
			this.Controls.SetChildIndex(this.lblMiddle, 0);
			this.Controls.SetChildIndex(this.txtDays, 0);
			this.Controls.SetChildIndex(this.lblSuffix, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
