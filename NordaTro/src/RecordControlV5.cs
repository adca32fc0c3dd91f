/*
 * Builds a WinForms control for a notice's registry data. It covers the buyer account and
 * subsidiary, the outgoing number and date, a publish-to-EU flag, electronic-sender consent with
 * its send date, and a buyer comment, plus a grey staff panel for admin users holding the receipt
 * date, incoming number and date, and a staff comment. The constructor builds the designer
 * controls and adds the date pickers and yes/no groups. It then reads the display flags in
 * SetProperties and calls SetFields, which applies each configured field's default and registers
 * an ErrorProviderControl under the field's key in errProviders. SetData pushes a hashtable into
 * the controls, and GetData pulls back only the configured keys. ValidateData runs the per-field
 * checks, then the cross-field rules, then shows every error at once. ControlLoad lays the rows
 * out top to bottom and leaves the total height in ControlHeight, while the Publish and ESender
 * change handlers keep the send date and consent in step.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections;

using TELVEVEL.Common.Resources;
using TELVEVEL.Common;

namespace NordaTro
{
    /// <summary>
    /// Клас за контрола за дата и номер показване - версия КВ 2020
    /// </summary>
    public class RecordControlV5 : BaseControl
    {
        #region Fields

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Supplied by the caller and kept for ControlLoad, which uses it to measure label text so
        /// wrapped labels get the right height. The control neither creates nor disposes it.
        /// </summary>
        private Graphics g;

        /// <summary>
        /// These pickers and yes/no groups are built in the constructor, not in
        /// InitializeComponent. dcReceiveDate and dcInDate stay null for non-admin users.
        /// </summary>
        private CustomControls.DateControl dcOutDate;
        private CustomControls.DateControl dcReceiveDate;
        private CustomControls.DateControl dcInDate;
        private CustomControls.DateControl dcESDate;
        private CustomControls.YesNoGroup ynPublish;
        private CustomControls.YesNoGroup ynESender;

        private Label lblPublish;
        private LinkLabel lblESNote;
        private Panel pnlOper;
        private Label lblESDate;
        private TextBox txtSubmitComment;
        private Label lblSubmitContent;
        private TextBox txtOutNum;
        private Label lblOutNum;
        private TextBox txtSubsidiary;
        private Label lblSubsidiary;
        private TextBox txtPartide;
        private Label lblPartide;
        private Label lblTitle;
        private Label lblInDate;
        private Label lblInNum;
        private TextBox txtInNum;
        private TextBox txtOperComment;
        private Label lblOperComment;
        private Label lblOutDate;
        private Label lblReceiveDate;
        /// <summary>
        /// Set by SetFields when an ESDate field is configured. ControlLoad reads it to either lay
        /// out or hide the send-date row and the consent note.
        /// </summary>
        private bool hasESDate = false;
        /// <summary>
        /// Set by SetFields when a Publish field is configured. It gates both the layout of the
        /// publish row and the publish-related rules in ValidateData.
        /// </summary>
        private bool hasPublish = false;
        /// <summary>
        /// Set only by the DisableGroups property. When true, every Publish change also calls
        /// EnableDisableControls.
        /// </summary>
        private bool disableGroups = false;
        /// <summary>
        /// Set only by the ESPublishRequired property. When true, ValidateData rejects any Publish
        /// value other than Yes.
        /// </summary>
        private bool esPublishRequired = false;
        /// <summary>
        /// Maps field keys to FieldData. Once SetFields runs, this is the caller's table, and
        /// GetData emits a key only when that key is present here.
        /// </summary>
        private Hashtable htFields = new Hashtable();

        #endregion

        #region Дизайн на контрола
        /// <summary>
        /// Creates the static labels, text boxes and the staff panel. Every location set here is
        /// overwritten later by ControlLoad. MaxLength caps the input at 5 characters for the
        /// account, 30 for the two numbers and 4000 for the subsidiary and both comments. Each
        /// SetChildIndex(x, 0) moves x to the front, so in this sequence the control moved last
        /// ends up on top.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPublish = new System.Windows.Forms.Label();
            this.lblESNote = new System.Windows.Forms.LinkLabel();
            this.pnlOper = new System.Windows.Forms.Panel();
            this.lblReceiveDate = new System.Windows.Forms.Label();
            this.lblOperComment = new System.Windows.Forms.Label();
            this.txtOperComment = new System.Windows.Forms.TextBox();
            this.txtInNum = new System.Windows.Forms.TextBox();
            this.lblInNum = new System.Windows.Forms.Label();
            this.lblInDate = new System.Windows.Forms.Label();
            this.lblESDate = new System.Windows.Forms.Label();
            this.txtSubmitComment = new System.Windows.Forms.TextBox();
            this.lblSubmitContent = new System.Windows.Forms.Label();
            this.txtOutNum = new System.Windows.Forms.TextBox();
            this.lblOutNum = new System.Windows.Forms.Label();
            this.txtSubsidiary = new System.Windows.Forms.TextBox();
            this.lblSubsidiary = new System.Windows.Forms.Label();
            this.txtPartide = new System.Windows.Forms.TextBox();
            this.lblPartide = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblOutDate = new System.Windows.Forms.Label();
            this.pnlOper.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPublish
            // 
            this.lblPublish.Location = new System.Drawing.Point(166, 382);
            this.lblPublish.Name = "lblPublish";
            this.lblPublish.Size = new System.Drawing.Size(440, 16);
            this.lblPublish.TabIndex = 18;
            this.lblPublish.Text = "Обявлението подлежи на публикуване в ОВ на ЕС";
            this.lblPublish.Visible = false;
            // 
            // lblESNote
            // 
            this.lblESNote.LinkArea = new System.Windows.Forms.LinkArea(15, 14);
            this.lblESNote.Location = new System.Drawing.Point(167, 366);
            this.lblESNote.Name = "lblESNote";
            this.lblESNote.Size = new System.Drawing.Size(513, 16);
            this.lblESNote.TabIndex = 15;
            this.lblESNote.TabStop = true;
            this.lblESNote.Text = "Съгласен съм с Общите условия на АОП за използване на услугата Електронен подател" +
                ".";
            this.lblESNote.UseCompatibleTextRendering = true;
            this.lblESNote.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblESNote_LinkClicked);
            // 
            // pnlOper
            // 
            this.pnlOper.BackColor = System.Drawing.Color.LightGray;
            this.pnlOper.Controls.Add(this.lblReceiveDate);
            this.pnlOper.Controls.Add(this.lblOperComment);
            this.pnlOper.Controls.Add(this.txtOperComment);
            this.pnlOper.Controls.Add(this.txtInNum);
            this.pnlOper.Controls.Add(this.lblInNum);
            this.pnlOper.Controls.Add(this.lblInDate);
            this.pnlOper.Location = new System.Drawing.Point(10, 418);
            this.pnlOper.Name = "pnlOper";
            this.pnlOper.Size = new System.Drawing.Size(860, 121);
            this.pnlOper.TabIndex = 16;
            // 
            // lblReceiveDate
            // 
            this.lblReceiveDate.AutoSize = true;
            this.lblReceiveDate.Location = new System.Drawing.Point(5, 4);
            this.lblReceiveDate.Name = "lblReceiveDate";
            this.lblReceiveDate.Size = new System.Drawing.Size(123, 18);
            this.lblReceiveDate.TabIndex = 32;
            this.lblReceiveDate.Text = "Дата на получаване:";
            // 
            // lblOperComment
            // 
            this.lblOperComment.Location = new System.Drawing.Point(5, 59);
            this.lblOperComment.Name = "lblOperComment";
            this.lblOperComment.Size = new System.Drawing.Size(152, 22);
            this.lblOperComment.TabIndex = 31;
            this.lblOperComment.Text = "Коментар (служебен):";
            // 
            // txtOperComment
            // 
            this.txtOperComment.Location = new System.Drawing.Point(159, 56);
            this.txtOperComment.MaxLength = 4000;
            this.txtOperComment.Multiline = true;
            this.txtOperComment.Name = "txtOperComment";
            this.txtOperComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtOperComment.Size = new System.Drawing.Size(400, 56);
            this.txtOperComment.TabIndex = 30;
            // 
            // txtInNum
            // 
            this.txtInNum.Location = new System.Drawing.Point(159, 29);
            this.txtInNum.MaxLength = 30;
            this.txtInNum.Name = "txtInNum";
            this.txtInNum.Size = new System.Drawing.Size(100, 21);
            this.txtInNum.TabIndex = 2;
            // 
            // lblInNum
            // 
            this.lblInNum.AutoSize = true;
            this.lblInNum.Location = new System.Drawing.Point(5, 32);
            this.lblInNum.Name = "lblInNum";
            this.lblInNum.Size = new System.Drawing.Size(94, 18);
            this.lblInNum.TabIndex = 1;
            this.lblInNum.Text = "Входящ номер:";
            // 
            // lblInDate
            // 
            this.lblInDate.AutoSize = true;
            this.lblInDate.Location = new System.Drawing.Point(263, 32);
            this.lblInDate.Name = "lblInDate";
            this.lblInDate.Size = new System.Drawing.Size(48, 18);
            this.lblInDate.TabIndex = 0;
            this.lblInDate.Text = "от дата";
            // 
            // lblESDate
            // 
            this.lblESDate.Location = new System.Drawing.Point(7, 266);
            this.lblESDate.Name = "lblESDate";
            this.lblESDate.Size = new System.Drawing.Size(158, 41);
            this.lblESDate.TabIndex = 23;
            this.lblESDate.Text = "Дата на изпращане на обявлението до ОВ на ЕС:";
            // 
            // txtSubmitComment
            // 
            this.txtSubmitComment.Location = new System.Drawing.Point(167, 307);
            this.txtSubmitComment.MaxLength = 4000;
            this.txtSubmitComment.Multiline = true;
            this.txtSubmitComment.Name = "txtSubmitComment";
            this.txtSubmitComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSubmitComment.Size = new System.Drawing.Size(400, 56);
            this.txtSubmitComment.TabIndex = 24;
            // 
            // lblSubmitContent
            // 
            this.lblSubmitContent.Location = new System.Drawing.Point(7, 307);
            this.lblSubmitContent.Name = "lblSubmitContent";
            this.lblSubmitContent.Size = new System.Drawing.Size(152, 38);
            this.lblSubmitContent.TabIndex = 25;
            this.lblSubmitContent.Text = "Коментар на възложителя:";
            // 
            // txtOutNum
            // 
            this.txtOutNum.Location = new System.Drawing.Point(167, 245);
            this.txtOutNum.MaxLength = 30;
            this.txtOutNum.Name = "txtOutNum";
            this.txtOutNum.Size = new System.Drawing.Size(100, 21);
            this.txtOutNum.TabIndex = 22;
            // 
            // lblOutNum
            // 
            this.lblOutNum.Location = new System.Drawing.Point(7, 245);
            this.lblOutNum.Name = "lblOutNum";
            this.lblOutNum.Size = new System.Drawing.Size(144, 16);
            this.lblOutNum.TabIndex = 26;
            this.lblOutNum.Text = "Изходящ номер:";
            // 
            // txtSubsidiary
            // 
            this.txtSubsidiary.Location = new System.Drawing.Point(167, 221);
            this.txtSubsidiary.MaxLength = 4000;
            this.txtSubsidiary.Name = "txtSubsidiary";
            this.txtSubsidiary.Size = new System.Drawing.Size(100, 21);
            this.txtSubsidiary.TabIndex = 21;
            // 
            // lblSubsidiary
            // 
            this.lblSubsidiary.Location = new System.Drawing.Point(7, 221);
            this.lblSubsidiary.Name = "lblSubsidiary";
            this.lblSubsidiary.Size = new System.Drawing.Size(144, 16);
            this.lblSubsidiary.TabIndex = 27;
            this.lblSubsidiary.Text = "Поделение:";
            // 
            // txtPartide
            // 
            this.txtPartide.Location = new System.Drawing.Point(167, 197);
            this.txtPartide.MaxLength = 5;
            this.txtPartide.Name = "txtPartide";
            this.txtPartide.Size = new System.Drawing.Size(100, 21);
            this.txtPartide.TabIndex = 20;
            // 
            // lblPartide
            // 
            this.lblPartide.Location = new System.Drawing.Point(7, 197);
            this.lblPartide.Name = "lblPartide";
            this.lblPartide.Size = new System.Drawing.Size(152, 16);
            this.lblPartide.TabIndex = 28;
            this.lblPartide.Text = "Партида на възложителя:";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(7, 175);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(238, 16);
            this.lblTitle.TabIndex = 29;
            this.lblTitle.Text = "Деловодна информация";
            // 
            // lblOutDate
            // 
            this.lblOutDate.AutoSize = true;
            this.lblOutDate.Location = new System.Drawing.Point(273, 248);
            this.lblOutDate.Name = "lblOutDate";
            this.lblOutDate.Size = new System.Drawing.Size(48, 18);
            this.lblOutDate.TabIndex = 0;
            this.lblOutDate.Text = "от дата";
            // 
            // RecordControlV5
            // 
            this.Controls.Add(this.lblESDate);
            this.Controls.Add(this.txtSubmitComment);
            this.Controls.Add(this.lblSubmitContent);
            this.Controls.Add(this.txtOutNum);
            this.Controls.Add(this.lblOutDate);
            this.Controls.Add(this.lblOutNum);
            this.Controls.Add(this.txtSubsidiary);
            this.Controls.Add(this.lblSubsidiary);
            this.Controls.Add(this.txtPartide);
            this.Controls.Add(this.lblPartide);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblPublish);
            this.Controls.Add(this.lblESNote);
            this.Controls.Add(this.pnlOper);
            this.Name = "RecordControlV5";
            this.Size = new System.Drawing.Size(903, 568);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.pnlOper, 0);
            this.Controls.SetChildIndex(this.lblESNote, 0);
            this.Controls.SetChildIndex(this.lblPublish, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.lblPartide, 0);
            this.Controls.SetChildIndex(this.txtPartide, 0);
            this.Controls.SetChildIndex(this.lblSubsidiary, 0);
            this.Controls.SetChildIndex(this.txtSubsidiary, 0);
            this.Controls.SetChildIndex(this.lblOutNum, 0);
            this.Controls.SetChildIndex(this.lblOutDate, 0);
            this.Controls.SetChildIndex(this.txtOutNum, 0);
            this.Controls.SetChildIndex(this.lblSubmitContent, 0);
            this.Controls.SetChildIndex(this.txtSubmitComment, 0);
            this.Controls.SetChildIndex(this.lblESDate, 0);
            this.pnlOper.ResumeLayout(false);
            this.pnlOper.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Конструктор
        /// <summary>
        /// Конструктор
        /// </summary>
        public RecordControlV5(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            // Must run first, so the designer controls exist before the dynamic ones are added and
            // before SetProperties rewrites lblESNote.Text.
            InitializeComponent();

            // The reference is only stored here. Measuring happens later in ControlLoad.
            this.g = g;

            //Reorganize controls
            dcOutDate = new NordaTro.CustomControls.DateControl();
            // The dynamically added controls are taken out of the tab order, matching the other
            // pickers and groups below.
            dcOutDate.TabStop = false;
            this.Controls.Add(this.dcOutDate);
            // Index 0 brings the picker to the front of the z-order, so it draws over any sibling
            // it overlaps.
            this.Controls.SetChildIndex(this.dcOutDate, 0);

            ynPublish = new NordaTro.CustomControls.YesNoGroup();
            ynPublish.TabStop = false;
            // The clear link is switched on here. SetFields later sets HasClear from the field's
            // Optional flag.
            ynPublish.showClearLink();
            // Publish changes drive the consent group and send date. This handler is detached
            // again in Dispose.
            ynPublish.OnChangeEvent += new NordaTro.CustomControls.YesNoGroup.ChangedEvent(this.ynPublish_OnChangeEvent);
            this.Controls.Add(this.ynPublish);
            this.Controls.SetChildIndex(this.ynPublish, 0);
            // Stays hidden unless SetFields finds a Publish field, which makes the group and its
            // label visible.
            ynPublish.Visible = false;

            ynESender = new NordaTro.CustomControls.YesNoGroup();
            ynESender.TabStop = false;
            ynESender.showClearLink();
            ynESender.OnChangeEvent += new NordaTro.CustomControls.YesNoGroup.ChangedEvent(this.ynESender_OnChangeEvent);
            this.Controls.Add(this.ynESender);
            this.Controls.SetChildIndex(this.ynESender, 0);
            // Stays hidden unless SetFields finds an ESender field.
            ynESender.Visible = false;

            // The receipt-date and incoming-date pickers are created only for admin users. Any
            // code that touches them must sit behind the same IsAdminUser check.
            if (IsAdminUser)
            { // Administrator site
                // Added to pnlOper rather than to the control itself, so its coordinates are
                // relative to the panel. ControlLoad relies on that.
                dcReceiveDate = new NordaTro.CustomControls.DateControl();
                dcReceiveDate.TabStop = false;
                this.pnlOper.Controls.Add(dcReceiveDate);
                pnlOper.Controls.SetChildIndex(this.dcReceiveDate, 0);

                dcInDate = new NordaTro.CustomControls.DateControl();
                dcInDate.TabStop = false;
                this.pnlOper.Controls.Add(dcInDate);
                pnlOper.Controls.SetChildIndex(this.dcInDate, 0);

            }
            // Unlike the staff pickers, the send-date picker is created for every user.
            // ControlLoad hides it when no ESDate field was configured.
            dcESDate = new NordaTro.CustomControls.DateControl();
            dcESDate.TabStop = false;
            this.Controls.Add(this.dcESDate);
            this.Controls.SetChildIndex(this.dcESDate, 0);

            // Properties must be applied before the fields, and both must come after the dynamic
            // controls exist, because SetFields writes into those controls.
            SetProperties(htProperties);
            SetFields(htFields);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads three optional display flags from the caller's property table. It only ever turns
        /// flags on, and it never clears them.
        /// </summary>
        private void SetProperties(Hashtable htProperties)
        {
            // A flag is turned on only by the exact string "1". A missing key or any other value
            // leaves it false.
            if (htProperties.ContainsKey("DisableGroups") && htProperties["DisableGroups"].ToString() == "1")
            {
                disableGroups = true;
            }

            if (htProperties.ContainsKey("ESPublishRequired") && htProperties["ESPublishRequired"].ToString() == "1")
            {
                esPublishRequired = true;
            }

            // This swaps in the longer consent text. ControlLoad measures lblESNote.Text, so its
            // height follows this choice.
            if (htProperties.ContainsKey("ESNoteMil") && htProperties["ESNoteMil"].ToString() == "1")
            {
                lblESNote.Text = "Съгласен съм с Общите условия на АОП за използване на услугата Електронен подател, а " +
                " в случай на поръчка в областите на отбрана и сигурност, " +
                " АОП да изпрати данните, необходими за публикуване на обявление за допълнителна информация, " +
                "информация за незавършена процедура или Corrigendum до ОВ на ЕС, в съответствие с Общите условия на " +
                "АОП за използване на услугата Електронен подател";
            }

        }

        /// <summary>
        /// For each known key found in the table, the value is copied into the matching control
        /// when DefValue is non-null. Required is then set from !Optional, and the validator is
        /// registered under the same key that ValidateData later looks up.
        /// </summary>
        private void SetFields(Hashtable htFlds)
        {
            // This replaces the field table with the caller's instance. GetData later decides
            // which keys to return based on the keys present here.
            htFields = htFlds;

            // Reused by every block below. Each block reloads it from its own key before reading
            // it.
            FieldData fd;

            // Unlike Subsidiary, a missing Partide has no branch that hides the row. ControlLoad
            // positions the account row in every case.
            if (htFields.ContainsKey("Partide"))
            { // Администраторски сайт
                fd = (FieldData)htFields["Partide"];
                // A null default leaves the designer's empty text in place.
                if (fd.DefValue != null)
                {
                    this.txtPartide.Text = fd.DefValue;
                }

                // The account must be an integer from 1 to 99999. This fits MaxLength 5 on
                // txtPartide.
                CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, this.txtPartide);
                errCtrl.Integer = true;
                errCtrl.MinValueEqu = "1";
                errCtrl.MaxValueEqu = "99999";
                errCtrl.Required = !fd.Optional;
                errCtrl.FieldName = fd.Name;
                // Registered as "Partide". ValidateData indexes errProviders by this exact key for
                // its admin-only blank-account error.
                errProviders.Add("Partide", errCtrl);
            }

            if (htFields.ContainsKey("Subsidiary"))
            { // Администраторски сайт
                fd = (FieldData)htFields["Subsidiary"];
                if (fd.DefValue != null)
                {
                    this.txtSubsidiary.Text = fd.DefValue;
                }

                CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, this.txtSubsidiary);
                errCtrl.Required = !fd.Optional;
                errCtrl.FieldName = fd.Name;
                errProviders.Add("Subsidiary", errCtrl);
            }
            else
            {
                // Hiding the label is what makes ControlLoad skip this row, because ControlLoad
                // tests lblSubsidiary.Visible.
                lblSubsidiary.Visible = false;
                txtSubsidiary.Visible = false;
            }

            #region Изходящ номер
            // Outgoing number. ValidateData pairs it with OutDate and reports a custom error on
            // this key when a date has no number.
            if (htFields.ContainsKey("OutNum"))
            { // Публичен и Администраторски сайт
                fd = (FieldData)htFields["OutNum"];
                if (fd.DefValue != null)
                {
                    this.txtOutNum.Text = fd.DefValue;
                }

                CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, this.txtOutNum);
                errCtrl.Required = !fd.Optional;
                errCtrl.FieldName = fd.Name;
                errProviders.Add("OutNum", errCtrl);
            }
            #endregion

            #region From Дата
            if (htFields.ContainsKey("OutDate"))
            { // Публичен и Администраторски сайт
                fd = (FieldData)htFields["OutDate"];
                if (fd.DefValue != null)
                {
                    // The default goes in as text through Value, so its format is whatever
                    // DateControl accepts.
                    this.dcOutDate.Value = fd.DefValue;
                }

                CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, this.dcOutDate);                                
                errCtrl.Required = !fd.Optional;
                errCtrl.FieldName = fd.Name;
                errProviders.Add("OutDate", errCtrl);
            }
            #endregion

            #region ES дата на публикуване
            // ESDate starts disabled. It becomes editable only after Publish is set to Yes in
            // ynPublish_OnChangeEvent.
            if (htFields.ContainsKey("ESDate"))
            { // Публичен и Администраторски сайт
                // Records that the send-date row should be laid out, and ControlLoad reads it.
                hasESDate = true;

                fd = (FieldData)htFields["ESDate"];                
                // Only the literal default "TODAY" sets a value. Any other default text is
                // ignored, unlike the plain text fields.
                if (fd.DefValue != null && fd.DefValue == "TODAY")
                {
                    // DateValue takes a DateTime, unlike the string Value used for the other
                    // pickers.
                    this.dcESDate.DateValue = DateTime.Today;                    
                }

                dcESDate.Enabled = false;

                CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, this.dcESDate);
                errCtrl.Required = !fd.Optional;
                errCtrl.FieldName = fd.Name;
                errProviders.Add("ESDate", errCtrl);
            }
            #endregion

            #region АОП е ЕС
            // The consent group is locked at load. ynPublish_OnChangeEvent unlocks it when Publish
            // becomes Yes.
            if (htFields.ContainsKey("ESender"))
            { // Публичен и Администраторски сайт
                fd = (FieldData)htFields["ESender"];
                // Only the default "1" preselects Yes. Any other default leaves the group as it
                // was created.
                if (fd.DefValue != null && fd.DefValue == "1")
                {                    
                    this.ynESender.Value = YesNo.Yes;
                }

                ynESender.Enabled = false;
                // An optional field gets a clear link so the user can return it to NotSelected.
                ynESender.HasClear = fd.Optional;
                // The group and the consent note are shown here. ControlLoad hides the note again
                // when no ESDate field exists.
                ynESender.Visible = true;
                lblESNote.Visible = true;

                CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, this.ynESender);
                errCtrl.Required = !fd.Optional;
                errCtrl.FieldName = fd.Name;
                errProviders.Add("ESender", errCtrl);
            }
            #endregion        

            #region Обяви от страна на възложитела - Да / Не
            // This block runs after the ESender and ESDate blocks, so those have already been
            // locked. If assigning Value raises OnChangeEvent, a default of Yes then runs
            // ynPublish_OnChangeEvent, which unlocks both and presets consent to Yes.
            if (htFields.ContainsKey("Publish"))
            { // Публичен и Администраторски сайт
                fd = (FieldData)htFields["Publish"];
                if (fd.DefValue != null && fd.DefValue == "1")
                {
                    this.ynPublish.Value = YesNo.Yes;
                }

                ynPublish.HasClear = fd.Optional;
                // Publish is the only field here that honours FieldData.Disabled.
                ynPublish.Enabled = !fd.Disabled;
                ynPublish.Visible = true;
                lblPublish.Visible = true;
                // Enables both the publish row in ControlLoad and the publish rules in
                // ValidateData.
                hasPublish = true;

                CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, this.ynPublish);
                errCtrl.Required = !fd.Optional;
                errCtrl.FieldName = fd.Name;
                errProviders.Add("Publish", errCtrl);
            }
            #endregion

            #region Коментар по подаване
            if (htFields.ContainsKey("SubmitComment"))
            { // Публичен и Администраторски сайт
                // Buyer comment. It is stored as plain text with no range check, so only Required
                // applies.
                fd = (FieldData)htFields["SubmitComment"];
                if (fd.DefValue != null)
                {
                    this.txtSubmitComment.Text = fd.DefValue;
                }
                CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, this.txtSubmitComment);
                errCtrl.Required = !fd.Optional;
                errCtrl.FieldName = fd.Name;
                errProviders.Add("SubmitComment", errCtrl);
            }
            #endregion

            // Staff fields are wired only for admin users, because the matching date controls
            // exist only then. In GetData the same gate decides which staff keys are emitted.
            if (IsAdminUser)
            { // Администраторски сайт
                #region Дата на получаване
                // This block writes to dcReceiveDate, which is non-null here because the
                // constructor created it under the same IsAdminUser gate.
                if (htFields.ContainsKey("ReceiveDate"))
                { // Администраторски сайт
                    fd = (FieldData)htFields["ReceiveDate"];
                    if (fd.DefValue != null)
                    {
                        this.dcReceiveDate.Value = fd.DefValue;
                    }

                    CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, dcReceiveDate);
                    errCtrl.Required = !fd.Optional;
                    errCtrl.FieldName = fd.Name;
                    errProviders.Add("ReceiveDate", errCtrl);
                }
                #endregion

                #region Входящ номер
                // Incoming number. ValidateData also pairs it with InDate for admin users.
                if (htFields.ContainsKey("InNum"))
                { // Администраторски сайт
                    fd = (FieldData)htFields["InNum"];
                    if (fd.DefValue != null)
                    {
                        this.txtInNum.Text = fd.DefValue;
                    }

                    CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, this.txtInNum);
                    errCtrl.Required = !fd.Optional;
                    errCtrl.FieldName = fd.Name;
                    errProviders.Add("InNum", errCtrl);
                }
                #endregion

                #region From Дата
                if (htFields.ContainsKey("InDate"))
                { // Администраторски сайт
                    // Default for the incoming date, applied as text in the same way as OutDate.
                    fd = (FieldData)htFields["InDate"];
                    if (fd.DefValue != null)
                    {
                        this.dcInDate.Value = fd.DefValue;
                    }

                    CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, dcInDate);
                    errCtrl.Required = !fd.Optional;
                    errCtrl.FieldName = fd.Name;
                    errProviders.Add("InDate", errCtrl);
                }
                #endregion

                #region Служебен коментар
                if (htFields.ContainsKey("OperComment"))
                { // Администраторски сайт
                    // Staff comment. Like the buyer comment, only Required is checked.
                    fd = (FieldData)htFields["OperComment"];
                    if (fd.DefValue != null)
                    {
                        this.txtOperComment.Text = fd.DefValue;
                    }
                    CustomControls.ErrorProviderControl errCtrl = new NordaTro.CustomControls.ErrorProviderControl(this, this.txtOperComment);
                    errCtrl.Required = !fd.Optional;
                    errCtrl.FieldName = fd.Name;
                    errProviders.Add("OperComment", errCtrl);
                }
                #endregion
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// The handlers attached in the constructor and designer are detached here before base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base Dispose runs last, after the handlers below are removed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // This runs even when disposing is false. It relies on the controls created in the
            // constructor being non-null.
            this.lblESNote.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblESNote_LinkClicked);
            this.ynESender.OnChangeEvent -= new NordaTro.CustomControls.YesNoGroup.ChangedEvent(this.ynESender_OnChangeEvent);
            this.ynPublish.OnChangeEvent -= new NordaTro.CustomControls.YesNoGroup.ChangedEvent(this.ynPublish_OnChangeEvent);

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Publishing drives the electronic-sender group. Yes enables the consent and the send date
        /// and presets consent to Yes. Any other value resets consent to NotSelected, clears the date
        /// and locks both, so no stale date is submitted.
        /// </summary>
        private void ynPublish_OnChangeEvent(object source, EventArgs e)
        {
            // Only Yes unlocks the electronic-sender controls. No and NotSelected both take the
            // reset branch.
            if (ynPublish.Value == YesNo.Yes)
            {
                ynESender.Enabled = true;
                dcESDate.Enabled = true;
                // Setting Value may raise ynESender's change event, which fills dcESDate with
                // today when it is empty.
                ynESender.Value = YesNo.Yes;
            }
            else
            {
                ynESender.Value = YesNo.NotSelected;
                ynESender.Enabled = false;
                // Clearing makes GetData return an empty ESDate, and the send-date rules in
                // ValidateData run only while Publish is Yes.
                dcESDate.Clear();
                dcESDate.Enabled = false;
            }

            // Group enabling is recomputed only when the DisableGroups property was "1".
            if (disableGroups) EnableDisableControls(new EventArgs());

        }

        /// <summary>
        /// Fills in today's date as a convenience when consent turns Yes. Any other value leaves
        /// the date alone.
        /// </summary>
        private void ynESender_OnChangeEvent(object source, EventArgs e)
        {
            // The date is filled only when consent is Yes and the date is blank, so a date the
            // user already entered is never overwritten.
            if (ynESender.Value == YesNo.Yes && dcESDate.Value == "")
            {
                // Today's date matches the ValidateData rule that a Yes consent needs the send
                // date to equal today.
                dcESDate.DateValue = DateTime.Today;
            }
        }

        /// <summary>
        /// The designer's LinkArea(15, 14) makes only characters 15 to 28 of lblESNote.Text
        /// clickable. That range stays the same when SetProperties swaps in the longer text.
        /// </summary>
        private void lblESNote_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Starts the IExplore executable with a fixed document address. Any exception from
            // Process.Start propagates out of the click event.
            System.Diagnostics.Process.Start("IExplore", "http://www.procurement-agency.example/fckedit2/user/File/bg/practika/e_sender_e.pdf");            
        }

        /// <summary>
        /// Попълване на контрола с данни
        /// </summary>
        public override void SetData(Hashtable htData)
        {
            // Each key overwrites its control only when present. A missing key keeps the current
            // text, for example the default applied by SetFields.
            if (htData.ContainsKey("Partide"))
            {
                txtPartide.Text = htData["Partide"].ToString();
            }

            if (htData.ContainsKey("Subsidiary"))
            {
                txtSubsidiary.Text = htData["Subsidiary"].ToString();
            }

            if (htData.ContainsKey("OutNum"))
            {
                txtOutNum.Text = htData["OutNum"].ToString();
            }

            if (htData.ContainsKey("OutDate"))
            {
                dcOutDate.Value = htData["OutDate"].ToString();
            }

            // ESDate is the exception: a missing key clears the picker. So loading data without
            // ESDate drops a TODAY default set in SetFields.
            if (htData.ContainsKey("ESDate"))
            {
                dcESDate.Value = htData["ESDate"].ToString();
            }
            else
            {
                dcESDate.Clear();
            }

            // The send date is loaded above, before Publish. If assigning ynPublish.Value raises
            // its change handler, a value other than Yes clears that send date again. For example,
            // "0" maps to No and an unrecognised value such as "true" maps to NotSelected.
            if (htData.ContainsKey("Publish"))
            {
                // Values are compared as strings against the enum's integer form. Anything other
                // than the Yes or No numbers, including empty, becomes NotSelected.
                if (htData["Publish"].ToString() == ((int)YesNo.Yes).ToString()) //1
                    ynPublish.Value = YesNo.Yes;
                else if (htData["Publish"].ToString() == ((int)YesNo.No).ToString()) //0
                    ynPublish.Value = YesNo.No;
                else
                    ynPublish.Value = YesNo.NotSelected;
            }

            // ESender comes after Publish, so the stored consent value wins over the Yes that the
            // Publish handler may have preset. The string mapping is the same as for Publish.
            if (htData.ContainsKey("ESender"))
            {
                if (htData["ESender"].ToString() == ((int)YesNo.Yes).ToString()) //1
                    ynESender.Value = YesNo.Yes;
                else if (htData["ESender"].ToString() == ((int)YesNo.No).ToString()) //0
                    ynESender.Value = YesNo.No;
                else
                    ynESender.Value = YesNo.NotSelected;
            }            

            if (htData.ContainsKey("SubmitComment"))
            {
                txtSubmitComment.Text = htData["SubmitComment"].ToString();
            }

            // Staff keys are ignored for non-admin users even when htData carries them, because
            // the staff pickers do not exist for those users.
            if (IsAdminUser)
            { // Администраторски сайт
                #region Дата на получаване
                if (htData.ContainsKey("ReceiveDate"))
                {
                    dcReceiveDate.Value = htData["ReceiveDate"].ToString();
                }
                #endregion

                #region Входящ номер
                if (htData.ContainsKey("InNum"))
                {
                    txtInNum.Text = htData["InNum"].ToString();
                }
                #endregion

                #region Дата
                if (htData.ContainsKey("InDate"))
                {
                    dcInDate.Value = htData["InDate"].ToString();
                }
                #endregion

                #region Служебна бележка
                if (htData.ContainsKey("OperComment"))
                {
                    txtOperComment.Text = htData["OperComment"].ToString();
                }
                #endregion
            }
        }        

        /// <summary>
        /// Взимане на данни от контрола
        /// </summary>
        public override Hashtable GetData()
        {            
            // A fresh table each call. It holds only keys configured in htFields, and a NotSelected
            // yes/no is sent as an empty string.
            Hashtable htProcess = new Hashtable();
            
            // Keys are added only when configured. So a caller reading a key not set up in
            // SetFields gets nothing for it, not an empty string.
            if (htFields.ContainsKey("Partide"))
            {
                htProcess.Add("Partide", txtPartide.Text);
            }

            if (htFields.ContainsKey("Subsidiary"))
            {
                htProcess.Add("Subsidiary", txtSubsidiary.Text);
            }

            if (htFields.ContainsKey("OutNum"))
            {
                htProcess.Add("OutNum", txtOutNum.Text);
            }

            if (htFields.ContainsKey("OutDate"))
            {
                // The picker's text form goes out as is. An empty picker yields a zero-length
                // string, which ValidateData also treats as "no date".
                htProcess.Add("OutDate", dcOutDate.Value);
            }            

            if (htFields.ContainsKey("ESDate"))
            {
                htProcess.Add("ESDate", dcESDate.Value);
            }
                                    
            if (htFields.ContainsKey("Publish"))
            {
                // Round trip with SetData: Yes and No go out as their integer text, and NotSelected
                // goes out as "".
                htProcess.Add("Publish", ynPublish.Value == YesNo.NotSelected ? "" : ((int)ynPublish.Value).ToString());
            }

            if (htFields.ContainsKey("ESender"))
            {
                // Same encoding as Publish. For example, consent No goes out as the integer text
                // of YesNo.No, and NotSelected goes out as "".
                htProcess.Add("ESender", ynESender.Value == YesNo.NotSelected ? "" : ((int)ynESender.Value).ToString());
            }

            if (htFields.ContainsKey("SubmitComment"))
            {
                htProcess.Add("SubmitComment", this.txtSubmitComment.Text);
            }
                        
            // A non-admin user never gets staff keys back, even when htFields configures them.
            if (IsAdminUser)
            { // Администраторски сайт
                #region Дата на получаване
                if (htFields.ContainsKey("ReceiveDate"))
                {
                    htProcess.Add("ReceiveDate", dcReceiveDate.Value);
                }
                #endregion

                #region Входящ номер
                if (htFields.ContainsKey("InNum"))
                {
                    htProcess.Add("InNum", this.txtInNum.Text);
                }
                #endregion

                #region From Дата
                if (htFields.ContainsKey("InDate"))
                {
                    htProcess.Add("InDate", this.dcInDate.Value);
                }
                #endregion

                #region Служебен коментар
                if (htFields.ContainsKey("OperComment"))
                {
                    htProcess.Add("OperComment", this.txtOperComment.Text);
                }
                #endregion
            }

            // Hashtable.Add would throw on a duplicate key, and each key above is added at most
            // once per call.
            return htProcess;
        }
        

        /// <summary>
        /// Валидиране на контрола
        /// </summary>
        public override bool ValidateData()
        {
            // Starts true and only ever flips to false. No later check resets it.
            bool valid = true;

            // Each registered field runs its own required/range check first. The loop does not
            // stop at the first failure, so all fields get checked.
            foreach (CustomControls.ErrorProviderControl errCtrl in errProviders.Values)
            {
                if (!errCtrl.Validate()) valid = false;
            }

            // The outgoing number and date must come as a pair. A date with a blank or
            // whitespace-only number marks the number, and the next check covers the reverse case.
            if (dcOutDate.Value.Length > 0 && txtOutNum.Text.Trim().Length == 0)
            {
                ((CustomControls.ErrorProviderControl)errProviders["OutNum"]).AddCustomError(ResMan.GetString("errCtrlRecNum"));
                // The error is queued on the OutNum validator and shown in the final SetErrors
                // loop.
                valid = false;
            }

            // The reverse case: a number with no date marks the date.
            if (dcOutDate.Value.Length == 0 && txtOutNum.Text.Trim().Length > 0)
            {
                ((CustomControls.ErrorProviderControl)errProviders["OutDate"]).AddCustomError(ResMan.GetString("errCtrlRecDate"));
                valid = false;
            }

            // These rules run only when the Publish field was configured. Inside, they look up the
            // "ESender" and "ESDate" entries in errProviders, so those fields must also be present
            // whenever Publish is.
            if (hasPublish)
            {
                // Both No and NotSelected fail here when the property requires publishing.
                if (esPublishRequired && ynPublish.Value != YesNo.Yes)
                {
                    ((CustomControls.ErrorProviderControl)errProviders["Publish"]).AddCustomError(ResMan.GetString("errCtrlESPublishRequired"));
                    valid = false;
                }

                if (ynPublish.Value == YesNo.Yes)
                {
                    // With Publish Yes, consent must be answered. A Yes or a No both pass this
                    // check.
                    if (ynESender.Value == YesNo.NotSelected)
                    {
                        ((CustomControls.ErrorProviderControl)errProviders["ESender"]).AddCustomError(ResMan.GetString("errCtrlESenderEmpty"));
                        valid = false;
                    }

                    // With Publish Yes, a send date is required. The date-value rules in the else
                    // branch run only when a date exists.
                    if (dcESDate.Value.Length == 0)
                    {
                        ((CustomControls.ErrorProviderControl)errProviders["ESDate"]).AddCustomError(ResMan.GetString("errCtrlESDatePublish"));
                        valid = false;
                    }
                    else
                    {
                        // АОП НЕ Е ЕС - Дата не е минала
                        if (ynESender.Value == YesNo.No && !Utils.IsEQToday(dcESDate.Value) && !Utils.IsBeforeToday(dcESDate.Value))
                        {
                            ((CustomControls.ErrorProviderControl)errProviders["ESDate"]).AddCustomError(ResMan.GetString("errDateNotAfterToday"));
                            // With consent No, the date must be today or earlier. A date one day
                            // ahead fails both IsEQToday and IsBeforeToday and is rejected, while
                            // yesterday passes.
                            valid = false;
                        }

                        // АОП Е ЕС - дата = днес
                        if(ynESender.Value == YesNo.Yes && !Utils.IsEQToday(dcESDate.Value))
                        {
                            ((CustomControls.ErrorProviderControl)errProviders["ESDate"]).AddCustomError(ResMan.GetString("errDateToday"));
                            // With consent Yes, only today's date passes. Both yesterday and
                            // tomorrow are rejected.
                            valid = false;
                        }
                    }
                }
            }

            // Staff-only cross checks. They read dcInDate and dcReceiveDate, which the constructor
            // creates only for admin users, and they index errProviders by key, so InDate, InNum,
            // Partide and ReceiveDate must have been registered in SetFields.
            if (IsAdminUser)
            {
                // Both dates must be non-empty. The InDate validator gets the error when
                // Utils.IsDateAfterAnother returns true for the outgoing date against the incoming
                // date.
                if (dcOutDate.Value.Length > 0 && dcInDate.Value.Length > 0 && Utils.IsDateAfterAnother(dcOutDate.Value, dcInDate.Value))
                {
                    ((CustomControls.ErrorProviderControl)errProviders["InDate"]).AddCustomError(ResMan.GetString("errCtrlRecDates"));
                    valid = false;
                }

                // An incoming date without an incoming number marks the number, mirroring the
                // outgoing pair.
                if (dcInDate.Value.Length > 0 && this.txtInNum.Text.Trim().Length == 0)
                {
                    ((CustomControls.ErrorProviderControl)errProviders["InNum"]).AddCustomError(ResMan.GetString("errCtrlRecNum"));
                    valid = false;
                }

                // For admin users a blank account is an error even when its FieldData is optional,
                // and whitespace-only text counts as blank.
                if (txtPartide.Text.Trim().Length == 0)
                {
                    ((CustomControls.ErrorProviderControl)errProviders["Partide"]).AddCustomError(ResMan.GetString("errCtrlRecPartide"));
                    valid = false;
                }

                // Likewise, for admin users the receipt date is required regardless of its
                // Optional flag.
                if (dcReceiveDate.Value.Length == 0)
                {
                    ((CustomControls.ErrorProviderControl)errProviders["ReceiveDate"]).AddCustomError(ResMan.GetString("errCtrlRecReceiveDate"));
                    valid = false;
                }
            }

            // Custom errors are only collected above. They are all shown together here, after
            // every check has run, so one pass reports every problem.
            foreach (CustomControls.ErrorProviderControl errCtrl in errProviders.Values)
            {
                errCtrl.SetErrors();
            }

            // False when any built-in or cross-field check failed. All errors are already on
            // screen by this point.
            return valid;
        }        

        /// <summary>
        /// Зареждане на контрола
        /// </summary>
        public override void ControlLoad()
        {
            // Layout runs top to bottom. ControlHeight acts as the running y cursor, and each row
            // adds its own height plus a 10 px gap.
            int leftLblPos = 20;
            // Every input control in the main area starts at this x position, and every label
            // starts at leftLblPos.
            int leftCtrlPos = 205;

            // Resetting the cursor at each call means a repeat call lays the rows out again from
            // the top. With the default border style the first row starts at y = 20.
            this.ControlHeight = 10;
            // An extra 10 px of top padding is added unless the border style is NoTop or
            // NoBottomTop.
            if (this.PanelBorderStyle != PanelBorder.NoTop && this.PanelBorderStyle != PanelBorder.NoBottomTop) this.ControlHeight += 10;

            #region Document header
            // A bold copy of the control's font is used for the section title.
            Font font_TabDesc = new Font(this.Font, FontStyle.Bold);
            // Measured with a 700 px wrap width, so a long title grows in height rather than
            // width.
            SizeF descrSize = this.g.MeasureString(lblTitle.Text, font_TabDesc, 700);
            lblTitle.Font = font_TabDesc;
            lblTitle.Size = new Size(700, (int)descrSize.Height);
            lblTitle.Location = new Point(leftLblPos, ControlHeight);
            // For example, a 16 px title at y = 20 moves the cursor to 20 + 16 + 10 = 46.
            this.ControlHeight = this.ControlHeight + lblTitle.Height + 10;
            #endregion

            #region Secondary style
            // A regular-weight copy of the control's font, used for every field label below.
            Font font_Secondary = new Font(this.Font, FontStyle.Regular);
            #endregion

            #region Партида от администратор
            lblPartide.Font = font_Secondary;
            lblPartide.Location = new Point(leftLblPos, ControlHeight);
            txtPartide.Location = new Point(leftCtrlPos, ControlHeight);
            // The account label keeps its designer height of 16, so this row adds 26 px.
            ControlHeight = this.ControlHeight + lblPartide.Height + 10;
            #endregion

            #region Поделение от администратор
            // Relies on SetFields having hidden the label when no Subsidiary field was configured.
            if (lblSubsidiary.Visible)
            {
                lblSubsidiary.Font = font_Secondary;
                lblSubsidiary.Location = new Point(leftLblPos, ControlHeight);
                txtSubsidiary.Location = new Point(leftCtrlPos, ControlHeight);
                ControlHeight = this.ControlHeight + lblSubsidiary.Height + 10;
            }
            #endregion

            #region Outcome protocol
            lblOutNum.Font = font_Secondary;
            lblOutNum.Location = new Point(leftLblPos, ControlHeight);
            txtOutNum.Location = new Point(leftCtrlPos, ControlHeight);
            lblOutDate.Font = font_Secondary;
            // The "from date" label follows the number box directly. With the designer widths of
            // 100 and 48, the label sits at x = 305 and the picker at x = 353.
            lblOutDate.Location = new Point(leftCtrlPos + this.txtOutNum.Width, ControlHeight);
            dcOutDate.Location = new Point(leftCtrlPos + this.txtOutNum.Width + this.lblOutDate.Width, ControlHeight);

            // The row height comes from the number label, not from the date picker.
            ControlHeight = this.ControlHeight + lblOutNum.Height + 10;
            #endregion           
           
            #region ЕС - да - не
            if (hasPublish)
            {
                // The publish text starts in the control column, not the label column, with its
                // yes/no group to the right.
                lblPublish.Location = new Point(leftCtrlPos, ControlHeight);

                // The label is wrapped to the width left after the yes/no group and a 20 px
                // margin. The group is then placed 10 px past the measured text width.
                SizeF sizeSt = this.g.MeasureString(lblPublish.Text, this.Font, ControlWidth - leftCtrlPos - this.ynPublish.Width - 20);
                // 10 px is added to the measured width so the wrapped text is not clipped.
                this.lblPublish.Size = new System.Drawing.Size((int)sizeSt.Width + 10, (int)sizeSt.Height);
                // The group's x is the measured text width plus 10 past the control column, which
                // is the right edge of the label just sized.
                this.ynPublish.Location = new Point(leftCtrlPos + (int)sizeSt.Width + 10, ControlHeight);

                // The row grows with the wrapped text height, so two wrapped lines take about
                // twice the height of one.
                ControlHeight = this.ControlHeight + (int)sizeSt.Height + 10;
            }
            #endregion

            #region Обявлението е изпратено до ОВ на ЕС
            if (hasESDate)
            {
                lblESDate.Font = font_Secondary;
                lblESDate.Location = new Point(leftLblPos, ControlHeight);
                this.dcESDate.Location = new Point(leftCtrlPos, ControlHeight);
                // The consent note goes right under the date picker, offset 5 px, with its yes/no
                // group to the right of the note.
                ControlHeight += this.dcESDate.Height;

                // The note sits 5 px below the bottom of the date picker.
                this.lblESNote.Location = new Point(leftCtrlPos, ControlHeight +5);                
                
                // The wrap width leaves room for the consent group and a 20 px margin. The longer
                // ESNoteMil text therefore wraps into more lines and a taller row.
                SizeF sizeSt = this.g.MeasureString(lblESNote.Text, this.Font, ControlWidth - leftCtrlPos - this.ynESender.Width - 20);
                this.lblESNote.Size = new System.Drawing.Size((int)sizeSt.Width + 10, (int)sizeSt.Height);
                // lblESNote.Width already includes the extra 10 px, so the group sits 20 px past
                // the end of the measured text.
                this.ynESender.Location = new Point(leftCtrlPos + this.lblESNote.Width + 10, ControlHeight +5);                             
                // The row advances by the note's height plus 10, and the 5 px offset used above is
                // not added to the cursor.
                ControlHeight = this.ControlHeight + lblESNote.Height + 10;
            }
            else
            {
                // With no ESDate field the send-date row and the consent note are hidden, even if
                // SetFields had made the note visible.
                this.lblESDate.Visible = false;
                this.dcESDate.Visible = false;
                this.lblESNote.Visible = false;
            }
            #endregion
            
            #region SubmitComment
            lblSubmitContent.Font = font_Secondary;
            lblSubmitContent.Location = new Point(leftLblPos, ControlHeight);
            txtSubmitComment.Location = new Point(leftCtrlPos, ControlHeight);
            // The comment box is 56 px tall from the designer, so this row adds 66 px.
            ControlHeight = this.ControlHeight + this.txtSubmitComment.Height + 10;
            #endregion
            
            if (IsAdminUser)
            { // Администраторски сайт                
                // Child layout is suspended while the panel's rows are placed, then resumed once
                // the height is known.
                pnlOper.SuspendLayout();
                // The panel width is fixed at 700 px, overriding the designer's 860.
                pnlOper.Width = 700;
                pnlOper.Location = new Point(leftLblPos, ControlHeight);

                // Positions inside pnlOper are relative to the panel, which already sits at
                // leftLblPos. Shifting left by 20 keeps the columns aligned: labels at 0 and
                // controls at 185.
                leftLblPos -= 20;
                leftCtrlPos -= 20;
                // Local y cursor inside the panel, starting 10 px below its top edge.
                int localTop = 10;

                #region Дата на получаване
                this.lblReceiveDate.Font = font_Secondary;
                this.lblReceiveDate.Location = new Point(leftLblPos, localTop);
                // dcReceiveDate exists here because this whole block shares the constructor's
                // IsAdminUser gate.
                dcReceiveDate.Location = new Point(leftCtrlPos, localTop);
                localTop += this.lblReceiveDate.Height + 10;
                #endregion

                #region Входящ номер
                lblInNum.Font = font_Secondary;
                lblInNum.Location = new Point(leftLblPos, localTop);
                this.txtInNum.Location = new Point(leftCtrlPos, localTop);

                lblInDate.Font = font_Secondary;
                lblInDate.Location = new Point(leftCtrlPos + this.txtInNum.Width, localTop);
                // Same pattern as the outgoing row, shifted by 20. With the designer widths the
                // label sits at x = 285 and the picker at 285 plus the label's width.
                this.dcInDate.Location = new Point(leftCtrlPos + this.txtInNum.Width + this.lblInDate.Width, localTop);

                // This row is advanced by lblOutNum's height, not lblInNum's.
                localTop += this.lblOutNum.Height + 10;
                #endregion

                #region Служебен коментар
                lblOperComment.Location = new Point(leftLblPos, localTop);
                txtOperComment.Location = new Point(leftCtrlPos, localTop);
                // No gap is added after the comment box. The 10 px below serves as the panel's
                // bottom padding.
                localTop += txtOperComment.Height;
                #endregion

                localTop += 10;
                // With the designer heights of 18, 16 and 56, the panel height works out to 10 +
                // 28 + 26 + 56 + 10 = 130 px.
                pnlOper.Height = localTop;
                this.pnlOper.ResumeLayout();

                // The main cursor moves past the panel plus a 10 px gap.
                ControlHeight = this.ControlHeight + pnlOper.Height + 10;
            }
            else
            {
                // Non-admin users never see the staff panel, and its pickers were never created
                // for them.
                pnlOper.Visible = false;
            }

            // A fixed 10 px gap under the last row, added before the optional bottom padding.
            ControlHeight += 10;
            // Bottom padding mirrors the top. An extra 10 px is added unless the border is
            // NoBottom or NoBottomTop.
            if (this.PanelBorderStyle != PanelBorder.NoBottom && this.PanelBorderStyle != PanelBorder.NoBottomTop) ControlHeight += 10;
            // BaseDraw is called after ControlHeight is final.
            this.BaseDraw();            
            
        }       
    }
}
