namespace TELVEVEL.Common
{
	/// <summary>
	/// Correction of a text: section, lot, title of the passage, old and new wording.
	/// </summary>
	public class TextCorrection
	{
		public string SectionNo;
		public string LotNo;
		public string Title;
		public string TextOriginal;
		public string TextCorrected;

		public TextCorrection(string sectionNo, string lotNo, string title, string textOriginal, string textCorrected)
		{
			SectionNo = sectionNo;
			LotNo = lotNo;
			Title = title;
			TextOriginal = textOriginal;
			TextCorrected = textCorrected;
		}
	}

	/// <summary>
	/// Correction of a date: section, lot, title, old and new date and time as text.
	/// </summary>
	public class DateCorrection
	{
		public string SectionNo;
		public string LotNo;
		public string Title;
		public string DateOriginal;
		public string DateCorrected;
		public string TimeOriginal;
		public string TimeCorrected;

		public DateCorrection(string sectionNo, string lotNo, string title, string dateOriginal, string dateCorrected, string timeOriginal, string timeCorrected)
		{
			SectionNo = sectionNo;
			LotNo = lotNo;
			Title = title;
			DateOriginal = dateOriginal;
			DateCorrected = dateCorrected;
			TimeOriginal = timeOriginal;
			TimeCorrected = timeCorrected;
		}
	}

	/// <summary>
	/// Correction of classification codes: section, lot, title, old and new main code and
	/// supplementary codes.
	/// </summary>
	public class CPVCorrection
	{
		public string SectionNo;
		public string LotNo;
		public string Title;
		public string MCPVOriginal;
		public string MCPVCorrected;
		public string SCPVOriginal;
		public string SCPVCorrected;

		public CPVCorrection(string sectionNo, string lotNo, string title, string mcpvOriginal, string mcpvCorrected, string scpvOriginal, string scpvCorrected)
		{
			SectionNo = sectionNo;
			LotNo = lotNo;
			Title = title;
			MCPVOriginal = mcpvOriginal;
			MCPVCorrected = mcpvCorrected;
			SCPVOriginal = scpvOriginal;
			SCPVCorrected = scpvCorrected;
		}
	}
}
