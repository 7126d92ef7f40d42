// Stand-in for Mono.Android's Java.Util.Locale, over .NET's cultures.
using System.Globalization;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/Locale", DoNotGenerateAcw = true)]
    public sealed class Locale : Java.Lang.Object
    {
        /// <summary>
        /// Both are kept as given; Java's constructors lowercase the language and uppercase the
        /// country.
        /// </summary>
        public Locale(string language) { Language = language; }
        public Locale(string language, string country) { Language = language; Country = country; }

        public static Locale Default => new Locale(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, new RegionInfo(CultureInfo.CurrentCulture.Name == "" ? "US" : CultureInfo.CurrentCulture.Name).TwoLetterISORegionName);

        public string Language { get; }
        public string Country { get; }

        public override string ToString() => string.IsNullOrEmpty(Country) ? Language : Language + "_" + Country;
    }
}
