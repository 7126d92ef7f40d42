/*
 * Binds the shared EET send and print flows to sale vouchers.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.ViewModelServices.Eet
{
    public class SaleVoucherEetViewModelService : EetViewModelServiceBase<SaleVoucher>
    {
    }
}
