/*
 * Supplies the issue-slip-to-issued-invoice specifics that the shared document transfer flow
 * inherited from DocumentTransferViewModelServiceBase relies on: dialog texts, the server call
 * that builds an invoice concept from a slip, lookups of linked documents in both directions, and
 * navigation to their detail screens. Each dependency is resolved from the MvvmCross IoC container
 * at the moment of use and none is kept in a field, so the class holds no state of its own. Linked
 * documents are found in two steps: relation infos are loaded through one document's service, then
 * entities are fetched by GUID through the other document's service.
 */
using ChoiceEnums = Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{
    /// <summary>
    /// View model service for transfer of an issue slip into an issued invoice.
    /// </summary>
    public class IssueSlipIntoIssuedInvoiceTransferViewModelService : IssueSlipTransferViewModelServiceBase<IssuedInvoice, IssuedInvoiceItem>
    {
        /// <inheritdoc/>
        protected override string CannotTransferUnsynchronizedDocumentToDocument => SharedStrings.CannotTransferUnsynchronizedIssueSlipToInvoice;

        /// <inheritdoc/>
        protected override string DoYouWantToTransferTheDocumentToTheDocument => SharedStrings.DoYouWantToTransferTheIssueSlipToTheInvoiceIssued;

        /// <inheritdoc/>
        protected override string TransferToDocument => SharedStrings.TransferToInvoice;
        
        /// <inheritdoc/>
        protected override string ShowTargetDocumentDetail => SharedStrings.ShowInvoiceDetail;
        
        /// <inheritdoc/>
        protected override string ShowSourceDocumentDetail => SharedStrings.ShowIssueSlipDetailNumber;

        /// <inheritdoc/>
        protected override async Task NavigateToTargetDocument(NavigationParentItemDetail navigationParentItemDetail)
        {
            // Passes the caller's navigation detail through unchanged, so whatever it carries
            // besides the GUID reaches the invoice screen.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<IssuedInvoiceViewModel, NavigationParentItemDetail>(navigationParentItemDetail);
        }
        
        /// <inheritdoc/>
        protected override async Task<CommonOperationResult<ApiResponse<IssuedInvoice>>> CreateDocumentConceptFromDocument(IssueSlip sourceDocument, CancellationToken cancellationToken)
        {
            // The API response is wrapped as a successful result whatever it contains, so a
            // failure reported inside ApiResponse must be read by the caller, while an exception
            // thrown by the client call propagates out of this method.
            return CommonOperationResult.OkWithValue(await Mvx.IoCProvider.Resolve<IssuedInvoiceApiClient>().CreateInvoiceConceptFromIssueSlip(sourceDocument.Guid, cancellationToken));
        }

        /// <inheritdoc/>
        protected override void SetExchangeRateAndExchangeRateQuantity(IssuedInvoice issuedInvoice) => issuedInvoice.SetExchangeRateAndExchangeRateQuantity(issuedInvoice.ExchangeRate, issuedInvoice.ExchangeRateQuantity);

        /// <inheritdoc/>
        protected override async Task<List<IssuedInvoice>> GetTargetDocumentsBySourceDocumentAsync(Guid sourceDocumentId)
        {
            // Relations are looked up from the slip side, typed to the invoice document and item
            // types, so only slip-to-invoice links are returned.
            var relationInfosToTarget = await Mvx.IoCProvider.Resolve<IssueSlipService>().LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<IssuedInvoice, IssuedInvoiceItem>(sourceDocumentId);
            // The null-conditional chain yields an empty list when no relation infos come back,
            // and skips relations with no target id; for example, three relations with one null
            // TargetDocumentId give two GUIDs, and repeated GUIDs are kept.
            var issuedInvoiceGuids = relationInfosToTarget?.Where(x => x.TargetDocumentId.HasValue)?.Select(x => x.TargetDocumentId.Value)?.ToList() ?? new List<Guid>();

            // Invoices are fetched synchronously here, while the reverse lookup below awaits its
            // service call.
            return Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetEntityList(issuedInvoiceGuids);
        }

        /// <inheritdoc/>
        protected override async Task<List<IssueSlip>> GetSourceDocumentsByTargetDocumentAsync(Guid targetDocumentId)
        {
            // Relations are looked up from the invoice side, typed to the slip document and item
            // types.
            var relationInfosToSource = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().LoadDocumentIntoDocumentRelationInfosByTargetDocumentAsync<IssueSlip, IssueSlipItem>(targetDocumentId);
            // Relations without a source id are skipped, and a null result becomes an empty list,
            // so the fetch below always gets a list.
            var issueSlipGuids = relationInfosToSource?.Where(x => x.SourceDocumentId.HasValue)?.Select(x => x.SourceDocumentId.Value)?.ToList() ?? new List<Guid>();

            // Returns the slips found for the collected GUIDs.
            return await Mvx.IoCProvider.Resolve<IssueSlipService>().GetEntityListAsync(issueSlipGuids);
        }

        /// <inheritdoc/>
        protected override async Task ShowTargetDocument(Guid targetDocumentId)
        {
            // Unlike NavigateToTargetDocument, this builds a fresh navigation detail with only the
            // GUID set.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<IssuedInvoiceViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = targetDocumentId });
        }

        /// <inheritdoc/>
        protected override ChoiceEnums.ItemDetailChoiceEnum GetTargetDocumentItemDetailChoiceEnum() => ChoiceEnums.ItemDetailChoiceEnum.ShowIssuedInvoice;

        /// <inheritdoc/>
        protected override async Task ShowSourceDocument(Guid sourceDocumentId)
        {
            // Opens the slip detail screen with a navigation detail holding only the slip GUID.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<IssueSlipViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = sourceDocumentId });
        }

        /// <inheritdoc/>
        protected override ChoiceEnums.ItemDetailChoiceEnum GetSourceDocumentItemDetailChoiceEnum() => ChoiceEnums.ItemDetailChoiceEnum.ShowIssueSlip;
    }
}
