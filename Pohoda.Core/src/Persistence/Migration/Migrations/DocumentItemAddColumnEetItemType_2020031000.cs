/*
 * Adds an integer EetItemType column to six document item tables and sets it to
 * EetItemTypeEnum.NotSet in their existing rows, using one helper called once per table.
 */
using SQLite;
using Velsara.Common.Migration;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Eet;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Document item add column eet item type
    /// </summary>
    [DatabaseMigration(version: 2020031000)]
    public class DocumentItemAddColumnEetItemType_2020031000 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIntoTable(nameof(AdvanceInvoiceItem));
            AddColumnIntoTable("InvoiceItem");
            AddColumnIntoTable(nameof(CashTransactionItem));
            AddColumnIntoTable(nameof(ReceivedOrderItem));
            AddColumnIntoTable(nameof(SaleVoucherItem));
            AddColumnIntoTable(nameof(DocumentTemplateItem));
        }

        /// <summary>
        /// Returns early when the column already exists, so the NotSet fill runs only right after
        /// AddColumn and never overwrites stored values on a repeated Up.
        /// </summary>
        private void AddColumnIntoTable(string tableName)
        {
            const string columnName = "EetItemType";
            
            if (ContainsColumn(tableName, columnName)) 
                return;
            
            AddColumn(tableName, columnName, "integer");
                
            // The enum is cast to int because the column is an integer column.
            Connection.Execute($"UPDATE {tableName} SET {columnName} = {(int)EetItemTypeEnum.NotSet}");
        }
    }
}
