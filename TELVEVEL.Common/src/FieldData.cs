namespace TELVEVEL.Common
{
	/// <summary>
	/// Description of one field of a control, as the form defines it. Every control's constructor
	/// reads these from its htFields table, keyed by the field's tag.
	/// </summary>
	public class FieldData
	{
		/// <summary>
		/// Name of the field shown to the user, e.g. in validation messages.
		/// </summary>
		public string	Name;
		/// <summary>
		/// Default value of the field as text; null when the form gives none.
		/// </summary>
		public string	DefValue;
		/// <summary>
		/// True when the field may be left empty.
		/// </summary>
		public bool		Optional;
		/// <summary>
		/// True when the field is shown but cannot be changed.
		/// </summary>
		public bool		Disabled;
		/// <summary>
		/// Maximum length of the text; 0 means no limit.
		/// </summary>
		public int		MaxLength;
		/// <summary>
		/// True when the text is entered in several lines.
		/// </summary>
		public bool		IsMultiline;
		/// <summary>
		/// Name of the nomenclature the field's values come from; null when it has none.
		/// </summary>
		public string	NomName;
	}
}
