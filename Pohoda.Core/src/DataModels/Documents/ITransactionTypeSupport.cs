/*
 * Exposes a document's transaction type as an enum value.
 */
using Pohoda.Core.DataModels.Enums;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface ITransactionTypeSupport
    {
        TransactionTypeEnum TransactionType { get; set; }
    }
}
