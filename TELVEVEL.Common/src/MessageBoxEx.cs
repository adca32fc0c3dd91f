using System.Windows.Forms;

namespace TELVEVEL.Common
{
	/// <summary>
	/// Message box over the active window of the program.
	/// </summary>
	public static class MessageBoxEx
	{
		public static DialogResult Show(string text, string caption, MessageBoxIcon icon, MessageBoxButtons buttons)
		{
			return MessageBox.Show(Form.ActiveForm, text, caption, buttons, icon);
		}
	}
}
