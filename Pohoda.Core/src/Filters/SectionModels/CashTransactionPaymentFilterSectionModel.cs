/*
 * Extends the amount from/to filter section with a cash register selection. The section counts as
 * default only when currency, register and both amount bounds are all unset.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Services;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.SectionModels
{
    public class CashTransactionPaymentFilterSectionModel : AmountFromToFilterSectionModel
    {
        private System.Guid? cashRegisterGuid;

        public System.Guid? CashRegisterGuid
        {
            get => cashRegisterGuid;
            set
            {
                if (cashRegisterGuid == value)
                {
                    return;
                }

                cashRegisterGuid = value;
                RaisePropertyChanged(nameof(CashRegisterGuid));
            }
        }

        /// <summary>
        /// Checks HasValue rather than comparing with zero, so an AmountFrom of 0 still counts as a
        /// set bound and makes the section non-default. The two Guids are checked with
        /// IsNullOrEmpty.
        /// </summary>
        public override bool IsDefault()
        {
            return CurrencyGuid.IsNullOrEmpty() && CashRegisterGuid.IsNullOrEmpty() && !AmountFrom.HasValue && !AmountTo.HasValue;
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
