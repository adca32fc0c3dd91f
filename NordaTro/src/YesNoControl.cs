/*
 * Shows one form section on top of BaseControl: a bold title, an optional yes/no group with an
 * optional caption, and optional extra text below. The properties hashtable sets the texts and
 * flags. The fields hashtable decides whether the group exists at all, through a "YesNo" entry.
 * The constructor must apply the properties before the fields, because the group is built using
 * the HideNo flag. After that, ControlLoad measures the labels with the stored Graphics to lay
 * them out. SetData and GetData move the answer in and out under the "YesNo" key, ValidateData
 * checks it through its error provider, and Print draws the same layout on a page, tracking the
 * height it used.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;

namespace NordaTro
{
	/// <summary>
	/// Control with a title, a yes/no group and additional text.
	/// </summary>
	public class YesNoControl : BaseControl
	{
		#region Form Controlls & Variables
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblAdditionalText;
		private System.Windows.Forms.Label lblYesNo;
		private NordaTro.CustomControls.YesNoGroup yn;
		/// <summary>
		/// Kept from the constructor and used only by ControlLoad to measure label text.
		/// </summary>
		private System.Drawing.Graphics g;
		#endregion
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Hashtable htFields = new Hashtable();
		/// <summary>
		/// True only when the fields contain "YesNo"; when it is false, yn stays null and no error
		/// provider is registered.
		/// </summary>
		private bool hasYN = false;
		private bool hideNo = false;
		/// <summary>
		/// Set by YesNoTitle; it makes the caption bold on screen and in print.
		/// </summary>
		private bool ynTitle = false;
		/// <summary>
		/// When true, each change of the answer calls EnableDisableControls.
		/// </summary>
		private bool disableGroups = false;

		public YesNoControl(Graphics g, System.Collections.Hashtable htProperties, Hashtable htFields)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.g = g;
			// Properties must come first: SetFields reads hideNo when it builds the group.
			SetProperties(htProperties);
			SetFields(htFields);
		}
		/// <summary>
		/// Method for setting the properties of the control
		/// </summary>
		/// <param name="htProperties">Hashtable with properties</param>
		private void SetProperties(Hashtable htProperties) 
		{
			if (htProperties.ContainsKey("Title"))
				this.lblTitle.Text = htProperties["Title"].ToString();
			if (htProperties.ContainsKey("AdditionalText"))
				this.lblAdditionalText.Text = htProperties["AdditionalText"].ToString();
			if (htProperties.ContainsKey("HideNo") && htProperties["HideNo"].ToString().Equals("1")) 
				this.hideNo = true;
			if (htProperties.ContainsKey("YesNoText"))
			{
				lblYesNo.Text = htProperties["YesNoText"].ToString();
				lblYesNo.Visible = true;
			}
			// Checked after YesNoText, so if both keys exist, the YesNoTitle text wins and the
			// caption is bold.
			if (htProperties.ContainsKey("YesNoTitle"))
			{
				lblYesNo.Text = htProperties["YesNoTitle"].ToString();
				lblYesNo.Visible = true;
				ynTitle = true;
			}
			// Only the exact string "1" turns a flag on; any other value leaves it false.
			if (htProperties.ContainsKey("DisableGroups") && htProperties["DisableGroups"].ToString() == "1")
				disableGroups = true;
		}

		/// <summary>
		/// Method for setting the fields of the control
		/// </summary>
		/// <param name="htFlds">Hashtable with fields</param>
		private void SetFields(Hashtable htFlds) 
		{
			this.htFields = htFlds;
			if (htFields.ContainsKey("YesNo"))
			{
				FieldData fd = (FieldData)htFields["YesNo"];
				hasYN = true;
				yn = new NordaTro.CustomControls.YesNoGroup(this.hideNo);
				yn.showClearLink();
				yn.TabStop = false;
				yn.OnChangeEvent += new NordaTro.CustomControls.YesNoGroup.ChangedEvent(OnChangeEvent);
				Controls.Add(yn);
				// Index 0 puts the group at the front of the z-order, above the labels.
				Controls.SetChildIndex(this.yn, 0);

				NordaTro.CustomControls.ErrorProviderControl error = new NordaTro.CustomControls.ErrorProviderControl(this, yn);
				error.Required = !fd.Optional;
				error.FieldName = fd.Name;

				// Registering under "YesNo" is what makes ValidateData check this field.
				errProviders.Add("YesNo", error);
				
                // A default of "1" or "0" preselects an answer; any other DefValue leaves the
                // group as constructed.
                if (fd.DefValue == "1")
                    this.yn.Value = YesNo.Yes;
                if (fd.DefValue == "0")
                    this.yn.Value = YesNo.No;
			}
		}

		#region OnChangeEvent
		private void OnChangeEvent(object source, System.EventArgs e) 
		{
			// A new EventArgs is passed instead of the one received from the group.
			if (disableGroups) EnableDisableControls(new System.EventArgs());
		}
		#endregion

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
			// The group exists only when the fields contained "YesNo", so the unsubscribe is
			// guarded.
			if (this.yn != null) 
			{
				this.yn.OnChangeEvent -= new NordaTro.CustomControls.YesNoGroup.ChangedEvent(OnChangeEvent);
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
			this.lblAdditionalText = new System.Windows.Forms.Label();
			this.lblYesNo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(100, 23);
			this.lblTitle.TabIndex = 0;
			// 
			// lblAdditionalText
			// 
			this.lblAdditionalText.Location = new System.Drawing.Point(8, 48);
			this.lblAdditionalText.Name = "lblAdditionalText";
			this.lblAdditionalText.Size = new System.Drawing.Size(100, 23);
			this.lblAdditionalText.TabIndex = 1;
			// 
			// lblYesNo
			// 
			this.lblYesNo.Location = new System.Drawing.Point(16, 184);
			this.lblYesNo.Name = "lblYesNo";
			this.lblYesNo.Size = new System.Drawing.Size(360, 23);
			this.lblYesNo.TabIndex = 6;
			this.lblYesNo.Visible = false;
			// 
			// YesNoControl
			// 
			this.Controls.Add(this.lblYesNo);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblAdditionalText);
			this.Name = "YesNoControl";
			this.Size = new System.Drawing.Size(905, 273);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblAdditionalText, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblYesNo, 0);
			this.ResumeLayout(false);
		}
		#endregion

		#region Data methods
		/// <summary>
		/// Method for validating data
		/// </summary>
		/// <returns>Validation result</returns>
		public override bool ValidateData()
		{
			bool ret = true;
			// Every provider is validated and shows its errors, without stopping at the first
			// failure, so all messages appear at once. The result is false if any one fails and
			// true when there are none.
			foreach (CustomControls.ErrorProviderControl control in errProviders.Values) 
			{
				if (!control.Validate()) 
				{
					ret = false;
				}
				control.SetErrors();
			}
			return ret;
		}

		/// <summary>
		/// Method for setting data in controls
		/// </summary>
		/// <param name="htData">Hashtable with data</param>
		public override void SetData(Hashtable htData)
		{

			if (htData.ContainsKey("YesNo")) 
			{
				// Any stored value other than "1" or "0", including an empty string, shows as
				// NotSelected.
				if (htData["YesNo"].ToString() == "1")
					this.yn.Value = YesNo.Yes;
				else if (htData["YesNo"].ToString() == "0")
					this.yn.Value = YesNo.No;
				else
					this.yn.Value = YesNo.NotSelected;
			}			
		}

		/// <summary>
		/// Method for geting data from controls
		/// </summary>
		/// <returns>Hashtable with data</returns>
		public override Hashtable GetData()
		{
			Hashtable ret = new Hashtable();
			if (htFields.ContainsKey("YesNo")) 
			{
				// NotSelected is returned as an empty string so it loads back as NotSelected; the other
				// answers are stored as their integer value.
				ret.Add("YesNo", (yn.Value == YesNo.NotSelected) ? "" : ((int)yn.Value).ToString());
			}
			return ret;
		}
		#endregion

		#region Print methods
		/// <summary>
		/// Method for printing the control
		/// </summary>
		/// <param name="g">Graphics settings for printing</param>
		/// <param name="p">Drawing position</param>
		/// <param name="width">Printing Width</param>
		/// <param name="avHeight">Available Height</param>
		/// <param name="topOffset">Top Offset</param>
		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset) 
		{
			// The content width drops the margin on both sides; for example, width 800 with Offset
			// 10 leaves 780.
			int finWidth = width - 2*this.Offset;
			this.IsClipped = false;

			PrintHeight = 0;

			int lH = 0;
			if (this.hasYN)
			{
				// With a caption, the title spans the full width and the group sits on the
				// caption's row, so the caption is narrowed by GroupYesNoOffset. Without a
				// caption, the title itself is narrowed and the group sits on the title's row.
				if (this.lblYesNo.Text.Length > 0) 
				{
					lH = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new System.Drawing.Rectangle(p.X + Offset, p.Y + Offset, finWidth, avHeight), this.LabelFontBold, ref IsClipped);					
					this.PrintHeight = this.PrintHeight + lH;
					avHeight = avHeight - lH;
					// Once a string is clipped, the rest is skipped and control jumps to the
					// closing step with the height so far.
					if (this.IsClipped == true) goto finish;

					TELVEVEL.Common.Printing.PrintYesNoGroup(g, new System.Drawing.Point(p.X + width - this.GroupYesNoOffset, p.Y + Offset + this.PrintHeight), this.yn.Value);
					Font fD = (this.ynTitle) ? this.LabelFontBold : this.LabelFont;
					int lH1 = TELVEVEL.Common.Printing.PrintString(g, lblYesNo.Text, new System.Drawing.Rectangle(p.X + Offset, p.Y + Offset + this.PrintHeight, (finWidth - this.GroupYesNoOffset), avHeight), fD, ref IsClipped);
					this.PrintHeight = this.PrintHeight + lH1;
					avHeight = avHeight - lH1;
					if (this.IsClipped == true) goto finish;
				} 
				else 
				{
					lH = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new System.Drawing.Rectangle(p.X + Offset, p.Y + Offset, finWidth - this.GroupYesNoOffset, avHeight), this.LabelFontBold, ref IsClipped);					
					this.PrintHeight = this.PrintHeight + lH;
					avHeight = avHeight - lH;
					if (this.IsClipped == true) goto finish;
					TELVEVEL.Common.Printing.PrintYesNoGroup(g, new System.Drawing.Point(p.X + width - this.GroupYesNoOffset, p.Y + Offset), this.yn.Value);
				}
			} 
			else 
			{
				lH = TELVEVEL.Common.Printing.PrintString(g, lblTitle.Text, new System.Drawing.Rectangle(p.X + Offset, p.Y + Offset, finWidth, avHeight), this.LabelFontBold, ref IsClipped);				
				this.PrintHeight = this.PrintHeight + lH;
				avHeight = avHeight - lH;
				if (this.IsClipped == true) goto finish;
			}

			if (lblAdditionalText.Text.Length > 0) 
			{
				int lH1 = TELVEVEL.Common.Printing.PrintString(g, lblAdditionalText.Text, new System.Drawing.Rectangle(p.X + Offset, p.Y + Offset + this.PrintHeight, finWidth, avHeight), this.LabelFont, ref IsClipped);	
				this.PrintHeight = this.PrintHeight + lH1;
				avHeight = avHeight - lH1;
				if (this.IsClipped == true) goto finish;
			}


			finish:
			PrintHeight = (PrintHeight > 0) ? PrintHeight + this.Offset : 0;
			if (HasBorder) 
			{
				// The frame starts topOffset below p and is shortened by the same amount, so its
				// bottom edge stays at p.Y + PrintHeight.
				TELVEVEL.Common.Printing.PrintRectangle(
					g, 
					p.X, 
					p.Y + topOffset,
					width, 
					PrintHeight - topOffset);
			}
		}

		#endregion

		#region LoadControl
		/// <summary>
		/// Method for actual control size and draw
		/// </summary>
		public override void ControlLoad() 
		{
			// ControlHeight works as a running y cursor, starting at a 20-pixel top margin and
			// growing as each label is placed.
			this.ControlHeight = 20;
			int lblWidth = 700;
			int lblWidthYN = lblWidth;
			// A group without a caption shares the title's row, so the title loses the group's
			// width, and the group keeps yHeightYN = 20 to line up with the title.
			if (this.hasYN && this.lblYesNo.Text.Length == 0) 
				lblWidthYN = lblWidthYN - yn.Width;
			int yHeightYN = ControlHeight;

			#region Control settings
			Font lblFontBold = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
			SizeF lblSize	= 	g.MeasureString(
				lblTitle.Text,
				lblFontBold,
				lblWidthYN);
			this.lblTitle.Font = lblFontBold;
			this.lblTitle.Size = new System.Drawing.Size(lblWidthYN, (int)lblSize.Height);
			this.lblTitle.Location = new System.Drawing.Point(
				20,
				ControlHeight);
			// For example, a title measuring 16 pixels high moves the cursor from 20 to 46.
			this.ControlHeight = ControlHeight + lblTitle.Height + 10;
			#endregion

			if (this.hasYN) 
			{
				yn.Visible = true;
				if (this.lblYesNo.Text.Length > 0) 
				{
					yHeightYN = ControlHeight;
					Font lblFont = (this.ynTitle) ? lblFontBold : this.Font;
					// The text is measured 20 pixels narrower than the label it is placed in,
					// which leaves spare room for wrapping.
					SizeF lblSizeYN	= 	g.MeasureString(
						lblYesNo.Text,
						lblFont,
						lblWidth - yn.Width - 20);
					this.lblYesNo.Font = lblFont;
					this.lblYesNo.Size = new System.Drawing.Size((lblWidth - yn.Width), (int)lblSizeYN.Height);
					this.lblYesNo.Location = new System.Drawing.Point(
						20,
						ControlHeight);
					this.ControlHeight = ControlHeight + (int)lblSizeYN.Height + 10;
				}
				// The group is right-aligned with a 20-pixel margin, at the title's row or the
				// caption's row depending on the branch above.
				this.yn.Location = new System.Drawing.Point(ControlWidth - yn.Width - 20, yHeightYN);
			}

			if (lblAdditionalText.Text.Length > 0) 
			{
				SizeF lblSizeAdd = 	g.MeasureString(
                    lblAdditionalText.Text,
					this.Font,
					lblWidth);
				lblAdditionalText.Visible = true;
				this.lblAdditionalText.Size = new System.Drawing.Size(lblWidth, (int)lblSizeAdd.Height);
				// The label is drawn 10 pixels below the cursor, while the cursor advances by its
				// height plus 10.
				this.lblAdditionalText.Location = new System.Drawing.Point(
					20,
					ControlHeight + 10);
				this.ControlHeight = ControlHeight + (int)lblSizeAdd.Height + 10;
			} 
			else 
			{
				lblAdditionalText.Visible = false;
			}
			if (HasBorder)
				this.ControlHeight += 20;
			BaseDraw();
		}
		#endregion
	}
}
