/*
 * EET tab of the cash transaction document, shown only where EET is supported. It binds the cash
 * transaction types to the shared document EET fragment base.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransaction;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransaction;

[Register("pohoda.droid.views.fragments.documents.cashtransaction.CashTransactionEetChildFragment")]
public class CashTransactionEetChildFragment : DocumentEetChildFragmentBase<Core.DataModels.Documents.CashTransaction,
    CashTransactionEetChildViewModel, CashTransactionViewModel>
{
}
