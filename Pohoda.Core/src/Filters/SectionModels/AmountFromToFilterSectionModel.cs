/*
 * Holds an optional amount range and currency for a filter section. Each setter raises a change
 * notification only when the value actually differs, and that includes a change from null to a
 * value.
 */
using Velsara.Common.Extensions;
using System;

namespace Pohoda.Core.Filters.SectionModels
{
    public class AmountFromToFilterSectionModel : FilterSectionModelBase
    {
        private decimal? amountFrom;
        private decimal? amountTo;
        private Guid? currencyGuid;

        public decimal? AmountFrom
        {
            get => amountFrom;
            set
            {
                if (amountFrom == value)
                {
                    return;
                }

                amountFrom = value;
                RaisePropertyChanged(() => AmountFrom);
            }
        }

        public decimal? AmountTo
        {
            get => amountTo;
            set
            {
                if (amountTo == value)
                {
                    return;
                }

                amountTo = value;
                RaisePropertyChanged(() => AmountTo);
            }
        }

        public Guid? CurrencyGuid
        {
            get => currencyGuid;
            set
            {
                if (currencyGuid == value)
                {
                    return;
                }

                currencyGuid = value;
                RaisePropertyChanged(() => CurrencyGuid);
            }
        }

        /// <summary>
        /// The section is default only when CurrencyGuid passes the IsNullOrEmpty check and both
        /// bounds are null. Setting just AmountTo to 100 already makes it non-default, so one
        /// open-ended bound is enough to make the section active.
        /// </summary>
        public override bool IsDefault()
        {
            return CurrencyGuid.IsNullOrEmpty() && !AmountFrom.HasValue && !AmountTo.HasValue;
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
