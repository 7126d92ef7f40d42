/*
 * Chooses the icon for each sale-voucher print choice as a fixed drawable resource id; any
 * unmapped value throws an Exception.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Licencing;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
	[IocRegisterIncludingInterfacesAsSingleton]
	public class SaleVoucherEkasaPrintChoiceIconProvider : DroidChoiceIconProviderBase<SaleVoucherEkasaPrintChoiceEnum>
	{
		protected override int GetIcon(SaleVoucherEkasaPrintChoiceEnum choice)
		{
			switch (choice)
			{
				// Printing from document data uses one icon whether local or networked. Logged
				// data gets one id on the current computer and another id shared by network and
				// e-mail.
				case (SaleVoucherEkasaPrintChoiceEnum.PrintUsingDocumentDataOnCurrentComputer):
				case (SaleVoucherEkasaPrintChoiceEnum.PrintUsingDocumentDataOnNetworkComputer):
					return 2131165388;
				case (SaleVoucherEkasaPrintChoiceEnum.PrintLoggedDocumentDataOnCurrentComputer):
					return 2131165389;
				case (SaleVoucherEkasaPrintChoiceEnum.PrintLoggedDocumentDataOnNetworkComputer):
				case (SaleVoucherEkasaPrintChoiceEnum.PrintLoggedDocumentDataByEMail):
					return 2131165390;
				default:
					throw new Exception("Unable to determine icon");
			}
		}
	}
}
