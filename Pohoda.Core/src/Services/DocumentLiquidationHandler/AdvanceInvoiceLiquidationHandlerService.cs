/*
 * Records a standalone payment for an advance invoice. The user's company rights are checked
 * first. Only when they allow adding a standalone payment is the work passed to the advance
 * invoice view-model service, which handles the payment for the given document.
 */
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;

namespace Pohoda.Core.Services.DocumentLiquidationHandler;

public class AdvanceInvoiceLiquidationHandlerService : DocumentLiquidationHandlerServiceBase<AdvanceInvoice,
    AdvanceInvoiceViewModel, AdvanceInvoiceLiquidation, ReceiptCashTransaction, ReceiptCashTransactionItem>
{
    public override async Task LiquidateDocumentWithStandaloneLiquidation(AdvanceInvoice document)
    {
        var userCompanyRightsService = Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>();
        // If the right is denied, the call ends quietly, with no payment and no error.
        if (await userCompanyRightsService.CanExecuteAddStandalonePayment() == false)
        {
            return;
        }

        var invoicePaymentCreatorService = Mvx.IoCProvider.Resolve<AdvanceInvoiceViewModelService>();
        await invoicePaymentCreatorService.PayAdvanceInvoice(document);
    }
}
