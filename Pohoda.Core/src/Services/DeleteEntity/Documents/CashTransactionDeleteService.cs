/*
 * Deletes cash transactions of any cash transaction subtype and supplies only the confirmation
 * title format used with the document number.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
   public class CashTransactionDeleteService<TDocument, TDocumentItem> : DocumentDeleteService<TDocument, TDocumentItem>
      where TDocument : CashTransaction<TDocumentItem>, new()
      where TDocumentItem : CashTransactionItem, new()
   {
      protected override string DeletedEntityTitle => SharedStrings.CashTransactionTextDelete;
   }
}
