/*
 * Sends the form's XML to the import service named in the configuration. The static Send checks
 * that a service URL is set and reachable before the dialog opens. The dialog asks for an account
 * and password, authenticates on a PPRImportService, and then imports on that same instance,
 * either as a check only or to be stored. Failures are shown as text mapped from the service's
 * error code, plus its raw error text, and the dialog stays open. Only a successful import closes
 * it with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Import;

namespace TELVEVEL.TED.Forms
{
	/// <summary>
	/// Sending the open form to the register's import service: checks the connection, asks the
	/// operator's account and password, authenticates and imports the form's XML (test only or
	/// for real), and shows the assigned document ID or the error.
	/// </summary>
	public class SendForm : System.Windows.Forms.Form
	{
		private const string Caption = "Изпращане към регистъра";

		private System.Windows.Forms.Label lblAccount;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtAccount;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.CheckBox chkTestOnly;
		private System.Windows.Forms.Button btnSend;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// The document given to Send; it is sent unchanged.
		/// </summary>
		private string xml;

		/// <summary>
		/// Sends the form's XML (TEDForm.GetXml) to the service named by the WS_PPRImport setting.
		/// </summary>
		public static void Send(IWin32Window owner, string xml)
		{
			string url = CommonData.Instance.SUP.WsImport;
			// A missing or blank setting stops here, before any connection is tried.
			if (url == null || url.Trim().Length == 0)
			{
				MessageBox.Show(owner, "Липсва WS_PPRImport стойността в конфигурационния файл!", Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			bool connected = PPRImportService.CheckConnection(url.Trim(), null, null);
			// The cursor is restored before any message box is shown.
			Cursor.Current = Cursors.Default;
			if (!connected)
			{
				MessageBox.Show(owner, "Няма връзка с услугата за прием на документи:\n" + url.Trim(), Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// The dialog opens only after the connection check passed. Passing the owner lets
			// CenterParent place it.
			using (SendForm dlg = new SendForm(xml))
				dlg.ShowDialog(owner);
		}

		public SendForm(string xml)
		{
			this.xml = xml;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblAccount = new System.Windows.Forms.Label();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtAccount = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.chkTestOnly = new System.Windows.Forms.CheckBox();
			this.btnSend = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lblAccount
			//
			this.lblAccount.Location = new System.Drawing.Point(12, 15);
			this.lblAccount.Name = "lblAccount";
			this.lblAccount.Size = new System.Drawing.Size(120, 20);
			this.lblAccount.Text = "Потребител:";
			//
			// txtAccount
			//
			this.txtAccount.Location = new System.Drawing.Point(136, 12);
			this.txtAccount.Name = "txtAccount";
			this.txtAccount.Size = new System.Drawing.Size(200, 20);
			this.txtAccount.TabIndex = 0;
			//
			// lblPassword
			//
			this.lblPassword.Location = new System.Drawing.Point(12, 45);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(120, 20);
			this.lblPassword.Text = "Парола:";
			//
			// txtPassword
			//
			this.txtPassword.Location = new System.Drawing.Point(136, 42);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size(200, 20);
			this.txtPassword.TabIndex = 1;
			this.txtPassword.UseSystemPasswordChar = true;
			//
			// chkTestOnly
			//
			this.chkTestOnly.Location = new System.Drawing.Point(136, 72);
			this.chkTestOnly.Name = "chkTestOnly";
			this.chkTestOnly.Size = new System.Drawing.Size(200, 20);
			this.chkTestOnly.TabIndex = 2;
			this.chkTestOnly.Text = "Само проверка (без запис)";
			//
			// btnSend
			//
			this.btnSend.Location = new System.Drawing.Point(136, 104);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new System.Drawing.Size(95, 25);
			this.btnSend.TabIndex = 3;
			this.btnSend.Text = "Изпрати";
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(241, 104);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(95, 25);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Отказ";
			//
			// SendForm
			//
			this.AcceptButton = this.btnSend;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(350, 142);
			this.Controls.Add(this.lblAccount);
			this.Controls.Add(this.txtAccount);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.chkTestOnly);
			this.Controls.Add(this.btnSend);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SendForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = Caption;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void btnSend_Click(object sender, System.EventArgs e)
		{
			// The account is trimmed, but the password is passed as typed.
			if (txtAccount.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, "Въведете потребител.", Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				txtAccount.Focus();
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// Import follows authentication on the same instance; the dialog never imports
				// without a successful login first.
				using (PPRImportService service = new PPRImportService())
				{
					if (!service.AuthenticateOperator(txtAccount.Text.Trim(), txtPassword.Text))
					{
						Cursor.Current = Cursors.Default;
						ShowError(service);
						// After a failed login the password is selected, so typing replaces it.
						txtPassword.SelectAll();
						txtPassword.Focus();
						return;
					}
					int docID;
					bool testOnly = chkTestOnly.Checked;
					// With testOnly the service checks the document without storing it. docID is
					// shown only for a real import.
					bool imported = service.ImportDocument(xml, testOnly, out docID);
					Cursor.Current = Cursors.Default;
					if (!imported)
					{
						ShowError(service);
						return;
					}
					if (testOnly)
						MessageBox.Show(this, "Проверката е успешна. Документът не е записан в регистъра.", Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
					else
						MessageBox.Show(this, "Документът е приет в регистъра с номер " + docID + ".", Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
				// Any exception from the service is shown as its message, and the dialog stays
				// open.
				Cursor.Current = Cursors.Default;
				MessageBox.Show(this, ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// This is reached only after a successful import; setting DialogResult closes the
			// modal dialog.
			this.DialogResult = DialogResult.OK;
		}

		private void ShowError(PPRImportService service)
		{
			string text = ErrorText(service.Error);
			// Raw service text, when present, is added after a blank line.
			if (service.RawError != null && service.RawError.Length > 0)
				text += "\n\n" + service.RawError;
			MessageBox.Show(this, text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// The text shown to the operator for an error of the import service.
		/// </summary>
		private static string ErrorText(PPRImportError error)
		{
			// Codes not listed here get the generic sending error text.
			switch (error)
			{
				case PPRImportError.NoError:
					return "Няма грешка.";
				case PPRImportError.ParserError:
					return "Документът не може да бъде прочетен (грешка в XML).";
				case PPRImportError.SessionExpired:
					return "Сесията е изтекла. Изпратете документа отново.";
				case PPRImportError.DataError:
					return "Документът съдържа грешни или непълни данни.";
				case PPRImportError.DuplSourceDocID:
					return "Този документ вече е изпратен в регистъра.";
				case PPRImportError.DuplPPRDocID:
					return "В регистъра вече има документ с този номер.";
				case PPRImportError.TestError:
					return "Грешка при проверката на документа.";
				case PPRImportError.OldVersion:
					return "Версията на програмата е остаряла. Инсталирайте новата версия.";
				case PPRImportError.AccessNotAutorized:
					return "Нямате права за тази операция.";
				case PPRImportError.ReferenceError:
					return "Грешка в препратката към друг документ.";
				case PPRImportError.GeneralError:
					return "Обща грешка в регистъра.";
				case PPRImportError.InvalidPassword:
					return "Грешен потребител или парола.";
				default:
					return "Грешка при изпращането на документа.";
			}
		}
	}
}
