/*
 * Deletes an issued offer. Offers related to a received order go through
 * IssuedOfferViewModelService after the detail screen is closed, and all others go through the
 * generic document deletion.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using MvvmCross;
using Pohoda.Core.Services.ViewModelServices;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
    public class IssuedOfferDeleteService : DocumentDeleteService<IssuedOffer, IssuedOfferItem>
    {
        /// <summary>
        /// Title string given to the shared delete flow.
        /// </summary>
        protected override string DeletedEntityTitle => SharedStrings.IssuedOfferDeleteText;

        protected override async Task DeleteEntity()
        {
            if (Entity.HasRelationToReceivedOrder)
            {
                CloseDetailViewModelIfAvailable();
                await Mvx.IoCProvider.Resolve<IssuedOfferViewModelService>().DeleteIssuedOfferWithRelationToDocumentsAsync(Entity);
            }
            else
            {
                await base.DeleteEntity();
            }
        }
    }
}
