/*
 * Creates and checks XML-DSig signatures that use exclusive canonicalization, SHA-256 digests and
 * RSA-SHA256. To sign, CreateReferenceElement digests the canonical form of an element identified
 * by wsu:Id, and CreateSignedInfoElement wraps that reference with the algorithm identifiers.
 * CreateSignatureElement then signs the canonical SignedInfo and appends the certificate. To
 * verify a SOAP reply, VerifySignature(XDocument) parses the Signature in the wsse:Security
 * header, rejects unsupported algorithms, checks the signature over SignedInfo and then checks the
 * Body digest. All of these paths share one lazily created canonicalizer that keeps per-call
 * state, so an instance must not be used by several threads at once.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Velsara.Common.Extensions;
using static Velsara.Eet.Serialization.EetXmlSerializer;

namespace Velsara.Eet.Security.XmlSigning
{
  public class XmlSigner
  {
    private const string Sha256Name = "http://www.w3.org/2001/04/xmlenc#sha256";
    private const string RsaSha256Name = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";

    private const string ExcC14NCanonicalizationAlgorithm = "http://www.w3.org/2001/10/xml-exc-c14n#";
    private const string Sha256HashAlgorithm = "http://www.w3.org/2001/04/xmlenc#sha256";
    private const string RsaSha256SignatureAlgorithm = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";

    // xml element names
    private static readonly XNamespace DSigNamespace = "http://www.w3.org/2000/09/xmldsig#";
    private static readonly XNamespace WsseNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
    private static readonly XNamespace WsuNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

    private static readonly XName WsseSecurity = WsseNamespace + "Security";

    private static readonly XName DSigSignature = DSigNamespace + "Signature";
    private static readonly XName DSigSignatureValue = DSigNamespace + "SignatureValue";

    private static readonly XName DSigKeyInfo = DSigNamespace + "KeyInfo";
    private static readonly XName DSigX509Data = DSigNamespace + "X509Data";
    private static readonly XName DSigX509Certificate = DSigNamespace + "X509Certificate";

    private static readonly XName DSigSignedInfo = DSigNamespace + "SignedInfo";
    private static readonly XName DSigCanonicalizationMethod = DSigNamespace + "CanonicalizationMethod";
    private static readonly XName DSigSignatureMethod = DSigNamespace + "SignatureMethod";
    private static readonly XName DSigReference = DSigNamespace + "Reference";

    private static readonly XName DSigTransforms = DSigNamespace + "Transforms";
    private static readonly XName DSigTransform = DSigNamespace + "Transform";
    private static readonly XName DSigDigestMethod = DSigNamespace + "DigestMethod";
    private static readonly XName DSigDigestValue = DSigNamespace + "DigestValue";

    private static readonly XName WsseSecurityTokenReference = WsseNamespace + "SecurityTokenReference";
    private static readonly XName WsseReference = WsseNamespace + "Reference";
    private static readonly XName WsseBinarySecurityToken = WsseNamespace + "BinarySecurityToken";

    private static readonly XName WsuId = WsuNamespace + "Id";
    /// <summary>
    /// These attribute names are unqualified, because XML-DSig puts URI and Algorithm in no
    /// namespace.
    /// </summary>
    private const string Uri = "URI";
    private const string Algorithm = "Algorithm";

    /// <summary>
    /// Supplies the base64 public certificate that is written into KeyInfo.
    /// </summary>
    private readonly ICertificateProvider certificateProvider;
    /// <summary>
    /// Signs canonical SignedInfo bytes and verifies received signatures against a certificate.
    /// </summary>
    private readonly ISigner signer;
    /// <summary>
    /// Produces the digest strings. VerifyIntegrity compares its output as text with the received
    /// DigestValue, so both must use the same string form.
    /// </summary>
    private readonly IHashGenerator hashGenerator;

    private IXmlCanonicalizer xmlCanonicalizer;


    public XmlSigner(ICertificateProvider certificateProvider, ISigner signer, IHashGenerator hashGenerator)
    {
      this.certificateProvider = certificateProvider;
      this.signer = signer;
      this.hashGenerator = hashGenerator;
    }

    /// <summary>
    /// Always an ExcC14nXmlCanonicalizer, created on first use. Its CanonicalizationMethod is the
    /// value SignedInfo declares, and EnsureSignedInfoSupported accepts exactly that value.
    /// </summary>
    private IXmlCanonicalizer XmlCanonicalizer
    {
      get
      {
        if (xmlCanonicalizer == null)
        {
          xmlCanonicalizer = new ExcC14nXmlCanonicalizer();
        }
        return xmlCanonicalizer;
      }
    }

    public XElement CreateSignatureElement(XElement signedElement)
    {
      // The order is fixed: the reference digest must exist before SignedInfo is built, and the
      // signature covers SignedInfo's canonical bytes, not the signed element itself. SignedInfo
      // is still detached at this point, so the canonicalizer declares the signature namespace as
      // a default xmlns.
      XElement reference = CreateReferenceElement(signedElement);
      XElement signedInfo = CreateSignedInfoElement(reference);
      byte[] hashedData = XmlCanonicalizer.Canonicalize(signedInfo);
      string signatureValue = HashAndSignData(hashedData);

      // The children follow the XML-DSig order: SignedInfo, then SignatureValue, then KeyInfo.
      return new XElement(DSigSignature,
        signedInfo,
        new XElement(DSigSignatureValue, new XText(signatureValue)),
        CreateKeyInfoElement());
    }

    private XElement CreateKeyInfoElement()
    {
      string publicCert = certificateProvider.GetBase64EncodedPublicCertificate();

      return new XElement(DSigKeyInfo, new XElement(DSigX509Data, new XElement(DSigX509Certificate, new XText(publicCert))));
    }

    public XElement CreateSignedInfoElement(XElement referenceElement)
    {
      return new XElement(
        DSigSignedInfo,
         new XElement(DSigCanonicalizationMethod, new XAttribute(Algorithm, XmlCanonicalizer.CanonicalizationMethod)),
         new XElement(DSigSignatureMethod, new XAttribute(Algorithm, RsaSha256SignatureAlgorithm)),
         referenceElement);
    }

    public XElement CreateReferenceElement(XElement element)
    {
      // The element is canonicalized where it stands, so namespace declarations inherited from its
      // ancestors are part of the digested bytes.
      byte[] canonicalizedElement = XmlCanonicalizer.Canonicalize(element);

      string digest = CreateSha256Hash(canonicalizedElement);
      // A missing wsu:Id casts to null, so the URI becomes just "#". An Id of Body-1 gives
      // "#Body-1".
      string valueOfId = (string)element.Attribute(WsuId);

      // The single exclusive-c14n transform and the SHA-256 method written here are exactly what
      // ParseReference accepts when verifying.
      return new XElement(DSigReference,
        new XAttribute(Uri, "#" + valueOfId),
        new XElement(DSigTransforms, new XElement(DSigTransform, new XAttribute(Algorithm, ExcC14NCanonicalizationAlgorithm))),
        new XElement(DSigDigestMethod, new XAttribute(Algorithm, Sha256HashAlgorithm)),
        new XElement(DSigDigestValue, new XText(digest)));
    }

    private string HashAndSignData(byte[] data)
    {
      // The signer receives the canonical bytes directly, and the base64 of its output becomes
      // SignatureValue.
      byte[] signatureHash = signer.SignData(data);

      string sign = Convert.ToBase64String(signatureHash);
      return sign;
    }

    private string CreateSha256Hash(byte[] data)
    {
      string hash = hashGenerator.GenerateSha256AsString(data);
      return hash;
    }

    public bool VerifySignature(XDocument xml)
    {
      // SoapEnvelope and SoapHeader come from EetXmlSerializer through the static import. The
      // Security header is expected under Envelope/Header.
      XElement securityElement = xml.ElementWithPath(SoapEnvelope, SoapHeader, WsseSecurity);

      Signature signature = ParseSignature(securityElement);
      // The digest is checked only after the signature over SignedInfo holds, since the
      // DigestValue can be relied on only once SignedInfo is verified.
      bool signatureValue = VerifySignature(signature);
      if (!signatureValue)
      {
        return false;
      }

      // The digest is always compared against the SOAP Body; the reference's Uri is parsed but not
      // used to find the element.
      XElement bodyElement = xml.ElementWithPath(SoapEnvelope, SoapBody);
      return VerifyIntegrity(signature.Reference, bodyElement);
    }

    public bool VerifySignature(Signature signature)
    {
      // SignedInfo is canonicalized in place inside the received document, so prefixes declared on
      // ancestors such as the envelope are carried into the canonical bytes.
      byte[] canonicalized = XmlCanonicalizer.Canonicalize(signature.SignedInfoElement);
      // Convert.FromBase64String throws FormatException for malformed SignatureValue text and
      // ArgumentNullException when the element is missing.
      return signer.VerifySignature(signature.PublicCertificate, canonicalized, Convert.FromBase64String(signature.SignatureValue));
    }

    public bool VerifyIntegrity(Reference reference, XElement bodyElement)
    {
      byte[] canonicalized = XmlCanonicalizer.Canonicalize(bodyElement);
      string hash = CreateSha256Hash(canonicalized);
      // This is a plain ordinal string comparison, so the hash text must match DigestValue
      // exactly, including case and padding.
      return hash == reference.DigestValue;
    }

    private Signature ParseSignature(XElement securityElement)
    {
      // A missing Security element makes this call throw NullReferenceException.
      XElement signatureElement = securityElement.Element(DSigSignature);
      XElement signedInfoElement = signatureElement.Element(DSigSignedInfo);

      // Algorithms are checked before anything else is read, so an unsupported signature fails
      // with NotSupportedException rather than returning false.
      EnsureSignedInfoSupported(signedInfoElement);

      var result = new Signature();
      result.SignedInfoElement = signedInfoElement;

      var referenceElements = signedInfoElement.Elements(DSigReference).ToList();
      // Zero references and multiple references are both rejected, because VerifyIntegrity checks
      // only one digest.
      if (referenceElements.Count != 1)
      {
        throw new NotSupportedException("Exactly one reference element supported.");
      }
      result.Reference = ParseReference(referenceElements.Single());
      result.SignatureValue = (string)signatureElement.Element(DSigSignatureValue);

      var keyInfoElement = signatureElement.Element(DSigKeyInfo);
      // The certificate is taken inline from X509Data when present; otherwise it is located
      // through a SecurityTokenReference.
      string publicCert = (string)keyInfoElement.ElementWithPath(DSigX509Data, DSigX509Certificate);
      if (publicCert == null)
      {
        var securityTokenReferenceElement = keyInfoElement.ElementWithPath(WsseSecurityTokenReference, WsseReference);
        string certUri = securityTokenReferenceElement.Attribute(Uri).Value;

        // The URI names a BinarySecurityToken by its wsu:Id. For example, "#X509-1" is cut to
        // "X509-1" and then matched against each token's wsu:Id in the Security header.
        if (certUri.StartsWith("#"))
        {
          certUri = certUri.Substring(1);
        }

        publicCert = securityElement.Elements(WsseBinarySecurityToken).FirstOrDefault(e => (string)e.Attribute(WsuId) == certUri)?.Value;
      }

      // When neither source yields a certificate, parsing stops here instead of verifying against
      // nothing.
      if (publicCert == null)
      {
        throw new Exception("Cannot parse certificate.");
      }
      result.PublicCertificate = publicCert;

      return result;
    }

    private void EnsureSignedInfoSupported(XElement signedInfoElement)
    {
      // Both identifiers must equal the exact strings this class writes. A missing
      // CanonicalizationMethod or SignatureMethod element throws NullReferenceException, and a
      // missing Algorithm attribute gives NotSupportedException.
      if ((string)signedInfoElement.Element(DSigCanonicalizationMethod).Attribute(Algorithm) != ExcC14NCanonicalizationAlgorithm)
      {
        throw new NotSupportedException("Canonicalization algorithm not supported.");
      }

      if ((string)signedInfoElement.Element(DSigSignatureMethod).Attribute(Algorithm) != RsaSha256SignatureAlgorithm)
      {
        throw new NotSupportedException("Signature algorithm not supported.");
      }
    }

    /// <summary>
    /// Both checks run first, so the Uri and DigestValue returned always come from a reference
    /// whose algorithms this class supports.
    /// </summary>
    private Reference ParseReference(XElement referenceElement)
    {
      EnsureReferenceCanonicalizationAlgorithmSupported(referenceElement);
      EnsureReferenceDigestAlgorithmSupported(referenceElement);

      return new Reference()
      {
        Uri = (string)referenceElement.Attribute(Uri),
        DigestValue = (string)referenceElement.Element(DSigDigestValue)
      };
    }

    private void EnsureReferenceCanonicalizationAlgorithmSupported(XElement referenceElement)
    {
      var transformsElement = referenceElement.Element(DSigTransforms);
      // A reference with no Transforms is rejected, and so is one with more than one transform. An
      // enveloped-signature transform alongside exc-c14n is therefore refused.
      if (transformsElement == null)
      {
        throw new NotSupportedException("Transform algorithm not supported.");
      }
      var transforms = transformsElement.Elements(DSigTransform).ToList();
      if (transforms.Count != 1)
      {
        throw new NotSupportedException("Only one transform algorithm is supported.");
      }
      if ((string)transforms.First().Attribute(Algorithm) != ExcC14NCanonicalizationAlgorithm)
      {
        throw new NotSupportedException("Transform algorithm not supported.");
      }
    }

    private void EnsureReferenceDigestAlgorithmSupported(XElement referenceElement)
    {
      // Only SHA-256 digests are accepted, which matches CreateSha256Hash as used by
      // VerifyIntegrity.
      if ((string)referenceElement.Element(DSigDigestMethod).Attribute(Algorithm) != Sha256HashAlgorithm)
      {
        throw new NotSupportedException("Digest algorithm not supported.");
      }
    }
  }
}
