using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;

namespace TELVEVEL.Common.Resources
{
	/// <summary>
	/// The texts, images and icons of the controls, shipped inside TELVEVEL.Common: the texts in
	/// Resources/Strings.resx, the images and icons in Resources/Images.
	/// </summary>
	public static class ResMan
	{
		private static readonly Assembly assembly = typeof(ResMan).Assembly;
		private static readonly ResourceManager strings = new ResourceManager("TELVEVEL.Common.Resources.Strings", assembly);

		/// <summary>
		/// The text of the key; null for a key the resources do not have.
		/// </summary>
		public static string GetString(string key)
		{
			return strings.GetString(key);
		}

		/// <summary>
		/// A new copy of the image of that file name, so that a caller may keep or dispose it.
		/// </summary>
		public static Image GetImage(string name)
		{
			using (Stream s = OpenImage(name))
			using (Image img = Image.FromStream(s))
			{
				return new Bitmap(img);
			}
		}

		public static Icon GetIcon(string name)
		{
			using (Stream s = OpenImage(name))
			{
				return new Icon(s);
			}
		}

		private static Stream OpenImage(string name)
		{
			Stream s = assembly.GetManifestResourceStream("TELVEVEL.Common.Resources.Images." + name);
			if (s == null)
				throw new ArgumentException("Няма изображение с име \"" + name + "\".", "name");
			return s;
		}
	}
}
