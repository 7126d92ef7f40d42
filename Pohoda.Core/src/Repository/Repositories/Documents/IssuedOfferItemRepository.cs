/*
 * Item repository for issued offer items, using the base behaviour unchanged.
 */
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class IssuedOfferItemRepository : DocumentItemRepositoryBase<IssuedOfferItem>
    {
    }
}
