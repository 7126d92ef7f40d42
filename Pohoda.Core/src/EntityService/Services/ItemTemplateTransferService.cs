/*
 * Item template service for the transfer agenda; it inherits grid loading with the suite and
 * complete quantity fill.
 */
using Pohoda.Core.Attributes;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories;
namespace Pohoda.Core.EntityService.Services
{
    /// <summary>
    /// Registered in the container only under its own type.
    /// </summary>
    [IocRegisterOnlyAsSelf]
    public class ItemTemplateTransferService : ItemTemplateServiceBase<ItemTemplateTransferRepository, ItemTemplateTransferAgendaFilterModel>
    {
    }
}
