// Part of the Android host stand-in's security provider: checks the signature of a signed X.509
// structure (a certificate or a CRL: SEQUENCE { tbs, signatureAlgorithm, signatureValue }).
using System;
using System.Formats.Asn1;
using System.Security.Cryptography;

namespace Java.Security.Cert
{
    internal static class SignedData
    {
        internal static (ReadOnlyMemory<byte> Tbs, string AlgorithmOid, byte[] Signature) Read(byte[] der)
        {
            var outer = new AsnReader(der, AsnEncodingRules.DER).ReadSequence();
            var tbs = outer.ReadEncodedValue();
            var algorithm = outer.ReadSequence().ReadObjectIdentifier();
            var signature = outer.ReadBitString(out _);
            return (tbs, algorithm, signature);
        }

        internal static bool Verify(byte[] der, AsymmetricAlgorithm key)
        {
            var (tbs, oid, signature) = Read(der);
            var hash = HashOf(oid);
            if (key is RSA rsa && oid.StartsWith("1.2.840.113549.1.1.", StringComparison.Ordinal))
                return rsa.VerifyData(tbs.Span, signature, hash, RSASignaturePadding.Pkcs1);
            if (key is ECDsa ecdsa && oid.StartsWith("1.2.840.10045.4.", StringComparison.Ordinal))
                return ecdsa.VerifyData(tbs.Span, signature, hash, DSASignatureFormat.Rfc3279DerSequence);
            return false;
        }

        /// <summary>
        /// Knows only the SHA-1 and SHA-2 signatures with RSA PKCS#1 and ECDSA; others, such as the
        /// SHA-224 ones that Android's providers verify, throw NoSuchAlgorithmException here.
        /// </summary>
        static HashAlgorithmName HashOf(string oid) => oid switch
        {
            "1.2.840.113549.1.1.5" or "1.2.840.10045.4.1" => HashAlgorithmName.SHA1,
            "1.2.840.113549.1.1.11" or "1.2.840.10045.4.3.2" => HashAlgorithmName.SHA256,
            "1.2.840.113549.1.1.12" or "1.2.840.10045.4.3.3" => HashAlgorithmName.SHA384,
            "1.2.840.113549.1.1.13" or "1.2.840.10045.4.3.4" => HashAlgorithmName.SHA512,
            _ => throw new NoSuchAlgorithmException("Unsupported signature algorithm " + oid),
        };
    }
}
