using System;
using System.Collections;
using NordaTro;
using Xunit;

namespace TELVEVEL.Tests
{
	/// <summary>
	/// The controls of the sample form's section B3 (terms, numbers, participants): each loads from
	/// its group, takes and gives back data, validates and prints.
	/// </summary>
	public class ControlsCTests
	{
		[Fact]
		public void TextControl()
		{
			var c = SampleGroups.Load<TextControl>("TextControl");
			Hashtable data = new Hashtable();
			data["YesNo"] = "1";
			data["Content"] = "Март 2028 г.";
			SampleGroups.AssertRoundTrip(c, data);
			Assert.True(c.ValidateData());
			// "Yes" needs the text
			data["Content"] = "";
			c.SetData(data);
			Assert.False(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void AdvDurationControl()
		{
			var c = SampleGroups.Load<AdvDurationControl>("AdvDurationControl");
			Hashtable data = new Hashtable();
			data["StartDate"] = "01/03/2027";
			data["EndDate"] = "28/02/2029";
			SampleGroups.AssertRoundTrip(c, data);
			Assert.True(c.ValidateData());
			// the end before the start
			data["EndDate"] = "01/02/2027";
			c.SetData(data);
			Assert.False(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void DateTimeControl()
		{
			var c = SampleGroups.Load<DateTimeControl>("DateTimeControl");
			Hashtable data = new Hashtable();
			data["Date"] = DateTime.Today.AddDays(35).ToString("dd/MM/yyyy");
			data["Time"] = "17:30";
			SampleGroups.AssertRoundTrip(c, data);
			Assert.True(c.ValidateData());
			data["Time"] = "25:70";
			c.SetData(data);
			Assert.False(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void ListControl()
		{
			var c = SampleGroups.Load<ListControl>("ListControl");
			Hashtable data = new Hashtable();
			data["ListValue"] = "3";
			SampleGroups.AssertRoundTrip(c, data);
			Assert.True(c.ValidateData());
			data["ListValue"] = "";
			c.SetData(data);
			Assert.False(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}
	}
}
