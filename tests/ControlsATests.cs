using System.Collections;
using NordaTro;
using Xunit;

namespace TELVEVEL.Tests
{
	/// <summary>
	/// The controls of the sample's section B1, each loaded from its group as the program loads it.
	/// </summary>
	public class ControlsATests
	{
		private static Hashtable Data(params string[] keyValues)
		{
			Hashtable ht = new Hashtable();
			for (int i = 0; i < keyValues.Length; i += 2)
				ht[keyValues[i]] = keyValues[i + 1];
			return ht;
		}

		[Fact]
		public void TopTextControlV5_LoadsAndPrintsTheHeading()
		{
			var c = SampleGroups.Load<TopTextControlV5>("TopTextControlV5");
			Assert.True(c.CtrlHeight > 0);
			Assert.True(c.ValidateData());
			// never shorter than the logo
			Assert.True(SampleGroups.Print(c) >= 80);
		}

		[Fact]
		public void HeaderControl_NumberAndName()
		{
			var c = SampleGroups.Load<HeaderControl>("HeaderControl");
			SampleGroups.AssertRoundTrip(c, Data("Number", "12", "Name", "Доставка на хранителни продукти"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// above NumberMaxValue
			c.SetData(Data("Number", "1000"));
			Assert.False(c.ValidateData());
			// leading zeros are dropped from the number
			c.SetData(Data("Number", "007"));
			Assert.Equal("7", c.GetData()["Number"]);
			Assert.True(c.ValidateData());
			c.SetData(Data("Name", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void TableControl_ShowsAndPrintsItsNomenclatures()
		{
			var c = SampleGroups.Load<TableControl>("TableControl");
			// a label for the key and the value of each table and legend row
			int labels = 0;
			foreach (System.Windows.Forms.Control child in c.Controls)
				if (child is System.Windows.Forms.Label && child.Text.Length > 0)
					labels++;
			Assert.Equal(2 * (6 + 3), labels);
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void MixedBoxControl_BoxesFieldsAndNestedChoice()
		{
			var c = SampleGroups.Load<MixedBoxControl>("MixedBoxControl");
			SampleGroups.AssertRoundTrip(c, Data("_box_values", "<checked key=\"3\">чл. 20 от Директива 2014/24/ЕС</checked>"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a checked box with its field empty
			c.SetData(Data("_box_values", "<checked key=\"3\"></checked>"));
			Assert.False(c.ValidateData());
			// a box checked without one of its nested choices, then with one
			c.SetData(Data("_box_values", "<checked key=\"1\"></checked>"));
			Assert.False(c.ValidateData());
			c.SetData(Data("_box_values", "<checked key=\"1\"></checked><checked key=\"12\"></checked>"));
			Assert.True(c.ValidateData());
		}

		[Fact]
		public void SGControl_NoticeNumbers()
		{
			var c = SampleGroups.Load<SGControl>("SGControl");
			SampleGroups.AssertRoundTrip(c, Data("SGN", "2025/S 045-123456", "ROP", "540321"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// issue number out of 1..259
			c.SetData(Data("SGN", "2025/S 260-123456"));
			Assert.False(c.ValidateData());
			// a year to come
			c.SetData(Data("SGN", (System.DateTime.Now.Year + 1) + "/S 045-123456"));
			Assert.False(c.ValidateData());
			// required, and the register number has at least 5 digits
			c.SetData(Data("SGN", "", "ROP", "540321"));
			Assert.False(c.ValidateData());
			c.SetData(Data("SGN", "2025/S 045-123456", "ROP", "1234"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void BidderNumberControl_NumberOrRange()
		{
			var c = SampleGroups.Load<BidderNumberControl>("BidderNumberControl");
			SampleGroups.AssertRoundTrip(c, Data("Number", "", "MinNumber", "5", "MaxNumber", "10",
				"Content", "Кандидатите с най-голям опит в изпълнението на сходни доставки."));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// minimum not below maximum
			c.SetData(Data("MinNumber", "10", "MaxNumber", "5"));
			Assert.False(c.ValidateData());
			// a number and a range at once
			c.SetData(Data("Number", "7", "MinNumber", "5", "MaxNumber", "10"));
			Assert.False(c.ValidateData());
			// a number with no criteria
			c.SetData(Data("Number", "7", "MinNumber", "", "MaxNumber", "", "Content", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void CountryControlV5_OriginAndCountries()
		{
			var c = SampleGroups.Load<CountryControlV5>("CountryControlV5");
			SampleGroups.AssertRoundTrip(c, Data("Origin", "2", "Country", "RS|TR"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// from outside the Community, with no country
			c.SetData(Data("Origin", "2", "Country", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void IIITextControl_Urls()
		{
			var c = SampleGroups.Load<IIITextControl>("IIITextControl");
			SampleGroups.AssertRoundTrip(c, Data("Text1", "http://www.nap.bg", "Text2", "http://www.moew.government.bg",
				"Text3", "http://www.gli.government.bg"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			c.SetData(Data("Text2", "министерство на околната среда"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void TextCriteriaControl_CriteriaOrDocumentation()
		{
			var c = SampleGroups.Load<TextCriteriaControl>("TextCriteriaControl");
			SampleGroups.AssertRoundTrip(c, Data("CriteriaCheck", "0",
				"Criteria1", "Оборот в сферата на поръчката за последните три приключили финансови години.",
				"Criteria2", "Не по-малко от 200 000 лв."));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// only white space in the one-line field
			c.SetData(Data("Criteria2", "   "));
			Assert.False(c.ValidateData());
			// choosing the documentation empties the texts
			c.SetData(Data("CriteriaCheck", "1"));
			Assert.Equal("", c.GetData()["Criteria1"]);
			Assert.True(c.ValidateData());
		}
	}
}
