using System.Collections;
namespace TELVEVEL.TED.Interface
{
	/// <summary>
	/// Container for information for a single dependant data value.
	/// </summary>
	public class FEDData
	{
		/// <summary>
		/// Keys are the dependant item tags. The table is stored by reference, so later changes by
		/// the caller show up here.
		/// </summary>
		public Hashtable	Values;
		public string		GroupID;
		public string		SectionID;
		public string		SectionSetID;
		public string		SectionType;
		public string		SectionRefID;

		/// <summary>
		/// Create a new instance of FEDData.
		/// </summary>
		/// <param name="groupID">ID of the section group.</param>
		/// <param name="sectionID">ID of the section.</param>
		/// <param name="sectionSetID">ID of the set containing the section.</param>
		/// <param name="sectionType">Type of section.</param>
		/// <param name="sectionRefID">ID of the element in the section.</param>
		/// <param name="values">Hashtable containing dependant item data values.</param>
		public FEDData(string groupID, string sectionID, string sectionSetID, string sectionType, string sectionRefID, Hashtable values)
		{
			// This form can leave Values null when the caller passes null; the single-value
			// constructors always create a table.
			Values = values;
			GroupID = groupID;
			SectionID = sectionID;
			SectionSetID = sectionSetID;
			SectionType = sectionType;
			SectionRefID = sectionRefID;
		}

		/// <summary>
		/// Create a new instance of FEDData.
		/// </summary>
		/// <param name="groupID">ID of the section group.</param>
		/// <param name="sectionID">ID of the section.</param>
		/// <param name="sectionSetID">ID of the set containing the section.</param>
		/// <param name="sectionType">Type of section.</param>
		/// <param name="sectionRefID">ID of the element in the section.</param>
		/// <param name="key">Tag of the dependant item.</param>
		/// <param name="value">Value of the dependant item.</param>
		public FEDData(string groupID, string sectionID, string sectionSetID, string sectionType, string sectionRefID, string key, string value)
		{
			GroupID = groupID;
			SectionID = sectionID;
			SectionSetID = sectionSetID;
			SectionType = sectionType;
			SectionRefID = sectionRefID;
			// A fresh table holding exactly one entry. Hashtable.Add throws ArgumentNullException
			// when key is null.
			Hashtable ht = new Hashtable();
			ht.Add(key, value);
			Values = ht;
		}

		/// <summary>
		/// Create a new instance of FEDData.
		/// </summary>
		/// <param name="groupID">ID of the section group.</param>
		/// <param name="sectionID">ID of the section.</param>
		/// <param name="values">Hashtable containing dependant item data values.</param>
		public FEDData(string groupID, string sectionID, Hashtable values)
		{
			Values = values;
			GroupID = groupID;
			SectionID = sectionID;
			// The short constructors set the set, type and reference IDs to null explicitly, so
			// code reading FEDData must allow for null in these fields.
			SectionSetID = null;
			SectionType = null;
			SectionRefID = null;
		}

		/// <summary>
		/// Create a new instance of FEDData.
		/// </summary>
		/// <param name="groupID">ID of the section group.</param>
		/// <param name="sectionID">ID of the section.</param>
		/// <param name="key">Tag of the dependant item.</param>
		/// <param name="value">Value of the dependant item.</param>
		public FEDData(string groupID, string sectionID, string key, string value)
		{
			GroupID = groupID;
			SectionID = sectionID;
			SectionSetID = null;
			SectionType = null;
			SectionRefID = null;
			Hashtable ht = new Hashtable();
			ht.Add(key, value);
			Values = ht;
		}
	}
}
