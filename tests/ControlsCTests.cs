/*
 * Most facts load one control through SampleGroups.Load and round-trip a valid data set with
 * AssertRoundTrip. They then expect ValidateData to pass and Print to give a positive height, and
 * feed wrong data with SetData, expecting validation to fail. Data, imported statically from
 * SampleGroups, builds the data from name and value pairs. The later cases rely on SetData leaving
 * the names it is not given as they were. For example, an end date of 01/02/2027 is only before
 * the start because the start of 01/03/2027 set earlier remains. QuarterControl is checked through
 * Errors instead of ValidateData.
 */
using System;
using System.Collections;
using Control = System.Windows.Forms.Control;
using NordaTro;
using NordaTro.CustomControls;
using TELVEVEL.Common;
using Xunit;
using static TELVEVEL.Tests.SampleGroups;

namespace TELVEVEL.Tests
{
	/// <summary>
	/// The controls of the sample's section B3 (terms, numbers, participants), each loaded from its
	/// group as the program loads it: they take and give back data, validate and print.
	/// </summary>
	public class ControlsCTests
	{
		[Fact]
		public void AddressControlV5_AuthorityAddress()
		{
			var c = SampleGroups.Load<AddressControlV5>("AddressControlV5");
			const string address = "<address key=\"1\"><OfficialName>Столична община</OfficialName><Number>000696327</Number>"
				+ "<PostalAddress>ул. Московска № 33</PostalAddress><City>София</City><NUTS>BG411</NUTS><PostalCode>1000</PostalCode>"
				+ "<Country>BG</Country><Telephone>+359 29377591</Telephone><Email>op@sofia.bg</Email><Fax>+359 29377592</Fax>"
				+ "<ContactPerson>Иван Петров</ContactPerson><URL1>http://www.sofia.bg</URL1><URL2>http://www.sofia.bg/profil</URL2></address>";
			// The address data is one XML fragment under _addresses that holds the address's
			// elements.
			SampleGroups.AssertRoundTrip(c, Data("_addresses", address));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// an e-mail without a domain
			c.SetData(Data("_addresses", address.Replace("op@sofia.bg", "op@sofia")));
			Assert.False(c.ValidateData());
			// a NUTS code of another country
			c.SetData(Data("_addresses", address.Replace("BG411", "RO321")));
			Assert.False(c.ValidateData());
			// data of one address opened over two, the second wrong: only the opened address is checked
			c.SetData(Data("_addresses", address + address.Replace("op@sofia.bg", "op@sofia")));
			c.SetData(Data("_addresses", address));
			Assert.True(c.ValidateData());
			// shown and validated, the address's error provider has its window in the panel of the
			// addresses, which the control disposes
			c.SetData(Data("_addresses", address));
			// Climbs to the topmost parent so that the whole loaded group, not only the control,
			// goes into a shown form; validation then runs with window handles created.
			Control form = c;
			while (form.Parent != null)
				form = form.Parent;
			using (System.Windows.Forms.Form host = new System.Windows.Forms.Form())
			{
				host.Controls.Add(form);
				host.Show();
				Assert.True(c.ValidateData());
				// The test passes only if Dispose throws nothing while the host form still shows
				// the group.
				c.Dispose();
			}
		}

		[Fact]
		public void AdvDurationControl_DatesOrDuration()
		{
			var c = SampleGroups.Load<AdvDurationControl>("AdvDurationControl");
			// Dates are written dd/MM/yyyy.
			SampleGroups.AssertRoundTrip(c, Data("StartDate", "01/03/2027", "EndDate", "28/02/2029"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// the end before the start
			c.SetData(Data("EndDate", "01/02/2027"));
			Assert.False(c.ValidateData());
			// a range and a duration together
			c.SetData(Data("EndDate", "28/02/2029", "Duration", "2"));
			Assert.False(c.ValidateData());
			// With both dates emptied the duration alone is valid, so the rule is dates or a
			// duration, not both.
			c.SetData(Data("StartDate", "", "EndDate", "", "Duration", "2"));
			Assert.True(c.ValidateData());
		}

		[Fact]
		public void CertificateControl_ShowsAnUnsignedDocument()
		{
			var c = SampleGroups.Load<CertificateControl>("CertificateControl");
			// the program attaches no signature: the control tells that the document is not signed
			string text = "";
			// The text of the visible children is joined: the no-signature message must show, and
			// the details text must not.
			foreach (Control child in c.Controls)
				if (child.Visible)
					text += child.Text + "\n";
			Assert.Contains("не е подписан", text);
			Assert.DoesNotContain("Детайли", text);
			Assert.True(c.CtrlHeight > 0);
			Assert.True(c.ValidateData());
		}

		[Fact]
		public void DateTimeControl_DateAndTime()
		{
			var c = SampleGroups.Load<DateTimeControl>("DateTimeControl");
			// The date is 35 days ahead, so it stays in the future whenever the test runs.
			SampleGroups.AssertRoundTrip(c, Data("Date", DateTime.Today.AddDays(35).ToString("dd/MM/yyyy"), "Time", "17:30"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// Both the hour and the minutes are out of range.
			c.SetData(Data("Time", "25:70"));
			Assert.False(c.ValidateData());
			// IsAfterToday
			c.SetData(Data("Date", DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"), "Time", "17:30"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void FrameworkControl_SeveralOperators()
		{
			var c = SampleGroups.Load<FrameworkControl>("FrameworkControl");
			// Framework 1 with three to five operators, four years and a price range; Price and
			// PriceCurr stay empty because a range is given.
			SampleGroups.AssertRoundTrip(c, Data("Framework", "1", "Number", "3", "MaxNumber", "5", "Years", "4", "Months", "",
				"Justification", "", "Price", "", "PriceCurr", "", "PriceRangeLo", "1000000", "PriceRangeHi", "1500000",
				"PriceRangeCurr", "BGN", "Frequency", "Две поръчки годишно на стойност около 300 000 лв."));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// fewer than three operators
			c.SetData(Data("Number", "2"));
			Assert.False(c.ValidateData());
			// one operator with a number of operators
			c.SetData(Data("Framework", "2", "Number", "3"));
			Assert.False(c.ValidateData());
			// over four years without a justification
			c.SetData(Data("Framework", "1", "Years", "6"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void ListControl_NomenclatureChoice()
		{
			var c = SampleGroups.Load<ListControl>("ListControl");
			// ListValue holds the chosen key as a string; an empty one fails because nothing is
			// chosen.
			SampleGroups.AssertRoundTrip(c, Data("ListValue", "3"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			c.SetData(Data("ListValue", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void MultiNumberControl_TenderCounts()
		{
			var c = SampleGroups.Load<MultiNumberControl>("MultiNumberControl");
			// Four counts under Numbers_1 to Numbers_4, each a whole number.
			SampleGroups.AssertRoundTrip(c, Data("Numbers_1", "7", "Numbers_2", "4", "Numbers_3", "1", "Numbers_4", "7"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// A count written in words is not a number.
			c.SetData(Data("Numbers_2", "четири"));
			Assert.False(c.ValidateData());
			// Required: at least one count
			c.SetData(Data("Numbers_1", "", "Numbers_2", "", "Numbers_3", "", "Numbers_4", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void NoticeNumberControl_RegisterNumber()
		{
			var c = SampleGroups.Load<NoticeNumberControl>("NoticeNumberControl");
			// The number is five digits, four digits and four digits joined by hyphens; a first
			// part one digit short, a missing third part, or an empty value each fail.
			SampleGroups.AssertRoundTrip(c, Data("Number", "00044-2026-0012"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			c.SetData(Data("Number", "0044-2026-0012"));
			Assert.False(c.ValidateData());
			c.SetData(Data("Number", "00044-2026"));
			Assert.False(c.ValidateData());
			c.SetData(Data("Number", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void NoticeReferenceControl_ReferenceToTheOriginalNotice()
		{
			var c = SampleGroups.Load<NoticeReferenceControl>("NoticeReferenceControl");
			// Type 1 with a user name. NoticeRef and SGN use the formats that CommonRulesTests
			// pins for Validation.
			SampleGroups.AssertRoundTrip(c, Data("Type", "1", "Login", "ENOTICES_SOFIA", "NoticeRef", "2025-123456",
				"SGN", "2025/S 123-456789", "Date", "15/05/2025"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			c.SetData(Data("NoticeRef", "25-123456"));
			Assert.False(c.ValidateData());
			// sent through eNotices without the user name
			c.SetData(Data("NoticeRef", "2025-123456", "Login", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void ParticipantsControl_ListOfNames()
		{
			var c = SampleGroups.Load<ParticipantsControl>("ParticipantsControl");
			// The height is read before any data, so the growth can be compared afterwards.
			int height = c.CtrlHeight;
			// Names are attributes, so & is written as &amp; inside the fragment.
			SampleGroups.AssertRoundTrip(c, Data("_participants",
				"<participant name=\"Строител ООД\" /><participant name=\"Инженеринг &amp; Консулт ЕАД\" />"));
			// a row for each name
			Assert.True(c.CtrlHeight > height);
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void PercentageControl_SubcontractedShare()
		{
			var c = SampleGroups.Load<PercentageControl>("PercentageControl");
			SampleGroups.AssertRoundTrip(c, Data("YesNo", "1", "Percent", "30", "Content", "Монтаж на вентилационни инсталации"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// 100PC = 0
			c.SetData(Data("Percent", "100"));
			Assert.False(c.ValidateData());
			// "No" with a share
			c.SetData(Data("YesNo", "0", "Percent", "30"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void QuarterControl_QuarterOfAYear()
		{
			var c = SampleGroups.Load<QuarterControl>("QuarterControl");
			// Last year is always in the past, whatever the date the test runs.
			string year = (DateTime.Today.Year - 1).ToString();
			// the quarter is given back as a number
			SampleGroups.AssertRoundTrip(c, Data("Quarter", 2, "Year", year));
			// Zero errors for the valid data here, and exactly one for a future year below.
			Assert.Equal(0, Errors(c).Count);
			Assert.True(SampleGroups.Print(c) > 0);

			// a year still to come
			c.SetData(Data("Year", (DateTime.Today.Year + 1).ToString()));
			Assert.Equal(1, Errors(c).Count);
		}

		[Fact]
		public void ScopeAndPriceControl_ScopeAndRange()
		{
			var c = SampleGroups.Load<ScopeAndPriceControl>("ScopeAndPriceControl");
			// The price is empty and the range of 150000 to 250000 in BGN gives the value.
			SampleGroups.AssertRoundTrip(c, Data("Scope", "Доставка на 120 000 л дизелово гориво", "YesNo", "0", "Price", "", "PriceCurr", "",
				"PriceRangeLo", "150000", "PriceRangeHi", "250000", "PriceRangeCurr", "BGN"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// the low end above the high end
			c.SetData(Data("PriceRangeLo", "300000"));
			Assert.False(c.ValidateData());
			// a price and a range together
			c.SetData(Data("PriceRangeLo", "150000", "Price", "200000", "PriceCurr", "BGN"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void SGMsgControl_PreviousPublication()
		{
			var c = SampleGroups.Load<SGMsgControl>("SGMsgControl");
			// The fragment holds a yesno flag, the prior notice with the message's year, number
			// and date, and an empty other_notice.
			const string prior = "<yesno value=\"1\" /><prior_notice value=\"1\"><msg pref=\"2025\" num=\"123-456789\" date=\"15/05/2025\" /></prior_notice>"
				+ "<other_notice value=\"0\"></other_notice>";
			SampleGroups.AssertRoundTrip(c, Data("_sgmsg", prior));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a number with letters
			c.SetData(Data("_sgmsg", prior.Replace("123-456789", "12a-456789")));
			Assert.False(c.ValidateData());
			// "No" with a publication
			c.SetData(Data("_sgmsg", prior.Replace("<yesno value=\"1\" />", "<yesno value=\"0\" />")));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void SubcontractorsInfoControl_MinimumShare()
		{
			var c = SampleGroups.Load<SubcontractorsInfoControl>("SubcontractorsInfoControl");
			// Information lists the chosen options separated by |, here 1 and 4.
			SampleGroups.AssertRoundTrip(c, Data("Information", "1|4", "MinPrc", "10", "MaxPrc", "25"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// the maximum over 30 %
			c.SetData(Data("MaxPrc", "35"));
			Assert.False(c.ValidateData());
			// percentages without option 4
			c.SetData(Data("Information", "1", "MaxPrc", "25"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void TenderAcceptControl_DateOrDays()
		{
			var c = SampleGroups.Load<TenderAcceptControl>("TenderAcceptControl");
			// Type 1 with a date and time and no number of days.
			SampleGroups.AssertRoundTrip(c, Data("Type", "1", "Date", "20/07/2027", "Time", "17:00", "Days", ""));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a date and a number of days together
			c.SetData(Data("Days", "35"));
			Assert.False(c.ValidateData());
			// Emptying the date and time leaves the 35 days set just before, which alone pass.
			c.SetData(Data("Date", "", "Time", ""));
			Assert.True(c.ValidateData());
			// Days must be a number; the words fail.
			c.SetData(Data("Days", "тридесет"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void TextControl_YesNoWithText()
		{
			var c = SampleGroups.Load<TextControl>("TextControl");
			// Yes with the text filled in.
			SampleGroups.AssertRoundTrip(c, Data("YesNo", "1", "Content", "Март 2028 г."));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// "Yes" needs the text
			c.SetData(Data("Content", ""));
			Assert.False(c.ValidateData());
			// "No" takes none
			c.SetData(Data("YesNo", "0", "Content", "Март 2028 г."));
			Assert.False(c.ValidateData());
		}
	}
}
