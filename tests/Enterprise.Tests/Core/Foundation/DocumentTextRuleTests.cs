/*
 * Checks the 240-character limit on a sale voucher's Text for strings of 238 to 241 letters split
 * by a line break.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Documents;
using Xunit;

namespace Enterprise.Tests.Core.Foundation
{
    public class DocumentTextRuleTests
    {
        [Theory]
        [InlineData(238, "\r\n", true)]
        [InlineData(238, "\n", true)]
        [InlineData(239, "\n", false)]
        [InlineData(241, "", false)]
        public void ASaleVouchersTextHoldsAt240Characters_EachBareLineFeedCountingAsTwo(int letters, string lineBreak, bool isValid)
        {
            var voucher = new SaleVoucher();
            // The break sits in the middle, e.g. 119 letters, "\n", then 120 for 239; with a bare
            // "\n" counted as two, 238 + 2 = 240 passes and 239 + 2 = 241 fails.
            var text = new string('a', letters / 2) + lineBreak + new string('a', letters - letters / 2);
            var results = new List<ValidationResult>();

            Assert.Equal(isValid, Validator.TryValidateProperty(text, new ValidationContext(voucher) { MemberName = nameof(SaleVoucher.Text) }, results));
        }
    }
}
