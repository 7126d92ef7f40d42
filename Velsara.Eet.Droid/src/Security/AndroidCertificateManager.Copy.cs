/*
 * Lets the user pick or install a client certificate through the Android KeyChain.
 * RequestCertificateAccess opens the system alias picker, limited to RSA keys, with the EET
 * service host and port and the configured alias as hints. It turns the picker callback into a
 * Task that completes with the chosen alias. SelectAndInstallCertificateToSystem opens the
 * KeyChain install screen and waits on a TaskCompletionSource from the caller, which the caller
 * must complete when the result with request code 200 arrives.
 */
using System;
using System.Security.Principal;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Security;
using Velsara.Eet.Clients;
using Velsara.Eet.Security;
using Double = System.Double;
using Object = Java.Lang.Object;

namespace Velsara.Eet.Droid.Security
{
    /// <summary>
    /// https://developer.android.com/guide/topics/security/security-key-system
    /// </summary>
    public class AndroidCertificateManager : ICertificateManager
    {
        /// <summary>
        /// Request code the activity's result handler compares against to recognise the certificate
        /// install screen returning.
        /// </summary>
        public const int InstallCertificateRequest = 200;
        public async Task<string> RequestCertificateAccess(EetConfiguration config, Activity activity)
        {
            var t = new TaskCompletionSource<string>();
            // Android passes a null alias when the user cancels the picker, so the returned task
            // can complete with null.
            await RequestCertificateAccess(config, alias => t.TrySetResult(alias), activity);
            return await t.Task;
        }

        private async Task RequestCertificateAccess(EetConfiguration config, Action<string> aliasSelectedCallback, Activity activity)
        {
            await Task.Run(() =>
            {
                var serviceUrl = new Uri(EetServiceUrlProvider.GetUrl(config.Environment));
                KeyChain.ChoosePrivateKeyAlias(activity, new KeyChainAliasCallback(aliasSelectedCallback), new[] {"RSA"}, null, serviceUrl.Host, serviceUrl.Port, config.CertificateAlias);
            });
            }
        
        public async Task<bool> SelectAndInstallCertificateToSystem(Activity activity, Func<TaskCompletionSource<bool>> getInstallCertificateTaskCompletionSource)
        {

            var t = getInstallCertificateTaskCompletionSource();

            var intent = KeyChain.CreateInstallIntent();
            activity.StartActivityForResult(intent, InstallCertificateRequest);

            return await t.Task;
        }

        /// <summary>
        /// Inherits Java.Lang.Object so the Java KeyChain API can call it back, and forwards the
        /// chosen alias to a managed delegate.
        /// </summary>
        private class KeyChainAliasCallback : Object, IKeyChainAliasCallback
        {
            private readonly Action<string> aliasSelectedCallback;
            public KeyChainAliasCallback(Action<string> callback)
            {
                aliasSelectedCallback = callback;
            }
            public void Alias(string alias)
            {
                aliasSelectedCallback(alias);
            }
        }
    }
}
