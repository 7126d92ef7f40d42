/*
 * Adds a varchar EmailSignatureText column to Company and fills every row with a placeholder
 * signature template, choosing the Slovak or Czech text from ApplicationLocale.
 */
using Pohoda.Core.Util;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [Velsara.Common.Migration.DatabaseMigration(2020032300)]
    public class AddEmailSignatureColumns_2020032300 : DatabaseMigrationBase
    {
        private const string FillEmailSignatureTextCZ = "UPDATE Company SET EmailSignatureText = '{jmeno_a_prijmeni}\r\n{pozice}\r\n{firma}\r\n{ulice_a_cislo}\r\n{psc} {obec}'";

        private const string FillEmailSignatureTextSK = "UPDATE Company SET EmailSignatureText = '{meno_a_priezvisko}\r\n{pozicia}\r\n{firma}\r\n{ulica_a_cislo}\r\n{psc} {obec}'";

        public override void Up()
        {
            // The early return also skips filling, so signature texts already stored are not
            // overwritten.
            if (ContainsColumn("Company", "EmailSignatureText"))
            {
                return;
            }

            AddColumn("Company", "EmailSignatureText", "varchar");

            // The two locale checks are independent; when neither flag is set, the new column is
            // left unfilled.
            if (ApplicationLocale.IsSlovak)
            {
                Connection.Execute(FillEmailSignatureTextSK);
            }

            if (ApplicationLocale.IsCzech)
            {
                this.Connection.Execute(FillEmailSignatureTextCZ);
            }
        }
    }
}
