/*
 * Shows a document's signature state. It has a status icon, a heading, an "issued to / issuer"
 * line with the full subject as a tooltip, a coloured validation message, and a button that opens
 * the certificate in the standard Windows certificate dialog. The constructor builds the designer
 * layout, hides the button and keeps the Graphics object used to measure text. AttachSignature
 * fills the texts, colours and icon from a certificate and its validation status. ControlLoad then
 * stacks the labels vertically, growing ControlHeight as a running y position. The heading's
 * height is measured from its current text, so calling AttachSignature before ControlLoad changes
 * the layout.
 */
using System;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using System.Security.Cryptography.X509Certificates;
using System.Collections;

namespace NordaTro
{
	public class CertificateControl : BaseControl
	{
		private System.Windows.Forms.Label lblSignature;
        private Button btnView;
        private PictureBox pbIcon;
		private System.Drawing.Graphics g;
		private System.Windows.Forms.Label lblSignError;
		private Label lblSubject;
		private ToolTip ttSubject;
		private X509Certificate2 cert;
		private System.ComponentModel.IContainer components = null;
		private const int DATA_SPACING = 8;

		/// <summary>
		/// The two hashtables are not read here; only g is kept, for MeasureString in ControlLoad.
		/// </summary>
		public CertificateControl( System.Drawing.Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			InitializeComponent();			
            btnView.Visible = false;
			this.g = g;			
		}

        /// <summary>
        /// The certificate is stored even when null, but with null nothing else changes: the button
        /// stays hidden and the designer's default heading remains.
        /// </summary>
        public void AttachSignature(X509Certificate2 x509, CertValidationStatus status)
        {
            cert = x509;            
            if (cert != null)
            { 
                btnView.Visible = true;
                btnView.Enabled = true;
                string issuer = x509.GetNameInfo(X509NameType.SimpleName, true);
                string subject = x509.GetNameInfo(X509NameType.SimpleName, false);
                this.lblSignature.Text = "Този документ е подписан с Универсален електронен подпис";
				this.lblSubject.Text = "Издаден на: " + subject + " Издател: " + issuer;
				this.ttSubject.SetToolTip(this.lblSubject, x509.Subject);
				
                // A status outside the four cases leaves lblSignError's text and colour as they
                // were.
                switch (status)
				{
					case CertValidationStatus.OK:
						this.lblSignError.ForeColor = System.Drawing.Color.Blue;						
						this.lblSignError.Text = "Подписът е валиден";						
						break;
					case CertValidationStatus.EXPIRED:
						this.lblSignError.ForeColor = System.Drawing.Color.Red;						
						this.lblSignError.Text = "Грешка: Срокът на валидност на подписа е изтекъл!";						
						break;
					case CertValidationStatus.REVOKED:
						this.lblSignError.ForeColor = System.Drawing.Color.Red;
						this.lblSignError.Text = "Грешка: Подписът е намерен в списъка с прекратени и временно спрени удостоверения (CRL)!";						
						break;
					case CertValidationStatus.CRL_UNAVAILABLE:
						this.lblSignError.ForeColor = System.Drawing.Color.Red;
						this.lblSignError.Text = "Грешка: Списъкът с прекратени и временно спрени удостоверения (CRL) не е достъпен!";						
						break;
				}
				SetStatusIcon(status);
            }
        }

		/// <summary>
		/// Statuses without a case here, EXPIRED among them, keep whatever image pbIcon already
		/// holds, initially the designer image.
		/// </summary>
		private void SetStatusIcon(CertValidationStatus status)
		{
			switch (status)
			{
				case CertValidationStatus.OK:
					this.pbIcon.Image = ResMan.GetImage("certificate_ok.png");
					break;
				case CertValidationStatus.REVOKED:
					this.pbIcon.Image = ResMan.GetImage("certificate_error.png");
					break;
				case CertValidationStatus.CRL_UNAVAILABLE:
					this.pbIcon.Image = ResMan.GetImage("certificate_warning.png");
					break;                                    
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

			// Detaches the handler that InitializeComponent attached.
			btnView.Click -= new System.EventHandler(this.btnView_Click);

			if (this.ttSubject != null)
			{
				this.ttSubject.RemoveAll();
				this.ttSubject.Dispose();
				// Clearing the field makes a repeated Dispose call skip this block.
				this.ttSubject = null;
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CertificateControl));
			this.pbIcon = new System.Windows.Forms.PictureBox();
			this.lblSignature = new System.Windows.Forms.Label();
			this.btnView = new System.Windows.Forms.Button();
			this.lblSignError = new System.Windows.Forms.Label();
			this.lblSubject = new System.Windows.Forms.Label();
			this.ttSubject = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// pnlControlPanel
			// 
			this.pnlControlPanel.Name = "pnlControlPanel";
			// 
			// pbIcon
			// 
			this.pbIcon.Image = ((System.Drawing.Image)(resources.GetObject("pbIcon.Image")));
			this.pbIcon.Location = new System.Drawing.Point(8, 8);
			this.pbIcon.Name = "pbIcon";
			this.pbIcon.Size = new System.Drawing.Size(32, 32);
			this.pbIcon.TabIndex = 0;
			this.pbIcon.TabStop = false;
			// 
			// lblSignature
			// 
			this.lblSignature.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lblSignature.Location = new System.Drawing.Point(56, 8);
			this.lblSignature.Name = "lblSignature";
			this.lblSignature.Size = new System.Drawing.Size(384, 23);
			this.lblSignature.TabIndex = 1;
			this.lblSignature.Text = "Този документ не е подписан с Електронен подпис";
			// 
			// btnView
			// 
			this.btnView.Enabled = false;
			this.btnView.Image = ((System.Drawing.Image)(resources.GetObject("btnView.Image")));
			this.btnView.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnView.Location = new System.Drawing.Point(664, 16);
			this.btnView.Name = "btnView";
			this.btnView.Size = new System.Drawing.Size(100, 23);
			this.btnView.TabIndex = 3;
			this.btnView.Text = "Детайли";
			this.btnView.Click += new System.EventHandler(this.btnView_Click);
			// 
			// lblSignError
			// 
			this.lblSignError.Location = new System.Drawing.Point(56, 40);
			this.lblSignError.Name = "lblSignError";
			this.lblSignError.TabIndex = 4;
			// 
			// lblSubject
			// 
			this.lblSubject.Location = new System.Drawing.Point(40, 192);
			this.lblSubject.Name = "lblSubject";
			this.lblSubject.TabIndex = 8;			
			// 
			// CertificateControl
			// 
			this.Controls.Add(this.lblSubject);
			this.Controls.Add(this.pbIcon);
			this.Controls.Add(this.lblSignature);
			this.Controls.Add(this.btnView);
			this.Controls.Add(this.lblSignError);
			this.Name = "CertificateControl";
			this.Size = new System.Drawing.Size(872, 248);
			this.Controls.SetChildIndex(this.pnlControlPanel, 0);
			this.Controls.SetChildIndex(this.lblSignError, 0);
			this.Controls.SetChildIndex(this.btnView, 0);
			this.Controls.SetChildIndex(this.lblSignature, 0);
			this.Controls.SetChildIndex(this.pbIcon, 0);
			this.Controls.SetChildIndex(this.lblSubject, 0);
			this.ResumeLayout(false);

		}
		#endregion

		public override void ControlLoad()
		{
			// ControlHeight starts at the top margin and serves as the y position for each next
			// row.
			ControlHeight = DATA_SPACING;

			int w = 700; //hardcoded :/
			System.Drawing.Font boldFont = new System.Drawing.Font(this.Font,System.Drawing.FontStyle.Bold);
			
			// text label
			pbIcon.Location = new System.Drawing.Point(DATA_SPACING, ControlHeight);
			// Right-aligns the button with an 8-pixel margin; with ControlWidth 872 and a
			// 100-pixel button, x is 764.
			btnView.Location = new System.Drawing.Point(ControlWidth - btnView.Width - DATA_SPACING, ControlHeight);
			// Text starts right of the icon: 32 + 2 × 8 = 48.
			int describeX = pbIcon.Width + (2 * DATA_SPACING);
			// With the designer sizes, 700 − 32 − 100 − 8 gives 560 pixels of label width.
			int describeW = w - pbIcon.Width - btnView.Width - DATA_SPACING;			

			// lblSignature explaine
			System.Drawing.SizeF ss = g.MeasureString(lblSignature.Text, boldFont, describeW);
			lblSignature.Font = boldFont;
			// The height comes from wrapping the bold heading at describeW, so a long heading
			// takes several lines.
			lblSignature.Size = new System.Drawing.Size(describeW, (int)ss.Height);
			lblSignature.Location = new System.Drawing.Point(describeX, ControlHeight);
			ControlHeight+= (int)ss.Height + 10;

			// lblSubject
			lblSubject.Font = this.Font;
			// The subject and error labels reuse the heading's measured height, not their own
			// text's.
			lblSubject.Size = new System.Drawing.Size(describeW, (int)ss.Height);
			lblSubject.Location = new System.Drawing.Point(describeX, ControlHeight);
			ControlHeight+= (int)ss.Height + 10;

			// lblSignError
			lblSignError.Font = this.Font;
			lblSignError.Size = new System.Drawing.Size(describeW, (int)ss.Height);
			lblSignError.Location = new System.Drawing.Point(describeX, ControlHeight);
			ControlHeight+= (int)ss.Height;

			
			ControlHeight += DATA_SPACING;
			// Called last, once ControlHeight holds the full stacked height.
			BaseDraw();	
		}

        private void btnView_Click(object sender, EventArgs e)
        {
            // Reached only after a non-null certificate was attached, since the button is hidden
            // otherwise.
            X509Certificate2UI.DisplayCertificate(cert);
        }
		
	}
}
