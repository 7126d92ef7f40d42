/*
 * Decides whether a change of payment type crosses between cash and non-cash codes.
 * IsSwitchingCashAndNonCashPaymentType classifies both codes with IsCashPaymentType and returns
 * true only when exactly one of the two is cash. Which codes count as cash depends on the
 * application locale.
 */
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.GeneralLists.Clients;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Repository.Repositories.GeneralLists;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.EntityService.Services.GeneralLists
{
        public class GeneralPaymentTypeService : GeneralListItemServiceBase<GeneralPaymentType, GeneralPaymentTypeRepository>
        {
            public bool IsSwitchingCashAndNonCashPaymentType(string previousPaymentTypeCode, string selectedPaymentTypeCode)
            {
                // A null or empty code on either side never counts as a switch, so a first
                // selection with no previous code returns false.
                if (string.IsNullOrEmpty(previousPaymentTypeCode) || string.IsNullOrEmpty(selectedPaymentTypeCode))
                {
                    return false;
                }
                else
                {
                    // Example: previous "cash" and selected "delivery" gives true in the Slovak
                    // locale, where only "cash" is cash, and false elsewhere, where both codes are
                    // cash.
                    if ((IsCashPaymentType(selectedPaymentTypeCode) && !IsCashPaymentType(previousPaymentTypeCode))
                    || (!IsCashPaymentType(selectedPaymentTypeCode) && IsCashPaymentType(previousPaymentTypeCode)))
                    {
                        return true;
                    }
                }

                return false;
            }

            public bool IsCashPaymentType(string paymentTypeCode)
            {
                // The Slovak locale treats only "cash" as cash; any other locale also counts
                // "delivery" and "ticket".
                if (ApplicationLocale.IsSlovak)
                    return paymentTypeCode == "cash";
                else
                    return paymentTypeCode.In("cash", "delivery", "ticket");
            }
        }
}
