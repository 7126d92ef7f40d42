/*
 * Exposes SaleVoucherItemEkasa entities through the base entity service, adding nothing of its
 * own.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class SaleVoucherItemEkasaService : EntityServiceBase<SaleVoucherItemEkasa, SaleVoucherItemEkasaRepository>
    {
    }
}
