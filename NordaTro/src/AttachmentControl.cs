using System;
using System.Resources;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Text;
using System.Xml;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using TELVEVEL.Common;
using NordaTro.CustomControls; 

namespace NordaTro
{
	public class AttachmentControl : NordaTro.BaseControl
	{
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.ListView lvSections;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.ColumnHeader hdrFileName;
		private System.Windows.Forms.ColumnHeader hdrFileSize;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.OpenFileDialog openFile;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.SaveFileDialog saveFile;
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Holds the FileItem entries; the list view is always rebuilt from this list, never edited
		/// directly.
		/// </summary>
		private ArrayList arrFiles = new ArrayList();
		/// <summary>
		/// Maximum number of files before Add is disabled; it stays 1 when the "Files" property is
		/// missing or does not parse as an integer.
		/// </summary>
		private int filesLimit = 1;
		/// <summary>
		/// Set to false by DisableControls so that selecting an item no longer re-enables Delete.
		/// </summary>
		private bool ctrlEnabled = true;

		private Graphics g; // screen graphics
        private LinkLabel lblTitle;

		public AttachmentControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			this.g = g;
			SetProperties(htProperties);
		}


		private void SetProperties(Hashtable htProperties)
		{
			if (htProperties.ContainsKey("Files"))
			{
				try { filesLimit = Int32.Parse(htProperties["Files"].ToString()); }
				catch {}
			}
		}

		/// <summary>
		/// Converts bytes to megabytes with two decimals, e.g. 1572864 bytes / 1048576 = 1.5, shown
		/// as "1.5" in the size column.
		/// </summary>
		private decimal getMBytes(long bytes)
		{
			decimal mb = (decimal)bytes / (1024 * 1024);
			
			return Math.Round(mb, 2);
		}

		// Load Section Files
		private void LoadFilesSelector()
		{
			// The items themselves are re-added, so Remove in btnDelete_Click can find them by
			// reference.
			lvSections.Items.Clear();
			lvSections.BeginUpdate();
			foreach (FileItem item in arrFiles)
			{
				lvSections.Items.Add(item);
				item.SubItems.Add( getMBytes(item.Size).ToString() );
			}				
			lvSections.EndUpdate();
            // The rebuild loses the selection, so Save and Delete start disabled until the user
            // selects an item again; with filesLimit 1 and one file, Add is disabled too.
            btnSave.Enabled = false;
			btnDelete.Enabled = false;
			btnAdd.Enabled = (lvSections.Items.Count < filesLimit);
		}

		private string generateXML()
		{
			StringBuilder sb = new StringBuilder();
			int iKey = 1;
			string text;
			foreach (FileItem item in arrFiles)
			{   
				try
				{
				    text = ""; 
					sb.Append(string.Format("<file key=\"{0}\">", iKey));

					// Items restored by SetData are written from their in-memory bytes, with the
					// stored name and size.
					if ((item.Data != null) && (item.Data.Length > 0))
					{
						text = Convert.ToBase64String(item.Data);
						sb.Append(string.Format("<name>{0}</name>", item.FileName));
						sb.Append(string.Format("<size>{0}</size>", item.Size));
						sb.Append(string.Format("<data>{0}</data>",	text));
					}
					else
					{
						// Items added through the dialog hold the full path in Text, so the file
						// is read from disk here, at serialization time, and only its bare name
						// goes into the XML.
						FileInfo info = new FileInfo(item.Text);
						using (FileStream f = info.OpenRead())
						{
						    BinaryReader Reader = new BinaryReader(f);
							byte[] bytes = Reader.ReadBytes((int)info.Length);							
							text = Convert.ToBase64String(bytes);
							Reader.Close();
						}
						sb.Append(string.Format("<name>{0}</name>", info.Name));
						sb.Append(string.Format("<size>{0}</size>", info.Length));
						sb.Append(string.Format("<data>{0}</data>",	text));
					}

					sb.Append(@"</file>");
					iKey++;
				}
				catch {}
			}
			return sb.ToString();
		}

		public bool HasAttchments()
		{
			return (lvSections.Items.Count > 0);
		}

		/// <summary>
		/// With no files the whole control is disabled; otherwise the list stays usable so a file
		/// can still be selected and saved, but nothing can be added or removed.
		/// </summary>
		public void DisableControls()
		{
			if (lvSections.Items.Count == 0)
			{
				Enabled = false;
			}
			else
			{
				btnAdd.Enabled = false;
				btnDelete.Enabled = false;
				ctrlEnabled = false;
			}
		}

		public override Hashtable GetData()
		{
			Hashtable htData = new Hashtable();
			htData.Add("_attachments", generateXML());
			return htData;
		}

		public override void SetData(Hashtable htData)
		{
			string xml = "";
			if (htData.ContainsKey("_attachments"))
			{
				xml = htData["_attachments"].ToString();
			}
		
			xml = string.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", xml);

			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			lvSections.Items.Clear();
			arrFiles.Clear();
			foreach(XmlElement file in document.SelectNodes("root/file"))
			{
				if (file != null)
				{	
					XmlElement name = (XmlElement)file.SelectSingleNode("name");
					XmlElement size = (XmlElement)file.SelectSingleNode("size");
					XmlElement data = (XmlElement)file.SelectSingleNode("data");

					FileItem item = new FileItem(name.InnerText, long.Parse(size.InnerText));
					item.Data = Convert.FromBase64String(data.InnerText);
					
					// arrFiles is cleared first, so calling SetData again replaces the files.
					arrFiles.Add(item);
				}
			}
				
			LoadFilesSelector();
		}

		/// <summary>
		/// Stacks the bold title at y=20 and the list below it, with the button panel to the right
		/// of the list; e.g. a 24-pixel title puts the list at 54, and the 88-pixel list ends
		/// ControlHeight at 54 + 88 + 10 + 20 = 172.
		/// </summary>
		public override void ControlLoad()
		{
			ControlHeight = 20;

			Font f = new Font(this.Font, FontStyle.Bold);
            lblTitle.Font = f;
            // Measured with the screen Graphics passed to the constructor; 10 pixels are added to
            // the width to leave some slack around the text.
            SizeF lblSize = g.MeasureString(lblTitle.Text, f);

            lblTitle.Location = new Point(20, ControlHeight);
            lblTitle.Size = new Size((int)(lblSize.Width + 10), (int)lblSize.Height);
            ControlHeight = ControlHeight + lblTitle.Height + 10;

			lvSections.Location = new Point(20, ControlHeight);
			pnlButtons.Location = new Point(20 + lvSections.Width, ControlHeight);
			ControlHeight+= lvSections.Height + 10;
			ControlHeight+= 20;
            
			BaseDraw();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				if (components != null) 
				{
					components.Dispose();
				}
			}

            // Unhooks the click handlers wired in InitializeComponent; removing a new delegate
            // works because delegates with the same target and method compare equal.
            btnAdd.Click -= new EventHandler(btnAdd_Click);
            btnDelete.Click -= new EventHandler(btnDelete_Click);
            btnSave.Click -= new EventHandler(btnSave_Click);

            base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AttachmentControl));
            this.openFile = new System.Windows.Forms.OpenFileDialog();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lvSections = new System.Windows.Forms.ListView();
            this.hdrFileName = new System.Windows.Forms.ColumnHeader();
            this.hdrFileSize = new System.Windows.Forms.ColumnHeader();
            this.btnDelete = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.saveFile = new System.Windows.Forms.SaveFileDialog();
            this.lblTitle = new System.Windows.Forms.LinkLabel();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Name = "pnlControlPanel";
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAdd.Location = new System.Drawing.Point(16, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(104, 23);
            this.btnAdd.TabIndex = 14;
            this.btnAdd.Text = "Добави файл";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lvSections
            // 
            this.lvSections.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrFileName,
            this.hdrFileSize});
            this.lvSections.FullRowSelect = true;
            this.lvSections.Location = new System.Drawing.Point(8, 208);
            this.lvSections.Name = "lvSections";
            this.lvSections.Size = new System.Drawing.Size(504, 88);
            this.lvSections.TabIndex = 15;
            this.lvSections.View = System.Windows.Forms.View.Details;
            this.lvSections.SelectedIndexChanged += new System.EventHandler(this.lvSections_SelectedIndexChanged);
            // 
            // hdrFileName
            // 
            this.hdrFileName.Text = "Файл";
            this.hdrFileName.Width = 400;
            // 
            // hdrFileSize
            // 
            this.hdrFileSize.Text = "Размер, МБ";
            this.hdrFileSize.Width = 100;
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.SystemColors.Control;
            this.btnDelete.Enabled = false;
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnDelete.Location = new System.Drawing.Point(16, 32);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(104, 23);
            this.btnDelete.TabIndex = 16;
            this.btnDelete.Text = "Изтрий файл";
            this.btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Controls.Add(this.btnAdd);
            this.pnlButtons.Controls.Add(this.btnDelete);
            this.pnlButtons.Location = new System.Drawing.Point(520, 208);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(136, 88);
            this.pnlButtons.TabIndex = 17;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.Control;
            this.btnSave.Enabled = false;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnSave.Location = new System.Drawing.Point(16, 64);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(104, 23);
            this.btnSave.TabIndex = 17;
            this.btnSave.Text = "Запази файл";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.LinkArea = new System.Windows.Forms.LinkArea(55, 7);
            this.lblTitle.Location = new System.Drawing.Point(16, 168);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(464, 24);
            this.lblTitle.TabIndex = 18;
            this.lblTitle.TabStop = true;
            this.lblTitle.Text = "Приложение за предварителен контрол (съгласно утвърден образец)";
            this.lblTitle.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblTitle_LinkClicked);
            // 
            // AttachmentControl
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.lvSections);
            this.Name = "AttachmentControl";
            this.Size = new System.Drawing.Size(850, 320);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lvSections, 0);
            this.Controls.SetChildIndex(this.pnlButtons, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (openFile.ShowDialog() == DialogResult.OK)
			{
				FileInfo info = new FileInfo(openFile.FileName);
				// Only the path and the current length are kept; the file contents are read later,
				// in generateXML.
				FileItem item = new FileItem(openFile.FileName, info.Length);
				arrFiles.Add(item);
				LoadFilesSelector();
			}
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			// Relies on Delete being enabled only while an item is selected, see
			// lvSections_SelectedIndexChanged.
			FileItem item = (FileItem)lvSections.SelectedItems[0];
			arrFiles.Remove(item);
			LoadFilesSelector();
		}

		private void lvSections_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lvSections.SelectedItems.Count > 0)
			{
				FileItem item = (FileItem)lvSections.SelectedItems[0];
			    btnDelete.Enabled = ctrlEnabled;
                // Save is enabled only for items carrying bytes, that is, those restored through
                // SetData.
                btnSave.Enabled = (lvSections.SelectedItems.Count > 0) && (item.Data != null) && (item.Data.Length > 0);
			}
			else
			{
				btnDelete.Enabled = false;
                btnSave.Enabled = false;
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			FileItem item = (FileItem)lvSections.SelectedItems[0];

			// The stored name is suggested as the default file name in the dialog.
			saveFile.FileName = item.FileName;

			if (saveFile.ShowDialog() == DialogResult.OK)
			{
				Stream myStream;
				
				if ((myStream = saveFile.OpenFile()) != null)
				{
					myStream.Write(item.Data, 0, item.Data.Length);

					myStream.Close();
				}
			}
		}

        private void lblTitle_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("IExplore", "http://www.agency.example/fckedit2/user/File/bg/obraztzi/razpechatvane/3Annex_%20PK_20_2_2012.doc");
        }

	}

    /// <summary>
    /// A list view item that also carries its file data, so the list can hold these objects
    /// directly and a selected item can be cast back to reach its name, size and bytes.
    /// </summary>
    public class FileItem : System.Windows.Forms.ListViewItem
    {
        /// <summary>
        /// A full path for files added through the dialog, or a bare name for files restored from
        /// XML.
        /// </summary>
        public string FileName;
        public long Size;
        public byte[] Data;

        public FileItem(string name, long size)
        {
            FileName = name;
            Size = size;
            this.Text = FileName;
        }
    }
}
