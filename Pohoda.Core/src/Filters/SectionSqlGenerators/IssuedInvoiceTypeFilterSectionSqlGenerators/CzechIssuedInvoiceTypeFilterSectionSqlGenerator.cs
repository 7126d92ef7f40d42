/*
 * Builds the issued-invoice-type conditions for the Czech locale. From the two flags on the Czech
 * section model, it yields at most one SQL fragment per selected document type. Each fragment is
 * made by the inherited CreateIssuedInvoiceTypeWhereSqlOrPart from the entity table info, an
 * InvoiceTypeEnum value and a name string. The attribute marks the class for registration only
 * under the Czech application locale. Requests made through the general
 * IssuedInvoiceTypeFilterSectionModel interface are forwarded to its Czech-model implementation.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using Pohoda.Core.Constants;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Util;

using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Filters.SectionSqlGenerators.IssuedInvoiceTypeFilterSectionSqlGenerators {
    [IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
    public sealed class CzechIssuedInvoiceTypeFilterSectionSqlGenerator : IssuedInvoiceTypeFilterSectionSqlGeneratorBase<CzechIssuedInvoiceTypeFilterSectionModel>, IFilterSectionSqlGenerator<IssuedInvoiceTypeFilterSectionModel> {
        protected override IEnumerable<SqlFragment> CreateIssuedInvoiceTypeWhereSqlParts([NotNull] DocumentFilterSectionSqlGeneratorParams<CzechIssuedInvoiceTypeFilterSectionModel> generatorParams) {
            // With both types selected the method yields nothing, so no type condition comes from
            // it; with neither selected it also yields nothing. Example: IsInvoice true and
            // IsCorrectiveTaxDocument false yields a single fragment for
            // InvoiceTypeEnum.IssuedInvoice.
            if (generatorParams.FilterSectionModel.IsInvoice && generatorParams.FilterSectionModel.IsCorrectiveTaxDocument) {
                yield break;
            }

            if (generatorParams.FilterSectionModel.IsInvoice) {
                yield return CreateIssuedInvoiceTypeWhereSqlOrPart(
                    generatorParams.EntityTableInfo,
                    InvoiceTypeEnum.IssuedInvoice,
                    "IssuedInvoice"
                );
            }

            if (generatorParams.FilterSectionModel.IsCorrectiveTaxDocument) {
                yield return CreateIssuedInvoiceTypeWhereSqlOrPart(
                    generatorParams.EntityTableInfo,
                    InvoiceTypeEnum.IssuedInvoiceCorrectiveTaxDocument,
                    "IssuedInvoiceCorrectiveTaxDocument"
                );
            }
        }

        IFilterSectionSqlGeneratorResult IFilterSectionSqlGenerator<IssuedInvoiceTypeFilterSectionModel>.GenerateSql(IFilterSectionSqlGeneratorParams filterSqlGeneratorParams) {
            // The cast to the Czech-model interface reaches the inherited GenerateSql, which
            // receives the same untyped params unchanged.
            return ((IFilterSectionSqlGenerator<CzechIssuedInvoiceTypeFilterSectionModel>)this).GenerateSql(filterSqlGeneratorParams);
        }
    }
}
