/*
 * Routes the shared delete request to the cash transaction path, filling the {Guid} segment from
 * the request.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.CashTransactions.Dto
{
	[Route("/cashtransaction/{Guid}")]
	public class DeleteCashTransactionRequestDto : DeleteEntityRequestDtoBase
	{
	}
}
