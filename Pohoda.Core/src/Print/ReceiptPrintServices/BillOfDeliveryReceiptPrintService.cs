using System.Globalization;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Pohoda.Core.Print.ReceiptPrintServices.Interfaces;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Common.Interfaces;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;
using Velsara.Print.Models.Interfaces;
using Velsara.Print.Utils;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    /// <summary>
    /// Print service for bill of delivery documents.
    /// </summary>
    /// <typeparam name="TDocument">Type of document</typeparam>
    /// <typeparam name="TDocumentItem">Type of document item</typeparam>
    /// <typeparam name="TPrintableDocumentBillOfDelivery">Printable document for each specific printManager.</typeparam>
    public abstract class BillOfDeliveryReceiptPrintService<TDocument, TDocumentItem, TPrintableDocumentBillOfDelivery> : DocumentReceiptPrintService<TDocument, TDocumentItem, TPrintableDocumentBillOfDelivery>, IBillOfDeliveryReceiptPrintService<TDocument>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TPrintableDocumentBillOfDelivery : PrintableDocumentBillOfDelivery, IPrintableDocumentBillOfDelivery, new()
    {
        /// <summary>
        /// Creates print manager for bill of delivery document.
        /// </summary>
        /// <returns>Instance of print manager according to application locale.</returns>
        protected override IPrintManager<TPrintableDocumentBillOfDelivery> CreatePrintManager(TDocument document)
        {
            // One print manager type serves every bill of delivery, closed over the printable
            // model type.
            return MvvmCross.Mvx.IoCProvider.Resolve<BillOfDeliveryPrintManager<TPrintableDocumentBillOfDelivery>>();
        }

        /// <summary>
        /// Prints document
        /// </summary>
        /// <param name="document">Document to print</param>
        /// <param name="settings">Device settings</param>
        /// <param name="cultureInfo">Culture info used for printing</param>
        /// <returns>Result of document processing (Printed or NotPrinted)</returns>
        public async Task<DocumentPrintProcessingResult<TDocument>> PrintBillOfDelivery(TDocument document, CompanyDeviceSettings settings, CultureInfo cultureInfo)
        {
            //Initialize Culture info
            CurrentCultureInfo = cultureInfo;
            // init
            var printManager = CreatePrintManager(document);
            // Init has to run before InitializePrintManager applies the printer settings and
            // string encoder.
            printManager.Init(cultureInfo, AppInfo.Instance.ApplicationLocale.ToStwEnum());
            PrintHelper.InitializePrintManager(printManager, GetPrinterSettings(settings), MvvmCross.Mvx.IoCProvider.Resolve<IStringEncoder>());

            // fill printable data and print
            var printableDocumentBillOfDelivery = new TPrintableDocumentBillOfDelivery();
            // The model is filled completely before GetPrintableData turns it into printer output.
            FillPrintableDocumentForBillOfDelivery(document, printableDocumentBillOfDelivery);
            await PrintDocument(printManager.GetPrintableData(printableDocumentBillOfDelivery), settings);
            // Reports Printed once PrintDocument completes; this method has no NotPrinted result
            // of its own.
            return DocumentPrintProcessingResult.Printed(document);
        }

        /// <summary>
        /// Fills Printable model from original document with delivery address and without reverse charge.
        /// </summary>
        /// <param name="document">Original document.</param>
        /// <param name="printableDocumentBillOfDelivery">Model that will be used for printing.</param>
        private void FillPrintableDocumentForBillOfDelivery(TDocument document, TPrintableDocumentBillOfDelivery printableDocumentBillOfDelivery)
        {
            // Fills the normal document fields first; the reverse-charge flag and delivery address
            // below then override them.
            FillPrintableDocument(document, printableDocumentBillOfDelivery);

            // disable reverse charge
            printableDocumentBillOfDelivery.IsReverseChargePrintAllowed = false;

            // With neither a linked delivery address nor an unlinked one, the address fields from
            // the normal fill stay as they are.
            if (!document.DeliveryAddressGuid.HasValue && !document.HasUnlinkedDeliveryAddress)
            {
                // there is no specified delivery address
                return;
            }

            // delivery address
            printableDocumentBillOfDelivery.CompanyName = document.DeliveryCompanyName.EmptyIfNull();
            // EmptyIfNull is applied to every delivery field, so a null part of the address is
            // printed as empty text.
            printableDocumentBillOfDelivery.Name = document.DeliveryName.EmptyIfNull();
            printableDocumentBillOfDelivery.Division = document.DeliveryDivision.EmptyIfNull();
            printableDocumentBillOfDelivery.City = document.DeliveryCity.EmptyIfNull();
            printableDocumentBillOfDelivery.Street = document.DeliveryStreet.EmptyIfNull();
            printableDocumentBillOfDelivery.Zip = document.DeliveryZIP.EmptyIfNull();
        }
    }
}
