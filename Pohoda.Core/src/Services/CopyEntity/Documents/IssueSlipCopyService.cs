/*
 * Binds the generic document copy flow to issue slips, their detail view model and numerical
 * series.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssueSlips;

namespace Pohoda.Core.Services.CopyEntity.Documents
{
    public class IssueSlipCopyService : DocumentCopyServiceBase<IssueSlip, IssueSlipViewModel, IssueSlipNumericalSeries>
    {
    }
}
