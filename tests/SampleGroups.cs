using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using NordaTro;
using TELVEVEL.TED.Forms;
using Xunit;

// Mono's GDI+ and Windows Forms are not safe on several threads at once: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELVEVEL.Tests
{
	/// <summary>
	/// Loads one group of the program's sample form (004_TELVEVELTEDForms/forms/Sample.xml) into a
	/// TEDForm of its own, as the program loads it, so that a control's test runs through the
	/// sample's own definition.
	/// </summary>
	internal static class SampleGroups
	{
		internal static string SamplePath([CallerFilePath] string here = "")
		{
			return Path.Combine(Path.GetDirectoryName(here), "..", "004_TELVEVELTEDForms", "forms", "Sample.xml");
		}

		/// <summary>
		/// A form holding only the sample's group <paramref name="id"/>, in a section of its own,
		/// its definition changed by <paramref name="edit"/> if given; returns that group's control.
		/// </summary>
		public static T Load<T>(string id, System.Func<string, string> edit = null) where T : BaseControl
		{
			XmlDocument sample = new XmlDocument();
			sample.Load(SamplePath());
			XmlNode group = sample.SelectSingleNode("//group[@ID='" + id + "']");
			Assert.NotNull(group);
			string path = Path.Combine(Path.GetTempPath(), "sample_" + id + "_" + System.Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(path, "<form ID=\"T\"><section ID=\"S\" Label=\"S\">" + (edit == null ? group.OuterXml : edit(group.OuterXml)) + "</section></form>");
			TEDForm form = new TEDForm();
			try
			{
				Assert.True(form.LoadFromFile(path));
			}
			finally
			{
				File.Delete(path);
			}
			T control = Find<T>(form, id);
			Assert.NotNull(control);
			return control;
		}

		public static T Find<T>(Control root, string id) where T : BaseControl
		{
			foreach (Control c in root.Controls)
			{
				if (c is T && ((BaseControl)c).ID == id)
					return (T)c;
				T found = Find<T>(c, id);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Raises the child control's event as the user's act does (OnClick, OnLeave, ...), also
		/// while the form is not shown.
		/// </summary>
		public static void Raise(Control control, string onEvent)
		{
			typeof(Control).GetMethod(onEvent, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(control, new object[] { System.EventArgs.Empty });
		}

		/// <summary>
		/// A data table from key, value, key, value, ...
		/// </summary>
		public static Hashtable Data(params object[] keyValues)
		{
			Hashtable ht = new Hashtable();
			for (int i = 0; i < keyValues.Length; i += 2)
				ht[keyValues[i]] = keyValues[i + 1];
			return ht;
		}

		/// <summary>
		/// A date that many days from today, in the controls' date format.
		/// </summary>
		public static string Day(int fromToday)
		{
			return System.DateTime.Today.AddDays(fromToday).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The control's data after SetData(data), for the keys of <paramref name="data"/>.
		/// </summary>
		public static void AssertRoundTrip(BaseControl control, Hashtable data)
		{
			control.SetData(data);
			Hashtable back = control.GetData();
			foreach (DictionaryEntry e in data)
				Assert.Equal(e.Value, back[e.Key]);
		}

		/// <summary>
		/// The error messages (not the warnings) the control reports after ValidateData, as the
		/// form collects them.
		/// </summary>
		public static System.Collections.Generic.List<string> Errors(BaseControl control)
		{
			control.ValidateData();
			System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();
			foreach (NordaTro.CustomControls.ErrorProviderControl ep in control.ErrorProviders.Values)
				foreach (TELVEVEL.Common.ErrorMessage msg in ep.GetErrors())
					if (msg.Type == TELVEVEL.Common.ErrorsType.Error)
						errors.Add(msg.Message);
			return errors;
		}

		/// <summary>
		/// Prints the control onto a page-sized bitmap; returns the height it printed.
		/// </summary>
		public static int Print(BaseControl control)
		{
			using (Bitmap bmp = new Bitmap(827, 1169))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				control.Print(g, new Point(40, 40), 740, 1000, 0);
				return control.PrintedHeight;
			}
		}
	}
}
