/*
 * Shows one editable code row: a main code with its description label, a comma-separated list of
 * secondary codes, an edit button that opens SCPVPicker, and a delete button. The constructor
 * receives three lookup lists. mcpvs and mcpvsDesc are read as parallel lists, where a description
 * sits at the same index as its code. scpvs holds the secondary codes, which are matched in upper
 * case. Each text box sends OnFormCanClose(false) when it gets focus and sends
 * OnFormCanClose(true) from its Leave handler once the content is empty, valid or corrected.
 * Deleting a row and leaving a filled main code are reported to the host through OnDeleteEvent and
 * OnValueEnterEvent.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// Summary description for CPV.
	/// </summary>
	public class CPV : UserControl
	{
		private System.Windows.Forms.TextBox txtMCPV;
		private System.Windows.Forms.Label lblMCPVDesc;
		private System.Windows.Forms.TextBox txtSCPV;
		private System.Windows.Forms.Button btnSCPV;
		private System.Windows.Forms.Button btnDelCPV;

        private System.Windows.Forms.ToolTip ttEdit;
        private System.Windows.Forms.ToolTip ttDelete;

        /// <summary>
        /// Lookup lists for validation. The empty instances are replaced in the constructor by the
        /// caller's list references, so the caller's later changes to those lists are seen here. A
        /// description in mcpvsDesc must sit at the same index as its code in mcpvs.
        /// </summary>
        private ArrayList mcpvs = new ArrayList();
        private ArrayList mcpvsDesc = new ArrayList();
        private ArrayList scpvs = new ArrayList();

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent has to run first because it creates the buttons and tooltips that
        /// are styled below. The Click handlers are attached inside InitializeComponent, while the
        /// focus and leave handlers are attached here.
        /// </summary>
        public CPV(ArrayList mcpvs, ArrayList mcpvsDesc, ArrayList scpvs)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
            btnSCPV.BackColor = System.Drawing.SystemColors.Control;
            btnSCPV.Image = ResMan.GetImage("scroll_edit.png");
            btnSCPV.ImageAlign = ContentAlignment.MiddleCenter;
            ttEdit.SetToolTip(btnSCPV, "Редактиране на допълнителни кодове по ОТР");

            btnDelCPV.BackColor = System.Drawing.SystemColors.Control;
            btnDelCPV.Image = ResMan.GetImage("garbage16x16.png");
            btnDelCPV.ImageAlign = ContentAlignment.MiddleCenter;
            ttDelete.SetToolTip(btnDelCPV, "Изтриване на ред");

            txtMCPV.GotFocus += new EventHandler(txtMCPV_GotFocus);
            txtMCPV.Leave += new EventHandler(txtMCPV_Leave);

            txtSCPV.GotFocus += new EventHandler(txtSCPV_GotFocus);
            txtSCPV.Enter += new EventHandler(txtSCPV_Enter);
            txtSCPV.Leave += new EventHandler(txtSCPV_Leave);

            this.mcpvs = mcpvs;
            this.mcpvsDesc = mcpvsDesc;
            this.scpvs = scpvs;
		}

        #region PROPERTIES
        /// <summary>
        /// Setting this only replaces the text. Neither the description nor the validation is
        /// updated until the box raises Leave.
        /// </summary>
        public string MCPV
        {
            get{ return txtMCPV.Text; }
            set{ txtMCPV.Text = value; }
        }
        public string MCPVDescription
        {
            get { return lblMCPVDesc.Text; }
            set { lblMCPVDesc.Text = value; }
        }
        public string SCPV
        {
            get { return txtSCPV.Text;}
            set { txtSCPV.Text = value; }
        }
        #endregion
        /// <summary>
        /// Write-only. Passing false hides the delete button, so the row cannot be removed from
        /// this control.
        /// </summary>
        public bool HasDelete
        {
            set { btnDelCPV.Visible = value;}
        }

        #region METHODS

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }

            // Handlers are detached with new delegate instances, which match the attached ones
            // because delegates compare by target and method.
            this.btnSCPV.Click -= new EventHandler(btnSCPV_Click);
            this.btnDelCPV.Click -= new EventHandler(btnDelCPV_Click);

            txtMCPV.GotFocus -= new EventHandler(txtMCPV_GotFocus);
            txtMCPV.Leave -= new EventHandler(txtMCPV_Leave);

            txtSCPV.GotFocus -= new EventHandler(txtSCPV_GotFocus);
            txtSCPV.Enter -= new EventHandler(txtSCPV_Enter);
            txtSCPV.Leave -= new EventHandler(txtSCPV_Leave);

            // The null checks and the reset to null keep a second Dispose call from touching the
            // tooltips again.
            if (ttEdit != null)
            {
                ttEdit.RemoveAll();
                ttEdit.Dispose();
                ttEdit = null;
            }
            if (ttDelete != null)
            {
                ttDelete.RemoveAll();
                ttDelete.Dispose();
                ttDelete = null;
            }

            base.Dispose( disposing );

		}
        #endregion
        #region EVENTS

        /// <summary>
        /// OnDeleteEvent only forwards the click; the host has to remove the row itself.
        /// </summary>
        public delegate void DeleteEvent(object source, EventArgs e);
        public event DeleteEvent OnDeleteEvent;

        /// <summary>
        /// Raised after the main box is left with non-empty text, whether or not the code was valid
        /// or was then cleared.
        /// </summary>
        public delegate void ValueEnterEvent(object source, EventArgs e);
        public event ValueEnterEvent OnValueEnterEvent;

        /// <summary>
        /// The host receives a CPVEventArgs holding the can-close flag each time either box gains
        /// focus or passes validation.
        /// </summary>
        public delegate void FormCanCloseEvent(object source, CPVEventArgs e);
        public event FormCanCloseEvent OnFormCanClose;
        #endregion
        /// <summary>
        /// When the main code is empty, shows the resource warning, returns focus to the main box
        /// and returns false. Used as a guard before secondary codes can be picked or entered.
        /// </summary>
        bool checkEmptyMCPV()
        {
            if (txtMCPV.Text.Length == 0)
            {
                TELVEVEL.Common.MessageBoxEx.Show(ResMan.GetString("errCtrlCPVNoCodes"), "",
                    MessageBoxIcon.Warning, MessageBoxButtons.OK);
                txtMCPV.Focus();
                return false;
            }
            return true;
        }
        #region EVENTS

        /// <summary>
        /// Opens the picker with the current secondary text and a caption built as "code:
        /// description". After the modal dialog closes, and only if the picker reports a selection,
        /// the text is rebuilt from the picked items by keeping the part before each first colon.
        /// For example, items "A1: foo" and "B2: bar" become "A1, B2".
        /// </summary>
        private void btnSCPV_Click(object sender, EventArgs e)
        {
            if (checkEmptyMCPV())
            {
                string mcpvSel = txtMCPV.Text + ": " + lblMCPVDesc.Text;
                SCPVPicker scpv = new SCPVPicker(txtSCPV.Text, mcpvSel);
                scpv.ShowDialog();

                if (scpv.isSelected)
                {
                    string v = "";
                    string l = "";
                    for (int i = 0; i < scpv.lbSelect.Items.Count; i++)
                    {
                        if (i > 0)
                            v += ", ";
                        
                        l = scpv.lbSelect.Items[i].ToString();
                        v += l.Substring(0, l.IndexOf(":"));
                    }

                    txtSCPV.Text = v;
                }
            }
        }

        /// <summary>
        /// No-op when nothing is subscribed.
        /// </summary>
        private void btnDelCPV_Click(object sender, EventArgs e)
        {
            if(OnDeleteEvent != null)
                OnDeleteEvent(this, e);
        }

        /// <summary>
        /// Entering either box marks the form as not closable until the matching Leave handler
        /// confirms the content.
        /// </summary>
        private void txtSCPV_GotFocus(object sender, EventArgs e)
        {
            SetFormCanClose(false);
        }

        private void txtMCPV_GotFocus(object sender, EventArgs e)
        {
            SetFormCanClose(false);
        }

        /// <summary>
        /// Empty text allows closing. A code missing from mcpvs (exact, case-sensitive match)
        /// triggers a yes/no prompt: Yes clears the code and its description, and No keeps the text
        /// and sends no can-close signal, so the earlier false still stands. A known code gets its
        /// description and allows closing.
        /// </summary>
        private void txtMCPV_Leave(object sender, System.EventArgs e)
        {
            if (txtMCPV.Text.Length > 0)
            {
                if (!mcpvs.Contains(txtMCPV.Text))
                {
                    if (TELVEVEL.Common.MessageBoxEx.Show("Невалиден код!\nЖелаете ли да бъде изтрит?", "",
                        MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        txtMCPV.Text = "";
                        lblMCPVDesc.Text = "";
                    }
                }
                else
                {
                    // Looks up the description by the code's position. For example, with mcpvs
                    // ["X","Y"] and mcpvsDesc ["dx","dy"], the code "Y" gives index 1, so "dy" is
                    // shown.
                    lblMCPVDesc.Text = mcpvsDesc[mcpvs.IndexOf(txtMCPV.Text)].ToString();
                    SetFormCanClose(true);
                }
                if(OnValueEnterEvent != null)
                    OnValueEnterEvent(this, e);
            }
            else
            {
                SetFormCanClose(true);
            }
            if(txtMCPV.Text.Length > 0)
                if (mcpvs.Contains(txtMCPV.Text))
                {
                    SetFormCanClose(true);
                }

        }

        /// <summary>
        /// Splits on commas, trims each piece and drops blank pieces. Each remaining code is then
        /// sorted into one of three groups. Codes not found in scpvs in upper case are invalid and
        /// keep their typed form. The first occurrence of a valid code goes to trim in upper case.
        /// Later repeats go to duplicates. For example, with scpvs holding A1 and B2, "a1, B2,,x9,
        /// A1" gives trim [A1, B2], invalid [x9] and duplicates [A1]. A Yes to either prompt
        /// rewrites the text as "A1, B2", which drops both the invalid codes and the repeats.
        /// </summary>
        private void txtSCPV_Leave(object sender, System.EventArgs e)
        {
            if (txtSCPV.Text.Trim().Length > 0)
            {
                string[] split = txtSCPV.Text.Split(new Char[]{','});
                ArrayList untrim = new ArrayList();
                ArrayList invalid = new ArrayList();
                ArrayList trim = new ArrayList();
                ArrayList duplicates = new ArrayList();

                foreach (string s in split)
                {
                    if (!s.Trim().Equals(""))
                    {
                        untrim.Add(s.Trim());
                    }
                }

                string str;
                foreach (object o in untrim)
                {
                    str = o.ToString();
                    if (!scpvs.Contains(str.ToUpper()))
                    {
                        invalid.Add(str);
                    }
                    else
                    {
                        if (!trim.Contains(str.ToUpper()))
                        {
                            trim.Add(str.ToUpper());
                            SetFormCanClose(true);
                        }
                        else
                        {
                            duplicates.Add(str.ToUpper());
                        }
                    }
                }

                // msg is reused by the invalid-code prompt and then the duplicate prompt, and each
                // branch overwrites it.
                string msg = "";
                if (invalid.Count > 0)
                {
                    if(invalid.Count == 1)
                        msg = "Следният код: " + invalid[0] + " е невалиден!\nЖелаете ли да бъде изтрит?";
                    else
                        msg = "Следните кодове: " + Utils.JoinArrayList(invalid, ", ") +
                            " са невалидни!\nЖелаете ли да бъдат изтрити?";

                    if (TELVEVEL.Common.MessageBoxEx.Show(msg, "", 
                        MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        txtSCPV.Text = Utils.JoinArrayList(trim, ", ");
                        SetFormCanClose(true);
                    }
                }
                if (duplicates.Count > 0)
                {
                    if(duplicates.Count == 1)
                        msg = "Следният код: " + duplicates[0] + " се повтаря!\nЖелаете ли повторението да бъде изтрито?";
                    else
                        msg = "Следните кодове: " + Utils.JoinArrayList(duplicates, ", ") +
                            " се повтарят!\nЖелаете ли повторенията да бъдат изтрити?";

                    if (TELVEVEL.Common.MessageBoxEx.Show(msg, "", 
                        MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        txtSCPV.Text = Utils.JoinArrayList(trim, ", ");
                        SetFormCanClose(true);
                    }
                }
                // With no problems found, the text is still normalized to the upper-case list
                // joined by ", ".
                if (invalid.Count == 0 && duplicates.Count == 0)
                {
                    txtSCPV.Text = Utils.JoinArrayList(trim, ", ");
                    SetFormCanClose(true);
                }
            }
            else
            {
                SetFormCanClose(true);
            }
        }

        /// <summary>
        /// Entering the secondary box while the main code is empty shows the warning and moves
        /// focus back to the main box.
        /// </summary>
        private void txtSCPV_Enter(object sender, System.EventArgs e)
        {
            checkEmptyMCPV();
        }

        #endregion
        #region HELPER
        /// <summary>
        /// Creates a fresh CPVEventArgs for each notification and does nothing without a
        /// subscriber.
        /// </summary>
        private void SetFormCanClose(bool canClose)
        {
            if(OnFormCanClose != null)
                OnFormCanClose(this, new CPVEventArgs(canClose));
        }
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtMCPV = new System.Windows.Forms.TextBox();
            this.lblMCPVDesc = new System.Windows.Forms.Label();
            this.txtSCPV = new System.Windows.Forms.TextBox();
            this.btnSCPV = new System.Windows.Forms.Button();
            this.btnDelCPV = new System.Windows.Forms.Button();
            this.ttEdit = new System.Windows.Forms.ToolTip(this.components);
            this.ttDelete = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // txtMCPV
            // 
            this.txtMCPV.BackColor = System.Drawing.Color.White;
            this.txtMCPV.Location = new System.Drawing.Point(0, 0);
            this.txtMCPV.MaxLength = 8;
            this.txtMCPV.Name = "txtMCPV";
            this.txtMCPV.ReadOnly = true;
            this.txtMCPV.Size = new System.Drawing.Size(60, 20);
            this.txtMCPV.TabIndex = 0;
            // 
            // lblMCPVDesc
            // 
            this.lblMCPVDesc.Location = new System.Drawing.Point(66, 2);
            this.lblMCPVDesc.Name = "lblMCPVDesc";
            this.lblMCPVDesc.Size = new System.Drawing.Size(300, 16);
            this.lblMCPVDesc.TabIndex = 1;
            // 
            // txtSCPV
            // 
            this.txtSCPV.BackColor = System.Drawing.Color.White;
            this.txtSCPV.Location = new System.Drawing.Point(372, 0);
            this.txtSCPV.Name = "txtSCPV";
            this.txtSCPV.ReadOnly = true;
            this.txtSCPV.Size = new System.Drawing.Size(200, 20);
            this.txtSCPV.TabIndex = 2;
            // 
            // btnSCPV
            // 
            this.btnSCPV.Location = new System.Drawing.Point(578, 0);
            this.btnSCPV.Name = "btnSCPV";
            this.btnSCPV.Size = new System.Drawing.Size(20, 20);
            this.btnSCPV.TabIndex = 3;
            this.btnSCPV.UseVisualStyleBackColor = true;
            this.btnSCPV.Click += new System.EventHandler(this.btnSCPV_Click);
            // 
            // btnDelCPV
            // 
            this.btnDelCPV.Location = new System.Drawing.Point(613, 0);
            this.btnDelCPV.Name = "btnDelCPV";
            this.btnDelCPV.Size = new System.Drawing.Size(20, 20);
            this.btnDelCPV.TabIndex = 4;
            this.btnDelCPV.UseVisualStyleBackColor = true;
            this.btnDelCPV.Click += new System.EventHandler(this.btnDelCPV_Click);
            // 
            // CPV
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnDelCPV);
            this.Controls.Add(this.btnSCPV);
            this.Controls.Add(this.txtSCPV);
            this.Controls.Add(this.txtMCPV);
            this.Controls.Add(this.lblMCPVDesc);
            this.Name = "CPV";
            this.Size = new System.Drawing.Size(665, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
