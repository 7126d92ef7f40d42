/*
 * Repository for GeneralPaymentType list items; GeneralListItemRepositoryBase supplies everything.
 */
namespace Pohoda.Core.Repository.Repositories.GeneralLists
{
    using Pohoda.Core.DataModels.GeneralListItems;

    public class GeneralPaymentTypeRepository : GeneralListItemRepositoryBase<GeneralPaymentType>
    {
    }
}
