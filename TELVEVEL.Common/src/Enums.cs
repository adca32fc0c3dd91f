using System;

namespace TELVEVEL.Common
{
	/// <summary>
	/// Answer of a yes/no group. Stored as the number of the value: No is "0", Yes is "1";
	/// callers store NotSelected as an empty string.
	/// </summary>
	public enum YesNo
	{
		No = 0,
		Yes = 1,
		NotSelected = 2,
	}

	/// <summary>
	/// Which sides of a control's panel have a border (and a margin), as BaseControl.BaseDraw reads it.
	/// </summary>
	public enum PanelBorder
	{
		All = 0,
		NoTop,
		NoBottom,
		NoBottomTop,
	}

	/// <summary>
	/// Layout of a button list: Left puts the boxes in one column on the left.
	/// </summary>
	public enum Align
	{
		Left = 0,
		Top,
		Horizontal,
	}

	public enum ErrorsType
	{
		Error = 0,
		Warning,
	}

	public enum CorrectionAction
	{
		Add = 0,
		Change,
	}

	public enum CertValidationStatus
	{
		OK = 0,
		EXPIRED,
		REVOKED,
		CRL_UNAVAILABLE,
	}

	public enum ContractTypeMode
	{
		Normal = 0,
		OriginalSector27,
		SubContract,
	}

	public enum SectionValidationStatus
	{
		Unknown = 0,
		Valid,
		Error,
	}

	public enum SectionSaveStatus
	{
		New = 0,
		Saved,
	}

	public enum ErrorsVisualization
	{
		Balloons = 0,
		Labels,
	}

	/// <summary>
	/// Errors of the import service, read by PPRImportService.TranslateErrorMsg from the
	/// "TELVEVEL-NNN:" prefix of the service's message.
	/// </summary>
	public enum PPRImportError
	{
		Undefined = -1,
		NoError = 0,
		ParserError = 1,
		SessionExpired = 2,
		DataError = 3,
		DuplSourceDocID = 4,
		DuplPPRDocID = 5,
		TestError = 6,
		OldVersion = 7,
		AccessNotAutorized = 8,
		ReferenceError = 9,
		GeneralError = 10,
		InvalidPassword = 999,
	}

	/// <summary>
	/// Texts of enum values for the user interface.
	/// </summary>
	public static class Enums
	{
		/// <summary>
		/// The Bulgarian text of an enum value, from the resource named "TypeName_ValueName";
		/// the value's name where the resource has none.
		/// </summary>
		public static string GetEnumItemText(Type enumType, int value)
		{
			string name = Enum.GetName(enumType, value);
			if (name == null)
				return value.ToString();
			string text = Resources.ResMan.GetString(enumType.Name + "_" + name);
			return string.IsNullOrEmpty(text) ? name : text;
		}
	}
}
