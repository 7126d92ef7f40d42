// Stand-in for Mono.Android's Java.Security.Cert PKIX path validation (CertPathValidator,
// PKIXParameters, TrustAnchor, CertStore, CollectionCertStoreParameters). The path is checked for
// real: each certificate in its validity period and signed by the next one, the last one signed by
// a trust anchor, and, with revocation on (the default), each certificate's issuer has a signed CRL
// in the stores that does not list it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Android.Runtime;
using Java.Interop;

namespace Java.Security.Cert
{
    [Register("java/security/cert/CertPathParameters", DoNotGenerateAcw = true)]
    public interface ICertPathParameters : IJavaObject, IJavaPeerable
    {
    }

    [Register("java/security/cert/CertStoreParameters", DoNotGenerateAcw = true)]
    public interface ICertStoreParameters : IJavaObject, IJavaPeerable
    {
    }

    [Register("java/security/cert/CertPathValidatorResult", DoNotGenerateAcw = true)]
    public interface ICertPathValidatorResult : IJavaObject, IJavaPeerable
    {
    }

    [Register("java/security/cert/TrustAnchor", DoNotGenerateAcw = true)]
    public class TrustAnchor : Java.Lang.Object
    {
        public TrustAnchor(X509Certificate trustedCert, byte[] nameConstraints) { TrustedCert = trustedCert; }

        public X509Certificate TrustedCert { get; }
    }

    [Register("java/security/cert/CollectionCertStoreParameters", DoNotGenerateAcw = true)]
    public class CollectionCertStoreParameters : Java.Lang.Object, ICertStoreParameters
    {
        public CollectionCertStoreParameters(ICollection collection) { Collection = collection; }

        public ICollection Collection { get; }
    }

    [Register("java/security/cert/CertStore", DoNotGenerateAcw = true)]
    public class CertStore : Java.Lang.Object
    {
        CertStore(ICollection content) { Content = content; }

        internal ICollection Content { get; }

        public static CertStore GetInstance(string type, ICertStoreParameters @params) =>
            type == "Collection" && @params is CollectionCertStoreParameters collection
                ? new CertStore(collection.Collection)
                : throw new NoSuchAlgorithmException(type + " CertStore not found");
    }

    [Register("java/security/cert/PKIXParameters", DoNotGenerateAcw = true)]
    public class PKIXParameters : Java.Lang.Object, ICertPathParameters
    {
        public PKIXParameters(ICollection<TrustAnchor> trustAnchors) { TrustAnchors = trustAnchors.ToList(); }

        public IList<TrustAnchor> TrustAnchors { get; }
        public IList<CertStore> CertStores { get; } = new List<CertStore>();
        public bool RevocationEnabled { get; set; } = true;
    }

    internal sealed class PKIXCertPathValidatorResult : Java.Lang.Object, ICertPathValidatorResult
    {
        internal PKIXCertPathValidatorResult(TrustAnchor trustAnchor) { TrustAnchor = trustAnchor; }

        public TrustAnchor TrustAnchor { get; }
    }

    [Register("java/security/cert/CertPathValidator", DoNotGenerateAcw = true)]
    public class CertPathValidator : Java.Lang.Object
    {
        CertPathValidator() { }

        public static string DefaultType => "PKIX";

        public static CertPathValidator GetInstance(string algorithm) =>
            algorithm == "PKIX" ? new CertPathValidator() : throw new NoSuchAlgorithmException(algorithm + " CertPathValidator not found");

        public ICertPathValidatorResult Validate(CertPath certPath, ICertPathParameters @params)
        {
            // Unsuitable parameters throw InvalidKeyException here; Java's validate throws
            // InvalidAlgorithmParameterException.
            if (!(@params is PKIXParameters pkix))
                throw new InvalidKeyException("PKIXParameters expected");
            var path = certPath.Certificates.Cast<X509Certificate>().Select(c => c.Value).ToList();
            if (path.Count == 0)
                throw new CertPathValidatorException("Empty certification path");
            var crls = pkix.CertStores.SelectMany(s => s.Content.OfType<X509CRL>()).ToList();
            // Validity is checked against the current time only; Java uses the PKIXParameters date
            // when one is set, and this class has none.
            var now = DateTime.Now;

            // Only validity, signatures and CRLs are checked; unlike Java's PKIX, basic
            // constraints, key usage and critical extensions are not, so any issuer certificate
            // passes as a CA.
            for (int i = 0; i < path.Count; i++)
            {
                var certificate = path[i];
                if (now < certificate.NotBefore || now > certificate.NotAfter)
                    throw new CertPathValidatorException("Certificate not valid now: " + certificate.Subject);
                X509Certificate2 issuer;
                TrustAnchor anchor = null;
                if (i + 1 < path.Count)
                    issuer = path[i + 1];
                else
                {
                    anchor = pkix.TrustAnchors.FirstOrDefault(a => a.TrustedCert.Value.SubjectName.RawData.AsSpan().SequenceEqual(certificate.IssuerName.RawData)
                        && IsSignedBy(certificate, a.TrustedCert.Value));
                    if (anchor == null)
                        throw new CertPathValidatorException("No trust anchor issued " + certificate.Subject);
                    issuer = anchor.TrustedCert.Value;
                }
                if (!IsSignedBy(certificate, issuer))
                    throw new CertPathValidatorException("Signature does not match: " + certificate.Subject);
                if (pkix.RevocationEnabled)
                {
                    var crl = crls.FirstOrDefault(c => c.Issuer.RawData.AsSpan().SequenceEqual(certificate.IssuerName.RawData) && c.IsSignedBy(issuer));
                    if (crl == null)
                        throw new CertPathValidatorException("Revocation status unknown: " + certificate.Subject);
                    if (crl.IsRevoked(certificate))
                        throw new CertPathValidatorException("Certificate revoked: " + certificate.Subject);
                }
                if (anchor != null)
                    return new PKIXCertPathValidatorResult(anchor);
            }
            throw new CertPathValidatorException("No trust anchor issued " + path[path.Count - 1].Subject);
        }

        static bool IsSignedBy(X509Certificate2 certificate, X509Certificate2 issuer) =>
            SignedData.Verify(certificate.RawData, (System.Security.Cryptography.AsymmetricAlgorithm)issuer.GetRSAPublicKey() ?? issuer.GetECDsaPublicKey());
    }
}
