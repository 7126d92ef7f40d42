/*
 * Maps each document type offered in a choice dialog to its drawable resource id. Advance invoices
 * and bank account transactions use a Slovak-specific icon when ApplicationLocale.IsSlovak is true
 * and a default one otherwise; every other listed type has a single icon.
 */
using System;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DroidDocumentTypeChoiceIconProvider : DroidChoiceIconProviderBase<DocumentTypeChoiceEnum>
    {
        protected override int GetIcon(DocumentTypeChoiceEnum choice)
        {
            switch (choice)
            {
                case DocumentTypeChoiceEnum.IssuedInvoice:
                    return Resource.Drawable.ic_issuedinvoice_24px;
                case DocumentTypeChoiceEnum.ReceivedInvoice:
                    return Resource.Drawable.ic_receivedinvoice_24px;
                case DocumentTypeChoiceEnum.IssuedOrder:
                    return Resource.Drawable.ic_issuedorder_24px;
                case DocumentTypeChoiceEnum.StockUp:
                    return Resource.Drawable.ic_stockup_24px;
                case DocumentTypeChoiceEnum.ReceivedOrder:
                    return Resource.Drawable.ic_receivedorder_24px;
                case DocumentTypeChoiceEnum.StateStockControl:
                    return Resource.Drawable.ic_stockcheck_24px;
                case DocumentTypeChoiceEnum.AdvanceInvoice:
                    // Example: with a Slovak locale this returns ic_advance_invoice_sk_24px,
                    // otherwise ic_advance_invoice_24px.
                    return ApplicationLocale.IsSlovak ? Resource.Drawable.ic_advance_invoice_sk_24px : Resource.Drawable.ic_advance_invoice_24px;
                case DocumentTypeChoiceEnum.CashTransaction:
                    return Resource.Drawable.ic_cash_transaction_24px;
                case DocumentTypeChoiceEnum.BankAccountTransaction:
                    return ApplicationLocale.IsSlovak ? Resource.Drawable.ic_binanceaccounttransaction_sk_24px : Resource.Drawable.ic_binanceaccounttransaction_24px;
                // Unmapped values throw instead of returning a placeholder, so each new enum
                // member needs a case.
                default:
                    throw new Exception("Unable to determine icon");
            }
        }
    }
}
