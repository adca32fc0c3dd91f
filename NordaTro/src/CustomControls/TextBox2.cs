/*
 * Replaces every line break (CR LF, lone CR or lone LF) in the whole text with a space after the
 * base handles a paste, but only while IsMultiline is false.
 */
using System;
using System.Windows.Forms;

namespace NordaTro.CustomControls
{
	public class TextBox2:System.Windows.Forms.TextBox
	{
		const Int32 WM_PASTE = 770;
		public TextBox2()
		{
		}

		private System.Boolean isMultiline=true;
		public bool IsMultiline
		{
			set {isMultiline=value;}
			get {return isMultiline;}
		}
		
		protected override void WndProc (ref System.Windows.Forms.Message m)
		{
			base.WndProc (ref m);
			if (m.Msg==WM_PASTE && !isMultiline)
			{
				
				this.Text=System.Text.RegularExpressions.Regex.Replace(this.Text, @"\r\n?|\n", " ");
			}
		}

		
	}
}
