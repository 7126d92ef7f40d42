namespace Pohoda.Core.Eet
{
    /// <summary>
    /// A document that can be reported to EET.
    /// </summary>
    public interface IEetDataSupportDocument : IDocumentWithEetItemTypeItems
    {
        DocumentEetStatusEnum EetStatus { get; set; }
    }
}
