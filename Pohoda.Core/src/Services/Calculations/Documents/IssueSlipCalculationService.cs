/*
 * Issue slips use the shared document calculation unchanged, and calculation is reported as
 * supported for every issue slip.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class IssueSlipCalculationService : DocumentCalculationServiceBase<IssueSlip, IssueSlipItem>
    {
        protected override bool IsCalculationSupportedByDocument(IssueSlip document)
        {
            return true;
        }
    }
}
