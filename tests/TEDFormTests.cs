/*
 * Tests TEDForm as a whole, using forms written to temporary definition files. The forms are built
 * from text groups, a set of sections, yes/no and date groups. Sections are added through the
 * set's own add button, and stored sections are reopened through FocusGroup or a double click in
 * the set's list. The tests cover validation across sections, saving with GetXml and loading with
 * LoadFromFED, and enabling groups by rule. Print preview and page layout are checked by drawing
 * into bitmaps.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NordaTro;
using TELVEVEL.Common;
using TELVEVEL.TED.Forms;
using TELVEVEL.TED.Interface;
using Xunit;

namespace TELVEVEL.Tests
{
	/// <summary>
	/// All tests build forms with the ID F1. The data-refusal test depends on that ID.
	/// </summary>
	public class TEDFormTests
	{
		/// <summary>
		/// {0} is the group ID, reused in the group name, title and field name; {1} is the field's
		/// Optional value.
		/// </summary>
		private const string Text = "<group Type=\"TextControl\" ID=\"{0}\" GroupName=\"{0}\"><property Name=\"Title\" Value=\"Заглавие {0}\"/><field Tag=\"Content\" Name=\"Поле {0}\" Optional=\"{1}\"/></group>";

		private static string Group(string id, bool optional)
		{
			return string.Format(Text, id, optional ? "true" : "false");
		}

		/// <summary>
		/// The form F1 with the sections given, loaded from a definition file.
		/// </summary>
		private static TEDForm LoadForm(string body)
		{
			// A new GUID in the file name gives each form its own temporary file.
			string path = Path.Combine(Path.GetTempPath(), "tedform_" + Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(path, "<form ID=\"F1\">" + body + "</form>");
			TEDForm form = new TEDForm();
			Assert.True(form.LoadFromFile(path));
			File.Delete(path);
			return form;
		}

		/// <summary>
		/// Section S1 (groups A, B) and the set SET (Min 3) of sections of type T (groups N, M; N
		/// numbered by the set).
		/// </summary>
		private static string SetForm()
		{
			// The template's button is named after its Type "T", which AddSection looks for.
			// Increment makes the set write each new section's number into N's Content. Selector
			// names M's Content.
			return "<section ID=\"S1\" Label=\"Раздел 1\">" + Group("A", false) + Group("B", true) + "</section>"
				+ "<sectionSet ID=\"SET\" Label=\"Позиции\" Min=\"3\">"
				+ "<template Type=\"T\" ID=\"T\" Label=\"Позиция\" ShortName=\"позиция\" Selector=\"M/Content\" Increment=\"N/Content\">"
				+ Group("N", false) + Group("M", false) + "</template></sectionSet>";
		}

		private static void Set(TEDForm form, string id, string value)
		{
			Hashtable ht = new Hashtable();
			ht["Content"] = value;
			// Set replaces the group's data with a table holding only Content.
			SampleGroups.Find<BaseControl>(form, id).SetData(ht);
		}

		private static void AddSection(TEDForm form)
		{
			// The add button sits one level below the set, inside one of its child controls, so
			// the search goes through the children of children.
			SectionSetControl set = SampleGroups.Find<SectionSetControl>(form, "SET");
			foreach (Control c in set.Controls)
				foreach (Control b in c.Controls)
					if (b is Button && b.Name == "T")
					{
						((Button)b).PerformClick();
						return;
					}
			// The test fails here if the set has no button named after the template type.
			Assert.Fail("no add button");
		}

		[Fact]
		public void SectionSetAddsOpensStoresAndValidatesMin()
		{
			TEDForm form = LoadForm(SetForm());
			SectionSetControl set = SampleGroups.Find<SectionSetControl>(form, "SET");

			// Adding opens the new section below the set, numbered by the set.
			AddSection(form);
			// The first section added gets N = "1" from the set.
			Assert.Equal("1", SampleGroups.Find<BaseControl>(form, "N").GetData()["Content"]);
			Set(form, "M", "Първа");
			// Adding the second one stores the first.
			AddSection(form);
			Assert.Equal("2", SampleGroups.Find<BaseControl>(form, "N").GetData()["Content"]);
			// SetSections holds a SectionInfo for each stored section. GroupsData maps a group ID
			// to that group's data table.
			SectionInfo first = (SectionInfo)set.SetSections[0];
			Assert.Equal("Първа", ((Hashtable)first.GroupsData["M"])["Content"]);
			Assert.Equal(SectionSaveStatus.Saved, first.SaveStatus);

			// Validation: two sections under Min 3, the second section's M empty, S1's A empty.
			Set(form, "A", "Възложител");
			ArrayList errors;
			Assert.False(form.Validate(out errors));
			// A was filled just before, so only two errors remain: the set is under its Min of 3,
			// and the second section's M is empty. The Min error comes first and names the set as
			// its group.
			Assert.Equal(2, errors.Count);
			TEDErrorData min = (TEDErrorData)errors[0];
			Assert.Equal("SET", min.GroupID);
			Assert.Equal("SET", min.SectionSetID);
			TEDErrorData m = (TEDErrorData)errors[1];
			SectionInfo second = (SectionInfo)set.SetSections[1];
			Assert.Equal(new string[] { "M", "SET", second.ID }, new string[] { m.GroupID, m.SectionSetID, m.SectionID });
			Assert.Equal(SectionValidationStatus.Error, second.GetValidationStatus());
			Assert.Equal(SectionValidationStatus.Valid, first.GetValidationStatus());

			// Focusing an error of a stored section opens it, filled from the set's data.
			ArrayList one;
			// The first section is valid when checked on its own.
			Assert.True(form.ValidateSection(first.ID, out one));
			// An error built by hand for M in the first section opens that section again, filled
			// from the set's stored data.
			form.FocusGroup(new TEDErrorData("M", "SET", first.ID, null, ""));
			Assert.Equal("Първа", SampleGroups.Find<BaseControl>(form, "M").GetData()["Content"]);
			// Focusing the second section's error opens it, with its M still empty.
			form.FocusGroup(m);
			Assert.Equal("", SampleGroups.Find<BaseControl>(form, "M").GetData()["Content"]);
			Set(form, "M", "Втора");

			AddSection(form);
			Set(form, "M", "Трета");
			// Three filled sections meet the Min of 3, so the whole form validates.
			Assert.True(form.Validate(out errors));

			// A referred section not saved yet has no name in the selector; the set still validates.
			set.AddSectionReference(new SectionInfo("R1", "T", "Позиция", "позиция", SectionValidationStatus.Unknown, null, null, null));
			// A referred section with no stored data must not make the set invalid.
			Assert.True(set.ValidateData());
		}

		[Fact]
		public void SectionSetSelectsTheOpenedSectionAndDeletesIt()
		{
			TEDForm form = LoadForm(SetForm());
			SectionSetControl set = SampleGroups.Find<SectionSetControl>(form, "SET");
			foreach (string name in new string[] { "Първа", "Втора", "Трета" })
			{
				AddSection(form);
				Set(form, "M", name);
			}
			// The ListView and the delete button are direct children of the set. delete ends up as
			// the last Button among those children.
			ListView list = null;
			Button delete = null;
			foreach (Control c in set.Controls)
			{
				if (c is ListView)
					list = (ListView)c;
				if (c is Button)
					delete = (Button)c;
			}

			// The third is open; a double click on the first opens the first and selects it.
			Open(list, 0);
			Assert.Equal("Първа", SampleGroups.Find<BaseControl>(form, "M").GetData()["Content"]);
			// The double click also selects the first row; each row is a SectionItem carrying the
			// section's ID.
			Assert.Equal(((SectionInfo)set.SetSections[0]).ID, ((SectionItem)list.SelectedItems[0]).ID);
			// These are the IDs of the second and third sections, which remain after the first is
			// deleted.
			string[] left = { ((SectionInfo)set.SetSections[1]).ID, ((SectionInfo)set.SetSections[2]).ID };
			Delete(delete);
			// The two remaining sections keep their order in SetSections.
			Assert.Equal(left, new string[] { ((SectionInfo)set.SetSections[0]).ID, ((SectionInfo)set.SetSections[1]).ID });
			// The deleted section was the open one, so no M control is left in the form.
			Assert.Null(SampleGroups.Find<BaseControl>(form, "M"));

			// The last opened, the first deleted: the list selects the open one again.
			Open(list, 1);
			// The row of left[0] is selected while the section of left[1] is open.
			list.Items[0].Selected = true;
			Delete(delete);
			Application.DoEvents();
			// DoEvents runs the pending window messages, so the list's selection change is done
			// before the check.
			Assert.Equal(left[1], ((SectionItem)list.SelectedItems[0]).ID);
		}

		/// <summary>
		/// A double click on the row, as the user opens a section.
		/// </summary>
		private static void Open(ListView list, int row)
		{
			// Selecting the row first gives the double click a section to open.
			list.Items[row].Selected = true;
			typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
		}

		/// <summary>
		/// The delete button, its confirmation answered with Yes.
		/// </summary>
		private static void Delete(Button delete)
		{
			// A Windows Forms timer ticks through the message loop. The modal confirmation pumps
			// that loop while PerformClick waits, so the tick runs inside the dialog and answers
			// it.
			Timer yes = new Timer();
			yes.Interval = 100;
			yes.Tick += delegate
			{
				// The first modal form found is taken as the confirmation.
				foreach (Form f in Application.OpenForms)
					if (f.Modal)
					{
						// The timer is stopped before answering, so it cannot tick again into
						// another dialog.
						yes.Stop();
						f.DialogResult = DialogResult.Yes;
						return;
					}
			};
			yes.Start();
			delete.PerformClick();
			// PerformClick has returned by now, so the timer is no longer needed.
			yes.Dispose();
		}

		[Fact]
		public void TextsWithMarkupCharactersOpenAgainAndUnreadableDataIsRefused()
		{
			// The CriteriaControlV5 group has HasCriteriaCheck set, and the test feeds it criteria
			// with types and weights.
			string body = "<section ID=\"S1\" Label=\"Раздел 1\"><group Type=\"CriteriaControlV5\" ID=\"C\"><property Name=\"HasCriteriaCheck\" Value=\"1\"/></group></section>";
			TEDForm form = LoadForm(body);
			Hashtable criteria = new Hashtable();
			// The criterion's name holds a raw < and &. Both must survive saving with GetXml and
			// loading again.
			criteria["_award_criteria"] = "<award value=\"1\" /><weights><criteria type=\"1\"><name>Срок < 30 дни & повече</name><weight>40</weight></criteria></weights>";
			SampleGroups.Find<BaseControl>(form, "C").SetData(criteria);
			string xml = form.GetXml();

			TEDForm copy = LoadForm(body);
			// LoadFromFED returns whether the data was taken.
			Assert.True(copy.LoadFromFED(xml));
			// The loaded control must give back exactly the string that was set.
			Assert.Equal(criteria["_award_criteria"], SampleGroups.Find<BaseControl>(copy, "C").GetData()["_award_criteria"]);

			// a criterion of no type: the control can't read it
			Assert.False(LoadForm(body).LoadFromFED(xml.Replace("type=\"1\"", "type=\"x\"")));
		}

		[Fact]
		public void PrintPreviewShowsThePagesEachTime()
		{
			// MainForm gets the sample form's full path.
			MainForm main = new MainForm(Path.GetFullPath(SampleGroups.SamplePath()));
			// The preview is created twice, so the pages must appear again on the second creation.
			for (int i = 0; i < 2; i++)
				using (PrintPreviewDialog dlg = main.CreatePrintPreview())
				using (Bitmap bmp = new Bitmap(400, 400))
				{
					PrintPreviewControl preview = dlg.PrintPreviewControl;
					preview.Size = bmp.Size;
					// The preview control is drawn at the bitmap's size, so the whole bitmap shows
					// it.
					preview.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
					// the pages are white on the grey of the preview
					int white = 0;
					// Every 4th pixel in each direction is sampled: 100 × 100 = 10000 samples for
					// a 400 × 400 bitmap.
					for (int x = 0; x < bmp.Width; x += 4)
						for (int y = 0; y < bmp.Height; y += 4)
							if (bmp.GetPixel(x, y).ToArgb() == Color.White.ToArgb())
								white++;
					// More than 1000 white samples means over a tenth of the view shows page.
					Assert.True(white > 1000);
				}
			main.Dispose();
		}

		[Fact]
		public void GetXmlAndLoadFromFEDRoundTrip()
		{
			TEDForm form = LoadForm(SetForm());
			// The text holds markup characters, which must come back unchanged after loading.
			Set(form, "A", "Възложител <&>");
			AddSection(form);
			Set(form, "M", "Позиция едно");
			AddSection(form);
			Set(form, "M", "Позиция две");
			string xml = form.GetXml();
			// The saved XML carries the form's SourceDocID.
			Assert.Contains("SourceDocID=\"" + form.SourceDocID + "\"", xml);

			TEDForm copy = LoadForm(SetForm());
			// Each newly loaded form gets its own SourceDocID.
			Assert.NotEqual(form.SourceDocID, copy.SourceDocID);
			Assert.True(copy.LoadFromFED(xml));
			// The XML is equal after loading, which shows the copy took over the SourceDocID from
			// the data as well as the values.
			Assert.Equal(xml, copy.GetXml());
			Assert.Equal("Възложител <&>", SampleGroups.Find<BaseControl>(copy, "A").GetData()["Content"]);
			// Both sections of the set are restored.
			Assert.Equal(2, SampleGroups.Find<SectionSetControl>(copy, "SET").SetSections.Count);

			// Data of another form is refused.
			Assert.False(copy.LoadFromFED(xml.Replace("ID=\"F1\"", "ID=\"F2\"")));
		}

		[Fact]
		public void GetFormDataAndValidateErrorData()
		{
			// The date field is optional, and DateLimit is set to 1.
			TEDForm form = LoadForm("<section ID=\"S1\" Label=\"Раздел 1\">" + Group("A", false) + Group("B", true) + "</section>"
				+ "<section ID=\"S2\" Label=\"Раздел 2\"><group Type=\"DateTimeControl\" ID=\"D\"><property Name=\"Title\" Value=\"Дата\"/><property Name=\"DateLimit\" Value=\"1\"/>"
				+ "<field Tag=\"Date\" Name=\"Дата\" Optional=\"true\"/></group></section>");
			Set(form, "B", "Б");

			// GetFormData gives one entry per group, in definition order (A, B, D), so data[1] is
			// B.
			ArrayList data = form.GetFormData();
			Assert.Equal(3, data.Count);
			FEDData b = (FEDData)data[1];
			Assert.Equal(new string[] { "B", "S1", "Б" }, new string[] { b.GroupID, b.SectionID, (string)b.Values["Content"] });

			// A required field left empty is an error; a date after 1 March only warns.
			Hashtable date = new Hashtable();
			// The date is formatted with the resource date format in the invariant culture, the
			// form the control reads.
			date["Date"] = new DateTime(2020, 6, 15).ToString(TELVEVEL.Common.Resources.ResMan.GetString("DateFormat"), System.Globalization.CultureInfo.InvariantCulture);
			SampleGroups.Find<BaseControl>(form, "D").SetData(date);
			ArrayList errors;
			// A is required and empty, which gives an error; the date gives a warning.
			Assert.False(form.Validate(out errors));
			Assert.Equal(2, errors.Count);
			TEDErrorData a = (TEDErrorData)errors[0];
			// Level is compared as the int value of ErrorLevel.
			Assert.Equal(new object[] { "A", "S1", (int)TEDErrorData.ErrorLevel.Error }, new object[] { a.GroupID, a.SectionID, a.Level });
			// The message names the field by its Name attribute.
			Assert.Contains("Поле A", a.Message);
			TEDErrorData d = (TEDErrorData)errors[1];
			Assert.Equal(new object[] { "D", "S2", (int)TEDErrorData.ErrorLevel.Warning }, new object[] { d.GroupID, d.SectionID, d.Level });

			// With only the warning left the form is valid.
			Set(form, "A", "А");
			// With A filled, section S1 validates.
			Assert.True(form.ValidateSection("S1", out errors));
			Assert.True(form.Validate(out errors));
			// Validate passes, but its list still holds the warning as its single entry.
			Assert.Single(errors);
		}

		[Fact]
		public void EnableIfFollowsTheNamedField()
		{
			// Group T is enabled only when Y's YesNo field is "1".
			TEDForm form = LoadForm("<section ID=\"S1\" Label=\"Раздел 1\"><group Type=\"YesNoControl\" ID=\"Y\"><property Name=\"DisableGroups\" Value=\"1\"/>"
				+ "<field Tag=\"YesNo\" Name=\"Да/Не\"/></group>"
				+ "<group Type=\"TextControl\" ID=\"T\" EnableIf=\"Y/YesNo=1\"><field Tag=\"Content\" Name=\"Текст\" Optional=\"true\"/></group></section>");
			BaseControl t = SampleGroups.Find<BaseControl>(form, "T");
			ArrayList enable, disable;
			// Before any answer, GetDisableGroups lists T as a group to disable, and T is
			// disabled.
			form.GetDisableGroups(out enable, out disable);
			Assert.Equal(new object[] { "T" }, disable.ToArray());
			Assert.False(t.Enabled);

			Hashtable yes = new Hashtable();
			yes["YesNo"] = "1";
			SampleGroups.Find<BaseControl>(form, "Y").SetData(yes);
			// After YesNo is set to "1", GetDisableGroups is called again before Enabled is
			// checked. T is now listed as a group to enable.
			form.GetDisableGroups(out enable, out disable);
			Assert.Equal(new object[] { "T" }, enable.ToArray());
			Assert.True(t.Enabled);
		}

		[Fact]
		public void PrintLaysOutPagesWholeControls()
		{
			// There are eight optional groups, each filled below so that each prints its text.
			string groups = "";
			for (int i = 0; i < 8; i++)
				groups += Group("G" + i, true);
			TEDForm form = LoadForm("<section ID=\"S1\" Label=\"Раздел 1\">" + groups + "</section>");
			for (int i = 0; i < 8; i++)
				Set(form, "G" + i, "Текст " + i);

			using (Bitmap bmp = new Bitmap(800, 1200))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				// The page holds the title and a few controls; the rest go whole to page two.
				Rectangle bounds = new Rectangle(50, 50, 700, 0);
				// StartPrint comes before the measuring prints below.
				form.StartPrint();
				// S1 and G0 are printed once only to read their printed heights.
				SampleGroups.Find<BaseControl>(form, "S1").Print(g, new Point(0, 0), 700, 1000, 0);
				int title = SampleGroups.Find<BaseControl>(form, "S1").PrintedHeight;
				SampleGroups.Find<BaseControl>(form, "G0").Print(g, new Point(0, 0), 700, 1000, 0);
				int group = SampleGroups.Find<BaseControl>(form, "G0").PrintedHeight;
				// The page takes the title plus five and a half groups. With a title of 30 and a
				// group height of 40, for example, that is 30 + 200 + 20 = 250. Five groups fit,
				// and the sixth does not fit whole, so it moves to page two.
				bounds.Height = title + 5 * group + group / 2;

				// The first page is expected to return true and the second false, so the eight
				// groups end on the second page.
				Assert.True(form.PrintPage(g, bounds));
				Assert.False(form.PrintPage(g, bounds));
				form.EndPrint();
			}
		}
	}
}
