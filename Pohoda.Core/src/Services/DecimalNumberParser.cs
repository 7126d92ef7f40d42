using Pohoda.Core.Util;
using System.Text.RegularExpressions;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DecimalNumberParser
    {
        /// <summary>
        /// Checks whether the number was input with acceptable number of decimal places.
        /// </summary>
        public bool HasMaxDecimalPlaceCount(string numberStr, int maxDecimalPlaceCount)
        {
            // Matches a '.' or ',' followed by at least max+1 digits. With max 2, "1,234" matches
            // and fails, while "1,23" passes.
            var decimalPlaceCaptureRegexStr = $@"^.*?[.,][0-9]{{{maxDecimalPlaceCount + 1},}}";

            // The pattern is anchored only at the start, so any later separator with too many
            // digits also fails the check.
            var match = Regex.Match(numberStr, decimalPlaceCaptureRegexStr);

            return !match.Success;
        }
    }
}
