/*
 * Builds a WHERE fragment for registration numbers. It ORs RegistrationNumberType tests for each
 * ticked kind (serial number, batch, none). When search text is given, that OR is ANDed with a
 * LIKE substring match on the registration number name. Subclasses adjust the result through two
 * hooks. SetEntityTableInfoIfNeeded runs before the entity alias is read.
 * PrepareSqlStringForSqlFragment builds the final SQL from the entity alias, the
 * RegistrationNumber alias, the LIKE operand and the type condition.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Services.Sql;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public abstract class RegistrationNumberFilterSectionSqlGeneratorBase<TRegistrationNumberFilterSectionSqlGeneratorParams, TRegistrationNumberFilterSectionModel> : FilterSectionSqlGeneratorBase<TRegistrationNumberFilterSectionSqlGeneratorParams, TRegistrationNumberFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult> where TRegistrationNumberFilterSectionSqlGeneratorParams : FilterSectionSqlGeneratorParams<TRegistrationNumberFilterSectionModel> where TRegistrationNumberFilterSectionModel : RegistrationNumberFilterSectionModelBase
    {
        /// <summary>
        /// Does nothing by default; an override may replace EntityTableInfo before
        /// CreateRegistrationNumberCondition reads its alias.
        /// </summary>
        protected virtual void SetEntityTableInfoIfNeeded(TRegistrationNumberFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
        {
        }

        protected override SqlFragment GenerateWhereSqlPart(TRegistrationNumberFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            return CreateRegistrationNumberCondition(filterSectionSqlGeneratorParams);
        }

        protected virtual string PrepareSqlStringForSqlFragment(string tableAlias, string registrationNumberAlias, string likeSqlFragment, string sqlRegistrationNumberTypeFragment)
        {
            // Default shape: the entity's Guid must appear among the ItemTemplateGuid values of
            // RegistrationNumber rows whose Name matches the pattern.
            return $"({sqlRegistrationNumberTypeFragment}) AND ({tableAlias}.Guid IN (SELECT {registrationNumberAlias}.ItemTemplateGuid FROM RegistrationNumber as {registrationNumberAlias} WHERE ({registrationNumberAlias}.Name LIKE {likeSqlFragment})))";
        }

        protected virtual SqlFragment CreateRegistrationNumberCondition(TRegistrationNumberFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
        {
            SetEntityTableInfoIfNeeded(filterSectionSqlGeneratorParams);

            string tableAlias = filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias;

            // The :D format writes the enum member's numeric value, so the SQL compares
            // RegistrationNumberType against an integer.
            string sqlSerialNumber = filterSectionSqlGeneratorParams.FilterSectionModel.HasSerialNumber ? $"{tableAlias}.RegistrationNumberType={RegistrationNumberType.SerialNumber:D}" : null;
            string sqlBatch = filterSectionSqlGeneratorParams.FilterSectionModel.HasBatch ? $"{tableAlias}.RegistrationNumberType={RegistrationNumberType.Batch:D}" : null;
            string sqlNotRegistrationNumber = filterSectionSqlGeneratorParams.FilterSectionModel.IsWithoutRegistrationNumber ? $"{tableAlias}.RegistrationNumberType={RegistrationNumberType.None:D}" : null;

            string sqlRegistrationNumberType = new[] { sqlSerialNumber, sqlBatch, sqlNotRegistrationNumber }.CreateOrStatement();

            // Blank or whitespace-only search text: only the type condition is returned, with no
            // LIKE.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.RegistrationNumber.IsNullOrWhiteSpace())
            {
                return new SqlFragment(sqlRegistrationNumberType);
            }

            string valueToSearch;

            // Text containing % is a substring search too: the typed % is escaped to match
            // literally, and wildcards are added on both sides with an ESCAPE clause.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.RegistrationNumber.Contains('%'))
            {
                var sqlStringEscapeService = MvvmCross.Mvx.IoCProvider.Resolve<SqlStringEscapeService>();

                var (escapedString, sqlEscapeCharacter) = sqlStringEscapeService.EscapePercentChar(filterSectionSqlGeneratorParams.FilterSectionModel.RegistrationNumber);

                // Single quotes are doubled so the text stays inside the SQL string literal, and
                // the escape clause from the service follows the closing quote.
                valueToSearch = $"'%{escapedString.Replace("'", "''")}%'{sqlStringEscapeService.CreateEscapeSqlFragment(sqlEscapeCharacter)}";
            }
            else
            {
                // Without %, no escaping is needed; wildcards on both sides make it a substring search.
                valueToSearch = $"'%{filterSectionSqlGeneratorParams.FilterSectionModel.RegistrationNumber.Replace("'", "''")}%'";
            }

            // "rn" is the alias the LIKE uses for the RegistrationNumber table, in both the
            // default and overriding shapes.
            string sql = PrepareSqlStringForSqlFragment(tableAlias, "rn", valueToSearch, sqlRegistrationNumberType);

            return new SqlFragment(sql);
        }
    }
}
