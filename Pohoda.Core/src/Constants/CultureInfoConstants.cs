using System.Globalization;

namespace Pohoda.Core.Constants
{
    /// <summary>
    /// Cultures that texts are formatted or printed in regardless of the device language.
    /// </summary>
    public static class CultureInfoConstants
    {
        public static readonly CultureInfo EnglishCultureInfo = CultureInfo.GetCultureInfo("en");
    }
}
