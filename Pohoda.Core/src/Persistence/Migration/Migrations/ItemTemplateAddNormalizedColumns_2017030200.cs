/*
 * Migration 2017030200 adds CodeNormalized and EanNormalized to ItemTemplate, then rewrites the
 * search columns of every row and indexes the two new columns. Rows are read through
 * ItemTemplateSearch, a narrow mapping onto the ItemTemplate table, and each row gets its own
 * parameterized UPDATE keyed by Guid. NameNormalized and PLUAsString are written but not added
 * here, so they must already exist; PLUAsString comes from migration 2017021000.
 */
using SQLite;
using Velsara.Common.Extensions;
using Velsara.Common.Migration;
using System;
using System.Linq;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017030200)]
    public class ItemTemplateAddNormalizedColumns_2017030200 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists(
                tableName: nameof(ItemTemplate),
                columnName: nameof(ItemTemplate.CodeNormalized),
                columnType: SqliteTypes.Varchar.ToString());

            AddColumnIfNotExists(
                tableName: nameof(ItemTemplate),
                columnName: nameof(ItemTemplate.EanNormalized),
                columnType: SqliteTypes.Varchar.ToString());


            // ToList reads every row into memory before the first UPDATE runs.
            foreach (var itemTemplate in Connection.Table<ItemTemplateSearch>().ToList())
            {
                var command = Connection.CreateCommand($"UPDATE {nameof(ItemTemplate)} SET {nameof(ItemTemplate.CodeNormalized)} = $codeNormalized, {nameof(ItemTemplate.NameNormalized)} = $nameNormalized, {nameof(ItemTemplate.EanNormalized)} = $eanNormalized, {nameof(ItemTemplate.PLUAsString)} = $pluAsString WHERE {nameof(ItemTemplate.Guid)} = $guid");

                command.Bind("$codeNormalized", itemTemplate.Code.NormalizeForSearch());
                command.Bind("$nameNormalized", itemTemplate.Name.NormalizeForSearch());
                command.Bind("$eanNormalized", itemTemplate.EAN.NormalizeForSearch());
                // A PLU of 42 is stored as "42"; a null PLU is stored as an empty string, not
                // NULL.
                command.Bind("$pluAsString", itemTemplate.PLU?.ToString() ?? String.Empty);
                command.Bind("$guid", itemTemplate.Guid);
                command.ExecuteNonQuery();
            }

            // The false argument makes these indexes non-unique, so duplicate codes or EANs are
            // allowed.
            Connection.CreateIndex(nameof(ItemTemplate), nameof(ItemTemplate.CodeNormalized), false);
            Connection.CreateIndex(nameof(ItemTemplate), nameof(ItemTemplate.EanNormalized), false);
        }

        /// <summary>
        /// Maps onto the ItemTemplate table so that only these five columns are read.
        /// </summary>
        [TableAttribute(nameof(ItemTemplate))]
        class ItemTemplateSearch
        {
            public Guid Guid { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
            public string EAN { get; set; }
            public int? PLU { get; set; }
        }
    }
}
