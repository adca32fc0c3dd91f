/*
 * A form row that pairs an original date and time with a corrected date and time under a title,
 * which is either editable or shown as a read-only label. The constructor creates both date
 * pickers at runtime and moves the time boxes beside them, replacing the designer layout. Callers
 * read and write values through string properties, get printable text from the print properties
 * and check the row with IsEmpty, IsCorrect, IsEqual and IsTimeValid. ShowTime and RequireTime
 * decide whether time is shown and whether it must be filled. The delete button raises
 * OnDeleteEvent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TELVEVEL.Common;

namespace NordaTro.CustomControls
{
	public class DatesCorrection : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.ToolTip ttClear;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox txtTime;
		private System.Windows.Forms.Label lblHour;
		private System.Windows.Forms.TextBox txtTimeCorr;
		private System.Windows.Forms.Label lblHourCorr;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// date holds the original date and datecorr the corrected one; both are created in the
		/// constructor, not in InitializeComponent.
		/// </summary>
		private DateControl date; 
		private DateControl datecorr; 

		private System.Drawing.Graphics g;
		/// <summary>
		/// When true, IsEmpty ignores the title text.
		/// </summary>
		private bool isDefault = false;
		private bool showTime = true;
		private bool requireTime = false;

		/// <summary>
		/// Opaque value kept for callers through Key; nothing in this class reads it.
		/// </summary>
		private int key = 0;

		public DatesCorrection(System.Drawing.Graphics g,bool def)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.g = g;
			isDefault = def;

			date = new DateControl();
			date.TabStop = false;
			this.Controls.Add(date);
			// Index 0 moves the picker to the front of the z-order among the designer controls.
			this.Controls.SetChildIndex(date,0);

			datecorr = new DateControl();
			datecorr.TabStop = false;
			this.Controls.Add(datecorr);
			this.Controls.SetChildIndex(datecorr,0);

			// These positions override the designer ones: the date columns sit at x=280 and x=470,
			// with each time box 25 pixels below its date.
			date.Location = new System.Drawing.Point(280,0);
			datecorr.Location = new System.Drawing.Point(470,0);

			txtTime.Location = new System.Drawing.Point(280,25);
			lblHour.Location = new System.Drawing.Point(355,25);

			txtTimeCorr.Location = new System.Drawing.Point(470,25);
			lblHourCorr.Location = new System.Drawing.Point(545,25);

			// The button is set to 20x20 to fit the 16x16 icon, replacing the designer size of
			// 23x23.
			btnDelete.Image = Resources.ResMan.GetImage("garbage16x16.png"); 
			btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			btnDelete.Size = new System.Drawing.Size(20,20);

			ttClear.SetToolTip(btnDelete,"Изтриване на критерий");
		}

        #region Properties
        /// <summary>
        /// The setter writes both the text box and the label, so whichever one CanDelete shows has
        /// the same title; the getter always reads the text box.
        /// </summary>
        public string DatesText 
        {
            get 
            {
                return txtTitle.Text;
            }
            set 
            {
                txtTitle.Text = value;
                lblTitle.Text = value;
            }
        }

        
        public string Date1Value 
        {
            get 
            {
                return date.Value;
            }
            set 
            {
                date.Value = value;
            }
        }

        public string Time1Value 
        {
            get 
            {
                return txtTime.Text;
            }
            set 
            {
                txtTime.Text = value;
            }
        }

        /// <summary>
        /// Built from the date's print text, plus a second line when showTime is set: the time
        /// followed by "(час)", or an underscore placeholder when the time is empty. For example,
        /// time "10:30" adds "\n10:30 (час)".
        /// </summary>
        public string Date1PrintValue 
        {
            get 
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(date.PrintValue);
                if (showTime) 
                {
                    string str = (txtTime.Text.Length > 0 ? String.Format("{0} {1}",txtTime.Text,"(час)") : "_____ (час)");
                    sb.Append("\n");
                    sb.Append(str);
                }
                return sb.ToString();
            }
        }

        public string Date2Value 
        {
            get 
            {
                return datecorr.Value;
            }
            set 
            {
                datecorr.Value = value;
            }
        }

        public string Time2Value 
        {
            get 
            {
                return txtTimeCorr.Text;
            }
            set 
            {
                txtTimeCorr.Text = value;
            }
        }

        public string Date2PrintValue 
        {
            get 
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(datecorr.PrintValue);
                if (showTime) 
                {
                    string str = (txtTimeCorr.Text.Length > 0 ? String.Format("{0} {1}",txtTimeCorr.Text,"(час)") : "_____ (час)");
                    sb.Append("\n");
                    sb.Append(str);
                }
                return sb.ToString();
            }
        }

        public int Key 
        {
            get 
            {
                return key;
            }
            set 
            {
                key = value;
            }
        }

        /// <summary>
        /// Write-only. True shows the editable title and the delete button; false hides both and
        /// shows the read-only title label instead.
        /// </summary>
        public bool CanDelete 
        {
            set 
            {
                txtTitle.Enabled = value;
                txtTitle.Visible = value;
                lblTitle.Visible = !value;

                btnDelete.Visible = value;
                btnDelete.Enabled = value;
            }
        }

        /// <summary>
        /// Toggles both time boxes and their labels together; the stored flag also decides whether
        /// the print properties add a time line.
        /// </summary>
        public bool ShowTime 
        {
            get 
            {
                return showTime;
            }
            set 
            {
                txtTime.Visible = value;
                lblHour.Visible = value;
                txtTimeCorr.Visible = value;
                lblHourCorr.Visible = value;
                showTime = value;
            }
        }

        /// <summary>
        /// True makes IsCorrect demand both times and sets the showTime flag, so print values
        /// include time lines; it does not change control visibility.
        /// </summary>
        public bool RequireTime 
        {
            get 
            {
                return requireTime;
            }
            set 
            {
                requireTime = value;
                if (value) showTime = true;
            }
        }
        #endregion

        #region  Methods
        /// <summary>
        /// True only when both dates and both times are empty; the title must also be empty unless
        /// isDefault is set.
        /// </summary>
        public bool IsEmpty() 
        {
            if (isDefault) 
            {
                return (date.Value.Length==0 && datecorr.Value.Length==0 && txtTime.Text.Length==0 && txtTimeCorr.Text.Length == 0);
            } 
            else 
            {
                return (txtTitle.Text.Length==0 && date.Value.Length==0 && datecorr.Value.Length==0 && txtTime.Text.Length==0 && txtTimeCorr.Text.Length == 0);
            }
        }

        /// <summary>
        /// Title and both dates are always required; with requireTime, both times are required as
        /// well.
        /// </summary>
        public bool IsCorrect() 
        {
            if (requireTime) return (txtTitle.Text.Length>0 && date.Value.Length>0 && txtTime.Text.Length>0 && datecorr.Value.Length>0 && txtTimeCorr.Text.Length>0);
            else return (txtTitle.Text.Length>0 && date.Value.Length>0 && datecorr.Value.Length>0);
        }

        /// <summary>
        /// Only the date parts of DateValue are compared, while times are compared as exact
        /// strings, so "9:00" and "09:00" count as different.
        /// </summary>
        public bool IsEqual() 
        {
            return (IsCorrect() && date.DateValue.Date==datecorr.DateValue.Date && txtTime.Text==txtTimeCorr.Text);
        }

        public void SetInitialFocus() 
        {
            txtTitle.Focus();
        }

        //-------------Validations-----------------
        public bool IsTimeValid() 
        {
            // Blank or whitespace-only times pass. A non-empty time must satisfy
            // Validation.IsTime, which receives the untrimmed text; the first failure returns
            // false.
            if (txtTime.Text.Trim().Length>0) 
            {
                if (!Validation.IsTime(txtTime.Text)) return false;
            }
            if (txtTimeCorr.Text.Trim().Length>0) 
            {
                if (!Validation.IsTime(txtTimeCorr.Text)) return false;
            }
            return true;
        }
        #endregion

        #region Events
        public delegate void DeleteEvent(object source,EventArgs e);
        /// <summary>
        /// Raised by btnDelete_Click with this row as the source, so a handler can tell which row
        /// to remove, for example by its Key.
        /// </summary>
        public event DeleteEvent OnDeleteEvent;
        #endregion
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
            // Runs whether or not disposing is true. Because ttClear is set to null afterwards, a
            // second Dispose call skips the tooltip cleanup.
            btnDelete.Click -= new System.EventHandler(btnDelete_Click);
            if (ttClear != null) 
            {
                ttClear.RemoveAll();
                ttClear.Dispose();
                ttClear = null;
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
            this.btnDelete = new System.Windows.Forms.Button();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.ttClear = new System.Windows.Forms.ToolTip(this.components);
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.lblHour = new System.Windows.Forms.Label();
            this.lblHourCorr = new System.Windows.Forms.Label();
            this.txtTimeCorr = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(655, 15);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(23, 23);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(0, 0);
            this.txtTitle.Multiline = true;
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(264, 32);
            this.txtTitle.TabIndex = 7;
            this.txtTitle.Text = "";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(264, 32);
            this.lblTitle.TabIndex = 8;
            this.lblTitle.Visible = false;
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(272, 24);
            this.txtTime.MaxLength = 6;
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(72, 20);
            this.txtTime.TabIndex = 9;
            this.txtTime.Text = "";
            // 
            // lblHour
            // 
            this.lblHour.Location = new System.Drawing.Point(352, 24);
            this.lblHour.Name = "lblHour";
            this.lblHour.Size = new System.Drawing.Size(32, 20);
            this.lblHour.TabIndex = 10;
            this.lblHour.Text = "(час)";
            // 
            // lblHourCorr
            // 
            this.lblHourCorr.Location = new System.Drawing.Point(520, 24);
            this.lblHourCorr.Name = "lblHourCorr";
            this.lblHourCorr.Size = new System.Drawing.Size(32, 20);
            this.lblHourCorr.TabIndex = 12;
            this.lblHourCorr.Text = "(час)";
            // 
            // txtTimeCorr
            // 
            this.txtTimeCorr.Location = new System.Drawing.Point(440, 24);
            this.txtTimeCorr.MaxLength = 6;
            this.txtTimeCorr.Name = "txtTimeCorr";
            this.txtTimeCorr.Size = new System.Drawing.Size(72, 20);
            this.txtTimeCorr.TabIndex = 11;
            this.txtTimeCorr.Text = "";
            // 
            // DatesCorrection
            // 
            this.Controls.Add(this.lblHourCorr);
            this.Controls.Add(this.txtTimeCorr);
            this.Controls.Add(this.lblHour);
            this.Controls.Add(this.txtTime);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.btnDelete);
            this.Name = "DatesCorrection";
            this.Size = new System.Drawing.Size(680, 50);
            this.ResumeLayout(false);

		}
		#endregion

        private void btnDelete_Click(object sender, System.EventArgs e)
        {         
            // The null check covers the case of no subscribers.
            if (OnDeleteEvent != null) OnDeleteEvent(this, e);
        }
    }
}
