/*
 * Shared base for item template agenda SQL generators, with the entity fixed to ItemTemplate and
 * the result type fixed to the plain AgendaFilterSqlGeneratorResult. Its result builder first lets
 * the general base create the result, then applies six common filter sections to that one object
 * in a fixed order. Derived generators extend it by calling it before they add their own sections.
 * Rows are always ordered by the normalized name.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public abstract class ItemTemplateAgendaFilterSqlGeneratorBase<TItemTemplateAgendaFilterModel>
         : AgendaFilterSqlGeneratorBase<ItemTemplate, IItemTemplateSectionSqlGeneratorParams, TItemTemplateAgendaFilterModel, AgendaFilterSqlGeneratorResult>
        where TItemTemplateAgendaFilterModel : ItemTemplateAgendaFilterModelBase
    {
        protected override AgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(TItemTemplateAgendaFilterModel model, Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

            ApplyFilterSection(model.WarehouseFilterSectionModel, result);
            ApplyFilterSection(model.SearchedTextFilterSectionModel, result);
            ApplyFilterSection(model.ItemTemplateNameFilterSectionModel, result);
            ApplyFilterSection(model.TextFilterSectionModel, result);
            ApplyFilterSection(model.ItemTemplateTypeFilterSectionModel, result);
            ApplyFilterSection(model.AmountFilterSectionModel, result);

            return result;
        }

        /// <summary>
        /// Each section of an item template filter gets a new params object, typed to that
        /// section's model.
        /// </summary>
        protected override IItemTemplateSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
        {
            return new ItemTemplateSectionSqlGeneratorParams<TFilterSectionModel>();
        }

        protected override string GenerateOrderBySqlPart(TItemTemplateAgendaFilterModel model)
        {
            return $" ORDER BY {GetEntityTableInfo().TableAlias}.NameNormalized";
        }
    }
}
