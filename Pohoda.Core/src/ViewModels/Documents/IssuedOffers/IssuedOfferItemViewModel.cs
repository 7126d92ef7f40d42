/*
 * Item view model for issued-offer lines. It always shows the delivered quantity, titled with the
 * transferred-quantity caption, and hides stocked registration numbers.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.ViewModels.Documents.IssuedOffers
{
    public class IssuedOfferItemViewModel : DocumentItemViewModelBase<IssuedOffer, IssuedOfferItem, IssuedOfferFactory>
    {
        public string DeliveredTitle
        {
            get
            {
                return SharedStrings.IssueSlipTransferredQuantity;
            }
        }

        public override bool IsDeliveredQuantityVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Stocked registration numbers are never shown for offer items.
        /// </summary>
        protected override bool GetShowStockedRegistrationNumbers => false;
    }
}
