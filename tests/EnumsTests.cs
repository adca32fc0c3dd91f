using TELVEVEL.Common;
using Xunit;

namespace TELVEVEL.Tests
{
	public class EnumsTests
	{
		[Fact]
		public void YesNoIsStoredAsOneAndZero()
		{
			Assert.Equal("1", ((int)YesNo.Yes).ToString());
			Assert.Equal("0", ((int)YesNo.No).ToString());
		}
	}
}
