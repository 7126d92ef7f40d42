using System;
using System.Reflection;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.Dialogs.Html
{
	[IocRegisterIncludingInterfacesAsSingleton]
	public class DialogNavigationService : IDialogNavigationService
	{
		private const string DialogScheme = "dialog://";

		public bool CanNavigate(string url)
		{
			// Links with the dialog scheme are handled here; other links are left to the caller.
			return url.StartsWith(DialogScheme);
		}

		public void Navigate(string url)
		{
			string dialogTypeFullName = url.Remove(0, DialogScheme.Length);
			Type type = Assembly.GetAssembly(typeof(App)).GetType(dialogTypeFullName);

			if (type == null)
			{
				LogProvider.ErrorLog.LogError(LoggedError.Create("Dialog type can't be null.", "DialogNavigationService.Navigate"));
				return;
			}

			// The type needs a public parameterless constructor and must implement
			// IHtmlInfoDialogService, otherwise this throws.
			IHtmlInfoDialogService dialogService = (IHtmlInfoDialogService)Activator.CreateInstance(type);

			dialogService.ShowDialogIfNeeded();
		}
	}
}
