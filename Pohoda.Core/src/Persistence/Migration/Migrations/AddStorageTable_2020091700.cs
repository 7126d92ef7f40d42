
/*
 * Creates the Storage table unless it already exists.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2020091700)]
    public class AddStorageTable_2020091700 : DatabaseMigrationBase
    {
        /// <summary>
        /// Next to storage fields such as Code, Name and ParentId, the script declares the sync
        /// columns PhSyncDate, CreatedBy, ServerModifiedDate, ModifiedDate, SyncDate and SyncStatus
        /// plus a 36-character Guid primary key; IsNegativeStockQuantityAllowedByUser is dropped
        /// again by the StorageDrop migration.
        /// </summary>
        private const string CreateStorageTableScript = "CREATE TABLE \"Storage\" (\r\n\"OfferTo\" integer ,\r\n\"StoreId\" integer ,\r\n\"Code\" varchar ,\r\n\"Name\" varchar ,\r\n\"ParentId\" varchar(36) ,\r\n\"IsDeleted\" integer ,\r\n\"IsNegativeStockQuantityAllowed\" integer ,\r\n\"IsNegativeStockQuantityAllowedByUser\" integer ,\r\n\"PhSyncDate\" bigint ,\r\n\"CreatedBy\" varchar(36) ,\r\n\"ServerModifiedDate\" bigint ,\r\n\"ModifiedDate\" bigint ,\r\n\"SyncDate\" bigint ,\r\n\"SyncStatus\" integer ,\r\n\"Guid\" varchar(36) primary key not null )";

        public override void Up()
        {
            CreateTableIfNotExists("Storage", CreateStorageTableScript);
        }
    }
}
