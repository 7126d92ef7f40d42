/*
 * Links advance invoices to advance invoice tax documents for the shared transfer base class. It
 * supplies the titles and messages, lookups in both directions, concept creation through the API
 * client, and navigation to either document. Related documents are found through relation records
 * loaded by one side's service. Their ids are then loaded as entities by the other side's service.
 * No confirmation is asked before a transfer, because the confirmation dialog always reports yes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.ViewModels.Messaging;
using MvvmCross.Navigation;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{
    public class AdvanceInvoiceIntoAdvanceInvoiceTaxDocumentTransferViewModelService
        : DocumentTransferViewModelServiceBase
            <AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
    {
        /// <summary>
        /// Resolved from the IoC container on first use and cached for this service instance.
        /// </summary>
        private AdvanceInvoiceTaxDocumentService AdvanceInvoiceTaxDocumentService =>
            advanceInvoiceTaxDocumentService ?? (advanceInvoiceTaxDocumentService = Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentService>());
        private AdvanceInvoiceTaxDocumentService advanceInvoiceTaxDocumentService;

        protected override string DocumentTitle => SharedStrings.AdvanceInvoiceTaxDocument;
        protected override string ForDocumentTransferYouNeedInternetConnection => SharedStrings.ForAdvanceInvoiceTaxDocumentYouNeedInternetConnection;
        protected override string DocumentProcessingIsInProgress => SharedStrings.AdvanceInvoiceTaxDocumentProcessingIsInProgress;

        protected override async Task<List<AdvanceInvoiceTaxDocument>> GetTargetDocumentsBySourceDocumentAsync(Guid sourceDocumentId)
        {
            var documentRelationsInfos = await Mvx.IoCProvider
                .Resolve<AdvanceInvoiceService>()
                .LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>(sourceDocumentId);

            // A null relation list yields an empty id list, and relations without a target id are
            // skipped. For example, three relations with one missing target give two ids to load.
            var documentRelationsInfosTargetDocumentIds = documentRelationsInfos
                    ?.Where(x => x.TargetDocumentId.HasValue)
                    .Select(x => x.TargetDocumentId!.Value)
                    .ToList()
                ?? new List<Guid>();

            return await AdvanceInvoiceTaxDocumentService.GetEntityListAsync(documentRelationsInfosTargetDocumentIds);
        }

        protected override void SetExchangeRateAndExchangeRateQuantity(AdvanceInvoiceTaxDocument targetDocument)
        {
            // Reapplies the document's own current exchange rate and quantity through its setter,
            // rather than taking values from the source document.
            targetDocument.SetExchangeRateAndExchangeRateQuantity(targetDocument.ExchangeRate, targetDocument.ExchangeRateQuantity);
        }

        protected override async Task<CommonOperationResult<ApiResponse<AdvanceInvoiceTaxDocument>>> CreateDocumentConceptFromDocument(AdvanceInvoice sourceDocument, CancellationToken cancellationToken)
        {
            // Only the source document's Guid is sent; the server builds the concept from it.
            var createDocumentConceptResponse = await Mvx.IoCProvider
                .Resolve<AdvanceInvoiceTaxDocumentApiClient>()
                .CreateAdvanceInvoiceTaxDocumentConceptFromAdvanceInvoice(
                    sourceDocument.Guid,
                    cancellationToken);
            // The API response is always wrapped as a successful operation result. Any server-side
            // failure is carried inside the ApiResponse value instead.
            return CommonOperationResult.OkWithValue(createDocumentConceptResponse);
        }

        protected override async Task NavigateToTargetDocument(NavigationParentItemDetail navigationParentItemDetail)
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<AdvanceInvoiceTaxDocumentViewModel, NavigationParentItemDetail>(navigationParentItemDetail);
        }

        protected override async Task<List<AdvanceInvoice>> GetSourceDocumentsByTargetDocumentAsync(Guid targetDocumentId)
        {
            var documentRelationsInfos = await Mvx.IoCProvider
                .Resolve<AdvanceInvoiceTaxDocumentService>()
                .LoadDocumentIntoDocumentRelationInfosByTargetDocumentAsync<AdvanceInvoice, AdvanceInvoiceItem>(targetDocumentId);

            // Mirrors the target lookup: null relations give an empty list, and relations lacking
            // a source id are dropped before the advance invoices are loaded.
            var documentRelationsInfosSourceDocumentIds = documentRelationsInfos
                    ?.Where(x => x.SourceDocumentId.HasValue)
                    .Select(x => x.SourceDocumentId!.Value)
                    .ToList()
                ?? new List<Guid>();

            return await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>()
                .GetEntityListAsync(documentRelationsInfosSourceDocumentIds);
        }

        protected override async Task ShowTargetDocument(Guid targetDocumentId)
        {
            // Opens the tax document by id alone, whereas NavigateToTargetDocument forwards the
            // caller's full navigation parameter.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<AdvanceInvoiceTaxDocumentViewModel, NavigationParentItemDetail>(
                new NavigationParentItemDetail { Guid = targetDocumentId });
        }

        protected override ItemDetailChoiceEnum GetTargetDocumentItemDetailChoiceEnum()
            => ItemDetailChoiceEnum.ShowAdvanceInvoiceTaxDocument;

        protected override ItemDetailChoiceEnum GetSourceDocumentItemDetailChoiceEnum()
            => ItemDetailChoiceEnum.ShowAdvanceInvoice;

        protected override async Task ShowSourceDocument(Guid sourceDocumentId)
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<AdvanceInvoiceViewModel, NavigationParentItemDetail>(
                new NavigationParentItemDetail { Guid = sourceDocumentId });
        }

        protected override Task<bool> ConfirmTransferDocumentDialog()
        {
            // Returns a completed task with true, so no dialog is shown and the transfer always
            // counts as confirmed.
            return Task.FromResult(true);
        }
    }
}
