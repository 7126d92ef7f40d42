/*
 * Creates a link table that ties a parent item template to a child template with a quantity, and a
 * price table that holds a named amount for each link and selling price. Both SQL strings are
 * assembled from interpolated pieces whose names come from the data model types through nameof.
 */
using Velsara.Common.Migration;
using System;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017092100)]
    public class CreateTablesForSuitAndComplet_2017092100 : DatabaseMigrationBase
    {
        /// <summary>
        /// Guid, SyncStatus and the date columns are spelled out literally, while the
        /// model-specific columns follow nameof, so renaming those properties changes the created
        /// column names. The table name passed for the existence check is the same nameof used
        /// inside CREATE TABLE, which keeps the check and the script in step.
        /// </summary>
        public override void Up()
        {
            // Parent-child item links with a quantity; there are no foreign keys here, unlike the
            // selling price table below.
            CreateTableIfNotExists(
                tableName: nameof(ItemTemplateToItemTemplateChild),
                createSql: $"CREATE TABLE {nameof(ItemTemplateToItemTemplateChild)}(Guid varchar(36) PRIMARY KEY NOT NULL, SyncStatus integer, ModifiedDate datetime,ServerModifiedDate datetime, PhSyncDate datetime, " +
                $"{nameof(ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)} varchar(36), {nameof(ItemTemplateToItemTemplateChild.ItemTemplateChildGuid)} varchar(36),Quantity float" +
                ");"
                );

            // Prices for each parent-child link. The foreign keys reference the link table and
            // SellingPrice, so both must already exist.
            CreateTableIfNotExists(
                tableName: nameof(ItemTemplateToItemTemplateChildSellingPrice),
                createSql: $"CREATE TABLE {nameof(ItemTemplateToItemTemplateChildSellingPrice)}(Guid varchar(36) PRIMARY KEY NOT NULL, SyncStatus integer, ModifiedDate datetime, ServerModifiedDate datetime, PhSyncDate datetime, " +
                $"{nameof(ItemTemplateToItemTemplateChildSellingPrice.ItemTemplateToItemTemplateChildGuid)} varchar(36), {nameof(ItemTemplateToItemTemplateChildSellingPrice.SellingPriceGuid)} varchar(36), " +
                $"{nameof(ItemTemplateToItemTemplateChildSellingPrice.Name)} varchar, {nameof(ItemTemplateToItemTemplateChildSellingPrice.Amount)} float," +
                $"FOREIGN KEY({nameof(ItemTemplateToItemTemplateChildSellingPrice.ItemTemplateToItemTemplateChildGuid)}) REFERENCES {nameof(ItemTemplateToItemTemplateChild)}({nameof(ItemTemplateToItemTemplateChild.Guid)})," +
                $"FOREIGN KEY({nameof(ItemTemplateToItemTemplateChildSellingPrice.SellingPriceGuid)}) REFERENCES {nameof(SellingPrice)}({nameof(SellingPrice.Guid)})" +
                ");"
                );
        }
    }
}
