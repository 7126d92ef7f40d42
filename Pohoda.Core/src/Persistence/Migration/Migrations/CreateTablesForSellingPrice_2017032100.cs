/*
 * Migration 2017032100 creates the SellingPrice table and the ItemTemplateSellingPrice link table,
 * each only if absent, and adds a varchar SellingPriceType column to BusinessPartner. Both tables
 * share the sync columns Guid, SyncStatus, ModifiedDate, ServerModifiedDate and PhSyncDate. Each
 * link row holds one ItemTemplate Guid, one SellingPrice Guid and an Amount, both Guids being
 * declared as foreign keys.
 */
using Velsara.Common.Migration;
using System;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017032100)]
    public class CreateTablesForSellingPrice_2017032100 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // Column names here are literal text rather than nameof, so renaming SellingPrice
            // properties does not change this schema.
            CreateTableIfNotExists(
                tableName: nameof(SellingPrice),
                createSql: "CREATE TABLE SellingPrice(Guid varchar(36) PRIMARY KEY NOT NULL, SyncStatus integer, ModifiedDate datetime, ServerModifiedDate datetime, PhSyncDate datetime, " +
                $"Code varchar, Name varchar," +
                $"Type integer, ValidityType integer, ValidFrom datetime, ValidTo datetime, " +
                "Margin float, Rebate float, Discount float, IsVatIncluded integer, Rounding float, Currency varchar, ExchangeRate float" +
                ");");

            // SQLite enforces these FOREIGN KEY clauses only while foreign key checking is
            // switched on for the connection.
            CreateTableIfNotExists(
                tableName: nameof(ItemTemplateSellingPrice),
                createSql: $"CREATE TABLE {nameof(ItemTemplateSellingPrice)}(Guid varchar(36) PRIMARY KEY NOT NULL, SyncStatus integer, ModifiedDate datetime, ServerModifiedDate datetime, PhSyncDate datetime, " +
                $"{nameof(ItemTemplateSellingPrice.ItemTemplateGuid)} varchar(36), {nameof(ItemTemplateSellingPrice.SellingPriceGuid)} varchar(36), " +
                $"{nameof(ItemTemplateSellingPrice.Name)} varchar, {nameof(ItemTemplateSellingPrice.Amount)} float," +
                $"FOREIGN KEY({nameof(ItemTemplateSellingPrice.ItemTemplateGuid)}) REFERENCES {nameof(ItemTemplate)}({nameof(ItemTemplate.Guid)})," +
                $"FOREIGN KEY({nameof(ItemTemplateSellingPrice.SellingPriceGuid)}) REFERENCES {nameof(SellingPrice)}({nameof(SellingPrice.Guid)})" +
                ");"
                );

            AddColumnIfNotExists(
                tableName: nameof(BusinessPartner),
                columnName: nameof(BusinessPartner.SellingPriceType),
                columnType: SqliteTypes.Varchar.ToString()
                );
        }
    }
}
