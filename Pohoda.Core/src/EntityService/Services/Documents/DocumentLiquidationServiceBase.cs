/*
 * Base service for the liquidations attached to a document. It reads them through the repository
 * for grids, sums and existence checks, and each read also has an async wrapper built on
 * ExecuteAsync. A small status summary is built from the loaded list. Deletions that come from the
 * API, or that follow a sync to it, end by calling the abstract UpdateDocumentLiquidationStatus
 * with the liquidation's invoice guid, so each subclass refreshes its own document type. The
 * effective-amount methods return the stored amounts and are virtual so subclasses can change
 * them.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Helpers;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Repository.Repositories.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public abstract class DocumentLiquidationServiceBase<TLiquidation, TRepository> : SyncableEntityServiceBase<TLiquidation, TRepository>, IDocumentLiquidationService<TLiquidation>
        where TLiquidation : Liquidation, new()
        where TRepository : LiquidationRepositoryBase<TLiquidation>
    {
        /// <summary>
        /// Subclasses recompute the liquidated document's status from its guid; it is called after
        /// each deletion below.
        /// </summary>
        protected abstract void UpdateDocumentLiquidationStatus(Guid liquidatedDocumentId);

        public Task<List<TLiquidation>> LoadDocumentLiquidationGridDataAsync(Guid documentId, CancellationToken token = default)
        {
            return ExecuteAsync(() => LoadDocumentLiquidationGridData(documentId), token);
        }

        public List<TLiquidation> LoadDocumentLiquidationGridData(Guid documentId)
        {
            var query = Repository.GetDocumentLiquidationQuery(documentId);
            
            // Newest liquidation first, by date.
            return query
                .OrderByDescending(x => x.Date)
                .ToList();
        }

        public Task<List<TLiquidation>> GetDocumentLiquidationsAsync(Guid documentId, CancellationToken token = default)
        {
            return ExecuteAsync(() => GetDocumentLiquidations(documentId), token);
        }

        public List<TLiquidation> GetDocumentLiquidations(Guid documentId)
        {
            return Repository.GetDocumentLiquidations(documentId);
        }

        public Task<DocumentLiquidationSums> GetDocumentLiquidationSumsAsync(Guid documentId, CancellationToken token = default)
        {
            return ExecuteAsync(() => GetDocumentLiquidationSums(documentId), token);
        }

        public DocumentLiquidationSums GetDocumentLiquidationSums(Guid documentId)
        {
            return Repository.GetLiquidationSums(documentId);
        }

        public Task<bool> ExistsLiquidationForDocumentAsync(Guid documentId, CancellationToken token = default)
        {
            return ExecuteAsync(() => ExistLiquidationForDocument(documentId), token);
        }

        public bool ExistLiquidationForDocument(Guid documentId)
        {
            return Repository.ExistLiquidationForDocument(documentId);
        }

        public override void DeleteEntityBySynchronizationFromApi(Guid entityId)
        {
            // Loaded before the base delete so its invoice guid is still at hand afterwards. If no
            // liquidation is found, the status refresh is skipped.
            var liquidation = GetEntity(entityId);

            base.DeleteEntityBySynchronizationFromApi(entityId);

            if (liquidation != null)
            {
                UpdateDocumentLiquidationStatus(liquidation.InvoiceGuid);
            }
        }

        public override void DeleteEntityAfterSynchronizationToApi(TLiquidation entity)
        {
            // Change messages are suppressed only during the base delete. The document status is
            // updated first and a single deletion notice follows, so listeners see the refreshed
            // status.
            using (DoWithEntityChangedMessageRaisingSuppressed())
            {
                base.DeleteEntityAfterSynchronizationToApi(entity);
            }

            UpdateDocumentLiquidationStatus(entity.InvoiceGuid);
            NotifyEntityDeleted(entity);
        }

        public async Task<DocumentLiquidationStatusInfo> GetDocumentLiquidationStatusInfoAsync(Guid liquidatedDocumentId)
        {
            // The async path goes through GetDocumentLiquidationsAsync and the sync path reads the
            // repository directly; both feed the same builder.
            var liquidations = await GetDocumentLiquidationsAsync(liquidatedDocumentId);
            return CreateDocumentLiquidationStatusInfo(liquidations);
        }

        public DocumentLiquidationStatusInfo GetDocumentLiquidationStatusInfo(Guid liquidatedDocumentId)
        {
            var liquidations = Repository.GetDocumentLiquidations(liquidatedDocumentId);

            return CreateDocumentLiquidationStatusInfo(liquidations);
        }

        private DocumentLiquidationStatusInfo CreateDocumentLiquidationStatusInfo(
            List<TLiquidation> liquidations)
        {
            // HasCashTransactionLiquidation is true when at least one liquidation has a non-null,
            // non-empty cash transaction guid. For example, two liquidations where one has a cash
            // transaction guid give true and true, while an empty list gives false for both.
            return new DocumentLiquidationStatusInfo
            {
                HasLiquidation = liquidations.Any(),
                HasCashTransactionLiquidation = liquidations
                                                .Where(x =>
                                                    x.CashTransactionGuid != null &&
                                                    x.CashTransactionGuid != Guid.Empty)
                                                .FirstOrDefault() != null
            };
        }

        /// <summary>
        /// The base returns the stored amount unchanged; an override may derive a different
        /// effective value.
        /// </summary>
        public virtual decimal CalculateEffectiveAmountInForeignCurrency(TLiquidation liquidation)
        {
            return liquidation.AmountInForeignCurrency;
        }

        public virtual decimal CalculateEffectiveAmountInHomeCurrency(TLiquidation liquidation)
        {
            return liquidation.Amount;
        }
    }
}
