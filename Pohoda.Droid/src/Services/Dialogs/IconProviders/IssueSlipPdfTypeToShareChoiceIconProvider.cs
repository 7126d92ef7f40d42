/*
 * Chooses the share-dialog icon for an issue-slip PDF type as a fixed drawable resource id. Only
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
	public class IssueSlipPdfTypeToShareChoiceIconProvider : DroidChoiceIconProviderBase<IssueSlipPdfTypeToShareChoiceEnum>
	{
		protected override int GetIcon(IssueSlipPdfTypeToShareChoiceEnum choice)
		{
			switch (choice)
			{
				case (IssueSlipPdfTypeToShareChoiceEnum.Logged):
					return 2131165412;
				case (IssueSlipPdfTypeToShareChoiceEnum.AllData):
					return 2131165325;
				default:
					throw new Exception("Unable to determine icon");
			}
		}
	}
}
