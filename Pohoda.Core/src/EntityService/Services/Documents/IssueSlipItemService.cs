/*
 * Provides issue slip item queries; its one added lookup runs the repository search for issue
 * slips tied to given received order items through ExecuteAsync and passes the cancellation token
 * along.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssueSlipItemService : DocumentItemServiceBase<IssueSlipItem, IssueSlipItemRepository>
    {
        public Task<List<Guid>> GetIssueSlipGuidListRelatedToReceivedOrderItems(IEnumerable<Guid> receivedOrderItemGuidList, CancellationToken token = default)
        {
            return ExecuteAsync(
                () => Repository.GetIssueSlipGuidListRelatedToReceivedOrderItems(receivedOrderItemGuidList),
                token
            );
        }
    }
}
