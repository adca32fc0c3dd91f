using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using TELVEVEL.Common.Resources;

namespace TELVEVEL.Common
{
	/// <summary>
	/// Small helpers of the controls: layout arithmetic, printed values, stored lists, dates and
	/// the password hash of the import service.
	/// </summary>
	public static class Utils
	{
		public static int Max(params int[] values)
		{
			int max = values[0];
			foreach (int v in values)
				if (v > max) max = v;
			return max;
		}

		public static int Min(params int[] values)
		{
			int min = values[0];
			foreach (int v in values)
				if (v < min) min = v;
			return min;
		}

		/// <summary>
		/// The value as printed: an empty value becomes a line to fill in by hand.
		/// </summary>
		public static string getPrintString(string value)
		{
			return getPrintString(value, 2);
		}

		/// <summary>
		/// The value as printed; an empty value becomes a line of 5 * size underscores.
		/// </summary>
		public static string getPrintString(string value, int size)
		{
			if (value == null || value.Trim().Length == 0)
				return new string('_', 5 * size);
			return value;
		}

		/// <summary>
		/// The items of the list joined by the delimiter.
		/// </summary>
		public static string JoinArrayList(IList list, string delimiter)
		{
			StringBuilder sb = new StringBuilder();
			foreach (object o in list)
			{
				if (sb.Length > 0) sb.Append(delimiter);
				sb.Append(o);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Makes a stored XML fragment whose texts were written as typed loadable: an "&amp;" that
		/// does not begin one of XML's five entities or a character reference is written as "&amp;amp;",
		/// and a "&lt;" as "&amp;lt;" unless it begins an empty tag, or a start or end tag that the
		/// fragment closes or opens in turn. The markup itself is kept.
		/// </summary>
		public static string EscapeXml(string xml)
		{
			const string tag = @"(/?)([A-Za-z_][\w.:-]*)(\s+[A-Za-z_][\w.:-]*\s*=\s*(""[^""]*""|'[^']*'))*\s*(/?)>";
			xml = Regex.Replace(xml, @"&(?!(amp|lt|gt|quot|apos|#[0-9]+|#x[0-9a-fA-F]+);)", "&amp;");
			xml = Regex.Replace(xml, "<(?!" + tag + ")", "&lt;");
			List<Match> open = new List<Match>(), loose = new List<Match>();
			foreach (Match m in Regex.Matches(xml, "<" + tag))
			{
				if (m.Groups[5].Value == "/") continue;
				if (m.Groups[1].Value == "") { open.Add(m); continue; }
				int i = open.FindLastIndex(o => o.Groups[2].Value == m.Groups[2].Value);
				if (i < 0) { loose.Add(m); continue; }
				loose.AddRange(open.GetRange(i + 1, open.Count - i - 1));
				open.RemoveRange(i, open.Count - i);
			}
			loose.AddRange(open);
			loose.Sort((a, b) => b.Index - a.Index);
			foreach (Match m in loose) xml = xml.Remove(m.Index, 1).Insert(m.Index, "&lt;");
			return xml;
		}

		/// <summary>
		/// True when every flag is set or none is.
		/// </summary>
		public static bool AllOrNone(params bool[] flags)
		{
			int set = 0;
			foreach (bool f in flags)
				if (f) set++;
			return set == 0 || set == flags.Length;
		}

		/// <summary>
		/// True when exactly one flag is set.
		/// </summary>
		public static bool JustOne(params bool[] flags)
		{
			int set = 0;
			foreach (bool f in flags)
				if (f) set++;
			return set == 1;
		}

		/// <summary>
		/// Splits a field path "group/field" into its parts.
		/// </summary>
		public static string[] ParseFieldPath(string path)
		{
			if (path == null) return new string[0];
			return path.Trim().Split('/');
		}

		/// <summary>
		/// Splits a multi-condition, field paths joined by ";", into the paths; empty for none.
		/// </summary>
		public static string[] ParseMultiCondition(string condition)
		{
			if (condition == null) return new string[0];
			ArrayList parts = new ArrayList();
			foreach (string s in condition.Split(';'))
				if (s.Trim().Length > 0) parts.Add(s.Trim());
			return (string[])parts.ToArray(typeof(string));
		}

		/// <summary>
		/// A date as the date pickers give it (the DateFormat resource, day/month/year).
		/// </summary>
		private static DateTime ParseDate(string value)
		{
			DateTimeFormatInfo dtFormat = (DateTimeFormatInfo)CultureInfo.CurrentCulture.DateTimeFormat.Clone();
			dtFormat.ShortDatePattern = ResMan.GetString("DateFormat") ?? "dd/MM/yyyy";
			return DateTime.Parse(value, dtFormat).Date;
		}

		public static bool IsAfterToday(string date)
		{
			return ParseDate(date) > DateTime.Today;
		}

		public static bool IsBeforeToday(string date)
		{
			return ParseDate(date) < DateTime.Today;
		}

		public static bool IsEQToday(string date)
		{
			return ParseDate(date) == DateTime.Today;
		}

		/// <summary>
		/// True when the first date comes after the second.
		/// </summary>
		public static bool IsDateAfterAnother(string date, string another)
		{
			return ParseDate(date) > ParseDate(another);
		}

		/// <summary>
		/// A sum as printed: thousands separated by spaces and two decimals, "1 234 567.50". Text
		/// that is not a number is printed as typed, an empty value as a line to fill in.
		/// </summary>
		public static string GetMoney(string value)
		{
			decimal d;
			if (value == null || !decimal.TryParse(value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out d))
				return getPrintString(value);
			NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
			nfi.NumberGroupSeparator = " ";
			return d.ToString("N2", nfi);
		}

		/// <summary>
		/// The quarter (1 to 4) in Roman numerals, as the quarter list shows it.
		/// </summary>
		public static string FormatQuarterText(int quarter)
		{
			return new string[] { "I", "II", "III", "IV" }[quarter - 1];
		}

		public static byte[] ComputeMD5(byte[] data)
		{
			using (MD5 md5 = MD5.Create())
			{
				return md5.ComputeHash(data);
			}
		}

		/// <summary>
		/// The bytes as lowercase hexadecimal digits, two a byte.
		/// </summary>
		public static string HexEncode(byte[] data)
		{
			StringBuilder sb = new StringBuilder(data.Length * 2);
			foreach (byte b in data)
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}
}
