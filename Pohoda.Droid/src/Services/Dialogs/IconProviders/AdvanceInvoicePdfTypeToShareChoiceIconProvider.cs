/*
 * Maps each advance-invoice PDF type that can be shared to the drawable shown beside it in a
 * choice dialog. The official and the informative document each get their own icon.
 */
using System;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class AdvanceInvoicePdfTypeToShareChoiceIconProvider : DroidChoiceIconProviderBase<AdvanceInvoicePdfTypeToShareChoiceEnum>
    {
        protected override int GetIcon(AdvanceInvoicePdfTypeToShareChoiceEnum choice)
        {
            switch (choice)
            {
                case AdvanceInvoicePdfTypeToShareChoiceEnum.OfficialDocument:
                    return Resource.Drawable.ic_engineering_official_document_variant_24px;
                case AdvanceInvoicePdfTypeToShareChoiceEnum.InformativeDocument:
                    return Resource.Drawable.ic_review_24px;
                // Any other value throws, so a new enum member needs a matching case here.
                default:
                    throw new Exception("Unable to determine icon");
            }
        }
    }
}
