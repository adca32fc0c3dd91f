namespace NordaTro {
    partial class SubcontractorsControl {
                private System.ComponentModel.IContainer components = null;

                protected override void Dispose(bool disposing) {
                        if (disposing) {
                                if (components != null) {
                                        components.Dispose();
                                }
                        }
                        btnAdd.Click -= new System.EventHandler(btnAdd_Click);
                        foreach (CustomControls.SubcontractorControl control in this.arrSC) {
                                control.OnDeleteEvent -= new CustomControls.SubcontractorControl.DeleteEvent(sc_OnDeleteEvent);
                        }


                        base.Dispose(disposing);
                }


                #region Component Designer generated code

                /// <summary> 
                /// Required method for Designer support - do not modify 
                /// the contents of this method with the code editor.
                /// </summary>
                private void InitializeComponent() {
                        System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SubcontractorsControl));
                        this.lblTitle = new System.Windows.Forms.Label();
                        this.lblName = new System.Windows.Forms.Label();
                        this.lblActivity = new System.Windows.Forms.Label();
                        this.lblPercent = new System.Windows.Forms.Label();
                        this.lblFooterText = new System.Windows.Forms.Label();
                        this.pnlSC = new System.Windows.Forms.Panel();
                        this.btnAdd = new System.Windows.Forms.Button();
                        this.SuspendLayout();
                        // 
                        // pnlControlPanel
                        // 
                        this.pnlControlPanel.Name = "pnlControlPanel";
                        // 
                        // lblTitle
                        // 
                        this.lblTitle.Location = new System.Drawing.Point(16, 8);
                        this.lblTitle.Name = "lblTitle";
                        this.lblTitle.TabIndex = 0;
                        // 
                        // lblName
                        // 
                        this.lblName.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
                        this.lblName.Location = new System.Drawing.Point(16, 48);
                        this.lblName.Name = "lblName";
                        this.lblName.Size = new System.Drawing.Size(96, 48);
                        this.lblName.TabIndex = 1;
                        this.lblName.Text = "Официално наименование на подизпълнителя";
                        // 
                        // lblActivity
                        // 
                        this.lblActivity.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
                        this.lblActivity.Location = new System.Drawing.Point(128, 48);
                        this.lblActivity.Name = "lblActivity";
                        this.lblActivity.Size = new System.Drawing.Size(100, 48);
                        this.lblActivity.TabIndex = 2;
                        this.lblActivity.Text = "Дейност, изпълнявана от подизпълнителя";
                        // 
                        // lblPercent
                        // 
                        this.lblPercent.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
                        this.lblPercent.Location = new System.Drawing.Point(248, 48);
                        this.lblPercent.Name = "lblPercent";
                        this.lblPercent.Size = new System.Drawing.Size(110, 48);
                        this.lblPercent.TabIndex = 3;
                        this.lblPercent.Text = "Дял на участие на подизпълнителя (% от договора)";
                        // 
                        // lblFooterText
                        // 
                        this.lblFooterText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
                        this.lblFooterText.Location = new System.Drawing.Point(16, 104);
                        this.lblFooterText.Name = "lblFooterText";
                        this.lblFooterText.Size = new System.Drawing.Size(288, 16);
                        this.lblFooterText.TabIndex = 4;
                        this.lblFooterText.Text = "(използвайте толкова пъти, колкото е необходимо)";
                        // 
                        // pnlSC
                        // 
                        this.pnlSC.Location = new System.Drawing.Point(24, 200);
                        this.pnlSC.Name = "pnlSC";
                        this.pnlSC.Size = new System.Drawing.Size(680, 100);
                        this.pnlSC.TabIndex = 0;
                        // 
                        // btnAdd
                        // 
                        this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
                        this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
                        this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
                        this.btnAdd.Location = new System.Drawing.Point(24, 320);
                        this.btnAdd.Name = "btnAdd";
                        this.btnAdd.TabIndex = 1;
                        this.btnAdd.Text = "Добави";
                        this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                        this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
                        // 
                        // SubcontractorsControl
                        // 
                        this.Controls.Add(this.pnlSC);
                        this.Controls.Add(this.btnAdd);
                        this.Controls.Add(this.lblTitle);
                        this.Controls.Add(this.lblName);
                        this.Controls.Add(this.lblActivity);
                        this.Controls.Add(this.lblPercent);
                        this.Controls.Add(this.lblFooterText);
                        this.Name = "SubcontractorsControl";
                        this.Size = new System.Drawing.Size(850, 360);
                        this.Controls.SetChildIndex(this.pnlControlPanel, 0);
                        this.Controls.SetChildIndex(this.lblFooterText, 0);
                        this.Controls.SetChildIndex(this.lblPercent, 0);
                        this.Controls.SetChildIndex(this.lblActivity, 0);
                        this.Controls.SetChildIndex(this.lblName, 0);
                        this.Controls.SetChildIndex(this.lblTitle, 0);
                        this.Controls.SetChildIndex(this.btnAdd, 0);
                        this.Controls.SetChildIndex(this.pnlSC, 0);
                        this.ResumeLayout(false);

                }


                #endregion
                private System.Windows.Forms.Label lblTitle;
                private System.Windows.Forms.Label lblName;
                private System.Windows.Forms.Label lblActivity;
                private System.Windows.Forms.Label lblPercent;
                private System.Windows.Forms.Label lblFooterText;
                private NordaTro.CustomControls.YesNoGroup yn;
                private System.Windows.Forms.Panel pnlSC;
                private System.Windows.Forms.Button btnAdd;
        }
}
