/*
 * Wraps a DateTimePicker so it can show no date at all, and keeps the chosen date as a text string
 * in dateValue. The picker starts with a one-space custom format so it looks blank, and only
 * switches to the resource date format once ValueChanged fires. Clear resets the control to that
 * blank state. Value reads and writes the text form, DateValue reads and writes the DateTime, and
 * PrintValue adds a fixed hint suffix for printing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Resources;
using TELVEVEL.Common.Resources;
using System.Globalization;

namespace NordaTro.CustomControls
{
  /// <summary>
  /// Summary description for DateControl.
  /// </summary>
  public class DateControl : System.Windows.Forms.UserControl
  {
    private System.Windows.Forms.DateTimePicker dpDate;
    private System.Windows.Forms.Button btnClearDate;
    private System.Windows.Forms.ToolTip ttClearDate;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblDateText;
    /// <summary>
    /// Date pattern read from resources, used as the picker's display format once a date is
    /// present.
    /// </summary>
    private string DateFormat = ResMan.GetString( "DateFormat" );
    private string PrintDateFormat = "";
    private string dateValue = "";

    public DateControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // Escaping each slash makes it a literal '/' in ToString, so a pattern such as dd/MM/yyyy
      // becomes dd\/MM\/yyyy and does not turn into the culture's date separator.
      PrintDateFormat = DateFormat.Replace( "/", @"\/" );
      // A single space as the custom format renders the picker blank until a date is picked or
      // set.
      dpDate.CustomFormat = " ";
      dpDate.Format = DateTimePickerFormat.Custom;
      dpDate.ValueChanged += new EventHandler( dpDate_ValueChanged );
      btnClearDate.Image = ResMan.GetImage( "Clear.png" );
    }

    public string Value
    {
      get
      {
        string val = ( dateValue.Length > 0 ) ? dateValue : "";
        return val;
      }
      set
      {
        // A null value throws here before any state changes, and "" clears the control.
        if ( value.Length > 0 )
        {
          // The current culture's format is cloned because its DateTimeFormatInfo may be
          // read-only, and only the short date pattern is replaced for parsing.
          DateTimeFormatInfo dtFormat = ( DateTimeFormatInfo )Application.CurrentCulture.DateTimeFormat.Clone();
          dtFormat.ShortDatePattern = ResMan.GetString( "DateFormat" );
          // An unparsable string throws FormatException from Parse, before the picker or dateValue
          // changes.
          dpDate.Value = DateTime.Parse( value, dtFormat );
        }
        else
        {
          Clear();
        }
        // This runs after the ValueChanged handler, so dateValue keeps the caller's exact string
        // instead of the reformatted one.
        dateValue = value;
      }
    }

    public string PrintValue
    {
      get
      {
        string val = ( dateValue.Length > 0 ) ? string.Format( "{0} {1}", dateValue, "дд/мм/гггг" ) : "________ дд/мм/гггг";
        
        return val;
      }
    }

    public DateTime DateValue
    {
      get
      {
        if ( dateValue.Length > 0 )
        {
          // dateValue is empty while the control is blank, so DateValue returns default(DateTime)
          // then, not the time Clear left in the picker.
          return dpDate.Value;
        }
        return new DateTime();
      }
      set
      {
        dpDate.Value = value;
        dateValue = value.ToString( PrintDateFormat );
      }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }

      dpDate.ValueChanged -= new EventHandler(dpDate_ValueChanged);
      btnClearDate.Click -= new EventHandler(btnClearDate_Click);

      if ( ttClearDate != null )
      {
        ttClearDate.RemoveAll();
        ttClearDate.Dispose();
        ttClearDate = null;
      }

      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DateControl));
      this.dpDate = new System.Windows.Forms.DateTimePicker();
      this.btnClearDate = new System.Windows.Forms.Button();
      this.ttClearDate = new System.Windows.Forms.ToolTip(this.components);
      this.lblDateText = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // dpDate
      // 
      this.dpDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dpDate.Location = new System.Drawing.Point(0, 0);
      this.dpDate.Name = "dpDate";
      this.dpDate.Size = new System.Drawing.Size(90, 20);
      this.dpDate.TabIndex = 0;
      // 
      // btnClearDate
      // 
      this.btnClearDate.BackColor = System.Drawing.SystemColors.Control;
      this.btnClearDate.Image = ((System.Drawing.Image)(resources.GetObject("btnClearDate.Image")));
      this.btnClearDate.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnClearDate.Location = new System.Drawing.Point(91, 1);
      this.btnClearDate.Name = "btnClearDate";
      this.btnClearDate.Size = new System.Drawing.Size(18, 18);
      this.btnClearDate.TabIndex = 1;
      this.ttClearDate.SetToolTip(this.btnClearDate, "Изчистване на датата");
      this.btnClearDate.Click += new System.EventHandler(this.btnClearDate_Click);
      // 
      // lblDateText
      // 
      this.lblDateText.Location = new System.Drawing.Point(114, 4);
      this.lblDateText.Name = "lblDateText";
      this.lblDateText.TabIndex = 2;
      this.lblDateText.Text = "(дд/мм/гггг)";
      // 
      // DateControl
      // 
      this.Controls.Add(this.lblDateText);
      this.Controls.Add(this.btnClearDate);
      this.Controls.Add(this.dpDate);
      this.Name = "DateControl";
      this.Size = new System.Drawing.Size(184, 20);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// The display and dateValue are reset, and dpDate.Value is moved to the current time, so any
    /// later date that is set or picked raises ValueChanged.
    /// </summary>
    public void Clear()
    {
      // Setting the value can raise ValueChanged, which switches to the visible format and fills
      // dateValue, so the blanking steps below have to come after it.
      dpDate.Value = DateTime.Now;
      dpDate.Checked = false;
      dpDate.CustomFormat = " ";
      dpDate.Format = DateTimePickerFormat.Custom;
      dateValue = "";
    }

    private void btnClearDate_Click ( object sender, System.EventArgs e )
    {
      Clear();
    }

    private void dpDate_ValueChanged(object sender, System.EventArgs e)
    {
      // The first real change replaces the blank one-space format with the resource pattern.
      dpDate.CustomFormat = DateFormat;
      dateValue = dpDate.Value.ToString( PrintDateFormat );
    }

  }
}
