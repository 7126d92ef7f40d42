// Stand-in for Mono.Android's Android.Security.KeyChain, IKeyChainAliasCallback and
// KeyChainException: the device's credential store is the "AndroidKeyStore" key store of this
// host (Java.Security.KeyStore). The picker has no one to ask: it answers with the preselected
// alias when the store holds a key of an asked type under it, and as dismissed (null) otherwise.
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Java.Interop;
using Java.Security;
using Java.Security.Cert;

namespace Android.Security
{
    [Register("android/security/KeyChainAliasCallback", DoNotGenerateAcw = true)]
    public interface IKeyChainAliasCallback : IJavaObject, IJavaPeerable
    {
        void Alias(string alias);
    }

    [Register("android/security/KeyChainException", DoNotGenerateAcw = true)]
    public class KeyChainException : GeneralSecurityException
    {
        public KeyChainException(string message) : base(message) { }
    }

    [Register("android/security/KeyChain", DoNotGenerateAcw = true)]
    public sealed class KeyChain : Java.Lang.Object
    {
        KeyChain() { }

        public static void ChoosePrivateKeyAlias(Activity activity, IKeyChainAliasCallback response, string[] keyTypes, IPrincipal[] issuers, string host, int port, string alias)
        {
            var entry = KeyStore.DeviceKey(alias);
            var offered = entry != null && (keyTypes == null || keyTypes.Contains(entry.Key.Algorithm, StringComparer.OrdinalIgnoreCase));
            response.Alias(offered ? alias : null);
        }

        public static Intent CreateInstallIntent() => new Intent(ActivityHost.ActionInstallCredentials);

        public static IPrivateKey GetPrivateKey(Context context, string alias)
        {
            if (alias == null)
                throw new ArgumentNullException(nameof(alias));
            return KeyStore.DeviceKey(alias)?.Key;
        }

        public static X509Certificate[] GetCertificateChain(Context context, string alias)
        {
            if (alias == null)
                throw new ArgumentNullException(nameof(alias));
            return KeyStore.DeviceKey(alias)?.Chain.Cast<X509Certificate>().ToArray();
        }
    }
}
