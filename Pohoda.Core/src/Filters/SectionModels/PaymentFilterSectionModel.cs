/*
 * A filter section combining the inherited date range with paid, unpaid and overdue flags and an
 * optional payment type. Date changes arrive through the component handler, and flag and
 * payment-type changes through the setters; both publish the recompute message.
 */
using Pohoda.Core.Extensions;
using Velsara.Common.Extensions;
using System;

namespace Pohoda.Core.Filters.SectionModels
{
    public class PaymentFilterSectionModel : FilterWithDateFromToSectionModelBase, IFilterWithPaymentTypeSupport
    {
        /// <summary>
        /// Default only when both dates are null, all three flags are set and no payment type is
        /// chosen; any date, cleared flag or chosen payment type returns false. DateFromToFilter
        /// must be assigned before this is called, because it is dereferenced directly.
        /// </summary>
        public override bool IsDefault()
        {
            if (this.DateFromToFilter.DateFrom == null && this.DateFromToFilter.DateTo == null
                && this.ShowOverdue && this.ShowPaid && this.ShowUnpaid)
                return this.PaymentTypeId.IsNullOrEmpty();
            return false;
        }
        public override bool IsEmpty() => this.IsDefault();

        private bool showPaid;
        public bool ShowPaid
        {
            get => this.showPaid;
            set
            {
                if (this.showPaid == value)
                    return;
                this.showPaid = value;
                this.RaisePropertyChanged(nameof(ShowPaid));
            }
        }
        private bool showUnpaid;
        public bool ShowUnpaid
        {
            get => this.showUnpaid;
            set
            {
                if (this.showUnpaid == value)
                    return;
                this.showUnpaid = value;
                this.RaisePropertyChanged(nameof(ShowUnpaid));
            }
        }
        private bool showOverdue;
        public bool ShowOverdue
        {
            get => this.showOverdue;
            set
            {
                if (this.showOverdue == value)
                    return;
                this.showOverdue = value;
                this.RaisePropertyChanged(nameof(ShowOverdue));
            }
        }
        /// <summary>
        /// Same nullable-Guid pattern as elsewhere: null equals null, so clearing it again raises
        /// no notification.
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
