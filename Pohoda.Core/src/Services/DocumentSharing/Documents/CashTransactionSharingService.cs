/*
 * Sharing service for cash transactions, taking all behavior from DocumentSharingServiceBase
 * unchanged.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Services.FileSharing;

namespace Pohoda.Core.Services.DocumentSharing.Documents
{
    public class CashTransactionSharingService : DocumentSharingServiceBase<CashTransaction, CashTransactionItem>
    {
    }
}
