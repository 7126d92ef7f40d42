/*
 * Payment section that combines the date-range clear commands with a PaymentTypeComponent. The
 * component is assigned from outside, and only assigning a different instance raises a change
 * notification.
 */
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels.Components;

namespace Pohoda.Core.Filters.SectionViewModels;

public class PaymentFilterSectionViewModel : FilterSectionWithDateFromToViewModelBase<PaymentFilterSectionModel>
{
    private PaymentTypeComponent paymentTypeComponent;
    public PaymentTypeComponent PaymentTypeComponent
    {
        get => paymentTypeComponent;
        set
        {
            if (paymentTypeComponent == value) return;

            paymentTypeComponent = value;
            RaisePropertyChanged(() => PaymentTypeComponent);
        }
    }
}
