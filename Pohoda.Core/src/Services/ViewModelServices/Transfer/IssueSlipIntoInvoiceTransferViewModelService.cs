/*
 * Supplies the issue-slip-to-invoice details that the transfer base class needs: dialog texts, the
 * backend call that creates an invoice concept from an issue slip, and navigation to either
 * document. Linked documents are found in both directions through relation infos loaded by the
 * issue slip and invoice services. Each service is resolved from the MvvmCross IoC container at
 * the point of use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.Invoices;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.ViewModels.Documents.Invoice;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.Services.ViewModelServices.Transfer;

/// <summary>
/// The ViewModel service for transferring <see cref="IssueSlip"/> into <see cref="Invoice"/>.  
/// </summary>
public class IssueSlipIntoInvoiceTransferViewModelService : IssueSlipTransferViewModelServiceBase<Invoice, InvoiceItem>
{
    /// <summary>
    /// These overrides only supply the issue-slip and invoice wording for the base class's prompts
    /// and menu entries.
    /// </summary>
    protected override string CannotTransferUnsynchronizedDocumentToDocument => SharedStrings.CannotTransferUnsynchronizedIssueSlipToInvoice;
    protected override string DoYouWantToTransferTheDocumentToTheDocument => SharedStrings.DoYouWantToTransferTheIssueSlipToTheInvoiceIssued;
    protected override string TransferToDocument => SharedStrings.TransferToInvoice;
    protected override string ShowTargetDocumentDetail => SharedStrings.ShowInvoiceDetail;
    protected override string ShowSourceDocumentDetail => SharedStrings.ShowIssueSlipDetailNumber;

    protected override async Task NavigateToTargetDocument(NavigationParentItemDetail navigationParentItemDetail)
    {
        // The caller supplies the navigation parameter. The invoice view is opened without a
        // cancellation token.
        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<InvoiceViewModel, NavigationParentItemDetail>(navigationParentItemDetail, cancellationToken: default);
    }

    /// <exception cref="OperationCanceledException">Operation gets cancelled if there is problem with communication with backend.</exception>
    protected override async Task<CommonOperationResult<ApiResponse<Invoice>>> CreateDocumentConceptFromDocument(IssueSlip sourceDocument, CancellationToken cancellationToken)
    {
        // The invoice concept is built on the backend from the issue slip Guid.
        var documentResponse = await Mvx.IoCProvider.Resolve<InvoiceApiClient>().CreateInvoiceConceptFromIssueSlip(sourceDocument.Guid, cancellationToken);
        // The result is always Ok here, so callers must check the ApiResponse itself for a backend
        // failure.
        return CommonOperationResult.OkWithValue(documentResponse);
    }

    protected override void SetExchangeRateAndExchangeRateQuantity(Invoice invoice)
    {
        // Passes the invoice's current rate and quantity back through its own setter method
        // instead of changing them.
        invoice.SetExchangeRateAndExchangeRateQuantity(invoice.ExchangeRate, invoice.ExchangeRateQuantity);
    }

    protected override async Task<List<Invoice>> GetTargetDocumentsBySourceDocumentAsync(Guid sourceDocumentId)
    {
        var relations = await Mvx.IoCProvider.Resolve<IssueSlipService>().LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<Invoice, InvoiceItem>(sourceDocumentId);
        // A null relation list yields an empty id list, and relations without a target id are
        // dropped.
        var targetDocumentIds = relations?.Where(x => x.TargetDocumentId.HasValue).Select(x => x.TargetDocumentId!.Value).ToList() ?? new List<Guid>();
        // The found invoices are loaded from the local InvoiceService by id.
        return Mvx.IoCProvider.Resolve<InvoiceService>().GetEntityList(targetDocumentIds);
    }

    protected override async Task<List<IssueSlip>> GetSourceDocumentsByTargetDocumentAsync(Guid targetDocumentId)
    {
        var relations = await Mvx.IoCProvider.Resolve<InvoiceService>().LoadDocumentIntoDocumentRelationInfosByTargetDocumentAsync<IssueSlip, IssueSlipItem>(targetDocumentId);
        // Mirrors the lookup above in reverse. Relations without a source id are skipped and a
        // null list becomes empty.
        var sourceDocumentIds = relations?.Where(x => x.SourceDocumentId.HasValue).Select(x => x.SourceDocumentId!.Value).ToList() ?? new List<Guid>();
        return Mvx.IoCProvider.Resolve<IssueSlipService>().GetEntityList(sourceDocumentIds);
    }

    protected override async Task ShowTargetDocument(Guid targetDocumentId)
    {
        // Only the Guid is set in the navigation parameter, unlike NavigateToTargetDocument, which
        // receives a filled parameter.
        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<InvoiceViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = targetDocumentId }, cancellationToken: default);
    }

    protected override ItemDetailChoiceEnum GetTargetDocumentItemDetailChoiceEnum()
    {
        // This choice value selects the menu entry that opens the target invoice.
        return ItemDetailChoiceEnum.ShowInvoice;
    }

    protected override async Task ShowSourceDocument(Guid sourceDocumentId)
    {
        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<IssueSlipViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail { Guid = sourceDocumentId }, cancellationToken: default);
    }

    protected override ItemDetailChoiceEnum GetSourceDocumentItemDetailChoiceEnum()
    {
        // This choice value selects the menu entry that opens the source issue slip.
        return ItemDetailChoiceEnum.ShowIssueSlip;
    }
}
