using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using NordaTro;
using TELVEVEL.Common;
using TELVEVEL.TED.Interface;

namespace TELVEVEL.TED.Forms
{
	// TEDForm: a control that holds one form, built from a form definition file.
	//
	// Form definition (forms/*.xml):
	//   <form ID="form id">
	//     <section ID="S1" Label="title" HasBorder="true">
	//       <group Type="TextControl" ID="G1" GroupName="..." HasBorder="true" PanelBorderStyle="All" EnableIf="G2/YesNo=1">
	//         <property Name="Title" Value="..."/>
	//         <field Tag="Content" Name="..." DefValue="..." Optional="false" Disabled="false" MaxLength="0" IsMultiline="false" NomName="..."/>
	//       </group>
	//     </section>
	//     <sectionSet ID="SS1" Label="title" Selector="NAME|LOT" Min="1" Mixed="false" RefID="ID of another set">
	//       <template Type="LOT" ID="LOT" Label="..." ShortName="..." Limit="-1" Selector="group/field;group/field" DataCompare="..." Increment="group/field">
	//         <group .../>
	//       </template>
	//     </sectionSet>
	//   </form>
	// Sections and section sets follow each other in the order given. A group is one NordaTro
	// control: Type is its class name (NordaTro namespace, or a full name), each property goes into
	// its htProperties (name -> text) and each field into its htFields (Tag -> FieldData). The
	// optional EnableIf ("group/field=value") enables the group only while that field of that group
	// has that value. A section set shows its sections in a list (a set's Selector names its extra
	// columns, a template's the fields that name a section and its lot); the one opened is shown
	// below it, built from the groups of its type's template. Boolean attributes take "true" or "1".
	//
	// Data (GetXml, LoadFromFED):
	//   <form ID="form id" SourceDocID="document id">
	//     <section ID="S1"><group ID="G1"><field Tag="Content">value</field></group></section>
	//     <sectionSet ID="SS1"><section ID="LOT_..." Type="LOT" RefID="..."><group ...>...</group></section></sectionSet>
	//   </form>
	/// <summary>
	/// A control that holds one form (ITEDForm), built from a form definition file.
	/// </summary>
	public class TEDForm : System.Windows.Forms.UserControl, ITEDForm
	{
		#region Definition classes
		/// <summary>
		/// One group of the definition.
		/// </summary>
		private class GroupDef
		{
			public string		Type;
			public string		ID;
			public string		GroupName;
			public bool			HasBorder = true;
			public PanelBorder	PanelBorderStyle = PanelBorder.All;
			public string		EnableIf;
			public Hashtable	Properties = new Hashtable();
			public Hashtable	Fields = new Hashtable();
			// A control that is never shown; data copies for validating and printing are made from it.
			public BaseControl	Prototype;
		}

		/// <summary>
		/// A group control on the form, in the panel that holds it.
		/// </summary>
		private class GroupEntry
		{
			public BaseControl	Control;
			public Panel		Holder;
			public GroupDef		Def;
			public FormSection	Section;
		}

		/// <summary>
		/// A section on the form: a plain one, a section set (its one group is the set control) or
		/// the section opened from a set.
		/// </summary>
		private class FormSection
		{
			public string			ID;
			public SectionControl	Section;
			public Panel			Holder;
			public ArrayList		Groups = new ArrayList();
			// section set
			public SectionSetControl	Set;
			public Hashtable		Templates = new Hashtable();	// type -> ArrayList of GroupDef
			public FormSection		Open;
		}
		#endregion

		private string id = null;
		private string sourceDocID = null;
		private Graphics g = null;
		private ArrayList sections = new ArrayList();
		private bool layingOut = false;

		public TEDForm()
		{
			this.AutoScroll = true;
			this.BackColor = SystemColors.Control;
		}

		#region Properties
		public string ID
		{
			get { return id; }
		}

		/// <summary>
		/// ID of the document the data belongs to, written by GetXml; a new one is made for each
		/// loaded definition and LoadFromFED takes the one in the data.
		/// </summary>
		public string SourceDocID
		{
			get { return sourceDocID; }
			set { sourceDocID = value; }
		}
		#endregion

		#region Loading the definition
		public bool LoadFromFile(string filePath)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(filePath);
			XmlElement root = doc.DocumentElement;
			if (root == null || root.Name != "form")
				return false;

			Clear();
			if (this.g == null)
				this.g = this.CreateGraphics();

			this.id = Attr(root, "ID");
			this.sourceDocID = Guid.NewGuid().ToString();

			this.SuspendLayout();
			foreach (XmlNode node in root.ChildNodes)
			{
				XmlElement el = node as XmlElement;
				if (el == null)
					continue;
				if (el.Name == "section")
				{
					ArrayList defs = new ArrayList();
					foreach (XmlElement grp in el.SelectNodes("group"))
						defs.Add(ReadGroup(grp));
					FormSection fs = BuildSection(Attr(el, "ID"), Attr(el, "Label"), Bool(el, "HasBorder", true), defs);
					this.sections.Add(fs);
				}
				else if (el.Name == "sectionSet")
				{
					this.sections.Add(BuildSectionSet(el));
				}
			}
			foreach (FormSection fs in this.sections)
				if (fs.Set != null)
					UpdateReferences(fs);
			UpdateEnabledGroups();
			LayoutForm();
			// Added only once in place: X11 would move a window made at 0,0 back there.
			foreach (FormSection fs in this.sections)
				this.Controls.Add(fs.Holder);
			this.ResumeLayout();
			return true;
		}

		/// <summary>
		/// Removes the loaded form.
		/// </summary>
		private void Clear()
		{
			foreach (FormSection fs in this.sections)
			{
				if (fs.Open != null)
					CloseSection(fs, false);
				fs.Holder.Dispose();
				foreach (ArrayList defs in fs.Templates.Values)
					foreach (GroupDef def in defs)
						if (def.Prototype != null)
							def.Prototype.Dispose();
			}
			this.sections.Clear();
		}

		private GroupDef ReadGroup(XmlElement el)
		{
			GroupDef def = new GroupDef();
			def.Type = Attr(el, "Type");
			def.ID = Attr(el, "ID");
			def.GroupName = Attr(el, "GroupName");
			def.HasBorder = Bool(el, "HasBorder", true);
			if (el.HasAttribute("PanelBorderStyle"))
				def.PanelBorderStyle = (PanelBorder)Enum.Parse(typeof(PanelBorder), el.GetAttribute("PanelBorderStyle"));
			def.EnableIf = Attr(el, "EnableIf");

			foreach (XmlElement prop in el.SelectNodes("property"))
				def.Properties[prop.GetAttribute("Name")] = prop.GetAttribute("Value");

			foreach (XmlElement fld in el.SelectNodes("field"))
			{
				FieldData fd = new FieldData();
				fd.Name = fld.GetAttribute("Name");
				fd.DefValue = Attr(fld, "DefValue");
				fd.Optional = Bool(fld, "Optional", false);
				fd.Disabled = Bool(fld, "Disabled", false);
				fd.MaxLength = fld.HasAttribute("MaxLength") ? int.Parse(fld.GetAttribute("MaxLength")) : 0;
				fd.IsMultiline = Bool(fld, "IsMultiline", false);
				fd.NomName = Attr(fld, "NomName");
				def.Fields[fld.GetAttribute("Tag")] = fd;
			}
			return def;
		}

		/// <summary>
		/// Creates the group's control from its type name, with (Graphics, properties, fields) as
		/// BaseControl.CreateCopy does.
		/// </summary>
		private BaseControl CreateGroupControl(GroupDef def)
		{
			Type type = typeof(BaseControl).Assembly.GetType(def.Type.IndexOf('.') < 0 ? "NordaTro." + def.Type : def.Type, true);
			// Each control gets its own tables, since the controls keep them.
			Hashtable props = (Hashtable)def.Properties.Clone();
			Hashtable fields = new Hashtable();
			foreach (DictionaryEntry de in def.Fields)
			{
				FieldData src = (FieldData)de.Value;
				FieldData fd = new FieldData();
				fd.Name = src.Name;
				fd.DefValue = src.DefValue;
				fd.Optional = src.Optional;
				fd.Disabled = src.Disabled;
				fd.MaxLength = src.MaxLength;
				fd.IsMultiline = src.IsMultiline;
				fd.NomName = src.NomName;
				fields[de.Key] = fd;
			}
			BaseControl ctrl = (BaseControl)Activator.CreateInstance(type, this.g, props, fields);
			ctrl.DefProperties = props;
			ctrl.DefFields = fields;
			ctrl.ID = def.ID;
			ctrl.GroupName = def.GroupName;
			ctrl.HasBorder = def.HasBorder;
			ctrl.PanelBorderStyle = def.PanelBorderStyle;
			return ctrl;
		}

		/// <summary>
		/// A control holding the group's data that is not shown (for validating and printing).
		/// </summary>
		private BaseControl CreateDataCopy(GroupDef def, Hashtable data)
		{
			if (def.Prototype == null)
				def.Prototype = CreateGroupControl(def);
			BaseControl copy = def.Prototype.CreateCopy(this.g);
			copy.HasBorder = def.HasBorder;
			copy.PanelBorderStyle = def.PanelBorderStyle;
			copy.ControlLoad();
			if (data != null)
				copy.SetData(data);
			return copy;
		}

		private FormSection BuildSection(string sectionID, string label, bool hasBorder, ArrayList defs)
		{
			FormSection fs = new FormSection();
			fs.ID = sectionID;
			fs.Section = new SectionControl(this.g);
			fs.Section.ID = sectionID;
			fs.Section.Label = label != null ? label : "";
			fs.Section.HasBorder = hasBorder;
			PresetBorder(fs.Section, fs.Section.ProvidePanel());
			fs.Holder = new Panel();
			fs.Holder.Controls.Add(fs.Section);
			fs.Section.Location = new Point(0, 0);

			Panel pnl = fs.Section.ProvidePanel();
			foreach (GroupDef def in defs)
			{
				GroupEntry ge = new GroupEntry();
				ge.Def = def;
				ge.Section = fs;
				ge.Control = CreateGroupControl(def);
				AddGroup(fs, ge, pnl);
			}
			LayoutSection(fs);
			fs.Holder.SizeChanged += new EventHandler(Holder_SizeChanged);
			return fs;
		}

		private void AddGroup(FormSection fs, GroupEntry ge, Panel pnl)
		{
			// The control's parent is a panel of its own, which the control resizes when it grows.
			ge.Holder = new Panel();
			ge.Holder.Controls.Add(ge.Control);
			ge.Control.Location = new Point(0, 0);
			// Laid out before it joins the section: a control that is not yet under a hidden window
			// reads its own parts' Visible as set.
			ge.Control.ControlLoad();
			pnl.Controls.Add(ge.Holder);
			ge.Holder.Size = new Size(ge.Control.Width, ge.Control.CtrlHeight);
			ge.Control.OnControlResizeEvent += new BaseControl.ControlResizeEvent(Group_ControlResize);
			ge.Control.OnControlsEnableDisableEvent += new BaseControl.ControlsEnableDisableEvent(Group_EnableDisable);
			fs.Groups.Add(ge);
		}

		private FormSection BuildSectionSet(XmlElement el)
		{
			SectionSetControl set = new SectionSetControl(this.g, Attr(el, "Selector"));
			set.ID = Attr(el, "ID");
			set.GroupName = Attr(el, "Label");
			set.Label = Attr(el, "Label");
			set.Mixed = Bool(el, "Mixed", false);
			if (el.HasAttribute("Min"))
				set.Min = int.Parse(el.GetAttribute("Min"));
			set.RefID = Attr(el, "RefID");

			Hashtable templates = new Hashtable();
			foreach (XmlElement tpl in el.SelectNodes("template"))
			{
				SectionData sd = new SectionData();
				sd.ID = Attr(tpl, "ID") != null ? tpl.GetAttribute("ID") : tpl.GetAttribute("Type");
				sd.Label = Attr(tpl, "Label");
				sd.ShortName = Attr(tpl, "ShortName");
				sd.Selector = Attr(tpl, "Selector");
				sd.DataCompare = Attr(tpl, "DataCompare");
				sd.Increment = Attr(tpl, "Increment");

				ArrayList template = new ArrayList();
				template.Add(sd);
				ArrayList defs = new ArrayList();
				foreach (XmlElement grp in tpl.SelectNodes("group"))
					defs.Add(ReadGroup(grp));
				template.AddRange(defs);

				string type = tpl.GetAttribute("Type");
				set.AddSectionTemplate(type, template, sd.ShortName);
				if (tpl.HasAttribute("Limit"))
					set.AddSectionLimit(type, int.Parse(tpl.GetAttribute("Limit")));
				templates[type] = defs;
			}

			FormSection fs = new FormSection();
			fs.ID = set.ID;
			fs.Set = set;
			fs.Templates = templates;
			fs.Section = new SectionControl(this.g);
			fs.Section.ID = set.ID;
			fs.Section.Label = set.Label != null ? set.Label : "";
			fs.Section.HasBorder = Bool(el, "HasBorder", true);
			PresetBorder(fs.Section, fs.Section.ProvidePanel());
			PresetBorder(set, (Panel)set.Controls["pnlControlPanel"]);
			fs.Holder = new Panel();
			fs.Holder.Controls.Add(fs.Section);

			GroupEntry ge = new GroupEntry();
			ge.Control = set;
			ge.Section = fs;
			ge.Def = new GroupDef();
			ge.Def.ID = set.ID;
			AddGroup(fs, ge, fs.Section.ProvidePanel());
			// The set's delete button takes its colour from here, as beside a section of the form.
			ge.Holder.BackColor = this.BackColor;
			LayoutSection(fs);
			fs.Holder.SizeChanged += new EventHandler(Holder_SizeChanged);

			// An added section is answered by the open event the set raises right after the add.
			set.OnSectionOpenEvent += new SectionSetControl.SectionOpenEvent(Set_SectionOpen);
			set.OnSectionDeleteEvent += new SectionSetControl.SectionDeleteEvent(Set_SectionDelete);
			return fs;
		}
		#endregion

		/// <summary>
		/// Gives a section's panel the border its first paint sets: under Mono that change makes
		/// the panel's window anew, above the controls beside it and with its own controls
		/// restacked.
		/// </summary>
		private static void PresetBorder(BaseControl ctrl, Panel pnl)
		{
			pnl.BorderStyle = ctrl.HasBorder ? BorderStyle.FixedSingle : BorderStyle.None;
		}

		#region Layout
		/// <summary>
		/// Stacks the section's groups under its title and sizes the section to them.
		/// </summary>
		private void LayoutSection(FormSection fs)
		{
			int height = 0;
			foreach (GroupEntry ge in fs.Groups)
				height += ge.Holder.Height;

			fs.Section.SetSectionHeight(height);
			// The title band takes what SetSectionHeight added beyond the groups and the 10 px margin.
			int y = fs.Section.CtrlHeight - height - 10;
			// A set is laid out as a section is, its own panel at x=10: it stands at the section's
			// x, so that its panel and its delete button lie within the section's frame.
			Panel pnl = fs.Section.ProvidePanel();
			int setX = -pnl.Left - (pnl.Width - pnl.ClientSize.Width) / 2;
			foreach (GroupEntry ge in fs.Groups)
			{
				ge.Holder.Location = new Point(ge.Control == fs.Set ? setX : 0, y);
				y += ge.Holder.Height;
			}
			fs.Holder.Size = new Size(fs.Section.Width, fs.Section.CtrlHeight);
		}

		/// <summary>
		/// Stacks the sections (and under each set its opened section) one below the other. They
		/// sit in the scrolled control itself, so that only the sections in view need window
		/// positions within X11's limit of 32767.
		/// </summary>
		private void LayoutForm()
		{
			if (this.layingOut)
				return;
			this.layingOut = true;
			Point origin = this.AutoScrollPosition;
			int y = 0;
			int width = 0;
			foreach (FormSection fs in this.sections)
			{
				fs.Holder.Location = new Point(origin.X, origin.Y + y);
				y += fs.Holder.Height;
				width = Math.Max(width, fs.Holder.Width);
				if (fs.Open != null)
				{
					fs.Open.Holder.Location = new Point(origin.X, origin.Y + y);
					y += fs.Open.Holder.Height;
					width = Math.Max(width, fs.Open.Holder.Width);
				}
			}
			this.AutoScrollMinSize = new Size(width, y);
			this.layingOut = false;
		}

		private void Group_ControlResize(object source, EventArgs e)
		{
			GroupEntry ge = FindEntry((BaseControl)source);
			if (ge == null)
				return;
			this.layingOut = true;
			LayoutSection(ge.Section);
			this.layingOut = false;
			LayoutForm();
		}

		private void Holder_SizeChanged(object sender, EventArgs e)
		{
			LayoutForm();
		}
		#endregion

		#region Group lookup
		/// <summary>
		/// The sections shown: every section of the form and the sections opened from the sets.
		/// </summary>
		private ArrayList ShownSections()
		{
			ArrayList list = new ArrayList();
			foreach (FormSection fs in this.sections)
			{
				list.Add(fs);
				if (fs.Open != null)
					list.Add(fs.Open);
			}
			return list;
		}

		private GroupEntry FindEntry(BaseControl ctrl)
		{
			foreach (FormSection fs in ShownSections())
				foreach (GroupEntry ge in fs.Groups)
					if (ge.Control == ctrl)
						return ge;
			return null;
		}

		private GroupEntry FindGroup(FormSection fs, string groupID)
		{
			foreach (GroupEntry ge in fs.Groups)
				if (ge.Def.ID == groupID)
					return ge;
			return null;
		}

		private FormSection FindSection(string sectionID)
		{
			foreach (FormSection fs in this.sections)
				if (fs.ID == sectionID)
					return fs;
			return null;
		}
		#endregion

		#region Enabling groups
		private void Group_EnableDisable(object source, EventArgs e)
		{
			UpdateEnabledGroups();
		}

		/// <summary>
		/// Whether the group's EnableIf condition holds; the group it names is looked up in the same
		/// section first.
		/// </summary>
		private bool ConditionHolds(GroupEntry ge)
		{
			string cond = ge.Def.EnableIf;
			int eq = cond.IndexOf('=');
			string value = cond.Substring(eq + 1);
			string[] path = Utils.ParseFieldPath(cond.Substring(0, eq));

			GroupEntry src = FindGroup(ge.Section, path[0]);
			if (src == null)
				foreach (FormSection fs in ShownSections())
					if ((src = FindGroup(fs, path[0])) != null)
						break;
			if (src == null)
				return false;
			object v = src.Control.GetData()[path[1]];
			return v != null && v.ToString() == value;
		}

		private void UpdateEnabledGroups()
		{
			foreach (FormSection fs in ShownSections())
				foreach (GroupEntry ge in fs.Groups)
				{
					if (ge.Def.EnableIf == null)
						continue;
					bool enabled = ConditionHolds(ge);
					if (ge.Control.Enabled != enabled)
						ge.Control.EnableControl(enabled, false);
				}
		}

		public void GetDisableGroups(out ArrayList enable, out ArrayList disable)
		{
			enable = new ArrayList();
			disable = new ArrayList();
			foreach (FormSection fs in ShownSections())
				foreach (GroupEntry ge in fs.Groups)
				{
					if (ge.Def.EnableIf == null)
						continue;
					if (ConditionHolds(ge))
						enable.Add(ge.Def.ID);
					else
						disable.Add(ge.Def.ID);
				}
		}
		#endregion

		#region Section sets
		private FormSection SetOf(object source)
		{
			foreach (FormSection fs in this.sections)
				if (fs.Set == source)
					return fs;
			return null;
		}

		private void Set_SectionOpen(object source, SectionEventArgs e)
		{
			OpenSection(SetOf(source), e.ID);
		}

		private void Set_SectionDelete(object source, SectionEventArgs e)
		{
			FormSection fs = SetOf(source);
			if (fs.Open != null && fs.Open.ID == e.ID)
				CloseSection(fs, false);
			// Sections of other sets that refer to the deleted one go with it.
			foreach (FormSection other in this.sections)
				if (other.Set != null && other.Set.RefID == fs.ID)
				{
					other.Set.RemoveSectionsByReference(e.ID);
					if (other.Open != null && !other.Set.ContainsSection(other.Open.ID))
						CloseSection(other, false);
				}
			// The set removes the section only after this event.
			UpdateReferences(fs, e.ID);
			// Its list then selects its first row: the section still open is selected again.
			if (fs.Open != null && this.IsHandleCreated)
				this.BeginInvoke(new MethodInvoker(delegate
				{
					if (fs.Open != null)
						fs.Set.LoadSectionSelector(fs.Open.ID);
				}));
		}

		/// <summary>
		/// Shows the controls of the section's template under the set, filled from the set's data;
		/// the section open before is stored back first.
		/// </summary>
		private void OpenSection(FormSection fs, string sectionID)
		{
			if (fs.Open != null)
			{
				if (fs.Open.ID == sectionID)
					return;
				CloseSection(fs, true);
			}

			SectionInfo info = fs.Set.GetSectionInfo(sectionID);
			ArrayList defs = (ArrayList)fs.Templates[info.Type];
			FormSection open = BuildSection(sectionID, info.Name, true, new ArrayList());
			Panel pnl = open.Section.ProvidePanel();
			foreach (GroupDef def in defs)
			{
				GroupEntry ge = new GroupEntry();
				ge.Def = def;
				ge.Section = open;
				ge.Control = CreateGroupControl(def);
				AddGroup(open, ge, pnl);
				if (info.GroupsData.ContainsKey(def.ID))
					ge.Control.SetData((Hashtable)info.GroupsData[def.ID]);
			}
			if (info.RefID != null)
			{
				SectionInfo refInfo = RefSection(fs, info.RefID);
				if (refInfo != null)
					open.Section.SetSectionLabel(refInfo.RefName != null ? refInfo.RefName : refInfo.Name);
			}
			fs.Open = open;
			// Storing the section open before selected it in the list; the list shows the one opened.
			fs.Set.LoadSectionSelector(sectionID);
			LayoutSection(open);
			UpdateEnabledGroups();
			LayoutForm();
			// Added only once in place, as in LoadFromFile.
			this.Controls.Add(open.Holder);
			this.ScrollControlIntoView(open.Holder);
		}

		private SectionInfo RefSection(FormSection fs, string refID)
		{
			FormSection refSet = FindSection(fs.Set.RefID);
			return refSet != null && refSet.Set != null ? refSet.Set.GetSectionInfo(refID) : null;
		}

		/// <summary>
		/// Removes the opened section from the form, storing its data in the set when store is true.
		/// </summary>
		private void CloseSection(FormSection fs, bool store)
		{
			FormSection open = fs.Open;
			if (store)
				StoreSection(fs);
			fs.Open = null;
			open.Holder.Dispose();
			LayoutForm();
		}

		/// <summary>
		/// Stores the data of the opened section in the set.
		/// </summary>
		private void StoreSection(FormSection fs)
		{
			FormSection open = fs.Open;
			if (open == null || !fs.Set.ContainsSection(open.ID))
				return;
			foreach (GroupEntry ge in open.Groups)
				fs.Set.PopulateSectionGroupData(ge.Def.ID, open.ID, ge.Control.GetData(), false);
			fs.Set.GetSectionInfo(open.ID).SaveStatus = SectionSaveStatus.Saved;
			fs.Set.SetRefSelectorNames();
			fs.Set.LoadSectionSelector(open.ID);
			UpdateReferences(fs);
		}

		/// <summary>
		/// Stores the data of every opened section, so the sets hold all data entered.
		/// </summary>
		private void StoreOpenSections()
		{
			foreach (FormSection fs in this.sections)
				if (fs.Open != null)
					StoreSection(fs);
		}

		/// <summary>
		/// Gives the sets whose RefID names this set its saved sections to refer to.
		/// </summary>
		private void UpdateReferences(FormSection fs)
		{
			UpdateReferences(fs, null);
		}

		private void UpdateReferences(FormSection fs, string deletedID)
		{
			foreach (FormSection other in this.sections)
			{
				if (other.Set == null || other.Set.RefID == null || other.Set.RefID != fs.ID)
					continue;
				ArrayList refs = new ArrayList();
				foreach (SectionInfo info in fs.Set.SetSections)
					if (info.SaveStatus == SectionSaveStatus.Saved && info.ID != deletedID)
						refs.Add(info);
				other.Set.ReferedSections = refs;
				other.Set.LoadSectionRefSelector();
			}
		}
		#endregion

		#region Data
		public string GetXml()
		{
			StoreOpenSections();
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("form");
			root.SetAttribute("ID", this.id);
			root.SetAttribute("SourceDocID", this.sourceDocID);
			doc.AppendChild(root);

			foreach (FormSection fs in this.sections)
			{
				if (fs.Set == null)
				{
					XmlElement sec = doc.CreateElement("section");
					sec.SetAttribute("ID", fs.ID);
					foreach (GroupEntry ge in fs.Groups)
						sec.AppendChild(GroupXml(doc, ge.Def.ID, ge.Control.GetData()));
					root.AppendChild(sec);
				}
				else
				{
					XmlElement set = doc.CreateElement("sectionSet");
					set.SetAttribute("ID", fs.ID);
					foreach (SectionInfo info in fs.Set.SetSections)
					{
						XmlElement sec = doc.CreateElement("section");
						sec.SetAttribute("ID", info.ID);
						sec.SetAttribute("Type", info.Type);
						if (info.RefID != null)
							sec.SetAttribute("RefID", info.RefID);
						foreach (string groupID in info.SectionGroups)
							sec.AppendChild(GroupXml(doc, groupID, (Hashtable)info.GroupsData[groupID]));
						set.AppendChild(sec);
					}
					root.AppendChild(set);
				}
			}
			return doc.OuterXml;
		}

		private XmlElement GroupXml(XmlDocument doc, string groupID, Hashtable data)
		{
			XmlElement grp = doc.CreateElement("group");
			grp.SetAttribute("ID", groupID);
			ArrayList keys = new ArrayList(data.Keys);
			keys.Sort();
			foreach (object key in keys)
			{
				XmlElement fld = doc.CreateElement("field");
				fld.SetAttribute("Tag", key.ToString());
				fld.InnerText = data[key] != null ? data[key].ToString() : "";
				grp.AppendChild(fld);
			}
			return grp;
		}

		private Hashtable GroupData(XmlElement grp)
		{
			Hashtable data = new Hashtable();
			foreach (XmlElement fld in grp.SelectNodes("field"))
				data[fld.GetAttribute("Tag")] = fld.InnerText;
			return data;
		}

		public bool LoadFromFED(string fedXml)
		{
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.LoadXml(fedXml);
			}
			catch (XmlException)
			{
				return false;
			}
			XmlElement root = doc.DocumentElement;
			if (root.Name != "form" || root.GetAttribute("ID") != this.id)
				return false;
			if (root.HasAttribute("SourceDocID"))
				this.sourceDocID = root.GetAttribute("SourceDocID");
			try
			{
				FillFromFED(root);
			}
			catch (Exception)
			{
				// Data that a control can't read.
				return false;
			}
			return true;
		}

		private void FillFromFED(XmlElement root)
		{
			foreach (XmlElement el in root.SelectNodes("section"))
			{
				FormSection fs = FindSection(el.GetAttribute("ID"));
				if (fs == null || fs.Set != null)
					continue;
				foreach (XmlElement grp in el.SelectNodes("group"))
				{
					GroupEntry ge = FindGroup(fs, grp.GetAttribute("ID"));
					if (ge != null)
						ge.Control.SetData(GroupData(grp));
				}
			}

			foreach (XmlElement el in root.SelectNodes("sectionSet"))
			{
				FormSection fs = FindSection(el.GetAttribute("ID"));
				if (fs == null || fs.Set == null)
					continue;
				if (fs.Open != null)
					CloseSection(fs, false);
				fs.Set.RemoveAllSections();
				foreach (XmlElement sec in el.SelectNodes("section"))
				{
					string type = sec.GetAttribute("Type");
					if (!fs.Templates.ContainsKey(type))
						continue;
					// CreateSection names the section after its template's ID and the suffix given.
					string secID = sec.GetAttribute("ID");
					string prefix = ((SectionData)fs.Set.GetSectionTemplate(type)[0]).ID + "_";
					string suffix = secID.StartsWith(prefix) ? secID.Substring(prefix.Length) : secID;
					string newID = fs.Set.CreateSection(type, Attr(sec, "RefID"), suffix);
					foreach (XmlElement grp in sec.SelectNodes("group"))
						fs.Set.PopulateSectionGroupData(grp.GetAttribute("ID"), newID, GroupData(grp), false);
				}
				fs.Set.SetRefSelectorNames();
				fs.Set.LoadSectionSelector();
			}
			foreach (FormSection fs in this.sections)
				if (fs.Set != null)
					UpdateReferences(fs);
			UpdateEnabledGroups();
		}

		public ArrayList GetFormData()
		{
			StoreOpenSections();
			ArrayList list = new ArrayList();
			foreach (FormSection fs in this.sections)
			{
				if (fs.Set == null)
				{
					foreach (GroupEntry ge in fs.Groups)
						list.Add(new FEDData(ge.Def.ID, fs.ID, ge.Control.GetData()));
				}
				else
				{
					foreach (SectionInfo info in fs.Set.SetSections)
						foreach (string groupID in info.SectionGroups)
							list.Add(new FEDData(groupID, info.ID, fs.ID, info.Type, info.RefID, (Hashtable)info.GroupsData[groupID]));
				}
			}
			return list;
		}
		#endregion

		#region Validation
		public bool Validate(out ArrayList errorData)
		{
			StoreOpenSections();
			errorData = new ArrayList();
			foreach (FormSection fs in this.sections)
				ValidateFormSection(fs, null, errorData);
			return !HasErrors(errorData);
		}

		/// <summary>
		/// The section is a section of the form, a section set (the set with all its sections) or
		/// a section of a set.
		/// </summary>
		public bool ValidateSection(string sectionId, out ArrayList errorData)
		{
			StoreOpenSections();
			errorData = new ArrayList();
			FormSection fs = FindSection(sectionId);
			if (fs != null)
				ValidateFormSection(fs, null, errorData);
			else
				foreach (FormSection set in this.sections)
					if (set.Set != null && set.Set.ContainsSection(sectionId))
						ValidateFormSection(set, sectionId, errorData);
			return !HasErrors(errorData);
		}

		private bool HasErrors(ArrayList errorData)
		{
			foreach (TEDErrorData ed in errorData)
				if (ed.Level == (int)TEDErrorData.ErrorLevel.Error)
					return true;
			return false;
		}

		/// <summary>
		/// Validates a section of the form; for a set, the set and its sections (only the one named
		/// by setSectionID when it is given).
		/// </summary>
		private void ValidateFormSection(FormSection fs, string setSectionID, ArrayList errorData)
		{
			if (fs.Set == null)
			{
				foreach (GroupEntry ge in fs.Groups)
				{
					TEDErrorData ed = ValidateGroup(ge.Control, ge.Def.ID, null, fs.ID, null);
					if (ed != null)
						errorData.Add(ed);
				}
				return;
			}

			if (setSectionID == null)
			{
				TEDErrorData ed = ValidateGroup(fs.Set, fs.ID, fs.ID, null, null);
				if (ed != null)
					errorData.Add(ed);
			}

			foreach (SectionInfo info in fs.Set.SetSections)
			{
				if (setSectionID != null && info.ID != setSectionID)
					continue;
				info.ValidationErrors.Clear();
				info.ValidationWarnings.Clear();
				foreach (GroupDef def in (ArrayList)fs.Templates[info.Type])
				{
					TEDErrorData ed;
					if (fs.Open != null && fs.Open.ID == info.ID)
					{
						// The opened section is validated on the screen, so its errors show there.
						ed = ValidateGroup(FindGroup(fs.Open, def.ID).Control, def.ID, fs.ID, info.ID, info.RefID);
					}
					else
					{
						BaseControl copy = CreateDataCopy(def, (Hashtable)info.GroupsData[def.ID]);
						ed = ValidateGroup(copy, def.ID, fs.ID, info.ID, info.RefID);
						copy.Dispose();
					}
					if (ed == null)
						continue;
					errorData.Add(ed);
					if (ed.Level == (int)TEDErrorData.ErrorLevel.Error)
						info.ValidationErrors.Add(ed.Message);
					else
						info.ValidationWarnings.Add(ed.Message);
				}
				info.ValidationStatus = info.ValidationErrors.Count > 0 ? SectionValidationStatus.Error : SectionValidationStatus.Valid;
			}
			fs.Set.LoadSectionSelector(fs.Open != null ? fs.Open.ID : null);
		}

		/// <summary>
		/// Runs the control's ValidateData; one TEDErrorData with all its messages when it fails or
		/// reports anything, level Warning when only warnings were found.
		/// </summary>
		private TEDErrorData ValidateGroup(BaseControl ctrl, string groupID, string setID, string sectionID, string refID)
		{
			if (!ctrl.Enabled || ctrl.IsHidden)
				return null;
			bool ok = ctrl.ValidateData();

			StringBuilder sb = new StringBuilder();
			bool onlyWarnings = true;
			foreach (NordaTro.CustomControls.ErrorProviderControl ep in ctrl.ErrorProviders.Values)
				foreach (ErrorMessage msg in ep.GetErrors())
				{
					if (sb.Length > 0)
						sb.Append("\n");
					sb.Append(msg.Message);
					if (msg.Type != ErrorsType.Warning)
						onlyWarnings = false;
				}
			if (ok && sb.Length == 0)
				return null;
			if (sb.Length == 0)
			{
				sb.Append("Невалидни данни");
				onlyWarnings = false;
			}

			TEDErrorData ed = new TEDErrorData(groupID, setID, sectionID, refID, sb.ToString());
			if (onlyWarnings)
				ed.Level = (int)TEDErrorData.ErrorLevel.Warning;
			return ed;
		}

		/// <summary>
		/// Shows the group an error is about (opening its section of a set) and focuses it.
		/// </summary>
		public void FocusGroup(TEDErrorData error)
		{
			FormSection fs = FindSection(error.SectionSetID != null ? error.SectionSetID : error.SectionID);
			if (fs == null)
				return;
			if (fs.Set != null && error.SectionID != null && fs.Set.ContainsSection(error.SectionID))
			{
				OpenSection(fs, error.SectionID);
				fs = fs.Open;
			}
			GroupEntry ge = FindGroup(fs, error.GroupID);
			if (ge == null)
				return;
			this.ScrollControlIntoView(ge.Holder);
			ge.Control.Focus();
			ge.Control.SetFocus();
		}
		#endregion

		#region Printing
		private ArrayList printItems = null;
		private ArrayList printCopies = null;
		private int printIndex = 0;
		private int printDone = 0;

		/// <summary>
		/// Prepares printing: the sections and groups in form order, the sections of the sets from
		/// copies filled with their data.
		/// </summary>
		public void StartPrint()
		{
			StoreOpenSections();
			this.printItems = new ArrayList();
			this.printCopies = new ArrayList();
			this.printIndex = 0;
			this.printDone = 0;
			foreach (FormSection fs in this.sections)
			{
				this.printItems.Add(fs.Section);
				if (fs.Set == null)
				{
					foreach (GroupEntry ge in fs.Groups)
						if (!ge.Control.IsHidden)
							this.printItems.Add(ge.Control);
					continue;
				}
				foreach (SectionInfo info in fs.Set.SetSections)
				{
					SectionControl title = new SectionControl(this.g);
					title.Label = info.Name != null ? info.Name : "";
					SectionInfo refInfo = info.RefID != null ? RefSection(fs, info.RefID) : null;
					if (refInfo != null)
						title.SetSectionLabel(refInfo.RefName != null ? refInfo.RefName : refInfo.Name);
					this.printItems.Add(title);
					this.printCopies.Add(title);
					foreach (GroupDef def in (ArrayList)fs.Templates[info.Type])
					{
						BaseControl copy = CreateDataCopy(def, (Hashtable)info.GroupsData[def.ID]);
						this.printItems.Add(copy);
						this.printCopies.Add(copy);
					}
				}
			}
		}

		/// <summary>
		/// Prints the next page within bounds; true while pages remain. A control goes whole to the
		/// next page when it does not fit; one taller than a page is printed in slices.
		/// </summary>
		public bool PrintPage(Graphics pg, Rectangle bounds)
		{
			int y = bounds.Top;
			while (this.printIndex < this.printItems.Count)
			{
				BaseControl ctrl = (BaseControl)this.printItems[this.printIndex];
				int avHeight = bounds.Bottom - y;

				if (this.printDone == 0)
				{
					// A pass with nothing drawn tells whether the control fits.
					Measure(pg, ctrl, new Point(bounds.Left, y), bounds.Width, avHeight);
					if (!ctrl.Clipped && ctrl.PrintedHeight <= avHeight)
					{
						ctrl.Print(pg, new Point(bounds.Left, y), bounds.Width, avHeight, 0);
						y += ctrl.PrintedHeight;
						this.printIndex++;
						continue;
					}
					if (y > bounds.Top)
						return true;
				}

				// Taller than a page: the slice of the page's height below what was printed before.
				int full = Measure(pg, ctrl, new Point(bounds.Left, bounds.Top), bounds.Width, int.MaxValue / 4);
				GraphicsState st = pg.Save();
				pg.SetClip(bounds);
				ctrl.Print(pg, new Point(bounds.Left, bounds.Top - this.printDone), bounds.Width, int.MaxValue / 4, this.printDone);
				pg.Restore(st);
				int rest = full - this.printDone;
				if (rest > bounds.Height)
				{
					this.printDone += bounds.Height;
					return true;
				}
				y = bounds.Top + rest;
				this.printDone = 0;
				this.printIndex++;
			}
			return false;
		}

		private int Measure(Graphics pg, BaseControl ctrl, Point p, int width, int avHeight)
		{
			GraphicsState st = pg.Save();
			pg.SetClip(new Rectangle(0, 0, 0, 0));
			ctrl.Print(pg, p, width, avHeight, 0);
			pg.Restore(st);
			return ctrl.PrintedHeight;
		}

		public void EndPrint()
		{
			if (this.printCopies != null)
				foreach (Control c in this.printCopies)
					c.Dispose();
			this.printCopies = null;
			this.printItems = null;
		}
		#endregion

		#region Helpers
		private static string Attr(XmlElement el, string name)
		{
			return el.HasAttribute(name) ? el.GetAttribute(name) : null;
		}

		private static bool Bool(XmlElement el, string name, bool def)
		{
			if (!el.HasAttribute(name))
				return def;
			string v = el.GetAttribute(name).Trim().ToLower();
			return v == "true" || v == "1";
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Clear();
				if (this.g != null)
					this.g.Dispose();
				this.g = null;
			}
			base.Dispose(disposing);
		}
	}
}
