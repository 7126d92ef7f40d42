/*
 * Handles cash transactions and their links to the invoices they pay; CashTransactionService is
 * the closed form of the generic base. Deleting a transaction marks it DELETED, stores it, and
 * then marks each item's linked liquidation deleted. That deletion goes through a repository and
 * service resolved for the invoice kind, which refreshes the invoice's liquidation status.
 * LoadLiquidatedDocumentsAsync gathers the invoices the items refer to, and the exchange-rate
 * override sets quantity 1 for registers in home currency. The item repository is the base's
 * DocumentItemRepository cast to the specific type.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents.Transfer;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class CashTransactionService : CashTransactionServiceBase<CashTransaction<CashTransactionItem>, CashTransactionItem, CashTransactionItemRepository, CashTransactionRepository>
    {
    }

    public abstract class CashTransactionServiceBase<TDocument, TDocumentItem, TCashTransactionItemRepository, TCashTransactionRepository> : AccountableDocumentServiceBase<TDocument, TDocumentItem, TCashTransactionRepository, CashTransactionAgendaFilterModel> 
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
        where TCashTransactionItemRepository : CashTransactionItemRepositoryBase<TDocumentItem>
        where TCashTransactionRepository : AccountableDocumentRepositoryBase<TDocument, CashTransactionAgendaFilterModel>
    {
        protected CashRegisterRepository CashRegisterRepository { get; set;  }
        /// <summary>
        /// A plain cast of the inherited repository; it throws InvalidCastException if the base
        /// holds a repository of another type.
        /// </summary>
        protected TCashTransactionItemRepository CashTransactionItemRepository => (TCashTransactionItemRepository)DocumentItemRepository;

        public CashTransactionServiceBase()
        {
            CashRegisterRepository = Mvx.IoCProvider.Resolve<CashRegisterRepository>();
        }

        protected void DeleteCashTransaction(TDocument cashTransaction)
        {
            // The status is set in memory before UpdateEntity so the stored record carries
            // DELETED. Liquidations are cleared only after the document itself is updated.
            cashTransaction.SyncStatus = ItemSyncStatus.DELETED;

            // Loads the transaction's items by its guid; they drive the liquidation cleanup below.
            var cashTransactions = CashTransactionItemRepository.GetDocumentItems(cashTransaction.Guid);

            UpdateEntity(cashTransaction);

            DeleteCashTransactionLiquidation(cashTransactions);
        }

        protected override void SetsExchangeRateQuantityWhenCashRegisterCurrencyIsHomeCurrency(TDocument cashTransaction)
        {
            // Without a cash register, the rate and quantity stay as they are.
            if (!cashTransaction.CashRegisterGuid.HasValue) return;

            var cashRegister = CashRegisterRepository.GetEntity(cashTransaction.CashRegisterGuid.Value);

            // A register that isn't found, or that has no currency, also leaves the rate
            // untouched.
            if (cashRegister?.CurrencyGuid == null) return;

            // Only the home-currency case changes anything: the existing rate is kept, or 1 is
            // used when there is none, and the quantity becomes 1. For example, a rate of 25.3
            // stays 25.3 with quantity 1, and a null rate becomes 1 with quantity 1. A
            // foreign-currency register is left unchanged.
            if (cashRegister.CurrencyGuid == App.Session.HomeCurrency.Guid)
            {
                cashTransaction.SetExchangeRateAndExchangeRateQuantity(cashTransaction.ExchangeRate ?? 1, 1);
                return;
            }
        }

        /// <summary>
        /// Loads the issued, advance and received invoices that the items of the cash transaction
        /// pay, once each. A document no longer stored locally is skipped.
        /// </summary>
        public Task<List<IDocumentWithLiquidations>> LoadLiquidatedDocumentsAsync(AccountableDocument<TDocumentItem> cashTransaction, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                var issuedInvoiceRepository = Mvx.IoCProvider.Resolve<IssuedInvoiceCommonRepository>();
                var advanceInvoiceRepository = Mvx.IoCProvider.Resolve<AdvanceInvoiceRepository>();
                var receivedInvoiceRepository = Mvx.IoCProvider.Resolve<ReceivedInvoiceRepository>();

                var documents = new List<IDocumentWithLiquidations>();
                // Each of the three lines takes the non-null guids, drops duplicates and loads one
                // entity per guid, so two items paying one invoice give one document. The result
                // lists issued invoices first, then advance invoices, then received invoices.
                documents.AddRange(cashTransaction.Items.Select(i => i.InvoiceGuid).WhereNotNull().Distinct().Select(g => issuedInvoiceRepository.GetEntity(g)));
                documents.AddRange(cashTransaction.Items.Select(i => i.AdvanceInvoiceGuid).WhereNotNull().Distinct().Select(g => advanceInvoiceRepository.GetEntity(g)));
                documents.AddRange(cashTransaction.Items.Select(i => i.ReceivedInvoiceGuid).WhereNotNull().Distinct().Select(g => receivedInvoiceRepository.GetEntity(g)));
                // Removes the null entries that come from guids with no stored document.
                return documents.Where(d => d != null).ToList();
            }, token);
        }

        /// <summary>
        /// Intentionally empty, so a delivery address is never stored on a cash transaction.
        /// </summary>
        public override void SetDeliveryAddress(TDocument document, DeliveryAddress deliveryAddress){}

        protected void MarkLiquidationAsDeleted<TDocumentWithLiquidation, TDocumentWithLiquidationItem, TLiquidation>(Guid liquidationGuid)
            where TDocumentWithLiquidation : DocumentWithLiquidations<TDocumentWithLiquidationItem>, new()
            where TDocumentWithLiquidationItem : DocumentItem, new()
            where TLiquidation : Liquidation, new()
        {
            // The repository and the status service are picked by the generic arguments, so the
            // caller must pass types matching the invoice kind the liquidation belongs to.
            var liquidationRepository = Mvx.IoCProvider.Resolve<IEntityRepository<TLiquidation>>();
            var liquidation = liquidationRepository.GetEntity(liquidationGuid);

            // When the liquidation is missing, nothing is marked and the invoice status is not
            // refreshed.
            if (liquidation == null)
            {
                return;
            }

            // Soft delete: the record stays with DELETED status, and then the invoice's
            // liquidation status is recomputed from the liquidation's invoice guid.
            liquidation.SyncStatus = ItemSyncStatus.DELETED;
            liquidationRepository.UpdateEntity(liquidation);

            var documentWithLiquidationService = Mvx.IoCProvider.Resolve<IDocumentWithLiquidationService<TDocumentWithLiquidation, TLiquidation>>();
            documentWithLiquidationService.UpdateDocumentLiquidationStatus(liquidation.InvoiceGuid);
        }

        public Task DeleteCashTransactionLiquidationAsync(List<TDocumentItem> items, CancellationToken token = default)
        {
            // Runs the same cleanup as the protected method, wrapped in the base's transaction
            // helper.
            return ExecuteAsyncInTransaction(() =>
            {
                DeleteCashTransactionLiquidation(items);
            }, token);
        }

        protected void DeleteCashTransactionLiquidation(List<TDocumentItem> items)
        {
            foreach (var item in items)
            {
                // Items not linked to any liquidation are skipped.
                if (item.InvoiceLiquidationGuid == null && item.AdvanceInvoiceLiquidationGuid == null && item.ReceivedInvoiceLiquidationGuid == null)
                {
                    continue;
                }

                // The links are checked in the order issued, advance, received. If an item carries
                // more than one liquidation guid, only the first one found is marked deleted.
                if (item.InvoiceLiquidationGuid != null)
                {
                    // InvoiceGuid.Value throws InvalidOperationException if the invoice guid is
                    // null while the liquidation guid is set. The stored invoice type picks the
                    // liquidation type.
                    var invoiceType = Mvx.IoCProvider
                        .Resolve<IssuedInvoiceCommonRepository>()
                        .GetInvoiceTypeByGuid(item.InvoiceGuid.Value);

                    // Invoice types other than the four listed fall through, and nothing is
                    // marked.
                    switch (invoiceType)
                    {
                        case Velsara.Common.Constants.Enums.DocumentTypeEnum.IssuedInvoice:
                            MarkLiquidationAsDeleted<IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceLiquidation>(item.InvoiceLiquidationGuid.Value);
                            break;
                        case Velsara.Common.Constants.Enums.DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                            MarkLiquidationAsDeleted<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentLiquidation>(item.InvoiceLiquidationGuid.Value);
                            break;
                        case Velsara.Common.Constants.Enums.DocumentTypeEnum.IssuedInvoiceCreditNote:
                            // Credit and debit notes reuse the corrective tax document item type
                            // but have their own liquidation types.
                            MarkLiquidationAsDeleted<IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCreditNoteLiquidation>(item.InvoiceLiquidationGuid.Value);
                            break;
                        case Velsara.Common.Constants.Enums.DocumentTypeEnum.IssuedInvoiceDebitNote:
                            MarkLiquidationAsDeleted<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceDebitNoteLiquidation>(item.InvoiceLiquidationGuid.Value);
                            break;
                    }
                }
                else if (item.AdvanceInvoiceLiquidationGuid != null)
                {
                    MarkLiquidationAsDeleted<AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceLiquidation>(item.AdvanceInvoiceLiquidationGuid.Value);
                } else if (item.ReceivedInvoiceLiquidationGuid != null)
                {
                    MarkLiquidationAsDeleted<ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceLiquidation>(item.ReceivedInvoiceLiquidationGuid.Value);
                }
            }
        }
    }
}
