using System.Collections;
namespace TELVEVEL.TED.Interface
{

	/// <summary>
	/// Interface contract for TELVEVEL.TED.Forms.TEDForm class definition.
	/// </summary>
	public interface ITEDForm
	{
		/// <summary>
		///This member returns the value of ID attribute of the form element from the
		///loaded XML.
		/// </summary>
		string ID
		{
			// Depends on the form having been loaded first.
			get;
		}

		/// <summary>
		/// This method deserializes the input XML.
		/// </summary>
		/// <param name="fedXml">XML representation of the Form.</param>
		/// <returns>true/false</returns>
		bool LoadFromFED(string fedXml);

		/// <summary>
		/// This method reads the tedform XML from the specified file and initializes a new instance of the 
		///TELVEVEL.TED.Forms.TEDForm class with the deserialized values from the tedform XML.
		/// </summary>
		/// <param name="filePath">File to load the form from.</param>
		/// <returns>true/false.</returns>
		bool LoadFromFile(string filePath);

		/// <summary>
		/// This method serializes itself to an XML.
		/// </summary>
		///<returns>The XML string.</returns>
		string GetXml();

		/// <summary>
		/// This method parses through the loaded form sections and gathers the values entered by the user 
		///in the form of FEDData objects.
		/// </summary>
		///<returns>After a successful parsing it returns ArrayList object containing a list of FEDData objects.</returns>
		ArrayList GetFormData();

		/// <summary>
		/// This method validates the complete form.
		/// </summary>
		/// <param name="errorData">ArrayList of TEDErrorData</param>
		/// <returns>True/False.</returns>
		bool Validate(out ArrayList errorData);

		/// <summary>
		/// This method validates only the section with the given id.
		/// </summary>
		/// <param name="sectionId">Id of the section to validate</param>
		/// <param name="errorData">ArrayList of TEDErrorData</param>
		/// <returns>True/False.</returns>
		bool ValidateSection(string sectionId, out ArrayList errorData);

		/// <summary>
		/// This method aggregates a list of sections that may no longer be enabled based on selected criteria
		/// </summary>
		/// <param name="enable">An Arraylist that contains the sections that are now enabled</param>
		/// <param name="disable">An Arraylist that contains the section that are now disabled</param>
		void GetDisableGroups(out ArrayList enable, out ArrayList disable);
	}
}
