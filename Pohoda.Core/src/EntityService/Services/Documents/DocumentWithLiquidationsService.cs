/*
 * Keeps the paid flag (Zaplacena) of documents that carry liquidations in step with their
 * liquidation records. Liquidation inserts and updates go to the liquidation repository, which is
 * resolved from the MvvmCross container. The owning document's flag is then recomputed from the
 * summed liquidation amounts and the document is saved. The async variants wrap the same
 * synchronous methods in ExecuteAsyncInTransaction or ExecuteAsync. Deleting documents removes
 * their liquidations first, and the variable symbol (SymVar) is filled from the document number,
 * the partner number or the partner contract.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Velsara.Common.Exceptions;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using BusinessPartnerService = Pohoda.Core.EntityService.Services.BusinessPartnerService;
using Pohoda.Core.Services;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Helpers;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public abstract class
        DocumentWithLiquidationsService<TDocument, TDocumentItem, TLiquidation, TDocumentRepository, TLiquidationRepository, TDocumentWithLiquidationAgendaFilterModel> :
            DocumentServiceBase<TDocument, TDocumentItem, TDocumentRepository,
                TDocumentWithLiquidationAgendaFilterModel>, IDocumentWithLiquidationService<TDocument, TLiquidation>
        where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TLiquidation : Liquidation, new()
        where TDocumentRepository : AccountableDocumentRepositoryBase<TDocument,
            TDocumentWithLiquidationAgendaFilterModel>, new()
        where TLiquidationRepository : LiquidationRepositoryBase<TLiquidation>
        where TDocumentWithLiquidationAgendaFilterModel : DocumentWithLiquidationAgendaFilterModel
    {
        /// <summary>
        /// Backing field for DateTimeService; it is null until the property is first read, after
        /// which the resolved instance is reused.
        /// </summary>
        private DateTimeService dateTimeService;

        public DateTimeService DateTimeService =>
            dateTimeService ?? (dateTimeService = Mvx.IoCProvider.Resolve<DateTimeService>());

        public Task InsertDocumentLiquidationAsync(Guid documentId, TLiquidation liquidation,
            CancellationToken token = default)
        {
            // Hands the synchronous overload to ExecuteAsyncInTransaction, so loading the
            // document, inserting the liquidation and saving the status run together in one
            // delegate.
            return ExecuteAsyncInTransaction(() => InsertDocumentLiquidation(documentId, liquidation), token);
        }

        public void InsertDocumentLiquidation(Guid documentId, TLiquidation liquidation)
        {
            // If GetEntity returns null, the liquidation is still inserted and the status step
            // returns null without saving a document.
            var document = Repository.GetEntity(documentId);
            InsertDocumentLiquidation(document, liquidation);
        }

        public void InsertDocumentLiquidation(TDocument document, TLiquidation liquidation)
        {
            // The liquidation is written before the status is recomputed, so that
            // GetLiquidationSums, queried by the document's Guid during the recompute, can include
            // its amount.
            Mvx.IoCProvider.Resolve<TLiquidationRepository>().InsertEntity(liquidation);
            UpdateDocumentLiquidationStatus(document);
        }

        public Task UpdateDocumentLiquidationAsync(Guid documentId, TLiquidation liquidation,
            CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => UpdateDocumentLiquidation(documentId, liquidation), token);
        }

        public void UpdateDocumentLiquidation(Guid documentId, TLiquidation liquidation)
        {
            var document = Repository.GetEntity(documentId);
            UpdateDocumentLiquidation(document, liquidation);
        }

        public void UpdateDocumentLiquidation(TDocument document, TLiquidation liquidation)
        {
            // Same order as the insert path: the changed liquidation is saved first, then the
            // document's status is recomputed from the new sums.
            Mvx.IoCProvider.Resolve<TLiquidationRepository>().UpdateEntity(liquidation);
            UpdateDocumentLiquidationStatus(document);
        }

        /// <summary>
        /// Updatene stav likvidace u všech dokladů.
        /// </summary> 
        /// <param name="token"></param> 
        public Task UpdateDocumentLiquidationStatusForAllAsync(CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(UpdateDocumentLiquidationStatusForAll, token);
        }

        /// <summary>
        /// Updatene stav likvidace u všech dokladů.
        /// </summary> 
        public void UpdateDocumentLiquidationStatusForAll()
        {
            // Loads every document through GetAllEntities and recomputes and saves each one on its
            // own; with no documents nothing is written.
            foreach (var document in GetAllEntities())
            {
                UpdateDocumentLiquidationStatus(document);
            }
        }

        /// <summary>
        /// Updatene stav likvidace u dokladů v dodané kolekcí.
        /// </summary>
        /// <param name="documentIds"></param>
        /// <param name="token"></param>
        public Task UpdateDocumentLiquidationStatusAsync(IEnumerable<Guid> documentIds, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => UpdateDocumentLiquidationStatus(documentIds), token);
        }

        /// <summary>
        /// Updatene stav likvidace u dokladů v dodané kolekcí.
        /// </summary>
        /// <param name="documentIds"></param>
        public void UpdateDocumentLiquidationStatus(IEnumerable<Guid> documentIds)
        {
            foreach (var document in GetEntityList(documentIds))
            {
                UpdateDocumentLiquidationStatus(document);
            }
        }

        /// <summary>
        /// Updatene stav likvidace u dokladu dodaného parametrem 
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="token"></param>
        public Task<TDocument> UpdateDocumentLiquidationStatusAsync(Guid documentId, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => UpdateDocumentLiquidationStatus(documentId), token);
        }

        /// <summary>
        /// Updatene stav likvidace u dokladu dodaného parametrem <paramref name="document"/> 
        /// </summary>
        /// <param name="document"></param>
        /// <param name="token"></param>
        public Task<TDocument> UpdateDocumentLiquidationStatusAsync(TDocument document,
            CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => UpdateDocumentLiquidationStatus(document), token);
        }

        /// <summary>
        /// Updatene stav likvidace u dokladu dodaného parametrem 
        /// </summary>
        /// <param name="documentId"></param>
        public TDocument UpdateDocumentLiquidationStatus(Guid documentId)
        {
            var document = Repository.GetEntity(documentId);
            return UpdateDocumentLiquidationStatus(document);
        }

        /// <summary>
        /// Update stav likvidace u dokladu dodaného parametrem
        /// </summary>
        /// <param name="document"></param>
        protected TDocument UpdateDocumentLiquidationStatus(TDocument document)
        {
            // A null document, for example one not found by id, is passed back as null and nothing
            // is saved.
            if (document == null) return null;
            
            // The flag is computed before InsertOrUpdateEntity so the saved row carries the new
            // value; the same instance is then returned.
            ComputeDocumentLiquidationStatus(document);
            Repository.InsertOrUpdateEntity(document);
            
            return document;
        }

        protected override void InsertOrUpdateEntitiesDownloadedFromApi(IEnumerable<TDocument> documents)
        {
            // The input is turned into a list once, so the status loop and the base insert work on
            // the same document instances rather than enumerating the source twice.
            var documentList = documents.AsList();
            foreach (var document in documentList)
            {
                // Downloaded documents get their Zaplacena flag from the locally stored
                // liquidation sums before the base class saves them.
                ComputeDocumentLiquidationStatus(document);
            }

            base.InsertOrUpdateEntitiesDownloadedFromApi(documentList);
        }

        /// <summary>
        /// Nastavuje, zda je doklad již zcela uhrazen.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="token"></param>
        public Task ComputeDocumentLiquidationStatusAsync(TDocument document, CancellationToken token = default)
        {
            return ExecuteAsync(() => ComputeDocumentLiquidationStatus(document), token);
        }
        
        public void ComputeDocumentLiquidationStatus(TDocument document)
        {
            // Overwrites Zaplacena on every call; the document itself is not saved here.
            document.Zaplacena = IsDocumentFullyLiquidated(document);
        }

        public override void DeleteEntities(IEnumerable<Guid> documentIds)
        {
            // The ids are materialised because they are used twice: once to find the liquidations
            // and once to delete the documents.
            var docIds = documentIds.AsList();
            var liquidationRepository = Mvx.IoCProvider.Resolve<TLiquidationRepository>();
            // The liquidations of these documents are looked up and deleted before the documents
            // themselves.
            var liquidationIds = liquidationRepository.GetDocumentLiquidationIds(docIds);
            liquidationRepository.DeleteEntities(liquidationIds);
            base.DeleteEntities(docIds);
        }

        public Task<bool> IsDocumentFullyLiquidatedAsync(TDocument document, CancellationToken token = default)
        {
            return ExecuteAsync(() => IsDocumentFullyLiquidated(document), token);
        }

        public bool IsDocumentFullyLiquidated(TDocument document)
        {
            // Example: a home-currency document with TotalPriceWithVAT 1000 and liquidations
            // summing to 1000 counts as liquidated. With 999.99 or 1200 paid, it does not count as
            // liquidated under the base rule.
            var (documentTotalPrice, documentPaidAmount) = GetTotalPriceAndPaidAmount(document);
            return IsDocumentLiquidated(documentTotalPrice, documentPaidAmount);
        }

        /// <summary>
        /// Test, jestli se dá doklad považovat za uhrazený
        /// </summary>
        /// <param name="documentTotalPrice">Celková cena dokladu</param>
        /// <param name="documentPaidAmount">Součet uhrazených částek dokladu</param>
        /// <returns></returns>
        protected virtual bool IsDocumentLiquidated(decimal documentTotalPrice, decimal documentPaidAmount)
        {
            // Uses exact decimal equality, so both underpayment and overpayment mean not
            // liquidated; the credit note service widens this rule.
            return documentTotalPrice == documentPaidAmount;
        }

        /// <summary>
        /// Spočítá částku, kterou je ještě třeba uhradit k tomu, aby byl doklad zcela uhrazen
        /// </summary>
        /// <param name="document"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public Task<decimal> GetAmountToPayAsync(TDocument document, CancellationToken token = default)
        {
            return ExecuteAsync(() => GetAmountToPay(document), token);
        }

        private decimal GetAmountToPay(TDocument document)
        {
            var (documentTotalPrice, documentPaidAmount) = GetTotalPriceAndPaidAmount(document);
            // Example: a total of 1000 with 400 paid gives 600 still to pay; an overpaid document
            // gives a negative amount.
            return documentTotalPrice - documentPaidAmount;
        }

        protected virtual (decimal documentTotalPrice, decimal documentPaidAmount) GetTotalPriceAndPaidAmount(
            TDocument document)
        {
            // Sums are read from the liquidation repository for this document's Guid. The price
            // and the paid amount are both taken in the document's own currency, foreign or home,
            // so they compare directly.
            var sums = Mvx.IoCProvider.Resolve<TLiquidationRepository>().GetLiquidationSums(document.Guid);
            var documentTotalPrice = GetDocumentTotalPrice(document);
            var documentPaidAmount = document.IsDocumentInForeignCurrency
                ? sums.LiquidatedAmountInForeignCurrency
                : sums.LiquidatedAmountInHomeCurrency;
            return (documentTotalPrice, documentPaidAmount);
        }

        /// <summary>
        /// Spočítá cenu dokumentu podle toho, jestli je v cizí nebo domácí měně
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public virtual decimal GetDocumentTotalPrice(TDocument document)
        {
            // Foreign-currency documents use TotalPriceInForeignCurrency and others use
            // TotalPriceWithVAT, which matches the sum chosen in GetTotalPriceAndPaidAmount.
            return document.IsDocumentInForeignCurrency
                ? document.TotalPriceInForeignCurrency
                : document.TotalPriceWithVAT;
        }

        public override async Task SetBusinessPartnerIntoDocument(TDocument document, BusinessPartner businessPartner)
        {
            // The base call runs first because SetVariableSymbol then reads BusinessPartnerGuid
            // from the document; businessPartner is dereferenced on the next line, so it must not
            // be null.
            await base.SetBusinessPartnerIntoDocument(document, businessPartner);
            await SetVariableSymbol(document, businessPartner.DocumentVariableSymbolSource);
        }

        /// <summary>
        /// Regenerates SymVar only when it still looks derived: there was no previous document
        /// number, SymVar is blank, or SymVar equals the symbol parsed from the previous number. A
        /// differing value that was typed in is kept.
        /// </summary>
        public virtual async Task SetVariableSymbolIfNeeded(TDocument document,
            DocumentVariableSymbolSourceEnum businessPartnerDocumentVariableSymbolSource,
            string prevDocNumber)
        {
            var prevParsedSymVar = string.Empty;
            if (!string.IsNullOrWhiteSpace(prevDocNumber))
            {
                prevParsedSymVar = DocumentHelper.ParseSymVar(prevDocNumber);
            }

            if (string.IsNullOrWhiteSpace(prevDocNumber) || string.IsNullOrWhiteSpace(document.SymVar) ||
                document.SymVar == prevParsedSymVar)
            {
                await SetVariableSymbol(document, businessPartnerDocumentVariableSymbolSource);
            }
        }


        /// <summary>
        /// Nastavuje variabilní symbol podle zdroje z ederovní firmy
        /// </summary>
        /// <param name="document"></param>
        public virtual async Task SetVariableSymbol(TDocument document,
            DocumentVariableSymbolSourceEnum businessPartnerDocumentVariableSymbolSource,
            CancellationToken token = default)
        {
            // Without a business partner, the configured source is ignored and the symbol always
            // comes from the document number.
            if (!document.BusinessPartnerGuid.HasValue)
            {
                SetVariableSymbolFromDocumentNumber(document);
                return;
            }

            // Any source value other than the three handled cases leaves SymVar unchanged; the
            // token is used only by the two partner lookups.
            switch (businessPartnerDocumentVariableSymbolSource)
            {
                case DocumentVariableSymbolSourceEnum.DocumentNumber:
                    SetVariableSymbolFromDocumentNumber(document);
                    break;
                case DocumentVariableSymbolSourceEnum.BusinessPartnerNumber:
                    // The partner service is resolved from the container on each call, and the
                    // fetched value goes through the same ParseSymVar as a document number.
                    var bpNumber = await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetBusinessPartnerNumber(document.BusinessPartnerGuid.Value, token);
                    SetVariableSymbolFromSpecifiedSourceData(document, bpNumber);
                    break;
                case DocumentVariableSymbolSourceEnum.BusinessPartnerContractNumber:
                    var bpContract = await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetBusinessPartnerContract(document.BusinessPartnerGuid.Value, token);
                    SetVariableSymbolFromSpecifiedSourceData(document, bpContract);
                    break;
            }
        }

        /// <summary>
        /// Nastavuje variabilní symbol podle čísla dokladu
        /// </summary>
        /// <param name="document"></param>
        public virtual void SetVariableSymbolFromDocumentNumber(TDocument document)
        {
            // If SymVar already holds a value, a toast is shown before it is replaced; the
            // overwrite below happens in both cases.
            if (!document.SymVar.IsNullOrWhiteSpace())
            {
                var userInteractionService = Mvx.IoCProvider.Resolve<IUserInteractionService>();
                userInteractionService.ShowToast(SharedStrings.DocDefaultValues);
            }
            
            document.SymVar = DocumentHelper.ParseSymVar(document.DocumentNumber);
        }

        /// <summary>
        /// Nastavuje variabilní symból podle zadaného zdroje dat. 
        /// </summary>
        /// <param name="document"></param>
        /// <param name="sourceData"></param>
        private void SetVariableSymbolFromSpecifiedSourceData(TDocument document,
            string sourceData)
        {
            // Unlike SetVariableSymbolFromDocumentNumber, this overwrites any existing SymVar
            // without showing a toast.
            document.SymVar = DocumentHelper.ParseSymVar(sourceData);
        }
    }
}
