using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.Calculations.Documents
{
    /// <summary>
    /// Received orders are calculated in all cases.
    /// </summary>
    public class ReceivedOrderCalculationService : DocumentCalculationServiceBase<ReceivedOrder, ReceivedOrderItem>
    {
        protected override bool IsCalculationSupportedByDocument(ReceivedOrder document)
        {
            return true;
        }
    }
}
