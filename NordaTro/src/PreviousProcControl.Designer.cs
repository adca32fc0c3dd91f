namespace NordaTro
{
    partial class PreviousProcControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent() {
            lblTitle = new System.Windows.Forms.Label();
            lblNo = new System.Windows.Forms.Label();
            txtNo = new System.Windows.Forms.TextBox();
            lblDate = new System.Windows.Forms.Label();
            lblReg = new System.Windows.Forms.Label();
            pnlAddValue = new System.Windows.Forms.Panel();
            txtVATValue = new System.Windows.Forms.TextBox();
            lblVATValue = new System.Windows.Forms.Label();
            lblVAT = new System.Windows.Forms.Label();
            lblNoVAT = new System.Windows.Forms.Label();
            txtValue = new System.Windows.Forms.TextBox();
            lblValue = new System.Windows.Forms.Label();
            lblSubTitle = new System.Windows.Forms.Label();
            pnlAddValue.SuspendLayout();
            SuspendLayout();
            // 
            // pnlControlPanel
            // 
            pnlControlPanel.Name = "pnlControlPanel";
            // 
            // lblTitle
            // 
            lblTitle.Location = new System.Drawing.Point(16, 176);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(552, 23);
            lblTitle.TabIndex = 2;
            // 
            // lblNo
            // 
            lblNo.Location = new System.Drawing.Point(16, 224);
            lblNo.Name = "lblNo";
            lblNo.Size = new System.Drawing.Size(120, 16);
            lblNo.TabIndex = 3;
            lblNo.Text = "открита с решение №";
            // 
            // txtNo
            // 
            txtNo.Location = new System.Drawing.Point(136, 224);
            txtNo.MaxLength = 50;
            txtNo.Name = "txtNo";
            txtNo.TabIndex = 4;
            txtNo.Text = "";
            // 
            // lblDate
            // 
            lblDate.Location = new System.Drawing.Point(248, 224);
            lblDate.Name = "lblDate";
            lblDate.Size = new System.Drawing.Size(48, 16);
            lblDate.TabIndex = 5;
            lblDate.Text = "от дата";
            // 
            // lblReg
            // 
            lblReg.Location = new System.Drawing.Point(24, 256);
            lblReg.Name = "lblReg";
            lblReg.Size = new System.Drawing.Size(368, 16);
            lblReg.TabIndex = 6;
            lblReg.Text = "публикувана в Регистъра на обществените поръчки под уникален №";
            // 
            // pnlAddValue
            // 
            pnlAddValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pnlAddValue.Controls.Add(txtVATValue);
            pnlAddValue.Controls.Add(lblVATValue);
            pnlAddValue.Controls.Add(lblVAT);
            pnlAddValue.Controls.Add(lblNoVAT);
            pnlAddValue.Controls.Add(txtValue);
            pnlAddValue.Controls.Add(lblValue);
            pnlAddValue.Controls.Add(lblSubTitle);
            pnlAddValue.Location = new System.Drawing.Point(16, 296);
            pnlAddValue.Name = "pnlAddValue";
            pnlAddValue.Size = new System.Drawing.Size(816, 128);
            pnlAddValue.TabIndex = 9;
            // 
            // txtVATValue
            // 
            txtVATValue.Location = new System.Drawing.Point(680, 88);
            txtVATValue.MaxLength = 15;
            txtVATValue.Name = "txtVATValue";
            txtVATValue.TabIndex = 6;
            txtVATValue.Text = "";
            // 
            // lblVATValue
            // 
            lblVATValue.Location = new System.Drawing.Point(648, 48);
            lblVATValue.Name = "lblVATValue";
            lblVATValue.Size = new System.Drawing.Size(128, 16);
            lblVATValue.TabIndex = 5;
            lblVATValue.Text = "Стойност на ДДС (в %)";
            // 
            // lblVAT
            // 
            lblVAT.Location = new System.Drawing.Point(544, 48);
            lblVAT.Name = "lblVAT";
            lblVAT.Size = new System.Drawing.Size(40, 16);
            lblVAT.TabIndex = 4;
            lblVAT.Text = "с ДДС";
            // 
            // lblNoVAT
            // 
            lblNoVAT.Location = new System.Drawing.Point(464, 48);
            lblNoVAT.Name = "lblNoVAT";
            lblNoVAT.Size = new System.Drawing.Size(56, 16);
            lblNoVAT.TabIndex = 3;
            lblNoVAT.Text = "без ДДС";
            // 
            // txtValue
            // 
            txtValue.Location = new System.Drawing.Point(128, 80);
            txtValue.MaxLength = 15;
            txtValue.Name = "txtValue";
            txtValue.TabIndex = 2;
            txtValue.Text = "";
            // 
            // lblValue
            // 
            lblValue.Location = new System.Drawing.Point(16, 80);
            lblValue.Name = "lblValue";
            lblValue.Size = new System.Drawing.Size(100, 16);
            lblValue.TabIndex = 1;
            lblValue.Text = "на обща стойност";
            // 
            // lblSubTitle
            // 
            lblSubTitle.Location = new System.Drawing.Point(8, 16);
            lblSubTitle.Name = "lblSubTitle";
            lblSubTitle.Size = new System.Drawing.Size(584, 16);
            lblSubTitle.TabIndex = 0;
            lblSubTitle.Text = "Допълнителната/повторната услуга или строителство е (когато е приложимо):";
            // 
            // PreviousProcControl
            // 
            Controls.Add(lblReg);
            Controls.Add(lblDate);
            Controls.Add(txtNo);
            Controls.Add(lblNo);
            Controls.Add(lblTitle);
            Controls.Add(pnlAddValue);
            Name = "PreviousProcControl";
            Size = new System.Drawing.Size(928, 456);
            Controls.SetChildIndex(pnlControlPanel, 0);
            Controls.SetChildIndex(pnlAddValue, 0);
            Controls.SetChildIndex(lblTitle, 0);
            Controls.SetChildIndex(lblNo, 0);
            Controls.SetChildIndex(txtNo, 0);
            Controls.SetChildIndex(lblDate, 0);
            Controls.SetChildIndex(lblReg, 0);
            pnlAddValue.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblNo;
        private System.Windows.Forms.TextBox txtNo;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblReg;
        private System.Windows.Forms.Panel pnlAddValue;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.Label lblVAT;
        private System.Windows.Forms.Label lblNoVAT;
        private System.Windows.Forms.Label lblVATValue;
        private System.Windows.Forms.TextBox txtVATValue;
        private System.Windows.Forms.Label lblSubTitle;
    }
}
