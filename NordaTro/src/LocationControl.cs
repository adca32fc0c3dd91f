using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using NordaTro.CustomControls;
using TELVEVEL.Common;

namespace NordaTro
{
  /// <summary>
  /// The LocationControl class represents the control to enter information about the location of the 
  /// procurement work in BOR forms
  /// </summary>
  public class LocationControl : BaseControl
  {
    private Graphics g;
    int PanelY = 0;
    ArrayList arrNUTS = new ArrayList();
    Hashtable htFields = new Hashtable();
    private int textRows = 2;
    bool reqNUTS = false;
    string nutsLabel = null;
    private Panel pnlNUTS;
    private Button btnAdd;
    private TextBox txtWorksLocation;
    private Label lblWorksLocation;
    private Label lblTitle;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// The LocationControl constructor
    /// </summary>
    /// <param name="g">The current Graphics object</param>
    /// <param name="htProperties">List of properties to be loaded in the control</param>
    /// <param name="htFields">List of fields to be loaded in the control</param>
    public LocationControl(Graphics g, Hashtable htProperties, Hashtable htFields)
    {
      InitializeComponent();
      this.g = g;
      // Properties are loaded first so nutsLabel is known before any code row is created from
      // data.
      SetProperties(htProperties);
      SetFields(htFields);
    }

    /// <summary>
    /// Sets the properties for the control
    /// </summary>
    /// <param name="htProperties">List of properties to be loaded in the control</param>
    void SetProperties(Hashtable htProperties)
    {
      if (htProperties.ContainsKey("Title"))
      {
        this.lblTitle.Text = htProperties["Title"].ToString();
      }
      if (htProperties.ContainsKey("NUTSText"))
      {
        nutsLabel = htProperties["NUTSText"].ToString();
      }
      if (htProperties.ContainsKey("LocationText"))
      {
        this.lblWorksLocation.Text = htProperties["LocationText"].ToString();
      }
    }

    /// <summary>
    /// Loads the fields, labels and properties in the control
    /// </summary>
    void SetFields(Hashtable htFlds)
    {
      htFields = htFlds;
      if (htFields.ContainsKey("Location"))
      {
        FieldData fd = (FieldData)htFields["Location"];
        //set the visibility of the Works location control
        this.lblWorksLocation.Visible = true;
        this.txtWorksLocation.Visible = true;

        ErrorProviderControl errProvLocation = new ErrorProviderControl(this, txtWorksLocation);
        errProvLocation.Required = !fd.Optional;
        errProvLocation.FieldName = fd.Name;
        errProviders.Add("WorksLocation", errProvLocation);
      }
      else
      {
        this.lblWorksLocation.Visible = false;
        this.txtWorksLocation.Visible = false;
      }
      //set the visibility of the NUTS control
      if (htFields.ContainsKey("NUTS"))
      {
        FieldData fd = (FieldData)htFields["NUTS"];
        // The NUTS provider is not marked Required. The requirement is checked in ValidateData by
        // looking for at least one non-empty code.
        reqNUTS = !fd.Optional;
        ErrorProviderControl errProvNUTS = new ErrorProviderControl(this, pnlNUTS);
        errProvNUTS.FieldName = fd.Name;
        errProviders.Add("NUTS", errProvNUTS);
        pnlNUTS.Visible = true;
        btnAdd.Visible = true;
      }
      else
      {
        pnlNUTS.Visible = false;
        btnAdd.Visible = false;
      }
    }

    /// <summary>
    /// Disposes the modified resources
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      // Handlers are detached before the base disposes the child controls.
      btnAdd.Click -= new EventHandler(btnAdd_Click);
      foreach (NUTSCode nc in this.arrNUTS)
      {
        nc.OnDeleteEvent -= new NUTSCode.DeleteEvent(nc_OnDeleteEvent);
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Validates the data entered in the control
    /// </summary>
    /// <returns>True if no errors, false if invalid data is found in the control</returns>
    public override bool ValidateData()
    {
      bool valid = true;
      foreach (ErrorProviderControl ep in errProviders.Values)
      {
        // There is no early exit, so every provider runs its own validation before errors are
        // shown.
        if (!ep.Validate()) { valid = false; }
      }
      // A required NUTS field needs at least one non-empty code. Having only blank rows counts as
      // empty.
      if (this.reqNUTS)
      {
        bool nutsValid = false;
        foreach (NUTSCode nc in this.arrNUTS)
        {
          if (nc.Value.Length > 0)
          {
            nutsValid = true;
            break;
          }
        }
        if (!nutsValid)
        {
          ((ErrorProviderControl)errProviders["NUTS"]).AddCustomError(TELVEVEL.Common.Resources.ResMan.GetString("errNUTSEmpty"));
          valid = false;
        }
      }
      // Errors are shown only after all checks, so the custom NUTS error is included.
      foreach (ErrorProviderControl ep in errProviders.Values)
      {
        ep.SetErrors();
      }
      return valid;
    }

    /// <summary>
    /// Loads the control's data with values from the database
    /// </summary>
    /// <param name="htData">A list of values containing the data to be loaded into the control</param>
    public override void SetData(Hashtable htData)
    {
      if (htData.ContainsKey("Location"))
      {
        this.txtWorksLocation.Text = htData["Location"].ToString();
      }
      if (htData.ContainsKey("NUTS"))
      {
        SetNUTSValues(htData["NUTS"].ToString());
      }
    }

    /// <summary>
    /// Gets the data available in the control. This data later can be stored into the local or centralized databases
    /// </summary>
    /// <returns>Returns a list of values contatining the data from the control</returns>
    public override Hashtable GetData()
    {
      Hashtable ht = new Hashtable();
      // Only configured fields produce a key, so unconfigured fields are absent from the result
      // rather than empty.
      if (htFields.ContainsKey("Location"))
      {
        ht.Add("Location", txtWorksLocation.Text);
      }
      if (htFields.ContainsKey("NUTS"))
      {
        ht.Add("NUTS", GetNUTSValues());
      }
      return ht;
    }

    /// <summary>
    /// Loads the controls on the panel
    /// </summary>
    public override void ControlLoad()
    {
      // Layout runs top to bottom from y = 20. For example, a 16 px title gives 36. A 16 px
      // location label plus 10 gives 62. The textbox, 2 rows × 16 = 32 px tall, sits at 62, and
      // with 10 px on each side of it the next part starts at 104.
      ControlHeight = 20;
      //Title
      int lblWidth = 700;
      Font ftBold = new Font(this.Font, FontStyle.Bold);
      Font ftItalic = new Font(this.Font, FontStyle.Italic);
      SizeF sf = g.MeasureString(lblTitle.Text, ftBold, lblWidth);
      lblTitle.Font = ftBold;
      lblTitle.Size = new Size(lblWidth, (int)sf.Height);
      lblTitle.Location = new Point(20, ControlHeight);
      ControlHeight += lblTitle.Height;

      if (this.txtWorksLocation.Visible)
      {
        //Works Location
        SizeF sf2 = g.MeasureString(this.lblWorksLocation.Text, this.Font, lblWidth);
        this.lblWorksLocation.Size = new Size(lblWidth, (int)sf2.Height);
        this.lblWorksLocation.Location = new Point(20, ControlHeight);
        ControlHeight = ControlHeight + lblWorksLocation.Height + 10;
        this.txtWorksLocation.Size = new Size(lblWidth, textRows * 16);
        txtWorksLocation.Location = new Point(20, ControlHeight);
        ControlHeight = ControlHeight + 10 + textRows * 16;
      }

      if (pnlNUTS.Visible)
      {
        // PanelY is remembered so ReloadAll can re-lay out the codes at the same top after adding
        // or deleting.
        PanelY = ControlHeight;
        LoadNUTSControls();
      }

      ControlHeight += 10;
      BaseDraw();
    }

    /// <summary>
    /// Prints the controls on the panel
    /// </summary>
    /// <param name="g">The printing Graphics object</param>
    /// <param name="p">The starting point for printing</param>
    /// <param name="width">The Width of the printable area</param>
    /// <param name="avHeight">The available Height of the printable area</param>
    public override void Print(Graphics g, Point p, int width, int avHeight, int topOffset)
    {
      int printWidth = width - 2 * Offset;
      IsClipped = false;
      PrintHeight = 0;
      //Title
      int printHeight = Printing.PrintString(g, this.lblTitle.Text, new Rectangle(p.X + Offset, p.Y + Offset, printWidth, avHeight), this.LabelFontBold, ref this.IsClipped);
      this.PrintHeight += printHeight;
      avHeight -= printHeight;
      // Once a part is clipped, nothing more is printed. Control jumps to skip so the border is
      // still drawn around what did fit.
      if (this.IsClipped) goto skip;

      if (this.txtWorksLocation.Visible)
      {
        //Works Location
        int printHeight2 = Printing.PrintString(g, this.lblWorksLocation.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, printWidth, avHeight), this.LabelFont, ref this.IsClipped);
        this.PrintHeight += printHeight2;
        avHeight -= printHeight2;
        if (this.IsClipped) goto skip;
        int printHeight3 = Printing.PrintString(g, this.txtWorksLocation.Text, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, printWidth, avHeight), this.TextFont, this.textRows, ref this.IsClipped);
        this.PrintHeight += printHeight3;
        avHeight -= printHeight3;
        if (this.IsClipped) goto skip;
      }

      if (this.pnlNUTS.Visible)
      {
        foreach (NUTSCode nc in arrNUTS)
        {
          // Empty codes are not printed. This matches GetNUTSValues, which also drops them.
          if (nc.Value.Length == 0) continue;
          // Falls back to a built-in label when no NUTSText property was supplied.
          string lblnuts = nutsLabel == null ? "код NUTS:":nutsLabel;
          string nutsValue = String.Format("{0} {1}", lblnuts, nc.Value);
          int printHeight3 = Printing.PrintString(g, nutsValue, new Rectangle(p.X + Offset, p.Y + Offset + PrintHeight, printWidth, avHeight), LabelFont, ref IsClipped);
          PrintHeight += printHeight3;
          avHeight -= printHeight3;
          if (IsClipped) break;
        }
      }
    skip:
      PrintHeight += PrintHeight > 0 ? Offset : 0;
      Printing.PrintRectangle(g, p.X, p.Y + topOffset, width, PrintHeight - topOffset);
    }

    /// <summary>
    /// Loads the NUTS values after the values have come from the data base, separating them and loading them into NUTS code panels 
    /// </summary>
    /// <param name="values">The values to be loaded into the NUTS codes</param>
    void SetNUTSValues(string values)
    {
      // Existing rows are replaced. An empty or null value leaves no codes and skips the reload.
      arrNUTS.Clear();
      if (values != null && values.Length > 0)
      {
        // Values are split on '|', the separator used by GetNUTSValues. Adjacent separators such
        // as "A||B" give an empty segment, which becomes an empty row.
        string[] nutsSplit = values.Split(new char[] { '|' });
        foreach (string nt in nutsSplit)
        {
          AddNUTS(nt);
        }
        // The panel is re-laid out once, after all codes have been added.
        ReloadAll(new EventArgs());
      }
    }

    /// <summary>
    /// Transforms the NUTS controls from the panel into single string values to be stored as a BLOB into the database (separated by a pipe ("|"))
    /// </summary>
    /// <returns></returns>
    string GetNUTSValues()
    {
      ArrayList nutsList = new ArrayList();
      foreach (NUTSCode nc in arrNUTS)
      {
        // Blank rows are dropped, so saving and reloading never brings back empty code rows.
        if (nc.Value.Length > 0) nutsList.Add(nc.Value);
      }
      return Utils.JoinArrayList(nutsList, "|");
    }

    /// <summary>
    /// Loads the NUTS controls into the panel
    /// </summary>
    void LoadNUTSControls()
    {
      pnlNUTS.SuspendLayout();
      this.pnlNUTS.Controls.Clear();
      int cId = 1;
      int nutsTop = 0;
      foreach (NUTSCode nc in arrNUTS)
      {
        pnlNUTS.Controls.Add(nc);
        // Each newly added code is moved to the front of the panel's z-order.
        this.pnlNUTS.Controls.SetChildIndex(nc, 0);
        nc.Location = new Point(0, nutsTop);
        nutsTop += nc.Height;
        cId++;
      }
      // The panel height is the sum of the row heights. With no codes it is 0 and the button moves
      // up to PanelY + 10.
      pnlNUTS.Height = nutsTop;
      pnlNUTS.Location = new Point(20, PanelY);
      pnlNUTS.ResumeLayout();
      // ControlHeight is recomputed absolutely from PanelY rather than added to, so repeated
      // reloads do not accumulate.
      ControlHeight = PanelY + pnlNUTS.Height + 10;
      btnAdd.Location = new Point(20, ControlHeight);
      ControlHeight = ControlHeight + btnAdd.Height + 10;
    }

    /// <summary>
    /// Adds a new NUTS code control to the panel, allowing the adition of more NUTS codes
    /// </summary>
    /// <param name="nuts">A NUTS control containting data to be initialised</param>
    void AddNUTS(string nuts)
    {
      NUTSCode nc = new NUTSCode(true);
      if(nutsLabel != null) nc.Label = nutsLabel;
      nc.Value = nuts;
      nc.OnDeleteEvent += new NUTSCode.DeleteEvent(nc_OnDeleteEvent);
      arrNUTS.Add(nc);
      btnAdd.Enabled = true;
    }

    /// <summary>
    /// Allows the dynamic expanding of the panel, allowing the adition of more NUTS codes
    /// </summary>
    /// <param name="e"></param>
    void ReloadAll(EventArgs e)
    {
      LoadNUTSControls();
      // In data-only mode the codes are still laid out, but the parent is not resized or redrawn.
      if (!DataOnly)
      {
        ((Panel)this.Parent).Height = ControlHeight;
        ControlHeight += 10;
        BaseDraw();
        this.ControlResize(e);
      }
    }

    /// <summary>
    /// When this button is clicked, a new NUTS code is added to the control
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnAdd_Click(object sender, EventArgs e)
    {
      AddNUTS(null);
      ReloadAll(e);
      ((NUTSCode)arrNUTS[arrNUTS.Count - 1]).SetInitialFocus();
    }

    /// <summary>
    /// If the delete NUTS button is click, the appropriate NUTS code is removed from the collection and the panel reloaded
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    void nc_OnDeleteEvent(object source, EventArgs e)
    {
      NUTSCode nc = (NUTSCode)source;
      // The source must be a row in arrNUTS; otherwise IndexOf returns -1 and RemoveAt throws.
      int idx = arrNUTS.IndexOf(nc);
      arrNUTS.RemoveAt(idx);
      btnAdd.Enabled = true;
      ReloadAll(e);
      // Deleting the only row leaves nothing to focus.
      if(arrNUTS.Count > 0)
      {
        ((NUTSCode)arrNUTS[arrNUTS.Count-1]).SetInitialFocus();
      }
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationControl));
      this.pnlNUTS = new System.Windows.Forms.Panel();
      this.btnAdd = new System.Windows.Forms.Button();
      this.txtWorksLocation = new System.Windows.Forms.TextBox();
      this.lblWorksLocation = new System.Windows.Forms.Label();
      this.lblTitle = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // pnlNUTS
      // 
      this.pnlNUTS.Location = new System.Drawing.Point(23, 271);
      this.pnlNUTS.Name = "pnlNUTS";
      this.pnlNUTS.Size = new System.Drawing.Size(230, 40);
      this.pnlNUTS.TabIndex = 19;
      // 
      // btnAdd
      // 
      this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
      this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
      this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
      this.btnAdd.Location = new System.Drawing.Point(23, 317);
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.Size = new System.Drawing.Size(120, 23);
      this.btnAdd.TabIndex = 18;
      this.btnAdd.Text = "Добави код NUTS";
      this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.btnAdd.UseVisualStyleBackColor = false;
      this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
      // 
      // txtWorksLocation
      // 
      this.txtWorksLocation.Location = new System.Drawing.Point(23, 225);
      this.txtWorksLocation.MaxLength = 200;
      this.txtWorksLocation.Multiline = true;
      this.txtWorksLocation.Name = "txtWorksLocation";
      this.txtWorksLocation.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.txtWorksLocation.Size = new System.Drawing.Size(824, 40);
      this.txtWorksLocation.TabIndex = 17;
      // 
      // lblWorksLocation
      // 
      this.lblWorksLocation.Location = new System.Drawing.Point(20, 199);
      this.lblWorksLocation.Name = "lblWorksLocation";
      this.lblWorksLocation.Size = new System.Drawing.Size(318, 23);
      this.lblWorksLocation.TabIndex = 16;
      this.lblWorksLocation.Text = "Основна площадка или място на изпълнение:";
      // 
      // lblTitle
      // 
      this.lblTitle.Location = new System.Drawing.Point(23, 167);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(35, 13);
      this.lblTitle.TabIndex = 20;
      // 
      // LocationControl
      // 
      this.Controls.Add(this.lblTitle);
      this.Controls.Add(this.pnlNUTS);
      this.Controls.Add(this.btnAdd);
      this.Controls.Add(this.txtWorksLocation);
      this.Controls.Add(this.lblWorksLocation);
      this.Name = "LocationControl";
      this.Size = new System.Drawing.Size(994, 378);
      this.Controls.SetChildIndex(this.pnlControlPanel, 0);
      this.Controls.SetChildIndex(this.lblWorksLocation, 0);
      this.Controls.SetChildIndex(this.txtWorksLocation, 0);
      this.Controls.SetChildIndex(this.btnAdd, 0);
      this.Controls.SetChildIndex(this.pnlNUTS, 0);
      this.Controls.SetChildIndex(this.lblTitle, 0);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
