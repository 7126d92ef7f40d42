/*
 * Applies the Slovak rounding rules to issue slips unchanged, with no liquidation check.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    public class IssueSlipSlovakDocumentRoundingInfoByDocumentProvider : SlovakDocumentRoundingInfoByDocumentProviderBase<IssueSlip, IssueSlipItem>
    {

    }
}
