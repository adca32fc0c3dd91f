using System.Collections;
using NordaTro;
using Xunit;

namespace TELVEVEL.Tests
{
	/// <summary>
	/// The controls of the sample form's section B2 (contracting authority, CPV, languages, values),
	/// each loaded from its group in Sample.xml.
	/// </summary>
	public class ControlsBTests
	{
		private static Hashtable Data(params string[] keyValues)
		{
			Hashtable ht = new Hashtable();
			for (int i = 0; i < keyValues.Length; i += 2)
				ht[keyValues[i]] = keyValues[i + 1];
			return ht;
		}

		[Fact]
		public void TopTextControl_LoadsAndPrintsItsFixedText()
		{
			var c = SampleGroups.Load<TopTextControl>("TopTextControl");
			Assert.True(c.CtrlHeight > 40);
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void TopBGTextControl_LoadsAndPrintsItsFixedText()
		{
			var c = SampleGroups.Load<TopBGTextControl>("TopBGTextControl");
			Assert.True(c.CtrlHeight > 40);
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void HeaderControlV3_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<HeaderControlV3>("HeaderControlV3");
			SampleGroups.AssertRoundTrip(c, Data("Number", "12", "Name", "Доставка на хранителни продукти", "Lot", "3"));
			Assert.True(c.ValidateData());
			c.SetData(Data("Lot", "51"));
			Assert.False(c.ValidateData());
			c.SetData(Data("Lot", "3", "Number", "12а"));
			Assert.False(c.ValidateData());
			c.SetData(Data("Number", "12", "Name", ""));
			Assert.False(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void ItemChoiceControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<ItemChoiceControl>("ItemChoiceControl");
			SampleGroups.AssertRoundTrip(c, Data("Item1", "II.1", "Item2", "IV.3"));
			Assert.True(c.ValidateData());
			c.SetData(Data("Item2", ""));
			Assert.True(c.ValidateData());
			c.SetData(Data("Item1", ""));
			Assert.False(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void CATypeControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<CATypeControl>("CATypeControl");
			SampleGroups.AssertRoundTrip(c, Data("CaType", "7^Държавно предприятие", "CaActivity", "1|6", "IsProxy", "0"));
			Assert.True(c.ValidateData());
			c.SetData(Data("CaType", "7"));
			Assert.False(c.ValidateData());
			c.SetData(Data("CaType", "3", "CaActivity", ""));
			Assert.False(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void YesNoControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<YesNoControl>("YesNoControl");
			SampleGroups.AssertRoundTrip(c, Data("YesNo", "1"));
			Assert.True(c.ValidateData());
			SampleGroups.AssertRoundTrip(c, Data("YesNo", ""));
			Assert.False(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}
	}
}
