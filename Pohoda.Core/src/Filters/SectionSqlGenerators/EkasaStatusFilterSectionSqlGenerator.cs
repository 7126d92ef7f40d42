/*
 * Filters sale vouchers by their eKasa status. When the fiscal module is supported, the join part
 * left-joins the eKasa table on the voucher's EkasaGuid once and records that on the result. The
 * where part ORs one status test per checked option. When all three options or none are checked,
 * no fragments are yielded.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Documents;
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class EkasaStatusFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<SaleVoucherFilterSectionSqlGeneratorParams<EkasaStatusFilterSectionModel>, EkasaStatusFilterSectionModel, EkasaStatusFilterSectionSqlGeneratorResult, SaleVoucherAgendaFilterSqlGeneratorResult>
    {
        protected override string GenerateJoinSqlPart(SaleVoucherFilterSectionSqlGeneratorParams<EkasaStatusFilterSectionModel> generatorParams, EkasaStatusFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            // Without fiscal module support no join is produced, and it is not repeated when the
            // parameters report that the eKasa join already exists.
            if (!AppFeatureDetection.IsFiscalModuleSupported || generatorParams.IsJoinToEkasaGenerated)
            {
                return null;
            }

            filterSectionSqlGeneratorResult.IsJoinToEkasaGenerated = true;
            // A left join keeps vouchers that have no eKasa record; their eKasa columns are null.
            return $"LEFT JOIN {generatorParams.EkasaTableInfo.TableName} AS {generatorParams.EkasaTableInfo.TableAlias}" +
                   $" ON ({generatorParams.EntityTableInfo.TableAlias}.{nameof(SaleVoucher.EkasaGuid)}={generatorParams.EkasaTableInfo.TableAlias}.Guid)";
        }

        protected override SqlFragment GenerateWhereSqlPart(SaleVoucherFilterSectionSqlGeneratorParams<EkasaStatusFilterSectionModel> filterSectionSqlGeneratorParams, EkasaStatusFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateEkasaStatusWhereSqlParts(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateEkasaStatusWhereSqlParts(SaleVoucherFilterSectionSqlGeneratorParams<EkasaStatusFilterSectionModel> generatorParams)
        {
            // All options checked yields no status test, the same result as when none are checked
            // below.
            if (generatorParams.FilterSectionModel.ShowError && generatorParams.FilterSectionModel.ShowPrinted && generatorParams.FilterSectionModel.ShowNotPrinted)
            {
                yield break;
            }

            if (!generatorParams.FilterSectionModel.ShowPrinted && !generatorParams.FilterSectionModel.ShowError && !generatorParams.FilterSectionModel.ShowNotPrinted)
            {
                yield break;
            }

            if (generatorParams.FilterSectionModel.ShowPrinted)
            {
                // Status is compared with the integer value of the enum member.
                yield return CreateConditionThat().Column(generatorParams.EkasaTableInfo, nameof(SaleVoucherEkasa.Status))
                    .Equal().ValueAsExpr(() => (int)EkasaStatusEnum.Printed, nameof(EkasaStatusEnum.Printed))
                    .Apply();
            }
            if (generatorParams.FilterSectionModel.ShowError)
            {
                yield return CreateConditionThat().Column(generatorParams.EkasaTableInfo, nameof(SaleVoucherEkasa.Status))
                    .Equal().ValueAsExpr(() => (int)EkasaStatusEnum.Error, nameof(EkasaStatusEnum.Error))
                    .Apply();
            }
            if (generatorParams.FilterSectionModel.ShowNotPrinted)
            {
                var notPrintedStateCondition = CreateConditionThat().Column(generatorParams.EkasaTableInfo, nameof(SaleVoucherEkasa.Status))
                    .Equal().ValueAsExpr(() => (int)EkasaStatusEnum.NotPrinted, nameof(EkasaStatusEnum.NotPrinted))
                    .Apply();

                // A voucher with no EkasaGuid has no eKasa row to carry a status, so it is counted
                // as not printed. This test reads the voucher column, not the joined table.
                var emptyEkasaCondition = new SqlFragment($"{generatorParams.EntityTableInfo.TableAlias}.{nameof(SaleVoucher.EkasaGuid)} IS NULL");
                yield return BasicSqlGenerator.CreateOrStatement(notPrintedStateCondition, emptyEkasaCondition);
            }
        }
    }
}
