/*
 * Exercises the controls of section B5 by loading each one's group from the sample through
 * SampleGroups.Load, then checking that SetData followed by GetData gives the given values back,
 * that ValidateData accepts them and that printing yields a positive height. Each test then feeds
 * SetData data that breaks one of the control's rules and expects ValidateData to fail. Several
 * later SetData calls pass only some keys, so those cases count on the control keeping the values
 * set earlier for the keys left out.
 */
using System;
using System.Collections;
using System.Text;
using NordaTro;
using NordaTro.CustomControls;
using TELVEVEL.Common;
using Xunit;
using static TELVEVEL.Tests.SampleGroups;

namespace TELVEVEL.Tests
{
	/// <summary>
	/// The controls of the sample's section B5 (kind of contract, values, publishing), each loaded
	/// from its group as the program loads it: they take and give back data, validate and print.
	/// </summary>
	public class ControlsETests
	{
		[Fact]
		public void HeaderControlV5_ContractLotAndName()
		{
			// Load asserts that the group exists in Sample.xml and that the one-section form
			// loads, so a renamed group ID fails here and not later.
			var c = SampleGroups.Load<HeaderControlV5>("HeaderControlV5");
			// The round trip compares only the keys given here, each value against what GetData
			// returns for that key.
			SampleGroups.AssertRoundTrip(c, Data("Contract", "РД-12-45", "Number", "3", "Name", "Доставка на медикаменти за нуждите на УМБАЛ"));
			Assert.True(c.ValidateData());
			// Print draws onto a page-sized bitmap and returns PrintedHeight, so a height above
			// zero shows that something was laid out.
			Assert.True(SampleGroups.Print(c) > 0);

			// Contract and Number stay valid, so the empty Name alone must make validation fail.
			c.SetData(Data("Contract", "РД-12-45", "Number", "3", "Name", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void ContractTypeControl_ServicesNeedACategory()
		{
			var c = SampleGroups.Load<ContractTypeControl>("ContractTypeControl");
			// ContractType "2" with category 7 is the services case that the later check, with the
			// category empty, turns invalid.
			SampleGroups.AssertRoundTrip(c, Data("ContractType", "2", "ServiceCategory", "7", "Location", "гр. София, ул. „Триадица“ № 2", "NUTS", "BG411"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// services without a category
			c.SetData(Data("ContractType", "2", "ServiceCategory", ""));
			Assert.False(c.ValidateData());
			// supplies with a category of services
			c.SetData(Data("ContractType", "1", "ServiceCategory", "7"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void ExtendedContractTypeControl_ServicesOfAnnexIIB()
		{
			var c = SampleGroups.Load<ExtendedContractTypeControl>("ExtendedContractTypeControl");
			SampleGroups.AssertRoundTrip(c, Data("ContractType", "2", "WorksRadio", "", "SuppliesRadio", "",
				"Location", "гр. Пловдив", "NUTS", "BG421", "ServiceCategory", "20", "NoticeRadio", "1"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a category of 17 to 27 needs the answer on publishing, and the message names the range
			c.SetData(Data("ContractType", "2", "ServiceCategory", "20", "NoticeRadio", ""));
			// Errors calls ValidateData itself and keeps only the Error-type messages of every
			// error provider, so warnings cannot satisfy the checks below.
			string errors = string.Join("\n", Errors(c).ToArray());
			// Category 20 lies within 17 to 27, so the message must carry the range filled in.
			Assert.Contains("от 17 до 27", errors);
			// No "{0}" left shows that the message's format placeholder was replaced, not printed
			// raw.
			Assert.DoesNotContain("{0}", errors);
		}

		[Fact]
		public void ExtendedContractTypeControlV3_WorksAndTheirKind()
		{
			var c = SampleGroups.Load<ExtendedContractTypeControlV3>("ExtendedContractTypeControlV3");
			SampleGroups.AssertRoundTrip(c, Data("ContractType", "0", "WorksRadio", "2", "SuppliesRadio", "",
				"Location", "гр. Бургас, кв. „Меден рудник“", "NUTS", "BG341", "ServiceCategory", "", "NoticeRadio", ""));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// works with a kind of supplies chosen too
			c.SetData(Data("ContractType", "0", "WorksRadio", "2", "SuppliesRadio", "1"));
			// WorksRadio "2" with SuppliesRadio "1" also set must be refused, though each alone is
			// accepted.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void ExtendedContractTypeControlV5_SuppliesWithSeveralNUTSCodes()
		{
			var c = SampleGroups.Load<ExtendedContractTypeControlV5>("ExtendedContractTypeControlV5");
			// Several NUTS codes travel as one string joined by "|", and GetData must rebuild it
			// unchanged.
			SampleGroups.AssertRoundTrip(c, Data("ContractType", "1", "WorksRadio", "", "SuppliesRadio", "4",
				"Location", "гр. Русе и гр. Видин", "NUTS", "BG323|BG311", "ServiceCategory", "", "NoticeRadio", ""));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// supplies with a category of services
			c.SetData(Data("ContractType", "1", "SuppliesRadio", "4", "ServiceCategory", "5"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void SimpleTypeControl_PlaceOfPerformance()
		{
			var c = SampleGroups.Load<SimpleTypeControl>("SimpleTypeControl");
			SampleGroups.AssertRoundTrip(c, Data("Location", "гр. Варна, ул. „Преслав“ № 12", "NUTS", "BG331"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			c.SetData(Data("Location", "", "NUTS", "BG331"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void CountryControl_OriginAndCountries()
		{
			var c = SampleGroups.Load<CountryControl>("CountryControl");
			SampleGroups.AssertRoundTrip(c, Data("Origin", "2", "Country", "Германия, Италия"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// origin in the Community with countries given
			c.SetData(Data("Origin", "1", "Country", "Германия"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void ValueControlV5_ValueCurrencyAndRate()
		{
			var c = SampleGroups.Load<ValueControlV5>("ValueControlV5");
			// the rate, as every decimal here, has at most two decimals
			SampleGroups.AssertRoundTrip(c, Data("Value", "1250000", "Currency", "USD", "CurrencyRate", "1.72"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a rate given for leva
			c.SetData(Data("Value", "1250000", "Currency", "BGN", "CurrencyRate", "1.72"));
			// The rate is only accepted for a foreign currency such as USD.
			Assert.False(c.ValidateData());
			// leva chosen again after a foreign currency with its rate: the rate is let go
			c.SetData(Data("Value", "1250000", "Currency", "USD", "CurrencyRate", "1.72"));
			((System.Windows.Forms.ComboBox)c.Controls.Find("cbCurrency", true)[0]).SelectedValue = "BGN";
			// The currency is changed through the cbCurrency combo box, found by name in the child
			// tree, not through SetData, so it is the control's own reaction to the selection that
			// must make the data valid again.
			Assert.True(c.ValidateData());
		}

		[Fact]
		public void DateDurationControl_JustOneOfDateMonthsDays()
		{
			var c = SampleGroups.Load<DateDurationControl>("DateDurationControl");
			// Only Months is filled; the empty Date and Days count as not given.
			SampleGroups.AssertRoundTrip(c, Data("Date", "", "Months", "6", "Days", ""));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// months and days together
			c.SetData(Data("Date", "", "Months", "6", "Days", "180"));
			Assert.False(c.ValidateData());
			// a date already past
			c.SetData(Data("Date", DateTime.Today.AddDays(-1).ToString("dd'/'MM'/'yyyy"), "Months", "", "Days", ""));
			// The quoted slashes keep "/" as the separator whatever the current culture, matching
			// the dd/MM/yyyy form the controls read.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void CriteriaControlV5_QualityAndPriceWithWeights()
		{
			var c = SampleGroups.Load<CriteriaControlV5>("CriteriaControlV5");
			// The criteria are one XML string: the award and publish choices, then a named type 1
			// criterion weighing 40 and an unnamed type 3 criterion weighing 60, for 100 in all.
			const string criteria = "<award value=\"1\" /><publish value=\"1\" /><weights>"
				+ "<criteria type=\"1\"><name>Срок за изпълнение</name><weight>40</weight></criteria>"
				+ "<criteria type=\"3\"><name></name><weight>60</weight></criteria></weights>";
			// GetData must serialize the criteria back into exactly this string, empty elements
			// included, for the comparison to pass.
			SampleGroups.AssertRoundTrip(c, Data("_award_criteria", criteria));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// price beside quality criteria without its weight
			c.SetData(Data("_award_criteria", criteria.Replace("<weight>60</weight>", "<weight></weight>")));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void SubContractControl_ValueOrShareOrNotKnown()
		{
			var c = SampleGroups.Load<SubContractControl>("SubContractControl");
			// A value of 150000 BGN with Proportion empty and NotKnown "0" is the accepted case of
			// a value alone.
			SampleGroups.AssertRoundTrip(c, Data("YesNo", "1", "Price", "150000", "PriceCurr", "BGN", "Proportion", "",
				"NotKnown", "0", "Description", "Доставка и монтаж на климатични системи"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a value and a share together
			c.SetData(Data("Proportion", "30"));
			// Only Proportion is passed, so the case counts on Price 150000 being kept from the
			// round trip.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void SubContractControlV5_ShareNeedsADescription()
		{
			var c = SampleGroups.Load<SubContractControlV5>("SubContractControlV5");
			SampleGroups.AssertRoundTrip(c, Data("Subcontracting", "1", "Value", "", "Currency", "", "Proportion", "30",
				"Description", "Строително-монтажни работи по покрива"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// The share of 30 stays, so only the emptied description makes the data invalid.
			c.SetData(Data("Description", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void CheckControl_YesWithProgrammes()
		{
			var c = SampleGroups.Load<CheckControl>("CheckControl");
			// The group's value string is compared verbatim, so GetData must rebuild its "|" and
			// "^" separators in the same order.
			SampleGroups.AssertRoundTrip(c, Data("YesNo", "1", "CheckBoxGroup", "1|5^Програма „Еразъм+“"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// No with programmes ticked
			c.SetData(Data("YesNo", "0", "CheckBoxGroup", "1"));
			// Answering "0" while item "1" stays ticked must be refused.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void MultiIITextControl_ProjectNumbersAndNames()
		{
			var c = SampleGroups.Load<MultiIITextControl>("MultiIITextControl");
			// Two rows, keyed 1 and 2, each holding a number in t1 and a name in t2.
			const string texts = "<text key=\"1\"><t1>BG16RFOP001-1.001</t1><t2>Устойчиво и интегрирано градско развитие</t2></text>"
				+ "<text key=\"2\"><t1>BG05M2OP001-2.006</t1><t2>Образование за утрешния ден</t2></text>";
			SampleGroups.AssertRoundTrip(c, Data("_texts", texts));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a number without its name
			c.SetData(Data("_texts", "<text key=\"1\"><t1>BG16RFOP001-1.001</t1><t2></t2></text>"));
			Assert.False(c.ValidateData());
			// loading again replaces the rows
			SampleGroups.AssertRoundTrip(c, Data("_texts", texts));
			// Passing again shows that the one-row data with the empty name left nothing behind
			// once the two rows were loaded.
			Assert.True(c.ValidateData());
		}

		[Fact]
		public void PublishControl_IssueDateAndUniqueNumber()
		{
			var c = SampleGroups.Load<PublishControl>("PublishControl");
			// The date uses dd/MM/yyyy, and the unique number is kept in three separate parts.
			SampleGroups.AssertRoundTrip(c, Data("SGNumber", "45", "Date", "12/06/2024", "Number1", "00123", "Number2", "2024", "Number3", "0001"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// an issue number above NumberLimit
			c.SetData(Data("SGNumber", "250"));
			// Only SGNumber changes here, so the other fields stay valid from the round trip.
			Assert.False(c.ValidateData());
			// a unique number with a part missing
			c.SetData(Data("SGNumber", "45", "Number3", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void PreviousProcControl_DecisionValueAndVAT()
		{
			var c = SampleGroups.Load<PreviousProcControl>("PreviousProcControl");
			SampleGroups.AssertRoundTrip(c, Data("Resolution", "РД-09-123", "Date", "15/03/2024", "Number1", "00456", "Number2", "2024", "Number3", "0002",
				"Value", "250000", "Currency", "BGN", "VAT", "1", "VATValue", "20"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// the required decision number left empty
			c.SetData(Data("Resolution", "", "Date", ""));
			// Resolution and Date are both cleared.
			Assert.False(c.ValidateData());
			// a rate of VAT without the value with VAT chosen
			c.SetData(Data("Resolution", "РД-09-123", "Date", "15/03/2024", "VAT", "0"));
			// VATValue "20" is kept from the round trip while VAT turns "0".
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void AttachmentControl_FilesAsXml()
		{
			var c = SampleGroups.Load<AttachmentControl>("AttachmentControl");
			// The size 9 is the byte length of "%PDF-1.4\n", the content carried in base64 in the
			// data element.
			string file = "<file key=\"1\"><name>Решение.pdf</name><size>9</size><data>" + Convert.ToBase64String(Encoding.ASCII.GetBytes("%PDF-1.4\n")) + "</data></file>";
			SampleGroups.AssertRoundTrip(c, Data("_attachments", file));
			// The method name is spelled HasAttchments as the control declares it.
			Assert.True(c.HasAttchments());
			// loading again replaces the files
			SampleGroups.AssertRoundTrip(c, Data("_attachments", file));
			c.SetData(Data("_attachments", ""));
			Assert.False(c.HasAttchments());
			// After an empty value, GetData returns an empty string for the key, not null.
			Assert.Equal("", c.GetData()["_attachments"]);
		}
	}
}
