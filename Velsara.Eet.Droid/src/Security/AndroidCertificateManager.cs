/*
 * Lets the user pick a KeyChain private key for the EET service, or opens the system
 * certificate-install screen. The public RequestCertificateAccess turns the KeyChain alias chooser
 * into an awaitable task: a TaskCompletionSource is completed when the callback wrapper reports
 * the chosen alias. SelectAndInstallCertificateToSystem starts the install intent with request
 * code 200 and awaits a completion source supplied by the caller. Whoever handles the activity
 * result for that code has to complete that source, or the await never finishes.
 */
using Android.Content;
using Android.Security;
using Android.Util;
using Velsara.Eet.Clients;
using Velsara.Eet.Security;
using System;
using System.Threading.Tasks;
using Android.App;

namespace Velsara.Eet.Droid.Security
{
	public class AndroidCertificateManager : ICertificateManager
	{
		/// <summary>
		/// Adapts a .NET delegate to the Java callback interface that KeyChain invokes with the
		/// chosen alias. Deriving from Java.Lang.Object lets it be passed to Java.
		/// </summary>
		private class KeyChainAliasCallback : Java.Lang.Object, IKeyChainAliasCallback
		{
			private readonly Action<string> aliasSelectedCallback;

			public KeyChainAliasCallback(Action<string> callback)
			{
				this.aliasSelectedCallback = callback;
			}

			public void Alias(string alias)
			{
				this.aliasSelectedCallback(alias);
			}
		}

		public const int InstallCertificateRequest = 200;

		public async Task<string> RequestCertificateAccess(EetConfiguration config, Activity activity)
		{
			var t = new TaskCompletionSource<string>();

			// This await only covers launching the chooser. The alias arrives later through the
			// callback, which is why the second await is needed. TrySetResult also tolerates a
			// repeated callback.
			await this.RequestCertificateAccess(config, (alias) =>
			{
				t.TrySetResult(alias);
			}, activity);

			return await t.Task;
		}

		private async Task RequestCertificateAccess(EetConfiguration config, Action<string /*selected key alias*/> aliasSelectedCallback, Activity activity)
		{
			await Task.Run(() =>
			{
				var uri = new Uri(EetServiceUrlProvider.GetUrl(config.Environment));
				// Offers only RSA keys, preselects config.CertificateAlias and passes the
				// service's host and port. Uri.Port gives the scheme's default port when the URL
				// names none.
				KeyChain.ChoosePrivateKeyAlias(
				   activity,
				   new KeyChainAliasCallback(aliasSelectedCallback),
				   new string[] { "RSA" }, // key types
				   null, // issuers
				   uri.Host, // host
				   uri.Port, // port, -1 - not specified
				   config.CertificateAlias);
			});
		}

		public async Task<bool> SelectAndInstallCertificateToSystem(Activity activity, Func<TaskCompletionSource<bool>> getInstallCertificateTaskCompletionSource)
		{
			var taskCompletionSource = getInstallCertificateTaskCompletionSource();

			var intent = KeyChain.CreateInstallIntent();
			activity.StartActivityForResult(intent, InstallCertificateRequest);

			return await taskCompletionSource.Task;
		}
	}
}
