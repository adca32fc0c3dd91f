namespace NordaTro
{
    partial class MultiIITextControl
    {
        private System.ComponentModel.IContainer components = null;

        #region Код, генериран от конструктора на компоненти

        /// <summary> 
        /// Изисква се метод за поддръжка на конструктора - не променяйте 
        /// съдържанието на този метод с редактора на кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiIITextControl));
            this.btnAdd = new System.Windows.Forms.Button();
            this.pnlTexts = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblTextsHeader = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnAdd.Location = new System.Drawing.Point(10, 307);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(76, 23);
            this.btnAdd.TabIndex = 62;
            this.btnAdd.Text = "Добави";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // pnlTexts
            // 
            this.pnlTexts.Location = new System.Drawing.Point(10, 249);
            this.pnlTexts.Name = "pnlTexts";
            this.pnlTexts.Size = new System.Drawing.Size(700, 41);
            this.pnlTexts.TabIndex = 61;
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(12, 177);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 16);
            this.lblTitle.TabIndex = 60;
            // 
            // lblTextsHeader
            // 
            this.lblTextsHeader.Location = new System.Drawing.Point(12, 221);
            this.lblTextsHeader.Name = "lblTextsHeader";
            this.lblTextsHeader.Size = new System.Drawing.Size(400, 16);
            this.lblTextsHeader.TabIndex = 63;
            // 
            // MultiIITextControl
            // 
            this.Controls.Add(this.lblTextsHeader);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.pnlTexts);
            this.Controls.Add(this.lblTitle);
            this.Name = "MultiIITextControl";
            this.Size = new System.Drawing.Size(896, 343);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.pnlTexts, 0);
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.Controls.SetChildIndex(this.lblTextsHeader, 0);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Panel pnlTexts;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblTextsHeader;
    }
}
