/*
 * The tests load each control of section B1 from its sample group, set typical data, and check
 * that GetData returns it (AssertRoundTrip), that ValidateData accepts it and that Print gives a
 * positive result. Then each test feeds the same control one bad value at a time and expects
 * validation to fail. Later steps pass SetData only the keys they change, so each step is read as
 * an edit of the state the steps before it left, and reordering steps can change what they test.
 * Dates come from Day, and values from Data, which take key and value in turn.
 */
using System.Collections;
using System.Windows.Forms;
using NordaTro;
using Xunit;
using static TELVEVEL.Tests.SampleGroups;

namespace TELVEVEL.Tests
{
	/// <summary>
	/// The controls of the sample's section B1, each loaded from its group as the program loads it.
	/// </summary>
	public class ControlsATests
	{
		[Fact]
		public void TopTextControlV5_LoadsAndPrintsTheHeading()
		{
			// The control is built from the group with its own name; a positive CtrlHeight is
			// required before validation and printing are checked.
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
			// Number 12 is within the limit that 1000 exceeds, and the name is a non-empty text,
			// so the first data validates.
			SampleGroups.AssertRoundTrip(c, Data("Number", "12", "Name", "Доставка на хранителни продукти"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// above NumberMaxValue
			c.SetData(Data("Number", "1000"));
			Assert.False(c.ValidateData());
			// leading zeros are dropped from the number
			c.SetData(Data("Number", "007"));
			// With "007" the control gives back "7" and still validates, so a number padded with
			// zeros counts by its value.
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
			// Only the direct children of the control are counted, not labels nested deeper, and a
			// label with empty text is not counted.
			foreach (System.Windows.Forms.Control child in c.Controls)
				if (child is System.Windows.Forms.Label && child.Text.Length > 0)
					labels++;
			// With 6 table rows and 3 legend rows, each with a key label and a value label, the
			// count is 2 * 9 = 18.
			Assert.Equal(2 * (6 + 3), labels);
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void MixedBoxControl_BoxesFieldsAndNestedChoice()
		{
			var c = SampleGroups.Load<MixedBoxControl>("MixedBoxControl");
			// The checked boxes are stored as XML in "_box_values": one checked element for each
			// box, its key attribute naming the box and its text holding the box's field.
			SampleGroups.AssertRoundTrip(c, Data("_box_values", "<checked key=\"3\">чл. 20 от Директива 2014/24/ЕС</checked>"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a checked box with its field empty
			c.SetData(Data("_box_values", "<checked key=\"3\"></checked>"));
			Assert.False(c.ValidateData());
			// a box checked without one of its nested choices, then with one
			c.SetData(Data("_box_values", "<checked key=\"1\"></checked>"));
			Assert.False(c.ValidateData());
			// Key 12 is one of the nested choices of box 1, so checking both makes the box
			// complete.
			c.SetData(Data("_box_values", "<checked key=\"1\"></checked><checked key=\"12\"></checked>"));
			Assert.True(c.ValidateData());
		}

		[Fact]
		public void SGControl_NoticeNumbers()
		{
			var c = SampleGroups.Load<SGControl>("SGControl");
			// The SGN is year, "/S ", issue and serial; the ROP is a number of six digits.
			SampleGroups.AssertRoundTrip(c, Data("SGN", "2025/S 045-123456", "ROP", "540321"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// issue number out of 1..259
			c.SetData(Data("SGN", "2025/S 260-123456"));
			// "260" still has the shape of an issue of three digits, so only the range check
			// rejects it.
			Assert.False(c.ValidateData());
			// a year to come
			c.SetData(Data("SGN", (System.DateTime.Now.Year + 1) + "/S 045-123456"));
			Assert.False(c.ValidateData());
			// required, and the register number has at least 5 digits
			c.SetData(Data("SGN", "", "ROP", "540321"));
			Assert.False(c.ValidateData());
			c.SetData(Data("SGN", "2025/S 045-123456", "ROP", "1234"));
			// Four digits fail where the six of "540321" pass.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void BidderNumberControl_NumberOrRange()
		{
			var c = SampleGroups.Load<BidderNumberControl>("BidderNumberControl");
			// Number is empty while a range of 5 to 10 is given: the number and the range are the
			// two ways to fill the control, and the content gives the criteria.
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
			// The countries are stored as codes joined by "|", here two of them.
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
			// CriteriaCheck "0" means the criteria are written out in the two text fields.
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
			// After CriteriaCheck becomes "1" the control itself clears Criteria1, and the blank
			// Criteria2 of the step before no longer fails.
			Assert.Equal("", c.GetData()["Criteria1"]);
			Assert.True(c.ValidateData());
		}
	

		[Fact]
		public void AddressControl_NameAddressesAndContacts()
		{
			var c = SampleGroups.Load<AddressControl>("AddressControl");
			// One full set of name, addresses, contacts and four URLs validates, so each later
			// step isolates one bad field.
			SampleGroups.AssertRoundTrip(c, Data("OfficialName", "Община Габрово", "Number", "000215124",
				"PostalAddress", "пл. Възраждане № 3", "Town", "Габрово", "PostalCode", "5300", "Country", "BG",
				"ContactPoints", "Дирекция Обществени поръчки", "ForTheAttentionOf", "Мария Петрова",
				"Telephone", "066 818 400", "Email", "obshtina@gabrovo.bg", "Fax", "066 809 376",
				"URL1", "http://www.gabrovo.bg", "URL2", "http://www.gabrovo.bg/profil", "URL3", "http://www.gabrovo.bg/docs",
				"URL4", "http://www.gabrovo.bg/oferti", "HasInfoAddress", "1", "HasDocAddress", "2", "HasBidAddress", "1"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			c.SetData(Data("Email", "obshtina(at)gabrovo.bg"));
			Assert.False(c.ValidateData());
			// double quotes are not allowed in the address fields
			c.SetData(Data("Email", "obshtina@gabrovo.bg", "ContactPoints", "Дирекция \"Обществени поръчки\""));
			Assert.False(c.ValidateData());
			c.SetData(Data("ContactPoints", "Дирекция Обществени поръчки"));
			Assert.True(c.ValidateData());
			c.SetData(Data("Email", "obshtina@gabrovo.bg", "Number", "12345"));
			// A Number of five digits fails where the nine digits of "000215124" pass.
			Assert.False(c.ValidateData());
			// an address without its town
			c.SetData(Data("Number", "000215124", "Town", ""));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void AddressControlV4_AddressList()
		{
			var c = SampleGroups.Load<AddressControlV4>("AddressControlV4");
			// One address of the list, stored in "_addresses" as an address element with a key, a
			// title and one element for each field.
			string address = "<address key=\"1\"><title>Адрес за получаване на документацията</title>"
				+ "<OfficialName>Столична община</OfficialName><Number>000696327</Number>"
				+ "<PostalAddress>ул. Московска № 33</PostalAddress><Town>София</Town><PostalCode>1000</PostalCode>"
				+ "<Country>България</Country><ContactPoints>Деловодство, стая 12</ContactPoints>"
				+ "<ForTheAttentionOf>Иван Иванов</ForTheAttentionOf><Telephone>02 9377 591</Telephone>"
				+ "<Email>delovodstvo@sofia.bg</Email><Fax>02 9377 592</Fax><URL1>http://www.sofia.bg</URL1>"
				+ "<URL2>http://www.sofia.bg/profil</URL2></address>";
			SampleGroups.AssertRoundTrip(c, Data("_addresses", address));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// the shared fields end above the contact rows, and show whole
			Control view = Named(c, "pnlShortView"), panel = Named(c, "panel1");
			// lblContactPoint's Top is relative to panel1, so panel1's Top is added to compare it
			// with the view's bottom; this treats the view and panel1 as children of one parent.
			Assert.True(view.Bottom <= panel.Top + Named(c, "lblContactPoint").Top);
			Assert.True(Named(c, "txtCountry").Bottom <= view.Height);

			// a second address without its town
			c.SetData(Data("_addresses", address.Replace("<Town>София</Town>", "<Town></Town>")));
			Assert.False(c.ValidateData());
		}

		private static Control Named(Control root, string name)
		{
			// Find searches all nested controls; when no control has the name, the array is empty
			// and indexing it throws IndexOutOfRangeException.
			return root.Controls.Find(name, true)[0];
		}

		[Fact]
		public void CorrectionControlV5_TextDateAndCpvCorrections()
		{
			// Before any data the control already fails, because corrections are required.
			var c = SampleGroups.Load<CorrectionControlV5>("CorrectionControlV5");
			// none given, while corrections are required
			Assert.False(c.ValidateData());

			string text = "<correction type=\"text\"><section>II.1.4</section><lot></lot><title>Кратко описание</title>"
				+ "<text_old>Доставка на 100 компютъра</text_old><text_new>Доставка на 120 компютъра</text_new></correction>";
			string date = "<correction type=\"date\"><section>IV.2.2</section><lot></lot><title>Срок за получаване на оферти</title>"
				+ "<date_old>15/01/2027</date_old><date_new>22/01/2027</date_new><time_old>17:00</time_old><time_new>17:30</time_new></correction>";
			string cpv = "<correction type=\"cpv\"><section>II.1.2</section><lot></lot><title>Основен CPV код</title>"
				+ "<cpv_old><mcpv value=\"30213000\"></mcpv></cpv_old><cpv_new><mcpv value=\"30213100\"></mcpv></cpv_new></correction>";
			// One correction of each type, text, date and CPV, is given together in
			// "_corrections_v5" and must come back unchanged.
			SampleGroups.AssertRoundTrip(c, Data("_corrections_v5", text + date + cpv));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a lot named in a section that has no lots
			c.SetData(Data("_corrections_v5", text.Replace("<lot></lot>", "<lot>2</lot>")));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void DateCorrectionControl_OldAndNewDates()
		{
			var c = SampleGroups.Load<DateCorrectionControl>("DateCorrectionControl");
			string row = "<date key=\"1\"><title>Срок за получаване на оферти или на заявления за участие</title>"
				+ "<old_value>15/01/2027</old_value><old_time>17:00</old_time><new_value>22/01/2027</new_value><new_time>17:00</new_time></date>";
			SampleGroups.AssertRoundTrip(c, Data("_date_corrections", row));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// the new date is the old one
			c.SetData(Data("_date_corrections", row.Replace("22/01/2027", "15/01/2027")));
			// Only the new date is reset to the old one, so the equal dates alone make the row
			// fail.
			Assert.False(c.ValidateData());
			// the time is required for this date
			c.SetData(Data("_date_corrections", row.Replace("<new_time>17:00</new_time>", "<new_time></new_time>")));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void IIIDatesControl_OneWayOfGivingTheDuration()
		{
			var c = SampleGroups.Load<IIIDatesControl>("IIIDatesControl");
			// The duration is given here by the start and end dates, with months and days left
			// empty.
			SampleGroups.AssertRoundTrip(c, Data("Months", "", "Days", "", "StartDate", Day(30), "EndDate", Day(395)));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// months and days at once
			c.SetData(Data("Months", "24", "Days", "30"));
			Assert.False(c.ValidateData());
			c.SetData(Data("Months", "24"));
			Assert.True(c.ValidateData());
			// the end before the start
			c.SetData(Data("StartDate", Day(60), "EndDate", Day(30)));
			Assert.False(c.ValidateData());
			// nothing given
			c.SetData(new Hashtable());
			// An empty Hashtable leaves the control with no way of giving the duration, which
			// fails.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void TenderOpeningControl_DateTimePlaceAndPersons()
		{
			var c = SampleGroups.Load<TenderOpeningControl>("TenderOpeningControl");
			SampleGroups.AssertRoundTrip(c, Data("Date", Day(35), "Time", "10:30",
				"Place", "гр. София, ул. Триадица № 6, зала 3", "YesNo", "1",
				"Person", "Участниците или техни упълномощени представители."));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			c.SetData(Data("Time", "25:30"));
			Assert.False(c.ValidateData());
			c.SetData(Data("Time", "10:30", "Date", Day(-1)));
			Assert.False(c.ValidateData());
			// persons named though none may attend
			c.SetData(Data("Date", Day(35), "YesNo", "0"));
			Assert.False(c.ValidateData());
			// persons hidden, with a yes/no field and its default: no yes/no is built, loaded or given back
			var hidden = SampleGroups.Load<TenderOpeningControl>("TenderOpeningControl",
				g => g.Replace("ShowPersonInfo", "HidePerson").Replace("<field Tag=\"YesNo\"", "<field Tag=\"YesNo\" DefValue=\"1\""));
			// In the hidden group "ShowPersonInfo" becomes "HidePerson" and the YesNo field gets
			// DefValue "1", yet YesNo "0" given in SetData neither appears in GetData nor fails
			// validation as it does in the visible control.
			hidden.SetData(Data("Date", Day(35), "Time", "10:30", "YesNo", "0"));
			Assert.False(hidden.GetData().ContainsKey("YesNo"));
			Assert.True(hidden.ValidateData());
		}

		[Fact]
		public void RecordControlV5_NumbersDatesAndPublishing()
		{
			var c = SampleGroups.Load<RecordControlV5>("RecordControlV5");
			SampleGroups.AssertRoundTrip(c, Data("Partide", "1234", "Subsidiary", "Регионално управление - Пловдив",
				"OutNum", "РД-09-123", "OutDate", Day(0), "Publish", "1", "ESender", "1", "ESDate", Day(0),
				"SubmitComment", "Обявлението се публикува и в ОВ на ЕС."));
			// Print gives 0 for this control while every other control here gives more.
			Assert.True(c.ValidateData());
			// the record block is the register's own data and is not printed with the notice
			Assert.Equal(0, SampleGroups.Print(c));

			// sent through the agency on another day than today
			c.SetData(Data("ESDate", Day(-2)));
			Assert.False(c.ValidateData());
			c.SetData(Data("ESDate", Day(0), "OutNum", ""));
			Assert.False(c.ValidateData());
			// Partide "123456" fails where the four digits of "1234" pass.
			c.SetData(Data("OutNum", "РД-09-123", "Partide", "123456"));
			Assert.False(c.ValidateData());
		}
	}
}
