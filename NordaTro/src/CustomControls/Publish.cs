using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TELVEVEL.Common;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// The consent to publish the information: the question followed by a yes/no group with a
	/// clear button, as Printing.PrintYesNoPublish prints it. One row, 23 pixels high.
	/// </summary>
	public class Publish : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblPublish;
		private NordaTro.CustomControls.YesNoGroup yn;
		private System.ComponentModel.Container components = null;

		public Publish()
		{
			InitializeComponent();
			this.yn = new YesNoGroup();
			this.yn.showClearLink();
			this.Controls.Add(this.yn);
			ArrangeParts();
		}

		/// <summary>
		/// The parts are placed again when the control takes its section's font, so the question
		/// measured in that font still fits.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			if (this.yn != null) ArrangeParts();
		}

		/// <summary>
		/// The yes/no group follows the question on the same row; the width ends at the group.
		/// </summary>
		private void ArrangeParts()
		{
			this.lblPublish.Width = this.lblPublish.PreferredWidth;
			this.yn.Location = new Point(this.lblPublish.Right + 4, 3);
			this.Width = this.yn.Right;
		}

		/// <summary>
		/// YES agrees, NO does not agree, NOTSET when neither is chosen.
		/// </summary>
		public YesNo Value
		{
			get { return this.yn.Value; }
			set { this.yn.Value = value; }
		}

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
		private void InitializeComponent()
		{
			this.lblPublish = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblPublish
			// 
			this.lblPublish.Location = new System.Drawing.Point(0, 4);
			this.lblPublish.Name = "lblPublish";
			this.lblPublish.Size = new System.Drawing.Size(336, 16);
			this.lblPublish.TabIndex = 0;
			this.lblPublish.Text = "Съгласни ли сте тази информация да бъде публикувана?";
			// 
			// Publish
			// 
			this.Controls.Add(this.lblPublish);
			this.Name = "Publish";
			this.Size = new System.Drawing.Size(444, 23);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
