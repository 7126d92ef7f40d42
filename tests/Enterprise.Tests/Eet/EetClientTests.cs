using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Velsara.Eet.Clients;
using Velsara.Eet.Constants;
using Velsara.Eet.Models;
using Velsara.Eet.Net;
using Velsara.Eet.Security;
using Velsara.Eet.Security.XmlSigning;
using Velsara.Eet.Serialization;
using Xunit;

namespace Enterprise.Tests.Eet
{
    public class EetClientTests
    {
        /// <summary>
        /// Namespaces used to match elements: the sales data schema, the SOAP envelope and XML
        /// digital signature.
        /// </summary>
        private static readonly XNamespace Eet = "http://fs.mfcr.cz/eet/schema/v3";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Dsig = "http://www.w3.org/2000/09/xmldsig#";

        /// <summary>
        /// The taxpayer's certificate as the device keystore would hold it, made here.
        /// </summary>
        private class TestCertificate : ICertificateProvider, ISigner
        {
            /// <summary>
            /// Each instance makes a fresh 2048-bit RSA key, with a validity that starts a day back
            /// so the certificate is already valid when used.
            /// </summary>
            public readonly X509Certificate2 Certificate;

            public TestCertificate(string subject)
            {
                // The key object is disposed after this block, but the certificate returned by
                // CreateSelfSigned keeps the private key, which SignData reads later.
                using (var key = RSA.Create(2048))
                {
                    var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    Certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
                }
            }

            /// <summary>
            /// Both Init methods succeed with nothing to load, since the certificate already
            /// exists.
            /// </summary>
            public Task<bool> Init(string certificateAlias) => Task.FromResult(true);

            public string GetBase64EncodedPublicCertificate() => Convert.ToBase64String(Certificate.RawData);

            public CertificateInfo GetCertificateInfo() => new CertificateInfo { Thumbprint = Certificate.Thumbprint };

            public Task Init(ICertificateProvider certificateProvider) => Task.CompletedTask;

            /// <summary>
            /// RSA with SHA-256 and PKCS#1 v1.5 padding, the same scheme the test later uses to
            /// check the PKP and the XML signature.
            /// </summary>
            public byte[] SignData(byte[] data) => Certificate.GetRSAPrivateKey().SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

            /// <summary>
            /// Verification loads the public certificate from the Base64 text passed in, so it
            /// checks against whichever certificate the caller gives, not only this one.
            /// </summary>
            public bool VerifySignature(string certificate, byte[] data, byte[] signature) =>
                X509CertificateLoader.LoadCertificate(Convert.FromBase64String(certificate)).GetRSAPublicKey()
                    .VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        private class HashGenerator : HashGeneratorBase
        {
            public override byte[] GenerateSha1(byte[] data) => SHA1.HashData(data);

            public override byte[] GenerateSha256(byte[] data) => SHA256.HashData(data);
        }

        private class AcceptingValidator : IEetXmlValidator
        {
            /// <summary>
            /// Accepts every request, so the tests don't depend on schema validation.
            /// </summary>
            public EetXmlValidationResult ValidateRequest(XDocument doc) => new EetXmlValidationResult { IsOk = true };
        }

        /// <summary>
        /// Stands in for the sales registration service: keeps the request and answers with the
        /// reply that the test builds from it.
        /// </summary>
        private class ServiceStandIn : IRequestSender
        {
            /// <summary>
            /// Filled in by the last Send. Reply must be set before the client sends, or invoking
            /// it throws on null.
            /// </summary>
            public string Url;
            public string Request;
            public Func<XDocument, string> Reply;

            public Task<string> Send(string url, string requestData) => Send(url, requestData, CancellationToken.None);

            public Task<string> Send(string url, string requestData, CancellationToken cancellationToken)
            {
                Url = url;
                Request = requestData;
                // The reply is built from the parsed request, so it can echo request values such
                // as the message id and the BKP.
                return Task.FromResult(Reply(XDocument.Load(AsStream(requestData))));
            }
        }

        /// <summary>
        /// The bytes as they go over the wire, read the way the service reads them.
        /// </summary>
        private static Stream AsStream(string xml) => new MemoryStream(Encoding.UTF8.GetBytes(xml));

        /// <summary>
        /// Fixed sale data, so the PKP plain text is known in advance; the total of 34113 must
        /// appear as 34113.00. MessageId is new on each call.
        /// </summary>
        private static SaleRegistrationRequest CreateRequest() => new SaleRegistrationRequest
        {
            Header = new SaleRegistrationRequestHeader
            {
                MessageId = Guid.NewGuid(),
                SendingDate = new DateTimeOffset(2026, 12, 13, 10, 15, 0, TimeSpan.FromHours(1)),
                IsFirstSending = true,
            },
            SaleData = new SaleData
            {
                TaxIdentificationNumber = "CZ25596641",
                BusinessPremisesId = 11,
                CashRegisterId = "Q-126-R",
                ReceiptSerialNumber = "0/6460/ZQ42",
                SaleDate = new DateTimeOffset(2026, 12, 13, 10, 14, 12, TimeSpan.FromHours(1)),
                SaleTotalAmount = 34113m,
                BasicVatRateTotalTaxBase = 28192.56m,
                BasicVatRateTotalVat = 5920.44m,
            },
        };

        /// <summary>
        /// A rejection reply with error code 4 and no confirmation; it ignores the request. The
        /// first test expects the client to report it as an invalid SOAP signature.
        /// </summary>
        private static string ErrorReply(XDocument request) =>
            new XDocument(new XElement(Soap + "Envelope", new XElement(Soap + "Body",
                new XElement(Eet + "Odpoved",
                    new XElement(Eet + "Hlavicka", new XAttribute("dat_odmit", "2026-12-13T10:15:01+01:00")),
                    new XElement(Eet + "Chyba", new XAttribute("kod", 4), "signature"))))).ToString();

        private static async Task<(EetClient client, ServiceStandIn service, TestCertificate certificate)> CreateClient()
        {
            var certificate = new TestCertificate("CN=CZ25596641");
            var service = new ServiceStandIn { Reply = ErrorReply };
            var client = new EetClient(certificate, certificate, service, new AcceptingValidator(), new HashGenerator());
            Assert.True(await client.Init(new EetConfiguration("taxpayer", EetServiceEnvironment.Playground)));
            return (client, service, certificate);
        }

        /// <summary>
        /// Exclusive XML canonicalization of a single element, reloaded on its own, giving the
        /// bytes that a digest or signature covers.
        /// </summary>
        private static byte[] ExclusiveC14n(XmlElement element)
        {
            // Keeping whitespace matters, because dropping whitespace nodes would change the
            // canonical bytes and so the digest.
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(element.OuterXml);
            var transform = new XmlDsigExcC14NTransform();
            transform.LoadInput(document);
            // The transform's output stream is copied fully into a byte array before both streams
            // are disposed.
            using (var output = (Stream)transform.GetOutput(typeof(Stream)))
            using (var bytes = new MemoryStream())
            {
                output.CopyTo(bytes);
                return bytes.ToArray();
            }
        }

        [Fact]
        public async Task RegisterSale_SendsTheSecurityCodesOfTheSaleInASignedRequest()
        {
            var (client, service, certificate) = await CreateClient();
            var request = CreateRequest();

            var response = await client.RegisterSale(request);

            // PKP: RSA-SHA256 of the documented plain text; BKP: SHA-1 of the PKP in five groups.
            string plainText = "CZ25596641|11|Q-126-R|0/6460/ZQ42|2026-12-13T10:14:12+01:00|34113.00";
            byte[] pkp = Convert.FromBase64String(request.IntegrityCodes.TaxPayerSignatureCode);
            Assert.True(certificate.Certificate.GetRSAPublicKey().VerifyData(Encoding.UTF8.GetBytes(plainText), pkp, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            // Convert.ToHexString gives 40 uppercase hex digits for the 20-byte SHA-1 hash.
            string sha1 = Convert.ToHexString(SHA1.HashData(pkp));
            // Five groups of eight digits, taken at offsets 0, 8, 16, 24 and 32 and joined by
            // hyphens: 5 × 8 = 40 digits.
            string bkp = string.Join("-", Enumerable.Range(0, 5).Select(i => sha1.Substring(i * 8, 8)));
            Assert.Equal(bkp, request.IntegrityCodes.TaxPayerSecurityCode);

            // The request carries them, the sale data and a signature over the body.
            Assert.Equal("https://pg.eet.cz/eet/services/EETServiceSOAP/v3", service.Url);
            var xml = XDocument.Load(AsStream(request.RequestXml));
            var codes = xml.Descendants(Eet + "KontrolniKody").Single();
            Assert.Equal(request.IntegrityCodes.TaxPayerSignatureCode, codes.Element(Eet + "pkp").Value);
            Assert.Equal(bkp, codes.Element(Eet + "bkp").Value);
            var data = xml.Descendants(Eet + "Data").Single();
            // Amounts are written with two decimals and a decimal point.
            Assert.Equal("34113.00", (string)data.Attribute("celk_trzba"));
            Assert.Equal("28192.56", (string)data.Attribute("zakl_dan1"));
            Assert.Equal("2026-12-13T10:14:12+01:00", (string)data.Attribute("dat_trzby"));

            // Loaded again as an XmlDocument with whitespace kept, so XPath can find the signature
            // parts and their canonical bytes match the signed ones.
            var document = new XmlDocument { PreserveWhitespace = true };
            document.Load(AsStream(request.RequestXml));
            var namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace("s", Soap.NamespaceName);
            namespaces.AddNamespace("ds", Dsig.NamespaceName);
            var signedInfo = (XmlElement)document.SelectSingleNode("//ds:SignedInfo", namespaces);
            var body = (XmlElement)document.SelectSingleNode("/s:Envelope/s:Body", namespaces);
            // The reference digest must equal SHA-256 over the canonical body, and the signature
            // value must verify over the canonical SignedInfo with the taxpayer's public key.
            Assert.Equal(
                Convert.ToBase64String(SHA256.HashData(ExclusiveC14n(body))),
                signedInfo.SelectSingleNode("ds:Reference/ds:DigestValue", namespaces).InnerText);
            Assert.True(certificate.Certificate.GetRSAPublicKey().VerifyData(
                ExclusiveC14n(signedInfo),
                Convert.FromBase64String(document.SelectSingleNode("//ds:SignatureValue", namespaces).InnerText),
                HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));

            Assert.False(response.IsOk);
            Assert.Equal(ErrorType.SoapMessageSignatureInvalid, response.AsError().Error.ErrorCode);
        }

        /// <summary>
        /// A success reply as the service sends it: the receipt code, signed over the body with the
        /// service's own certificate.
        /// </summary>
        private static string SignedSuccessReply(XDocument request, bool tamper)
        {
            // Signed with a second certificate rather than the taxpayer's, the way the service
            // signs with its own.
            var serviceCertificate = new TestCertificate("CN=service");
            var serializer = new EetXmlSerializer();
            // The reply echoes the request's message id and BKP, and the body gets the id Body-1.
            var body = serializer.CreateSoapBody(new XElement(Eet + "Odpoved",
                new XElement(Eet + "Hlavicka",
                    new XAttribute("uuid_zpravy", request.Descendants(Eet + "Hlavicka").Single().Attribute("uuid_zpravy").Value),
                    new XAttribute("bkp", request.Descendants(Eet + "bkp").Single().Value),
                    new XAttribute("dat_prij", "2026-12-13T10:15:01+01:00")),
                new XElement(Eet + "Potvrzeni", new XAttribute("fik", "b3a09b52-7c87-4014-a496-4c7a53cf9125-ff"), new XAttribute("test", true))), "Body-1");
            var envelope = serializer.CreateSoapEnvelope(serializer.CreateSoapHeader(), body);
            // The signature covers the body as it stands at this point.
            serializer.AddSignature(envelope, new XmlSigner(serviceCertificate, serviceCertificate, new HashGenerator()).CreateSignatureElement(body));
            // Tampering changes the FIK after signing, so the body no longer matches the digest
            // held in the signature.
            if (tamper)
            {
                body.Descendants(Eet + "Potvrzeni").Single().SetAttributeValue("fik", "00000000-7c87-4014-a496-4c7a53cf9125-ff");
            }
            // Formatting would add whitespace inside the signed body and change its canonical
            // bytes.
            return envelope.ToString(SaveOptions.DisableFormatting);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task RegisterSale_AcceptsOnlyASuccessReplyWhoseSignatureHolds(bool tamper)
        {
            var (client, service, _) = await CreateClient();
            // Each reply is built from the request it answers, so it echoes that request's own
            // message id and BKP.
            service.Reply = request => SignedSuccessReply(request, tamper);

            if (tamper)
            {
                // xUnit's ThrowsAsync matches the exact type, so the client must throw the base
                // Exception class itself for the changed reply.
                await Assert.ThrowsAsync<Exception>(() => client.RegisterSale(CreateRequest()));
                return;
            }

            // Only the unchanged reply gets here, and its FIK is read back from the confirmation.
            var response = (SaleRegistrationSuccessResponse)(await client.RegisterSale(CreateRequest())).AsSuccess();
            Assert.Equal("b3a09b52-7c87-4014-a496-4c7a53cf9125-ff", response.Confirmation.FiscalIdentificationCode);
        }
    }
}
