namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// A document list whose rows can be sent to EET and printed as receipts.
    /// </summary>
    public interface IEetDocumentListViewModel : IViewModel
    {
    }
}
