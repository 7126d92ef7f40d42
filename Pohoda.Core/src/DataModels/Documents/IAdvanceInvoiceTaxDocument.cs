namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// A tax document issued for a paid advance invoice.
    /// </summary>
    public interface IAdvanceInvoiceTaxDocument : IAccountableDocument
    {
    }
}
