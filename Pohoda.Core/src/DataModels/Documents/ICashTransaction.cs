using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// A receipt or expense cash transaction, whatever its item type.
    /// </summary>
    public interface ICashTransaction : IAccountableDocument
    {
        TransactionTypeEnum TransactionType { get; set; }
    }
}
