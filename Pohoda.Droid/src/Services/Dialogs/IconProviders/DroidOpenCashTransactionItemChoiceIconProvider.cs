/*
 * Maps each kind of item offered in the open cash transaction choice to a drawable id for the
 * dialog. Advance invoices and expense transactions share the issued-order icon, and outgoing
 * transactions reuse the received-invoice icon.
 */
using System;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DroidOpenCashTransactionItemChoiceIconProvider : DroidChoiceIconProviderBase<OpenCashTransactionItemChoiceEnum>
    {
        protected override int GetIcon(OpenCashTransactionItemChoiceEnum choice)
        {
            switch (choice)
            {
                case OpenCashTransactionItemChoiceEnum.IncomingCashTransaction:
                    return Resource.Drawable.ic_cash_transaction_incoming_24px;
                case OpenCashTransactionItemChoiceEnum.AdvanceInvoice:
                    return Resource.Drawable.ic_issuedorder_24px;
                case OpenCashTransactionItemChoiceEnum.OutgoingCashTransaction:
                    return Resource.Drawable.ic_receivedinvoice_24px;
                case OpenCashTransactionItemChoiceEnum.ExpenseCashTransaction:
                    return Resource.Drawable.ic_issuedorder_24px;
                // Any other value throws, so a new enum member needs its own case.
                default:
                    throw new Exception("Unable to determine icon");
            }
        }
    }
}
