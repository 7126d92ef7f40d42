/*
 * Builds a support email address by joining a fixed user name, chosen by the email type, with a
 * domain chosen by the current locale. GetVelsaraEmail picks the user name first, so an unknown
 * type throws before the locale is read; the domain helper then logs and throws for any locale
 * other than Czech or Slovak.
 */
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers.Enums;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Core.Providers
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class VelsaraEmailProvider
    {
        /// <summary>
        /// Each domain part already begins with the at sign, so it is appended directly to the user
        /// name.
        /// </summary>
        private const string CzEmailDomainPart = "@vendor-cz.example";
        private const string SkEmailDomainPart = "@vendor-sk.example";

        private const string Mpohoda = "mpohoda";
        private const string Hotline = "hotline";

        public string GetVelsaraEmail(VelsaraEmailTypeEnum urlType)
        {
            string emailUsernamePart;

            // Undefined enum values fall to default and throw.
            switch (urlType)
            {
                case VelsaraEmailTypeEnum.Mpohoda:
                    emailUsernamePart = Mpohoda;
                    break;

                case VelsaraEmailTypeEnum.Hotline:
                    emailUsernamePart = Hotline;
                    break;

                default:
                    throw new Exception("Unknown velsara email type.");
            }

            // Example: Hotline with a Slovak locale gives "hotline" + "@vendor-sk.example" =
            // hotline@vendor-sk.example.
            return emailUsernamePart + GetLocalizedEmailDomainPart();
        }

        /// <summary>
        /// Only Czech and Slovak locales are supported; any other locale is logged and throws.
        /// </summary>
        private string GetLocalizedEmailDomainPart()
        {
            // Czech is checked first and wins if both locale flags are set.
            if (ApplicationLocale.IsCzech)
            {
                return CzEmailDomainPart;
            }
            else if (ApplicationLocale.IsSlovak)
            {
                return SkEmailDomainPart;
            }
            else
            {
                // Logged before throwing, so the failure is recorded even if the caller catches
                // the exception.
                LogProvider.ErrorLog.LogError(LoggedError.Create("Unsupported localization.",
                                                                 $"VelsaraEmailProvider.GetLocalizedEmailDomainPart()"));
                throw new ArgumentException("VelsaraEmailProvider.GetLocalizedEmailDomainPart() - unsupported localization.");
            }
        }
    }
}
