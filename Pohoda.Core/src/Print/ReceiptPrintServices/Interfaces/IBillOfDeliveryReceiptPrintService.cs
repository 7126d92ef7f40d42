/*
 * Prints a bill of delivery for a document using the company device settings and a culture,
 * returning a processing result typed by the document.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using System.Globalization;
using System.Threading.Tasks;

namespace Pohoda.Core.Print.ReceiptPrintServices.Interfaces
{
    public interface IBillOfDeliveryReceiptPrintService<TDocument>
        where TDocument : IDocument
    {
        Task<DocumentPrintProcessingResult<TDocument>> PrintBillOfDelivery(TDocument document, CompanyDeviceSettings settings, CultureInfo cultureInfo);
    }
}
