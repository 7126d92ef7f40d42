using Pohoda.Core.Constants;

namespace Pohoda.Core.Util
{
    /// <summary>
    /// Both checks read the locale from AppInfo.Instance, so they resolve it on first use.
    /// </summary>
    public static class ApplicationLocale
    {
        /// <summary>
        /// Quick check whether application uses czech locale
        /// </summary>
        public static bool IsCzech
        {
            get { return AppInfo.Instance.ApplicationLocale == ApplicationLocaleEnum.Czech; }
        }

        /// <summary>
        /// Quick check whether application uses slovak locale
        /// </summary>
        public static bool IsSlovak
        {
            get { return AppInfo.Instance.ApplicationLocale == ApplicationLocaleEnum.Slovak; }
        }
    }
}
