using Pohoda.Core.Filters.SqlGenerators;
using Pohoda.Core.Util;
using System;
using Velsara.Common.Extensions;
using System.Linq.Expressions;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Builders;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using MvvmCross;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    /// <summary>
    /// Abstraktní třída pro generování SQL pro danou sekci filtru.
    /// </summary>
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class FilterSectionSqlGeneratorBase<TFilterSectionSqlGeneratorParams, TFilterSectionModel, TFilterSectionSqlGeneratorResult, TAgendaFilterSqlGeneratorResult>
        : IFilterSectionSqlGenerator<TFilterSectionModel>
        where TFilterSectionSqlGeneratorParams : FilterSectionSqlGeneratorParams<TFilterSectionModel>
        where TFilterSectionModel : IFilterSectionModel
        where TFilterSectionSqlGeneratorResult : FilterSectionSqlGeneratorResult<TAgendaFilterSqlGeneratorResult>, new()
        where TAgendaFilterSqlGeneratorResult : AgendaFilterSqlGeneratorResult
    {
        /// <summary>
        /// Resolved lazily from the IoC container on first use and then cached for the life of this
        /// generator instance.
        /// </summary>
        private BasicSqlGenerator basicSqlGenerator;

        /// <summary>
        /// Vrca instanci tøídy <see cref="BasicSqlGenerator"/>.
        /// </summary>
        protected BasicSqlGenerator BasicSqlGenerator => basicSqlGenerator ?? (basicSqlGenerator = Mvx.IoCProvider.Resolve<BasicSqlGenerator>());

        /// <summary>
        /// Explicit interface entry point: the caller passes the non-generic params, so the runtime
        /// type is checked before the typed overload is used.
        /// </summary>
        IFilterSectionSqlGeneratorResult IFilterSectionSqlGenerator<TFilterSectionModel>.GenerateSql(IFilterSectionSqlGeneratorParams filterSqlGeneratorParams)
        {
            // A null argument also fails this check and then throws a NullReferenceException on
            // GetType, not the descriptive exception.
            if (!(filterSqlGeneratorParams is TFilterSectionSqlGeneratorParams))
            {
                throw new Exception("Unexpected params type: " + filterSqlGeneratorParams.GetType().FullName + ". Expected type: " + typeof(TFilterSectionSqlGeneratorParams).FullName);
            }

            return GenerateSql((TFilterSectionSqlGeneratorParams)filterSqlGeneratorParams);
        }

        /// <summary>
        /// Provede generování SQL pro danou sekci filtru a vrátí ve výsledku, jaké klauzule je tøeba pøidat do SQL.
        /// </summary>
        private TFilterSectionSqlGeneratorResult GenerateSql(TFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
        {
            // Where is generated before join and group by so that the later overrides can read or
            // add to the result the where step has already filled.
            var result = new TFilterSectionSqlGeneratorResult();
            result.WhereSqlPart = GenerateWhereSqlPart(filterSectionSqlGeneratorParams, result);
            result.JoinSqlPart = GenerateJoinSqlPart(filterSectionSqlGeneratorParams, result);
            result.GroupBySqlPart = GenerateGroupBySqlPart(filterSectionSqlGeneratorParams, result);
            // The left operator is set only when there is real where SQL; an empty or whitespace
            // condition leaves it null so that no dangling AND is joined into the query.
            result.LeftWhereOperator = result.WhereSqlPart == null || result.WhereSqlPart.Sql.IsNullOrWhiteSpace() ? null : GenerateWhereLeftOperand();
            return result;
        }

        /// <summary>
        /// Vrátí výraz, který se použije v "join" klauzuli.
        /// </summary>
        protected virtual string GenerateJoinSqlPart(TFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams, TFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            return null;
        }

        /// <summary>
        /// Vrátí výraz, který se pou¾ije ve "where" klauzuli.
        /// </summary>
        protected virtual SqlFragment GenerateWhereSqlPart(TFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams, TFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            return null;
        }

        /// <summary>
        /// Vrátí levý operand, který se použí u metody <see cref="GenerateWhereSqlPart"/>.
        /// </summary>
        protected virtual string GenerateWhereLeftOperand()
        {
            // Default joins this section to the preceding conditions with AND, padded with spaces
            // on both sides.
            return " AND ";
        }

        /// <summary>
        /// Vrátí výraz, který se pou¾ije ve "group by" klauzuli.
        /// </summary>
        protected virtual string GenerateGroupBySqlPart(TFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams, TFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            return null;
        }

        /// <summary>
        /// Vytvoøí a vrátí builder pro konestrukci where klauzule.
        /// </summary>
        protected SqlConditionBuilder CreateConditionThat()
        {
            return new SqlConditionBuilder(GetQueryParameterNamePrefix());
        }

        /// <summary>
        /// Pøidá nový SQL statement do aktuálního where SQL výrazu odìleným pomocí "AND".
        /// </summary>
        protected string AddSqlStatement(string sqlStatement, string addSqlStatement)
        {
            // With an empty current statement the new one is returned as is, without parentheses;
            // for example "A" plus "B" gives "A AND (B)", while "" plus "B" gives "B".
            if (!sqlStatement.IsNullOrEmpty())
            {
                return sqlStatement + " AND ("+ addSqlStatement + ")";
            }
            else {
                return addSqlStatement;
            }
        }

        /// <summary>
        /// Vytvoøí novou SQL parametr do SQL.
        /// </summary>
        protected SqlQueryParameter<TValue> CreateSqlQueryParameter<TValue>(Expression<Func<TValue>> valueExpr, string queryParameterName = null)
        {
            // The prefix keeps parameter names from different sections apart when their conditions
            // are combined into one query.
            return BasicSqlGenerator.CreateSqlQueryParameter(valueExpr, GetQueryParameterNamePrefix(), queryParameterName);
        }

        //----- Zde je uveden default prefix pro jménem query parametru, je lepé ho však pøepsat v konkrétní tøídì.

        /// <summary>
        /// Vrací prefix pro jméno parametru, který se bude používat u metody <see cref="CreateSqlQueryParameter{TValue}(Expression{Func{TValue}}, String)"/>.
        /// </summary>
        protected virtual string GetQueryParameterNamePrefix()
        {
            // Example: IssuedOfferStatusFilterSectionSqlGenerator yields the prefix
            // "IssuedOfferStatus".
            return this.GetType().Name.Replace("FilterSectionSqlGenerator", "");
        }
    }
}
