/*
 * Chooses the share-dialog icon for an issued-invoice PDF type as a fixed drawable resource id.
 * Logged and AllData are mapped, and any other value throws an Exception.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Licencing;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
	[IocRegisterIncludingInterfacesAsSingleton]
	public class IssuedInvoicePdfTypeToShareChoiceIconProvider : DroidChoiceIconProviderBase<IssuedInvoicePdfTypeToShareChoiceEnum>
	{
		protected override int GetIcon(IssuedInvoicePdfTypeToShareChoiceEnum choice)
		{
			switch (choice)
			{
				case (IssuedInvoicePdfTypeToShareChoiceEnum.Logged):
					return 2131165401;
				// This id is the same one the other share providers use for AllData.
				case (IssuedInvoicePdfTypeToShareChoiceEnum.AllData):
					return 2131165325;
				default:
					throw new Exception("Unable to determine icon");
			}
		}
	}
}
