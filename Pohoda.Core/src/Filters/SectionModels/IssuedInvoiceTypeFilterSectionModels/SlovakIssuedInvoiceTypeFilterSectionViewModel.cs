/*
 * Closes the generic issued-invoice type section view model over the Slovak section model and adds
 * no members; its registration attribute sets OnlyForAppLocale to Slovak.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels
{
    [IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = ApplicationLocaleEnum.Slovak)]
    public sealed class SlovakIssuedInvoiceTypeFilterSectionViewModel
        : IssuedInvoiceTypeFilterSectionViewModel<SlovakIssuedInvoiceTypeFilterSectionModel>
    {
    }
}
