namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// A document that can be exported as an ISDOC e-invoice.
    /// </summary>
    public interface IIsdocSupport : IDocument
    {
    }
}
