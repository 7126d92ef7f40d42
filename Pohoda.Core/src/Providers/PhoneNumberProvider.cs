/*
 * Returns the customer support phone number for the current locale. GetPhoneNumber accepts only
 * the customer support type and passes it to the private helper, which reads ApplicationLocale on
 * each call to pick the Czech or Slovak number.
 */
using Pohoda.Core.Constants;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers.Enums;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Core.Providers
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class PhoneNumberProvider
    {
        private const string CzCustomerSupportPhoneNumber = "+420 555 000 111";
        private const string SkCustomerSupportPhoneNumber = "+421 2 55 000 111";

        /// <summary>
        /// Only customer support is known; any other value throws.
        /// </summary>
        public string GetPhoneNumber(PhoneNumberTypeEnum urlType)
        {
            string phoneNumber;

            // Any value other than CustomerSupport, including an undefined integer cast to the
            // enum, reaches default and throws, so a new phone number type needs its own case
            // here.
            switch (urlType)
            {
                case PhoneNumberTypeEnum.CustomerSupport:
                    phoneNumber = GetLocalizedCustomerSupportPhoneNumber();
                    break;

                default:
                    throw new Exception("Unknown phone number type.");
            }

            return phoneNumber;
        }

        /// <summary>
        /// Only Czech and Slovak locales are supported; any other locale is logged and throws.
        /// </summary>
        private string GetLocalizedCustomerSupportPhoneNumber()
        {
            // Czech is checked first, so if both locale flags were true the Czech number would be
            // returned.
            if (ApplicationLocale.IsCzech)
            {
                return CzCustomerSupportPhoneNumber;
            }
            else if (ApplicationLocale.IsSlovak)
            {
                return SkCustomerSupportPhoneNumber;
            }
            else
            {
                // The error is logged before the throw, so an unsupported locale is recorded even
                // when a caller catches the exception.
                LogProvider.ErrorLog.LogError(LoggedError.Create("Unsupported localization.",
                                                                 $"PhoneNumberProvider.GetLocalizedCustomerSupportPhoneNumber()"));
                throw new ArgumentException("PhoneNumberProvider.GetLocalizedCustomerSupportPhoneNumber() - unsupported localization.");
            }
        }
    }
}
