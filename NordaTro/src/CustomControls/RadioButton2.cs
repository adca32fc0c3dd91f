/*
 * RadioButton2 turns a CheckBox into a radio button. When it becomes checked, it clears every
 * other RadioButton2 with the same GroupName under its parent or its form, depending on
 * GroupNameLevel. Clicks on an already checked button are ignored, and a radio glyph is painted
 * over the check box square.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;

namespace NordaTro.CustomControls
{
    public class RadioButton2 : CheckBox
    {
        #region Properties

        private bool display = false;
        public bool Display
        {
            get { return display; }
            set { display = value; }
        }

        /// <summary>
        /// The attribute only informs the designer; the real starting value is Parent because it is
        /// the enum's zero value.
        /// </summary>
        [DefaultValue(Level.Parent)]
        [Category("RadioButton2")]
        [Description("Gets or sets the level that specifies which RadioButton controls are affected.")]
        public Level GroupNameLevel { get; set; }

        private string group_name;
        [Category("RadioButton2")]
        [Description("Gets or sets the name that specifies which RadioButton controls are mutually exclusive.")]
        public string GroupName
        {
            get { return group_name; }
            set { group_name = value; }
        }

        #endregion

        public enum Level
        {
            Parent,
            Form
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);

            // Only a check is acted on, so the unchecks done below raise OnCheckedChanged on the
            // other buttons without starting a further sweep.
            if (Checked)
            {
                // Get all controls using the specified level.
                dynamic controls = null;

                switch (this.GroupNameLevel)
                {
                    case Level.Parent:
                        if (Parent != null)
                            controls = GetAll(Parent, typeof(RadioButton2));
                        break;

                    case Level.Form:
                        // FindForm returns null while the button is not yet on a form, and then
                        // nothing is cleared.
                        Form parent = this.FindForm();

                        if (parent != null)
                            controls = GetAll(this.FindForm(), typeof(RadioButton2));

                        break;
                }

                // Uncheck all.
                if (controls != null)
                {
                    // GetAll returns only exact RadioButton2 instances, so the cast holds. Names
                    // are compared with ==, so buttons whose GroupName is null form one group.
                    foreach (Control control in controls)
                    {
                        // Skip current radio button.
                        if (control != this && ((RadioButton2)control).GroupName == this.GroupName)
                            ((RadioButton2)control).Checked = false;
                    }
                }

            }
        }

        /// <summary>
        /// Skipping the base click on a checked button stops the user from unchecking it, since the
        /// CheckBox toggle runs in the base OnClick.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (!Checked)
                base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The disabled state overrides the focused (hot) state.
            RadioButtonState state;
            if (this.Checked)
            {
                state = RadioButtonState.CheckedNormal;
                if (this.Focused)
                    state = RadioButtonState.CheckedHot;
                if (!this.Enabled)
                    state = RadioButtonState.CheckedDisabled;
            }
            else
            {
                state = RadioButtonState.UncheckedNormal;
                if (this.Focused)
                    state = RadioButtonState.UncheckedHot;
                if (!this.Enabled)
                    state = RadioButtonState.UncheckedDisabled;
            }

            System.Drawing.Size size = RadioButtonRenderer.GetGlyphSize(e.Graphics, state);
            // The glyph is shifted down by half its height, so a 13-pixel glyph starts at y = 6
            // (integer division).
            System.Drawing.Point loc = new System.Drawing.Point(this.ClientRectangle.Location.X, this.ClientRectangle.Location.Y + size.Height / 2);
            // This strip, the glyph width plus 2 pixels over the full height, is filled with
            // BackColor to cover the check box drawn by the base paint.
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, size.Width + 2, this.Height);

            e.Graphics.FillRectangle(new System.Drawing.SolidBrush(BackColor), rect);
            RadioButtonRenderer.DrawRadioButton(e.Graphics, loc, state);
        }

        /// <summary>
        /// Descendants are collected recursively before the direct children, and all are filtered
        /// by exact type. The result includes the caller itself, which is why the caller skips
        /// `this`.
        /// </summary>
        private IEnumerable<Control> GetAll(Control control, Type type)
        {
            var controls = control.Controls.Cast<Control>();

            return controls.SelectMany(ctrl => GetAll(ctrl, type))
                                      .Concat(controls)
                                      .Where(c => c.GetType() == type);
        }
    }
}
