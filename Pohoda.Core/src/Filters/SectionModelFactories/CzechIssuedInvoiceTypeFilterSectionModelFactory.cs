/*
 * Czech-locale default for the issued invoice type section: the section is inactive, with both
 * invoices and corrective tax documents checked. Its attribute sets OnlyForAppLocale to Czech, in
 * parallel with the Slovak factory built on the same base.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.SectionModelFactories
{
    [IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
    public sealed class CzechIssuedInvoiceTypeFilterSectionModelFactory : IssuedInvoiceTypeFilterSectionModelFactoryBase<CzechIssuedInvoiceTypeFilterSectionModel>
    {
        public override CzechIssuedInvoiceTypeFilterSectionModel CreateDefault()
        {
            return new CzechIssuedInvoiceTypeFilterSectionModel()
            {
                IsActive = false,
                IsInvoice = true,
                IsCorrectiveTaxDocument = true
            };
        }
    }
}
