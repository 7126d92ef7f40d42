// Stand-in for Mono.Android's Java.Security.KeyStore, with the stores an Android device has:
// "AndroidCAStore" holds the system's trusted authorities (here the machine's trusted root store),
// "AndroidKeyStore" the device's own keys and their chains (one store for the process, which
// Android.Security.KeyChain reads too), "PKCS12" a key file loaded from a stream, and "BKS" (the
// default type) an app's own store, in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Android.Runtime;
using Java.Security.Cert;
using X509Certificate = Java.Security.Cert.X509Certificate;

namespace Java.Security
{
    [Register("java/security/KeyStore", DoNotGenerateAcw = true)]
    public class KeyStore : Java.Lang.Object
    {
        internal sealed class Entry
        {
            internal IPrivateKey Key;
            internal Certificate[] Chain;
        }

        static readonly Dictionary<string, Entry> DeviceKeys = new Dictionary<string, Entry>();

        readonly string type;
        Dictionary<string, Entry> entries;

        KeyStore(string type) { this.type = type; }

        public static string DefaultType => "BKS";

        public static KeyStore GetInstance(string type) => type switch
        {
            "AndroidCAStore" or "AndroidKeyStore" or "PKCS12" or "BKS" => new KeyStore(type),
            _ => throw new KeyStoreException(type + " not found"),
        };

        public void Load(Stream stream, char[] password)
        {
            if (type == "AndroidKeyStore")
                entries = DeviceKeys;
            else if (type == "AndroidCAStore")
                entries = SystemAuthorities().ToDictionary(c => "system:" + c.Thumbprint.ToLowerInvariant(), c => new Entry { Chain = new Certificate[] { new X509Certificate(c) } });
            else
                entries = stream == null ? new Dictionary<string, Entry>() : ReadPkcs12(stream, password == null ? null : new string(password));
        }

        public Java.Util.IEnumeration Aliases() =>
            new Java.Util.ListEnumeration(Loaded().Keys.Select(a => (Java.Lang.Object)new Java.Lang.String(a)).ToList());

        public Certificate GetCertificate(string alias) =>
            Loaded().TryGetValue(alias, out var entry) ? entry.Chain?.FirstOrDefault() : null;

        public Certificate[] GetCertificateChain(string alias) =>
            Loaded().TryGetValue(alias, out var entry) && entry.Key != null ? entry.Chain : null;

        /// <summary>
        /// The password is ignored, where Java's PKCS12 store refuses a wrong one.
        /// </summary>
        public IKey GetKey(string alias, char[] password) =>
            Loaded().TryGetValue(alias, out var entry) ? entry.Key : null;

        public void SetKeyEntry(string alias, IKey key, char[] password, Certificate[] chain)
        {
            if (type == "AndroidCAStore")
                throw new KeyStoreException("The system store is read-only");
            if (!(key is IPrivateKey privateKey) || chain == null || chain.Length == 0)
                throw new KeyStoreException("A private key needs its certificate chain");
            lock (DeviceKeys)
                Loaded()[alias] = new Entry { Key = privateKey, Chain = chain };
        }

        public void SetCertificateEntry(string alias, Certificate cert)
        {
            if (type == "AndroidCAStore")
                throw new KeyStoreException("The system store is read-only");
            lock (DeviceKeys)
                Loaded()[alias] = new Entry { Chain = new[] { cert } };
        }

        internal static Entry DeviceKey(string alias)
        {
            lock (DeviceKeys)
                return alias != null && DeviceKeys.TryGetValue(alias, out var entry) ? entry : null;
        }

        Dictionary<string, Entry> Loaded() => entries ?? throw new KeyStoreException("KeyStore not loaded");

        internal static IEnumerable<X509Certificate2> SystemAuthorities()
        {
            using var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            return store.Certificates.Cast<X509Certificate2>().ToList();
        }

        static Dictionary<string, Entry> ReadPkcs12(Stream stream, string password)
        {
            using var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            var certificates = X509CertificateLoader.LoadPkcs12Collection(buffer.ToArray(), password, X509KeyStorageFlags.Exportable);
            var result = new Dictionary<string, Entry>();
            foreach (var certificate in certificates.Where(c => c.HasPrivateKey))
            {
                var key = (AsymmetricAlgorithm)certificate.GetRSAPrivateKey() ?? certificate.GetECDsaPrivateKey();
                var chain = new List<Certificate> { new X509Certificate(certificate) };
                // Every certificate without a key joins every key's chain in file order, where
                // Java's PKCS12 store links a chain by issuer.
                chain.AddRange(certificates.Where(c => !c.HasPrivateKey).Select(c => new X509Certificate(c)));
                var name = certificate.GetNameInfo(X509NameType.SimpleName, false);
                // The alias is the subject's simple name, else the thumbprint, not the friendly
                // name that Java's PKCS12 store uses.
                result[string.IsNullOrEmpty(name) ? certificate.Thumbprint : name] = new Entry { Key = new PrivateKey(key), Chain = chain.ToArray() };
            }
            return result;
        }
    }
}
