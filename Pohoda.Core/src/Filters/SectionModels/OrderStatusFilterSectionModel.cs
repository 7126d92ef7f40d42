/*
 * A filter section of five status flags plus an optional payment type. A change to any of them
 * publishes a recompute message through the base, and IsEmpty simply mirrors IsDefault.
 */
using Pohoda.Core.Extensions;
using Velsara.Common.Extensions;
using System;

namespace Pohoda.Core.Filters.SectionModels
{
    public class OrderStatusFilterSectionModel : FilterSectionModelBase, IFilterWithPaymentTypeSupport
    {
        /// <summary>
        /// Default requires ShowFinished cleared, the other four flags set and no payment type
        /// chosen. For example, the preset flags with a selected payment-type Guid give false,
        /// while the same flags with PaymentTypeId null give true. The IsNullOrEmpty extension
        /// decides the payment-type test.
        /// </summary>
        public override bool IsDefault() => !this.showFinished && this.ShowPartiallyFinished && this.ShowPermanentOrder && this.ShowUnfinished && this.ShowUnfinishedAfterEndDate && this.PaymentTypeId.IsNullOrEmpty();

        public override bool IsEmpty() => this.IsDefault();

        private bool showUnfinished;
        public bool ShowUnfinished
        {
            get => this.showUnfinished;
            set
            {
                if (this.showUnfinished == value)
                    return;
                this.showUnfinished = value;
                this.RaisePropertyChanged(nameof(ShowUnfinished));
            }
        }
        private bool showUnfinishedAfterEndDate;
        public bool ShowUnfinishedAfterEndDate
        {
            get => this.showUnfinishedAfterEndDate;
            set
            {
                if (this.showUnfinishedAfterEndDate == value)
                    return;
                this.showUnfinishedAfterEndDate = value;
                this.RaisePropertyChanged(nameof(ShowUnfinishedAfterEndDate));
            }
        }
        private bool showPartiallyFinished;
        public bool ShowPartiallyFinished
        {
            get => this.showPartiallyFinished;
            set
            {
                if (this.showPartiallyFinished == value)
                    return;
                this.showPartiallyFinished = value;
                this.RaisePropertyChanged(nameof(ShowPartiallyFinished));
            }
        }
        private bool showFinished;
        public bool ShowFinished
        {
            get => this.showFinished;
            set
            {
                if (this.showFinished == value)
                    return;
                this.showFinished = value;
                this.RaisePropertyChanged(nameof(ShowFinished));
            }
        }
        private bool showPermanentOrder;
        public bool ShowPermanentOrder
        {
            get => this.showPermanentOrder;
            set
            {
                if (this.showPermanentOrder == value)
                    return;
                this.showPermanentOrder = value;
                this.RaisePropertyChanged(nameof(ShowPermanentOrder));
            }
        }
        /// <summary>
        /// A nullable Guid; the lifted == treats null as equal to null, so clearing an already
        /// cleared value raises nothing.
        /// </summary>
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
    }
}
