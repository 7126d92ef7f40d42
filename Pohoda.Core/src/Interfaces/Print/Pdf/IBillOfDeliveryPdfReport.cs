using Pohoda.Core.DataModels;

namespace Pohoda.Core.Interfaces.Print.Pdf
{
    /// <summary>
    /// Delivery-note PDF report of a document.
    /// </summary>
    public interface IBillOfDeliveryPdfReport<TDocument> : IDocumentPdfReport<TDocument> where TDocument : IDocument
    {
    }
}
