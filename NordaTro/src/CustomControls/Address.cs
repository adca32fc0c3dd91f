/*
 * Builds an address block that shows either a short layout (official name, national ID and postal
 * address) or a full layout (title, name, postal address, contact details and two URLs), chosen
 * once by the constructor flag. The designer creates every field, and the constructor then hides,
 * moves and resizes the panels for the chosen layout. The validation, focus and error-provider
 * methods branch on the same flag, so each uses only fields the current layout shows. Callers read
 * and write values through the string properties, classify the block with IsEmpty and IsCorrect,
 * and collect one ErrorProviderControl per field into a shared Hashtable under a prefix they
 * supply. The delete button raises OnDeleteEvent with the control itself as source, and the
 * subscriber does the removal.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// Both layouts use the same designer controls. panel1 holds the title, contact and URL rows,
	/// and pnlShortView holds the name, national ID and postal rows, so the constructor rearranges
	/// them rather than building a second set.
	/// </summary>
	public class Address : UserControl
	{
		#region Staff

		private Panel pnlMulURL;
		private TextBox txtBuyerURL;
		private TextBox txtCaURL;
		private TextBox txtContactPoint;
		private TextBox txtContactPerson;
		private TextBox txtPhone;
		private TextBox txtEmail;
		private TextBox txtFax;
		private TextBox txtTitle;
		private TextBox txtCountry;
		private TextBox txtName;
		private TextBox txtAddress;
		private TextBox txtCity;
		private TextBox txtPostalCode;
		private TextBox txtNatNumber;

		/// <summary>
		/// Set only by the constructor. IsEmpty, IsCorrect, SetInitialFocus and GetErrorProviders
		/// read it to choose their fields.
		/// </summary>
		private bool shortFormat = false;

		/// <summary>
		/// Added to this.Controls before panel1, so it sits in front of panel1 in the z-order where
		/// the two overlap in both layouts.
		/// </summary>
		private Panel pnlShortView;
		/// <summary>
		/// Bordered frame. In the short layout its children are hidden and it is shrunk, so only
		/// its border shows around pnlShortView.
		/// </summary>
		private Panel panel1;
		private Button btnDelete;
		/// <summary>
		/// Created inside the components container, so disposing components also reaches it.
		/// </summary>
		private ToolTip ttClear;

		private IContainer components; // required for Designer

		/// <summary>
		/// Public, so code holding the control can change captions directly without going through a
		/// property.
		/// </summary>
		public Label lblPhone;
		public Label lblContactPoint;
		public Label lblContactPerson;
		public Label lblEmail;
		public Label lblMulURL;
		public Label lblBuyerURL;
		public Label lblCaURL;
		public Label lblTitle;
		public Label lblCountry;
		public Label lblName;
		public Label lblAddress;
		public Label lblCity;
		public Label lblPostalCode;
		public Label lblNatNumber;
		public Label lblFax;

		#endregion Staff

		#region Events

		/// <summary>
		/// Same signature as EventHandler. The source passed is the Address control, not the
		/// button.
		/// </summary>
		public delegate void DeleteEvent(object source, EventArgs e);
		/// <summary>
		/// Събитие за изтриване на блок за лице
		/// </summary>
		public event DeleteEvent OnDeleteEvent;

		#endregion Events

		/// <summary>
		/// The layout is fixed here and never changes afterwards.
		/// </summary>
		public Address(bool isShort)
		{
			this.shortFormat = isShort;

			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();

			if (shortFormat)
			{
				// The designer leaves the national ID row hidden, so it appears only in the short
				// layout.
				this.txtNatNumber.Visible = true;
				this.lblNatNumber.Visible = true;

				// Height 200 matches panel1's contact rows at y=200, so the frame ends just where
				// the hidden full-layout rows would begin.
				this.panel1.Size = new Size(635, 200);

				// Hides every child, including pnlMulURL. The title, contact and URL boxes still
				// exist and keep any text set on them.
				foreach (Control ctrl in this.panel1.Controls)
				{
					ctrl.Visible = false;
				}

				// Inside panel1's frame at (0,8). At 192 high it ends at y=202, within panel1's
				// bottom edge at 8+200=208.
				this.pnlShortView.Location = new Point(8, 10);
				this.btnDelete.Location = new Point(640, 60);
				// Height 220 leaves room below panel1's bottom edge at 208.
				this.Size = new Size(670, 220);
			}
			else
			{
				// Restores the designer height, which holds pnlMulURL at 344+120=464.
				this.panel1.Size = new Size(635, 472);
				// In the full layout y=54 puts the shared fields just under the title row, which
				// ends at 8+24+20=52 inside panel1 at y=8. The contact rows at panel y=200 and
				// below stay clear: the rows under the hidden national ID row move up into its
				// place, and the panel ends where the contact rows begin.
				this.pnlShortView.Location = new Point(8, 54);
				// With the designer positions this is 104-56=48, the height of one label-and-box
				// row.
				int natRow = this.lblAddress.Top - this.lblNatNumber.Top;
				// Only controls strictly below txtNatNumber.Top=72 move. lblNatNumber (56) and
				// txtNatNumber (72) stay put and hidden. lblAddress goes 104→56, and the city,
				// postal code and country rows go 152/168→104/120.
				foreach (Control ctrl in this.pnlShortView.Controls)
					if (ctrl.Top > this.txtNatNumber.Top)
						ctrl.Top -= natRow;
				// 8+200-54=154. The lowest shifted box (txtCountry, 120+20=140) fits within it.
				this.pnlShortView.Height = this.panel1.Top + this.lblContactPoint.Top - this.pnlShortView.Top;
				this.btnDelete.Location = new Point(640, 216);
				// 8+472+8: panel1's offset, its height and an equal bottom margin.
				this.Size = new Size(670, 488);
			}

			#region Форматиране на бутон Изтрий

			this.btnDelete.Image = ResMan.GetImage("garbage16x16.png");
			this.btnDelete.ImageAlign = ContentAlignment.MiddleCenter;
			// Shrinks the button from the designer's 23x23 and centres the image in it.
			this.btnDelete.Size = new Size(20, 20);
			this.ttClear.SetToolTip(this.btnDelete, "Изтриване на критерий");

			#endregion Форматиране на бутон Изтрий
		}

		#region Отдаване и освобождаване на ресурси

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			#region Формат "Бутон Изтрии" Dispose

			// Detaches the handler InitializeComponent attached. This runs whether or not
			// disposing is true.
			this.btnDelete.Click -= new EventHandler(this.btnDelete_Click);

			if (this.ttClear != null)
			{
				// Nulling ttClear afterwards makes a repeated Dispose call skip this block.
				this.ttClear.RemoveAll();
				this.ttClear.Dispose();
				this.ttClear = null;
			}

			#endregion Формат "Бутон Изтрии" Dispose

			base.Dispose(disposing);
		}

		#endregion Отдаване и освобождаване на ресурси

		/// <summary>
		/// Метод, попълня масив с error provider-и
		/// </summary>
		/// <param name="prefix">Уникален префикс</param>
		/// <param name="errProviders">Масив с error provider-и</param>
		public void GetErrorProviders(string prefix, ref Hashtable errProviders)
		{
			// The full layout registers the contact and URL boxes but not txtTitle. The short
			// layout registers only the national ID here. Full adds 12 entries and short adds 6.
			if (!this.shortFormat)
			{
				#region txtPhone Error Providers

				// Each provider gets this control and its text box, a FieldName caption and flags.
				// The key is the caller's prefix plus a fixed suffix. Hashtable.Add throws
				// ArgumentException on a duplicate key, so each block needs its own prefix and
				// must not be registered twice into the same table.
				ErrorProviderControl providerPhone = new ErrorProviderControl(this, this.txtPhone);
				providerPhone.Phone = true;
				providerPhone.FieldName = "Телефон";
				errProviders.Add(prefix + "_Telephone", providerPhone);

				#endregion txtPhone Error Providers

				#region txtEmail Error Providers

				ErrorProviderControl providerEmail = new ErrorProviderControl(this, this.txtEmail);
				providerEmail.Email = true;
				providerEmail.FieldName = "Електронна поща";
				errProviders.Add(prefix + "_Email", providerEmail);

				#endregion txtEmail Error Providers

				#region txtFax Error Providers

				ErrorProviderControl providerFax = new ErrorProviderControl(this, this.txtFax);
				providerFax.Phone = true;
				providerFax.FieldName = "Факс";
				errProviders.Add(prefix + "_Fax", providerFax);

				#endregion txtFax Error Providers

				#region txtCaURL Error Providers

				ErrorProviderControl providerCaUrl = new ErrorProviderControl(this, this.txtCaURL);
				providerCaUrl.DisableQuotes = true;
				providerCaUrl.URL = true;
				providerCaUrl.FieldName = "URL на възложителя";
				errProviders.Add(prefix + "_URL1", providerCaUrl);

				#endregion txtCaURL Error Providers

				#region txtBuyerURL Error Providers

				ErrorProviderControl providerBuyer = new ErrorProviderControl(this, this.txtBuyerURL);
				providerBuyer.DisableQuotes = true;
				providerBuyer.URL = true;
				providerBuyer.FieldName = "URL на профила на купувача";
				errProviders.Add(prefix + "_URL2", providerBuyer);

				#endregion txtBuyerURL Error Providers

				#region txtContactPoint Error Providers

				ErrorProviderControl providerContactPoint = new ErrorProviderControl(this, this.txtContactPoint);
				providerContactPoint.DisableQuotes = true;
				providerContactPoint.FieldName = "Адрес за контакти";
				errProviders.Add(prefix + "_CPoint", providerContactPoint);

				#endregion txtContactPoint Error Providers

				#region txtContactPerson Error Providers

				ErrorProviderControl providerContactPerson = new ErrorProviderControl(this, this.txtContactPerson);
				providerContactPerson.DisableQuotes = true;
				providerContactPerson.FieldName = "На вниманието на";
				errProviders.Add(prefix + "_CPerson", providerContactPerson);

				#endregion txtContactPerson Error Providers
			}
			else
			{
				#region txtNatNumber Error Providers

				ErrorProviderControl providerNatNumber = new ErrorProviderControl(this, this.txtNatNumber);
				providerNatNumber.EIK = true;
				providerNatNumber.FieldName = "Национален идентификационен №";
				errProviders.Add(prefix + "_NatNumber", providerNatNumber);

				#endregion txtNatNumber Error Providers
			}

			#region txtName Error Providers

			// These five fields are registered in both layouts.
			ErrorProviderControl providerName = new ErrorProviderControl(this, this.txtName);
			providerName.DisableQuotes = true;
			providerName.FieldName = "Официално наименование";
			errProviders.Add(prefix + "_Name", providerName);

			#endregion txtName Error Providers

			#region txtCity Error Providers

			ErrorProviderControl providerCity = new ErrorProviderControl(this, this.txtCity);
			providerCity.DisableQuotes = true;
			providerCity.FieldName = "Град";
			errProviders.Add(prefix + "_City", providerCity);

			#endregion txtCity Error Providers

			#region txtCountry Error Providers

			ErrorProviderControl providerCountry = new ErrorProviderControl(this, this.txtCountry);
			providerCountry.DisableQuotes = true;
			providerCountry.FieldName = "Държава";
			errProviders.Add(prefix + "_Country", providerCountry);

			#endregion txtCountry Error Providers

			#region txtPostalCode Error Providers

			ErrorProviderControl providerPostalCode = new ErrorProviderControl(this, this.txtPostalCode);
			providerPostalCode.DisableQuotes = true;
			providerPostalCode.FieldName = "Пощенски код";
			errProviders.Add(prefix + "_PCode", providerPostalCode);

			#endregion txtPostalCode Error Providers

			#region txtAddress Error Providers

			ErrorProviderControl providerAddress = new ErrorProviderControl(this, this.txtAddress);
			providerAddress.DisableQuotes = true;
			providerAddress.FieldName = "Пощенски адрес";
			errProviders.Add(prefix + "_Address", providerAddress);

			#endregion txtAddress Error Providers
		}

		/// <summary>
		/// Метод за настройване на компонент
		/// </summary>
		public void SetInitialFocus()
		{
			// Focuses the first visible box. txtTitle is hidden in the short layout, so txtName is
			// used there.
			if (this.shortFormat)
				this.txtName.Focus();
			else
				this.txtTitle.Focus();
		}

		/// <summary>
		/// Проверка за празен компонент
		/// </summary>
		/// <returns>Булев резултат</returns>
		public bool IsEmpty()
		{
			// Checks only the boxes the current layout shows. A whitespace-only entry has Length >
			// 0, so it counts as filled.
			if (this.shortFormat)
			{
				return txtName.Text.Length == 0 &&
					txtNatNumber.Text.Length == 0 &&
					txtAddress.Text.Length == 0 &&
					txtCity.Text.Length == 0 &&
					txtPostalCode.Text.Length == 0 &&
					txtCountry.Text.Length == 0;
			}
			else
			{
				return txtTitle.Text.Length == 0 &&
					txtName.Text.Length == 0 &&
					txtAddress.Text.Length == 0 &&
					txtCity.Text.Length == 0 &&
					txtPostalCode.Text.Length == 0 &&
					txtCountry.Text.Length == 0 &&
					txtContactPoint.Text.Length == 0 &&
					txtPhone.Text.Length == 0 &&
					txtContactPerson.Text.Length == 0 &&
					txtFax.Text.Length == 0 &&
					txtEmail.Text.Length == 0 &&
					txtCaURL.Text.Length == 0 &&
					txtBuyerURL.Text.Length == 0;
			}
		}

		/// <summary>
		/// Проверка за корректен компонент
		/// </summary>
		/// <returns>Булев резултат</returns>
		public bool IsCorrect()
		{
			if (this.shortFormat)
			{
				// Postal code is optional in both layouts. A block can be neither empty nor
				// correct, for example with only a city typed.
				return this.txtName.Text.Length > 0 &&
					this.txtNatNumber.Text.Length > 0 &&
					this.txtAddress.Text.Length > 0 &&
					this.txtCity.Text.Length > 0 &&
					this.txtCountry.Text.Length > 0;
			}
			else
			{
				// The full layout requires the title instead of the national ID, and none of the
				// contact or URL fields.
				return this.txtTitle.Text.Length > 0 &&
					this.txtName.Text.Length > 0 &&
					this.txtAddress.Text.Length > 0 &&
					this.txtCity.Text.Length > 0 &&
					this.txtCountry.Text.Length > 0;
			}
		}

		#region Properties

		/// <summary>
		/// Заглавие
		/// </summary>
		public string Title
		{
			// Each property reads or writes its text box directly in either layout. A field hidden
			// by the current layout still stores and returns its value.
			get { return this.txtTitle.Text; }
			set { this.txtTitle.Text = value; }
		}

		/// <summary>
		/// Официално наименование
		/// </summary>
		public string OfficialName
		{
			get { return this.txtName.Text; }
			set { this.txtName.Text = value; }
		}

		/// <summary>
		/// Национален идентификационен №
		/// </summary>
		public string NatNumber
		{
			get { return this.txtNatNumber.Text; }
			set { this.txtNatNumber.Text = value; }
		}

		/// <summary>
		/// Пощенски адрес
		/// </summary>
		public string PostalAddress
		{
			get { return this.txtAddress.Text; }
			set { this.txtAddress.Text = value; }
		}

		/// <summary>
		/// Град
		/// </summary>
		public string Town
		{
			get { return this.txtCity.Text; }
			set { this.txtCity.Text = value; }
		}

		/// <summary>
		/// Пощенски код
		/// </summary>
		public string PostalCode
		{
			get { return this.txtPostalCode.Text; }
			set { this.txtPostalCode.Text = value; }
		}

		/// <summary>
		/// Държава
		/// </summary>
		public string Country
		{
			get { return this.txtCountry.Text; }
			set { this.txtCountry.Text = value; }
		}

		/// <summary>
		/// Адрес за контакти
		/// </summary>
		public string ContactPoints
		{
			get { return this.txtContactPoint.Text; }
			set { this.txtContactPoint.Text = value; }
		}

		/// <summary>
		/// На вниманието на
		/// </summary>
		public string ForTheAttentionOf
		{
			get { return this.txtContactPerson.Text; }
			set { this.txtContactPerson.Text = value; }
		}

		/// <summary>
		/// Телефон
		/// </summary>
		public string Telephone
		{
			get { return this.txtPhone.Text; }
			set { this.txtPhone.Text = value; }
		}

		/// <summary>
		/// Адрес на електронна поща
		/// </summary>
		public string Email
		{
			get { return this.txtEmail.Text; }
			set { this.txtEmail.Text = value; }
		}

		/// <summary>
		/// Факс
		/// </summary>
		public string Fax
		{
			get { return this.txtFax.Text; }
			set { this.txtFax.Text = value; }
		}
          
		/// <summary>
		/// Общ адрес на възложителя (URL)
		/// </summary>
		public string URL1
		{
			get { return txtCaURL.Text; }
			set { txtCaURL.Text = value; }
		}
         
		/// <summary>
		/// Адрес на профила на купувача (URL)
		/// </summary>
		public string URL2
		{
			get { return this.txtBuyerURL.Text; }
			set { this.txtBuyerURL.Text = value; }
		}

		#endregion Properties

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlMulURL = new System.Windows.Forms.Panel();
			this.lblMulURL = new System.Windows.Forms.Label();
			this.lblBuyerURL = new System.Windows.Forms.Label();
			this.txtBuyerURL = new System.Windows.Forms.TextBox();
			this.lblCaURL = new System.Windows.Forms.Label();
			this.txtCaURL = new System.Windows.Forms.TextBox();
			this.lblContactPoint = new System.Windows.Forms.Label();
			this.txtContactPoint = new System.Windows.Forms.TextBox();
			this.lblContactPerson = new System.Windows.Forms.Label();
			this.txtContactPerson = new System.Windows.Forms.TextBox();
			this.lblPhone = new System.Windows.Forms.Label();
			this.txtPhone = new System.Windows.Forms.TextBox();
			this.lblEmail = new System.Windows.Forms.Label();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.lblFax = new System.Windows.Forms.Label();
			this.txtFax = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.ttClear = new System.Windows.Forms.ToolTip(this.components);
			this.pnlShortView = new System.Windows.Forms.Panel();
			this.lblNatNumber = new System.Windows.Forms.Label();
			this.txtNatNumber = new System.Windows.Forms.TextBox();
			this.lblCountry = new System.Windows.Forms.Label();
			this.txtCountry = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblAddress = new System.Windows.Forms.Label();
			this.txtAddress = new System.Windows.Forms.TextBox();
			this.lblCity = new System.Windows.Forms.Label();
			this.txtCity = new System.Windows.Forms.TextBox();
			this.lblPostalCode = new System.Windows.Forms.Label();
			this.txtPostalCode = new System.Windows.Forms.TextBox();
			this.pnlMulURL.SuspendLayout();
			this.panel1.SuspendLayout();
			this.pnlShortView.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMulURL
			// 
			this.pnlMulURL.Controls.Add(this.lblMulURL);
			this.pnlMulURL.Controls.Add(this.lblBuyerURL);
			this.pnlMulURL.Controls.Add(this.txtBuyerURL);
			this.pnlMulURL.Controls.Add(this.lblCaURL);
			this.pnlMulURL.Controls.Add(this.txtCaURL);
			this.pnlMulURL.Location = new System.Drawing.Point(8, 344);
			this.pnlMulURL.Name = "pnlMulURL";
			this.pnlMulURL.Size = new System.Drawing.Size(616, 120);
			this.pnlMulURL.TabIndex = 44;
			// 
			// lblMulURL
			// 
			this.lblMulURL.Location = new System.Drawing.Point(0, 8);
			this.lblMulURL.Name = "lblMulURL";
			this.lblMulURL.Size = new System.Drawing.Size(320, 16);
			this.lblMulURL.TabIndex = 0;
			this.lblMulURL.Text = "Интернет адрес/и (в приложимите случаи)";
			// 
			// lblBuyerURL
			// 
			this.lblBuyerURL.Location = new System.Drawing.Point(0, 80);
			this.lblBuyerURL.Name = "lblBuyerURL";
			this.lblBuyerURL.Size = new System.Drawing.Size(392, 16);
			this.lblBuyerURL.TabIndex = 3;
			this.lblBuyerURL.Text = "Адрес на профила на купувача (URL):";
			// 
			// txtBuyerURL
			// 
			this.txtBuyerURL.Location = new System.Drawing.Point(0, 96);
			this.txtBuyerURL.MaxLength = 500;
			this.txtBuyerURL.Name = "txtBuyerURL";
			this.txtBuyerURL.Size = new System.Drawing.Size(600, 20);
			this.txtBuyerURL.TabIndex = 4;
			// 
			// lblCaURL
			// 
			this.lblCaURL.Location = new System.Drawing.Point(0, 32);
			this.lblCaURL.Name = "lblCaURL";
			this.lblCaURL.Size = new System.Drawing.Size(400, 16);
			this.lblCaURL.TabIndex = 1;
			this.lblCaURL.Text = "Общ адрес на възлагащия орган/възложителя (URL):";
			// 
			// txtCaURL
			// 
			this.txtCaURL.Location = new System.Drawing.Point(0, 48);
			this.txtCaURL.MaxLength = 500;
			this.txtCaURL.Name = "txtCaURL";
			this.txtCaURL.Size = new System.Drawing.Size(600, 20);
			this.txtCaURL.TabIndex = 2;
			// 
			// lblContactPoint
			// 
			this.lblContactPoint.Location = new System.Drawing.Point(8, 200);
			this.lblContactPoint.Name = "lblContactPoint";
			this.lblContactPoint.Size = new System.Drawing.Size(120, 16);
			this.lblContactPoint.TabIndex = 33;
			this.lblContactPoint.Text = "Адрес за контакти:";
			// 
			// txtContactPoint
			// 
			this.txtContactPoint.Location = new System.Drawing.Point(8, 216);
			this.txtContactPoint.MaxLength = 4000;
			this.txtContactPoint.Name = "txtContactPoint";
			this.txtContactPoint.Size = new System.Drawing.Size(310, 20);
			this.txtContactPoint.TabIndex = 34;
			// 
			// lblContactPerson
			// 
			this.lblContactPerson.Location = new System.Drawing.Point(8, 248);
			this.lblContactPerson.Name = "lblContactPerson";
			this.lblContactPerson.Size = new System.Drawing.Size(104, 16);
			this.lblContactPerson.TabIndex = 35;
			this.lblContactPerson.Text = "На вниманието на:";
			// 
			// txtContactPerson
			// 
			this.txtContactPerson.Location = new System.Drawing.Point(8, 264);
			this.txtContactPerson.MaxLength = 4000;
			this.txtContactPerson.Name = "txtContactPerson";
			this.txtContactPerson.Size = new System.Drawing.Size(600, 20);
			this.txtContactPerson.TabIndex = 38;
			// 
			// lblPhone
			// 
			this.lblPhone.Location = new System.Drawing.Point(336, 200);
			this.lblPhone.Name = "lblPhone";
			this.lblPhone.Size = new System.Drawing.Size(100, 16);
			this.lblPhone.TabIndex = 37;
			this.lblPhone.Text = "Телефон:";
			// 
			// txtPhone
			// 
			this.txtPhone.Location = new System.Drawing.Point(336, 216);
			this.txtPhone.MaxLength = 4000;
			this.txtPhone.Name = "txtPhone";
			this.txtPhone.Size = new System.Drawing.Size(272, 20);
			this.txtPhone.TabIndex = 36;
			// 
			// lblEmail
			// 
			this.lblEmail.Location = new System.Drawing.Point(8, 296);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(168, 16);
			this.lblEmail.TabIndex = 39;
			this.lblEmail.Text = "Адрес на електронна поща:";
			// 
			// txtEmail
			// 
			this.txtEmail.Location = new System.Drawing.Point(8, 312);
			this.txtEmail.MaxLength = 4000;
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Size = new System.Drawing.Size(310, 20);
			this.txtEmail.TabIndex = 40;
			// 
			// lblFax
			// 
			this.lblFax.Location = new System.Drawing.Point(336, 296);
			this.lblFax.Name = "lblFax";
			this.lblFax.Size = new System.Drawing.Size(100, 16);
			this.lblFax.TabIndex = 41;
			this.lblFax.Text = "Факс:";
			// 
			// txtFax
			// 
			this.txtFax.Location = new System.Drawing.Point(336, 312);
			this.txtFax.MaxLength = 4000;
			this.txtFax.Name = "txtFax";
			this.txtFax.Size = new System.Drawing.Size(272, 20);
			this.txtFax.TabIndex = 42;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.lblTitle);
			this.panel1.Controls.Add(this.txtTitle);
			this.panel1.Controls.Add(this.pnlMulURL);
			this.panel1.Controls.Add(this.txtFax);
			this.panel1.Controls.Add(this.lblContactPoint);
			this.panel1.Controls.Add(this.txtContactPoint);
			this.panel1.Controls.Add(this.lblContactPerson);
			this.panel1.Controls.Add(this.txtContactPerson);
			this.panel1.Controls.Add(this.lblPhone);
			this.panel1.Controls.Add(this.txtPhone);
			this.panel1.Controls.Add(this.lblEmail);
			this.panel1.Controls.Add(this.lblFax);
			this.panel1.Controls.Add(this.txtEmail);
			this.panel1.Location = new System.Drawing.Point(0, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(635, 472);
			this.panel1.TabIndex = 45;
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(368, 16);
			this.lblTitle.TabIndex = 45;
			this.lblTitle.Text = "Част от текста, която трябва да се промени (в приложимите случаи)";
			// 
			// txtTitle
			// 
			this.txtTitle.Location = new System.Drawing.Point(8, 24);
			this.txtTitle.MaxLength = 4000;
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(600, 20);
			this.txtTitle.TabIndex = 46;
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(640, 216);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(23, 23);
			this.btnDelete.TabIndex = 46;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// pnlShortView
			// 
			this.pnlShortView.Controls.Add(this.txtAddress);
			this.pnlShortView.Controls.Add(this.txtCountry);
			this.pnlShortView.Controls.Add(this.txtPostalCode);
			this.pnlShortView.Controls.Add(this.lblNatNumber);
			this.pnlShortView.Controls.Add(this.txtNatNumber);
			this.pnlShortView.Controls.Add(this.lblCountry);
			this.pnlShortView.Controls.Add(this.lblName);
			this.pnlShortView.Controls.Add(this.txtName);
			this.pnlShortView.Controls.Add(this.lblAddress);
			this.pnlShortView.Controls.Add(this.lblCity);
			this.pnlShortView.Controls.Add(this.txtCity);
			this.pnlShortView.Controls.Add(this.lblPostalCode);
			this.pnlShortView.Location = new System.Drawing.Point(8, 512);
			this.pnlShortView.Name = "pnlShortView";
			this.pnlShortView.Size = new System.Drawing.Size(616, 192);
			this.pnlShortView.TabIndex = 48;
			// 
			// lblNatNumber
			// 
			this.lblNatNumber.Location = new System.Drawing.Point(0, 56);
			this.lblNatNumber.Name = "lblNatNumber";
			this.lblNatNumber.Size = new System.Drawing.Size(296, 16);
			this.lblNatNumber.TabIndex = 33;
			this.lblNatNumber.Text = "Национален идентификационен № (ако е известен):";
			this.lblNatNumber.Visible = false;
			// 
			// txtNatNumber
			// 
			this.txtNatNumber.ImeMode = System.Windows.Forms.ImeMode.On;
			this.txtNatNumber.Location = new System.Drawing.Point(0, 72);
			this.txtNatNumber.MaxLength = 13;
			this.txtNatNumber.Name = "txtNatNumber";
			this.txtNatNumber.Size = new System.Drawing.Size(182, 20);
			this.txtNatNumber.TabIndex = 34;
			this.txtNatNumber.Visible = false;
			// 
			// lblCountry
			// 
			this.lblCountry.Location = new System.Drawing.Point(328, 152);
			this.lblCountry.Name = "lblCountry";
			this.lblCountry.Size = new System.Drawing.Size(100, 16);
			this.lblCountry.TabIndex = 31;
			this.lblCountry.Text = "Държава:";
			// 
			// txtCountry
			// 
			this.txtCountry.Location = new System.Drawing.Point(328, 168);
			this.txtCountry.MaxLength = 4000;
			this.txtCountry.Name = "txtCountry";
			this.txtCountry.Size = new System.Drawing.Size(273, 20);
			this.txtCountry.TabIndex = 32;
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(0, 8);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(176, 16);
			this.lblName.TabIndex = 23;
			this.lblName.Text = "Официално наименование:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(0, 24);
			this.txtName.MaxLength = 4000;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(601, 20);
			this.txtName.TabIndex = 24;
			// 
			// lblAddress
			// 
			this.lblAddress.Location = new System.Drawing.Point(0, 104);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.Size = new System.Drawing.Size(120, 16);
			this.lblAddress.TabIndex = 25;
			this.lblAddress.Text = "Пощенски адрес:";
			// 
			// txtAddress
			// 
			this.txtAddress.Location = new System.Drawing.Point(0, 120);
			this.txtAddress.MaxLength = 4000;
			this.txtAddress.Name = "txtAddress";
			this.txtAddress.Size = new System.Drawing.Size(601, 20);
			this.txtAddress.TabIndex = 26;
			// 
			// lblCity
			// 
			this.lblCity.Location = new System.Drawing.Point(0, 152);
			this.lblCity.Name = "lblCity";
			this.lblCity.Size = new System.Drawing.Size(32, 16);
			this.lblCity.TabIndex = 27;
			this.lblCity.Text = "Град:";
			// 
			// txtCity
			// 
			this.txtCity.Location = new System.Drawing.Point(0, 168);
			this.txtCity.MaxLength = 4000;
			this.txtCity.Name = "txtCity";
			this.txtCity.Size = new System.Drawing.Size(182, 20);
			this.txtCity.TabIndex = 28;
			// 
			// lblPostalCode
			// 
			this.lblPostalCode.Location = new System.Drawing.Point(200, 152);
			this.lblPostalCode.Name = "lblPostalCode";
			this.lblPostalCode.Size = new System.Drawing.Size(100, 16);
			this.lblPostalCode.TabIndex = 29;
			this.lblPostalCode.Text = "Пощенски код:";
			// 
			// txtPostalCode
			// 
			this.txtPostalCode.Location = new System.Drawing.Point(200, 168);
			this.txtPostalCode.MaxLength = 4000;
			this.txtPostalCode.Name = "txtPostalCode";
			this.txtPostalCode.Size = new System.Drawing.Size(110, 20);
			this.txtPostalCode.TabIndex = 30;
			// 
			// Address
			// 
			this.Controls.Add(this.pnlShortView);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.panel1);
			this.Name = "Address";
			this.Size = new System.Drawing.Size(670, 736);
			this.pnlMulURL.ResumeLayout(false);
			this.pnlMulURL.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.pnlShortView.ResumeLayout(false);
			this.pnlShortView.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion Component Designer generated code

		private void btnDelete_Click(object sender, EventArgs e)
		{
			// With no subscribers the click does nothing. Passing this as the source lets one
			// handler serve many blocks and tell which one to remove.
			if (this.OnDeleteEvent != null)
				this.OnDeleteEvent(this, e);
		}
	}
}
