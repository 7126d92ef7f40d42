/*
 * Adds DestinationDocumentType to DocumentTemplate and fills every existing row with the integer
 * value of DocumentTypeEnum.IssuedInvoice, then adds a SymConst text column. The two columns are
 * handled independently, so SymConst is still added when DestinationDocumentType already exists.
 */
using Velsara.Common.Migration;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2023012600)]
    public class AddColumnDestinationDocumentTypeAndSymConstToTableDocumentTemplate_2023012600 : DatabaseMigrationBase
    {
        private const string documentTemplateTableName = "DocumentTemplate";
        private const string destinationDocumentTypeColumnName = "DestinationDocumentType";

        public override void Up()
        {
            if (!ContainsColumn(documentTemplateTableName, destinationDocumentTypeColumnName))
            {
                AddColumn(documentTemplateTableName, destinationDocumentTypeColumnName, "integer");
                // There is no WHERE clause, so every template present when the column is created
                // gets IssuedInvoice.
                Connection.Execute($"UPDATE {documentTemplateTableName} SET {destinationDocumentTypeColumnName} = {(int)DocumentTypeEnum.IssuedInvoice}");
            }

            AddColumnIfNotExists(documentTemplateTableName, "SymConst", "varchar");
        }
    }
}
