/*
 * Creates a bill-of-delivery PDF for a received order with no field overrides, so order number and
 * date come from the shared base.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using System.Collections.Generic;

namespace Pohoda.Core.Export.ReceivedOrders
{
    public class PhPdfReceivedOrderBillOfDelivery : PhPdfBillOfDeliveryBase<ReceivedOrder, ReceivedOrderItem>
    {
        public PhPdfReceivedOrderBillOfDelivery(ReceivedOrder receivedOrder, Company company, Dictionary<string, object> context, PdfAdditionalData pdfAdditionalData, LanguageTypeEnum language) : base(receivedOrder, company, context, pdfAdditionalData, language)
        {
            InitAndCreatePdf();
        }
    }
}
