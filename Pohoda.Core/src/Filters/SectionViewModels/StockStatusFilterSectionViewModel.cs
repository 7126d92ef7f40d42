/*
 * Keeps the stock-quantity range and the zero and negative stock checkboxes mutually exclusive in
 * the UI. The range can be edited only while both checkboxes are off, and the checkboxes can be
 * edited only while both bounds are empty. FilterOnPropertyChanged re-raises each flag after the
 * base handler runs, whenever one of its inputs changes. For example, ticking HasItemsWithZero
 * makes CanEditQuantityValues false.
 */
using System.ComponentModel;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionViewModels;

public class StockStatusFilterSectionViewModel : FilterSectionViewModelBase<StockStatusFilterSectionModel>
{
    public bool CanEditQuantityValues => Filter.HasItemsWithZero == false && Filter.HasItemsWithNegativeStock == false;

    public bool CanEditCheckboxes => Filter.QuantityFrom.HasValue == false && Filter.QuantityTo.HasValue == false;

    protected override void FilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        base.FilterOnPropertyChanged(sender, e);

        if (e.PropertyName.In(nameof(Filter.HasItemsWithZero), nameof(Filter.HasItemsWithNegativeStock)))
        {
            RaisePropertyChanged(() => CanEditQuantityValues);
        }

        if (e.PropertyName.In(nameof(Filter.QuantityFrom), nameof(Filter.QuantityTo)))
        {
            RaisePropertyChanged(() => CanEditCheckboxes);
        }
    }
}
