/*
 * Chooses the share-dialog icon for a corrective tax document PDF type as a fixed drawable
 * resource id; any unmapped value throws an Exception.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Licencing;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
	[IocRegisterIncludingInterfacesAsSingleton]
	public class IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceIconProvider : DroidChoiceIconProviderBase<IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum>
	{
		protected override int GetIcon(IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum choice)
		{
			switch (choice)
			{
				// The original-document, local-currency and foreign-currency variants share one
				// icon. AllData uses the same id as the AllData choice in the other share
				// providers.
				case (IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.OriginalDocument):
				case (IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.LocalCurrency):
				case (IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.ForeignCurrency):
					return 2131165402;
				case (IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum.AllData):
					return 2131165325;
				default:
					throw new Exception("Unable to determine icon");
			}
		}
	}
}
