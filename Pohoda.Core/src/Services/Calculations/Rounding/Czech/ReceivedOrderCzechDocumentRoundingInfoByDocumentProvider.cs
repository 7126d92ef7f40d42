using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    /// <summary>
    /// Uses the base Czech rules unchanged.
    /// </summary>
    public class ReceivedOrderCzechDocumentRoundingInfoByDocumentProvider : CzechDocumentRoundingInfoByDocumentProviderBase<ReceivedOrder, ReceivedOrderItem>
    {
    }
};
