/*
 * Handles liquidation records tied to a document through InvoiceGuid. Each per-document lookup
 * starts from GetDocumentLiquidationQuery, which leaves out deleted rows. The list, existence and
 * sum methods build on that query. The sums resolve the liquidation service from the MvvmCross
 * container on each call. The bulk id lookup passes document ids to GetInBatches, which runs a raw
 * SQL IN query for each batch.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public abstract class LiquidationRepositoryBase<TEntity> : SyncableEntityRepositoryBase<TEntity>
        where TEntity : Liquidation, new()
    {
        public override TEntity InsertEntity(TEntity entity)
        {
            // The UTC creation time is set before the base insert, so the stored row carries it.
            entity.CreatedDate = DateTimeOffset.UtcNow;
            return base.InsertEntity(entity);
        }

        public List<TEntity> GetDocumentLiquidations(Guid documentId)
        {
            return GetDocumentLiquidationQuery(documentId).ToList();
        }

        public DocumentLiquidationSums GetLiquidationSums(Guid documentId)
        {
            var liquidations = GetDocumentLiquidationQuery(documentId).ToList();
            var documentLiquidationService = Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TEntity>>();

            // Each sum adds the service's effective amount for every liquidation; with no
            // liquidations both sums are 0.
            var result = new DocumentLiquidationSums
            {
                LiquidatedAmountInForeignCurrency = liquidations.Select(x => documentLiquidationService.CalculateEffectiveAmountInForeignCurrency(x)).Sum(),
                LiquidatedAmountInHomeCurrency = liquidations.Select(x => documentLiquidationService.CalculateEffectiveAmountInHomeCurrency(x)).Sum()
            };

            return result;
        }

        public bool ExistLiquidationForDocument(Guid documentId)
        {
            // FirstOrDefault reads at most one row, so this is cheaper than counting.
            return GetDocumentLiquidationQuery(documentId).FirstOrDefault() != null;
        }

        #region Queries
        public TableQuery<TEntity> GetDocumentLiquidationQuery(Guid documentId)
        {
            return GetQuery()
                .WhereNotDeleted()
                .Where(x => x.InvoiceGuid == documentId);
        }

        public List<Guid> GetDocumentLiquidationIds(IEnumerable<Guid> documentIds)
        {
            return GetInBatches(documentIds, GetDocumentLiquidationIdsAllAtOnce).ToList();
        }

        private List<Guid> GetDocumentLiquidationIdsAllAtOnce(IEnumerable<Guid> documentIds)
        {
            var connection = (SQLiteConnection)GetConnection();
            var tableMapping = connection.GetMapping<TEntity>();

            // Each Guid is written in its default hyphenated form inside single quotes, making SQL
            // literals for the IN list.
            var guidStringsWithMarksToEnd = documentIds.Select(g => $"'{g}'");
            var sql = $"SELECT Guid FROM {tableMapping.TableName} WHERE InvoiceGuid IN (" +
                           $"{guidStringsWithMarksToEnd.JoinStringsWith(",")})";
            // GuidHolder receives the single selected Guid column, which is then unwrapped into
            // plain Guids.
            return connection.Query<GuidHolder>(sql).Select(g => g.Guid).ToList();
        }
        #endregion
    }
}
