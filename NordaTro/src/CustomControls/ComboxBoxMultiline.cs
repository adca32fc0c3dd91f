using System;
using System.Drawing;
using System.Windows.Forms;

namespace NordaTro.CustomControls
{
	/// <summary>
	/// A drop-down list whose items wrap over as many lines as their text needs within the width
	/// of the list, so long nomenclature texts can be read in full.
	/// </summary>
	public class ComboxBoxMultiline : System.Windows.Forms.ComboBox
	{
		private const int ItemPadding = 2;

		public ComboxBoxMultiline()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.DrawMode = DrawMode.OwnerDrawVariable;
		}

		/// <summary>
		/// The width the item text may wrap within: the list less the room for its scroll bar.
		/// </summary>
		private int TextWidth
		{
			get { return Math.Max(1, this.DropDownWidth - SystemInformation.VerticalScrollBarWidth - 2 * ItemPadding); }
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			base.OnMeasureItem(e);
			if (e.Index < 0 || e.Index >= this.Items.Count) return;
			string text = this.GetItemText(this.Items[e.Index]);
			SizeF size = e.Graphics.MeasureString(text, this.Font, TextWidth);
			e.ItemHeight = Math.Max(this.Font.Height, (int)Math.Ceiling(size.Height)) + 2 * ItemPadding;
			e.ItemWidth = this.DropDownWidth;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0 && e.Index < this.Items.Count)
			{
				string text = this.GetItemText(this.Items[e.Index]);
				// The closed box shows one line; the open list wraps the text.
				bool inEdit = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit;
				StringFormat sf = new StringFormat();
				if (inEdit)
				{
					sf.FormatFlags = StringFormatFlags.NoWrap;
					sf.Trimming = StringTrimming.EllipsisCharacter;
				}
				Rectangle r = new Rectangle(e.Bounds.X + ItemPadding, e.Bounds.Y + ItemPadding,
					e.Bounds.Width - 2 * ItemPadding, e.Bounds.Height - 2 * ItemPadding);
				using (Brush b = new SolidBrush(e.ForeColor))
				{
					e.Graphics.DrawString(text, this.Font, b, r, sf);
				}
				sf.Dispose();
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}
	}
}
