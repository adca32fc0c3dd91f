/*
 * Tests the rule helpers of TELVEVEL.Common: Validation's number, time, contact and notice-number
 * formats, Utils' XML escaping and MD5 hex, and Printing's wrapped text and option lists drawn on
 * an in-memory bitmap. Most facts pin cases in pairs, one just inside a rule and one just outside
 * it, so a change to a pattern or a bound makes a test fail.
 */
using System.Collections;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using TELVEVEL.Common;
using Xunit;

namespace TELVEVEL.Tests
{
	public class CommonRulesTests
	{
		[Fact]
		public void NumberRulesUseThePointAndTheirDecimalCount()
		{
			Assert.True(Validation.IsInteger("123456789"));
			// A sign is not accepted, and neither is a letter.
			Assert.False(Validation.IsInteger("-5"));
			Assert.False(Validation.IsInteger("12a"));
			// The three-argument form adds an inclusive range: with a top of 100, 100 passes and
			// 101 fails.
			Assert.True(Validation.IsInteger("100", 1, 100));
			Assert.False(Validation.IsInteger("101", 1, 100));
			Assert.True(Validation.IsPositiveInteger("7"));
			// Zero is not positive, so IsPositiveInteger starts at 1.
			Assert.False(Validation.IsPositiveInteger("0"));

			Assert.True(Validation.IsDecimal("60"));
			Assert.True(Validation.IsDecimal("-12.345"));
			// Only the point is taken as the decimal separator; the comma form fails.
			Assert.False(Validation.IsDecimal("12,5"));
			Assert.True(Validation.IsDecimal("0.01", 2));
			// The second argument caps the decimal places: 0.01 has two and passes, 0.001 has
			// three and fails.
			Assert.False(Validation.IsDecimal("0.001", 2));
			Assert.True(Validation.IsDecimal2("99.5", 1));
			// IsDecimal2 refuses a negative value, unlike IsDecimal, which takes -12.345.
			Assert.False(Validation.IsDecimal2("-5", 2));

			// The bounds of ErrorProviderControl: with MinValue "0", "0.00" fails and "0.01" passes.
			Assert.True(Validation.CompareDecimals("0.00", "0", "LTE"));
			Assert.False(Validation.CompareDecimals("0.01", "0", "LTE"));
			// GT is strict: 30.5 is greater than 30, but 30 is not greater than itself.
			Assert.True(Validation.CompareDecimals("30.5", "30", "GT"));
			Assert.False(Validation.CompareDecimals("30", "30", "GT"));
		}

		[Fact]
		public void TimeAndContactFormats()
		{
			Assert.True(Validation.IsTime("09:30"));
			Assert.True(Validation.IsTime("9:05"));
			// 24:00 is refused, one-digit hours pass, and the separator must be a colon, not a
			// point.
			Assert.False(Validation.IsTime("24:00"));
			Assert.False(Validation.IsTime("10.30"));

			Assert.True(Validation.ValidateEmailTED("office@example.bg"));
			// An address needs a dot in its domain and no space in the part before the @.
			Assert.False(Validation.ValidateEmailTED("office@example"));
			Assert.False(Validation.ValidateEmailTED("off ice@example.bg"));

			Assert.True(Validation.ValidatePhoneTED("+359 29407500"));
			// A number must start with + and the country code; a local form with a leading 0
			// fails.
			Assert.False(Validation.ValidatePhoneTED("02 9407500"));
			// the example the message gives passes the rule
			string example = Regex.Match(TELVEVEL.Common.Resources.ResMan.GetString("errInvalidPhoneTED"), @"\+[0-9 ]*[0-9]").Value;
			Assert.True(Validation.ValidatePhoneTED(example));

			Assert.True(Validation.ValidateUrlTED("http://www.example.bg/buyer"));
			Assert.True(Validation.ValidateUrlTED("www.example.bg"));
			// A URL needs a scheme or a leading www; a bare domain fails.
			Assert.False(Validation.ValidateUrlTED("example.bg"));

			Assert.True(Validation.ValidateStringTED(" a "));
			// A string made only of blanks counts as empty; text with spaces around it passes.
			Assert.False(Validation.ValidateStringTED("   "));
		}

		[Fact]
		public void NoticeReferenceAndSupplementNumberFormats()
		{
			Assert.True(Validation.ValidateNoticeRef("2009-123456"));
			// The reference is a four-digit year, a hyphen and exactly six digits.
			Assert.False(Validation.ValidateNoticeRef("09-123456"));
			Assert.False(Validation.ValidateNoticeRef("2009-1234567"));

			Assert.True(Validation.ValidateSGN("2009/S 123-456789"));
			// The number is a year, /S, a three-digit issue, a hyphen and six digits; a four-digit
			// issue or a hyphen in place of /S fails.
			Assert.False(Validation.ValidateSGN("2009/S 1234-456789"));
			Assert.False(Validation.ValidateSGN("2009-123-456789"));
		}

		[Fact]
		public void EscapeXmlKeepsTheMarkupAndEscapesTheTextsAsTyped()
		{
			// The input mixes ready entities, a stray < and &, an attribute, an empty element and
			// tags that cross elements, as a user could type them.
			string stored = "<name>Срок < 30 дни & x<5 &amp; &#38; R&D; <A4></name><e k=\"a < b\" /><w></w><t><b>a</t><t>c</b></t>";
			string loadable = Utils.EscapeXml(stored);
			// An & that already starts an entity (&amp;, &#38;) stays, while R&D; becomes
			// R&amp;D;. A < not opening a matched tag becomes &lt;, as do <A4> and the <b> and
			// </b> that cross two elements; > is left as it is.
			Assert.Equal("<name>Срок &lt; 30 дни &amp; x&lt;5 &amp; &#38; R&amp;D; &lt;A4></name><e k=\"a &lt; b\" /><w></w><t>&lt;b>a</t><t>c&lt;/b></t>", loadable);
			// Loading the result under a wrapper root proves that it is well-formed XML.
			new System.Xml.XmlDocument().LoadXml("<root>" + loadable + "</root>");
		}

		[Fact]
		public void PasswordHashIsTheLowercaseHexOfItsMD5()
		{
			byte[] bytes = new ASCIIEncoding().GetBytes("secret");
			// MD5 gives 16 bytes, so the expected hex is 32 lowercase characters.
			Assert.Equal("5ebe2294ecd0e0f08eab7690d2a6ee69", Utils.HexEncode(Utils.ComputeMD5(bytes)));
		}

		[Fact]
		public void PrintStringWrapsAndSetsClippedWhenTheHeightIsShort()
		{
			using (Bitmap bmp = new Bitmap(400, 400))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				string text = "едно две три четири пет шест седем осем девет десет единадесет дванадесет";
				Font font = Printing.LabelFont;

				bool clipped = false;
				// oneRow is the height of a single line and serves as the unit for the later
				// checks.
				int oneRow = Printing.PrintString(g, "едно", new Rectangle(0, 0, 400, 400), font, ref clipped);
				Assert.False(clipped);

				// At 100 pixels wide the text wraps to at least three rows and fits in 400 pixels
				// of height.
				int full = Printing.PrintString(g, text, new Rectangle(0, 0, 100, 400), font, ref clipped);
				Assert.False(clipped);
				Assert.True(full >= 3 * oneRow);

				// Two rows of room: two rows are printed and the flag is set.
				int cut = Printing.PrintString(g, text, new Rectangle(0, 0, 100, 2 * oneRow + 1), font, ref clipped);
				Assert.True(clipped);
				// The return is the height actually printed, two rows, not the rectangle's height
				// of two rows plus one.
				Assert.Equal(2 * oneRow, cut);

				// A later call that fits does not clear the flag.
				Printing.PrintString(g, "едно", new Rectangle(0, 0, 400, 400), font, ref clipped);
				Assert.True(clipped);

				// A row count limits the rows without clipping.
				bool limited = false;
				Assert.Equal(oneRow, Printing.PrintString(g, text, new Rectangle(0, 0, 100, 400), font, 1, ref limited));
				Assert.False(limited);
			}
		}

		[Fact]
		public void ButtonListDrawsTheTextsAndCrossesOnlyTheSelectedBoxes()
		{
			using (Bitmap bmp = new Bitmap(300, 200))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				ArrayList items = new ArrayList { "Строителство", "Доставки" };
				ArrayList selected = new ArrayList { 1 };
				bool clipped = false;
				// One column, left-aligned, with option 1 selected. The return is the total
				// height, so with two options h / 2 is one row.
				int h = Printing.PrintButtonList(g, new Rectangle(0, 0, 300, 200), 1, Align.Left, items, selected, new ArrayList(), -1, null, ref clipped);
				int row = h / 2;

				Assert.False(clipped);
				// The text begins right of the box, at BoxSize + Offset, and must leave dark
				// pixels there.
				Assert.True(Dark(bmp, new Rectangle(Printing.BoxSize + Printing.Offset, 0, 200, row)));
				int c = Printing.BoxSize / 2;
				// The box is centred vertically in its row; top0 is its top, and the 3x3 probes
				// sit at its centre.
				int top0 = (row - Printing.BoxSize) / 2;
				// Option 0 is not selected, so its box centre stays light; option 1's box, one row
				// lower, is crossed.
				Assert.False(Dark(bmp, new Rectangle(c - 1, top0 + c - 1, 3, 3)));
				Assert.True(Dark(bmp, new Rectangle(c - 1, row + top0 + c - 1, 3, 3)));

				// Aligned otherwise, in two columns, a box follows its own text: the end of the
				// column, right before the next option, stays blank.
				g.Clear(Color.White);
				Printing.PrintButtonList(g, new Rectangle(0, 0, 200, 200), 2, Align.Top, new ArrayList { "Без ДДС", "С ДДС" }, new ArrayList { 0 }, new ArrayList(), -1, null, ref clipped);
				// row comes from the first drawing, so this probe takes the row height to be the
				// same in the two-column layout.
				Assert.False(Dark(bmp, new Rectangle(100 - Printing.Offset, 0, Printing.Offset, row)));
			}
		}

		private static bool Dark(Bitmap bmp, Rectangle r)
		{
			for (int x = r.Left; x < r.Right; x++)
				for (int y = r.Top; y < r.Bottom; y++)
					if (bmp.GetPixel(x, y).GetBrightness() < 0.5f) return true;
			return false;
		}
	}
}
