/*
 * Keeps a set of sections in a form control. Section templates are registered per type, and
 * sections are made from them either by code or by per-type add buttons; each section's group
 * field values live on its SectionInfo. setSections and htSetSections hold the same sections, by
 * order and by ID, and LoadSectionSelector redraws the list from them. Reference sections in
 * sectionRefsInfo feed the combo box and htSelectorValues through LoadSectionRefSelector.
 * ControlLoad builds the delete button, add buttons and combo box, so it must run before ReadOnly
 * or either loader. ValidateData checks counts, type mixing and limits.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;

using TELVEVEL.Common;
using TELVEVEL.Common.Resources;
using NordaTro.CustomControls;

namespace NordaTro
{
	/// <summary>
	/// SectionSetControl.
	/// </summary>
	public class SectionSetControl : BaseControl
	{
		private Label lblError;
		private Panel pnlSelector;
		private ColumnHeader hdrSection;
		private ColumnHeader hdrName;
		private ColumnHeader hdrLot;
		private ListView lvSections;
		private ComboBox cbSections;
		private Button btnDelete;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Height of the section list; ControlLoad also uses it to place the delete button near the
		/// list's bottom edge.
		/// </summary>
		private const int SectionHeight = 250;

		private string refID = null;
		private string label = null;
		private bool mixed = false;
		/// <summary>
		/// Minimum number of sections; the default -1 makes every "count &lt; min" test in
		/// ValidateData false, so no minimum applies until it is set.
		/// </summary>
		private int min = -1;

		private Graphics g;

		/// <summary>
		/// Add buttons made by AddButtons, one per registered section type, each with its Name set
		/// to that type.
		/// </summary>
		private ArrayList btns = new ArrayList();

		private ArrayList setSections = new ArrayList();
		/// <summary>
		/// Holds the same SectionInfo objects as setSections, keyed by section ID; every add and
		/// remove in this class updates both.
		/// </summary>
		private Hashtable htSetSections = new System.Collections.Hashtable();
		/// <summary>
		/// Maps a section type to its template list; the first SectionData in a template supplies
		/// the ID prefix, label, short name, selector, data compare and increment of new sections.
		/// </summary>
		private Hashtable htSections = new System.Collections.Hashtable();
		/// <summary>
		/// Maps a section type to its maximum section count; ValidateData treats -1 as no limit.
		/// </summary>
		private Hashtable htSectionsLimit = new System.Collections.Hashtable();
		/// <summary>
		/// Maps a reference section ID to its display text "ShortName - name";
		/// LoadSectionRefSelector rebuilds it, and LoadSectionSelector and ValidateData read it.
		/// </summary>
		private Hashtable htSelectorValues = new Hashtable();

		/// <summary>
		/// Section types in registration order; AddButtons lays out the add buttons from it.
		/// </summary>
		private ArrayList arrSectionsTypes = new ArrayList();
		/// <summary>
		/// Maps a section type to its short name, used in the add button text and in the limit
		/// error.
		/// </summary>
		private Hashtable htSectionsNames = new System.Collections.Hashtable();

        /// <summary>
        /// Reference sections that new sections can be tied to through their RefID; when it is
        /// non-empty, ValidateData switches to per-reference checks.
        /// </summary>
        private ArrayList sectionRefsInfo = new ArrayList();

		/// <summary>
		/// Tooltips of the add buttons, kept so Dispose can release them.
		/// </summary>
		private ArrayList toolTips = new ArrayList();

		private	 ColumnHeader hdrValStatus;

		public event SectionOpenEvent OnSectionOpenEvent;
		public delegate void SectionOpenEvent(object source, SectionEventArgs e);

		public event SectionDeleteEvent OnSectionDeleteEvent;
		public delegate void SectionDeleteEvent(object source, SectionEventArgs e);

		public event SectionAddEvent OnSectionAddEvent;
		public delegate void SectionAddEvent(object source, SectionEventArgs e);

		/// <summary>
		/// Set by ReadOnly; it keeps the delete button, add buttons and combo box off when later
		/// refreshes would otherwise turn them back on.
		/// </summary>
		private bool isReadOnlyMode = false;
		
		/// <summary>
		/// SectionSetControl
		/// </summary>
		public SectionSetControl(System.Drawing.Graphics g, string selector)
		{
			// Rebuilds the columns from the '|'-separated selector, matched case-insensitively.
			// Unknown tokens are skipped, and the section and status columns always frame the
			// result, so "Name|Lot" gives Section, Name, Lot, Status. A null selector gives
			// Section, Name, Status.
			InitializeComponent();

            // default columns
            lvSections.Columns.Clear();
            if (selector != null)
            {
                lvSections.Columns.Add(this.hdrSection);
                string[] cols = selector.Split('|');
                foreach (string col in cols)
                {
                    switch (col.ToUpper())
                    {
                        case "NAME":
                            lvSections.Columns.Add(this.hdrName);
                            break;
                        case "LOT":
                            lvSections.Columns.Add(this.hdrLot);
                            break;
                    }
                }
                lvSections.Columns.Add(this.hdrValStatus);
            }
            else
            {
                lvSections.Columns.AddRange(new ColumnHeader[] { this.hdrSection, this.hdrName, this.hdrValStatus });
            }

			// Kept for AddButtons, which measures the button text with it.
			this.g = g;

			// Registered under "section" because ValidateData reports all of its errors through
			// this entry.
			ErrorProviderControl errProvider = new ErrorProviderControl(this, null, this.lblError);
			this.errProviders.Add("section", errProvider);
		}

		#region Properties

		public string Label
		{
			get { return this.label; }
			set { this.label = value; }
		}

		public int Min
		{
			get { return this.min; }
			set { this.min = value; }
		}

		public string RefID
		{
			get { return this.refID; }
			set { this.refID = value; }
		}

        /// <summary>
        /// Setting this replaces the list without rebuilding the combo box; LoadSectionRefSelector
        /// must be called for the change to show.
        /// </summary>
        public ArrayList ReferedSections
        {            
            get { return this.sectionRefsInfo; }
            set { this.sectionRefsInfo = value; }
        }

		public bool Mixed
		{
			get { return this.mixed; }
			set { this.mixed = value; }
		}

		/// <summary>
		/// This is the same list LoadSectionSelector draws; replacing it here does not rebuild
		/// htSetSections.
		/// </summary>
		public ArrayList SetSections
		{
			get { return this.setSections; }
			set { this.setSections = value; }
		}

		/// <summary>
		/// Write-only. btnDelete is created in ControlLoad, so this setter needs ControlLoad to
		/// have run first.
		/// </summary>
		public bool ReadOnly
		{
			set
			{
				this.btnDelete.Enabled = !value;
				foreach (Button btn in this.btns)
					btn.Enabled = !value;
				this.isReadOnlyMode = value;
			}
		}
		
		#endregion
      
		/// <summary>
		/// Returns null for an unknown ID, since the Hashtable indexer yields null for a missing
		/// key.
		/// </summary>
		public SectionInfo GetSectionInfo(string sectionID)
		{
			return (SectionInfo)this.htSetSections[sectionID];
		}

		public ArrayList GetSectionTemplate(string sectionType)
		{
			return (ArrayList)this.htSections[sectionType];
		}

		public bool ContainsSection(string sectionID)
		{
			return  this.htSetSections.ContainsKey(sectionID);
		}

		/// <summary>
		/// Hashtable.Add throws when a type is registered twice. A null short name leaves the type
		/// without one, so its button shows the generic add text and limit errors show the type
		/// itself.
		/// </summary>
		public void AddSectionTemplate(string Type, ArrayList SectionSetData, string shortName)
		{
			this.htSections.Add(Type, SectionSetData);
			arrSectionsTypes.Add(Type);

			if (shortName != null)
				htSectionsNames.Add(Type, shortName);
		}

		/// <summary>
		/// The limit is stored boxed as an int and cast back by ValidateData; -1 disables it, and
		/// adding the same type twice throws.
		/// </summary>
		public void AddSectionLimit(string type, int limit)
		{
			this.htSectionsLimit.Add(type, limit);
		}
        
        /// <summary>
        /// Refreshes the combo box and display texts at once, so the new reference becomes
        /// selectable if it is saved.
        /// </summary>
        public void AddSectionReference(SectionInfo info)
        {
            this.sectionRefsInfo.Add(info);
            LoadSectionRefSelector();
        }

        public void RemoveSectionReference(SectionInfo info)
        {
            this.sectionRefsInfo.Remove(info);
            LoadSectionRefSelector();
        }
  		
		/// <summary>
		/// Only set sections are cleared; references in sectionRefsInfo keep their errors and
		/// warnings.
		/// </summary>
		public void ClearValidationErrors()
		{
			foreach (SectionInfo info in this.setSections)
			{
				info.ValidationErrors.Clear();
				info.ValidationWarnings.Clear();
			}
		}
		
		/// <summary>
		/// Makes a section from the first SectionData of the type's template without raising events
		/// or redrawing the list. Its ID is the template ID plus "_" plus sectionRandID, so "S1"
		/// and "a3" give "S1_a3". It is marked Saved, and the caller must call LoadSectionSelector
		/// to show it. Hashtable.Add throws on a duplicate ID, or on a null ID when the template
		/// has no SectionData.
		/// </summary>
		public string CreateSection(string SectionType, string SectionRefID, string sectionRandID)
		{
			ArrayList SectionSetData = (ArrayList)this.htSections[SectionType];

			string ID = null;
			string Label = null;
			string ShortName = null;
			string Selector = null;
			string DataCompare = null;
			string Increment = null;
			
			foreach (object o in SectionSetData)
			{
				if (o is SectionData)
				{
					SectionData section = (SectionData)o;
					ID = section.ID + "_" + sectionRandID;
					Label = section.Label;
					ShortName = section.ShortName;
					Selector = section.Selector;
					DataCompare = section.DataCompare;
					Increment = section.Increment;
					break;
				}
			}
			
            SectionInfo info = new SectionInfo(ID, SectionType, Label, ShortName, SectionValidationStatus.Unknown, SectionRefID, Selector, DataCompare);

			info.SaveStatus = SectionSaveStatus.Saved;
			info.Increment = Increment;
			
			this.setSections.Add(info);
			this.htSetSections.Add(ID, info);

			return ID;
		}

		/// <summary>
		/// Stores a copy of FieldValues as the group's data, replacing any earlier data for that
		/// group rather than merging with it. The group ID is listed in SectionGroups once. An
		/// unknown SectionID stores nothing, but reloadSelector still redraws the list.
		/// </summary>
		public void PopulateSectionGroupData(string GroupID, string SectionID, Hashtable FieldValues, bool reloadSelector)
		{
			if (this.htSetSections.ContainsKey(SectionID))
			{
				SectionInfo info = (SectionInfo)this.htSetSections[SectionID];
				
				// The table is cloned so that later changes to the caller's table do not reach the
				// stored data.
				Hashtable data = (Hashtable)FieldValues.Clone();

				if (!info.GroupsData.ContainsKey(GroupID))
				{
					info.GroupsData.Add(GroupID, data);
				}
				else
				{
					info.GroupsData[GroupID] = data;
				}

				if (!info.SectionGroups.Contains(GroupID))
					info.SectionGroups.Add(GroupID);
			}

			if (reloadSelector)
				LoadSectionSelector();
		}

		/// <summary>
		/// Empties the data of the given groups in every section, but only where the group already
		/// has data; the group keys and the SectionGroups entries stay.
		/// </summary>
		public void ClearSectionGroupData(ArrayList groupIds)
		{
			foreach (string id in this.htSetSections.Keys)
			{
				SectionInfo info = (SectionInfo)this.htSetSections[id];
				
				foreach (string grp in groupIds)
				{
					if (info.GroupsData.ContainsKey(grp))
						info.GroupsData[grp] = new Hashtable();
				}
			}
		}

		/// <summary>
		/// An unknown ID gives a null info, which is not in either collection, so only the redraw
		/// takes effect.
		/// </summary>
		public void RemoveSection(string sectionID)
		{
			SectionInfo info = GetSectionInfo(sectionID);
			this.setSections.Remove(info);
			this.htSetSections.Remove(sectionID);
			LoadSectionSelector();
		}

		public void RemoveSectionsByReference(string refID)
		{
			// IDs are gathered first because RemoveSection changes setSections, and changing a
			// list inside its foreach throws. Each removal also redraws the list.
			ArrayList list = new ArrayList();

			foreach (SectionInfo info in this.setSections)
			{
				if (info.RefID == refID)
				{
					list.Add(info.ID);
				}
			}

			foreach (string id in list)
			{
                RemoveSection(id);
			}
		}

		public void RemoveAllSections()
		{
			setSections.Clear();
			htSetSections.Clear();
			LoadSectionSelector();
		}

		/// <summary>
		/// Fills RefName and LotName from the section's own group data. The first condition of
		/// Selector names the group and field that hold the name, and the second names those for
		/// the lot. A condition that is not a two-part path, or that names missing or null data,
		/// leaves the old value in place.
		/// </summary>
		public void SetRefSelectorNames()
		{
			foreach(SectionInfo info in this.setSections)
			{
				string[] conditions = Utils.ParseMultiCondition(info.Selector);
				if(conditions.Length==0)
				{
				}
				else
				{
					string[] path = Utils.ParseFieldPath(conditions[0]);
					if(path.Length==2 && info.GroupsData.ContainsKey(path[0]))
					{
						Hashtable values = (Hashtable)info.GroupsData[path[0]];
						if(values.ContainsKey(path[1]) && values[path[1]]!=null)
						{
							info.RefName = values[path[1]].ToString();
						}
					}
					if(conditions.Length>1)
					{
						string[] path2 = Utils.ParseFieldPath(conditions[1]);
						if(path2.Length==2 && info.GroupsData.ContainsKey(path2[0]))
						{
							Hashtable values = (Hashtable)info.GroupsData[path2[0]];
							if(values.ContainsKey(path2[1]) && values[path2[1]]!=null)
							{
								info.LotName = values[path2[1]].ToString();
							}
						}
					}	
				}
			}
		}
                                  
		public void LoadSectionSelector()
		{
			LoadSectionSelector((string)null);
		}

		/// <summary>
		/// Rows follow setSections order. A section tied to a known reference shows the reference's
		/// display text in the first column instead of its own name. Sub-items go in the order
		/// Name, Lot, status, and Name and Lot are each added only when their column is in the
		/// list.
		/// </summary>
		public void LoadSectionSelector(string id)
		{
			//removes rows;
			lvSections.Items.Clear();
			lvSections.BeginUpdate();

			foreach (SectionInfo info in this.setSections)
			{
				string key = info.Name;
				if (info.RefID != null && htSelectorValues.ContainsKey(info.RefID))
				{
					key = htSelectorValues[info.RefID].ToString();
				}

				SectionItem itm = new SectionItem(key, info.ID, info.SaveStatus, info.RefName, info.LotName, info.GetValidationStatus());

				// Rows with Error status are red, and all others are black.
				itm.ForeColor = itm.ValidationStatus==SectionValidationStatus.Error ? Color.Red : Color.Black;

				lvSections.Items.Add(itm);

				if (lvSections.Columns.Contains(this.hdrName))
					itm.SubItems.Add(itm.RefName);

				if (lvSections.Columns.Contains(this.hdrLot))
					itm.SubItems.Add(itm.LotName);

				itm.SubItems.Add(Enums.GetEnumItemText(typeof(SectionValidationStatus),(int)itm.ValidationStatus));

			}

			lvSections.EndUpdate();

			// btnDelete is created in ControlLoad, so this redraw needs ControlLoad to have run.
			btnDelete.Enabled = !isReadOnlyMode && lvSections.Items.Count > 0;

			//select loaded items if needed
			if (id != null)
			{
				// If id matches no row, nothing is selected.
				foreach (SectionItem itm in lvSections.Items)
				{
					if (itm.ID == id)
					{
						itm.Selected = true;
						break;
					}
				}
			}
			else
			{
				// Clearing the items above also clears the selection, so without an id the first
				// row is selected whenever there are rows.
				if (lvSections.Items.Count > 0 && lvSections.SelectedItems.Count == 0)
					lvSections.Items[0].Selected = true;
			}

		}    

        /// <summary>
        /// Rebuilds the combo box and htSelectorValues from saved references only; unsaved ones are
        /// left out of both. A reference with an empty RefName gets the placeholder instead, so
        /// ShortName "P" with RefName "X" gives "P - X". The combo box and add buttons are shown
        /// and enabled only outside read-only mode with at least one saved reference, which
        /// overrides what ControlLoad set.
        /// </summary>
        public void LoadSectionRefSelector()
        {
            SuspendLayout();
			DataTable dt = new DataTable();
			dt.Columns.Add("Value");
			dt.Columns.Add("Name");
			
			htSelectorValues.Clear();
            
			foreach (SectionInfo info in this.sectionRefsInfo)
			{
                if (info.SaveStatus == SectionSaveStatus.Saved)
                {
                    string name = info.RefName != null && info.RefName.Length > 0 ? info.RefName : "<без наименование>";
                    string name2 = info.ShortName + " - " + name;
                    DataRow dr = dt.NewRow();
                    dr["Value"] = info.ID;
                    dr["Name"] = name2;
                    dt.Rows.Add(dr);
                    // Add throws if two saved references share an ID.
                    this.htSelectorValues.Add(info.ID, name2);
                }
			}
			
			this.cbSections.DataSource = dt;
			this.cbSections.ValueMember = "Value";
			this.cbSections.DisplayMember = "Name";
			
			//hide widgets if nothing to display
			bool visible = !isReadOnlyMode && htSelectorValues.Count > 0;
			cbSections.Visible = visible;
			foreach (Button btn in btns)
				btn.Enabled = visible;
            ResumeLayout();
        }
        
        /// <summary>
        /// Unhooks the handlers wired in InitializeComponent, ControlLoad and AddButtons, and
        /// disposes the add button tooltips before the base class disposes the rest.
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

			foreach (Button btn in this.btns)
			{
				btn.Click -= new EventHandler(this.RaiseSectionAddEvent);
			}
		
			if (this.btnDelete != null)
				this.btnDelete.Click -= new EventHandler(this.SectionDelete);

			this.lvSections.DoubleClick -= new EventHandler(this.SectionOpen);
			this.lvSections.SelectedIndexChanged -= new EventHandler(this.lvSections_SelectedIndexChanged);
			
			foreach (object o in this.toolTips)
			{
				ToolTip tt = (ToolTip)o;
				tt.RemoveAll();
				tt.Dispose();
				tt = null;
			}
			
			base.Dispose (disposing);
		}

        #region Component Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblError = new System.Windows.Forms.Label();
            this.pnlSelector = new System.Windows.Forms.Panel();
            this.lvSections = new System.Windows.Forms.ListView();
            this.hdrSection = new System.Windows.Forms.ColumnHeader();
            this.hdrName = new System.Windows.Forms.ColumnHeader();
            this.hdrLot = new System.Windows.Forms.ColumnHeader();
            this.hdrValStatus = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();

            this.lblError.Location = new System.Drawing.Point(8, 8);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(1, 23);
            this.lblError.TabIndex = 0;

            this.pnlSelector.Location = new System.Drawing.Point(8, 208);
            this.pnlSelector.Name = "pnlSelector";
            this.pnlSelector.Size = new System.Drawing.Size(808, 40);
            this.pnlSelector.TabIndex = 0;

            this.lvSections.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrSection,
            this.hdrName,
            this.hdrLot,
            this.hdrValStatus});
            this.lvSections.FullRowSelect = true;
            this.lvSections.Location = new System.Drawing.Point(16, 16);
            this.lvSections.Name = "lvSections";
            this.lvSections.Size = new System.Drawing.Size(784, 152);
            this.lvSections.TabIndex = 0;
            this.lvSections.UseCompatibleStateImageBehavior = false;
            this.lvSections.View = System.Windows.Forms.View.Details;
            this.lvSections.SelectedIndexChanged += new System.EventHandler(this.lvSections_SelectedIndexChanged);
            this.lvSections.DoubleClick += new System.EventHandler(this.SectionOpen);

            this.hdrSection.Text = "Раздел";
            this.hdrSection.Width = 210;

            this.hdrName.Text = "Наименование";
            this.hdrName.Width = 248;

            this.hdrLot.Text = "Обособена позиция";
            this.hdrLot.Width = 113;

            this.hdrValStatus.Text = "Статус";
            this.hdrValStatus.Width = 112;

            this.Controls.Add(this.pnlSelector);
            this.Controls.Add(this.lvSections);
            this.Name = "SectionSetControl";
            this.Size = new System.Drawing.Size(850, 296);
            this.Controls.SetChildIndex(this.pnlControlPanel, 0);
            this.Controls.SetChildIndex(this.lvSections, 0);
            this.Controls.SetChildIndex(this.pnlSelector, 0);
            this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Performs data validation of all Section types
		/// </summary>
		/// <returns>true if all sections are valid, otherwise false</returns>
		public override bool ValidateData()
		{
			// With no references, the whole set is checked. An empty set is an error unless RefID
			// is set, and 1 to min-1 sections is an error; zero sections skip the minimum check.
			bool result = true;

			if (this.sectionRefsInfo.Count == 0)
			{
				if (this.setSections.Count == 0 && this.RefID == null)
				{
					((ErrorProviderControl)this.errProviders["section"]).AddCustomError(ResMan.GetString("errCtrlSectionSetEmpty"));
					result = false;
				}

				if (this.setSections.Count > 0 && this.setSections.Count < this.min)
				{
					((ErrorProviderControl)this.errProviders["section"]).AddCustomError(string.Format(ResMan.GetString("errCtrlSectionSetMin"), this.min));
					result = false;
				}
			
				//if section count exceeds section limit
				Hashtable numSections = new Hashtable();

				// Counts sections per type, so types A, A, B give A=2 and B=1; the number of keys
				// shows whether types are mixed.
				foreach(object o in this.setSections)
				{
					SectionInfo info = (SectionInfo)o;
					if (!numSections.ContainsKey(info.Type))
					{
						numSections.Add(info.Type, 0);
					}

					int num = (int)numSections[info.Type];
					num++;
					numSections[info.Type] = num;
				}
				
				//if there is more than one section type
				if (!this.mixed && numSections.Count > 1)
				{
					((ErrorProviderControl)this.errProviders["section"]).AddCustomError(ResMan.GetString("errCtrlSectionSetMixed"));
					result = false;
				}

				//if section count exceeds limit
				foreach (string key in this.htSectionsLimit.Keys)
				{
					// A type with no sections, or with a limit of -1, passes. With a limit of 2,
					// three sections of that type raise the error, which names the type's short
					// name when one is registered.
					if(numSections.ContainsKey(key) && (int)this.htSectionsLimit[key] != -1 && (int)numSections[key] > (int)this.htSectionsLimit[key])
					{
						((ErrorProviderControl)this.errProviders["section"]).AddCustomError(string.Format(ResMan.GetString("errCtrlSectionSetLimit"), this.htSectionsNames.ContainsKey(key) ? this.htSectionsNames[key].ToString() : key));
					result = false;
					}
				}
			}
			
			//references
			else
			{
				// With references, each reference is checked on its own by counting the sections
				// whose RefID is its ID. With min 3, two sections for a reference give an error,
				// while none gives no error.
				foreach (SectionInfo refInfo in this.sectionRefsInfo)
				{
					int num = 0;
					foreach (object o in this.setSections)
					{
						SectionInfo ptsInfo = (SectionInfo)o;
						if (ptsInfo.RefID == refInfo.ID)
						{
							num++;
						}
					}

                    // Looks up the display name built by LoadSectionRefSelector, which only
                    // records saved references; one not saved yet has none and gets the
                    // placeholder.
                    string refInfoName = Convert.ToString(htSelectorValues[refInfo.ID]);
                    if (refInfoName.Length == 0)
                        refInfoName = "<без наименование>";
					if(num > 0 && num < this.min)
					{
						((ErrorProviderControl)this.errProviders["section"]).AddCustomError(string.Format(ResMan.GetString("errCtrlRefSectionSetMin"), refInfoName, this.min));
						result = false;
					}
				}
			}

			// Errors added above are shown only once SetErrors runs on each provider.
			foreach (ErrorProviderControl err in this.errProviders.Values)
				err.SetErrors();

			return result;
		}

		#region BaseControl methods

		/// <summary>
		/// Lays the parts out top to bottom. ControlHeight starts at 20 and the 250-high list sits
		/// there, bringing ControlHeight to 280 for the panel; the 23-high panel then brings it to
		/// 313. The delete button goes beside the list at x 708, y 250-16-10 = 224, and stays
		/// disabled until a row is selected.
		/// </summary>
		public override void ControlLoad()
		{
			this.ControlHeight = 20;
            this.lvSections.Location = new System.Drawing.Point(20, this.ControlHeight);
            this.lvSections.Size = new System.Drawing.Size(687, SectionHeight);
			
			int btnSz = 16;
			this.btnDelete = new Button();
			btnDelete.Image = ResMan.GetImage("garbage.png");
			btnDelete.Click += new System.EventHandler(this.SectionDelete);
			btnDelete.Size = new Size(32,32);
			btnDelete.Location = new Point(708,SectionHeight-btnSz-10);
			btnDelete.Enabled = false;
			this.Controls.Add(btnDelete);
			this.Controls.SetChildIndex(this.btnDelete,0);

			this.ControlHeight += lvSections.Height + 10;

            pnlSelector.Location = new System.Drawing.Point(20, this.ControlHeight);
            pnlSelector.Size = new System.Drawing.Size(720, 23);
            pnlSelector.BackColor = this.PanelBackColor;

			// Add buttons start enabled unless the control is bound to a RefID and has no
			// references; the combo box appears only when both a RefID and references exist.
			bool btnEnable = this.refID == null || (this.refID != null && this.sectionRefsInfo.Count > 0);
			bool cbVisible = this.refID != null && this.sectionRefsInfo.Count > 0;

			// AddButtons returns the X of its leftmost button, and the combo box is placed 10
			// pixels to the left of it.
			int rightOffset = AddButtons(btnEnable);

			//selector
			cbSections = new ComboBox();
			cbSections.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSections.Size = new Size(300, 23);
			cbSections.Location = new Point(rightOffset-cbSections.Width-10,0);
			cbSections.Visible = cbVisible;
			pnlSelector.Controls.Add(cbSections);
			pnlSelector.Controls.SetChildIndex(cbSections, 0);
			rightOffset = rightOffset-cbSections.Size.Width-10;
		
            // The error label sits 20 pixels short of the panel's right edge, at x 700.
            lblError.Location = new System.Drawing.Point(pnlSelector.Width - 20, 0);
            pnlSelector.Controls.Add(this.lblError);
            pnlSelector.Controls.SetChildIndex(lblError, 0);
			
			this.ControlHeight += pnlSelector.Height + 10;
			
            BaseDraw();
            // The control takes the height summed above.
            this.Size = new System.Drawing.Size(760, this.ControlHeight);
            pnlControlPanel.Size = new System.Drawing.Size(ControlWidth, ControlHeight - 10);
            pnlControlPanel.BackColor = this.PanelBackColor;
		}

		/// <summary>
		/// Adds a new Section.
		/// </summary>
		/// <param name="sender">Section type button that triggerred this event.</param>
		/// <param name="e"></param>
		private void RaiseSectionAddEvent(object sender, EventArgs e)
		{
			// Each add button's Name is a section type, which selects the template. When the combo
			// box is shown, its selected reference becomes the new section's RefID.
			Button btn = (Button)sender;

			string sectionRefID = cbSections.Visible ? cbSections.SelectedValue.ToString() : null;
			string sectionRefName = cbSections.Visible ? htSelectorValues[cbSections.SelectedValue.ToString()].ToString() : null;

			ArrayList SectionSetData = (ArrayList)this.htSections[btn.Name];
		
			string ID = null;
			string Label = null;
			string ShortName = null;
			string Selector = null;
            string DataCompare = null;
			string Increment = null;
         
			foreach (object o in SectionSetData)
			{
				if (o is SectionData)
				{
					SectionData section = (SectionData)o;
					// The ID joins the template ID and the current tick count in hex.
					ID = section.ID + "_" + DateTime.Now.Ticks.ToString("x");
					Label = section.Label;
					ShortName = section.ShortName;
					Selector = section.Selector;
                    DataCompare = section.DataCompare;
					Increment = section.Increment;
					break;
				}
			}
            
			SectionInfo info = new SectionInfo(ID, btn.Name, Label, ShortName, SectionValidationStatus.Unknown, sectionRefID, Selector, DataCompare);
			// Marked New, unlike sections made by CreateSection, which are marked Saved.
			info.SaveStatus = SectionSaveStatus.New;
			info.Increment = Increment;
			
			this.setSections.Add(info);
			this.htSetSections.Add(ID, info);
			
			// Increment names a group and field to number. The new value is one more than the
			// largest integer among sections sharing the new section's RefID, and non-integer
			// values are skipped. For example, values "3", "7" and "x" give 8, and with no values
			// the first is 1.
			if(Increment!=null)
			{
				string[] p = Utils.ParseFieldPath(Increment);
			
				if(p.Length==2)
				{
					//Get max increment
					int maxIncrement = 0;
					foreach(SectionInfo sinfo in setSections)
					{
						if(sinfo.RefID == sectionRefID && sinfo.GroupsData.ContainsKey(p[0]))
						{
							Hashtable values = (Hashtable)sinfo.GroupsData[p[0]];
							string value = Convert.ToString(values[p[1]]);
							if(Validation.IsInteger(value))
							{
								if(int.Parse(value)>maxIncrement)
								{
									maxIncrement = int.Parse(value);
								}
							}
						}
					}
					maxIncrement++;
					
					Hashtable data = new Hashtable();
					data[p[1]] = maxIncrement.ToString();
					// Stored through PopulateSectionGroupData, which also redraws the list.
					PopulateSectionGroupData(p[0], info.ID, data, true);
				}
			}
			
			// Redraws the list so the new row shows even when no Increment value was stored.
			LoadSectionSelector();
			
			// The Add event is raised before Open, and the Open event carries the New status.
			if (this.OnSectionAddEvent != null)
				OnSectionAddEvent(this, new SectionEventArgs(ID));

			if (this.OnSectionOpenEvent != null)
				this.OnSectionOpenEvent(this, new SectionEventArgs(info.ID, info.SaveStatus));
		}

		/// <summary>
		/// Adds section type buttons to the panel.
		/// </summary>
		/// <param name="enabled">Whether buttons should be enabled.</param>
		/// <returns>Leftmost X coordinate where buttons have been added.</returns>
		private int AddButtons(bool enabled)
		{
			// Buttons are made from the reversed type list and placed right to left from x 700, so
			// the last type lands rightmost and the types read left to right in registration
			// order. The list is reversed back afterwards.
			int locX = 0;
			int textWidth = 0;
			int j = 1;

			arrSectionsTypes.Reverse();

			foreach (string type in this.arrSectionsTypes)
			{
				Button btn = new Button();
				if (htSectionsNames.ContainsKey(type))
					btn.Text = "Добави " + htSectionsNames[type].ToString();
				else
					btn.Text = "Добави раздел";

				// Every button gets the width of the widest text plus 32, so all buttons are the
				// same size.
				SizeF sz = g.MeasureString(btn.Text, this.Font);
				if (textWidth < (int)sz.Width)
					textWidth = (int)sz.Width;

				btn.Image = ResMan.GetImage("add.png");
				btn.ImageAlign = ContentAlignment.BottomLeft;
				btn.TextAlign = ContentAlignment.MiddleRight;
				btn.Click += new System.EventHandler(this.RaiseSectionAddEvent);
				btn.Name = type;
				btn.Enabled = enabled;
				btn.BackColor = SystemColors.Control ;

				ToolTip toolTip = new ToolTip();
				
				string tipText = btn.Text;	//default
				// The tooltip shows the label of the type's first SectionData and falls back to
				// the button text.
				if (htSections.ContainsKey(type))
				{
					//if section template found, overwritten default
					ArrayList sectionTemplate = (ArrayList)htSections[type];
					foreach (object o in sectionTemplate)
					{
						if (o is SectionData)
						{
							tipText = ((SectionData)o).Label;
							break;
						}
					}
				}
				toolTip.SetToolTip(btn, tipText);
				
				toolTips.Add(toolTip);

				this.pnlSelector.Controls.Add(btn);
				this.pnlSelector.Controls.SetChildIndex(btn, 0);

				this.btns.Add(btn);

				j++;
			}
			arrSectionsTypes.Reverse();
			//изчисляване на локацията
			int i = 1;
			foreach (object o in this.btns)
			{	
				Button btn = (Button)o;
				btn.Size = new System.Drawing.Size(textWidth + 32, 23);
				// Each button ends 10 pixels left of the one before it. With a widest text of 100
				// the width is 132, giving x 558 and then 416, and 416 is returned; with no types,
				// 0 is returned.
				btn.Location = new System.Drawing.Point(700 - i * (btn.Width + 10), 0);
				locX = btn.Location.X;
				i++;
			}

			return locX;
		}

		/// <summary>
		/// Opens a Section.
		/// </summary>
		private void SectionOpen(object sender, EventArgs e)
		{
			// Opens the first selected row, so when several rows are selected only one opens.
			SectionItem itm = (SectionItem)lvSections.SelectedItems[0];

			if (this.OnSectionOpenEvent != null)
				OnSectionOpenEvent(this, new SectionEventArgs(itm.ID, itm.SaveStatus));
		}

		/// <summary>
		/// Deletes the selected section.
		/// </summary>
		private void SectionDelete(object sender, EventArgs e)
		{
			// Uses the plural message when more than one row is selected.
			string msg = lvSections.SelectedItems.Count > 1 ? ResMan.GetString("msgSectionsDelete") : ResMan.GetString("msgSectionDelete");

			if (MessageBoxEx.Show(msg, ResMan.GetString("msgSectionDeleteTitle"), MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				foreach (SectionItem itm in lvSections.SelectedItems)
				{
					// The delete event is raised before RemoveSection, while GetSectionInfo can
					// still find the section.
					if (this.OnSectionDeleteEvent != null)
						this.OnSectionDeleteEvent(this, new SectionEventArgs(itm.ID));

					RemoveSection(itm.ID);
				}
			}
		}

		private void lvSections_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Deletion is enabled only when rows are selected and the control is not read-only.
			this.btnDelete.Enabled = !isReadOnlyMode && this.lvSections.SelectedItems.Count > 0;
		}

		#endregion BaseControl methods

	}

	/// <summary>
	/// SectionItem represents a section of Section Editor.
	/// </summary>
	public class SectionItem : ListViewItem
	{
		/// <summary>
		/// Holds the SectionInfo values LoadSectionSelector needs; it reads RefName, LotName and
		/// ValidationStatus back from the item to fill the sub-items and colour.
		/// </summary>
		public string SectionName;
		public string ID;
		public SectionSaveStatus SaveStatus;
        public string RefName;
		public string LotName;
		public SectionValidationStatus ValidationStatus;
        
        /// <summary>
		/// 
		/// </summary>
		/// <param name="name">Name of the Area that this section belongs to.</param>
		/// <param name="id"></param>
		public SectionItem(string name, string id, SectionSaveStatus status, string refName, string lotName, SectionValidationStatus valStatus)
		{
			this.ID = id;
			this.SectionName = name;
			this.SaveStatus = status;
			this.RefName = refName;
			this.LotName = lotName;
			this.ValidationStatus = valStatus;
            // Text fills the first column, which shows the section name or the reference display
            // text.
            this.Text = this.SectionName;
		}
	}
}
