/*
 * Chooses the dialog icon for each print type as a fixed drawable resource id. Current-computer,
 * network and e-mail variants each get their own id, and any unmapped value throws an Exception.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Licencing;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Droid.Services.Dialogs.IconProviders
{
	[IocRegisterIncludingInterfacesAsSingleton]
	public class PrintTypeChoiceIconProvider : DroidChoiceIconProviderBase<PrintTypeChoiceEnum>
	{
		protected override int GetIcon(PrintTypeChoiceEnum choice)
		{
			switch (choice)
			{
				case (PrintTypeChoiceEnum.UsingDocumentDataOnCurrentComputer):
					return 2131165401;
				case (PrintTypeChoiceEnum.LoggedDocumentDataOnCurrentComputer):
					return 2131165325;
				case (PrintTypeChoiceEnum.UsingDocumentDataOnNetworkComputer):
					return 2131165464;
				case (PrintTypeChoiceEnum.LoggedDocumentDataOnNetworkComputer):
					return 2131165295;
				case (PrintTypeChoiceEnum.UsingDocumentDataByEMail):
					return 2131165412;
				case (PrintTypeChoiceEnum.LoggedDocumentDataByEMail):
					return 2131165391;
				case (PrintTypeChoiceEnum.SaleVoucherOriginal):
					return 2131165407;
				// The three original-document print types share one icon, which is the same id the
				// corrective tax document share provider uses.
				case (PrintTypeChoiceEnum.IssuedInvoiceOriginal):
				case (PrintTypeChoiceEnum.ReceivedTaxDocumentOriginal):
				case (PrintTypeChoiceEnum.IssuedInvoiceCorrectiveTaxDocumentOriginal):
					return 2131165402;
				default:
					throw new Exception("Unable to determine icon");
			}
		}
	}
}
