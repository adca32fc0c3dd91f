/*
 * A dialog for picking up to MaxItems extra codes from the XML code list held by CommonData. On
 * load it fills lbList from each scpvs/scpv element and keeps a copy in scpvs so that filtering
 * can rebuild the list without reading the document again. It then preselects entries that match
 * the comma-separated scpvValue. Double-clicking a code adds it to lbSelect, and the delete button
 * removes one. After the form closes the caller reads isSelected and the public lbSelect items.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using TELVEVEL.Common;

namespace NordaTro
{
  public class SCPVPicker : System.Windows.Forms.Form
  {
    private System.Windows.Forms.ListBox lbList;
    public System.Windows.Forms.ListBox lbSelect;
    private System.Windows.Forms.TextBox txtFilter;
    private System.Windows.Forms.Button btnFilter;
    private System.Windows.Forms.Button btnShowAll;
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.Label lblTitle2;
    private System.Windows.Forms.Button btnDelete;
    private System.Windows.Forms.Button btnChoice;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.ToolTip ttBaseCode, ttFilter, ttClearFilter, ttDeleteCode;
    private XmlDocument dom;
    /// <summary>
    /// Unfiltered copy of every code string in document order; filterList and showAll rebuild
    /// lbList only from this.
    /// </summary>
    private ArrayList scpvs;
    public string scpvValue;
    public bool isSelected = false;
    /// <summary>
    /// Checked only in addSCPV; codes preselected through populateItem are added without this
    /// check.
    /// </summary>
    public int MaxItems = 20;
    private System.Windows.Forms.GroupBox gbSCPV;
    private System.Windows.Forms.GroupBox gbSelected;
    private System.Windows.Forms.Label lbFilter;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lbBaseCode;
    private System.Windows.Forms.Label label2;

    private System.ComponentModel.Container components = null;

    /// <summary>
    /// scpvValue holds the codes already chosen, separated by commas; mcpvValue is shown as the
    /// base code and as its tooltip. When CurrentVersion is above 1, the window title and subtitle
    /// are swapped for the alternative wording.
    /// </summary>
    public SCPVPicker(string scpvValue, string mcpvValue)
    {
      InitializeComponent();
      this.scpvValue = scpvValue;
      scpvs = new ArrayList();
      lbBaseCode.Text = mcpvValue;
      this.ttBaseCode = new ToolTip(); this.ttBaseCode.SetToolTip(this.lbBaseCode, this.lbBaseCode.Text);
      this.ttFilter = new ToolTip(); this.ttFilter.SetToolTip(this.btnFilter, "Прилагане на филтъра върху списъка с допълнителни кодове");
      this.ttClearFilter = new ToolTip(); this.ttClearFilter.SetToolTip(this.btnShowAll, "Премахване на филтъра върху списъка с допълнителни кодове");
      this.ttDeleteCode = new ToolTip(); this.ttDeleteCode.SetToolTip(this.btnDelete, "Изтриване на избрания допълнителен код");
      if (CommonData.Instance.CurrentVersion > 1)
      {
        this.Text = "Избор на доп. код по ОТР";
        this.lblTitle2.Text = "съгласно Общия терминологичен речник (CPV)";
      }
    }
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      // The tooltips are created without the components container, so components.Dispose does not
      // reach them; they are freed here explicitly.
      lbList.DoubleClick -= new System.EventHandler(this.lbList_DoubleClick);
      btnDelete.Click -= new System.EventHandler(this.btnDelete_Click);
      btnChoice.Click -= new System.EventHandler(this.btnChoice_Click);
      btnCancel.Click -= new System.EventHandler(this.btnCancel_Click);
      this.txtFilter.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyUp);
      btnFilter.Click -= new EventHandler(this.btnFilter_Click);
      btnShowAll.Click -= new EventHandler(this.btnShowAll_Click);
      this.Load -= new System.EventHandler(this.frmSCPV_Load);
      if (this.ttDeleteCode != null) { this.ttDeleteCode.RemoveAll(); this.ttDeleteCode.Dispose(); this.ttDeleteCode = null; }
      if (this.ttClearFilter != null) { this.ttClearFilter.RemoveAll(); this.ttClearFilter.Dispose(); this.ttClearFilter = null; }
      if (this.ttFilter != null) { this.ttFilter.RemoveAll(); this.ttFilter.Dispose(); this.ttFilter = null; }
      if (this.ttBaseCode != null) { this.ttBaseCode.RemoveAll(); this.ttBaseCode.Dispose(); this.ttBaseCode = null; }
      base.Dispose( disposing );
    }


    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SCPVPicker));
      this.lbList = new System.Windows.Forms.ListBox();
      this.lbSelect = new System.Windows.Forms.ListBox();
      this.lblTitle = new System.Windows.Forms.Label();
      this.lblTitle2 = new System.Windows.Forms.Label();
      this.btnDelete = new System.Windows.Forms.Button();
      this.btnChoice = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.txtFilter = new System.Windows.Forms.TextBox();
      this.btnFilter = new System.Windows.Forms.Button();
      this.btnShowAll = new System.Windows.Forms.Button();
      this.gbSCPV = new System.Windows.Forms.GroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this.lbFilter = new System.Windows.Forms.Label();
      this.gbSelected = new System.Windows.Forms.GroupBox();
      this.lbBaseCode = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.gbSCPV.SuspendLayout();
      this.gbSelected.SuspendLayout();
      this.SuspendLayout();
      // 
      // lbList
      // 
      this.lbList.Location = new System.Drawing.Point(8, 56);
      this.lbList.Name = "lbList";
      this.lbList.Size = new System.Drawing.Size(488, 134);
      this.lbList.TabIndex = 0;
      this.lbList.DoubleClick += new System.EventHandler(this.lbList_DoubleClick);
      // 
      // lbSelect
      // 
      this.lbSelect.Location = new System.Drawing.Point(8, 16);
      this.lbSelect.Name = "lbSelect";
      this.lbSelect.Size = new System.Drawing.Size(448, 134);
      this.lbSelect.TabIndex = 1;
      // 
      // lblTitle
      // 
      this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
      this.lblTitle.Location = new System.Drawing.Point(8, 8);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(392, 16);
      this.lblTitle.TabIndex = 2;
      this.lblTitle.Text = "ИЗБОР НА ДОПЪЛНИТЕЛЕН КОД";
      // 
      // lblTitle2
      // 
      this.lblTitle2.Location = new System.Drawing.Point(8, 22);
      this.lblTitle2.Name = "lblTitle2";
      this.lblTitle2.Size = new System.Drawing.Size(392, 16);
      this.lblTitle2.TabIndex = 3;
      this.lblTitle2.Text = "съгласно Номенклатурата на Класификатора на обществените поръчки";
      // 
      // btnDelete
      // 
      this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
      this.btnDelete.Location = new System.Drawing.Point(464, 112);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new System.Drawing.Size(32, 32);
      this.btnDelete.TabIndex = 5;
      this.btnDelete.TextAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // btnChoice
      // 
      this.btnChoice.Image = ((System.Drawing.Image)(resources.GetObject("btnChoice.Image")));
      this.btnChoice.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
      this.btnChoice.Location = new System.Drawing.Point(352, 424);
      this.btnChoice.Name = "btnChoice";
      this.btnChoice.TabIndex = 6;
      this.btnChoice.Text = "Избери";
      this.btnChoice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.btnChoice.Click += new System.EventHandler(this.btnChoice_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
      this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
      this.btnCancel.Location = new System.Drawing.Point(432, 424);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.TabIndex = 7;
      this.btnCancel.Text = "Откажи";
      this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // txtFilter
      // 
      this.txtFilter.Location = new System.Drawing.Point(56, 16);
      this.txtFilter.Name = "txtFilter";
      this.txtFilter.Size = new System.Drawing.Size(360, 20);
      this.txtFilter.TabIndex = 9;
      this.txtFilter.Text = "";
      this.txtFilter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyUp);
      // 
      // btnFilter
      // 
      this.btnFilter.Image = ((System.Drawing.Image)(resources.GetObject("btnFilter.Image")));
      this.btnFilter.Location = new System.Drawing.Point(424, 16);
      this.btnFilter.Name = "btnFilter";
      this.btnFilter.Size = new System.Drawing.Size(32, 32);
      this.btnFilter.TabIndex = 10;
      this.btnFilter.TextAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
      // 
      // btnShowAll
      // 
      this.btnShowAll.Image = ((System.Drawing.Image)(resources.GetObject("btnShowAll.Image")));
      this.btnShowAll.Location = new System.Drawing.Point(464, 16);
      this.btnShowAll.Name = "btnShowAll";
      this.btnShowAll.Size = new System.Drawing.Size(32, 32);
      this.btnShowAll.TabIndex = 11;
      this.btnShowAll.TextAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnShowAll.Click += new System.EventHandler(this.btnShowAll_Click);
      // 
      // gbSCPV
      // 
      this.gbSCPV.Controls.Add(this.label1);
      this.gbSCPV.Controls.Add(this.lbFilter);
      this.gbSCPV.Controls.Add(this.lbList);
      this.gbSCPV.Controls.Add(this.txtFilter);
      this.gbSCPV.Controls.Add(this.btnFilter);
      this.gbSCPV.Controls.Add(this.btnShowAll);
      this.gbSCPV.Location = new System.Drawing.Point(8, 40);
      this.gbSCPV.Name = "gbSCPV";
      this.gbSCPV.Size = new System.Drawing.Size(504, 200);
      this.gbSCPV.TabIndex = 12;
      this.gbSCPV.TabStop = false;
      this.gbSCPV.Text = "Списък с кодовете";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 40);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(384, 12);
      this.label1.TabIndex = 13;
      this.label1.Text = "Кликнете два пъти върху даден код, за да го добавите в списъка ";
      // 
      // lbFilter
      // 
      this.lbFilter.Location = new System.Drawing.Point(8, 19);
      this.lbFilter.Name = "lbFilter";
      this.lbFilter.Size = new System.Drawing.Size(48, 16);
      this.lbFilter.TabIndex = 12;
      this.lbFilter.Text = "Филтър";
      // 
      // gbSelected
      // 
      this.gbSelected.Controls.Add(this.lbSelect);
      this.gbSelected.Controls.Add(this.btnDelete);
      this.gbSelected.Location = new System.Drawing.Point(8, 256);
      this.gbSelected.Name = "gbSelected";
      this.gbSelected.Size = new System.Drawing.Size(504, 160);
      this.gbSelected.TabIndex = 13;
      this.gbSelected.TabStop = false;
      this.gbSelected.Text = "Избрани допълнителни кодове";
      // 
      // lbBaseCode
      // 
      this.lbBaseCode.Location = new System.Drawing.Point(89, 241);
      this.lbBaseCode.Name = "lbBaseCode";
      this.lbBaseCode.Size = new System.Drawing.Size(416, 16);
      this.lbBaseCode.TabIndex = 14;
      // 
      // label2
      // 
      this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
      this.label2.Location = new System.Drawing.Point(8, 240);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(80, 16);
      this.label2.TabIndex = 15;
      this.label2.Text = "Основен код: ";
      // 
      // SCPVPicker
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(518, 451);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.lbBaseCode);
      this.Controls.Add(this.gbSelected);
      this.Controls.Add(this.gbSCPV);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnChoice);
      this.Controls.Add(this.lblTitle2);
      this.Controls.Add(this.lblTitle);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SCPVPicker";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Избор на доп. код по КОП";
      this.Load += new System.EventHandler(this.frmSCPV_Load);
      this.gbSCPV.ResumeLayout(false);
      this.gbSelected.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private void frmSCPV_Load(object sender, System.EventArgs e)
    {
      // зареждане на списъка с кодовете
      CommonData cd = CommonData.Instance;
      this.dom = cd.scpvDoc;
      foreach( XmlElement node in dom.SelectNodes("scpvs/scpv") )
      {
        // The first attribute of each element is taken as the code text, both for display and for
        // the filter cache.
        lbList.Items.Add(node.Attributes.Item(0).InnerText);
        scpvs.Add(node.Attributes.Item(0).InnerText);
      }
      // вече избраните кодове
      if (scpvValue.Length > 0)
      {
        // This local shadows the field of the same name. Each piece is trimmed, so "A, B" yields
        // "A" and "B".
        string[] scpvs = scpvValue.Split(',');
        foreach( string scpv in scpvs )
        {
          populateItem(scpv.Trim());
        }
      }
    }
    /// <summary>
    /// Matches by case-sensitive substring against every code in the document, so one stored value
    /// can add several entries; for example "12" adds every code containing "12". An empty piece,
    /// as from a trailing comma, matches every code. No duplicate or MaxItems check is made here.
    /// </summary>
    private void populateItem(string scpv)
    {
      string val = "";
      foreach( XmlElement node in dom.SelectNodes("scpvs/scpv") )
      {
        val = node.Attributes.Item(0).InnerText;
        if( val.IndexOf(scpv) >=  0 )
        {
          lbSelect.Items.Add(val);
        }
      }
    }

    private void lbList_DoubleClick(object sender, System.EventArgs e)
    {
      if (lbList.SelectedItem != null)
        addSCPV(lbList.SelectedItem.ToString());
    }

    /// <summary>
    /// Duplicates are found by exact string comparison. When lbSelect already holds MaxItems
    /// entries, for example 20 of 20, an error is shown instead of adding, with singular wording
    /// when the limit is 1.
    /// </summary>
    private void addSCPV(string scpv)
    {
      bool found = false;
      for( int i=0; i < lbSelect.Items.Count; i++ )
      {
        if (lbSelect.Items[i].ToString().Equals(scpv))
        {
          found = true;
        }
      }
      if (!found)
      {
        if (lbSelect.Items.Count == MaxItems)
        {
          string msg = (MaxItems == 1)? "Можете да изберете само един код!" :  String.Format("Не можете да избирате повече от {0} кода!", MaxItems);
          MessageBoxEx.Show(msg, "Грешка!", MessageBoxIcon.Hand, MessageBoxButtons.OK);
        }
        else
        {
          lbSelect.Items.Add(scpv);
        }
      }
    }

    private void btnDelete_Click(object sender, System.EventArgs e)
    {
      lbSelect.Items.Remove(lbSelect.SelectedItem);
    }

    private void btnChoice_Click(object sender, System.EventArgs e)
    {
      // Set before Close so that the caller sees true once the dialog returns; closing any other
      // way leaves it false.
      this.isSelected = true;
      this.Close();
    }

    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }

    private void btnFilter_Click(object sender, System.EventArgs e)
    {
      filterList();
    }

    private void btnShowAll_Click(object sender, System.EventArgs e)
    {
      // The filter text is cleared first so that a later filter press or Enter does not reapply
      // the old filter.
      txtFilter.Text = "";
      showAll();
    }

    private void txtFilter_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Only Enter refilters; typing alone does not.
      if (e.KeyCode == Keys.Return)
        filterList();
    }

    private void filterList()
    {
      // Matching is case-insensitive by upper-casing both sides, so the filter "ab" keeps "xABy".
      // Empty filter text restores the full list.
      if (txtFilter.Text.Length > 0)
      {
        lbList.Items.Clear();
        string val;
        foreach( Object obj in scpvs )
        {
          val = obj.ToString();
          if( val.ToUpper().IndexOf(txtFilter.Text.ToUpper()) >= 0 )
          {
            lbList.Items.Add(val);
          }
        }
      }
      else
      {
        showAll();
      }
    }

    /// <summary>
    /// Rebuilds the list from the cached scpvs rather than from the XML document.
    /// </summary>
    private void showAll()
    {
      lbList.Items.Clear();
      foreach( Object obj in scpvs )
      {
        lbList.Items.Add(obj.ToString());
      }
    }

  }
}
