/*
 * Chooses the share-dialog icon for a received-order PDF type as a fixed drawable resource id. The
 * plain order and the order with properties are mapped, and any other value throws an Exception.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Licencing;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
	[IocRegisterIncludingInterfacesAsSingleton]
	public class ReceivedOrderPdfTypeToShareChoiceIconProvider : DroidChoiceIconProviderBase<ReceivedOrderPdfTypeToShareChoiceEnum>
	{
		protected override int GetIcon(ReceivedOrderPdfTypeToShareChoiceEnum choice)
		{
			switch (choice)
			{
				case (ReceivedOrderPdfTypeToShareChoiceEnum.ReceivedOrder):
					return 2131165464;
				case (ReceivedOrderPdfTypeToShareChoiceEnum.ReceivedOrderWithProperties):
					return 2131165325;
				default:
					throw new Exception("Unable to determine icon");
			}
		}
	}
}
