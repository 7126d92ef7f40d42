/*
 * Bill-of-delivery PDF report specialised for issued offers, adding no members.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Print.Pdf.ReportInfos.IssuedOffer
{
    public class IssuedOfferBillOfDeliveryPdfReport : BillOfDeliveryPdfReportBase<Pohoda.Core.DataModels.Documents.IssuedOffer>
    {
    }
}
