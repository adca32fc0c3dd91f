using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.IO;
using System.Xml;

namespace TELVEVEL.Common
{
	/// <summary>
	/// The data all controls share: the nomenclatures, the CPV and NUTS vocabularies and the
	/// settings of the program. The data ship inside TELVEVEL.Common (Resources/Data).
	/// </summary>
	public class CommonData
	{
		/// <summary>
		/// The columns of every nomenclature table: Key is the stored value, Value the text shown,
		/// ID marks special rows (OTHER, TEXT, FIELD, LINK), parent is the key of the row above
		/// ("0" at the top), and the others shape the row's box and text field.
		/// </summary>
		private static readonly string[] nomColumns = { "ID", "Key", "Value", "Type", "parent", "Style", "Size", "MaxLength", "Validate", "LinkArea", "LinkURL" };

		private static CommonData instance;

		private Hashtable noms = new Hashtable();

		/// <summary>The main CPV vocabulary: mcpv/parent elements nested by level, id "code: text".</summary>
		public XmlDocument mcpvDoc;
		/// <summary>The supplementary CPV vocabulary: scpvs/scpv elements, id "code: text".</summary>
		public XmlDocument scpvDoc;
		/// <summary>The NUTS codes: nuts/item elements, code then name.</summary>
		public XmlDocument nutsDoc;

		private int currentVersion = 5;
		private bool errorsVisible = true;
		private SUPSettings sup = new SUPSettings();

		public static CommonData Instance
		{
			get
			{
				if (instance == null)
					instance = new CommonData();
				return instance;
			}
		}

		private CommonData()
		{
			mcpvDoc = LoadData("mcpv.xml");
			scpvDoc = LoadData("scpv.xml");
			nutsDoc = LoadData("nuts.xml");

			XmlDocument nomDoc = LoadData("Nomenclatures.xml");
			foreach (XmlElement nom in nomDoc.SelectNodes("nomenclatures/nom"))
			{
				DataTable t = new DataTable(nom.GetAttribute("name"));
				foreach (string col in nomColumns)
					t.Columns.Add(col, typeof(string)).DefaultValue = col == "parent" ? "0" : "";
				foreach (XmlElement row in nom.SelectNodes("row"))
				{
					DataRow dr = t.NewRow();
					foreach (XmlAttribute a in row.Attributes)
						dr[a.Name] = a.Value;
					t.Rows.Add(dr);
				}
				t.AcceptChanges();
				noms.Add(t.TableName, t);
			}
		}

		private static XmlDocument LoadData(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			using (Stream s = typeof(CommonData).Assembly.GetManifestResourceStream("TELVEVEL.Common.Resources.Data." + fileName))
			{
				doc.Load(s);
			}
			return doc;
		}

		/// <summary>
		/// The version of the forms' vocabularies: 1 for the old classification (КОП), above 1 for
		/// the Common Procurement Vocabulary (ОТР), which the CPV data here hold.
		/// </summary>
		public int CurrentVersion
		{
			get { return currentVersion; }
			set { currentVersion = value; }
		}

		/// <summary>
		/// Whether the controls show the errors their validation finds.
		/// </summary>
		public bool ErrorsVisible
		{
			get { return errorsVisible; }
			set { errorsVisible = value; }
		}

		public SUPSettings SUP
		{
			get { return sup; }
		}

		/// <summary>
		/// A copy of the nomenclature of that name, with the columns ID, Key, Value, Type, parent,
		/// Style, Size, MaxLength, Validate, LinkArea and LinkURL. Each caller gets its own copy,
		/// so lists bound to the same nomenclature keep their own selection.
		/// </summary>
		public DataTable GetNom(string name)
		{
			DataTable t = (DataTable)noms[name ?? ""];
			if (t == null)
				throw new ArgumentException("Няма номенклатура с име \"" + name + "\".", "name");
			return t.Copy();
		}
	}

	/// <summary>
	/// The program's settings.
	/// </summary>
	public class SUPSettings
	{
		private ErrorsVisualization errorsVisualization = ErrorsVisualization.Balloons;

		/// <summary>
		/// The address of the import service: the setting WS_PPRImport of the program's config
		/// file; null when the setting is missing.
		/// </summary>
		public string WsImport
		{
			get { return ConfigurationManager.AppSettings["WS_PPRImport"]; }
		}

		/// <summary>
		/// How the controls show their errors: as balloons beside the fields or as labels.
		/// </summary>
		public ErrorsVisualization ErrorsVisualization
		{
			get { return errorsVisualization; }
			set { errorsVisualization = value; }
		}
	}
}
