using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Eet
{
    /// <summary>
    /// Adds synchronisation state to a document that carries EET data and EET item types.
    /// </summary>
    public interface IEetDocument : IEetDataSupportDocument, IDocumentWithEetItemTypeItems
    {
        bool IsSyncing { get; set; }
        Pohoda.Core.DataModels.Enums.ItemSyncStatus SyncStatus { get; set; }
    }
}
