/*
 * Closes the generic issued-invoice type section view model over the Czech section model and adds
 * no members; its registration attribute sets OnlyForAppLocale to Czech.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels
{
    [IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
    public sealed class CzechIssuedInvoiceTypeFilterSectionViewModel
        : IssuedInvoiceTypeFilterSectionViewModel<CzechIssuedInvoiceTypeFilterSectionModel>
    {
    }
}
