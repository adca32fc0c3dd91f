namespace TELVEVEL.Common
{
	/// <summary>
	/// One validation message collected by a control's error provider.
	/// </summary>
	public class ErrorMessage
	{
		public ErrorsType	Type;
		public string		Message;
		/// <summary>
		/// True when the message was raised by a section set about its sections.
		/// </summary>
		public bool			FromSectionSet;

		/// <summary>
		/// Create a new instance of ErrorMessage.
		/// </summary>
		/// <param name="type">Error or warning.</param>
		/// <param name="message">Text of the message.</param>
		public ErrorMessage(ErrorsType type, string message) : this(type, message, false)
		{
		}

		/// <summary>
		/// Create a new instance of ErrorMessage.
		/// </summary>
		/// <param name="type">Error or warning.</param>
		/// <param name="message">Text of the message.</param>
		/// <param name="fromSectionSet">Whether a section set raised the message.</param>
		public ErrorMessage(ErrorsType type, string message, bool fromSectionSet)
		{
			Type = type;
			Message = message;
			FromSectionSet = fromSectionSet;
		}
	}
}
