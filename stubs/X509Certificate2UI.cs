// STAND-IN: this file is a stand-in for the Windows certificate dialog
// (System.Security.Cryptography.X509Certificates.X509Certificate2UI.DisplayCertificate), which
// Mono has only as a method that throws NotImplementedException. It is compiled into NordaTro
// (see NordaTro.csproj) and lives in the namespace NordaTro, so the call in CertificateControl
// finds this class before the one imported by its using directive.
using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace NordaTro
{
	/// <summary>
	/// Shows the main data of a certificate in a plain window: subject, issuer, validity and
	/// thumbprint.
	/// </summary>
	public static class X509Certificate2UI
	{
		public static void DisplayCertificate(X509Certificate2 certificate)
		{
			if (certificate == null) throw new ArgumentNullException("certificate");

			using (Form frm = new Form())
			{
				frm.Text = "Удостоверение";
				frm.FormBorderStyle = FormBorderStyle.FixedDialog;
				frm.StartPosition = FormStartPosition.CenterParent;
				frm.MinimizeBox = false;
				frm.MaximizeBox = false;
				frm.ShowInTaskbar = false;
				frm.ClientSize = new Size(520, 250);

				TextBox txt = new TextBox();
				txt.Multiline = true;
				txt.ReadOnly = true;
				txt.ScrollBars = ScrollBars.Vertical;
				txt.Location = new Point(10, 10);
				txt.Size = new Size(500, 190);
				txt.Text = GetDescription(certificate);
				frm.Controls.Add(txt);

				Button btnClose = new Button();
				btnClose.Text = "Затвори";
				btnClose.DialogResult = DialogResult.OK;
				btnClose.Location = new Point(420, 210);
				btnClose.Size = new Size(90, 28);
				frm.Controls.Add(btnClose);
				frm.AcceptButton = btnClose;
				frm.CancelButton = btnClose;

				frm.ShowDialog();
			}
		}

		/// <summary>
		/// The text shown in the window, one item a line.
		/// </summary>
		private static string GetDescription(X509Certificate2 certificate)
		{
			return "Издаден на: " + certificate.Subject + Environment.NewLine
				+ "Издател: " + certificate.Issuer + Environment.NewLine
				+ "Валиден от: " + certificate.NotBefore.ToString("dd.MM.yyyy HH:mm:ss") + Environment.NewLine
				+ "Валиден до: " + certificate.NotAfter.ToString("dd.MM.yyyy HH:mm:ss") + Environment.NewLine
				+ "Отпечатък (SHA1): " + certificate.Thumbprint;
		}
	}
}
