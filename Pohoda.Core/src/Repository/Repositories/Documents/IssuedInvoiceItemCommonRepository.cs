/*
 * Repository for items of any issued invoice type, with no own members.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.DocumentItems;

    public class IssuedInvoiceItemCommonRepository : IssuedInvoiceItemRepositoryBase<IssuedInvoiceItemBase>
    {
    }
}
