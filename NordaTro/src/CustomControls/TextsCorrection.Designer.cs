namespace NordaTro.CustomControls
{
    partial class TextsCorrection
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.TextBox txtText1;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ToolTip ttClear;
        private System.Windows.Forms.TextBox txtText2;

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
            this.btnDelete.Click -= new System.EventHandler(this.btnDelete_Click);

            if (this.ttClear != null)
            {
                this.ttClear.RemoveAll();
                this.ttClear.Dispose();
                this.ttClear = null;
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.txtText1 = new System.Windows.Forms.TextBox();
            this.txtText2 = new System.Windows.Forms.TextBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.ttClear = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(0, 0);
            this.txtTitle.MaxLength = 4000;
            this.txtTitle.Multiline = true;
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(180, 60);
            this.txtTitle.TabIndex = 0;
            this.txtTitle.Text = "";
            // 
            // txtText1
            // 
            this.txtText1.Location = new System.Drawing.Point(184, 0);
            this.txtText1.MaxLength = 4000;
            this.txtText1.Multiline = true;
            this.txtText1.Name = "txtText1";
            this.txtText1.Size = new System.Drawing.Size(230, 60);
            this.txtText1.TabIndex = 1;
            this.txtText1.Text = "";
            // 
            // txtText2
            // 
            this.txtText2.Location = new System.Drawing.Point(418, 0);
            this.txtText2.MaxLength = 4000;
            this.txtText2.Multiline = true;
            this.txtText2.Name = "txtText2";
            this.txtText2.Size = new System.Drawing.Size(230, 60);
            this.txtText2.TabIndex = 2;
            this.txtText2.Text = "";
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(652, 16);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(23, 23);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // TextsCorrection
            // 
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.txtText2);
            this.Controls.Add(this.txtText1);
            this.Controls.Add(this.txtTitle);
            this.Name = "TextsCorrection";
            this.Size = new System.Drawing.Size(680, 60);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
