using System;

namespace TELVEVEL.Common
{
	/// <summary>
	/// Section a section set adds, opens or deletes.
	/// </summary>
	public class SectionEventArgs : EventArgs
	{
		public string				ID;
		/// <summary>
		/// Save status of the section; given only when it is opened.
		/// </summary>
		public SectionSaveStatus	SaveStatus;

		public SectionEventArgs(string id)
		{
			ID = id;
		}

		public SectionEventArgs(string id, SectionSaveStatus saveStatus)
		{
			ID = id;
			SaveStatus = saveStatus;
		}
	}

	/// <summary>
	/// Choice made in one of an address control's address lists.
	/// </summary>
	public class AddressEventArgs : EventArgs
	{
		/// <summary>
		/// "Address2", "Address3" or "Address4".
		/// </summary>
		public string	Name;
		/// <summary>
		/// True when the second option (a separate address) is chosen.
		/// </summary>
		public bool		Selected;

		public AddressEventArgs(string name, bool selected)
		{
			Name = name;
			Selected = selected;
		}
	}

	/// <summary>
	/// Whether the form holding a classification code control may close.
	/// </summary>
	public class CPVEventArgs : EventArgs
	{
		public bool CanClose;

		public CPVEventArgs(bool canClose)
		{
			CanClose = canClose;
		}
	}
}
