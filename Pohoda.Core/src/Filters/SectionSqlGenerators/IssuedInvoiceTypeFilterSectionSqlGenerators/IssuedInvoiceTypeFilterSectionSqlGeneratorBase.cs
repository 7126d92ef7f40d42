/*
 * Shared base for issued invoice type filter sections. A derived class yields one equality
 * fragment per selected invoice type, and GenerateWhereSqlPart ORs them into one WHERE fragment.
 * The helper builds each fragment as InvoiceType equal to the enum's integer value, bound through
 * a named parameter.
 */
using Pohoda.Core.DataModels.Documents;
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Filters.SectionSqlGenerators.IssuedInvoiceTypeFilterSectionSqlGenerators
{
    public abstract class IssuedInvoiceTypeFilterSectionSqlGeneratorBase<TIssuedInvoiceTypeFilterSectionModel>
        :FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<TIssuedInvoiceTypeFilterSectionModel>,
            TIssuedInvoiceTypeFilterSectionModel, DocumentFilterSectionSqlGeneratorResult,DocumentAgendaFilterSqlGeneratorResult>
        where TIssuedInvoiceTypeFilterSectionModel : IIssuedInvoiceTypeFilterSectionModel
    {
        /// <summary>
        /// Implemented per locale. It returns the InvoiceType conditions to be ORed.
        /// </summary>
        protected abstract IEnumerable<SqlFragment> CreateIssuedInvoiceTypeWhereSqlParts(
            DocumentFilterSectionSqlGeneratorParams<TIssuedInvoiceTypeFilterSectionModel> generatorParams);
    
        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<TIssuedInvoiceTypeFilterSectionModel> filterSectionSqlGeneratorParams,
            DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateIssuedInvoiceTypeWhereSqlParts(filterSectionSqlGeneratorParams));
        }

        /// <summary>
        /// Casts the enum to int for the comparison. Callers pass a separate parameter name per
        /// type, as the Slovak generator does, so the fragments joined by one OR carry distinct
        /// parameters.
        /// </summary>
        protected SqlFragment CreateIssuedInvoiceTypeWhereSqlOrPart(FilterQueryTableInfo tableInfo,InvoiceTypeEnum invoiceType, string paramName)
        {
            return 
                CreateConditionThat()
                .Column(tableInfo, nameof(IssuedInvoice.InvoiceType))
                    .Equal()
                    .ValueAsExpr(()=>(int)invoiceType,paramName)
                    .Apply();
        }

        
    }
}
