/*
 * Reads EET document info rows for grids, status counts and pending lists. Every query here starts
 * from rows that are not deleted. The grid and count methods share one optional keyword filter.
 * Each synchronous method has an async wrapper that passes it to ExecuteAsync together with the
 * token.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Eet;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories.Documents;
using SQLite;
using Velsara.Common.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.Documents
{
	public class EetDocumentInfoService : EntityServiceBase<EetDocumentInfo, EetDocumentInfoRepository>
	{
		#region General

		public Task<List<EetDocumentInfo>> GetEetDocumentInfoGridDataAsync(
			string keyword,
			IEnumerable<DocumentEetStatusEnum> eetStatuses,
			int skipCount,
			int takeCount,
			CancellationToken token = default)
		{
			return ExecuteAsync(() =>
									GetDocumentEetInfoGridData(keyword,
										eetStatuses, skipCount, takeCount),
								token);
		}

		/// <summary>
		/// The keyword filter runs first, then the status filter and then ordering. The newest Date
		/// comes first, and ties fall to the status group, the sale-date group, the newest sale
		/// date and the latest modification. Skip and Take page over that fixed order, so skipCount
		/// 20 and takeCount 10 give rows 21 to 30.
		/// </summary>
		public List<EetDocumentInfo> GetDocumentEetInfoGridData(
			string keyword,
			IEnumerable<DocumentEetStatusEnum> eetStatuses,
			int skipCount,
			int takeCount)
		{
			return GetFilteredEetDocumentQuery(keyword)
				.Where(d => eetStatuses.Contains(d.EetStatus))
				.OrderByDescending(d => d.Date)
				.ThenBy(d => d.EetStatusGroup)
				.ThenBy(d => d.EetSaleDateGroup)
				.ThenByDescending(d => d.EetSaleDate)
				.ThenByDescending(d => d.ModifiedDate)
				.Skip(skipCount).Take(takeCount).ToList();
		}

		public Task<Dictionary<DocumentEetStatusEnum, int>> GetEetDocumentCountsByStatusAsync(string keyword,
			CancellationToken token = default)
		{
			return ExecuteAsync(() => GetEetDocumentCountsByStatus(keyword), token);
		}

		/// <summary>
		/// The filtered rows are materialised first and then grouped in memory. A status with no
		/// matching rows has no key, so callers must not expect all statuses to be present.
		/// </summary>
		public Dictionary<DocumentEetStatusEnum, int> GetEetDocumentCountsByStatus(string keyword)
		{
			return GetFilteredEetDocumentQuery(keyword).ToList()
				.GroupBy(d => d.EetStatus)
				.ToDictionary(x => x.Key, x => x.Count());
		}

		#endregion

		#region Query

		public TableQuery<EetDocumentInfo> GetFilteredEetDocumentQuery(string keyword)
		{
			var query = GetEetDocumentQuery();

			// A null, empty or whitespace keyword leaves the query unfiltered. Otherwise a row
			// matches when its normalized name or its document number contains the keyword as a
			// substring, and null columns are skipped.
			if (!keyword.IsNullOrWhiteSpace())
				query = query.Where(x =>
												(x.CompanyNameOrNameNormalized != null && x.CompanyNameOrNameNormalized.Contains(keyword)) ||
												(x.DocumentNumber != null && x.DocumentNumber.Contains(keyword)));

			return query;
		}

		#endregion

		#region Utils

		public Task<bool> ExistsEetDocumentWithAttemptToSendToEetAsync(CancellationToken token = default)
		{
			return ExecuteAsync(ExistsEetDocumentWithAttemptToSendToEet, token);
		}

		public bool ExistsEetDocumentWithAttemptToSendToEet()
		{
			// Only Success, SuccessWithWarning and Error count as an attempt to send. Fetching the
			// first match and testing it for null answers whether any such row exists.
			var hasDocumentWithAttempt = Repository.GetQuery()
				.WhereNotDeleted()
				.Where(e => e.EetStatus == DocumentEetStatusEnum.Success ||
							e.EetStatus == DocumentEetStatusEnum.SuccessWithWarning ||
							e.EetStatus == DocumentEetStatusEnum.Error)
				.FirstOrDefault() != null;
			return hasDocumentWithAttempt;
		}

		public Task<List<EetDocumentInfo>> GetPendingEetDocumentsAsync(CancellationToken token = default)
		{
			return ExecuteAsync(GetPendingEetDocuments, token);
		}

		public List<EetDocumentInfo> GetPendingEetDocuments()
		{
			var query = GetEetDocumentQuery();
			query = query.FilterPendingEetDocuments().FilterPaymentTerminalStatus();
			return query.ToList();
		}

		public Task<int> GetPendingEetDocumentCountAsync(CancellationToken token = default)
		{
			return ExecuteAsync(GetPendingEetDocumentCount, token);
		}

		public int GetPendingEetDocumentCount()
		{
			var query = GetEetDocumentQuery();
			// Unlike GetPendingEetDocuments, this count does not apply
			// FilterPaymentTerminalStatus, so the two results are not filtered alike.
			query = query.FilterPendingEetDocuments();
			return query.Count();
		}

		/// <summary>
		/// This is the shared base query and drops deleted rows.
		/// </summary>
		public TableQuery<EetDocumentInfo> GetEetDocumentQuery()
		{
			return Repository.GetQuery().WhereNotDeleted();
		}

		#endregion
	}
}
