using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using TELVEVEL.Common; // FieldData
using NordaTro.CustomControls; // ItemNumber


namespace NordaTro
{
    public class ItemChoiceControl : NordaTro.BaseControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Drawing.Graphics g;
        private Container components = null;
        private NordaTro.CustomControls.ItemNumber item1;
        private NordaTro.CustomControls.ItemNumber item2;
        private Hashtable htFields = new Hashtable();

        public ItemChoiceControl(Graphics g, Hashtable htProperties, Hashtable htFields)
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
            this.g = g;
            SetProperties(htProperties);
            SetFields(htFields);
        }

        /// <summary>Sets the properties for the control.</summary>
        private void SetProperties(Hashtable htProperties)
        {
        }

        /// <summary>Sets the field level functionality</summary>
        /// <param name="htFlds">HashTable with all fields</param>
        private void SetFields(Hashtable htFlds)
        {
            htFields = htFlds;

            // The "Item1" entry must be present, or fldData is null and reading its Name throws.
            FieldData fldData = ((FieldData)htFields["Item1"]);

            // Line description
            item1 = new ItemNumber(1);
            // SetChildIndex 0 puts the item in front of the base control's panel.
            this.Controls.Add(item1);
            this.Controls.SetChildIndex(item1,0);
            CustomControls.ErrorProviderControl epc = new CustomControls.ErrorProviderControl(this, item1);
            epc.FieldName = fldData.Name;
            epc.Required = !fldData.Optional;
            errProviders.Add("Item1", epc);



            fldData = ((FieldData)htFields["Item2"]);

            // Line description
            item2 = new ItemNumber(2);
            this.Controls.Add(item2);
            this.Controls.SetChildIndex(item2, 0);
            CustomControls.ErrorProviderControl epc1 = new CustomControls.ErrorProviderControl(this, item2);
            epc1.FieldName = fldData.Name;
            epc1.Required = !fldData.Optional;
            errProviders.Add("Item2", epc1);



        }

        /// <summary>Clean up any resources being used.</summary>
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>Performs the data validation.
        /// NOTE: All numeric values are assumed vaild because numericupdown control is used.</summary>
        public override bool ValidateData()
        {
            bool ret = true;

            // Validation and setting errors happen in the same loop, so each field's error is set
            // as soon as it is checked.
            foreach (CustomControls.ErrorProviderControl errPC in errProviders.Values)
            {
                if (!errPC.Validate())
                {
                    ret = false;
                }
                errPC.SetErrors();
            }

            // No additional validation needed

            return ret;

        }

        /// <summary>Sets the data for a control.</summary>
        /// <param name="htData">Hash Table of the fields which are to be set fo ther control.</param>
        public override void SetData(Hashtable htData)
        {
            // A key that is missing leaves that item's current value in place.
            if (htData.ContainsKey("Item1"))
            {
                item1.Value = htData["Item1"].ToString();
            }

            if (htData.ContainsKey("Item2"))
            {
                item2.Value = htData["Item2"].ToString();
            }
        }

        /// <summary>Gets the data for a control.</summary>
        /// <returns>Hash Table with the fields corresponding to the control.</returns>
        public override Hashtable GetData()
        {
            Hashtable htFlds = new Hashtable();

            if (htFields.ContainsKey("Item1"))
            {
                htFlds.Add("Item1", item1.Value);
            }

            if (htFields.ContainsKey("Item2"))
            {
                htFlds.Add("Item2", item2.Value);
            }


            return htFlds;
        }

        /// <summary> Print function for control </summary>
        /// <param name="g">Graphics from the PrintPage event. Needed for the MeasureString function.</param>
        /// <param name="p">Upper left corner of the section.</param>
        /// <param name="width">The width of the section.</param>
        /// <param name="avHeight">Avaible height till the end of the page.</param>
        public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
        {
            int lblWidth = width - 2 * Offset; // take out margins
            this.IsClipped = false;
            this.PrintHeight = 0;
            int h;
            int h2;

            // Both items print on one line, with the second starting at half the width. Only the
            // first item's height moves PrintHeight on.
            h = TELVEVEL.Common.Printing.PrintString(g,
                String.Format("точка: {0}", item1.Value),
                new Rectangle(p.X + Offset, p.Y + Offset + this.PrintHeight, lblWidth, avHeight), this.LabelFont, ref this.IsClipped);

            h2 = TELVEVEL.Common.Printing.PrintString(g,
                String.Format("точка: {0}", item2.Value),
                new Rectangle(p.X + width / 2 + Offset, p.Y + Offset + this.PrintHeight, lblWidth, avHeight), this.LabelFont, ref this.IsClipped);

            PrintHeight += h;
            avHeight -= h;


            this.PrintHeight += (this.PrintHeight > 0) ? Offset : 0;
            // if do not need to print anything then PrintHeight == 0
            Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, this.PrintHeight - topOffset);
        }


        public override void ControlLoad()
        {
            this.ControlHeight = 20;

            int lblWidth = 700;

            item1.Location = new Point(20, this.ControlHeight);
            // The second item is placed at half of the 700 px layout width, that is x = 370.
            item2.Location = new Point(lblWidth / 2 + 20, this.ControlHeight);

            // The row height comes from item1 alone, which assumes both items are the same height.
            this.ControlHeight = ControlHeight + item1.Height + 10;

            this.ControlHeight += 10;

            // Check if we need to do anything
            this.BaseDraw();
        }
    }
}
