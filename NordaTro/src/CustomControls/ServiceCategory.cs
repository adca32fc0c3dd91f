/*
 * Entry control for a numeric service category code: a label, a text box limited to two
 * characters, and a button that opens a ServiceCategoryPicker dialog. The picker is built in the
 * constructor from a nomenclature name, or from the default when none is given. Each edit is
 * trimmed and loses a leading zero. IsInteger, IntValue and IsValueValid read the text box, and
 * the last one checks the number against the picker's MaxValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using NordaTro.CustomControls;

namespace NordaTro.CustomControls
{
  /// <summary>
  /// Summary description for ServiceCategory.
  /// </summary>
  public class ServiceCategory : System.Windows.Forms.UserControl
  {
    private System.Windows.Forms.Label lblCategory;
    private System.Windows.Forms.TextBox txtCategory;
    private System.Windows.Forms.Button btnSelect;
    private System.Windows.Forms.ToolTip ttSearch;
    private System.Windows.Forms.Label lblNo;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private ServiceCategoryPicker sc;
    private static string defaultNom = "SERVICE_CATEGORY";

    public ServiceCategory()
    {
      // This call is required by the Windows.Forms Designer.
      sc = new ServiceCategoryPicker(defaultNom);
      InitializeComponent();
    }

    public ServiceCategory(string nom)
    {
      // Null or empty falls back to the default nomenclature name.
      if ((nom == null) ||
      (nom == ""))
        nom = defaultNom;
      sc = new ServiceCategoryPicker(nom);
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      btnSelect.Click -= new EventHandler(btnSelect_Click);

      if (ttSearch != null)
      {
        ttSearch.RemoveAll();
        ttSearch.Dispose();
        ttSearch = null;
      }
      base.Dispose( disposing );
    }

    public string CategoryText
    {
      set
      {
        lblCategory.Text = value;
      }
    }

    public string Value
    {
      get
      {
        return txtCategory.Text;
      }
      set
      {
        txtCategory.Text = value;
      }
    } 

    public bool ShowPicker
    {
      set
      {
        btnSelect.Visible = value;
      }
    }

    public int IntValue
    {
      get
      {
        // Returns 0 when the text is empty or not a valid Int32, so 0 also stands for no value.
        if ((Value.Length > 0) && IsInteger())
        {
          return Convert.ToInt32(Value);
        }
        return 0;
      }
    }

    public bool IsInteger()
    {
      try
      {
        // Throws FormatException for non-numeric text and OverflowException for out-of-range text,
        // and the catch treats both as false.
        Convert.ToInt32(Value);
        return true;
      }
      catch
      {
        return false;
      }
    }

    public bool IsValueValid()
    {
      try
      {
        int val = Convert.ToInt32(Value);
        // Valid means a number from 1 up to the picker's MaxValue, inclusive, so 0 and negatives
        // fail.
        if ((val >= 1) && (val <= sc.MaxValue))
        {
          return true;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ServiceCategory));
      this.lblCategory = new System.Windows.Forms.Label();
      this.txtCategory = new System.Windows.Forms.TextBox();
      this.btnSelect = new System.Windows.Forms.Button();
      this.ttSearch = new System.Windows.Forms.ToolTip(components);
      this.lblNo = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // lblCategory
      // 
      this.lblCategory.Location = new System.Drawing.Point(8, 10);
      this.lblCategory.Name = "lblCategory";
      this.lblCategory.Size = new System.Drawing.Size(104, 16);
      this.lblCategory.TabIndex = 0;
      this.lblCategory.Text = "Категория услуга:";
      // 
      // txtCategory
      // 
      this.txtCategory.Location = new System.Drawing.Point(136, 8);
      this.txtCategory.MaxLength = 2;
      this.txtCategory.Name = "txtCategory";
      this.txtCategory.Size = new System.Drawing.Size(32, 20);
      this.txtCategory.TabIndex = 1;
      this.txtCategory.Text = "";
      this.txtCategory.TextChanged += new System.EventHandler(this.txtCategory_TextChanged);
      // 
      // btnSelect
      // 
      this.btnSelect.BackColor = System.Drawing.SystemColors.Control;
      this.btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnSelect.Image")));
      this.btnSelect.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnSelect.Location = new System.Drawing.Point(174, 7);
      this.btnSelect.Name = "btnSelect";
      this.btnSelect.Size = new System.Drawing.Size(22, 22);
      this.btnSelect.TabIndex = 2;
      this.ttSearch.SetToolTip(this.btnSelect, "Избор от списък");
      this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
      // 
      // lblNo
      // 
      this.lblNo.Location = new System.Drawing.Point(120, 10);
      this.lblNo.Name = "lblNo";
      this.lblNo.Size = new System.Drawing.Size(16, 16);
      this.lblNo.TabIndex = 3;
      this.lblNo.Text = "№";
      // 
      // ServiceCategory
      // 
      this.Controls.Add(this.lblNo);
      this.Controls.Add(this.btnSelect);
      this.Controls.Add(this.lblCategory);
      this.Controls.Add(this.txtCategory);
      this.Name = "ServiceCategory";
      this.Size = new System.Drawing.Size(200, 32);
      this.ResumeLayout(false);

    }
    #endregion

    private void btnSelect_Click(object sender, System.EventArgs e)
    {
      sc.CategoryID = txtCategory.Text;
      // The flag is reset before showing the dialog, so a true value left over from an earlier
      // selection is not taken as a new choice.
      sc.isSelected = false;
      sc.ShowDialog();
      if ( sc.isSelected && (sc.rbl.Value != null) )
      {
        string code = sc.rbl.Value.ToString();
        // The assigned text then goes through txtCategory_TextChanged just like typed input.
        txtCategory.Text = string.Format( "{0}{1}", ( code.Length == 1 ) ? "0" : "", code );
      }
    }

    private void txtCategory_TextChanged(object sender, System.EventArgs e)
    {
      // Assigning Text inside this handler raises TextChanged again when the text differs. For
      // example, "00" loses one zero to become "0", the nested call turns it into "", and so every
      // leading zero is removed.
      txtCategory.Text = txtCategory.Text.Trim();
      if (txtCategory.Text.StartsWith("0"))
      {
        txtCategory.Text = txtCategory.Text.Remove(0,1);
      }
    }


  }
}
