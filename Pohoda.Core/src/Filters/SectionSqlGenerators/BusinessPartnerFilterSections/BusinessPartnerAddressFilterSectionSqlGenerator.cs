/*
 * Builds the SQL for the business partner address filter section: an optional LEFT JOIN to the
 * delivery address table and a WHERE fragment. GenerateWhereSqlPart ORs one group per ticked
 * address kind: the main address on the partner table and the delivery address on the joined
 * table. Each group ANDs one condition per filled text field. The delivery group reads columns
 * through the delivery table alias, so it depends on that join being present, either emitted here
 * or already marked as generated in the params. The same column names are used for both tables.
 */
using Pohoda.Core.DataModels;
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators.BusinessPartnerFilterSections
{
    public class BusinessPartnerAddressFilterSectionSqlGenerator
        :FilterSectionSqlGeneratorBase<BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAddressFilterSectionModel>,
            BusinessPartnerAddressFilterSectionModel, BusinessPartnerAddressFilterSectionSqlGeneratorResult, BusinessPartnerAgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// Returns null when delivery addresses are not searched, or when the params report the
        /// join as already generated. Otherwise it sets the result flag so the join is recorded as
        /// generated. It then returns a LEFT JOIN that matches the partner Guid to
        /// DeliveryAddress.BusinessPartnerGuid.
        /// </summary>
        protected override string GenerateJoinSqlPart(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAddressFilterSectionModel> generatorParams, 
            BusinessPartnerAddressFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            if (!generatorParams.FilterSectionModel.IsSearchingDeliveryAddress 
                || generatorParams.IsJoinToDeliveryAddressGenerated)
            {
                return null;
            }

            filterSectionSqlGeneratorResult.IsJoinToDeliveryAddressGenerated = true;
            // LEFT JOIN keeps partners that have no delivery address rows. A partner with several
            // delivery addresses produces one joined row per address.
            return
                $"LEFT JOIN {generatorParams.DeliveryAddressTableInfo.TableName} AS {generatorParams.DeliveryAddressTableInfo.TableAlias}"+
                $" ON ({generatorParams.EntityTableInfo.TableAlias}.{nameof(BusinessPartner.Guid)}"+
                $"={generatorParams.DeliveryAddressTableInfo.TableAlias}.{nameof(DeliveryAddress.BusinessPartnerGuid)})";
        }

        protected override SqlFragment GenerateWhereSqlPart(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAddressFilterSectionModel> filterSectionSqlGeneratorParams, 
            BusinessPartnerAddressFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            // Example with main and delivery both ticked, City "Brno" and Zip "60200": (partner
            // City contains Brno AND partner ZIP = 60200) OR (delivery City contains Brno AND
            // delivery ZIP = 60200).
            return BasicSqlGenerator.CreateOrStatement(CreateBusinessPartnerAddressOrStatementCondition(filterSectionSqlGeneratorParams));
        }

        /// <summary>
        /// Yields at most two AND groups, main address first and delivery address second. With
        /// neither flag ticked it yields nothing.
        /// </summary>
        private IEnumerable<SqlFragment> CreateBusinessPartnerAddressOrStatementCondition(
            BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAddressFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            if (filterSectionSqlGeneratorParams.FilterSectionModel.IsSearchingMainAddress)
            {
                yield return BasicSqlGenerator.CreateAndStatement(
                    CreateBusinessPartnerAddressAndStatementCondition(filterSectionSqlGeneratorParams,filterSectionSqlGeneratorParams.EntityTableInfo)); 
            } 

            if (filterSectionSqlGeneratorParams.FilterSectionModel.IsSearchingDeliveryAddress)
            {
                // Passes the delivery table info so that the same field conditions are built
                // against the delivery alias instead of the partner table.
                yield return BasicSqlGenerator.CreateAndStatement(
                    CreateBusinessPartnerAddressAndStatementCondition(filterSectionSqlGeneratorParams, filterSectionSqlGeneratorParams.DeliveryAddressTableInfo));
            }

        }

        /// <summary>
        /// Yields one condition per field that is not null or whitespace, all on the given table.
        /// Blank fields add nothing, so a section with every field blank yields an empty sequence
        /// for this group.
        /// </summary>
        private IEnumerable<SqlFragment> CreateBusinessPartnerAddressAndStatementCondition(
            BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAddressFilterSectionModel> filterSectionSqlGeneratorParams, 
            FilterQueryTableInfo tableInfo)
        {
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.Company.IsNullOrWhiteSpace())
            {
                yield return 
                    CreateConditionThat()
                    .Column(tableInfo, nameof(BusinessPartner.CompanyName))
                        .Contains()
                        .ValueAsExpr(()=>filterSectionSqlGeneratorParams.FilterSectionModel.Company)
                        .ApplyIfValueNotNullOrEmpty();
            }

            if (!filterSectionSqlGeneratorParams.FilterSectionModel.Name.IsNullOrWhiteSpace())
            {
                yield return 
                    CreateConditionThat()
                        .Column(tableInfo, nameof(BusinessPartner.Name))
                        .Contains()
                        .ValueAsExpr(()=>filterSectionSqlGeneratorParams.FilterSectionModel.Name)
                        .ApplyIfValueNotNullOrEmpty();
            }

            if (!filterSectionSqlGeneratorParams.FilterSectionModel.Street.IsNullOrWhiteSpace())
            {
                yield return 
                    CreateConditionThat()
                        .Column(tableInfo, nameof(BusinessPartner.Street))
                        .Contains()
                        .ValueAsExpr(()=>filterSectionSqlGeneratorParams.FilterSectionModel.Street)
                        .ApplyIfValueNotNullOrEmpty();
            }
            
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.City.IsNullOrWhiteSpace())
            {
                yield return 
                    CreateConditionThat()
                        .Column(tableInfo, nameof(BusinessPartner.City))
                        .Contains()
                        .ValueAsExpr(()=>filterSectionSqlGeneratorParams.FilterSectionModel.City)
                        .ApplyIfValueNotNullOrEmpty();
            }

            // ZIP is matched with Equal, unlike the other fields, which use Contains. A partial
            // postal code therefore does not match.
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.Zip.IsNullOrWhiteSpace())
            {
                yield return 
                    CreateConditionThat()
                    .Column(tableInfo, nameof(BusinessPartner.ZIP))
                        .Equal()
                        .ValueAsExpr(()=>filterSectionSqlGeneratorParams.FilterSectionModel.Zip)
                        .ApplyIfValueNotNullOrEmpty();
            }
            
            // The selected country code is compared with Contains against the Country column.
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.SelectedCountryCode.IsNullOrWhiteSpace())
            {
                yield return 
                    CreateConditionThat()
                    .Column(tableInfo, nameof(BusinessPartner.Country))
                        .Contains()
                        .ValueAsExpr(()=>filterSectionSqlGeneratorParams.FilterSectionModel.SelectedCountryCode)
                        .ApplyIfValueNotNullOrEmpty();
            }
        }
        
        
    }
}
