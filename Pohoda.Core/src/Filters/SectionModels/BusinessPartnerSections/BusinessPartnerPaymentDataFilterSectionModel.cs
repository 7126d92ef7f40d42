/*
 * Business partner payment data section: a due date limit, a selling price code, a payment type id
 * and a currency id. Each setter skips unchanged values and otherwise raises a change. It is
 * default and empty only when none of the four holds a meaningful choice.
 */
using System;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.BusinessPartnerSections
{
    public class BusinessPartnerPaymentDataFilterSectionModel : FilterSectionModelBase, IFilterWithPaymentTypeSupport
    {
        private int? dueDateLimit;
        private string sellingPriceCode;
        private Guid? paymentTypeId;
        private Guid? selectedCurrencyGuid;

        /// <summary>
        /// Null means no limit. Any value, including 0, is treated as a set limit and makes the
        /// section non-default.
        /// </summary>
        public int? DueDateLimit
        {
            get => dueDateLimit;
            set
            {
                if (dueDateLimit == value)
                {
                    return;
                }

                dueDateLimit = value;
                RaisePropertyChanged(() => DueDateLimit);
            }
        }



        public string SellingPriceCode
        {
            get => sellingPriceCode;
            set
            {
                if (sellingPriceCode == value)
                {
                    return;
                }

                sellingPriceCode = value;
                RaisePropertyChanged(() => SellingPriceCode);
            }
        }

        public Guid? PaymentTypeId
        {
            get => paymentTypeId;
            set
            {
                if (paymentTypeId == value)
                {
                    return;
                }

                paymentTypeId = value;
                // The name is passed as a literal, so renaming the property means updating this
                // string as well.
                RaisePropertyChanged("PaymentTypeId");
            }
        }

        public Guid? SelectedCurrencyGuid
        {
            get => selectedCurrencyGuid;
            set
            {
                if (selectedCurrencyGuid == value)
                {
                    return;
                }

                selectedCurrencyGuid = value;
                RaisePropertyChanged("SelectedCurrencyGuid");
            }
        }


        /// <summary>
        /// A selling price code counts as unset when it is blank or equals
        /// SharedStrings.NotSelected, which is the placeholder entry. Both ids must satisfy the
        /// IsNullOrEmpty extension. For example, DueDateLimit = 30 alone is enough to make the
        /// section non-default.
        /// </summary>
        public override bool IsDefault()
        {
            return 
                !DueDateLimit.HasValue &&
                (SellingPriceCode == SharedStrings.NotSelected || SellingPriceCode.IsNullOrWhiteSpace()) &&
                PaymentTypeId.IsNullOrEmpty() &&
                SelectedCurrencyGuid.IsNullOrEmpty();
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
