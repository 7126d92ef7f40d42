/*
 * Lets a locale-specific issued invoice type factory also answer as a factory for the shared base
 * section type. Callers that ask only for IssuedInvoiceTypeFilterSectionModel then receive the
 * Czech or Slovak model.
 */
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;

namespace Pohoda.Core.Filters.SectionModelFactories
{
    public abstract class IssuedInvoiceTypeFilterSectionModelFactoryBase
        <TIssuedInvoiceTypeFilterSectionModel> :
            FilterSectionModelFactoryBase<TIssuedInvoiceTypeFilterSectionModel>,
            IFilterSectionModelFactory<IssuedInvoiceTypeFilterSectionModel>
        where TIssuedInvoiceTypeFilterSectionModel : IssuedInvoiceTypeFilterSectionModel, new()
    {
        /// <summary>
        /// The cast is an upcast guaranteed by the type constraint, so it cannot fail.
        /// </summary>
        IssuedInvoiceTypeFilterSectionModel IFilterSectionModelFactory<IssuedInvoiceTypeFilterSectionModel>.CreateDefault()
            => (IssuedInvoiceTypeFilterSectionModel)CreateDefault();
    }
}
