/*
 * Hosts one TEDForm built from the definition file whose path the constructor gets, and drives it
 * from the menu. Data files are read and written as UTF-8 XML, validation results fill a list at
 * the bottom of the window, and print preview hands each PrintDocument event to the TEDForm's
 * StartPrint, PrintPage and EndPrint. Sending passes the form's current XML to SendForm.Send. The
 * saved formPath lets the window reload a blank form before data is loaded or after a load fails.
 * The errors list and the rows of lbErrors share the same indexes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using TELVEVEL.TED.Interface;

namespace TELVEVEL.TED.Forms
{
	/// <summary>
	/// The program's window: the form, its data files, validation, print preview and sending.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private const string Caption = "Формуляр";
		private const string FileFilter = "XML файлове (*.xml)|*.xml|Всички файлове (*.*)|*.*";

		private TEDForm tedForm;
		private MenuStrip mnuMain;
		private ToolStripMenuItem mnuFile;
		private ToolStripMenuItem mnuOpen;
		private ToolStripMenuItem mnuSave;
		private ToolStripMenuItem mnuExit;
		private ToolStripMenuItem mnuValidate;
		private ToolStripMenuItem mnuPrintPreview;
		private ToolStripMenuItem mnuSend;
		private ListBox lbErrors;
		private PrintDocument printDocument;

		private string formPath;
		/// <summary>
		/// The TEDErrorData items from the last validation, in the same order as the rows of
		/// lbErrors; the double-click handler relies on this to map a row to its error.
		/// </summary>
		private ArrayList errors = new ArrayList();

		public MainForm(string formPath)
		{
			InitializeComponent();
			this.formPath = formPath;
			this.tedForm.LoadFromFile(formPath);
			// tedForm.ID is set by LoadFromFile, so the caption can only be built after the load.
			this.Text = Caption + " " + this.tedForm.ID;
		}

		private void InitializeComponent()
		{
			this.tedForm = new TEDForm();
			this.mnuMain = new MenuStrip();
			this.mnuFile = new ToolStripMenuItem("&Файл");
			this.mnuOpen = new ToolStripMenuItem("&Отвори данни...", null, new EventHandler(this.mnuOpen_Click));
			this.mnuSave = new ToolStripMenuItem("&Запиши данни...", null, new EventHandler(this.mnuSave_Click));
			this.mnuExit = new ToolStripMenuItem("&Изход", null, new EventHandler(this.mnuExit_Click));
			this.mnuValidate = new ToolStripMenuItem("&Проверка", null, new EventHandler(this.mnuValidate_Click));
			this.mnuPrintPreview = new ToolStripMenuItem("Преглед за &печат", null, new EventHandler(this.mnuPrintPreview_Click));
			this.mnuSend = new ToolStripMenuItem("&Изпращане", null, new EventHandler(this.mnuSend_Click));
			this.lbErrors = new ListBox();
			this.printDocument = new PrintDocument();
			this.SuspendLayout();

			this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] { this.mnuOpen, this.mnuSave, new ToolStripSeparator(), this.mnuExit });
			this.mnuMain.Items.AddRange(new ToolStripItem[] { this.mnuFile, this.mnuValidate, this.mnuPrintPreview, this.mnuSend });

			this.tedForm.Dock = DockStyle.Fill;

			this.lbErrors.Dock = DockStyle.Bottom;
			this.lbErrors.Height = 120;
			this.lbErrors.Visible = false;
			this.lbErrors.HorizontalScrollbar = true;
			this.lbErrors.DoubleClick += new EventHandler(this.lbErrors_DoubleClick);

			this.printDocument.DocumentName = Caption;
			this.printDocument.BeginPrint += new PrintEventHandler(this.printDocument_BeginPrint);
			this.printDocument.PrintPage += new PrintPageEventHandler(this.printDocument_PrintPage);
			this.printDocument.EndPrint += new PrintEventHandler(this.printDocument_EndPrint);

			// The form fills what the menu and the error list leave.
			this.Controls.Add(this.tedForm);
			this.Controls.Add(this.lbErrors);
			this.Controls.Add(this.mnuMain);
			this.MainMenuStrip = this.mnuMain;
			this.ClientSize = new Size(800, 700);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#region File
		private void mnuOpen_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = FileFilter;
				dlg.Title = "Отваряне на данни";
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				// The file is read before the form is reset, so a read that throws leaves the
				// current data on screen.
				string xml = File.ReadAllText(dlg.FileName, Encoding.UTF8);
				// The data go into a freshly loaded form, so nothing of the data open before stays.
				this.tedForm.LoadFromFile(this.formPath);
				this.lbErrors.Visible = false;
				// LoadFromFED returns false for XML that can't be parsed, for a root that is not a
				// form with this form's ID, and for data a control can't read.
				if (!this.tedForm.LoadFromFED(xml))
				{
					// What was read before the failure goes with it.
					this.tedForm.LoadFromFile(this.formPath);
					MessageBox.Show(this, "Файлът не съдържа данни за този формуляр.", Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void mnuSave_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = FileFilter;
				dlg.Title = "Записване на данни";
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				// GetXml first stores any section opened from a set, so data still being edited is
				// written too.
				File.WriteAllText(dlg.FileName, this.tedForm.GetXml(), Encoding.UTF8);
			}
		}

		private void mnuExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Validation
		private void mnuValidate_Click(object sender, EventArgs e)
		{
			ArrayList errorData;
			this.tedForm.Validate(out errorData);
			// The stored list is replaced before the rows are rebuilt, which keeps both in step.
			this.errors = errorData;
			this.lbErrors.Items.Clear();
			if (errorData.Count == 0)
			{
				this.lbErrors.Visible = false;
				MessageBox.Show(this, "Формулярът е попълнен правилно.", Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			foreach (TEDErrorData ed in errorData)
			{
				// Any level other than Warning is shown as an error.
				string level = ed.Level == (int)TEDErrorData.ErrorLevel.Warning ? "Предупреждение" : "Грешка";
				// An error on a section set itself has no SectionID and shows only the set's ID,
				// e.g. "Грешка (SS1): ...". A group error shows "S1 / G1". Multi-line messages are
				// joined with "; " so each one fits in a single row.
				string where = ed.SectionID != null ? ed.SectionID + " / " + ed.GroupID : ed.GroupID;
				this.lbErrors.Items.Add(level + " (" + where + "): " + ed.Message.Replace("\n", "; "));
			}
			this.lbErrors.Visible = true;
			// The first error is selected, and its group is focused, which may open its section of
			// a set.
			this.lbErrors.SelectedIndex = 0;
			this.tedForm.FocusGroup((TEDErrorData)errorData[0]);
		}

		private void lbErrors_DoubleClick(object sender, EventArgs e)
		{
			if (this.lbErrors.SelectedIndex >= 0)
				this.tedForm.FocusGroup((TEDErrorData)this.errors[this.lbErrors.SelectedIndex]);
		}
		#endregion

		#region Printing
		private void mnuPrintPreview_Click(object sender, EventArgs e)
		{
			// Showing the preview raises BeginPrint, then PrintPage until HasMorePages is false,
			// then EndPrint. The dialog is disposed once it closes.
			using (PrintPreviewDialog dlg = CreatePrintPreview())
				dlg.ShowDialog(this);
		}

		/// <summary>
		/// The print preview of the form's pages, not yet shown.
		/// </summary>
		public PrintPreviewDialog CreatePrintPreview()
		{
			PrintPreviewDialog dlg = new PrintPreviewDialog();
			// Mono's preview prints through the controller a document already has from an earlier
			// preview, so a new preview would get no pages: each one starts from a plain controller.
			this.printDocument.PrintController = new StandardPrintController();
			dlg.Document = this.printDocument;
			dlg.Text = "Преглед за печат";
			dlg.Width = 800;
			dlg.Height = 700;
			return dlg;
		}

		private void printDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			this.tedForm.StartPrint();
		}

		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			// TEDForm keeps its print position between calls. StartPrint resets that position for
			// each new run.
			e.HasMorePages = this.tedForm.PrintPage(e.Graphics, e.MarginBounds);
		}

		private void printDocument_EndPrint(object sender, PrintEventArgs e)
		{
			// This frees the copies made for printing the sections of sets.
			this.tedForm.EndPrint();
		}
		#endregion

		private void mnuSend_Click(object sender, EventArgs e)
		{
			SendForm.Send(this, this.tedForm.GetXml());
		}
	}
}
