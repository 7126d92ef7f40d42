/*
 * VAT summary tab for issue slips. It relies entirely on the shared document VAT base with the
 * issue slip type parameters.
 */
using MvvmCross.Commands;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataFactory;

namespace Pohoda.Core.ViewModels.Documents.IssueSlips
{
    public class IssueSlipVatChildViewModel : DocumentVatChildViewModelBase<IssueSlip, IssueSlipItem, IssueSlipViewModel, IssueSlipNumericalSeries, IssueSlipFactory, IssueSlipItemViewModel>
    {
    }
}
