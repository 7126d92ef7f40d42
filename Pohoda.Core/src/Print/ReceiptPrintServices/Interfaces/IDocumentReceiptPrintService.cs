/*
 * Prints a document receipt with company device settings and a culture; the document type must
 * implement IDocument and carries into the result.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using System.Globalization;
using System.Threading.Tasks;

namespace Pohoda.Core.Print.ReceiptPrintServices.Interfaces
{
    public interface IDocumentReceiptPrintService<TDocument>
        where TDocument : IDocument
    {
        Task<DocumentPrintProcessingResult<TDocument>> PrintDocument(TDocument document, CompanyDeviceSettings settings, CultureInfo cultureInfo);
    }
}
