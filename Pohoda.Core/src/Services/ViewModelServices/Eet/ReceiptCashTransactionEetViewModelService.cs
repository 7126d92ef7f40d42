/*
 * Binds the shared EET send and print flows to receipt cash transactions.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.ViewModelServices.Eet
{
    public class ReceiptCashTransactionEetViewModelService : EetViewModelServiceBase<ReceiptCashTransaction>
    {
    }
}
