/*
 * Two multiline text boxes side by side, plus a delete button. The second box stays disabled until
 * the first one holds text. IsEmpty and IsCorrect check whether both boxes are empty or both are
 * filled. A half-filled pair makes both return false. The delete button does not remove anything
 * itself and only raises OnDeleteEvent, so the owner decides what to do.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NordaTro.CustomControls
{
  /// <summary>
  /// Summary description for IIText.
  /// </summary>
  public class IIText : System.Windows.Forms.UserControl
  {
    private System.Windows.Forms.Button btnDelete;
    private System.Windows.Forms.TextBox txtText2;
    private System.Windows.Forms.TextBox txtText1;
    private System.Windows.Forms.ToolTip ttClear;
    private System.ComponentModel.IContainer components = null;

    public IIText()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // These settings override the image and the 23x23 size set by InitializeComponent, so they
      // have to run after it.
      btnDelete.Image = TELVEVEL.Common.Resources.ResMan.GetImage( "garbage16x16.png" );
      btnDelete.ImageAlign = ContentAlignment.MiddleCenter;
      btnDelete.Size = new Size( 20, 20 );
      ttClear.SetToolTip( this.btnDelete, "Изтриване" );
    }

    public string Text1
    {
      get
      {
        return txtText1.Text;
      }
      set
      {
        // Assigning text here raises txtText1_TextChanged, so txtText2 is enabled or disabled at
        // the same time.
        txtText1.Text = value;
      }
    }

    public string Text2
    {
      get
      {
        return txtText2.Text;
      }
      set
      {
        // Text set here is stored even while txtText2 is disabled because Text1 is empty.
        txtText2.Text = value;
      }
    }

    public void SetInitialFocus()
    {
      this.txtText1.Focus();
    }

    public bool IsEmpty()
    {
      // Returns true only when both boxes are empty, and IsCorrect below requires both to be
      // non-empty.
      return ((txtText1.Text.Length == 0) && (txtText2.Text.Length == 0));
    }

    public bool IsCorrect()
    {
      return ((txtText1.Text.Length > 0) && (txtText2.Text.Length > 0));
    }


    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null) )
      {
        components.Dispose();
      }

      txtText1.TextChanged -= new EventHandler(txtText1_TextChanged);
      btnDelete.Click -= new EventHandler(btnDelete_Click);

      if ( ttClear != null )
      {
        ttClear.RemoveAll();
        ttClear.Dispose();
        ttClear = null;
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
      this.btnDelete = new System.Windows.Forms.Button();
      this.txtText2 = new System.Windows.Forms.TextBox();
      this.txtText1 = new System.Windows.Forms.TextBox();
      this.ttClear = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // btnDelete
      // 
      this.btnDelete.Location = new System.Drawing.Point(654, 17);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new System.Drawing.Size(23, 23);
      this.btnDelete.TabIndex = 8;
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // txtText2
      // 
      this.txtText2.Enabled = false;
      this.txtText2.Location = new System.Drawing.Point(326, 0);
      this.txtText2.MaxLength = 1000;
      this.txtText2.Multiline = true;
      this.txtText2.Name = "txtText2";
      this.txtText2.Size = new System.Drawing.Size(320, 60);
      this.txtText2.TabIndex = 7;
      // 
      // txtText1
      // 
      this.txtText1.Location = new System.Drawing.Point(0, 0);
      this.txtText1.MaxLength = 1000;
      this.txtText1.Multiline = true;
      this.txtText1.Name = "txtText1";
      this.txtText1.Size = new System.Drawing.Size(320, 60);
      this.txtText1.TabIndex = 6;
      this.txtText1.TextChanged += new System.EventHandler(this.txtText1_TextChanged);
      // 
      // IIText
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.txtText2);
      this.Controls.Add(this.txtText1);
      this.Name = "IIText";
      this.Size = new System.Drawing.Size(680, 60);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    public delegate void DeleteEvent(object source, EventArgs e);

    public event DeleteEvent OnDeleteEvent;

    private void txtText1_TextChanged(object sender, System.EventArgs e)
    {
      // Clearing the first box disables the second but leaves its text in place.
      txtText2.Enabled = (txtText1.Text.Length > 0);
    }

    private void btnDelete_Click(object sender, System.EventArgs e)
    {
      // The event is raised only when a handler is attached, and the sender passed is this
      // control, not the button.
      if ( OnDeleteEvent != null )
          OnDeleteEvent( this, e );
    }
  }
}
