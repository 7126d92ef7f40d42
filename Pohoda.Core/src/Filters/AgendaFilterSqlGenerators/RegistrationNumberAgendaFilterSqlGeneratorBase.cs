/*
 * Shared base for registration number agenda SQL generators. The result builder lets the general
 * base create the result, applies eight registration number sections in order, and then rewrites
 * the grouping, joins, ordering and extra select columns. After that rewrite each row carries data
 * from its item template and from the storage of that template's root warehouse division. Each
 * section's params object receives an item template table info.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using SQLite;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public abstract class RegistrationNumberAgendaFilterSqlGeneratorBase<TRegistrationNumberAgendaFilterModel>
         : AgendaFilterSqlGeneratorBase<RegistrationNumber, IRegistrationNumberTransferSectionSqlGeneratorParams, TRegistrationNumberAgendaFilterModel, AgendaFilterSqlGeneratorResult> where TRegistrationNumberAgendaFilterModel : RegistrationNumberAgendaFilterModelBase
    {
        protected override AgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(TRegistrationNumberAgendaFilterModel model, Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

            ApplyFilterSection(model.RegistrationNumberSearchedTextFilterSectionModel, result);
            ApplyFilterSection(model.WarehouseFilterSectionModel, result);
            ApplyFilterSection(model.StockedRegistrationNumberFilterSectionModel, result);
            ApplyFilterSection(model.ItemTemplateNameForRegistrationNumberFilterSectionModel, result);
            ApplyFilterSection(model.RegistrationNumberForRegistrationNumberFilterSectionModel, result);
            ApplyFilterSection(model.ExpirationFilterSectionModel, result);
            ApplyFilterSection(model.AmountForRegistrationNumberFilterSectionModel, result);
            ApplyFilterSection(model.OtherOptionsForRegistrationNumberFilterSectionModel, result);

            // This runs last because it appends to the select built above and assigns the
            // group-by, join and order-by parts outright.
            ApplySpecificSqlParts(result);

            return result;
        }

        protected override IRegistrationNumberTransferSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
        {
            // Each params object gets its own freshly built item template table info.
            return new RegistrationNumberTransferSectionSqlGeneratorParams<TFilterSectionModel>
            {
                ItemTemplateTableInfo = GetItemTemplateTableInfo()
            };
        }

        FilterQueryTableInfo GetItemTemplateTableInfo()
        {
            var tableName = ((SQLiteConnection)Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection).GetMapping<ItemTemplate>().TableName;
            // Both helper table infos pass GetEntityTableAlias() as the second constructor
            // argument and need the provider connection to be a SQLiteConnection.
            var tableInfo = new FilterQueryTableInfo(tableName, GetEntityTableAlias());
            return tableInfo;
        }

        FilterQueryTableInfo GetStorageTableInfo()
        {
            var tableName = ((SQLiteConnection)Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection).GetMapping<Storage>().TableName;
            var tableInfo = new FilterQueryTableInfo(tableName, GetEntityTableAlias());
            return tableInfo;
        }

        AgendaFilterSqlGeneratorResult ApplySpecificSqlParts(AgendaFilterSqlGeneratorResult result)
        {
            var tableInfo = GetEntityTableInfo();
            var itemTemplateTableInfo = GetItemTemplateTableInfo();
            var storageTableInfo = GetStorageTableInfo();

            // Grouping by the entity Guid sets IsGroupByEntityIdGenerated. The new group-by list
            // replaces any entries present before, and the new join list below likewise replaces
            // earlier join entries, including any added by the sections.
            result.IsGroupByEntityIdGenerated = true;
            result.GroupBySqlPartList = new List<string>()
            {
                tableInfo.TableAlias + ".Guid"
            };

            // AvailableQuantity is the quantity minus the complaint quantity; for example, 10 and
            // 3 give 7.
            result.SelectSqlPart += ", (" + tableInfo.TableAlias + ".Quantity - " + tableInfo.TableAlias + ".ComplaintQuantity) AS AvailableQuantity";
            result.SelectSqlPart += ", "
                + itemTemplateTableInfo.TableAlias + ".Code AS ItemTemplateCode, "
                + tableInfo.TableAlias + ".NameNormalized AS NameNormalized, "
                + itemTemplateTableInfo.TableAlias + ".Name AS ItemTemplateName, "
                + itemTemplateTableInfo.TableAlias + ".NameNormalized AS ItemTemplateNameNormalized, "
                + itemTemplateTableInfo.TableAlias + ".Unit, "
                + itemTemplateTableInfo.TableAlias + ".UnitPrice AS Price, "
                + itemTemplateTableInfo.TableAlias + ".PurchasePrice AS PurchasePrice, "
                + itemTemplateTableInfo.TableAlias + ".RegistrationNumberType, "
                + itemTemplateTableInfo.TableAlias + ".RootWarehouseDivisionGuid AS WarehouseDivisionRootId, "
                + storageTableInfo.TableAlias + ".Code AS WarehouseName";

            // LEFT JOIN keeps registration numbers whose item template or storage row is missing,
            // with NULL in the joined columns; the table names here are written literally.
            var joinItemTemplate = $" LEFT JOIN ItemTemplate AS {itemTemplateTableInfo.TableAlias} ON {itemTemplateTableInfo.TableAlias}.Guid = {tableInfo.TableAlias}.ItemTemplateGuid";
            // The storage row is matched against WarehouseDivisionRootId, the name the select
            // gives to the item template's RootWarehouseDivisionGuid, so this join relies on the
            // item template join.
            var joinStorage = $" LEFT JOIN Storage AS {storageTableInfo.TableAlias} ON {storageTableInfo.TableAlias}.Guid = WarehouseDivisionRootId";

            result.JoinSqlPartList = new List<string>() { joinItemTemplate, joinStorage };
            // Rows sort first by item template name. Within one item, the CASE maps NULL to 1 and
            // any date to 0, so a number without an expiration date sorts after one that has a
            // date. Ties are then broken by expiration date and by the number's own normalized
            // name.
            result.OrderBySqlPart = " ORDER BY ItemTemplateNameNormalized, CASE WHEN " + tableInfo.TableAlias + ".ExpirationDate IS NULL THEN 1 ELSE 0 END, " + tableInfo.TableAlias + ".ExpirationDate, " + tableInfo.TableAlias + ".NameNormalized";

            return result;
        }
    }
}
