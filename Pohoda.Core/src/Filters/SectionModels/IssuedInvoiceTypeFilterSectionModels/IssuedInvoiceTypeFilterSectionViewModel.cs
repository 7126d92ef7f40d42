/*
 * Abstract generic view-model base that ties a filter section view model to any
 * IssuedInvoiceTypeFilterSectionModel subtype and exposes it through
 * IIssuedInvoiceTypeFilterSectionViewModel; the Czech and Slovak view models close it over their
 * own models.
 */
using Pohoda.Core.Filters.Interfaces;
using Pohoda.Core.Filters.SectionViewModels;

namespace Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels
{
    public abstract class IssuedInvoiceTypeFilterSectionViewModel<TIssuedInvoiceTypeFilterSectionModel>
        : FilterSectionViewModelBase<TIssuedInvoiceTypeFilterSectionModel>, IIssuedInvoiceTypeFilterSectionViewModel
        where TIssuedInvoiceTypeFilterSectionModel : IssuedInvoiceTypeFilterSectionModel
    {
    }
}
