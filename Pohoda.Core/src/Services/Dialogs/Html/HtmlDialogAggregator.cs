/*
 * Lists the HTML info dialogs to offer after a company is opened and runs any such list in order.
 * Each dialog's task is awaited before the next one starts, so dialogs never overlap.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Services.Dialogs.Html.Temporary;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.Dialogs.Html
{
	[IocRegisterIncludingInterfacesAsMultiInstance]
	public class HtmlDialogAggregator : IHtmlDialogAggregator
	{
		public async Task ShowDialogsOneByOneIfNeeded(IEnumerable<Func<Task>> dialogCollection)
		{
			foreach (Func<Task> dialog in dialogCollection)
			{
				await dialog();
			}
		}

		public IEnumerable<Func<Task>> GetHtmlDialogsToShowWhenCompanyOpened()
		{
			// Each entry is a deferred factory, so a service is resolved only when the loop
			// reaches it. The order of the yields fixes the order in which the dialogs are shown.
			yield return () => Mvx.IoCProvider.Resolve<TemporaryRewardProductPurchaseHtmlInfoDialogService>().ShowDialogIfNeeded();
			yield return () => Mvx.IoCProvider.Resolve<TemporaryBasicVariantHtmlInfoDialogService>().ShowDialogIfNeeded();
			yield return () => Mvx.IoCProvider.Resolve<TemporaryStartVariantHtmlInfoDialogService>().ShowDialogIfNeeded();
			yield return () => Mvx.IoCProvider.Resolve<TemporaryInvoicingHtmlInfoDialogService>().ShowDialogIfNeeded();
			yield return () => Mvx.IoCProvider.Resolve<TemporaryBasicVariantBonusLimitsHtmlInfoDialogService>().ShowDialogIfNeeded();
		}
	}
}
