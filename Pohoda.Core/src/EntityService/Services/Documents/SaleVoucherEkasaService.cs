/*
 * Gives SaleVoucherEkasa entities the base entity service operations over their repository, adding
 * no members.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Repository.Repositories.Documents;
using Velsara.Common.Util;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class SaleVoucherEkasaService : EntityServiceBase<SaleVoucherEkasa, SaleVoucherEkasaRepository>
    {
    }
}
