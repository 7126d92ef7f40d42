using Ares.PCL;
using Xunit;

namespace Enterprise.Tests.AresPCL
{
    public class AresServiceTests
    {
        [Theory]
        [InlineData("25596641", true)]  // remainder 0 needs 1
        [InlineData("10000020", true)]  // remainder 1 needs 0
        [InlineData("10000011", true)]  // remainder 10 needs 1
        [InlineData("10000046", true)]  // remainder 5 needs 11 - 5
        [InlineData("25596642", false)] // wrong check digit
        [InlineData("2559664", false)]  // not eight characters
        [InlineData("2559664a", false)] // not a number
        [InlineData(null, false)]
        public void IsValidTaxId_FollowsTheCheckDigitRule(string taxId, bool expected)
        {
            Assert.Equal(expected, AresService.IsValidTaxId(taxId));
        }
    }
}
