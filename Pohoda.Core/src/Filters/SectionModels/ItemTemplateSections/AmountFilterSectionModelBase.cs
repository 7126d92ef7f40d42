/*
 * Abstract base for amount-range filter sections. It holds an optional lower and upper amount plus
 * the id of the selling price that the amount is measured against. Each setter raises a change
 * notification only when the value actually changes.
 */
using MvvmCross.Commands;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.ViewModels.Documents;
using System;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{   
    public abstract class AmountFilterSectionModelBase : FilterSectionModelBase
    {
        private Guid? sellingPriceId;
        /// <summary>
        /// Id ceny, ze kterého je uvažován celkový výraz. Obvykle jde o <see cref="DocumentViewModelBase{TDocumentModel}.SelectedSellingPriceModel"/>.  
        /// </summary>
        public Guid? SellingPriceId
        {
            get => sellingPriceId;
            set
            {
                if (sellingPriceId == value)
                {
                    return;
                }

                sellingPriceId = value;
                RaisePropertyChanged(() => SellingPriceId);
            }
        }

        private decimal? amountFrom;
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

        private decimal? amountTo;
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

        /// <summary>
        /// Only the two bounds decide the default state. SellingPriceId is not read here, so a
        /// section that has a price id but no bounds still counts as default.
        /// </summary>
        public override bool IsDefault() => AmountFrom == null && AmountTo == null;

        /// <summary>
        /// Empty equals default, so setting either bound, for example AmountFrom = 100, makes the
        /// section both non-default and non-empty.
        /// </summary>
        public override bool IsEmpty() => IsDefault();
    }
}
