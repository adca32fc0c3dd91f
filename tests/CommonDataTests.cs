/*
 * Tests the shared data behind the forms. One fact checks that CommonData.Instance.GetNom returns
 * a nomenclature table with Key and Value columns, gives each caller a fresh copy, and rejects an
 * unknown name. The other fact drives an MCPVPicker through its search box, found list and choice
 * button, finding each by control name.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NordaTro;
using TELVEVEL.Common;
using Xunit;

namespace TELVEVEL.Tests
{
	public class CommonDataTests
	{
		[Fact]
		public void GetNomGivesTheNomenclatureOfThatNameAndNamesAnUnknownOne()
		{
			DataTable vat = CommonData.Instance.GetNom("VAT");
			Assert.Equal(new[] { "0", "1" }, vat.Rows.Cast<DataRow>().Select(r => r["Key"].ToString()));
			Assert.Equal("Без ДДС", vat.Rows[0]["Value"]);
			// Each caller gets its own table: a row one list adds is not seen by the next.
			vat.Rows.Add(vat.NewRow());
			Assert.Equal(2, CommonData.Instance.GetNom("VAT").Rows.Count);

			// The message must name the missing nomenclature, so a failure tells which name was
			// asked for.
			ArgumentException e = Assert.Throws<ArgumentException>(() => CommonData.Instance.GetNom("NO_SUCH_NOM"));
			Assert.Contains("NO_SUCH_NOM", e.Message);
		}

		[Fact]
		public void MCPVPickerFindsACodeInTheCPVDataAndReturnsIt()
		{
			using (MCPVPicker picker = new MCPVPicker(""))
			{
				picker.Show();
				((TextBox)picker.Controls.Find("txtSearch", true)[0]).Text = "пътни работи";
				((Button)picker.Controls.Find("btnSearch", true)[0]).PerformClick();
				ListBox found = (ListBox)picker.Controls.Find("lbSearch", true)[0];
				Assert.Equal(new object[] { "45233140-2: Пътни работи" }, found.Items.Cast<object>());

				// A double click on the found code picks it.
				found.SelectedIndex = 0;
				// OnDoubleClick is protected, so the test calls it through reflection to raise
				// DoubleClick as a user's double click would.
				typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(found, new object[] { EventArgs.Empty });
				Assert.Equal(new object[] { "45233140-2: Пътни работи" }, picker.lbSelect.Items.Cast<object>());
				((Button)picker.Controls.Find("btnChoice", true)[0]).PerformClick();
				Assert.True(picker.isSelected);
			}
		}
	}
}
