// Stand-in for Mono.Android's Java.Security.Cert.CRL and X509CRL: a certificate revocation list read
// from its DER form (issuer, revoked serial numbers), with its signature checked for real.
using System;
using System.Collections.Generic;
using System.Formats.Asn1;
using System.Numerics;
using System.Security.Cryptography.X509Certificates;
using Android.Runtime;

namespace Java.Security.Cert
{
    [Register("java/security/cert/CRL", DoNotGenerateAcw = true)]
    public abstract class CRL : Java.Lang.Object
    {
        public abstract string Type { get; }
    }

    [Register("java/security/cert/X509CRL", DoNotGenerateAcw = true)]
    public class X509CRL : CRL
    {
        readonly byte[] der;
        readonly HashSet<BigInteger> revoked = new HashSet<BigInteger>();

        internal X509CRL(byte[] der)
        {
            this.der = der;
            var tbs = new AsnReader(SignedData.Read(der).Tbs, AsnEncodingRules.DER).ReadSequence();
            if (tbs.PeekTag().HasSameClassAndValue(Asn1Tag.Integer))
                tbs.ReadInteger();
            tbs.ReadSequence();
            Issuer = new X500DistinguishedName(tbs.ReadEncodedValue().Span);
            // The update times are read only to skip past them; unlike Java's X509CRL, this list
            // keeps no update dates.
            ReadTime(tbs);
            if (tbs.HasData && !tbs.PeekTag().HasSameClassAndValue(Asn1Tag.Sequence))
                ReadTime(tbs);
            if (tbs.HasData && tbs.PeekTag().HasSameClassAndValue(Asn1Tag.Sequence))
            {
                // Only each entry's serial number is kept; revocation dates and all extensions are
                // never read.
                var entries = tbs.ReadSequence();
                while (entries.HasData)
                    revoked.Add(entries.ReadSequence().ReadInteger());
            }
        }

        public override string Type => "X.509";
        internal X500DistinguishedName Issuer { get; }

        internal bool IsRevoked(X509Certificate2 certificate) =>
            revoked.Contains(new BigInteger(certificate.SerialNumberBytes.Span, isUnsigned: false, isBigEndian: true));

        internal bool IsSignedBy(X509Certificate2 issuer) =>
            SignedData.Verify(der, (System.Security.Cryptography.AsymmetricAlgorithm)issuer.GetRSAPublicKey() ?? issuer.GetECDsaPublicKey());

        static void ReadTime(AsnReader reader)
        {
            if (reader.PeekTag().HasSameClassAndValue(Asn1Tag.UtcTime))
                reader.ReadUtcTime();
            else
                reader.ReadGeneralizedTime();
        }
    }
}
