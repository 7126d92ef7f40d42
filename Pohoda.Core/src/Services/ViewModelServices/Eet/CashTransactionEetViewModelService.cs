/*
 * Binds cash transactions to the EET view-model service base without adding any members.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.ViewModelServices.Eet;

public class CashTransactionEetViewModelService : EetViewModelServiceBase<CashTransaction>
{
}
