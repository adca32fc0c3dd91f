using System.Collections;

namespace TELVEVEL.Common
{
	/// <summary>
	/// Template of a section that a section set can add: the first SectionData in a section
	/// type's template list.
	/// </summary>
	public class SectionData
	{
		/// <summary>
		/// ID of the section; a section set appends "_" and a suffix to it for each new section.
		/// </summary>
		public string	ID;
		public string	Label;
		/// <summary>
		/// Short name of the section type, shown before the reference name in selectors.
		/// </summary>
		public string	ShortName;
		/// <summary>
		/// Field paths ("group/field"), joined as a multi-condition, whose values name the section
		/// (first) and its lot (second).
		/// </summary>
		public string	Selector;
		public string	DataCompare;
		/// <summary>
		/// Path ("group/field") of the field numbered one past the highest number among the
		/// sections with the same reference; null when sections are not numbered.
		/// </summary>
		public string	Increment;
	}

	/// <summary>
	/// One section of a section set and the data entered in it.
	/// </summary>
	public class SectionInfo
	{
		public string					ID;
		/// <summary>
		/// Type of the section: the key of its template in the section set.
		/// </summary>
		public string					Type;
		public string					Name;
		public string					ShortName;
		/// <summary>
		/// Status set by the last validation; GetValidationStatus reports Error while
		/// ValidationErrors holds messages.
		/// </summary>
		public SectionValidationStatus	ValidationStatus;
		public SectionSaveStatus		SaveStatus;
		/// <summary>
		/// ID of the section this one refers to; null when it refers to none.
		/// </summary>
		public string					RefID;
		/// <summary>
		/// Name of the section, read from the first path of Selector.
		/// </summary>
		public string					RefName;
		/// <summary>
		/// Lot of the section, read from the second path of Selector.
		/// </summary>
		public string					LotName;
		public string					Selector;
		public string					DataCompare;
		public string					Increment;
		/// <summary>
		/// Group ID -> Hashtable of the group's field values.
		/// </summary>
		public Hashtable				GroupsData = new Hashtable();
		/// <summary>
		/// IDs of the groups that have data, in the order they were first filled.
		/// </summary>
		public ArrayList				SectionGroups = new ArrayList();
		public ArrayList				ValidationErrors = new ArrayList();
		public ArrayList				ValidationWarnings = new ArrayList();

		/// <summary>
		/// Create a new instance of SectionInfo.
		/// </summary>
		/// <param name="id">ID of the section.</param>
		/// <param name="type">Type of the section.</param>
		/// <param name="name">Name of the section.</param>
		/// <param name="shortName">Short name of the section type.</param>
		/// <param name="validationStatus">Validation status.</param>
		/// <param name="refID">ID of the referred section, or null.</param>
		/// <param name="selector">Field paths naming the section and its lot.</param>
		/// <param name="dataCompare">Data compare of the section's template.</param>
		public SectionInfo(string id, string type, string name, string shortName, SectionValidationStatus validationStatus, string refID, string selector, string dataCompare)
		{
			ID = id;
			Type = type;
			Name = name;
			ShortName = shortName;
			ValidationStatus = validationStatus;
			RefID = refID;
			Selector = selector;
			DataCompare = dataCompare;
		}

		/// <summary>
		/// Error while the section has validation errors; otherwise the stored status.
		/// </summary>
		public SectionValidationStatus GetValidationStatus()
		{
			if (ValidationErrors.Count > 0)
				return SectionValidationStatus.Error;
			return ValidationStatus;
		}
	}
}
