/*
 * Generic base service for accountable documents. On top of DocumentServiceBase, it adds a check
 * for whether another document already carries the same pair of EET signature and security codes.
 */
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
	public abstract class AccountableDocumentServiceBase<TAccountableDocument, TAccountableDocumentItem, TRepository, TDocumentAgendaFilterModel>
		: DocumentServiceBase<TAccountableDocument, TAccountableDocumentItem, TRepository, TDocumentAgendaFilterModel>
		where TAccountableDocument : AccountableDocument<TAccountableDocumentItem>, IAccountableDocument, new()
		where TAccountableDocumentItem : DocumentItem, new()
		where TRepository : AccountableDocumentRepositoryBase<TAccountableDocument, TDocumentAgendaFilterModel>
		where TDocumentAgendaFilterModel : DocumentAgendaFilterModel
	{
		public Task<bool> ExistsDocumentWithSameEetIntegrityCode(
			System.Guid excludedDocumentGuid,
			string taxPayerSignatureCode,
			string taxPayerSecurityCode,
			CancellationToken token = default)
		{
			// The repository receives excludedDocumentGuid so that the document being checked does
			// not count as its own duplicate. The query runs through ExecuteAsync with the
			// caller's token.
			return ExecuteAsync(() =>
									Repository.ExistsDocumentWithSameEetIntegrityCode(excludedDocumentGuid,
										taxPayerSignatureCode, taxPayerSecurityCode),
								token);
		}
	}
}
