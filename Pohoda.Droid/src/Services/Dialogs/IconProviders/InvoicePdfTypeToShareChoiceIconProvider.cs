/*
 * Maps the two invoice PDF share choices, Common and Summary, to their drawable icon resource IDs.
 */
using System;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class InvoicePdfTypeToShareChoiceIconProvider : DroidChoiceIconProviderBase<InvoicePdfTypeToShareChoiceEnum>
    {
        protected override int GetIcon(InvoicePdfTypeToShareChoiceEnum choice)
        {
            switch (choice)
            {
                case InvoicePdfTypeToShareChoiceEnum.Common:
                    return Resource.Drawable.zic_invoice;

                case InvoicePdfTypeToShareChoiceEnum.Summary:
                    return Resource.Drawable.zic_invoice_summary;

                // Any enum value other than Common or Summary throws, so a new choice needs its
                // own case here.
                default:
                    throw new Exception("Unable to determine icon");
            }
        }
    }
}
