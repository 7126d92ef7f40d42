/*
 * Issued invoice type filter used when the application locale is Slovak. Ticked invoice, credit
 * note and debit note flags each add one InvoiceType equality that the base class ORs together. It
 * also answers requests made through the general IssuedInvoiceTypeFilterSectionModel generator
 * interface by forwarding them to its Slovak-model implementation.
 */
using System.Collections.Generic;
using Pohoda.Core.Constants;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Filters.SectionSqlGenerators.IssuedInvoiceTypeFilterSectionSqlGenerators
{
    /// <summary>
    /// The attribute restricts IoC registration to the Slovak application locale and registers the
    /// class with its interfaces as multi-instance.
    /// </summary>
    [IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = ApplicationLocaleEnum.Slovak)]
    public sealed class SlovakIssuedInvoiceTypeFilterSectionSqlGenerator
        :IssuedInvoiceTypeFilterSectionSqlGeneratorBase<SlovakIssuedInvoiceTypeFilterSectionModel>, IFilterSectionSqlGenerator<IssuedInvoiceTypeFilterSectionModel>
    {
        protected override IEnumerable<SqlFragment> CreateIssuedInvoiceTypeWhereSqlParts(DocumentFilterSectionSqlGeneratorParams<SlovakIssuedInvoiceTypeFilterSectionModel> generatorParams)
        {
            // When all three types are ticked, nothing is yielded, so the OR has no conditions to
            // combine. With none ticked, the checks below also yield nothing.
            if (generatorParams.FilterSectionModel.IsInvoice  
                && generatorParams.FilterSectionModel.IsCreditNote 
                && generatorParams.FilterSectionModel.IsDebitNote)
            {
                yield break;
            }

            // Example with invoice and credit note ticked: InvoiceType = @IssuedInvoice OR
            // InvoiceType = @IssuedInvoiceCreditNote.
            if (generatorParams.FilterSectionModel.IsInvoice)
            {
                yield return CreateIssuedInvoiceTypeWhereSqlOrPart(generatorParams.EntityTableInfo,InvoiceTypeEnum.IssuedInvoice,"IssuedInvoice");
            }
            if (generatorParams.FilterSectionModel.IsCreditNote)
            {
                yield return CreateIssuedInvoiceTypeWhereSqlOrPart(generatorParams.EntityTableInfo, InvoiceTypeEnum.IssuedInvoiceCreditNote,"IssuedInvoiceCreditNote");
            }
            if (generatorParams.FilterSectionModel.IsDebitNote)
            {
                yield return CreateIssuedInvoiceTypeWhereSqlOrPart(generatorParams.EntityTableInfo, InvoiceTypeEnum.IssuedInvoiceDebitNote,"IssuedInvoiceDebitNote");
            }
        }

        /// <summary>
        /// Explicit implementation for the general model type. It casts this instance to the
        /// Slovak-model generator interface and calls its GenerateSql with the same params.
        /// </summary>
        IFilterSectionSqlGeneratorResult IFilterSectionSqlGenerator<IssuedInvoiceTypeFilterSectionModel>.GenerateSql(IFilterSectionSqlGeneratorParams filterSqlGeneratorParams)
        {
            return ((IFilterSectionSqlGenerator<SlovakIssuedInvoiceTypeFilterSectionModel>)this).GenerateSql(filterSqlGeneratorParams);
        }
    }
}
