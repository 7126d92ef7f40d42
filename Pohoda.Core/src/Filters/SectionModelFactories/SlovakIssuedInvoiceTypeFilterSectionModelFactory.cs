/*
 * Slovak-locale default for the issued invoice type section: inactive, with invoices, credit notes
 * and debit notes all checked. Its attribute sets OnlyForAppLocale to Slovak, so it pairs with the
 * Czech factory.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.SectionModelFactories
{
    [IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = ApplicationLocaleEnum.Slovak)]
    public sealed class SlovakIssuedInvoiceTypeFilterSectionModelFactory : IssuedInvoiceTypeFilterSectionModelFactoryBase<SlovakIssuedInvoiceTypeFilterSectionModel>
    {
        public override SlovakIssuedInvoiceTypeFilterSectionModel CreateDefault()
        {
            return new SlovakIssuedInvoiceTypeFilterSectionModel()
            {
                IsActive = false,
                IsInvoice = true,
                IsCreditNote = true,
                IsDebitNote = true,
            };
        }
    }
}
