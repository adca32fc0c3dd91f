namespace NordaTro.CustomControls
{
    partial class AddressV5
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddressV5));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblSMEAdditional = new System.Windows.Forms.Label();
            this.lblSME = new System.Windows.Forms.Label();
            this.lblURL = new System.Windows.Forms.Label();
            this.txtURL = new System.Windows.Forms.TextBox();
            this.lblNUTS = new System.Windows.Forms.Label();
            this.lblBuyerURL = new System.Windows.Forms.Label();
            this.lblMulURL = new System.Windows.Forms.Label();
            this.txtBuyerURL = new System.Windows.Forms.TextBox();
            this.lblCaURL = new System.Windows.Forms.Label();
            this.txtCaURL = new System.Windows.Forms.TextBox();
            this.cbCountry = new System.Windows.Forms.ComboBox();
            this.txtPostalCode = new System.Windows.Forms.TextBox();
            this.lblCountry = new System.Windows.Forms.Label();
            this.lblCity = new System.Windows.Forms.Label();
            this.txtCity = new System.Windows.Forms.TextBox();
            this.lblPostalCode = new System.Windows.Forms.Label();
            this.lblNatNumber = new System.Windows.Forms.Label();
            this.txtNatNumber = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtFax = new System.Windows.Forms.TextBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.lblContactPerson = new System.Windows.Forms.Label();
            this.txtContactPerson = new System.Windows.Forms.TextBox();
            this.lblPhone = new System.Windows.Forms.Label();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblFax = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.ttClear = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblSMEAdditional);
            this.panel1.Controls.Add(this.lblSME);
            this.panel1.Controls.Add(this.lblURL);
            this.panel1.Controls.Add(this.txtURL);
            this.panel1.Controls.Add(this.lblNUTS);
            this.panel1.Controls.Add(this.lblBuyerURL);
            this.panel1.Controls.Add(this.lblMulURL);
            this.panel1.Controls.Add(this.txtBuyerURL);
            this.panel1.Controls.Add(this.lblCaURL);
            this.panel1.Controls.Add(this.txtCaURL);
            this.panel1.Controls.Add(this.cbCountry);
            this.panel1.Controls.Add(this.txtPostalCode);
            this.panel1.Controls.Add(this.lblCountry);
            this.panel1.Controls.Add(this.lblCity);
            this.panel1.Controls.Add(this.txtCity);
            this.panel1.Controls.Add(this.lblPostalCode);
            this.panel1.Controls.Add(this.lblNatNumber);
            this.panel1.Controls.Add(this.txtNatNumber);
            this.panel1.Controls.Add(this.lblName);
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.txtFax);
            this.panel1.Controls.Add(this.lblAddress);
            this.panel1.Controls.Add(this.txtAddress);
            this.panel1.Controls.Add(this.lblContactPerson);
            this.panel1.Controls.Add(this.txtContactPerson);
            this.panel1.Controls.Add(this.lblPhone);
            this.panel1.Controls.Add(this.txtPhone);
            this.panel1.Controls.Add(this.lblEmail);
            this.panel1.Controls.Add(this.lblFax);
            this.panel1.Controls.Add(this.txtEmail);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(647, 394);
            this.panel1.TabIndex = 46;
            // 
            // lblSMEAdditional
            // 
            this.lblSMEAdditional.AutoSize = true;
            this.lblSMEAdditional.Location = new System.Drawing.Point(260, 372);
            this.lblSMEAdditional.Name = "lblSMEAdditional";
            this.lblSMEAdditional.Size = new System.Drawing.Size(362, 13);
            this.lblSMEAdditional.TabIndex = 60;
            this.lblSMEAdditional.Text = "(МСП – както е определено в Препоръка 2003/361/ЕО на Комисията)";
            this.lblSMEAdditional.Visible = false;
            // 
            // lblSME
            // 
            this.lblSME.AutoSize = true;
            this.lblSME.Location = new System.Drawing.Point(5, 372);
            this.lblSME.Name = "lblSME";
            this.lblSME.Size = new System.Drawing.Size(116, 13);
            this.lblSME.TabIndex = 59;
            this.lblSME.Text = "Изпълнителят е МСП";
            this.lblSME.Visible = false;
            // 
            // lblURL
            // 
            this.lblURL.Location = new System.Drawing.Point(5, 318);
            this.lblURL.Name = "lblURL";
            this.lblURL.Size = new System.Drawing.Size(168, 16);
            this.lblURL.TabIndex = 58;
            this.lblURL.Text = "Интернет адрес: (URL)";
            this.lblURL.Visible = false;
            // 
            // txtURL
            // 
            this.txtURL.Location = new System.Drawing.Point(5, 335);
            this.txtURL.MaxLength = 200;
            this.txtURL.Name = "txtURL";
            this.txtURL.Size = new System.Drawing.Size(396, 20);
            this.txtURL.TabIndex = 57;
            this.txtURL.Visible = false;
            // 
            // lblNUTS
            // 
            this.lblNUTS.Location = new System.Drawing.Point(191, 84);
            this.lblNUTS.Name = "lblNUTS";
            this.lblNUTS.Size = new System.Drawing.Size(72, 16);
            this.lblNUTS.TabIndex = 56;
            this.lblNUTS.Text = "код NUTS:";
            // 
            // lblBuyerURL
            // 
            this.lblBuyerURL.Location = new System.Drawing.Point(5, 266);
            this.lblBuyerURL.Name = "lblBuyerURL";
            this.lblBuyerURL.Size = new System.Drawing.Size(392, 16);
            this.lblBuyerURL.TabIndex = 3;
            this.lblBuyerURL.Text = "Адрес на профила на купувача (URL):";
            // 
            // lblMulURL
            // 
            this.lblMulURL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblMulURL.Location = new System.Drawing.Point(5, 207);
            this.lblMulURL.Name = "lblMulURL";
            this.lblMulURL.Size = new System.Drawing.Size(320, 16);
            this.lblMulURL.TabIndex = 0;
            this.lblMulURL.Text = "Интернет адрес/и";
            // 
            // txtBuyerURL
            // 
            this.txtBuyerURL.Location = new System.Drawing.Point(5, 282);
            this.txtBuyerURL.MaxLength = 200;
            this.txtBuyerURL.Name = "txtBuyerURL";
            this.txtBuyerURL.Size = new System.Drawing.Size(617, 20);
            this.txtBuyerURL.TabIndex = 12;
            // 
            // lblCaURL
            // 
            this.lblCaURL.Location = new System.Drawing.Point(5, 226);
            this.lblCaURL.Name = "lblCaURL";
            this.lblCaURL.Size = new System.Drawing.Size(400, 16);
            this.lblCaURL.TabIndex = 1;
            this.lblCaURL.Text = "Основен адрес (URL):";
            // 
            // txtCaURL
            // 
            this.txtCaURL.Location = new System.Drawing.Point(5, 242);
            this.txtCaURL.MaxLength = 200;
            this.txtCaURL.Name = "txtCaURL";
            this.txtCaURL.Size = new System.Drawing.Size(617, 20);
            this.txtCaURL.TabIndex = 11;
            // 
            // cbCountry
            // 
            this.cbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountry.FormattingEnabled = true;
            this.cbCountry.Location = new System.Drawing.Point(420, 100);
            this.cbCountry.Name = "cbCountry";
            this.cbCountry.Size = new System.Drawing.Size(202, 21);
            this.cbCountry.TabIndex = 6;
            this.cbCountry.SelectedIndexChanged += new System.EventHandler(this.cbCountry_SelectedIndexChanged);
            // 
            // txtPostalCode
            // 
            this.txtPostalCode.Location = new System.Drawing.Point(319, 101);
            this.txtPostalCode.MaxLength = 20;
            this.txtPostalCode.Name = "txtPostalCode";
            this.txtPostalCode.Size = new System.Drawing.Size(82, 20);
            this.txtPostalCode.TabIndex = 5;
            // 
            // lblCountry
            // 
            this.lblCountry.Location = new System.Drawing.Point(420, 85);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(75, 16);
            this.lblCountry.TabIndex = 53;
            this.lblCountry.Text = "Държава:";
            // 
            // lblCity
            // 
            this.lblCity.Location = new System.Drawing.Point(5, 84);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new System.Drawing.Size(45, 16);
            this.lblCity.TabIndex = 49;
            this.lblCity.Text = "Град:";
            // 
            // txtCity
            // 
            this.txtCity.Location = new System.Drawing.Point(5, 101);
            this.txtCity.MaxLength = 100;
            this.txtCity.Name = "txtCity";
            this.txtCity.Size = new System.Drawing.Size(168, 20);
            this.txtCity.TabIndex = 4;
            // 
            // lblPostalCode
            // 
            this.lblPostalCode.Location = new System.Drawing.Point(319, 85);
            this.lblPostalCode.Name = "lblPostalCode";
            this.lblPostalCode.Size = new System.Drawing.Size(95, 16);
            this.lblPostalCode.TabIndex = 51;
            this.lblPostalCode.Text = "Пощенски код:";
            // 
            // lblNatNumber
            // 
            this.lblNatNumber.Location = new System.Drawing.Point(420, 6);
            this.lblNatNumber.Name = "lblNatNumber";
            this.lblNatNumber.Size = new System.Drawing.Size(212, 16);
            this.lblNatNumber.TabIndex = 47;
            this.lblNatNumber.Text = "Национален регистрационен номер: ²";
            // 
            // txtNatNumber
            // 
            this.txtNatNumber.ImeMode = System.Windows.Forms.ImeMode.On;
            this.txtNatNumber.Location = new System.Drawing.Point(420, 22);
            this.txtNatNumber.MaxLength = 13;
            this.txtNatNumber.Name = "txtNatNumber";
            this.txtNatNumber.Size = new System.Drawing.Size(202, 20);
            this.txtNatNumber.TabIndex = 2;
            this.txtNatNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNatNumber_KeyPress);
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(5, 6);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(176, 16);
            this.lblName.TabIndex = 45;
            this.lblName.Text = "Официално наименование:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(5, 22);
            this.txtName.MaxLength = 300;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(396, 20);
            this.txtName.TabIndex = 1;
            // 
            // txtFax
            // 
            this.txtFax.Location = new System.Drawing.Point(420, 183);
            this.txtFax.MaxLength = 100;
            this.txtFax.Name = "txtFax";
            this.txtFax.Size = new System.Drawing.Size(202, 20);
            this.txtFax.TabIndex = 10;
            // 
            // lblAddress
            // 
            this.lblAddress.Location = new System.Drawing.Point(5, 45);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(120, 16);
            this.lblAddress.TabIndex = 33;
            this.lblAddress.Text = "Пощенски адрес:";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(5, 62);
            this.txtAddress.MaxLength = 400;
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(617, 20);
            this.txtAddress.TabIndex = 3;
            // 
            // lblContactPerson
            // 
            this.lblContactPerson.Location = new System.Drawing.Point(5, 125);
            this.lblContactPerson.Name = "lblContactPerson";
            this.lblContactPerson.Size = new System.Drawing.Size(104, 16);
            this.lblContactPerson.TabIndex = 35;
            this.lblContactPerson.Text = "Лице за контакт:";
            // 
            // txtContactPerson
            // 
            this.txtContactPerson.Location = new System.Drawing.Point(5, 144);
            this.txtContactPerson.MaxLength = 300;
            this.txtContactPerson.Name = "txtContactPerson";
            this.txtContactPerson.Size = new System.Drawing.Size(396, 20);
            this.txtContactPerson.TabIndex = 7;
            // 
            // lblPhone
            // 
            this.lblPhone.Location = new System.Drawing.Point(420, 126);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new System.Drawing.Size(100, 16);
            this.lblPhone.TabIndex = 37;
            this.lblPhone.Text = "Телефон:";
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new System.Drawing.Point(420, 144);
            this.txtPhone.MaxLength = 100;
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(202, 20);
            this.txtPhone.TabIndex = 8;
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(5, 166);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(168, 16);
            this.lblEmail.TabIndex = 39;
            this.lblEmail.Text = "Електронна поща:";
            // 
            // lblFax
            // 
            this.lblFax.Location = new System.Drawing.Point(420, 167);
            this.lblFax.Name = "lblFax";
            this.lblFax.Size = new System.Drawing.Size(100, 16);
            this.lblFax.TabIndex = 41;
            this.lblFax.Text = "Факс:";
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(5, 183);
            this.txtEmail.MaxLength = 200;
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(396, 20);
            this.txtEmail.TabIndex = 9;
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.SystemColors.Control;
            this.btnDelete.Font = new System.Drawing.Font("Trebuchet MS", 8.5F);
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.Location = new System.Drawing.Point(652, 143);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(23, 23);
            this.btnDelete.TabIndex = 47;
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // AddressV5
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.panel1);
            this.Name = "AddressV5";
            this.Size = new System.Drawing.Size(681, 397);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label lblMulURL;
        public System.Windows.Forms.Label lblBuyerURL;
        private System.Windows.Forms.TextBox txtBuyerURL;
        public System.Windows.Forms.Label lblCaURL;
        private System.Windows.Forms.TextBox txtCaURL;
        private System.Windows.Forms.TextBox txtFax;
        public System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.TextBox txtAddress;
        public System.Windows.Forms.Label lblContactPerson;
        private System.Windows.Forms.TextBox txtContactPerson;
        public System.Windows.Forms.Label lblPhone;
        private System.Windows.Forms.TextBox txtPhone;
        public System.Windows.Forms.Label lblEmail;
        public System.Windows.Forms.Label lblFax;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Button btnDelete;
        public System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        public System.Windows.Forms.Label lblNatNumber;
        private System.Windows.Forms.TextBox txtNatNumber;
        private System.Windows.Forms.ComboBox cbCountry;
        private System.Windows.Forms.TextBox txtPostalCode;
        public System.Windows.Forms.Label lblCountry;
        public System.Windows.Forms.Label lblCity;
        private System.Windows.Forms.TextBox txtCity;
        public System.Windows.Forms.Label lblPostalCode;
        private System.Windows.Forms.ToolTip ttClear;
        public System.Windows.Forms.Label lblNUTS;
        public System.Windows.Forms.Label lblURL;
        private System.Windows.Forms.TextBox txtURL;
        private System.Windows.Forms.Label lblSME;
        private System.Windows.Forms.Label lblSMEAdditional;
    }
}
