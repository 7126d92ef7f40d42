/*
 * A filter section with an optional amount range and an optional payment type; any change to them
 * publishes a recompute message through the base.
 */
using Pohoda.Core.Extensions;
using Velsara.Common.Extensions;
using System;

namespace Pohoda.Core.Filters.SectionModels
{
    public class SaleVoucherPaymentFilterSectionModel : FilterSectionModelBase, IFilterWithPaymentTypeSupport
    {
        private decimal? amountFrom;
        public decimal? AmountFrom
        {
            get => this.amountFrom;
            set
            {
                if (this.amountFrom == value)
                    return;
                this.amountFrom = value;
                this.RaisePropertyChanged(nameof(AmountFrom));
            }
        }
        private decimal? amountTo;
        public decimal? AmountTo
        {
            get => this.amountTo;
            set
            {
                if (this.amountTo == value)
                    return;
                this.amountTo = value;
                this.RaisePropertyChanged(nameof(AmountTo));
            }
        }
        private Guid? paymentTypeId;
        public Guid? PaymentTypeId
        {
            get => this.paymentTypeId;
            set
            {
                if (this.paymentTypeId == value)
                    return;
                this.paymentTypeId = value;
                this.RaisePropertyChanged(nameof(PaymentTypeId));
            }
        }
        /// <summary>
        /// Default and empty only with no payment type and both bounds null. A bound of 0 is a set
        /// value, so AmountFrom 0 makes the section non-default.
        /// </summary>
        public override bool IsDefault() => this.PaymentTypeId.IsNullOrEmpty() && this.AmountFrom == null && this.AmountTo == null;

        public override bool IsEmpty() => this.IsDefault();
    }
}
