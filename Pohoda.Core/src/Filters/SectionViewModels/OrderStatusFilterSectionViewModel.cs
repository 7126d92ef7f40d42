/*
 * Order status section that exposes a PaymentTypeComponent for the view to bind. The component is
 * assigned from outside, and only assigning a different instance raises a change notification.
 */
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels.Components;

namespace Pohoda.Core.Filters.SectionViewModels;

public class OrderStatusFilterSectionViewModel : FilterSectionViewModelBase<OrderStatusFilterSectionModel>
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
