/*
 * Builds a vertical list of check boxes, radio buttons, labels, link labels, optional text fields
 * and clear buttons from the rows of a DataTable, then reads, writes, validates and prints the
 * selected positions. Bind lays out the rows one after another and fills shared tables: boxes by
 * row key, text fields by the same key, and each key's parent in a tree. Every other member works
 * from these tables, so Bind must run before FieldValue, the validation methods or Print. Checking
 * a box enables or clears its attached text field, and clear buttons uncheck the radio buttons of
 * their group. Validation adds messages to ErrorProviderControl objects that SetupErrorProviders
 * creates under "err_" plus the text box name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;

namespace NordaTro.CustomControls
{
    /// <summary>
    /// The width is fixed by the constructor, and the height is set only when Bind finishes, from
    /// the lowest row it placed.
    /// </summary>
    public class MixedBoxList : UserControl
    {
        #region GLOBAL UNITEMED VALUES

        /// <summary>
        /// Graphics supplied by the caller and used only to measure label text in Bind, so it has
        /// to stay usable until Bind has run.
        /// </summary>
        private Graphics g;
        /// <summary>
        /// Base font for every label; bold or italic copies are made from it according to a row's
        /// Style column.
        /// </summary>
        private Font font;
        /// <summary>
        /// Decides whether a box sits to the left of its label (Align.Left) or at the right edge of
        /// the width; it is also passed on to printing.
        /// </summary>
        private Align textAlign;
        /// <summary>
        /// Last table given to Bind; Print reads its rows again, so Print needs Bind to have run
        /// first.
        /// </summary>
        private DataTable dataTbl;

        /// <summary>
        /// Raised from CheckedChanged after the attached text field has already been enabled or
        /// cleared.
        /// </summary>
        public delegate void CheckedChangedEvent(object source, EventArgs e);
        public event CheckedChangedEvent OnCheckedChangedEvent;

        /// <summary>
        /// Total width used as the limit for measuring text and as the offset for right-aligned
        /// boxes.
        /// </summary>
        private int width = 0;
        /// <summary>
        /// Running maximum of the layout position in Bind; it becomes the control's height.
        /// </summary>
        private int ctrlHeight = 0;

        /// <summary>
        /// Maps a row key to the TextBox2 created for a FIELD row; the key equals the box's Name,
        /// so a box's field is found by looking up c.Name.
        /// </summary>
        private Hashtable htTextFields = new Hashtable();
        /// <summary>
        /// Maps a text box name ("fld_" plus key) to the raw Validate string, whose rules are
        /// separated by '|'.
        /// </summary>
        private Hashtable htTextValidate = new Hashtable();
        /// <summary>
        /// Maps a row key to its box: a CheckBox2, a RadioButton2, or a plain Control for other row
        /// types; CLEAR rows get no entry.
        /// </summary>
        private Hashtable boxes = new Hashtable();
        /// <summary>
        /// Maps a row key to its parent key; "0" marks a top-level row, and getLevel walks these
        /// links to compute indentation.
        /// </summary>
        private Hashtable tree = new Hashtable();

        private bool hasClear = false;
        private bool hasClearShort = false;

        /// <summary>
        /// When true, each box's group name is its parent key, so radio buttons are exclusive per
        /// parent; when false, all boxes share group "0". Only Bind reads it.
        /// </summary>
        private bool isMultiGroup = true;
        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Only stores the layout settings; no child controls exist until Bind is called.
        /// </summary>
        public MixedBoxList(Graphics g,
            int width,
            Font f,
            Align a)
        {
            this.width = width;
            this.g = g;
            this.font = f;
            this.textAlign = a;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Detaches the handlers that Bind attached. Only direct children are visited, which is
            // where Bind adds them.
            foreach (Control c in Controls)
            {
                if (c is LinkLabel)
                    (c as LinkLabel).LinkClicked -= new LinkLabelLinkClickedEventHandler(LinkClicked);

                if (c is CheckBox2)
                    (c as CheckBox2).CheckedChanged -= new EventHandler(CheckedChanged);

                if (c is Button)
                    (c as Button).Click -= new EventHandler(Clear_Click);
            }
            // The tooltip is released once and then set to null, so a second Dispose call skips
            // this block.
            if (ttClear != null)
            {
                ttClear.RemoveAll();
                ttClear.Dispose();
                ttClear = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Возвращает высоту рассчитанного баттон-листа
        /// </summary>
        public int CtrlHeight
        {
            // Stays 0 until Bind has run.
            get
            {
                return ctrlHeight;
            }
        }
        /// <summary>
        /// Вариант с null значением
        /// </summary>
        public bool HasClear
        {
            set
            {
                hasClear = value;
            }
        }

        public bool HasClearShort
        {
            set
            {
                hasClearShort = value;
            }
        }

        public bool IsMultiGroup
        {
            // Bind reads this while creating boxes, so changing it afterwards does not regroup
            // existing boxes.
            set
            {
                isMultiGroup = value;
            }
        }
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Метод проверяет было ли выбрано хотябы одно положение
        /// </summary>
        /// <returns></returns>
        public bool HasValue()
        {
            // True as soon as any box is checked, or as soon as a hidden box has a non-empty text
            // field.
            bool result = false;
            foreach (Control c in boxes.Values)
            {
                if (c is CheckBox2 && (c as CheckBox2).Checked || c is RadioButton2 && (c as RadioButton2).Checked)
                {
                    result = true;
                    break;
                }

                // A box that is not displayed cannot be checked, so its text field counts as a
                // value on its own. For example, a hidden TEXT row whose field holds "abc" makes
                // the result true.
                if (!(c is CheckBox2 && (c as CheckBox2).Display) &&
                    !(c is RadioButton2 && (c as RadioButton2).Display))
                {
                    if (htTextFields.ContainsKey(c.Name))
                    {
                        TextBox txt = (TextBox)htTextFields[c.Name];
                        if (txt.Text.Length > 0)
                        {
                            result = true;
                            break;
                        }

                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Возвращает/устанавливает выюранные/отображаемые позиции
        /// </summary>
        public Hashtable FieldValue
        {
            get
            {
                // Builds a new key-to-text map on every read. A checked box maps to "" or to its
                // field text. A hidden box with a field is always included, even when its text is
                // empty: a checked "A" with field "x" and a hidden "B" with an empty field give
                // {A:"x", B:""}.
                Hashtable h = new Hashtable();
                foreach (Control c in boxes.Values)
                {
                    bool display = (c is CheckBox2 && (c as CheckBox2).Display) || (c is RadioButton2 && (c as RadioButton2).Display);
                    if ((c is CheckBox2 && (c as CheckBox2).Checked) ||
                        (c is RadioButton2 && (c as RadioButton2).Checked) ||
                        (!display && htTextFields.ContainsKey(c.Name)))
                    {
                        h.Add(c.Name, "");
                        if (htTextFields.ContainsKey(c.Name))
                        {
                            TextBox txt = (TextBox)htTextFields[c.Name];
                            h[c.Name] = txt.Text;
                        }
                    }
                }
                return h;
            }
            set
            {
                // Every box is unchecked and every field is emptied first, so keys missing from
                // the value end up unselected and blank.
                Control box;
                foreach (object o in boxes.Values)
                {
                    box = (Control)o;
                    if (box is CheckBox2) (box as CheckBox2).Checked = false;
                    if (box is RadioButton2) (box as RadioButton2).Checked = false;
                }
                foreach (TextBox textbox in htTextFields.Values)
                {
                    textbox.Text = "";
                }
                // Keys that are not box names are ignored. Only displayed boxes get checked;
                // hidden boxes are selected through their field text alone.
                foreach (string key in value.Keys)
                {
                    if (boxes.ContainsKey(key))
                    {
                        box = (Control)boxes[key];
                        bool display = (box is CheckBox2 && (box as CheckBox2).Display) || (box is RadioButton2 && (box as RadioButton2).Display);
                        if (display)
                        {
                            if (box is CheckBox2) (box as CheckBox2).Checked = true;
                            if (box is RadioButton2) (box as RadioButton2).Checked = true;
                        }
                    }
                    // The text is written after the box is checked. Checking a radio button fires
                    // CheckedChanged, which clears the fields of the other buttons in its group,
                    // so the text written here for this key is kept. Non-null values must be
                    // strings because of the cast.
                    if (value[key] != null)
                    {
                        if (htTextFields.ContainsKey(key))
                        {
                            ((TextBox)htTextFields[key]).Text = (string)value[key];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// рекурсивная функция получения 
        /// уровня вложенности контрола
        /// </summary>
        /// <param name="id"></param>
        /// <param name="level"></param>
        private void getLevel(string id, ref int level)
        {
            // Counts ancestors until a parent of "0" or a key that is not in the tree. If C's
            // parent is B, B's parent is A and A's parent is "0", C gets level 2. Parent links
            // must not form a cycle, or the recursion never ends.
            if (tree.ContainsKey(id))
            {
                string parent = (string)tree[id];
                if (parent != "0")
                {
                    level++;
                    getLevel(parent, ref level);
                }
            }
        }
        /// <summary>
        /// Добавляет стандартные проверки в хэштбл
        /// </summary>
        /// <param name="errProviders"></param>
        public void SetupErrorProviders(ref Hashtable errProviders)
        {
            // Creates one provider per text field, keyed "err_" plus the text box name, that is
            // "err_fld_" plus the row key, with the non-empty check on by default.
            ErrorProviderControl e;
            string[] rules;
            foreach (TextBox t in htTextFields.Values)
            {
                e = new ErrorProviderControl(this, t);
                e.StringNotEmptyTED = true;
                if (htTextValidate.ContainsKey(t.Name))
                {
                    // "URL" turns on the URL check, "MULTILINE" drops the non-empty check, and any
                    // other rule becomes the pattern. With "URL|^\d+$" both the URL check and the
                    // pattern are set; if several patterns are given, the last one wins.
                    rules = htTextValidate[t.Name].ToString().Split('|');
                    if (rules.Length == 0) continue;
                    for (int r = 0; r < rules.Length; r++)
                    {
                        switch (rules[r])
                        {
                            case "URL":
                                e.URL = true;
                                break;
                            case "MULTILINE":
                                e.StringNotEmptyTED = false;
                                break;
                            default:
                                e.Pattern = rules[r];
                                break;
                        }
                    }
                }
                // Hashtable.Add throws on an existing key, so filling the same table twice throws.
                errProviders.Add("err_" + t.Name, e);
            }
        }
        /// <summary>
        /// Проверки только для менесимых полей
        /// </summary>
        /// <param name="errProviders"></param>
        /// <returns></returns>
        public bool Validate(ref Hashtable errProviders)
        {
            // Checks every selected box that has a field and flags each empty field. It does not
            // stop at the first error, so all such fields get a message. The providers must
            // already exist from SetupErrorProviders.
            bool result = true;
            foreach (Control c in boxes.Values)
            {
                if ((c is CheckBox2 && (c as CheckBox2).Checked || c is RadioButton2 && (c as RadioButton2).Checked)
                    && htTextFields.ContainsKey(c.Name))
                {
                    TextBox txt = (TextBox)htTextFields[c.Name];
                    if (txt.Text.Length == 0)
                    {
                        ((ErrorProviderControl)errProviders["err_" + txt.Name]).
                        AddCustomError(ResMan.GetString("errCtrlTxtEmpty"));
                        result = false;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// метод проверяет выбрана ли хотябы одна позиция
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="errProvider"></param>
        /// <returns></returns>
        public bool ValidateRequired(string rule, ref ErrorProviderControl errProvider)
        {
            bool result = true;
            string msg = null;
            // Groups are separated by '^'. A group with a single key requires some child of that
            // key to be selected, and a group with a '|' list requires one of the listed keys.
            // "A^B|C" means a child of A, and also B or C, must appear in FieldValue. Each failing
            // group adds one message.
            string[] rules = rule.Split('^');
            if (rules.Length > 0)
            {
                for (int r = 0; r < rules.Length; r++)
                {
                    bool flag = false;
                    string[] cr = rules[r].Split('|');
                    if (cr.Length == 1)
                    {
                        // The parent's label text names the group in the message, or the generic
                        // message is used when no label is found.
                        msg = getLabelText(cr[0]);
                        foreach (Control c in boxes.Values)
                        {
                            // Children are boxes whose Tag equals the parent key; Bind always sets
                            // Tag, so it is not null here. FieldValue is rebuilt on each check.
                            if (c.Tag.ToString().Equals(cr[0]) && FieldValue.ContainsKey(c.Name))
                            {
                                flag = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < cr.Length; i++)
                        {
                            if (FieldValue.ContainsKey(cr[i]))
                            {
                                flag = true;
                                break;
                            }
                        }
                    }
                    if (!flag)
                    {
                        string ex = msg == null ? ResMan.GetString("errCtrlMixedRequired") :
                             string.Format(ResMan.GetString("errCtrlMixedRequiredName"), msg);
                        errProvider.AddCustomError(ex);
                        result = false;
                    }
                }
            }
            return result;
        }
        public bool ValidateNested(ref ErrorProviderControl errProvider)
        {
            // Looks for the first of two mismatches: a checked box that has radio children and
            // none of them selected, or an unchecked box that has any child selected. It stops
            // there and adds a single message naming that box's label.
            bool result = true;
            string msg = null;
            foreach (Control c in boxes.Values)
            {
                bool hasNested;
                bool isNestedRequired;
                bool isNestedChecked = this.isNestedChecked(c.Name, out hasNested, out isNestedRequired);

                if ((c is CheckBox2 && (c as CheckBox2).Checked || c is RadioButton2 && (c as RadioButton2).Checked))
                {
                    if (hasNested && !isNestedChecked && isNestedRequired)
                    {
                        msg = getLabelText(c.Name);
                        result = false;
                        break;
                    }
                }

                // Plain Control entries match neither test, so rows without a real box are never
                // reported here.
                if ((c is CheckBox2 && !(c as CheckBox2).Checked || c is RadioButton2 && !(c as RadioButton2).Checked))
                {
                    if (hasNested && isNestedChecked)
                    {
                        msg = getLabelText(c.Name);
                        result = false;
                        break;
                    }
                }
            }

            if (!result)
            {
                string ex = msg == null ? ResMan.GetString("errCtrlMixedOptions") :
                  string.Format(ResMan.GetString("errCtrlMixedOptionsText"), msg);
                errProvider.AddCustomError(ex);
            }
            return result;
        }

        private bool isNestedChecked(string parent, out bool hasNested, out bool isNestedRequired)
        {
            // Scans the boxes whose Tag equals the given parent. Any such child sets hasNested; a
            // radio child makes the nesting required. It returns true at the first checked child,
            // so children that are only check boxes never make the nesting required.
            hasNested = false;
            isNestedRequired = false;
            foreach (Control c in boxes.Values)
            {
                if (c.Tag == null || !c.Tag.ToString().Equals(parent))
                    continue;

                hasNested = true;
                if (c is RadioButton2)
                {
                    isNestedRequired = true;
                    if ((c as RadioButton2).Checked) return true;
                }
                if (c is CheckBox2 && (c as CheckBox2).Checked) return true;
            }
            return false;
        }
        private string getLabelText(string key)
        {
            // Looks for a child named "lbl_" plus the key. A LinkLabel derives from Label, so link
            // rows are found too. CLEAR rows' labels have no name, and a miss returns null.
            foreach (Control c in this.Controls)
            {
                if (c is Label && c.Name.Equals("lbl_" + key)) return c.Text;
            }
            return null;
        }
        /// <summary>
        /// Prints control
        /// </summary>
        /// <param name="g">graphics to be used for printing</param>
        /// <param name="r">rectangle available to print</param>
        /// <param name="IsClipped">returns cliped flag: true - ctrl has been printed partially, false - ctrl has been drawn complitelly</param>
        public int Print(Graphics g,
            Rectangle r,
            out bool IsClipped)
        {
            // Collects the row texts in order, with '|' turned into line breaks, together with
            // each row's nesting level, a map from text index to the selected value, and the texts
            // of TEXT rows. The drawing itself, the return value and IsClipped all come from
            // Printing.PrintButtonList.
            ArrayList text = new ArrayList();
            ArrayList textButton = new ArrayList();
            Hashtable fieldButton = new Hashtable();
            ArrayList lvl = new ArrayList();

            foreach (DataRow row in dataTbl.Rows)
            {
                // CLEAR rows are skipped so that the indexes in text, lvl and fieldButton stay
                // aligned with the printed rows.
                if (row["Type"].ToString().ToUpper().Equals("CLEAR"))
                    continue;
                string key = row["Key"].ToString();
                string value = row["Value"].ToString().Replace("|", Environment.NewLine);

                int l = 0;
                getLevel(key, ref l);
                lvl.Add(l);
                int i = text.Add(value);
                // FieldValue is rebuilt on each access, that is several times per row.
                if (FieldValue != null && FieldValue.ContainsKey(key))
                {
                    string value2 = FieldValue[key].ToString();
                    // The selected value of a non-TEXT row gets a leading newline character, while
                    // a TEXT row's field text is used as it is.
                    if (!row["Type"].ToString().ToUpper().Equals("TEXT")) value2 = '\n' + value2;
                    fieldButton.Add(i, value2);
                }
                if (row["ID"].ToString().ToUpper().Equals("TEXT") || row["Type"].ToString().ToUpper().Equals("TEXT"))
                {
                    textButton.Add(value);
                }
            }
            return Printing.PrintButtonList(g, r, 1,
                textAlign, text, textButton, fieldButton, lvl, out IsClipped);
        }
        /// <summary>
        /// Uses the default column names Key, Value and ID for the key, text and type identifier.
        /// </summary>
        public void Bind(DataTable t) { Bind(t, "Key", "Value", "ID", "OTHER"); }
        /// <summary>
        /// Основной метод биндинга данных
        /// </summary>
        /// <param name="t"></param>
        public void Bind(DataTable t, string nameColumn, string textColumn, string idColumn, string otherKey)
        {
           
            // The columns Type, parent, Style, MaxLength, Validate and Size are always read by
            // fixed names, and LinkArea and LinkURL are read for LINK rows, so the table must have
            // them; a DBNull cell reads as an empty string. Calling Bind a second time adds the
            // same keys to tree and boxes again, which makes Hashtable.Add throw.
            this.SuspendLayout();
            this.dataTbl = t;
            // x stays 0; y is the top of the next row and only grows.
            int x = 0;
            int y = 0;

            int lbl_h = 25;
            // Default width of a one-line text field, before the box width is subtracted.
            int box_W = 300;
            int margin = 5;

            foreach (DataRow n in t.Rows)
            {
                // y2 keeps the row's top for "L" fields placed beside their label; width2 becomes
                // the width left over after the box and the label.
                int y2 = y;
                int width2 = width;
                // TEXT rows get a zero-width box, so their label starts right at the indentation.
                int boxW = n["Type"].ToString().ToUpper().Equals("TEXT") ? 0 : 20;

                string parent = n["parent"].ToString();
                tree.Add(n[nameColumn].ToString(), parent);
                

                // The level is computed as soon as the row's own entry is added, so parent rows
                // must come earlier in the table. A row whose parent comes later gets level 1
                // whatever its real depth.
                int level = 0;
                getLevel(n[nameColumn].ToString(), ref level);
                // Indentation per level: a CHECK row at level 2 is shifted 2 * (20 + 5) = 50
                // pixels.
                int add_x = level * (boxW + margin);

                if (n["Type"].ToString().ToUpper().Equals("CLEAR"))
                {
                    // The clear button's Tag is the parent key, and Clear_Click unchecks the radio
                    // buttons whose group name equals it. When isMultiGroup is false, groups are
                    // all "0", so only a clear row whose parent is "0" matches.
                    Button b = new System.Windows.Forms.Button();
                    b.Image = ResMan.GetImage("clear_7.png");
                    b.FlatStyle = FlatStyle.Flat;
                    b.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    b.BackColor = Control.DefaultBackColor;
                    b.Name = "btnClear_" + n[nameColumn].ToString();
                    b.Size = new Size(12, 12);
                    b.TabIndex = 1;
                    b.Click += new EventHandler(Clear_Click);
                    b.Tag = parent;
                    ttClear.SetToolTip(b, ResMan.GetString("clearText"));

                    Label lbl2 = new Label();
                    lbl2.Text = n[textColumn].ToString();
                    // The label wraps within the width left after the button.
                    SizeF size2 = g.MeasureString(lbl2.Text, font, width - b.Width);
                    lbl2.Font = font;
                    lbl2.Size = new System.Drawing.Size((int)size2.Width + margin, (int)size2.Height);
                    this.Controls.Add(lbl2);
                    lbl_h = (int)size2.Height;

                    // With left alignment the button comes first and the label follows it;
                    // otherwise the label is at the indentation and the button is at the right
                    // edge.
                    if (textAlign == Align.Left)
                    {
                        b.Location = new System.Drawing.Point(x + add_x + margin, y + margin);
                        lbl2.Location = new System.Drawing.Point(x + add_x + b.Width + 2 * margin, y + 4);
                    }
                    else
                    {
                        b.Location = new System.Drawing.Point(x + add_x + width - b.Width, y + margin);
                        lbl2.Location = new System.Drawing.Point(x + add_x + margin, y + 4);
                    }

                    // Advances by the taller of the button and the label plus the margin: a
                    // 15-pixel label and a 12-pixel button move y down by 20.
                    y = y + Math.Max(b.Height, lbl_h) + margin;
                    this.Controls.Add(b);
                    if (y > ctrlHeight) ctrlHeight = y;

                }
                else
                {
                    // Rows that are neither CHECK nor RADIO keep this plain Control as their box,
                    // so every non-CLEAR row has an entry in boxes.
                    Control c = new System.Windows.Forms.Control();

                    if (n["Type"].ToString().ToUpper().Equals("CHECK"))
                    {
                        c = new CheckBox2();
                        (c as CheckBox2).CheckedChanged += new EventHandler(CheckedChanged);
                        (c as CheckBox2).GroupName = isMultiGroup ? parent : "0";
                        (c as CheckBox2).Display = true;
                    }
                    if (n["Type"].ToString().ToUpper().Equals("RADIO"))
                    {
                        c = new RadioButton2();
                        (c as RadioButton2).CheckedChanged += new EventHandler(CheckedChanged);
                        (c as RadioButton2).GroupName = isMultiGroup ? parent : "0";
                        (c as RadioButton2).Display = true;
                    }
                    c.Width = boxW;
                    c.Name = n[nameColumn].ToString();
                    c.Tag = parent;
                    // A hidden box gets Display false, and FieldValue and HasValue then treat its
                    // field as a value on its own.
                    if (n["Type"].ToString().ToUpper().Equals("TEXT") ||
                        (idColumn != null && n[idColumn].ToString().ToUpper().Equals("TEXT")))
                    {
                        c.Visible = false;
                        if (c is CheckBox2) (c as CheckBox2).Display = false;
                        if (c is RadioButton2) (c as RadioButton2).Display = false;
                    }
                    // Hashtable.Add throws if a key appears twice in the table.
                    boxes.Add(n[nameColumn].ToString(), c);

                    Control l = new System.Windows.Forms.Control();

                    if (idColumn != null && n[idColumn].ToString().ToUpper() == "LINK")
                    {
                        // LinkArea holds "start,length": "4,6" makes characters 4 through 9
                        // clickable. A missing or non-numeric part throws. The URL stored in Tag
                        // is opened by LinkClicked.
                        string[] linkArea = n["LinkArea"].ToString().Split(',');
                        int beg = int.Parse(linkArea[0]);
                        int len = int.Parse(linkArea[1]);
                        l = new LinkLabel();
                        l.Tag = n["LinkURL"].ToString();
                        (l as LinkLabel).LinkClicked +=
                        new LinkLabelLinkClickedEventHandler(LinkClicked);
                        (l as LinkLabel).LinkArea = new LinkArea(beg, len);

                    }
                    else
                    {
                        // AutoSize is off so that the measured size set below is kept.
                        l = new System.Windows.Forms.Label();
                        (l as Label).AutoSize = false;
                    }
                    l.Name = "lbl_" + n[nameColumn].ToString();
                    string txt = n[textColumn].ToString();
                    l.Text = txt.Replace("|", Environment.NewLine);
                    Font lFont = font;
                    // BOLD or ITALIC, in any case, picks a styled copy of the base font; any other
                    // value keeps the base font.
                    if (n["Style"] != null)
                    {
                        if (n["Style"].ToString().ToUpper().Equals("BOLD"))
                        {
                            lFont = new Font(font, FontStyle.Bold);
                        }
                        else if (n["Style"].ToString().ToUpper().Equals("ITALIC"))
                        {
                            lFont = new Font(font, FontStyle.Italic);
                        }
                    }

                    // The wrap width shrinks with depth: with width 400, level 1 and a 20-pixel
                    // box, the text wraps at 360 pixels.
                    SizeF size = g.MeasureString(l.Text, lFont, width - (level + 1) * boxW);
                    l.Font = lFont;

                    l.Size = new System.Drawing.Size((int)size.Width + margin, (int)size.Height);
                    this.Controls.Add(l);
                    lbl_h = (int)size.Height;

                    // With left alignment the box sits at the indentation and the label just after
                    // it; otherwise the label is at the indentation and the box at the right edge.
                    if (textAlign == Align.Left)
                    {
                        l.Location = new System.Drawing.Point(x + add_x + boxW, y + margin);
                        c.Location = new System.Drawing.Point(x + add_x + margin, y);
                    }
                    else
                    {
                        l.Location = new System.Drawing.Point(x + add_x + margin, y + margin);
                        c.Location = new System.Drawing.Point(x + add_x + margin + width - boxW, y);
                    }

                    // Width left on the row: with width 400, a 20-pixel box and a 150-pixel label,
                    // 400 - 5 - 20 - 150 = 225 remains, so an "L" field is placed 175 pixels from
                    // the indentation.
                    width2 = width2 - margin - boxW - (int)size.Width;
                    y = y + margin + lbl_h;
                    this.Controls.Add(c);

                    // Default maximum length. An unparsable MaxLength leaves it at 0, because
                    // TryParse writes 0 on failure.
                    int maxle = 4000;
                    if (n["MaxLength"] != null && n["MaxLength"].ToString().Length > 0)
                    {
                        int.TryParse(n["MaxLength"].ToString(), out maxle);
                    }

                    // FIELD rows get a text box named "fld_" plus the key.
                    if (idColumn != null && n[idColumn].ToString().ToUpper().Equals("FIELD"))
                    {
                        TextBox2 txt2 = new TextBox2();
                        txt2.Name = "fld_" + n[nameColumn].ToString();
                        txt2.MaxLength = maxle;
                        // The starting Enabled state is taken from the box's Visible value;
                        // CheckedChanged later enables or disables the field as its box is checked
                        // or unchecked.
                        txt2.Enabled = !c.Visible;
                        txt2.IsMultiline = n["Validate"] != null && n["Validate"].ToString().Contains("MULTILINE");
                        int box_w = box_W - boxW;
                        int box_h = 23;
                        bool oneLine = true;
                        // "R" followed by one digit makes a multi-line field across the rest of
                        // the width, 16 pixels per line: "R3" gives 48. Only the second character
                        // is read, so "R12" gives 16. "L" followed by a number makes a one-line
                        // field of that width beside the label, for example "L120". Other values
                        // keep 23 pixels high.
                        if (n["Size"] != null)
                        {
                            string size_str = n["Size"].ToString();
                            if (size_str.Length > 0 && size_str[0] == 'R')
                            {
                                txt2.Multiline = true;
                                txt2.ScrollBars = ScrollBars.Vertical;
                                box_w = width - (level + 1) * (boxW + 20);
                                box_h = 16 * int.Parse(size_str[1].ToString());
                            }
                            if (size_str.Length > 0 && size_str[0] == 'L')
                            {
                                txt2.Multiline = false;
                                box_w = int.Parse(size_str.Remove(0, 1));
                                oneLine = false;
                            }
                        }
                        txt2.Size = new System.Drawing.Size(box_w, box_h);
                        // A one-line field goes under the label and moves y down by its height. An
                        // "L" field sits at the row top to the right of the label, moved down by
                        // the height difference so the bottoms line up: a 30-pixel label and a
                        // 23-pixel box move it down 7 pixels.
                        if (oneLine)
                        {
                            if (textAlign == Align.Left)
                            {
                                txt2.Location = new System.Drawing.Point(x + add_x + boxW, y + margin);
                            }
                            else
                            {
                                txt2.Location = new System.Drawing.Point(x + add_x + margin, y + margin);
                            }
                            y = y + txt2.Height + margin;
                        }
                        else
                        {
                            int c_margin = lbl_h > box_h ? lbl_h - box_h : 0;
                            txt2.Location = new System.Drawing.Point(x + add_x + (width - width2), y2 + c_margin + margin);
                            // y already advanced past the label, so the side-by-side field adds
                            // only a margin.
                            y += margin;
                        }
                        this.Controls.Add(txt2);

                        htTextFields.Add(n[nameColumn].ToString(), txt2);
                        // Rules are stored under the text box name, the same name
                        // SetupErrorProviders later looks up.
                        if (n["Validate"] != null) htTextValidate.Add(txt2.Name, n["Validate"].ToString());
                    }
                    y += margin;
                    if (y > ctrlHeight) ctrlHeight = y;
                }

            }
            // The final size is the fixed width by the lowest point reached by any row.
            this.Size = new System.Drawing.Size(width, ctrlHeight);

            this.ResumeLayout();
        }

        #endregion

        #region HELPER METHODS

        ///<summary>
        ///Метод активирует все вложенные контролы
        ///</summary>
        private void EnableNested(string parent, bool enable)
        {
            foreach (Control c in this.Controls)
            {
                if (c.Tag == null || !c.Tag.ToString().Equals(parent))
                    continue;
                c.Enabled = enable;
                if (!enable)
                {
                    if (c is RadioButton2) (c as RadioButton2).Checked = false;
                    if (c is CheckBox2) (c as CheckBox2).Checked = false;
                    EnableNested(c.Name, enable);
                }
            }
        }
        /// <summary>
        /// метод изменения состояния при смене отметки
        /// </summary>
        private void CheckedChanged(object sender, EventArgs e)
        {
            // Checking a radio button enables its own field and disables and empties the fields of
            // the other buttons in its group. Unchecking a radio button is not handled here,
            // because the newly checked button in the group does this work.
            if (sender is RadioButton2)
            {
                RadioButton2 rb = sender as RadioButton2;
                if (rb.Checked)
                {
                    foreach (Control c in boxes.Values)
                    {
                        if (c is RadioButton2 && (c as RadioButton2).GroupName.Equals(rb.GroupName))
                        {
                            if (htTextFields != null && htTextFields.ContainsKey(c.Name))
                            {
                                TextBox txt = (TextBox)htTextFields[c.Name];
                                if (c.Name != rb.Name)
                                {
                                    txt.Enabled = false;
                                    txt.Text = "";
                                }
                                else
                                {
                                    txt.Enabled = true;
                                }
                            }
                        }
                    }
                }
            }
            // A check box's field follows its state and is emptied when the box is unchecked.
            if (sender is CheckBox2)
            {
                CheckBox2 cb = (CheckBox2)sender;
                if (htTextFields != null && htTextFields.ContainsKey(cb.Name))
                {
                    TextBox txt = (TextBox)htTextFields[cb.Name];
                    if (!cb.Checked)
                    {
                        txt.Enabled = false;
                        txt.Text = "";
                    }
                    else
                    {
                        txt.Enabled = true;
                    }
                }
            }
            // The public event fires after the fields have been updated, so handlers see the new
            // field state.
            if (OnCheckedChangedEvent != null) OnCheckedChangedEvent(sender, e);
        }
        private void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Launches IExplore with the URL that Bind stored in the link's Tag.
            LinkLabel l = (System.Windows.Forms.LinkLabel)sender;
            System.Diagnostics.Process.Start("IExplore", l.Tag.ToString());
        }
        private void Clear_Click(object sender, EventArgs e)
        {
            // The button's Tag holds the parent key, which equals the group name of its radio
            // buttons when isMultiGroup is true. Check boxes are not affected.
            Button b = (Button)sender;
            foreach (Control c in boxes.Values)
            {
                if (c is RadioButton2 && (c as RadioButton2).GroupName.Equals(b.Tag.ToString()))
                {
                    (c as RadioButton2).Checked = false;
                    if (htTextFields != null && htTextFields.ContainsKey(c.Name))
                    {
                        TextBox txt = (TextBox)htTextFields[c.Name];
                        txt.Text = "";
                        txt.Enabled = false;
                    }
                }
            }
        }
        #endregion

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Created with the control because Bind sets a tooltip on every clear button; Dispose
        /// releases it.
        /// </summary>
        private System.Windows.Forms.ToolTip ttClear = new ToolTip();
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MixedBoxList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "MixedBoxList";
            this.ResumeLayout(false);

        }
    }
    //класс для переопреления переменной групп
    public class CheckBox2 : System.Windows.Forms.CheckBox
    {
        /// <summary>
        /// Holds the value MixedBoxList sets from the parent key or "0"; in the code shown, only
        /// radio button group names are compared.
        /// </summary>
        private string groupName;
        private bool display;
        public string GroupName
        {
            get
            {
                return groupName;
            }
            set
            {
                groupName = value;
            }
        }
        /// <summary>
        /// Set to false for the hidden box of a TEXT row; FieldValue and HasValue then treat that
        /// row's text field as a value on its own.
        /// </summary>
        public bool Display
        {
            get
            {
                return display;
            }
            set
            {
                display = value;
            }
        }
    }

}
