using System;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
    public partial class TextsCorrection : UserControl
    {
        /// <summary>
        /// Събитие, задействащо се при кликване върху бутона за изтриване
        /// </summary>
        public event DeleteEvent OnDeleteEvent;
        public delegate void DeleteEvent(object source, EventArgs e);

        // Определя начина на корекция. Ако стойността е CorrectionAction.Add,
        // маха се показването на второто текстово поле. В противен случай полето е
        // видимо за въвеждане на информация
        private CorrectionAction action = CorrectionAction.Change;

        /// <summary>
        /// Конструктор на класа. Подготвя работната среда
        /// </summary>
        public TextsCorrection(CorrectionAction a)
        {
            // Must run first, because everything below changes controls it creates.
            InitializeComponent();

            // Присвояваме действието
            action = a;
            // For a new item the second field is hidden and the first is widened from 230 to 460,
            // so it ends at 184 + 460 = 644, eight pixels before the delete button at 652.
            if (action == CorrectionAction.Add)
            {
                txtText2.Visible = false;
                txtText1.Width = 460;
            }

            // Подготвяме бутона за изтриване
            btnDelete.Image = ResMan.GetImage("garbage16x16.png");
            btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // Overrides the 23x23 designer size; the location stays at 652, 16.
            btnDelete.Size = new System.Drawing.Size(20, 20);
            ttClear.SetToolTip(btnDelete, "Изтриване на корекция");
        }

        /// <summary>
        /// Заглавието на корекцията
        /// </summary>
        public string TextTitle
        {
            get { return txtTitle.Text; }
            set { txtTitle.Text = value; }
        }

        /// <summary>
        /// Първият ред от корекцията
        /// </summary>
        public string Text1
        {
            get { return txtText1.Text; }
            set { txtText1.Text = value; }
        }

        /// <summary>
        /// Вторият ред от корекцията
        /// </summary>
        public string Text2
        {
            get { return txtText2.Text; }
            set { txtText2.Text = value; }
        }

        /// <summary>
        /// Дали данните в единицата са празни
        /// </summary>
        /// <returns>true, ако всички полета са празни; в противен случай false</returns>
        public bool IsEmpty()
        {
            // The hidden second field is ignored for a new item. Only length is checked, so
            // whitespace counts as input.
            if (action == CorrectionAction.Add)
                return ((txtTitle.Text.Length == 0) && (txtText1.Text.Length == 0));
            else
                return ((txtTitle.Text.Length == 0) && (txtText1.Text.Length == 0) && (txtText2.Text.Length == 0));
        }

        /// <summary>
        /// Дали данните са коректни
        /// </summary>
        public bool IsCorrect()
        {
            // A partly filled row is neither empty nor correct.
            if (action == CorrectionAction.Add)    // Момента няма нужда от допълнителна проверка
                return ((txtTitle.Text.Length > 0) && (txtText1.Text.Length > 0));
            else
                return ((txtTitle.Text.Length > 0) && (txtText1.Text.Length > 0) && (txtText2.Text.Length > 0));
        }

        public void SetInitialFocus()
        {
            txtTitle.Focus();
        }

        /// <summary>
        /// Събитие, регистриращо кликване върху бутона за изтрива
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The sender is this row, not the button, and the row does not remove itself.
            if (OnDeleteEvent != null)
                OnDeleteEvent(this, e);
        }
    }
}
