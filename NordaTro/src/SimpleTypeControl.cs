/*
 * A form section showing a title, a labelled location text box and, when a "NUTS" field is
 * configured, a NUTS code control beside it. The constructor builds the designer controls, applies
 * texts from the properties table, then creates the controls and their ErrorProviderControl
 * entries from the field table. ValidateData, SetData and GetData move values between those
 * controls and hashtables keyed "Location" and "NUTS". ControlLoad lays the controls out on screen
 * using the Graphics passed to the constructor, and Print draws the same content onto a page.
 */
using System;
using System.Collections;
using System.Drawing;
using TELVEVEL.Common;
using NordaTro.CustomControls;

namespace NordaTro
{
	public class SimpleTypeControl : NordaTro.BaseControl
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox txtLocation;
		private System.Windows.Forms.Label lblLocation;
		private System.Drawing.Graphics g;
		private NUTSCode nuts;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Replaced by SetFields; GetData decides which keys to return from this table's keys.
		/// </summary>
		private Hashtable htFields = new Hashtable();

		/// <summary>
		/// Set only when the field table has "NUTS"; nuts stays null otherwise, so Print and
		/// ControlLoad check this before touching it.
		/// </summary>
		private bool hasNUTS = false;
		/// <summary>
		/// Read by SetFields when it creates the NUTS control, so it must already hold the
		/// "NUTSText" value by then.
		/// </summary>
		private string nutsLabel = null;

		public SimpleTypeControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();

			// Kept for ControlLoad, which measures label text with it.
			this.g = g;
			// Must come before SetFields, which reads the nutsLabel that this call fills.
			this.SetProperties(htProperties);
			this.SetFields(htFields);
			
		}

		/// <summary>
		/// Sets properties and applies to controls
		/// </summary>
		/// <param name="htProperties">The hashtable with properties</param>
		private void SetProperties(Hashtable htProperties)
		{
			// Each key is optional; a missing key leaves the label text as InitializeComponent
			// left it.
			if(htProperties.ContainsKey("Title"))
			{
				lblTitle.Text = htProperties["Title"].ToString();
			}
			if(htProperties.ContainsKey("LabelText"))
			{
				lblLocation.Text = htProperties["LabelText"].ToString();
			}

			if (htProperties.ContainsKey("NUTSText")) 
			{	
				nutsLabel = htProperties["NUTSText"].ToString();
			}
		}

		/// <summary>
		/// Sets fields of the class and applies them to the controls
		/// </summary>
		/// <param name="htFlds">Hashtable with FieldData</param>
		private void SetFields(Hashtable htFlds)
		{
			htFields = htFlds;
			TELVEVEL.Common.FieldData fd = null;

			if(htFields.ContainsKey("Location"))
			{
				fd = (TELVEVEL.Common.FieldData)htFields["Location"];

				lblLocation.Visible = true;
				txtLocation.Visible = true;
				
				// Each configured field gets a validator stored in errProviders under its key;
				// Required is the inverse of the field's Optional flag.
				ErrorProviderControl epc = new ErrorProviderControl(this, txtLocation);
				epc.FieldName = fd.Name;
				epc.Required = !fd.Optional;
				errProviders.Add("Location", epc);
			}

			if (htFields.ContainsKey("NUTS"))
			{
				fd = (TELVEVEL.Common.FieldData)htFields["NUTS"];
				hasNUTS = true;
				nuts = new NUTSCode();
				if (nutsLabel != null)
					nuts.Label = nutsLabel;
				this.Controls.Add(this.nuts);
				// Index 0 puts the NUTS control at the front of the z-order.
				this.Controls.SetChildIndex(nuts,0);
				ErrorProviderControl epc = new ErrorProviderControl(this, nuts);
				epc.FieldName = fd.Name;
				epc.Required = !fd.Optional;
				errProviders.Add("NUTS", epc);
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblLocation = new System.Windows.Forms.Label();
			this.txtLocation = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			// 
			// lblLocation
			// 
			this.lblLocation.Location = new System.Drawing.Point(8, 40);
			this.lblLocation.Name = "lblLocation";
			// 
			// txtLocation
			// 
			this.txtLocation.Location = new System.Drawing.Point(120, 40);
			this.txtLocation.Name = "txtLocation";
			this.txtLocation.Size = new System.Drawing.Size(408, 20);
			this.txtLocation.MaxLength= 4000;
			this.txtLocation.TabIndex = 0;
			this.txtLocation.Text = "";
			// 
			// SimpleTypeControl
			// 
			this.Controls.Add(this.txtLocation);
			this.Controls.Add(this.lblLocation);
			this.Controls.Add(this.lblTitle);
			this.Name = "SimpleTypeControl";
			this.Size= new System.Drawing.Size(872, 176);
			this.Controls.SetChildIndex(this.txtLocation, 0);
			this.Controls.SetChildIndex(this.lblLocation, 0);
			this.Controls.SetChildIndex(this.lblTitle, 0);
			this.ResumeLayout(false);

		}
		#endregion

		public override bool ValidateData()
		{
			bool result = true;			
			// SetErrors runs for every validator even after one fails, so all messages show
			// together; the result is false if any single one fails.
			foreach(ErrorProviderControl control in errProviders.Values)
			{
				if(!control.Validate())
				{
					result = false;
				}	
				control.SetErrors();
			}
			return result;
		}

		public override void SetData(Hashtable htData)
		{
			if(htData.ContainsKey("Location"))
			{
				txtLocation.Text = htData["Location"].ToString();
			}

			if (htData.ContainsKey("NUTS"))
			{
				nuts.Value = htData["NUTS"].ToString();
			}
		}

		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();
			
			// Keys come from the configured fields, so the returned table has exactly the entries
			// that SetFields set up.
			if(htFields.ContainsKey("Location"))
			{
				htData.Add("Location", txtLocation.Text);
			}

			if (htFields.ContainsKey("NUTS"))
			{
				htData.Add("NUTS", nuts.Value);
			}
			return htData;
		}

		public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
		{
			// Example: width 800 with Offset 10 gives 780 for the text.
			int textWidth = width - 2 * this.Offset;			
		
			// PrintString sets IsClipped when text does not fit in avHeight; once the title clips,
			// the location row is skipped.
			IsClipped = false;
			PrintHeight = 0;

			//print title
			int currentTextHeight = Printing.PrintString(g, this.lblTitle.Text,
				new Rectangle(p.X + this.Offset, p.Y + this.Offset, textWidth, avHeight), this.LabelFontBold, ref IsClipped);
			PrintHeight += currentTextHeight;
			avHeight -= currentTextHeight;
			
			if(!IsClipped)
			{
				currentTextHeight = Printing.PrintString(g, this.lblLocation.Text,
					new Rectangle(p.X + this.Offset, p.Y + this.Offset + PrintHeight, textWidth, avHeight), this.LabelFont, ref IsClipped);
				PrintHeight += currentTextHeight;
				avHeight -= currentTextHeight;
				
				// Example: width 800, Offset 10 gives 620 for the location text and 140 for the
				// NUTS text, which starts 620 to the right of the left margin.
				int textWidthLeft = (int)(width * 0.8) - 2 * this.Offset;
				int textWidthRight = (int)(width * 0.2) - 2 * this.Offset;
				//and value
				int heightLeft = Printing.PrintString(g, this.txtLocation.Text, 
					new Rectangle(p.X + this.Offset, p.Y + this.Offset + PrintHeight, textWidthLeft, avHeight), this.LabelFont, 1, ref IsClipped);
				int heightRight = 0;
				if ( hasNUTS ) 
				{
					heightRight = Printing.PrintString(g, string.Format("код NUTS: {0}", nuts.Value) , 
						new Rectangle(p.X + this.Offset+textWidthLeft, p.Y + this.Offset + PrintHeight, textWidthRight, avHeight), this.LabelFont, ref IsClipped);
				}
				// The row is as tall as its taller column.
				PrintHeight += Math.Max(heightLeft, heightRight);
				avHeight -= Math.Max(heightLeft, heightRight);
			}
			
			//add printing height of this control
			PrintHeight += (this.PrintHeight > 0 ? this.Offset : 0);
			//draw border
			Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, 
				this.PrintHeight - topOffset);
		}

		
		/// <summary>
		/// Draws the control on graphics object assigned to the class
		/// </summary>
		public override void ControlLoad()
		{
			//inital height of the control			
			this.ControlHeight = 20;
			
			//calculate controls
			int maxWidth = 700;			

			// Items are stacked downward from y 20, each adding its height plus 10 to
			// ControlHeight.
			Font newFontBold = new Font(this.Font, FontStyle.Bold);
	
			SizeF size = g.MeasureString(this.lblTitle.Text, newFontBold, maxWidth);
			lblTitle.Font = newFontBold;			
			lblTitle.Size = new Size(maxWidth, (int)size.Height);
			lblTitle.Location = new Point(20, this.ControlHeight);
			this.ControlHeight = this.ControlHeight + this.lblTitle.Height + 10;

			
		
			SizeF sizeEx = g.MeasureString(lblLocation.Text, this.Font, maxWidth);
			lblLocation.Size = new Size(maxWidth, (int)sizeEx.Height);
			lblLocation.Location = new Point(20, this.ControlHeight);
			this.ControlHeight = this.ControlHeight + this.lblLocation.Height + 10;
			int nutsWidth = maxWidth;
			if (hasNUTS)
			{
				// The NUTS control is right-aligned at 700; with a width of 150 it sits at x 550
				// and the text box gets 510.
				nutsWidth = maxWidth - nuts.Width;
				nuts.Location = new Point(nutsWidth, this.ControlHeight);
			}
			txtLocation.Size = new Size(nutsWidth - 40 , 23);		
			txtLocation.Location = new Point(20, this.ControlHeight);
			this.ControlHeight = this.ControlHeight + this.txtLocation.Height + 10;

			// Extra bottom padding before BaseDraw uses the final ControlHeight.
			this.ControlHeight += 10;

			this.BaseDraw();
		}
	}
}
