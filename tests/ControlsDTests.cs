/*
 * Checks the section B4 controls, each loaded from its group in the sample form. The tests follow
 * one pattern: round-trip a data table, expect ValidateData to pass, print, then change a key or
 * two and expect validation to fail. Dates are built with Day relative to today, so the rules for
 * past and future dates hold on any run. PrintsWithinItsWidth adds a pixel check that nothing is
 * drawn right of the print width.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using NordaTro;
using Xunit;
using static TELVEVEL.Tests.SampleGroups;

namespace TELVEVEL.Tests
{
	/// <summary>
	/// The controls of the sample's section B4, each loaded from its group as the program loads it.
	/// </summary>
	public class ControlsDTests
	{
		/// <summary>
		/// True when printing the control at (40, 40) with a width of 740 leaves everything right
		/// of its border blank.
		/// </summary>
		private static bool PrintsWithinItsWidth(BaseControl c)
		{
			// The page-sized bitmap and the print position match those used by SampleGroups.Print.
			using (Bitmap bmp = new Bitmap(827, 1169))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					// The bitmap is cleared to white first, so any pixel the control draws shows
					// up as a non-white value.
					g.Clear(Color.White);
					// Printing fills in PrintedHeight, which bounds the rows checked below.
					c.Print(g, new Point(40, 40), 740, 1000, 0);
				}
				// The scan starts 2 pixels past the right border (40 + 740 = 780, so from x = 782)
				// and runs to the bitmap's edge at 827. It covers rows from the top down to 40 +
				// PrintedHeight.
				for (int x = 40 + 740 + 2; x < bmp.Width; x++)
					for (int y = 0; y < 40 + c.PrintedHeight; y++)
						if (bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
							return false;
				// Reaching here means no drawn pixel was found in the scanned strip.
				return true;
			}
		}

		[Fact]
		public void TopTextControlV3_LoadsAndPrintsTheHeading()
		{
			var c = SampleGroups.Load<TopTextControlV3>("TopTextControlV3");
			Assert.True(c.CtrlHeight > 0);
			Assert.True(c.ValidateData());
			// the five text rows are printed beside the logo
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void ProcTypeControl_TypeWithItsJustification()
		{
			// A newly loaded control with no data set has no type and must fail.
			var c = SampleGroups.Load<ProcTypeControl>("ProcTypeControl");
			// no type chosen
			Assert.False(c.ValidateData());
			SampleGroups.AssertRoundTrip(c, Data("ProcType", "3", "Justification", "Спешност, наложена от непредвидими обстоятелства"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// an accelerated procedure needs its justification
			c.SetData(Data("ProcType", "3", "Justification", ""));
			// Type 3 is set again with an empty justification, which must fail.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void CriteriaControl_CriteriaWithWeights()
		{
			var c = SampleGroups.Load<CriteriaControl>("CriteriaControl");
			// The two weights, 60 and 40, add up to 100.
			SampleGroups.AssertRoundTrip(c, Data("_award_criteria",
				"<low_price value=\"2\" /><criteria value=\"1\" /><weights>"
				+ "<award criteria=\"Предложена цена\" weight=\"60\" />"
				+ "<award criteria=\"Срок за изпълнение\" weight=\"40\" /></weights>"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a weight that is not a whole number
			c = SampleGroups.Load<CriteriaControl>("CriteriaControl");
			// A newly loaded control is used so that the weights from the round trip above cannot
			// remain.
			c.SetData(Data("_award_criteria",
				"<low_price value=\"2\" /><criteria value=\"1\" /><weights><award criteria=\"Предложена цена\" weight=\"шестдесет\" /></weights>"));
			// A weight written in words instead of digits must fail.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void ContestControl_RestrictedContestWithARange()
		{
			var c = SampleGroups.Load<ContestControl>("ContestControl");
			// Contest 2 is given a range from 5 to 12 and no single number.
			SampleGroups.AssertRoundTrip(c, Data("Contest", "2", "Number", "", "MinNumber", "5", "MaxNumber", "12"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// the minimum must stay below the maximum
			c.SetData(Data("MinNumber", "12", "MaxNumber", "5"));
			// The values are swapped, so the minimum of 12 lies above the maximum of 5.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void DelayControl_DelayInMonthsWithItsReasons()
		{
			var c = SampleGroups.Load<DelayControl>("DelayControl");
			SampleGroups.AssertRoundTrip(c, Data("YesNo", "1", "Months", "2", "Days", "", "Content", "Забавени доставки на основните материали от производителя"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// months or days, not both
			c.SetData(Data("Days", "15"));
			// Days is set to 15 while Months still holds 2 from the round trip.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void IITextControl_TwoTexts()
		{
			var c = SampleGroups.Load<IITextControl>("IITextControl");
			SampleGroups.AssertRoundTrip(c, Data(
				"Text1", "Комисия за защита на конкуренцията, бул. \"Витоша\" № 18, 1000 София",
				"Text2", "Жалба може да се подаде в 10-дневен срок от решението"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// the first text is required
			c.SetData(Data("Text1", " "));
			// A single space counts as missing, so whitespace alone does not satisfy the first
			// text.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void IIYesNoControl_TwoAnswers()
		{
			var c = SampleGroups.Load<IIYesNoControl>("IIYesNoControl");
			// both answers are required
			Assert.False(c.ValidateData());
			// Each answer is given, one "1" and one "0".
			SampleGroups.AssertRoundTrip(c, Data("YesNo1", "1", "YesNo2", "0"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
		}

		[Fact]
		public void NumberDateControl_PreviousPublication()
		{
			var c = SampleGroups.Load<NumberDateControl>("NumberDateControl");
			// Day(-30) gives the date 30 days before today in dd/MM/yyyy, so it always lies in the
			// past.
			SampleGroups.AssertRoundTrip(c, Data("YesNo", "1", "Number", "123456", "Year", "2025", "Date", Day(-30)));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);
			// the yes/no group stays inside the border
			Assert.True(PrintsWithinItsWidth(c));

			// the publication cannot lie ahead
			c.SetData(Data("Date", Day(10)));
			// Day(10) puts the date 10 days ahead of today.
			Assert.False(c.ValidateData());
			// a number needs its year
			c.SetData(Data("Date", Day(-30), "Year", ""));
			// The date is back in the past, and only the year is emptied while Number still holds
			// 123456.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void OptionsControl_OptionsAndRenewals()
		{
			var c = SampleGroups.Load<OptionsControl>("OptionsControl");
			SampleGroups.AssertRoundTrip(c, Data("YesNo", "1",
				"Description", "Възможност за увеличаване на количествата с до 20 %",
				"Months", "12", "Days", "", "Number", "", "MinNumber", "1", "MaxNumber", "3",
				"RenMonths", "", "RenDays", "180"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a range of renewals needs both of its ends
			c.SetData(Data("MaxNumber", ""));
			// MinNumber still holds 1 while MaxNumber is emptied.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void PriceControl_PriceWithCurrency()
		{
			var c = SampleGroups.Load<PriceControl>("PriceControl");
			// The price uses a dot as decimal separator.
			SampleGroups.AssertRoundTrip(c, Data("Price", "25.50", "PriceCurr", "BGN"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a price that is not a number
			c.SetData(Data("Price", "25,50 лв."));
			// A comma decimal separator followed by currency text must fail.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void RadioControl_LotsWithTheirNumber()
		{
			var c = SampleGroups.Load<RadioControl>("RadioControl");
			// the choice with its own text
			SampleGroups.AssertRoundTrip(c, Data("YesNo", "1", "RadioGroup", "2^3"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// "yes" needs a choice
			c.SetData(Data("RadioGroup", ""));
			// YesNo is still "1" from above, and the choice is emptied.
			Assert.False(c.ValidateData());
			// a yes/no alone, with no radio group
			var yesNo = SampleGroups.Load<RadioControl>("RadioControl", g => System.Text.RegularExpressions.Regex.Replace(g, "<field Tag=\"RadioGroup\"[^>]*/>", ""));
			yesNo.SetData(Data("YesNo", "1"));
			// Without a radio group, "yes" alone is valid, unlike the case just above.
			Assert.True(yesNo.ValidateData());
		}

		[Fact]
		public void RecordControl_RecordsAndRegisterNumber()
		{
			var c = SampleGroups.Load<RecordControl>("RecordControl");
			SampleGroups.AssertRoundTrip(c, Data("Partide", "1234", "Subsidiary", "Областна дирекция Пловдив",
				"OutNum", "РД-09-115", "OutDate", Day(-2), "Number1", "01234", "Number2", "2026", "Number3", "0007",
				"Publish", "1", "ESDate", Day(-1), "ESender", "0", "SubmitComment", "Изпраща се за публикуване"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a register number in part
			c.SetData(Data("Number3", ""));
			// Only the third part of the register number is emptied; the first two keep their
			// values.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void SpecificationsControl_PaidDocuments()
		{
			var c = SampleGroups.Load<SpecificationsControl>("SpecificationsControl");
			// Day(20) puts the date 20 days ahead of today.
			SampleGroups.AssertRoundTrip(c, Data("Date", Day(20), "Time", "17:30", "YesNo", "1",
				"Price", "30", "PriceCurr", "BGN", "Conditions", "По банков път или в брой в касата на възложителя"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// not a time of day
			c.SetData(Data("Time", "25:30"));
			// An hour of 25 is not a valid time of day.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void SubcontractingControl_ShareRange()
		{
			var c = SampleGroups.Load<SubcontractingControl>("SubcontractingControl");
			// (the boxes come back in the list's own order)
			SampleGroups.AssertRoundTrip(c, Data("_box_values",
				"<checked key=\"21\">10</checked><checked key=\"22\">30</checked><checked key=\"2\"></checked>"));
			// The round trip returned the boxes in the list's own order, as the comment above
			// says.
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// the minimum share must stay below the maximum
			c.SetData(Data("_box_values", "<checked key=\"2\"></checked><checked key=\"21\">30</checked><checked key=\"22\">30</checked>"));
			// Both shares are 30, so equal ends must also fail, not only a minimum above the
			// maximum.
			Assert.False(c.ValidateData());
			// a share without the range chosen
			c.SetData(Data("_box_values", "<checked key=\"21\">10</checked>"));
			// Here key 2 is absent and only key 21 carries a share.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void SubcontractorsControl_SubcontractorsWithShares()
		{
			var c = SampleGroups.Load<SubcontractorsControl>("SubcontractorsControl");
			SampleGroups.AssertRoundTrip(c, Data("_subcontractors", "<subcontractors YesNo=\"1\">"
				+ "<contractor name=\"Строймонтаж ЕООД\" activity=\"Електромонтажни работи\" percent=\"15\" />"
				+ "<contractor name=\"Инсталации АД\" activity=\"ВиК инсталации\" percent=\"12.5\" /></subcontractors>"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a row deleted and a new one added: the new, empty row is reported
			Raise(c.Controls.Find("btnDelete", true)[0], "OnClick");
			Raise(c.Controls.Find("btnAdd", true)[0], "OnClick");
			// Errors keeps only error-type messages. The expected text is read from the resources,
			// so the test does not depend on its wording.
			Assert.Contains(TELVEVEL.Common.Resources.ResMan.GetString("errCtrlSubcontractorsAll"), Errors(c));

			// a share above 100 %
			c = SampleGroups.Load<SubcontractorsControl>("SubcontractorsControl");
			// A newly loaded control gets a single contractor with a percent of 150.
			c.SetData(Data("_subcontractors", "<subcontractors YesNo=\"1\"><contractor name=\"Строймонтаж ЕООД\" activity=\"Електромонтажни работи\" percent=\"150\" /></subcontractors>"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void TenderOpeningControlV5_OpeningDateTimeAndPlace()
		{
			var c = SampleGroups.Load<TenderOpeningControlV5>("TenderOpeningControlV5");
			// Day(30) puts the opening 30 days ahead of today.
			SampleGroups.AssertRoundTrip(c, Data("Date", Day(30), "Time", "10:00",
				"Place", "Заседателна зала, ет. 3, гр. София, ул. \"Раковски\" № 1", "Person", "Отварянето е публично"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// the opening cannot lie in the past
			c.SetData(Data("Date", Day(-1)));
			// Day(-1) is yesterday.
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void TextsCorrectionControl_OldAndNewText()
		{
			var c = SampleGroups.Load<TextsCorrectionControl>("TextsCorrectionControl");
			SampleGroups.AssertRoundTrip(c, Data("_text_corrections", "<correction key=\"1\"><title>IV.2.2) Срок за получаване на оферти</title>"
				+ "<old_value>15/01/2027</old_value><new_value>29/01/2027</new_value></correction>"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// a correction without its new text
			c = SampleGroups.Load<TextsCorrectionControl>("TextsCorrectionControl");
			// A newly loaded control gets a correction whose new_value element is empty.
			c.SetData(Data("_text_corrections", "<correction key=\"1\"><title>IV.2.2) Срок за получаване на оферти</title>"
				+ "<old_value>15/01/2027</old_value><new_value></new_value></correction>"));
			Assert.False(c.ValidateData());
		}

		[Fact]
		public void TotalValueControl_RangeOfOffers()
		{
			var c = SampleGroups.Load<TotalValueControl>("TotalValueControl");
			// The lowest offer carries a decimal part, and the Value key is left empty.
			SampleGroups.AssertRoundTrip(c, Data("InitialValue", "250000", "Value", "", "OfferLow", "180000.50",
				"OfferHigh", "240000", "Currency", "BGN", "Publish", "1"));
			Assert.True(c.ValidateData());
			Assert.True(SampleGroups.Print(c) > 0);

			// the lowest offer above the highest
			c.SetData(Data("OfferLow", "260000"));
			// A lowest offer of 260000 now lies above the highest offer of 240000.
			Assert.False(c.ValidateData());
		}
	}
}
