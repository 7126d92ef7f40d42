/*
 * Note tab for issue slips. All behaviour comes from the shared document note base, bound to the
 * issue slip types.
 */
using Pohoda.Core.Helpers;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataFactory;

namespace Pohoda.Core.ViewModels.Documents.IssueSlips
{
    public class IssueSlipNoteChildViewModel : DocumentNoteChildViewModelBase<
        IssueSlip,
        IssueSlipItem,
        IssueSlipViewModel
    >
    {
    }
}
