using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using TELVEVEL.Common;

using NordaTro.CustomControls;

namespace NordaTro
{
	/// <summary>
	/// Section made of a title, a header text and a mixed list of check boxes, radio buttons and
	/// text fields bound from the nomenclature of the "BoxGroup" field. The chosen keys and their
	/// texts are stored under "_box_values" as a run of &lt;checked key="..."&gt;text&lt;/checked&gt;
	/// elements. Sections with rules of their own derive from it and override ValidateInner.
	/// </summary>
	public class MixedBoxControl : BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblHeaderText;
		private System.ComponentModel.IContainer components = null;

		private Graphics g;
		private Hashtable htFields = new Hashtable();

		/// <summary>
		/// The box list; its FieldValue maps each chosen key to its text ("" for a box without a
		/// field).
		/// </summary>
		protected MixedBoxList boxes;

		public MixedBoxControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();
			this.g = g;

			SetProperties(htProperties);
			SetFields(htFields);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblHeaderText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(16, 16);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.TabIndex = 0;
			// 
			// lblHeaderText
			// 
			this.lblHeaderText.Location = new System.Drawing.Point(16, 56);
			this.lblHeaderText.Name = "lblHeaderText";
			this.lblHeaderText.TabIndex = 1;
			// 
			// MixedBoxControl
			// 
			this.Controls.Add(this.lblHeaderText);
			this.Controls.Add(this.lblTitle);
			this.Name = "MixedBoxControl";
			this.Size = new System.Drawing.Size(850, 320);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.Controls.SetChildIndex(this.lblHeaderText, 0);
			this.ResumeLayout(false);
		}
		#endregion

		#region Populate
		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Title"))
				lblTitle.Text = htProperties["Title"].ToString();
			if (htProperties.ContainsKey("HeaderText"))
				lblHeaderText.Text = htProperties["HeaderText"].ToString();
		}

		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;

			// The list is created even without a "BoxGroup" field, so the derived rules can read
			// an empty FieldValue.
			boxes = new MixedBoxList(this.g, 700, this.Font, Align.Left);
			this.Controls.Add(boxes);
			this.Controls.SetChildIndex(boxes, 0);

			ErrorProviderControl errProvider = new ErrorProviderControl(this, boxes);
			if (htFields.ContainsKey("BoxGroup"))
			{
				FieldData fld = (FieldData)htFields["BoxGroup"];
				boxes.Bind(comData.GetNom(fld.NomName));
				boxes.SetupErrorProviders(ref errProviders);
				errProvider.Required = !fld.Optional;
				errProvider.FieldName = fld.Name;
			}
			else
			{
				boxes.Visible = false;
			}
			errProviders.Add("BoxGroup", errProvider);
		}
		#endregion

		#region Data
		public override void SetData(Hashtable htData)
		{
			if (!htFields.ContainsKey("BoxGroup")) return;

			string xml = "";
			if (htData.ContainsKey("_box_values") && htData["_box_values"] != null)
				xml = htData["_box_values"].ToString();

			XmlDocument xDoc = new XmlDocument();
			xDoc.LoadXml("<root>" + xml + "</root>");

			Hashtable htBoxes = new Hashtable();
			foreach (XmlNode node in xDoc.SelectNodes("root/checked"))
			{
				XmlAttribute key = node.Attributes["key"];
				if (key != null) htBoxes[key.Value] = node.InnerText;
			}
			boxes.FieldValue = htBoxes;
		}

		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();
			if (htFields.ContainsKey("BoxGroup"))
			{
				StringBuilder sb = new StringBuilder();
				Hashtable values = boxes.FieldValue;
				foreach (string key in values.Keys)
				{
					XmlDocument xDoc = new XmlDocument();
					XmlElement el = xDoc.CreateElement("checked");
					el.SetAttribute("key", key);
					el.InnerText = values[key].ToString();
					sb.Append(el.OuterXml);
				}
				htData.Add("_box_values", sb.ToString());
			}
			return htData;
		}
		#endregion

		#region Validation
		/// <summary>
		/// The rules of a derived section, run after the common checks of the list. Errors go to
		/// the "BoxGroup" provider.
		/// </summary>
		public virtual bool ValidateInner()
		{
			return true;
		}

		public override bool ValidateData()
		{
			bool result = true;

			foreach (ErrorProviderControl errProvider in errProviders.Values)
				if (!errProvider.Validate()) result = false;

			if (htFields.ContainsKey("BoxGroup"))
			{
				// A checked box with an empty field, and a box whose nested choice does not match
				// it, are errors.
				if (!boxes.Validate(ref errProviders)) result = false;
				ErrorProviderControl epBoxGroup = (ErrorProviderControl)errProviders["BoxGroup"];
				if (!boxes.ValidateNested(ref epBoxGroup)) result = false;
			}

			if (!ValidateInner()) result = false;

			// Every check runs before the errors are shown, so all of them show at once.
			foreach (ErrorProviderControl errProvider in errProviders.Values)
				errProvider.SetErrors();

			return result;
		}
		#endregion

		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			int printWidth = width - 2 * this.Offset;
			this.IsClipped = false;
			this.PrintHeight = 0;

			int printLen = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset, printWidth, avHeight), this.LabelFontBold, ref this.IsClipped);
			this.PrintHeight += printLen;
			avHeight -= printLen;
			if (this.IsClipped) return;

			if (lblHeaderText.Text.Length > 0)
			{
				printLen = Printing.PrintString(g, lblHeaderText.Text, new Rectangle(p.X + this.Offset, p.Y + this.Offset + this.PrintHeight, printWidth, avHeight), this.LabelFont, ref this.IsClipped);
				this.PrintHeight += printLen;
				avHeight -= printLen;
				if (this.IsClipped) return;
			}

			if (htFields.ContainsKey("BoxGroup"))
			{
				this.PrintHeight += boxes.Print(g, new Rectangle(p.X + this.Offset, p.Y + this.PrintHeight + this.Offset, printWidth, avHeight), out this.IsClipped);
				if (this.IsClipped) return;
			}

			this.PrintHeight += this.PrintHeight > 0 ? this.Offset : 0;
			if (this.HasBorder)
				Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);
		}

		public override void ControlLoad()
		{
			this.ControlHeight = 20;

			Font titleFont = new Font(this.Font, FontStyle.Bold);
			SizeF sizeF = this.g.MeasureString(lblTitle.Text, titleFont, 700);
			lblTitle.Font = titleFont;
			lblTitle.Size = new Size(700, (int)sizeF.Height);
			lblTitle.Location = new Point(20, this.ControlHeight);
			this.ControlHeight += lblTitle.Height + 10;

			if (lblHeaderText.Text.Length > 0)
			{
				sizeF = this.g.MeasureString(lblHeaderText.Text, this.Font, 700);
				lblHeaderText.Visible = true;
				lblHeaderText.Size = new Size(700, (int)sizeF.Height);
				lblHeaderText.Location = new Point(20, this.ControlHeight);
				this.ControlHeight += (int)sizeF.Height + 10;
			}
			else
				lblHeaderText.Visible = false;

			if (htFields.ContainsKey("BoxGroup"))
			{
				boxes.Location = new Point(20, this.ControlHeight);
				this.ControlHeight += boxes.CtrlHeight;
			}

			this.ControlHeight += 20;
			this.BaseDraw();
		}
	}
}
