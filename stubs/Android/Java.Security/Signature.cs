// Stand-in for Mono.Android's Java.Security.Signature: signs and verifies for real with .NET's RSA
// (PKCS#1 v1.5) or ECDSA (DER signatures), as Java's providers do for "<hash>withRSA" and
// "<hash>withECDSA".
using System;
using System.IO;
using System.Security.Cryptography;
using Android.Runtime;

namespace Java.Security
{
    [Register("java/security/Signature", DoNotGenerateAcw = true)]
    public class Signature : Java.Lang.Object
    {
        readonly HashAlgorithmName hash;
        readonly string keyAlgorithm;
        readonly MemoryStream data = new MemoryStream();
        AsymmetricAlgorithm signingKey;
        AsymmetricAlgorithm verifyingKey;

        Signature(string algorithm, HashAlgorithmName hash, string keyAlgorithm)
        {
            Algorithm = algorithm;
            this.hash = hash;
            this.keyAlgorithm = keyAlgorithm;
        }

        public string Algorithm { get; }

        public static Signature GetInstance(string algorithm)
        {
            var parts = algorithm.ToUpperInvariant().Split("WITH");
            // Only SHA-1 and SHA-2 hashes with plain RSA or ECDSA are recognised; other names that
            // Java accepts, such as "SHA256withRSA/PSS", throw here.
            HashAlgorithmName? hash = parts.Length != 2 ? null : parts[0] switch
            {
                "SHA1" => HashAlgorithmName.SHA1,
                "SHA256" => HashAlgorithmName.SHA256,
                "SHA384" => HashAlgorithmName.SHA384,
                "SHA512" => HashAlgorithmName.SHA512,
                _ => null,
            };
            if (hash == null || (parts[1] != "RSA" && parts[1] != "ECDSA"))
                throw new NoSuchAlgorithmException(algorithm + " Signature not available");
            return new Signature(algorithm, hash.Value, parts[1]);
        }

        public void InitSign(IPrivateKey privateKey)
        {
            signingKey = KeyOf(privateKey);
            verifyingKey = null;
            data.SetLength(0);
        }

        public void InitVerify(IPublicKey publicKey)
        {
            verifyingKey = KeyOf(publicKey);
            signingKey = null;
            data.SetLength(0);
        }

        /// <summary>
        /// Unlike Java, a certificate whose key usage forbids signatures is not refused; its public
        /// key is used as it is.
        /// </summary>
        public void InitVerify(Java.Security.Cert.Certificate certificate) => InitVerify(certificate.PublicKey);

        public void Update(byte[] input) => data.Write(input, 0, input.Length);

        public byte[] Sign()
        {
            if (signingKey == null)
                throw new SignatureException("Signature not initialized for signing");
            var bytes = data.ToArray();
            data.SetLength(0);
            return signingKey is RSA rsa
                ? rsa.SignData(bytes, hash, RSASignaturePadding.Pkcs1)
                : ((ECDsa)signingKey).SignData(bytes, hash, DSASignatureFormat.Rfc3279DerSequence);
        }

        public bool Verify(byte[] signature)
        {
            if (verifyingKey == null)
                throw new SignatureException("Signature not initialized for verifying");
            var bytes = data.ToArray();
            data.SetLength(0);
            return verifyingKey is RSA rsa
                ? rsa.VerifyData(bytes, signature, hash, RSASignaturePadding.Pkcs1)
                : ((ECDsa)verifyingKey).VerifyData(bytes, signature, hash, DSASignatureFormat.Rfc3279DerSequence);
        }

        AsymmetricAlgorithm KeyOf(IKey key)
        {
            if (!(key is AsymmetricKey asymmetric))
                throw new InvalidKeyException("No key, or not a key of this provider");
            if ((keyAlgorithm == "RSA") != (asymmetric.Value is RSA))
                throw new InvalidKeyException(asymmetric.Algorithm + " key for " + Algorithm);
            return asymmetric.Value;
        }
    }
}
