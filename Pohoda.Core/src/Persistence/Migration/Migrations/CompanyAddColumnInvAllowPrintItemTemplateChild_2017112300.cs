/*
 * Adds an integer InvAllowPrintItemTemplateChild column to Company and sets it to 1 on every row
 * already in the table.
 */
using SQLite;
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2017112300)]
    public class CompanyAddColumnInvAllowPrintItemTemplateChild_2017112300 : DatabaseMigrationBase
    {
        public override void Up()
        {
            // The explicit check limits the backfill to the run that creates the column, so a
            // rerun keeps any value set later.
            if (!ContainsColumn("Company", "InvAllowPrintItemTemplateChild"))
            {
                AddColumn("Company", "InvAllowPrintItemTemplateChild", "integer");
                Connection.Execute("UPDATE Company SET InvAllowPrintItemTemplateChild = 1");
            }
        }
    }
}
