/*
 * Item service for issued offers with no members beyond those of DocumentItemServiceBase.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedOfferItemService : DocumentItemServiceBase<IssuedOfferItem, IssuedOfferItemRepository>
    {
    }
}
