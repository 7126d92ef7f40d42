/*
 * Maps issued-offer PDF share choices to a fixed integer icon value for the Android choice icon
 * provider base class it derives from.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Licencing;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
	[IocRegisterIncludingInterfacesAsSingleton]
	public class IssuedOfferPdfTypeToShareChoiceIconProvider : DroidChoiceIconProviderBase<IssuedOfferPdfTypeToShareChoiceEnum>
	{
		/// <summary>
		/// ShowIssuedOffer is the only mapped choice; every other value throws.
		/// </summary>
		protected override int GetIcon(IssuedOfferPdfTypeToShareChoiceEnum choice)
		{
			switch (choice)
			{
				case (IssuedOfferPdfTypeToShareChoiceEnum.ShowIssuedOffer):
					// A new member added to the choice enum needs its own case here, or that
					// choice falls to the default branch.
					return 2131165407;
				default:
					throw new Exception("Unable to determine icon");
			}
		}
	}
}
