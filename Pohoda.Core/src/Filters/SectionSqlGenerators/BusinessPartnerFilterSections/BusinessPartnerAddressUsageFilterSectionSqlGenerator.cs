/*
 * Builds the WHERE fragment that keeps business partners by whether they appear on documents dated
 * within a range. One subquery is built for each of nine document tables; it tests the partner
 * Guid against the BusinessPartnerGuid values of that table's rows in the range. With
 * ActiveAddress the subqueries use IN and are ORed, so a partner used on any of those documents
 * matches. With any other selected type they use NOT IN and are ANDed, so the partner must be
 * absent from all of them. Nothing is yielded when the type is NotSelected or when neither date
 * bound is set.
 */
using Pohoda.Core.DataModels;
using System.Collections.Generic;
using System.Text;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.BusinessPartnerFilterSections
{
    public class BusinessPartnerAddressUsageFilterSectionSqlGenerator
        :FilterSectionSqlGeneratorBase<BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAddressUsageFilterSectionModel>,
            BusinessPartnerAddressUsageFilterSectionModel
            , FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult>, BusinessPartnerAgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAddressUsageFilterSectionModel> filterSectionSqlGeneratorParams, 
            FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            if (filterSectionSqlGeneratorParams.FilterSectionModel.AddressUsageSearchType == BusinessPartnerFilterAddressUsageSearchTypeEnum.ActiveAddress)
            {
                return BasicSqlGenerator.CreateOrStatement(CreateBusinessPartnerAddressUsageOrStatementCondition(filterSectionSqlGeneratorParams));
            }

            // Non-active types reach this line. ANDing the NOT IN tests keeps a partner only when
            // no table has a dated row for it.
            return BasicSqlGenerator.CreateAndStatement(CreateBusinessPartnerAddressUsageOrStatementCondition(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateBusinessPartnerAddressUsageOrStatementCondition(
            BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAddressUsageFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // NotSelected adds no condition.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.AddressUsageSearchType == BusinessPartnerFilterAddressUsageSearchTypeEnum.NotSelected)
            {
                yield break;
            }
            if (filterSectionSqlGeneratorParams.FilterSectionModel.AddressUsageSearchType != BusinessPartnerFilterAddressUsageSearchTypeEnum.NotSelected)
            {
                // Without a date bound no subqueries are yielded, so the usage test adds no
                // condition instead of checking against every document.
                if(filterSectionSqlGeneratorParams.FilterSectionModel.DateFromToFilter.DateFrom.HasValue
                    || filterSectionSqlGeneratorParams.FilterSectionModel.DateFromToFilter.DateTo.HasValue)
                {
                    // Each of these tables must have BusinessPartnerGuid and Date columns, because
                    // the subquery text names them directly.
                    yield return CreateDocumentAddressUsageOrStatementCondition(filterSectionSqlGeneratorParams, filterSectionSqlGeneratorParams.AdvanceInvoiceTableInfo.TableName);

                    yield return CreateDocumentAddressUsageOrStatementCondition(filterSectionSqlGeneratorParams, filterSectionSqlGeneratorParams.CashTransactionTableInfo.TableName);

                    yield return CreateDocumentAddressUsageOrStatementCondition(filterSectionSqlGeneratorParams, filterSectionSqlGeneratorParams.IssuedInvoiceTableInfo.TableName);

                    yield return CreateDocumentAddressUsageOrStatementCondition(filterSectionSqlGeneratorParams, filterSectionSqlGeneratorParams.IssuedOfferTableInfo.TableName);

                    yield return CreateDocumentAddressUsageOrStatementCondition(filterSectionSqlGeneratorParams, filterSectionSqlGeneratorParams.IssueSlipTableInfo.TableName);

                    yield return CreateDocumentAddressUsageOrStatementCondition(filterSectionSqlGeneratorParams, filterSectionSqlGeneratorParams.ReceivedOrderTableInfo.TableName);

                    yield return CreateDocumentAddressUsageOrStatementCondition(filterSectionSqlGeneratorParams, filterSectionSqlGeneratorParams.SaleVoucherTableInfo.TableName);

                    yield return CreateDocumentAddressUsageOrStatementCondition(filterSectionSqlGeneratorParams, filterSectionSqlGeneratorParams.AdvanceInvoiceTaxDocumentTableInfo.TableName);

                    yield return CreateDocumentAddressUsageOrStatementCondition(filterSectionSqlGeneratorParams, filterSectionSqlGeneratorParams.ReceivedInvoiceTableInfo.TableName);
                }
            }

        }


        private SqlFragment CreateDocumentAddressUsageOrStatementCondition(
            BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAddressUsageFilterSectionModel> filterSectionSqlGeneratorParams,
            string tableName)
        {
            // Both parameters are created on every call. Each is added to the fragment only when
            // its bound is set, so the fragment carries just the parameters its text references.
            var dateFromParameter = CreateSqlQueryParameter(() => filterSectionSqlGeneratorParams.FilterSectionModel.DateFromToFilter.DateFrom);
            var dateToParameter = CreateSqlQueryParameter(() => filterSectionSqlGeneratorParams.FilterSectionModel.DateFromToFilter.DateTo);

            var parameters = new List<ISqlQueryParameter>();

            // An empty string for ActiveAddress gives "Guid  IN (...)"; any other type gives "Guid
            // NOT IN (...)".
            var notPart = filterSectionSqlGeneratorParams.FilterSectionModel.AddressUsageSearchType ==
                          BusinessPartnerFilterAddressUsageSearchTypeEnum.ActiveAddress
                ? ""
                : "NOT";


            // The IS NOT NULL filter matters for the NOT IN form. A single NULL in the subquery
            // result makes NOT IN evaluate to unknown for every partner, and nothing would match.
            var sqlActiveAddresses = new StringBuilder($"Guid {notPart} IN (SELECT BusinessPartnerGuid FROM {tableName} WHERE BusinessPartnerGuid IS NOT NULL");

            // Example with DateFrom set, DateTo empty and table T: Guid IN (SELECT
            // BusinessPartnerGuid FROM T WHERE BusinessPartnerGuid IS NOT NULL AND Date >=
            // from-param). Both bounds are inclusive.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.DateFromToFilter.DateFrom.HasValue)
            {
                sqlActiveAddresses.Append($" AND {nameof(Document<DocumentItem>.Date)} >= {dateFromParameter.Name}");
                parameters.Add(dateFromParameter);
            }


            if (filterSectionSqlGeneratorParams.FilterSectionModel.DateFromToFilter.DateTo.HasValue)
            {
                sqlActiveAddresses.Append($" AND {nameof(Document<DocumentItem>.Date)} <= {dateToParameter.Name}");
                parameters.Add(dateToParameter);
            }            

            // Closes the parenthesis opened before SELECT.
            sqlActiveAddresses.Append(')');
            
            return new SqlFragment(sqlActiveAddresses.ToString(), parameters);
        }
    }
}
