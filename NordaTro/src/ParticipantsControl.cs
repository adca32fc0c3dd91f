/*
 * Edits a list of participant names as numbered TextField rows, stacked in a panel under a title,
 * with an Add button placed below them. SetData reads a "_participants" XML fragment of
 * participant elements with a name attribute into rows, and GetData writes the non-empty rows back
 * into the same shape. ControlLoad measures the title with the Graphics given to the constructor
 * and records where the panel starts. LoadParticipantsControls then stacks the rows, places the
 * button and sets ControlHeight. Each row carries a random hex tag, and its ErrorProviderControl
 * is registered in errProviders under tag plus "_TEXT", which is how a row's providers are found
 * again when it is deleted.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro
{
	/// <summary>
	/// Summary description for ParticipantsControl.
	/// </summary>
    public class ParticipantsControl : BaseControl
    {
        Label lblTitle;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Kept only to measure the title text in ControlLoad.
        /// </summary>
        private Graphics g;
        /// <summary>
        /// Top of the participants panel. It stays 0 until ControlLoad sets it below the title, so
        /// earlier layouts place the panel at the top.
        /// </summary>
        private int partPanelY = 0;
        Panel pnlParticipants;
        ArrayList arrParticipants = new ArrayList();
        private Button btnAdd;
        private bool isRequired = false;

		public ParticipantsControl(Graphics g, Hashtable htProperties, Hashtable htFields)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.g = g;
            SetProperties(htProperties);
		}

        /// <summary>
        /// Keys that are missing leave the defaults in place, and Required counts only when its
        /// string value is exactly "1".
        /// </summary>
        private void SetProperties(Hashtable htProperties)
        {
            if (htProperties.ContainsKey("Title"))
                lblTitle.Text = htProperties["Title"].ToString();
            if (htProperties.ContainsKey("Required") && htProperties["Required"].ToString() == "1")
                this.isRequired = true;
        }

        /// <summary>
        /// Rebuilds the panel from arrParticipants and renumbers the rows from 1. Clear does not
        /// dispose the rows, so the same TextField objects are added back. For example, three rows
        /// 25 high are placed at 0, 25 and 50, and the panel becomes 75 high. The button then goes
        /// at partPanelY + 85, and ControlHeight ends 10 pixels below the button.
        /// </summary>
        private void LoadParticipantsControls()
        {
            pnlParticipants.SuspendLayout();

            pnlParticipants.Controls.Clear();

            int i = 1;
            int locY = 0;

            foreach (TextField part in arrParticipants)
            {
                pnlParticipants.Controls.Add(part);
                //Панела е винаги отгоре
                pnlParticipants.Controls.SetChildIndex(part, 0);
                part.Number = i.ToString();
                part.Location = new Point(0, locY);
                locY += part.Height;
                i++;
            }

            pnlParticipants.Height = locY;
            pnlParticipants.Location = new Point(20, this.partPanelY);
            pnlParticipants.ResumeLayout();

            ControlHeight = this.partPanelY + pnlParticipants.Height + 10;
            btnAdd.Location = new Point(20, ControlHeight);
            ControlHeight = ControlHeight + btnAdd.Height + 10;
        }

        /// <summary>
        /// Appends a row and its validator but does not show it; the caller has to call ReloadAll.
        /// A null part gives the blank row created by the Add button. The tag is the hash of a new
        /// GUID string written in hex.
        /// </summary>
        private void AddParticipantsControl(string part)
        {
            string tag = Guid.NewGuid().ToString().GetHashCode().ToString("x");
            TextField t = new TextField();
            t.Tag = tag;
            t.OnDeleteEvent += new TextField.DeleteEvent(OnDeleteEvent);
            t.Value = part;

            arrParticipants.Add(t);

            ErrorProviderControl ep = new ErrorProviderControl(this, t);
            ep.FieldName = tag + "_TEXT";
            errProviders.Add(ep.FieldName, ep);
        }

        /// <summary>
        /// Builds each participant in its own XmlDocument so that SetAttribute escapes the name,
        /// for example "A &amp; B" is written with &amp;amp;. The fragments are concatenated with
        /// no root element, empty rows are skipped, and the result is an empty string when no row
        /// has a value.
        /// </summary>
        private string generateXML()
        {
            StringBuilder sb_InnerXml = new StringBuilder();
            XmlDocument xdoc;
            XmlElement element;
            
            foreach (TextField tf in arrParticipants)
            {
                if (tf.Value.Length > 0)
                {
                    xdoc = new XmlDocument();
                    xdoc.LoadXml("<participant />");
                    element = xdoc.DocumentElement;
                    element.SetAttribute("name", tf.Value);
                    

                    sb_InnerXml.Append(xdoc.InnerXml);
                }
            }
            return sb_InnerXml.ToString();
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
            // Detaches the Add button handler and the delete handler of every row that is still
            // listed.
            this.btnAdd.Click -= new EventHandler(btnAdd_Click);
            foreach(TextField tf in arrParticipants)
                tf.OnDeleteEvent -= new TextField.DeleteEvent(OnDeleteEvent);
            
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlParticipants = new System.Windows.Forms.Panel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 0;
            // 
            // pnlParticipants
            // 
            this.pnlParticipants.Location = new System.Drawing.Point(24, 232);
            this.pnlParticipants.Name = "pnlParticipants";
            this.pnlParticipants.Size = new System.Drawing.Size(832, 100);
            this.pnlParticipants.TabIndex = 3;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(8, 72);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Добави";
            this.btnAdd.Image = ResMan.GetImage("add.png");
            this.btnAdd.ImageAlign = ContentAlignment.BottomLeft; 
            this.btnAdd.TextAlign = ContentAlignment.MiddleRight; 
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            // 
            // ParticipantsControl
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.pnlParticipants);
            this.Name = "ParticipantsControl";
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.pnlParticipants, 0);
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.ResumeLayout(false);

        }

        override public Hashtable GetData()
        {
            Hashtable ht = new Hashtable();
            ht.Add("_participants", generateXML());
            return ht;
        }

        /// <summary>
        /// Wraps the stored fragment in a root element so it can be parsed. A missing key gives an
        /// empty root and no rows, but the layout is still reloaded. Parsed rows are appended to
        /// any rows already in the list. Setting XmlResolver to null stops external resources from
        /// being resolved during LoadXml.
        /// </summary>
        override public void SetData(Hashtable htData)
        {
            string xml = "";
            if (htData.ContainsKey("_participants"))
            {
                xml = Utils.EscapeXml(htData["_participants"].ToString());
            }
            xml = String.Format("<?xml version = '1.0' encoding = 'utf-8'?><root>{0}</root>", xml);
            
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            foreach (XmlElement part in doc.SelectNodes("root/participant"))
            {
                if (part != null)
                {
                    this.AddParticipantsControl(part.GetAttribute("name"));
                }
            }

            ReloadAll(new EventArgs());
        }

        /// <summary>
        /// Returns false if any provider fails, after every provider has both validated and shown
        /// its errors.
        /// </summary>
        override public bool ValidateData()
        {
            bool isValid = true;

            foreach (ErrorProviderControl ep in errProviders.Values)
            {
                //dont bail out, you need all messages
                if (!ep.Validate())
                    isValid = false;
            }

            //but this needs to run for all
            foreach (ErrorProviderControl ep in errProviders.Values)
                ep.SetErrors();

            return isValid;
        }


        /// <summary>
        /// Prints the title, then a rule under it, then one line per row with its number and value.
        /// The number column takes 5% of the inner width and the value column takes 95% minus two
        /// offsets. For example, a width of 600 with Offset 5 gives printW 590, xPart 29 and xVal
        /// 550. Each line advances by the taller of its two cells, and printing stops at the first
        /// clipped cell.
        /// </summary>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            //Print the title 
            int printW = width - 2 * Offset;
            // Reset before printing and passed by ref, so each PrintString call can report that it
            // ran out of space.
            IsClipped = false;

            PrintHeight = 0; //Will be calculated after every print. This cannot be done before the print actually comes in action
            int printed = Printing.PrintString(g, lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, printW, avHeight)
              , base.LabelFontBold, ref IsClipped);

            PrintHeight += printed;
            avHeight -= printed;

            if (!IsClipped)
            {
                g.DrawLine(new Pen(base.BorderColor, 1), p.X, p.Y + Offset + this.PrintHeight, p.X + width, p.Y + Offset + PrintHeight);

                int xPart = printW * 5 / 100;
                int xVal = printW * 95 / 100 - 2 * Offset;

                foreach (TextField c in arrParticipants)
                {
                    int printedPart = Printing.PrintString(g, c.Number, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, xPart, avHeight)
                                                                      , base.LabelFont, ref IsClipped);

                    int printedVal = Printing.PrintString(g, c.Value, new Rectangle(p.X + 2 * Offset + xPart, p.Y + Offset + PrintHeight, xVal, avHeight)
                                                                      , base.TextFont, true, ref IsClipped);

                    PrintHeight += Utils.Max(printedPart, printedVal);
                    avHeight -= Utils.Max(printedPart, printedVal);

                    if (IsClipped)
                        break;
                }
            }

            // The bottom margin is added only when something was printed, and the border starts at
            // topOffset rather than p.Y.
            PrintHeight += PrintHeight > 0 ? Offset : 0;
            //last thing is to print the rectangle around
            Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
        }

        /// <summary>
        /// Upon loading set the correct control size
        /// </summary>
        override public void ControlLoad()
        {
            // Places the bold title at y 20, measured with a maximum width of 700 and widened by
            // 20. The panel is started right below the title. After LoadParticipantsControls has
            // added the rows and the button, 10 more pixels are added as a bottom margin.
            ControlHeight = 20;
            int maxwidth = 700;

            Font f = new Font(this.Font, FontStyle.Bold);
            Font fEx = new Font(this.Font, FontStyle.Italic);
            //used for the header
            SizeF sf = g.MeasureString(lblTitle.Text, f, maxwidth);
            lblTitle.Font = f;
            lblTitle.Size = new Size((int)sf.Width + 20, (int)sf.Height);
            lblTitle.Location = new Point(20, ControlHeight);
            ControlHeight += lblTitle.Height;

            pnlParticipants.Width = maxwidth;
            partPanelY = ControlHeight;

            LoadParticipantsControls();

            ControlHeight += 10;

            base.BaseDraw();
        }

        /// <summary>
        /// To be overriden by all controls to set the proper focus
        /// </summary>
        override public void SetFocus()
        {
            // Focuses the Add button when there are no rows, otherwise the last row, which is the
            // newest one after Add.
            if (arrParticipants.Count == 0)
                btnAdd.Focus();
            else
                ((TextField)arrParticipants[arrParticipants.Count-1]).Focus();
        }

        /// <summary>
        /// Relayouts the rows. Unless the control is data-only, it expects Parent to be a Panel and
        /// sets that panel's height to ControlHeight before adding the extra 10-pixel margin, then
        /// redraws and raises the resize.
        /// </summary>
        private void ReloadAll(EventArgs e)
        {
            LoadParticipantsControls();

            if (!base.DataOnly)
            {
                //adjust the control of the parent panel
                ((Panel)Parent).Height = ControlHeight;
                //reload those controls who needs to resize
                ControlHeight += 10;

                base.BaseDraw();
                base.ControlResize(e);
            }
            
        }

        #region EVENTS
        /// <summary>
        /// Adds one blank row and relayouts, which also renumbers the rows.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            AddParticipantsControl(null);
            ReloadAll(e);
        }

        /// <summary>
        /// source has to be a TextField in arrParticipants. The row's provider keys are collected
        /// first and removed afterwards, so the key collection is not changed while it is being
        /// enumerated. The reload renumbers the remaining rows.
        /// </summary>
        void OnDeleteEvent(object source, EventArgs e)
        {
            TextField tf = (TextField)source;
            int position = arrParticipants.IndexOf(tf);

            arrParticipants.RemoveAt(position) ;
            ArrayList rem = new ArrayList();

            foreach (string key in errProviders.Keys)
                if (key.StartsWith(tf.Tag.ToString() + "_TEXT"))
                    rem.Add(key);

            foreach(string s in rem)
                errProviders.Remove(s);


            ReloadAll(e);
        }

		#endregion
	}
}
