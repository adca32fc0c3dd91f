using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace TELVEVEL.Common
{
	/// <summary>
	/// Format checks of the values typed into the controls. Numbers use the point as decimal
	/// separator, because the controls parse them with the invariant culture.
	/// </summary>
	public static class Validation
	{
		/// <summary>
		/// Digits only, no sign: a company ID of 9 digits passes, "-5" and "1.5" fail.
		/// </summary>
		public static bool IsInteger(string value)
		{
			return value != null && Regex.IsMatch(value, @"^[0-9]+$");
		}

		/// <summary>
		/// An integer from min to max, both included.
		/// </summary>
		public static bool IsInteger(string value, int min, int max)
		{
			long n;
			return IsInteger(value) && long.TryParse(value, out n) && n >= min && n <= max;
		}

		/// <summary>
		/// An integer greater than zero.
		/// </summary>
		public static bool IsPositiveInteger(string value)
		{
			return IsInteger(value) && value.TrimStart('0').Length > 0;
		}

		/// <summary>
		/// A number with an optional minus sign and any count of decimals after a point; an integer
		/// passes too.
		/// </summary>
		public static bool IsDecimal(string value)
		{
			return value != null && Regex.IsMatch(value, @"^-?[0-9]+(\.[0-9]+)?$");
		}

		/// <summary>
		/// A number with an optional minus sign and at most the given count of decimals.
		/// </summary>
		public static bool IsDecimal(string value, int decimals)
		{
			return value != null && Regex.IsMatch(value, @"^-?[0-9]+(\.[0-9]{1," + decimals + @"})?$");
		}

		/// <summary>
		/// Like IsDecimal(value, decimals) but without a sign, for shares and percentages.
		/// </summary>
		public static bool IsDecimal2(string value, int decimals)
		{
			return value != null && Regex.IsMatch(value, @"^[0-9]+(\.[0-9]{1," + decimals + @"})?$");
		}

		/// <summary>
		/// Compares the two numbers with the operator "GT", "GTE", "LT", "LTE" or "EQ" (first
		/// against second). False when either is not a number.
		/// </summary>
		public static bool CompareDecimals(string value1, string value2, string op)
		{
			decimal d1, d2;
			if (!decimal.TryParse(value1, NumberStyles.Currency, CultureInfo.InvariantCulture, out d1) ||
				!decimal.TryParse(value2, NumberStyles.Currency, CultureInfo.InvariantCulture, out d2))
				return false;
			switch (op)
			{
				case "GT": return d1 > d2;
				case "GTE": return d1 >= d2;
				case "LT": return d1 < d2;
				case "LTE": return d1 <= d2;
				case "EQ": return d1 == d2;
			}
			return false;
		}

		/// <summary>
		/// A time as hours and minutes, "9:30" or "09:30", from 0:00 to 23:59.
		/// </summary>
		public static bool IsTime(string value)
		{
			return value != null && Regex.IsMatch(value.Trim(), @"^([01]?[0-9]|2[0-3]):[0-5][0-9]$");
		}

		/// <summary>
		/// A phone number in the register's format: "+", country code, a space and the number, for
		/// example "+359 29407500"; several numbers are separated by "/".
		/// </summary>
		public static bool ValidatePhoneTED(string value)
		{
			return value != null && Regex.IsMatch(value.Trim(),
				@"^\+[0-9]{1,3} [0-9]+(-[0-9]+)*( ?/ ?(\+[0-9]{1,3} )?[0-9]+(-[0-9]+)*)*$");
		}

		/// <summary>
		/// An e-mail address: a name, "@" and a domain with at least one point, without spaces.
		/// </summary>
		public static bool ValidateEmailTED(string value)
		{
			return value != null && Regex.IsMatch(value.Trim(),
				@"^[^\s@<>&""']+@[^\s@<>&""'.]+(\.[^\s@<>&""'.]+)+$");
		}

		/// <summary>
		/// An internet address that starts with a protocol (http, https, ftp, ftps, sftp) and "://"
		/// or with "www.", without spaces.
		/// </summary>
		public static bool ValidateUrlTED(string value)
		{
			return value != null && Regex.IsMatch(value.Trim(),
				@"^(((https?|s?ftps?)://)|(www[0-9]?\.))[^\s<>]+$", RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// A text that holds something other than white space.
		/// </summary>
		public static bool ValidateStringTED(string value)
		{
			return value != null && value.Trim().Length > 0;
		}

		/// <summary>
		/// A register notice reference: a year of four digits, "-" and the number of up to six
		/// digits, for example "2009-123456".
		/// </summary>
		public static bool ValidateNoticeRef(string value)
		{
			return value != null && Regex.IsMatch(value, @"^[0-9]{4}-[0-9]{1,6}$");
		}

		/// <summary>
		/// A number of a notice in the Official Journal's supplement: year, "/S ", the issue of up
		/// to three digits, "-" and the serial of up to six digits, for example "2009/S 123-456789".
		/// </summary>
		public static bool ValidateSGN(string value)
		{
			return value != null && Regex.IsMatch(value, @"^[0-9]{4}/S [0-9]{1,3}-[0-9]{1,6}$");
		}
	}
}
