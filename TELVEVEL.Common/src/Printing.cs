using System;
using System.Collections;
using System.Drawing;

namespace TELVEVEL.Common
{
	/// <summary>
	/// Print styles of the controls and the drawing calls their Print methods use. Each call draws
	/// on the Graphics it is given (a printer page or a bitmap), from the top of its rectangle or
	/// point, and returns the height it used. A call that does not fit the height it may use draws
	/// only the rows that fit and sets the clipped flag; it never clears the flag, so one flag can
	/// collect several calls.
	/// </summary>
	public static class Printing
	{
		public static readonly Color TextColor = Color.Black;
		public static readonly Color BorderColor = Color.Black;
		/// <summary>
		/// Font of the values typed in by the user.
		/// </summary>
		public static readonly Font TextFont = new Font("Arial", 9f);
		/// <summary>
		/// Font of the captions, as on screen.
		/// </summary>
		public static readonly Font LabelFont = new Font("Trebuchet MS", 8.5f);
		public static readonly Font LabelFontBold = new Font(LabelFont, FontStyle.Bold);
		public static readonly Font LabelFontItalic = new Font(LabelFont, FontStyle.Italic);
		public static readonly Font LabelFontUnderline = new Font(LabelFont, FontStyle.Underline);
		public static readonly Font SectionFontBold = new Font("Trebuchet MS", 10f, FontStyle.Bold);
		public static readonly Font PrintHeaderFont = new Font("Trebuchet MS", 7.5f);
		public static readonly Font PrintHeaderFontUnderline = new Font(PrintHeaderFont, FontStyle.Underline);
		/// <summary>
		/// Wraps whole lines only, for callers that draw in a rectangle themselves.
		/// </summary>
		public static readonly StringFormat TextFormat = new StringFormat(StringFormatFlags.LineLimit);

		/// <summary>
		/// Margin between a frame and its content, and between a box and its text.
		/// </summary>
		public const int Offset = 5;
		/// <summary>
		/// Room kept at the right of a control for a yes/no group: its width plus a margin.
		/// </summary>
		public const int GroupYesNoOffset = 90;
		/// <summary>
		/// Side of a check or radio box.
		/// </summary>
		public const int BoxSize = 10;
		/// <summary>
		/// Passed as the row count of PrintString: centre each row, with no limit of rows.
		/// </summary>
		public const int XCenter = -1;

		private const string YesText = "Да";
		private const string NoText = "Не";
		private const string PublishText = "Съгласни ли сте тази информация да бъде публикувана?";

		#region PrintString
		/// <summary>
		/// Prints the text word-wrapped in the width of r and returns the height used.
		/// </summary>
		public static int PrintString(Graphics g, string text, Rectangle r, Font font, ref bool clipped)
		{
			SizeF size = SizeF.Empty;
			return Print(g, text, r, font, 0, StringAlignment.Near, ref clipped, ref size);
		}

		/// <summary>
		/// Prints at most rows rows of the text (no limit when rows is 0 or less); XCenter centres
		/// the rows instead.
		/// </summary>
		public static int PrintString(Graphics g, string text, Rectangle r, Font font, int rows, ref bool clipped)
		{
			SizeF size = SizeF.Empty;
			if (rows == XCenter)
				return Print(g, text, r, font, 0, StringAlignment.Center, ref clipped, ref size);
			return Print(g, text, r, font, rows, StringAlignment.Near, ref clipped, ref size);
		}

		/// <summary>
		/// Prints the text with its rows aligned in the width of r (Far: to the right).
		/// </summary>
		public static int PrintString(Graphics g, string text, Rectangle r, Font font, StringAlignment align, ref bool clipped)
		{
			SizeF size = SizeF.Empty;
			return Print(g, text, r, font, 0, align, ref clipped, ref size);
		}

		/// <summary>
		/// With singleRow, prints only the first row of the text.
		/// </summary>
		public static int PrintString(Graphics g, string text, Rectangle r, Font font, bool singleRow, ref bool clipped)
		{
			SizeF size = SizeF.Empty;
			return Print(g, text, r, font, singleRow ? 1 : 0, StringAlignment.Near, ref clipped, ref size);
		}

		/// <summary>
		/// Also returns in size the width of the widest printed row and the height used.
		/// </summary>
		public static int PrintString(Graphics g, string text, Rectangle r, Font font, ref bool clipped, ref SizeF size)
		{
			return Print(g, text, r, font, 0, StringAlignment.Near, ref clipped, ref size);
		}

		private static int Print(Graphics g, string text, Rectangle r, Font font, int rows, StringAlignment align, ref bool clipped, ref SizeF size)
		{
			string[] lines = Wrap(g, text, font, r.Width);
			int lineHeight = LineHeight(g, font);
			int count = lines.Length;
			if (rows > 0 && count > rows)
				count = rows;
			int fit = Math.Max(r.Height, 0) / lineHeight;
			if (count > fit)
			{
				clipped = true;
				count = fit;
			}

			float width = 0;
			using (Brush brush = new SolidBrush(TextColor))
			using (StringFormat sf = LineFormat(align))
			{
				for (int i = 0; i < count; i++)
				{
					// The layout box is two rows high: a box of exactly one row may leave the row undrawn.
					g.DrawString(lines[i], font, brush, new RectangleF(r.X, r.Y + i * lineHeight, r.Width, 2 * lineHeight), sf);
					width = Math.Max(width, TextWidth(g, lines[i], font));
				}
			}
			size = new SizeF(width, count * lineHeight);
			return count * lineHeight;
		}

		/// <summary>
		/// Splits the text into the rows it takes in the width: at line breaks, between words, and
		/// inside a word that is wider than the row. An empty text is one empty row.
		/// </summary>
		private static string[] Wrap(Graphics g, string text, Font font, int width)
		{
			ArrayList lines = new ArrayList();
			string all = (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n');
			foreach (string paragraph in all.Split('\n'))
			{
				string line = "";
				foreach (string word in paragraph.Split(' '))
				{
					string candidate = line.Length == 0 ? word : line + " " + word;
					if (line.Length > 0 && TextWidth(g, candidate, font) > width)
					{
						lines.Add(line);
						line = word;
					}
					else
					{
						line = candidate;
					}
					while (line.Length > 1 && TextWidth(g, line, font) > width)
					{
						int n = line.Length - 1;
						while (n > 1 && TextWidth(g, line.Substring(0, n), font) > width)
							n--;
						lines.Add(line.Substring(0, n));
						line = line.Substring(n);
					}
				}
				lines.Add(line);
			}
			return (string[])lines.ToArray(typeof(string));
		}

		private static float TextWidth(Graphics g, string text, Font font)
		{
			return g.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic).Width;
		}

		private static int LineHeight(Graphics g, Font font)
		{
			return Math.Max(1, (int)Math.Ceiling(font.GetHeight(g)));
		}

		private static StringFormat LineFormat(StringAlignment align)
		{
			StringFormat sf = (StringFormat)StringFormat.GenericTypographic.Clone();
			sf.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			sf.Alignment = align;
			return sf;
		}
		#endregion

		#region Frames and boxes
		/// <summary>
		/// Frame of a control: a rectangle in the border colour. Nothing for a height of 0 or less.
		/// </summary>
		public static void PrintRectangle(Graphics g, int x, int y, int width, int height)
		{
			if (width <= 0 || height <= 0) return;
			using (Pen pen = new Pen(BorderColor, 1))
			{
				g.DrawRectangle(pen, x, y, width, height);
			}
		}

		private static void DrawBox(Graphics g, int x, int y, bool isChecked)
		{
			using (Pen pen = new Pen(BorderColor, 1))
			{
				g.DrawRectangle(pen, x, y, BoxSize, BoxSize);
				if (isChecked)
				{
					g.DrawLine(pen, x + 2, y + 2, x + BoxSize - 2, y + BoxSize - 2);
					g.DrawLine(pen, x + BoxSize - 2, y + 2, x + 2, y + BoxSize - 2);
				}
			}
		}

		/// <summary>
		/// A box, crossed when checked. Returns the room it takes: the box and the margin after it.
		/// </summary>
		public static Size PrintBox(Graphics g, Point p, bool isChecked)
		{
			DrawBox(g, p.X, p.Y, isChecked);
			return new Size(BoxSize + Offset, BoxSize);
		}

		/// <summary>
		/// A box, when it fits in avHeight; otherwise nothing is drawn, the flag is set and the
		/// height returned is 0.
		/// </summary>
		public static Size PrintBox(Graphics g, Point p, bool isChecked, int avHeight, ref bool clipped)
		{
			if (BoxSize > avHeight)
			{
				clipped = true;
				return new Size(BoxSize + Offset, 0);
			}
			return PrintBox(g, p, isChecked);
		}

		/// <summary>
		/// A box with its text wrapped at its right. Returns the height used.
		/// </summary>
		public static int PrintBoxText(Graphics g, Rectangle r, bool isChecked, string text, ref bool clipped)
		{
			return PrintButton(g, r, isChecked, text, LabelFont, Align.Left, ref clipped);
		}

		/// <summary>
		/// One option: with Align.Left the box and then the text, otherwise the text and then the
		/// box. The box is drawn beside the first row, when that row fits.
		/// </summary>
		private static int PrintButton(Graphics g, Rectangle r, bool isChecked, string text, Font font, Align align, ref bool clipped)
		{
			int room = BoxSize + Offset;
			Rectangle textRect = align == Align.Left
				? new Rectangle(r.X + room, r.Y, r.Width - room, r.Height)
				: new Rectangle(r.X, r.Y, r.Width - room, r.Height);
			SizeF size = SizeF.Empty;
			int h = PrintString(g, text, textRect, font, ref clipped, ref size);
			if (h > 0)
			{
				int boxY = r.Y + Math.Max(0, (LineHeight(g, font) - BoxSize) / 2);
				// After the text the box follows it, so the room left in the column parts it from
				// the next option.
				DrawBox(g, align == Align.Left ? r.X : r.X + Math.Min((int)Math.Ceiling(size.Width) + Offset, r.Width - BoxSize), boxY, isChecked);
			}
			return Math.Max(h, h > 0 ? BoxSize : 0);
		}
		#endregion

		#region Yes/no groups
		/// <summary>
		/// The yes/no group of a question: "Да" and its box, "Не" and its box, the box of the
		/// answer crossed. Returns its size.
		/// </summary>
		public static Size PrintYesNoGroup(Graphics g, Point p, YesNo value)
		{
			int labelWidth = (int)Math.Ceiling(Math.Max(TextWidth(g, YesText, LabelFont), TextWidth(g, NoText, LabelFont))) + Offset;
			int height = Math.Max(LineHeight(g, LabelFont), BoxSize);
			int boxY = p.Y + (height - BoxSize) / 2;
			int x = p.X;
			using (Brush brush = new SolidBrush(TextColor))
			{
				g.DrawString(YesText, LabelFont, brush, x, p.Y, StringFormat.GenericTypographic);
				DrawBox(g, x + labelWidth, boxY, value == YesNo.Yes);
				x += labelWidth + BoxSize + 2 * Offset;
				g.DrawString(NoText, LabelFont, brush, x, p.Y, StringFormat.GenericTypographic);
				DrawBox(g, x + labelWidth, boxY, value == YesNo.No);
			}
			return new Size(x + labelWidth + BoxSize - p.X, height);
		}

		/// <summary>
		/// The yes/no group, when it fits in avHeight; otherwise nothing is drawn, the flag is set
		/// and the size returned is empty.
		/// </summary>
		public static Size PrintYesNoGroup(Graphics g, Point p, YesNo value, int avHeight, ref bool clipped)
		{
			if (Math.Max(LineHeight(g, LabelFont), BoxSize) > avHeight)
			{
				clipped = true;
				return Size.Empty;
			}
			return PrintYesNoGroup(g, p, value);
		}

		/// <summary>
		/// The question whether the information may be published, followed by its yes/no group on
		/// the same row. Returns the size of the row; when it does not fit in avHeight nothing is
		/// drawn, the flag is set and the size is empty.
		/// </summary>
		public static Size PrintYesNoPublish(Graphics g, Point p, YesNo value, int avHeight, ref bool clipped)
		{
			if (Math.Max(LineHeight(g, LabelFont), BoxSize) > avHeight)
			{
				clipped = true;
				return Size.Empty;
			}
			int textWidth = (int)Math.Ceiling(TextWidth(g, PublishText, LabelFont));
			using (Brush brush = new SolidBrush(TextColor))
			{
				g.DrawString(PublishText, LabelFont, brush, p.X, p.Y, StringFormat.GenericTypographic);
			}
			Size group = PrintYesNoGroup(g, new Point(p.X + textWidth + 2 * Offset, p.Y), value);
			return new Size(textWidth + 2 * Offset + group.Width, group.Height);
		}
		#endregion

		#region Button lists
		/// <summary>
		/// The options in one column, each with its box at the left; selected holds the indexes of
		/// the checked options and texts the options printed as bold text without a box.
		/// </summary>
		public static int PrintButtonList(Graphics g, Rectangle r, ArrayList items, ArrayList selected, ArrayList texts, ref bool clipped)
		{
			return PrintButtonList(g, r, 1, Align.Left, items, selected, texts, -1, null, ref clipped);
		}

		/// <summary>
		/// As above, with the text typed for the "other" option (at otherIndex) printed under it.
		/// </summary>
		public static int PrintButtonList(Graphics g, Rectangle r, ArrayList items, ArrayList selected, ArrayList texts, int otherIndex, string otherValue, ref bool clipped)
		{
			return PrintButtonList(g, r, 1, Align.Left, items, selected, texts, otherIndex, otherValue, ref clipped);
		}

		/// <summary>
		/// The options in columns, filled top to bottom and then left to right as on screen, laid
		/// out by align; returns the height of the tallest column.
		/// </summary>
		public static int PrintButtonList(Graphics g, Rectangle r, int columns, Align align, ArrayList items, ArrayList selected, ArrayList texts, int otherIndex, string otherValue, ref bool clipped)
		{
			bool[] isChecked = new bool[items.Count];
			string[] extras = new string[items.Count];
			for (int i = 0; i < items.Count; i++)
			{
				isChecked[i] = selected != null && selected.Contains(i);
				extras[i] = (i == otherIndex && otherValue != null && otherValue.Length > 0) ? "\n" + otherValue : "";
			}
			return PrintButtons(g, r, columns, align, items, texts, null, isChecked, extras, ref clipped);
		}

		/// <summary>
		/// The options in columns, where values maps the index of each checked option to the text
		/// printed after it (on the same row, or under it when it starts with a line break), and
		/// levels, when given, holds the indentation level of each option.
		/// </summary>
		public static int PrintButtonList(Graphics g, Rectangle r, int columns, Align align, ArrayList items, ArrayList texts, Hashtable values, ArrayList levels, out bool clipped)
		{
			bool[] isChecked = new bool[items.Count];
			string[] extras = new string[items.Count];
			for (int i = 0; i < items.Count; i++)
			{
				isChecked[i] = values != null && values.ContainsKey(i);
				string extra = isChecked[i] ? Convert.ToString(values[i]).TrimEnd() : "";
				extras[i] = (extra.Length == 0 || extra[0] == '\n') ? extra : " " + extra;
			}
			clipped = false;
			return PrintButtons(g, r, columns, align, items, texts, levels, isChecked, extras, ref clipped);
		}

		private static int PrintButtons(Graphics g, Rectangle r, int columns, Align align, ArrayList items, ArrayList texts, ArrayList levels, bool[] isChecked, string[] extras, ref bool clipped)
		{
			columns = Math.Max(columns, 1);
			int colWidth = r.Width / columns;
			int perColumn = (items.Count + columns - 1) / columns;
			int used = 0;
			bool clip = false;
			for (int c = 0; c < columns; c++)
			{
				int y = 0;
				for (int i = c * perColumn; i < Math.Min(items.Count, (c + 1) * perColumn) && !clip; i++)
				{
					int indent = (levels != null && i < levels.Count) ? Convert.ToInt32(levels[i]) * (BoxSize + Offset) : 0;
					Rectangle itemRect = new Rectangle(r.X + c * colWidth + indent, r.Y + y, colWidth - indent, r.Height - y);
					string text = Convert.ToString(items[i]) + extras[i];
					if (texts != null && texts.Contains(items[i]))
						y += PrintString(g, text, itemRect, LabelFontBold, ref clip);
					else
						y += PrintButton(g, itemRect, isChecked[i], text, LabelFont, align, ref clip);
				}
				used = Math.Max(used, y);
			}
			if (clip) clipped = true;
			return used;
		}
		#endregion
	}
}
