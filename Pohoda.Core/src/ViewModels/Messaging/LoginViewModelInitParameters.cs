/*
 * Two flags passed when navigating to the login screen.
 */
namespace Pohoda.Core.ViewModels.Messaging
{
	public class LoginViewModelInitParameters
	{
		public bool IsLoggingOut { get; set; }
		public bool IsUserInfoPreservedInSettings { get; set; }
	}
}
