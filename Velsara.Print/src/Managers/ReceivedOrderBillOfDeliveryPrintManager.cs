/*
 * Prints a received order's bill of delivery with the shared bill-of-delivery layout, overriding
 * only the title to use the localized "BillOfDelivery" text.
 */
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    /// <summary>
    /// Manager for printing received order bill of delivery.
    /// </summary>
    public class ReceivedOrderBillOfDeliveryPrintManager : BillOfDeliveryPrintManager<PrintableReceivedOrderBillOfDelivery>
    {
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReceivedOrderBillOfDeliveryPrintManager(PrintableTablePrintDataGenerator dataGenerator)
            : base(dataGenerator)
        {
        }

        #endregion

        /// <inheritdoc />
        protected override string GetDocumentName(PrintableReceivedOrderBillOfDelivery document)
        {
            return GetLocalizedString("BillOfDelivery");
        }
    }
}
