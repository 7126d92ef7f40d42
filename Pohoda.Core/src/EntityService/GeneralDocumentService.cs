/*
 * Removes item rows that are no longer bound to a document, for each listed item type, by
 * resolving that item service from the MvvmCross container and calling its cleanup. The calls are
 * awaited one after another, so an exception from any service stops every service after it.
 */
using MvvmCross;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Util;
using System;
using System.CodeDom;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class GeneralDocumentService
    {
        public async Task DeleteDocumentItemsWithoutBindingToDocumentAsync(CancellationToken token = default)
        {
            await Mvx.IoCProvider.Resolve<IssuedInvoiceItemService>().DeleteDocumentItemsWithoutBindingToDocumentAsync(token);
            await Mvx.IoCProvider.Resolve<AdvanceInvoiceItemService>().DeleteDocumentItemsWithoutBindingToDocumentAsync(token);
            await Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentItemService>().DeleteDocumentItemsWithoutBindingToDocumentAsync(token);
            await Mvx.IoCProvider.Resolve<ReceiptCashTransactionItemService>().DeleteDocumentItemsWithoutBindingToDocumentAsync(token);
            await Mvx.IoCProvider.Resolve<SaleVoucherItemService>().DeleteDocumentItemsWithoutBindingToDocumentAsync(token);
            await Mvx.IoCProvider.Resolve<ReceivedOrderItemService>().DeleteDocumentItemsWithoutBindingToDocumentAsync(token);
            await Mvx.IoCProvider.Resolve<IssueSlipItemService>().DeleteDocumentItemsWithoutBindingToDocumentAsync(token);
        }
    }
}
