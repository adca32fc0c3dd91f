/*
 * Base user control that other form controls derive from. The constructor copies shared colours,
 * fonts and offsets from Printing and builds a bordered panel with a small collapse icon. A
 * subclass sets ControlHeight and then calls BaseDraw, which sizes the control and the panel from
 * that height and from PanelBorderStyle. Subclasses override GetData, SetData, ValidateData and
 * Print. ClearData and EnableControl route through those overrides. Collapse shrinks or restores
 * the parent Panel, and CtrlHeight reports whichever height is current. CreateCopy rebuilds a
 * control of the same runtime type through reflection.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Text;
using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using System.Diagnostics;

namespace NordaTro
{
    public class BaseControl : System.Windows.Forms.UserControl
    {
        protected const int TextRowHeight = 16;
        protected const int MarginSize = 10;
        /// <summary>
        /// Height used for the error label created in BaseDraw.
        /// </summary>
        protected const int ComponentHeight = 23;
        protected const int DatePickerWidth = 90;
        /// <summary>
        /// Also used outside date pickers: BaseDraw subtracts it from ControlHeight to get the
        /// panel height, and Collapse adds it to the title height for the parent's collapsed
        /// height.
        /// </summary>
        protected const int DatePickerHeight = 20;
        /// <summary>
        /// BaseDraw sizes the whole control to this width and the inner panel to 20 less, i.e. 720.
        /// </summary>
        protected const int ControlWidth = 740;
        protected const int ButtonWidth = 100;
        protected const int ImageButtonWidth = 116;
        protected const int SquareImageButtonBigSize = 32;

        /// <summary>
        /// Both delimiter strings are turned into char arrays in the constructor (FldDelimiter,
        /// ValDelimiter) so they can be passed to Split-style calls.
        /// </summary>
        protected const String FldDelimStr = "^";
        protected const String ValDelimStr = "|";
        protected const String NewLine = "\n";

        #region Colors & Fonts
        /// <summary>
        /// These appearance fields are copied from Printing once, in the constructor, so each
        /// instance keeps the values Printing held when it was built.
        /// </summary>
        protected Color TextColor;
        protected Color BorderColor;
        protected Font TextFont;
        protected Font LabelFont;
        protected Font LabelFontBold;
        protected Font LabelFontItalic;
        protected Font LabelFontUnderline;
        protected Font SectionFontBold;
        protected int Offset;
        protected int GroupYesNoOffset;
        protected StringFormat TextFormat;

        /// <summary>
        /// Bordered content area; its edges are drawn by pnlControlPanel_Paint according to
        /// hasBorder and panelBorderStyle.
        /// </summary>
        protected Panel pnlControlPanel;
        private PictureBox pbCollapse;
        /// <summary>
        /// The three icons stay null until BaseDraw loads them from resources.
        /// </summary>
        private Image bmpExpand;
        private Image bmpCollapse;
        private Image bmpCollapseExpand;
        #endregion

        protected char[] FldDelimiter;
        protected char[] ValDelimiter;
        protected CommonData comData;
        private System.ComponentModel.IContainer components;
        private ToolTip ttCollapse;
        /// <summary>
        /// Zero-width label placed at the panel's right edge by BaseDraw; subclasses reach it
        /// through ProvideErrorLabel.
        /// </summary>
        private Label errLabel = new Label();    //error (indicator) label per control
        /// <summary>
        /// Must be set by the subclass before BaseDraw, because BaseDraw and the expand branch of
        /// Collapse compute all sizes from it; with the default 0 the panel height goes negative.
        /// </summary>
        protected int ControlHeight = 0;      //default value
        /// <summary>
        /// Every value must be an ErrorProviderControl, because ClearErrorProviders and Dispose
        /// cast each value to that type while iterating.
        /// </summary>
        protected Hashtable errProviders = new Hashtable();
        protected Color PanelBackColor = Color.White;
        private string id = null;
        private string name = null;

        //datetime pickers
        protected string DateFormat = ResMan.GetString("DateFormat");
        //printing
        protected int PrintHeight = 0;
        
        /// <summary>
        /// Exposed read-only through Clipped; nothing here sets it.
        /// </summary>
        protected bool IsClipped = false;

        /// <summary>
        /// Set only in the constructor from the IsPPAUser application setting.
        /// </summary>
        protected bool IsAdminUser = false;

        #region Debug/Default properties
        /// <summary>
        /// Passed as constructor arguments by CreateCopy, so the copy is built with the same
        /// property and field tables.
        /// </summary>
        public Hashtable DefProperties;
        public Hashtable DefFields;
        #endregion

        #region Event declaration
        /// <summary>
        /// Delegate declaration for the event handler
        /// </summary>
        public delegate void ControlResizeEvent(object source, EventArgs e);
        /// <summary>
        /// Delegate declaration for the event handler
        /// </summary>
        public delegate void ControlsEnableDisableEvent(object source, EventArgs e);

        /// <summary>
        /// Event declaration for cascading control resize event
        /// </summary>
        public event ControlResizeEvent OnControlResizeEvent;
        /// <summary>
        /// Event declaration for cascading control enable/disable event
        /// </summary>
        public event ControlsEnableDisableEvent OnControlsEnableDisableEvent;
        #endregion

        public BaseControl()
        {
            // Taken before InitializeComponent so the shared data object is available as soon as
            // designer setup runs.
            this.comData = CommonData.Instance;

            //Initializing designer-defined components
            InitializeComponent();

            // Assigned after InitializeComponent; child controls that do not set their own font
            // pick up this ambient font.
            this.Font = new System.Drawing.Font("Trebuchet MS", 8.5f);
            
            //default settings
            TextColor = Printing.TextColor;
            BorderColor = Printing.BorderColor;
            TextFont = Printing.TextFont;
            LabelFont = Printing.LabelFont;
            LabelFontBold = Printing.LabelFontBold;
            LabelFontItalic = Printing.LabelFontItalic;
            LabelFontUnderline = Printing.LabelFontUnderline;
            SectionFontBold = Printing.SectionFontBold;
            Offset = Printing.Offset;
            GroupYesNoOffset = Printing.GroupYesNoOffset;
            TextFormat = Printing.TextFormat;

            this.EnabledChanged += new EventHandler(BaseControl_EnabledChanged);

            FldDelimiter = FldDelimStr.ToCharArray();
            ValDelimiter = ValDelimStr.ToCharArray();

            // True only when the setting's text equals this exact value; a missing key yields null
            // and leaves IsAdminUser false.
            if (System.Configuration.ConfigurationManager.AppSettings["IsPPAUser"] == "1001")
            {
                IsAdminUser = true;
            }
        }

        private void BaseControl_EnabledChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// When collapsed, returns the parent height recorded by the last Collapse call; otherwise
        /// returns ControlHeight.
        /// </summary>
        public int CtrlHeight
        {
            get
            {
                if (collapsed)
                {
                    return collapsedHeight;
                }
                else
                {
                    return ControlHeight;
                }
            }
        }
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        string autofillId = null;
        public string AutoFillID
        {
            get
            {
                return autofillId;
            }
            set
            {
                autofillId = value;
            }
        }

        //panel border
        bool hasBorder=true;
        public bool HasBorder
        {
            get
            {
                return hasBorder;
            }
            set
            {
                hasBorder=value;
            }
        }
        /// <summary>
        /// Read by BaseDraw for sizing and by the paint handler for which edges are drawn white
        /// instead of black.
        /// </summary>
        PanelBorder panelBorderStyle=PanelBorder.All;
        public PanelBorder PanelBorderStyle
        {
            get
            {
                return panelBorderStyle;
            }
            set
            {
                panelBorderStyle=value;
            }
        }

        public Boolean EnableLostFocusEvent
        {
            get
            {
                return enableLostFocusEvent;
            }
            set
            {
                enableLostFocusEvent = value;
            }
        }
        bool enableLostFocusEvent=false;

        // property for printing height
        public int PrintedHeight
        {
            get
            {
                return PrintHeight;
            }
            set
            {
                PrintHeight=value;
            }
        }

        //property for check, if the control is clipped between print pages
        public Boolean Clipped
        {
            get
            {
                return IsClipped;
            }
        }

        //enable disable methods
        public void EnableControl(bool enabled, bool signed)
        {
            // Enabling never touches data. Only disabling an unsigned form clears anything: a
            // SectionControl keeps its data, a SectionSetControl drops all its sections, and any
            // other control calls ClearData. Disabling with signed true keeps the data.
            this.Enabled = enabled;

            if (!enabled && !signed)
            {
                //If Section control in this, do not clear any data or we will lost control over SectionSetControl
                if (this is SectionControl)
                    return;
                else if (this is SectionSetControl)
                {
                    SectionSetControl ssc = (SectionSetControl)this;
                    ssc.RemoveAllSections();
                }
                else
                    ClearData();
            }
        }
        public void BaseDraw()
        {
            // Same as BaseDraw(false, 0): no collapse icon and a zero title height.
            BaseDraw(false, 0);
        }
        /// <summary>
        /// Example with ControlHeight 200: the control becomes 740x200. With PanelBorder.All the
        /// panel is 720x180 at (10,10). With NoBottomTop it is 720x200 at (10,0). The left offset
        /// comes from borderBotOffset, which always equals MarginSize.
        /// </summary>
        public void BaseDraw(bool enableCollapse, int titleHeight)
        {
            // Icons are reloaded on every call, replacing any images loaded earlier.
            bmpCollapse = ResMan.GetImage("Collapse.png");
            bmpExpand = ResMan.GetImage("Expand.png");
            bmpCollapseExpand = ResMan.GetImage("CollapseExpand.png");

            //initialize panel data
            int pnlWidth = BaseControl.ControlWidth - 20;
            int pnlHeight = ControlHeight-BaseControl.DatePickerHeight;
            int borderTopOffset=BaseControl.MarginSize;
            int borderBotOffset=BaseControl.MarginSize;

            if (panelBorderStyle==PanelBorder.NoTop || panelBorderStyle==PanelBorder.NoBottomTop)
            {
                pnlHeight+=BaseControl.MarginSize;
                borderTopOffset=0;
            }
            if (panelBorderStyle==PanelBorder.NoBottom || panelBorderStyle==PanelBorder.NoBottomTop)
            {
                pnlHeight+=BaseControl.MarginSize;
            }
            //initialize control
            this.Size = new System.Drawing.Size(ControlWidth, ControlHeight);
            //initialize panel
            this.pnlControlPanel.Size = new System.Drawing.Size(pnlWidth, pnlHeight);
            pnlControlPanel.Location = new Point(borderBotOffset, borderTopOffset); //top left corner of panel

            pbCollapse.Image = bmpCollapse;
            // The icon starts in the "collapse" image and is shown only when the caller enables
            // collapsing.
            pbCollapse.Visible = enableCollapse;

            // Zero width keeps the label invisible until a subclass resizes it; it sits at x =
            // pnlWidth, just right of the panel.
            errLabel.Size = new System.Drawing.Size(0, ComponentHeight);
            errLabel.Location = new System.Drawing.Point(pnlWidth, 0);
            errLabel.Text = "";
            this.Controls.Add(errLabel);
            this.Controls.SetChildIndex(errLabel, MarginSize);

            // Kept for Collapse, which sizes the collapsed parent and panel from the title height.
            titleLabelHeight = titleHeight;
        }
        
        //paint event
        private void pnlControlPanel_Paint(object sender, PaintEventArgs e)
        {
            // Section controls use the panel's built-in single border instead of the hand-drawn
            // lines below.
            if (this is SectionControl ||
                this is SectionSetControl)
            {
                pnlControlPanel.BorderStyle = hasBorder ? BorderStyle.FixedSingle : BorderStyle.None;
                return;
            }

            Graphics gps=this.pnlControlPanel.CreateGraphics();
            Rectangle panelBounds=this.pnlControlPanel.ClientRectangle;
            
            //corners
            Point topLeft=new Point(panelBounds.Left,panelBounds.Top);
            // Right and Bottom are exclusive, so subtracting 1 keeps the lines inside the client
            // area.
            Point topRight=new Point(panelBounds.Right-1,panelBounds.Top);
            Point bottomLeft=new Point(panelBounds.Left,panelBounds.Bottom-1);
            Point bottomRight=new Point(panelBounds.Right-1,panelBounds.Bottom-1);
            //pens
            Pen whitePen=new Pen(Color.White);
            Pen blackPen=new Pen(Color.Black);

            //draw lines
            if (hasBorder)
            {
                // A hidden edge is painted white rather than skipped, so it overwrites a black
                // line left by an earlier paint.
                if (panelBorderStyle==PanelBorder.NoTop || panelBorderStyle==PanelBorder.NoBottomTop)
                    gps.DrawLine(whitePen,topLeft,topRight);
                else
                    gps.DrawLine(blackPen,topLeft,topRight);

                if (panelBorderStyle==PanelBorder.NoBottom || panelBorderStyle==PanelBorder.NoBottomTop)
                    gps.DrawLine(whitePen,bottomLeft,bottomRight);
                else
                    gps.DrawLine(blackPen,bottomLeft,bottomRight);

                gps.DrawLine(blackPen,topLeft,bottomLeft);
                //Right border
                gps.DrawLine(blackPen,topRight,bottomRight);
            }
            else
            {
                // Without a border all four edges are painted white, erasing any lines drawn when
                // hasBorder was true.
                gps.DrawLine(whitePen,topLeft,topRight);
                gps.DrawLine(whitePen,topLeft,bottomLeft);
                gps.DrawLine(whitePen,topRight,bottomRight);
                gps.DrawLine(whitePen,bottomLeft,bottomRight);
            }
            // Pens and the graphics object are created on every paint, so they are released here
            // each time.
            whitePen.Dispose();
            blackPen.Dispose();
            gps.Dispose();
        }

        #region cascading events
        /// <summary>
        /// Cascading method for all controls on the form to notify change in the size of a particular control
        /// </summary>
        /// <param name="e"></param>
        public void ControlResize(EventArgs e)
        {
            // Raised only when at least one handler is subscribed.
            if (OnControlResizeEvent != null)
                OnControlResizeEvent(this, e);
        }

        /// <summary>
        /// Cascading method for all controls on the form to notify change in the enability of a particular control
        /// </summary>
        /// <param name="e"></param>
        public void EnableDisableControls(EventArgs e)
        {
            // A disabled control does not cascade the notification, even when handlers are
            // subscribed.
            if (Enabled && OnControlsEnableDisableEvent != null)
                OnControlsEnableDisableEvent(this, e);
        }
        #endregion

        #region ErrorProviders
        /// <summary>
        /// Provides the error indicator label of the control
        /// </summary>
        /// <returns></returns>
        public virtual Label ProvideErrorLabel()
        {
            return errLabel;
        }
        public Hashtable ErrorProviders
        {
            get { return errProviders; }
        }
        //clear all error providers
        public void ClearErrorProviders()
        {
            // Calls the parameterless SetErrors on each registered provider.
            foreach (NordaTro.CustomControls.ErrorProviderControl epc in errProviders.Values)
            {
                epc.SetErrors();
            }
        }
        public virtual void AddSkipControlValidation(string ctrlName)
        {

        }
        #endregion

        public virtual void ControlLoad()
        {
        }

        #region Printing methods
        public virtual void Print(Graphics g, Point p, int width, int height, int topOffset)
        {
            
        }
        #endregion

        #region Visualization methods
        /// <summary>
        /// The base implementation accepts any data; subclasses override to validate.
        /// </summary>
        public virtual bool ValidateData() { return true; }

        /// <summary>
        /// Clears data from the control
        /// </summary>
        public virtual void ClearData()
        {
            // Example: GetData returns {"a":"x","b":"y"}, which becomes {"a":"","b":""} and is
            // handed to SetData. Keys are copied to a list first because writing to the Hashtable
            // while enumerating its Keys would invalidate the enumerator. Every key must be a
            // string or Cast throws. The base GetData returns an empty table, so the base version
            // passes an empty table to SetData.
            Hashtable ht = GetData();
            if (ht == null) return;
            List<string> lst = ht.Keys.Cast<string>().ToList();
            foreach (string key in lst)
                ht[key] = "";

            SetData(ht);
        }
        /// <summary>
        /// Sets data to the control.
        /// </summary>
        /// <param name="data">Structure of data depends on the Control, which implements the Interface</param>
        /// <returns></returns>
        public virtual void SetData(Hashtable htData)
        {
          
        }
        /// <summary>
        /// Gets data of the controls. With this method the control is responsible for providing data into the dictionary
        /// </summary>
        /// <returns></returns>
        public virtual Hashtable GetData()
        {
            // A new empty table on each call, so callers may modify the result freely.
            return new Hashtable();
        }
        /// <summary>
        /// forms that open with errors in controls
        /// </summary>
        public virtual void SetFocus()
        {
        }
        #endregion

        #region ControlsEnableDisable methods
        public void Collapse()
        {
            // Toggles the current state; the collapse icon's MouseUp handler uses this.
            Collapse(!collapsed);
        }
       
        bool collapsed=false;
        int collapsedHeight=0;
        int titleLabelHeight=0;
        /// <summary>
        /// The parent must be a Panel, or the cast throws. Example with titleLabelHeight 20:
        /// collapsing sets the parent to 40 and the panel to 30; expanding sets the parent to
        /// ControlHeight and the panel to ControlHeight - 10. Layout is suspended so the child
        /// changes are applied together.
        /// </summary>
        public void Collapse(bool collapsed)
        {
            this.SuspendLayout();
            this.collapsed = collapsed;
            // The icon and tooltip show the action the next click will perform.
            this.pbCollapse.Image = (collapsed ? bmpExpand : bmpCollapse);
            this.ttCollapse.SetToolTip(pbCollapse, (collapsed ? "Разгъни" : "Свий"));

            //suppress parent 
            Panel p = (Panel)this.Parent;
            if (collapsed)
            {
                p.Height=titleLabelHeight + BaseControl.DatePickerHeight;
                pnlControlPanel.Height=titleLabelHeight + MarginSize;
                // The collapsed panel takes the system control colour; expanding restores white.
                this.pnlControlPanel.BackColor=System.Drawing.SystemColors.Control;
            }
            else
            {
                p.Height = ControlHeight;
                pnlControlPanel.Height = ControlHeight - MarginSize;
                this.pnlControlPanel.BackColor=System.Drawing.Color.White;
            }
            this.ResumeLayout();
            // Recorded in both branches; CtrlHeight returns it only while collapsed.
            collapsedHeight = p.Height;
        }
        private void pbCollapse_MouseDown(object sender, MouseEventArgs e)
        {
            // Shows the pressed image between press and release; Collapse, called on MouseUp, then
            // sets the final icon.
            pbCollapse.Image = this.bmpCollapseExpand;
        }

        private void pbCollapse_MouseUp(object sender, MouseEventArgs e)
        {
            Collapse();
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the designer container (which owns the tooltip) and then detaches the icon
            // and panel handlers. Each error provider has its references cleared before it is
            // disposed, and the table is emptied.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            this.pbCollapse.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.pbCollapse_MouseDown);
            this.pbCollapse.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.pbCollapse_MouseUp);
            this.pnlControlPanel.Paint -= new System.Windows.Forms.PaintEventHandler(this.pnlControlPanel_Paint);

            foreach (NordaTro.CustomControls.ErrorProviderControl epc in errProviders.Values)
            {
                epc.ClearErrorProviderRefs();
                epc.Dispose();
            }
            errProviders.Clear();
            this.EnabledChanged -= new EventHandler(BaseControl_EnabledChanged);

            // Nulled after disposal so a second Dispose call skips this block.
            if (ttCollapse != null)
            {
                ttCollapse.RemoveAll();
                ttCollapse.Dispose();
                ttCollapse = null;
            }
            base.Dispose( disposing );
        }

        #region designer variables
        private bool isHidden = false;
        public bool IsHidden
        {
            get { return this.isHidden; }
            set { this.isHidden = value; }
        }
        #endregion

        #region Note fill data

        public void AddValueRequest(string field, string valueLocation)
        {
            // The first location registered for a field wins; later calls with the same field are
            // ignored.
            if (!htValueRequest.ContainsKey(field))
            {
                htValueRequest.Add(field, valueLocation);
            }
        }
        Hashtable htValueRequest = new Hashtable();
        public Hashtable ValueRequests
        {
            get { return htValueRequest; }
        }

        #endregion

        #region Partition control
        /// <summary>
        /// The runtime type must have a public constructor taking (Graphics, Hashtable, Hashtable),
        /// or Activator throws. Only ID and GroupName are copied, and the copy is marked DataOnly.
        /// </summary>
        public BaseControl CreateCopy(Graphics g)
        {
            BaseControl newControl = null;

            newControl = (BaseControl)Activator.CreateInstance(this.GetType(), g, DefProperties, DefFields);
            newControl.ID = this.ID;
            newControl.GroupName = this.GroupName;
            newControl.DataOnly = true;

            return newControl;
        }

        /// <summary>
        /// Backed by the private field name.
        /// </summary>
        public String GroupName
        {
            get { return name; }
            set { name = value; }
        }

        #endregion

        private bool isFormSigned = false;

        #region Designer code

        /// <summary>
        /// The tooltip is created with the container, so components.Dispose releases it too. The
        /// 850x150 sizes here are placeholders that BaseDraw replaces. The 9x9 icon is added before
        /// the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            pnlControlPanel = new Panel();
            pbCollapse = new PictureBox();
            ttCollapse = new ToolTip(components);
            this.SuspendLayout();

            // 
            // pnlControlPanel
            // 
            this.pnlControlPanel.Location = new System.Drawing.Point(BaseControl.MarginSize, BaseControl.MarginSize);
            this.pnlControlPanel.Name = "pnlControlPanel";
            this.pnlControlPanel.Size = new System.Drawing.Size(850, 150);
            this.pnlControlPanel.TabIndex = 1;
            this.pnlControlPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlControlPanel_Paint);
            // 
            // pbCollapse
            // 
            this.pbCollapse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbCollapse.Location = new System.Drawing.Point(15, 6);
            this.pbCollapse.Name = "pbCollapse";
            this.pbCollapse.Size = new System.Drawing.Size(9, 9);
            this.pbCollapse.TabIndex = 0;
            this.pbCollapse.TabStop = false;
            this.ttCollapse.SetToolTip(pbCollapse, "Свий");
            this.pbCollapse.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbCollapse_MouseUp);
            this.pbCollapse.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbCollapse_MouseDown);
            this.Controls.Add(pbCollapse);
            this.Controls.Add(pnlControlPanel);
            this.Name = "BaseControl";
            this.Size = new System.Drawing.Size(850, 150);
            this.ResumeLayout(false);
        }
        #endregion

        #region Debug & De-Bug
        /// <summary>
        /// Set to true by CreateCopy on the copy it builds; not read within this class.
        /// </summary>
        protected bool DataOnly = false;
        #endregion

    }
}
