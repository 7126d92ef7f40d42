namespace Pohoda.Core.DataModels.Interfaces
{
    /// <summary>
    /// A document item that carries an EET item type.
    /// </summary>
    public interface IDocumentItemWithEetItemType : IDocumentItem, IEetItemTypeSupport
    {
    }
}
