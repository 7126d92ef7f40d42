/*
 * Reuses the item-template base with the transfer filter model.
 */
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class ItemTemplateTransferRepository : ItemTemplateRepositoryBase<ItemTemplateTransferAgendaFilterModel>
    {}
}
