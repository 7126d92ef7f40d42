/*
 * Applies the "other options" filter to registration number transfers. It reads the Unit column
 * from the item template table, while quantity is still checked on the entity table, where
 * available quantity is Quantity minus ComplaintQuantity.
 */
using System;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class OtherOptionsForRegistrationNumberFilterSectionSqlGenerator : OtherOptionsFilterSectionSqlGeneratorBase<
        RegistrationNumberTransferSectionSqlGeneratorParams<OtherOptionsForRegistrationNumberFilterSectionModel>,
        OtherOptionsForRegistrationNumberFilterSectionModel>
    {
        protected override SqlFragment CreateQuantityConditionPart(
            RegistrationNumberTransferSectionSqlGeneratorParams<OtherOptionsForRegistrationNumberFilterSectionModel> gParams)
        {
            string tableAlias = gParams.EntityTableInfo.TableAlias;

            // Available quantity here ignores device and reserved quantities. For example,
            // Quantity 8 with ComplaintQuantity 3 gives 5, which must equal the filter value
            // exactly.
            string availableQuantityReal = $"({tableAlias}.Quantity - {tableAlias}.ComplaintQuantity)";

            SqlQueryParameter<decimal> quantityParam =
                this.CreateSqlQueryParameter(() => gParams.FilterSectionModel.Quantity!.Value);

            return new SqlFragment($"({availableQuantityReal} = {quantityParam.Name})", quantityParam);
        }

        protected override Func<RegistrationNumberTransferSectionSqlGeneratorParams<OtherOptionsForRegistrationNumberFilterSectionModel>, FilterQueryTableInfo> TableInfoFunc => x => x.ItemTemplateTableInfo;
    }
}
