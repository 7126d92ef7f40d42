/*
 * Shares issued offers. The bill-of-delivery report wraps the offer, and every other step uses the
 * base sharing behavior.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Print.Pdf.ReportInfos.IssuedOffer;

namespace Pohoda.Core.Services.DocumentSharing.Documents;

public class IssuedOfferSharingService : BillOfDeliverySharingServiceBase<IssuedOffer, IssuedOfferItem,
    IssuedOfferBillOfDeliveryPdfReport>
{
    public override IssuedOfferBillOfDeliveryPdfReport GetData(IssuedOffer document)
    {
        return new IssuedOfferBillOfDeliveryPdfReport
        {
            Data = document
        };
    }
}
