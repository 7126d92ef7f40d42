/*
 * Item calculations for issue slips, where no item ever counts as a liquidation item.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class IssueSlipItemCalculationService
        : DocumentItemCalculationServiceBase<IssueSlip, IssueSlipItem>
    {
        protected override bool IsLiquidation(IssueSlipItem item) => false;
    }
}
