namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.DocumentItems;

    /// <summary>
    /// Adds nothing beyond the item base.
    /// </summary>
    public class AdvanceInvoiceTaxDocumentItemRepository : DocumentItemRepositoryBase<AdvanceInvoiceTaxDocumentItem>
    {
    }
}
