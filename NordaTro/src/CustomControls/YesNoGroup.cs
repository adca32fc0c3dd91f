/*
 * Provides a yes/no choice as two radio buttons with text labels and a small clear button. The
 * Value property maps the buttons' checked state to YesNo and back, and clearing unchecks both.
 * Each change to either radio button is passed on through OnChangeEvent.
 */
using System;
using System.Windows.Forms;
using System.Data;
using TELVEVEL.Common;
using System.Drawing;

namespace NordaTro.CustomControls {
    /// <summary>
    /// Pair of radio buttons with a clear button; when neither is checked, Value reads as
    /// NotSelected.
    /// </summary>
    public class YesNoGroup : System.Windows.Forms.UserControl {
        private System.Windows.Forms.RadioButton rbYes;
        private System.Windows.Forms.RadioButton rbNo;
        /// <summary>
        /// This tooltip is created in the constructor rather than in InitializeComponent and
        /// belongs to no container, which is why Dispose removes and disposes it itself.
        /// </summary>
        private System.Windows.Forms.ToolTip ttFilter;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Label lblYes;
        private System.Windows.Forms.Label lblNo;
        private System.ComponentModel.Container components = null;

        public delegate void ChangedEvent ( object source , System.EventArgs e );
        /// <summary>
        /// It fires on every CheckedChanged of either button, so switching from Yes to No raises it
        /// twice: once for the uncheck and once for the check.
        /// </summary>
        public event ChangedEvent OnChangeEvent;

        public YesNoGroup() : this(false) {
        }
        
        public YesNoGroup(bool hide) {
            InitializeComponent();
            // Only the No radio button is hidden; its label lblNo keeps its visibility.
            this.rbNo.Visible = !hide;
            this.btnClear.Image = TELVEVEL.Common.Resources.ResMan.GetImage("clear_7.png");
            this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnClear.BackColor = System.Drawing.SystemColors.Control;
            this.ttFilter = new ToolTip();
            ttFilter.SetToolTip(btnClear, TELVEVEL.Common.Resources.ResMan.GetString("clearText"));
        }

        /// <summary>
        /// Write-only: it shows or hides the clear button and offers no getter.
        /// </summary>
        public bool HasClear{
            set{
                this.btnClear.Visible = value;
            }
        }


        /// <summary>
        /// Applies only to the two labels, since the radio buttons themselves have no text.
        /// </summary>
        public Font TextFont{
            set{
                this.lblYes.Font = value;
                this.lblNo.Font = value;
            }            
        }
    
        
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            this.btnClear.Click -= new System.EventHandler(this.btnClear_Click);
            if (this.ttFilter != null)
            {
                this.ttFilter.RemoveAll();
                this.ttFilter.Dispose();
                this.ttFilter = null;
            }
            base.Dispose( disposing );
        }


        /// <summary>
        /// Setting NotSelected, or any value other than Yes or No, unchecks both buttons.
        /// </summary>
        public YesNo Value
        {
            get{
                // Yes is tested first, so it wins if both buttons ever read as checked.
                if (rbYes.Checked){
                return YesNo.Yes;}
                else if (rbNo.Checked){
                    return YesNo.No;}
                else {return YesNo.NotSelected;}
            }
            set{
                switch(value){
                    case YesNo.Yes:
                        // The two radio buttons share one parent container, so checking one
                        // automatically unchecks the other.
                        rbYes.Checked = true;
                        break;
                    case YesNo.No:
                        rbNo.Checked = true;
                        break;
                    default:
                        rbYes.Checked = false;
                        rbNo.Checked = false;
                        break;
                }
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbYes = new System.Windows.Forms.RadioButton();
            this.rbNo = new System.Windows.Forms.RadioButton();
            this.btnClear = new System.Windows.Forms.Button();
            this.lblYes = new System.Windows.Forms.Label();
            this.lblNo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // rbYes
            // 
            this.rbYes.Location = new System.Drawing.Point(24, 0);
            this.rbYes.Name = "rbYes";
            this.rbYes.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbYes.Size = new System.Drawing.Size(16, 16);
            this.rbYes.TabIndex = 1;
            this.rbYes.CheckedChanged += new System.EventHandler(this.rbYes_CheckedChanged);
            // 
            // rbNo
            // 
            this.rbNo.Location = new System.Drawing.Point(64, 0);
            this.rbNo.Name = "rbNo";
            this.rbNo.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbNo.Size = new System.Drawing.Size(16, 16);
            this.rbNo.TabIndex = 0;
            this.rbNo.CheckedChanged += new System.EventHandler(this.rbNo_CheckedChanged);
            // 
            // btnClear
            // 
            this.btnClear.BackColor = System.Drawing.SystemColors.Control;
            this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClear.Location = new System.Drawing.Point(88, 1);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(12, 12);
            this.btnClear.TabIndex = 2;
            this.btnClear.UseVisualStyleBackColor = false;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // lblYes
            // 
            this.lblYes.Location = new System.Drawing.Point(4, 0);
            this.lblYes.Name = "lblYes";
            this.lblYes.Size = new System.Drawing.Size(20, 16);
            this.lblYes.TabIndex = 3;
            this.lblYes.Text = "Да";
            // 
            // lblNo
            // 
            this.lblNo.Location = new System.Drawing.Point(44, 0);
            this.lblNo.Name = "lblNo";
            this.lblNo.Size = new System.Drawing.Size(20, 16);
            this.lblNo.TabIndex = 4;
            this.lblNo.Text = "Не";
            // 
            // YesNoGroup
            // 
            this.Controls.Add(this.lblNo);
            this.Controls.Add(this.lblYes);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.rbNo);
            this.Controls.Add(this.rbYes);
            this.Name = "YesNoGroup";
            this.Size = new System.Drawing.Size(84, 16);
            this.ResumeLayout(false);

        }
        #endregion

        

        public void showClearLink() { 
            // Widens the control from 84 to 104, so the clear button at x 88 with width 12 (ending
            // at 100) falls inside its bounds.
            this.Size = new System.Drawing.Size(104, 16);
        }

		/// <summary>
		/// Event for the clear button clicked on 
		/// </summary>
        private void btnClear_Click(object sender, System.EventArgs e) {
            // Unchecking raises CheckedChanged only for the button that was checked, so
            // OnChangeEvent fires once, or not at all if nothing was selected.
            this.rbNo.Checked = false;
            this.rbYes.Checked = false;
        }


		/// <summary>
		/// Event for the radio button check changed
		/// </summary>
        private void rbYes_CheckedChanged(object sender, System.EventArgs e)	{
			if (this.OnChangeEvent != null)
				this.OnChangeEvent(this, e);
		}


		/// <summary>
		/// Event for the radio button check changed
		/// </summary>
        private void rbNo_CheckedChanged(object sender, System.EventArgs e)	{
			if (this.OnChangeEvent != null)
				this.OnChangeEvent(this, e);
		}
    }



}
