/*
 * A document with partner and delivery address details plus a reverse charge flag.
 */
using Pohoda.Core.DataModels.Interfaces;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IDocumentWithReverseCharge :
        IDocument,
        IBusinessPartnerDetailsSupport,
        IDeliveryAddressDetailsSupport
    {
        bool ReverseCharge { get; set; }
    }
}
