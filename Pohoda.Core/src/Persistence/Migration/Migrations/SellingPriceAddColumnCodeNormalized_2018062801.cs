/*
 * Adds CodeNormalized to SellingPrice, fills it for each row from Code through NormalizeForSearch,
 * then indexes the new column.
 */
using System;
using SQLite;
using Velsara.Common.Migration;
using System.Linq;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018062801)]
    class SellingPriceAddColumnCodeNormalized_2018062801 : DatabaseMigrationBase
    {
        public override void Up()
        {
            AddColumnIfNotExists("SellingPrice", "CodeNormalized", "varchar");

            // All rows are loaded up front and then updated with one command per row, matched by
            // Guid.
            var sellingPrices = Connection.Table<SellingPriceSearch>().ToList();
            foreach (var sellingPrice in sellingPrices)
            {
                var sqlCommand = Connection.CreateCommand(
                    "UPDATE SellingPrice SET CodeNormalized = $codeNormalized WHERE Guid = $guid");

                sqlCommand.Bind("$codeNormalized", sellingPrice.Code.NormalizeForSearch());
                sqlCommand.Bind("$guid", sellingPrice.Guid);

                sqlCommand.ExecuteNonQuery();
            }
            
            // The index is created after the fill, so it is built once over the final values.
            Connection.CreateIndex("SellingPrice", "CodeNormalized");
        }

        /// <summary>
        /// Maps only Guid and Code onto the SellingPrice table, so the read does not depend on the
        /// table's other columns.
        /// </summary>
        [Table("SellingPrice")]
        class SellingPriceSearch
        {
            public Guid Guid { get; set; }
            public string Code { get; set; }
        }
    }
}
