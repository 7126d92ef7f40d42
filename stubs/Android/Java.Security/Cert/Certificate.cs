// Stand-in for Mono.Android's Java.Security.Cert.Certificate and X509Certificate: the X.509
// certificate is held by .NET's X509Certificate2, and Verify checks its signature for real.
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Android.Runtime;

namespace Java.Security.Cert
{
    [Register("java/security/cert/Certificate", DoNotGenerateAcw = true)]
    public abstract class Certificate : Java.Lang.Object
    {
        public abstract string Type { get; }
        public abstract IPublicKey PublicKey { get; }
        public abstract byte[] GetEncoded();

        /// <summary>Throws SignatureException unless the key's owner signed this certificate.</summary>
        public abstract void Verify(IPublicKey key);
    }

    [Register("java/security/cert/X509Certificate", DoNotGenerateAcw = true)]
    public class X509Certificate : Certificate
    {
        internal X509Certificate(X509Certificate2 value) { Value = value; }

        internal X509Certificate2 Value { get; }
        public override string Type => "X.509";
        /// <summary>
        /// Keys other than RSA and ECDSA throw InvalidKeyException here, where Java returns the
        /// public key of any algorithm.
        /// </summary>
        public override IPublicKey PublicKey =>
            new Java.Security.PublicKey((AsymmetricAlgorithm)Value.GetRSAPublicKey() ?? Value.GetECDsaPublicKey()
                ?? throw new InvalidKeyException("Unsupported public key " + Value.PublicKey.Oid.Value));
        public override byte[] GetEncoded() => Value.RawData;

        public override void Verify(IPublicKey key)
        {
            if (!(key is AsymmetricKey asymmetric))
                throw new InvalidKeyException("Not a key of this provider");
            if (!SignedData.Verify(Value.RawData, asymmetric.Value))
                throw new SignatureException("Signature does not match");
        }

        public override string ToString() => Value.Subject;
    }
}
