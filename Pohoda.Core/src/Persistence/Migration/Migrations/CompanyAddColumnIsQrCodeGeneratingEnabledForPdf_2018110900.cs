/*
 * Adds the integer column IsQrCodeGeneratingEnabledForPdf to Company when missing, with 1 on every
 * existing row.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018110900)]
    class CompanyAddColumnIsQrCodeGeneratingEnabledForPdf_2018110900 : DatabaseMigrationBase
    {
        public override void Up()
        {
            if (!ContainsColumn("Company", "IsQrCodeGeneratingEnabledForPdf"))
            {
                AddColumn("Company", "IsQrCodeGeneratingEnabledForPdf", "integer");
                // Sits inside the check, so values already present are not reset to 1.
                Connection.Execute("UPDATE Company SET IsQrCodeGeneratingEnabledForPdf = 1");
            }
        }
    }
}
