/*
 * Maps sale-voucher PDF share choices to a fixed integer icon value for the Android choice icon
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
	public class SaleVoucherPdfTypeToShareChoiceIconProvider : DroidChoiceIconProviderBase<SaleVoucherPdfTypeToShareChoiceEnum>
	{
		/// <summary>
		/// ShowSaleVoucher is the only mapped choice; every other value throws.
		/// </summary>
		protected override int GetIcon(SaleVoucherPdfTypeToShareChoiceEnum choice)
		{
			switch (choice)
			{
				case (SaleVoucherPdfTypeToShareChoiceEnum.ShowSaleVoucher):
					// A new member added to the choice enum needs its own case here, or that
					// choice falls to the default branch.
					return 2131165391;
				default:
					throw new Exception("Unable to determine icon");
			}
		}
	}
}
