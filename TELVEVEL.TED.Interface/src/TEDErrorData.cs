namespace TELVEVEL.TED.Interface
{
	/// <summary>
	/// Container for information about a validation error or warning.
	/// </summary>
	public class TEDErrorData
	{
		/// <summary>
		/// Error levels.
		/// </summary>
		public enum ErrorLevel
		{
			/// <summary>
			/// Level is stored as an int, so these numeric values are part of the data: Error is 0
			/// and Warning is 1.
			/// </summary>
			Error = 0,
			Warning,
		}

		public string		GroupID;
		public string		SectionID;
		public string		SectionRefID;
		public string		SectionSetID;
		public string		Message;
		/// <summary>
		/// An int rather than ErrorLevel; 0 means Error, which is what the constructors without a
		/// level argument store.
		/// </summary>
		public int			Level;

		/// <summary>
		/// Create new instance of TEDErrorData.
		/// </summary>
		/// <param name="groupId">ID of the section group.</param>
		/// <param name="message">Message describing the issue.</param>
		public TEDErrorData(string groupId, string message)
		{
			GroupID = groupId;
			Message = message;
			Level = 0;
		}

		/// <summary>
		/// Create new instance of TEDErrorData.
		/// </summary>
		/// <param name="groupId">ID of the section group.</param>
		/// <param name="message">Message describing the issue.</param>
		/// <param name="level">Level of the issue.</param>
		public TEDErrorData(string groupId, string message, ErrorLevel level)
		{
			GroupID = groupId;
			Message = message;
			Level = (int)level;
		}

		/// <summary>
		/// Parameter order here is group, set, section, ref, which differs from the field order.
		/// The level is always Error.
		/// </summary>
		public TEDErrorData(string groupId, string setId, string sectionId, string refId, string message)
		{
			GroupID = groupId;
			SectionSetID = setId;
			SectionID = sectionId;
			SectionRefID = refId;
			Message = message;
			Level = 0;
		}
	}
}
