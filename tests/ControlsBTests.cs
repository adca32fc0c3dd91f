/*
 * Checks the section B2 controls one by one against their groups in the sample form. Each test
 * gets a control through SampleGroups.Load, pushes a data table through AssertRoundTrip, and
 * expects ValidateData to pass. It then passes only the keys it wants to change to SetData on the
 * same control and expects validation to fail. Print must report a positive printed height.
 */
using System.Collections;
using System.Windows.Forms;
using NordaTro;
using Xunit;
using static TELVEVEL.Tests.SampleGroups;

namespace TELVEVEL.Tests
{
	/// <summary>
	/// The controls of the sample form's section B2 (contracting authority, CPV, languages, values),
	/// each loaded from its group in Sample.xml.
	/// </summary>
	public class ControlsBTests
	{
		[Fact]
		public void TopTextControl_LoadsAndPrintsItsFixedText()
		{
			// Load fails the test if the sample has no group with this ID or the form does not
			// load. Otherwise it returns the control of type T with that ID, found anywhere in the
			// form's control tree.
			var c = SampleGroups.Load<TopTextControl>("TopTextControl");
			// This is a lower bound on the height the fixed text takes, not an exact layout value.
			Assert.True(c.CtrlHeight > 40);
			// Print draws at (40, 40), 740 wide, on a page-sized bitmap and returns PrintedHeight,
			// so any positive value means something was laid out.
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
			// AssertRoundTrip compares only the keys given here with what GetData returns, so
			// extra keys in GetData are not checked.
			SampleGroups.AssertRoundTrip(c, Data("Number", "12", "Name", "Доставка на хранителни продукти", "Lot", "3"));
			Assert.True(c.ValidateData());
			// Lot 51 must be refused where Lot 3 was accepted just above.
			c.SetData(Data("Lot", "51"));
			Assert.False(c.ValidateData());
			// Lot is put back to 3 so that the number "12а", with a letter after the digits, is
			// the only case under test.
			c.SetData(Data("Lot", "3", "Number", "12а"));
			Assert.False(c.ValidateData());
			// Number goes back to 12 so that the empty Name is what makes validation fail.
			c.SetData(Data("Number", "12", "Name", ""));
			Assert.False(c.ValidateData());
			// Printing is still expected to produce output after the invalid data.
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void ItemChoiceControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<ItemChoiceControl>("ItemChoiceControl");
			SampleGroups.AssertRoundTrip(c, Data("Item1", "II.1", "Item2", "IV.3"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void CATypeControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<CATypeControl>("CATypeControl");
			// Values holding ^ and | must come back from GetData exactly as they were set.
			SampleGroups.AssertRoundTrip(c, Data("CaType", "7^Държавно предприятие", "CaActivity", "1|6", "IsProxy", "0"));
			Assert.True(c.ValidateData());
			// A CaType with nothing after the caret must fail validation.
			c.SetData(Data("CaType", "7^"));
			Assert.False(c.ValidateData());
			// A type with no activity chosen must fail validation.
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
			// An empty answer also round-trips unchanged, but it leaves the question unanswered,
			// so validation fails.
			SampleGroups.AssertRoundTrip(c, Data("YesNo", ""));
			Assert.False(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void CPVControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<CPVControl>("CPVControl");
			// The _cpv value is one XML fragment: two mcpv elements, the first holding two scpv
			// codes.
			SampleGroups.AssertRoundTrip(c, Data("_cpv", "<mcpv value=\"09134100-8\"><scpv value=\"AA01-1\"/><scpv value=\"AA08-2\"/></mcpv><mcpv value=\"09132000-3\"></mcpv>"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
			// the supplementary codes wiped out of their box
			TextBox Box(Control root, string text)
			{
				// Box searches the tree depth-first and returns the first TextBox whose text
				// starts with the given text, or null if none does. It matches by prefix, so a box
				// showing a code followed by more text is still found.
				foreach (Control k in root.Controls)
				{
					// When a child is not a matching TextBox, the search goes down into that
					// child's own controls before moving to the next sibling.
					TextBox found = k is TextBox && k.Text.StartsWith(text) ? (TextBox)k : Box(k, text);
					if (found != null)
						return found;
				}
				return null;
			}
			// If no box shows AA01-1, scpv is null and the next line ends the test with an
			// exception.
			TextBox scpv = Box(c, "AA01-1");
			scpv.Text = "";
			// Raise calls the protected OnLeave through reflection, as when focus leaves the box.
			// Only then does the control take the emptied text, so both supplementary codes of the
			// first main code must be gone while the second main code stays.
			SampleGroups.Raise(scpv, "OnLeave");
			Assert.Equal("<mcpv value=\"09134100-8\"></mcpv><mcpv value=\"09132000-3\"></mcpv>", c.GetData()["_cpv"]);
			// an unknown main code left in the box: the row has not taken it
			Box(c, "09132000-3").Text = "0913";
			Assert.False(c.ValidateData());
			// Empty _cpv data, with no code at all, must fail validation.
			c.SetData(Data("_cpv", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void CPVControlV5_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<CPVControlV5>("CPVControlV5");
			SampleGroups.AssertRoundTrip(c, Data("_cpv", "<mcpv value=\"09134100-8\"><scpv value=\"AA01-1\"/></mcpv><mcpv value=\"09132000-3\"></mcpv>"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
			// A newly loaded control with no data set must fail validation.
			Assert.False(SampleGroups.Load<CPVControlV5>("CPVControlV5").ValidateData());
			// a single row: data with no codes keeps the blank row, printed to be filled by hand
			var single = SampleGroups.Load<CPVControlV5>("CPVControlV5", g => g.Replace("\"MaxRows\" Value=\"3\"", "\"MaxRows\" Value=\"1\""));
			int blank = SampleGroups.Print(single);
			single.SetData(Data("_cpv", ""));
			// The printed height must be the same with and without the empty data, because the
			// blank row stays and is printed either way.
			Assert.Equal(blank, SampleGroups.Print(single));
		}

		[Fact]
		public void LanguageControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<LanguageControl>("LanguageControl");
			SampleGroups.AssertRoundTrip(c, Data("Language", "BG|EN", "Other", ""));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
			c.SetData(Data("Language", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void LanguageControlV5_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<LanguageControlV5>("LanguageControlV5");
			SampleGroups.AssertRoundTrip(c, Data("Language", "BG|DE", "Other", ""));
			Assert.True(c.ValidateData());
			// "ALL" round-trips unchanged, but this control is expected to refuse it.
			SampleGroups.AssertRoundTrip(c, Data("Language", "ALL"));
			Assert.False(c.ValidateData());
			c.SetData(Data("Language", ""));
			Assert.False(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void LocationControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<LocationControl>("LocationControl");
			SampleGroups.AssertRoundTrip(c, Data("Location", "гр. София, ул. \"Московска\" 33", "NUTS", "BG411|BG412"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
			// Emptying NUTS while the location text stays must fail validation.
			c.SetData(Data("NUTS", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void CommunicationControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<CommunicationControl>("CommunicationControl");
			SampleGroups.AssertRoundTrip(c, Data("_communication",
				"<documents key=\"1\">http://www.sofia.bg/profil</documents><add_info><selected>1</selected></add_info>"
				+ "<tenders><url>http://eop.bg</url><selected>1</selected></tenders><ecomm>http://eop.bg/comm</ecomm>"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
			// Here the documents element is empty and tenders has no url, and validation must
			// fail.
			c.SetData(Data("_communication", "<documents key=\"1\"></documents><add_info><selected>1</selected></add_info><tenders><selected>1</selected></tenders>"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void ContractChangeControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<ContractChangeControl>("ContractChangeControl");
			SampleGroups.AssertRoundTrip(c, Data("_contract",
				"<contract YesNo=\"1\"><change clause=\"II.2.7\" before=\"12 месеца\" after=\"18 месеца\" legal=\"чл. 116, ал. 1, т. 2 от ЗОП\" /></contract>"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
			// A newly loaded control gets a contract with no change element, so the change row
			// from the round trip above cannot take part.
			var empty = SampleGroups.Load<ContractChangeControl>("ContractChangeControl");
			empty.SetData(Data("_contract", "<contract YesNo=\"1\"></contract>"));
			Assert.False(empty.ValidateData());
		}

		[Fact]
		public void DocumentRefControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<DocumentRefControl>("DocumentRefControl");
			SampleGroups.AssertRoundTrip(c, Data("DocID", "125", "DocType", "2", "ROPNum1", "00044", "ROPNum2", "2024", "ROPNum3", "0012",
				"SGNPrefix", "2024", "SGNNum1", "45", "SGNNum2", "112233", "SGNDate", "05/03/2024"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
			// A two-digit ROPNum2 must fail where the four-digit value passed.
			c.SetData(Data("ROPNum2", "24"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void TotalSumControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<TotalSumControl>("TotalSumControl");
			// TotalSum equals the sum of the SubValues parts: 100000 + 30000 + 20000 = 150000.
			SampleGroups.AssertRoundTrip(c, Data("TotalSum", "150000", "SubValues", "1:100000|2:30000|3:20000"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
			// 160000 no longer matches the 150000 the parts add up to, so validation must fail.
			c.SetData(Data("TotalSum", "160000"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void ValueControl_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<ValueControl>("ValueControl");
			SampleGroups.AssertRoundTrip(c, Data("InitValue", "100000", "InitValueCurr", "BGN", "InitValueVAT", "0", "InitValueVATRate", "",
				"CurrencyRate", "", "TotalValue", "95000", "TotalValueCurr", "BGN", "TotalValueVAT", "0", "TotalValueVATRate", "",
				"LoValue", "", "HiValue", "", "RangeValueCurr", "", "RangeValueVAT", "", "RangeValueVATRate", "", "NumYears", "2", "NumMonths", ""));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
			// Only the total's currency changes, to EUR, while the initial value stays in BGN;
			// validation is expected to fail.
			c.SetData(Data("TotalValueCurr", "EUR"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void ScopeAndPriceControlV4_RoundTripsValidatesAndPrints()
		{
			var c = SampleGroups.Load<ScopeAndPriceControlV4>("ScopeAndPriceControlV4");
			SampleGroups.AssertRoundTrip(c, Data("Scope", "Доставка на 120 000 литра дизелово гориво", "Price", "250000", "PriceCurr", "BGN",
				"PriceRangeLo", "", "PriceRangeHi", "", "PriceRangeCurr", "", "YesNo", "1", "Publish", "1"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
			// the row of the price, its currency and the publish question ends inside the panel
			foreach (Control yn in c.Controls)
				if (yn is NordaTro.CustomControls.YesNoGroup)
					Assert.True(yn.Right <= c.Width - 10);
			// A low end of 300000 above a high end of 200000 must fail validation.
			c.SetData(Data("PriceRangeLo", "300000", "PriceRangeHi", "200000", "PriceRangeCurr", "BGN"));
			Assert.False(c.ValidateData());
		}
	}
}
