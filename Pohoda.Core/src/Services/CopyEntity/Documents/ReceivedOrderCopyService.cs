/*
 * Binds the generic document copy flow to received orders, their detail view model and numerical
 * series.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;

namespace Pohoda.Core.Services.CopyEntity.Documents
{
    public class ReceivedOrderCopyService : DocumentCopyServiceBase<ReceivedOrder, ReceivedOrderViewModel, ReceivedOrderNumericalSeries>
    {
    }
}
