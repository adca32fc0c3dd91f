using System;
using System.IO;
using System.Windows.Forms;

namespace TELVEVEL.TED.Forms
{
	/// <summary>
	/// Start of the program: opens the form definition named on the command line, or the sample.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			string path = args.Length > 0 ? args[0] : Path.Combine("forms", "Sample.xml");
			// A relative name is looked up beside the program when the current folder lacks it.
			if (!File.Exists(path) && !Path.IsPathRooted(path))
				path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
			Application.Run(new MainForm(Path.GetFullPath(path)));
		}
	}
}
