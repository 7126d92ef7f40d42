/*
 * Converts the datetime columns of a fixed list of tables to bigint by rebuilding each table. The
 * original is renamed to a Tmp copy and recreated from its stored CREATE statement, with datetime
 * replaced by bigint and foreign keys stripped. The new table is then refilled from the copy, with
 * each date passed through SqlUtils.CreateDateToTicksSql. Up resolves every table through
 * MetadataService before any table changes, then calls MigrateDateColumns once per found table,
 * which rewrites the SQL with ReplaceForeignKeyEvaluator. The Tmp copies remain after this
 * migration.
 */
using Pohoda.Core.Logging.Models;
using Velsara.Common.Migration;
using System;
using System.Text.RegularExpressions;
using Velsara.Common.Extensions;
using Pohoda.Core.Util;
using Pohoda.Core.Logging;
using Pohoda.Core.Persistence.Metadata;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018062800)]
    public class ChangeAllDateTimeColumnsToIntegerType_2018062800 : DatabaseMigrationBase
    {
        /// <summary>
        /// Tables are processed in this order; a name that MetadataService cannot resolve is logged
        /// and skipped, and the migration carries on.
        /// </summary>
        private readonly string[] migratedTableNames =
        {
            "GeneralPaymentType",
            "Country",
            "VatRateItem",
            "BankAccount",
            "CashRegister",
            "Company",
            "CompanyDeviceSettings",
            "BusinessPartner",
            "DeliveryAddress",
            "ItemTemplate",
            "InvoiceNumericalSerie",
            "Invoice",
            "InvoiceLiquidation",
            "AdvanceInvoiceNumericalSerie",
            "AdvanceInvoice",
            "AdvanceInvoiceLiquidation",
            "CashTransactionNumericalSerie",
            "CashTransaction",
            "SaleVoucherNumericalSerie",
            "SaleVoucher",
            "SellingPrice",
            "ItemTemplateSellingPrice",
            "EntityBackup",
            "ItemTemplateToItemTemplateChildSellingPrice",
            "ItemTemplateToItemTemplateChild",
            "PaymentType",
            "EntitySynchronizationInfo"
        };

        public override void Up()
        {
            // All lookups finish before the first rename, so each DatabaseTableInfo describes its
            // table as it was before this migration changed anything.
            var tableInfos = new List<DatabaseTableInfo>();
            foreach (var migratedTableName in migratedTableNames)
            {
                var tableInfo = MetadataService.GetTableInfo(migratedTableName);
                if (tableInfo == null)
                {
                    LogProvider.ErrorLog.LogError(LoggedError.Create(
                        "Cannot migrate dates for table because it does not exist.",
                        this.GetType().Name + ".Up")
                        .WithAdditionalData("Table: " + migratedTableName));
                    continue;
                }
                tableInfos.Add(tableInfo);
            }

            foreach (var tableInfo in tableInfos)
            {
                MigrateDateColumns(tableInfo);
            }
        }

        private void MigrateDateColumns(DatabaseTableInfo tableInfo)
        {
            var tableName = tableInfo.Name;
            var tempTableName = tableName + "Tmp";
            var datetimeColumnNames = new List<string>();
            var columnNames = new List<string>();
            foreach (var columnInfo in tableInfo.Columns)
            {
                // Only columns declared exactly as datetime are converted; every other column is
                // copied unchanged.
                if (columnInfo.Type == "datetime")
                {
                    datetimeColumnNames.Add(columnInfo.Name);
                }
                else
                {
                    columnNames.Add(columnInfo.Name);
                }
            }

            // A table with nothing to convert is logged and left untouched, with no rename and no
            // dropped indexes.
            if (!datetimeColumnNames.Any())
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(
                    "No columns with datetime type found during migration.",
                    this.GetType().Name + ".MigrateDateColumns")
                    .WithAdditionalData("Table: " + tableName + ", create table sql: "
                    + tableInfo.Sql));
                return;
            }

            // In SQLite, index names are schema-wide and stay with the renamed table. They are
            // dropped here so the stored index SQL can run again on the new table at the end.
            foreach (var index in tableInfo.Indices)
            {
                Connection.Execute("DROP INDEX " + index.Name);
            }
            Connection.Execute("ALTER TABLE " + tableName + " RENAME TO " + tempTableName);

            var newSql = tableInfo.Sql;
            foreach (var datetimeColumnName in datetimeColumnNames)
            {
                newSql = MetadataService.ReplaceColumnDataType(newSql, datetimeColumnName, "datetime", "bigint");
            }

            // Jsou odstraneny FOREIGN KEY, ktere mohou sahat na jine tabulky, ktere jeste nebyly migrovany
            var deleteForeignKeyRegex = @"(?<foreignKeyPart>(,)?\s*(?i:FOREIGN)\s+(?i:KEY)\s*.+?)?\s*(?i:REFERENCES).+?(?<commaOrBracePart>,|\)\s*$)";
            newSql = Regex.Replace(newSql, deleteForeignKeyRegex, ReplaceForeignKeyEvaluator, RegexOptions.Singleline);

            Connection.Execute(newSql);

            var newColumnNames = columnNames.Concat(datetimeColumnNames).JoinStringsWith(", ");
            // Both lists put the plain columns first and the datetime columns last, in the same
            // order, so the positions match. For columns Guid, Name and CreatedDate on Country,
            // this gives INSERT INTO Country(Guid, Name, CreatedDate) SELECT Guid, Name, followed
            // by the CreateDateToTicksSql form of CreatedDate, FROM CountryTmp.
            var oldColumnNames = columnNames.Concat(datetimeColumnNames.Select(SqlUtils.CreateDateToTicksSql)).JoinStringsWith(", ");

            var insertSql = "INSERT INTO " + tableName + "(" + newColumnNames + ") "
                + "SELECT " + oldColumnNames + " FROM " + tempTableName;
            Connection.Execute(insertSql);

            foreach (var index in tableInfo.Indices)
            {
                Connection.Execute(index.Sql);
            }
        }

        /// <summary>
        /// With no FOREIGN KEY prefix, the match is a column-level REFERENCES clause and only its
        /// terminator is kept, so BankGuid varchar(36) REFERENCES Bank(Guid), becomes BankGuid
        /// varchar(36),. A table-level clause such as , FOREIGN KEY (A) REFERENCES T(Guid) )
        /// collapses to the closing brace. One ending in a comma is removed together with that
        /// comma.
        /// </summary>
        private string ReplaceForeignKeyEvaluator(Match m)
        {
            var fkPart = m.Groups["foreignKeyPart"];
            var commaOrBracePart = m.Groups["commaOrBracePart"].Value;
            if (!fkPart.Success)
            {
                return commaOrBracePart;
            }
            if (commaOrBracePart == ",")
            {
                return "";
            }
            return commaOrBracePart;
        }
    }
}
