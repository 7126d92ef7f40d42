/*
 * Runs on the device and checks the Android EET signing parts against the platform key store.
 * InstallCertificate makes a self-signed key and certificate in .NET and moves them through a
 * PKCS#12 blob into AndroidKeyStore under an alias. The provider is then initialized with that
 * alias, and the signer with the provider. The tests compare the device signature with one made in
 * .NET from the same key, sign and verify a SOAP envelope changed or not, and show what happens
 * with no installed key.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Velsara.Eet.Clients;
using Velsara.Eet.Constants;
using Velsara.Eet.Droid.Security;
using Velsara.Eet.Models;
using Velsara.Eet.Security;
using Velsara.Eet.Security.XmlSigning;
using Velsara.Eet.Serialization;
using Xunit;
using JavaKeyStore = Java.Security.KeyStore;

namespace Enterprise.Tests.EetDroid
{
    public class AndroidSignerTests
    {
        /// <summary>
        /// Fixed plain text that is only signed and verified here, never parsed.
        /// </summary>
        private const string PlainText = "CZ00000019|11|Q-126-R|0/6460/ZQ42|2016-08-05T00:30:12+02:00|34113.00";

        /// <summary>
        /// Makes a taxpayer's key and certificate and puts them in the device's key store under
        /// the alias, as installing them on the phone would.
        /// </summary>
        private static X509Certificate2 InstallCertificate(string alias, string subject)
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            // The password-protected PKCS#12 export is read back by a Java key store, which gives
            // the key and chain in the form that AndroidKeyStore takes.
            var pkcs12 = JavaKeyStore.GetInstance("PKCS12");
            pkcs12.Load(new MemoryStream(certificate.Export(X509ContentType.Pkcs12, "secret")), "secret".ToCharArray());
            // The key and chain are looked up under the certificate's simple name.
            var name = certificate.GetNameInfo(X509NameType.SimpleName, false);
            var device = JavaKeyStore.GetInstance("AndroidKeyStore");
            // AndroidKeyStore must be loaded, with no stream and no password, before entries can
            // be set.
            device.Load(null, null);
            // No entry password is passed; setting an alias that already exists replaces its
            // entry.
            device.SetKeyEntry(alias, pkcs12.GetKey(name, null), null, pkcs12.GetCertificateChain(name));
            return certificate;
        }

        [Fact]
        public async Task SignsTheSaleWithTheKeyFromTheDeviceKeyChain()
        {
            var certificate = InstallCertificate("eet-shop", "CN=Shop One, O=Test");
            var provider = new AndroidCertificateProvider(Android.App.Application.Context);
            Assert.True(await provider.Init("eet-shop"));
            var signer = new AndroidSigner();
            await signer.Init(provider);

            // The security code generator gets the same signer and hash generator that the Android
            // app uses.
            var result = new EetSecurityCodeGenerator(signer, new EetConfiguration("eet-shop", EetServiceEnvironment.Playground), new AndroidHashGenerator())
                .GenerateTaxPayerSignatureCode(PlainText);

            var data = Encoding.UTF8.GetBytes(PlainText);
            // PKCS#1 v1.5 signing is deterministic, so the .NET signature made with the same key
            // must equal the PKP byte for byte.
            var expected = certificate.GetRSAPrivateKey().SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            Assert.Equal(Convert.ToBase64String(expected), result.TaxPayerSignatureCode);
            var publicCertificate = provider.GetBase64EncodedPublicCertificate();
            Assert.True(signer.VerifySignature(publicCertificate, data, expected));
            // Appending one character to the signed text must make the same signature fail.
            Assert.False(signer.VerifySignature(publicCertificate, Encoding.UTF8.GetBytes(PlainText + "0"), expected));

            CertificateInfo info = provider.GetCertificateInfo();
            Assert.True(info.IsChosen);
            // After Init, the provider marks the certificate as chosen and reports the label shown
            // here and the installed certificate's thumbprint.
            Assert.Equal("Shop", info.Label);
            Assert.Equal(certificate.Thumbprint, info.Thumbprint);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task SignsTheRequestXmlSoThatOnlyTheUnchangedBodyVerifies(bool tamper)
        {
            // A separate alias keeps this test's key apart from the first test's key.
            InstallCertificate("eet-xml", "CN=Shop Two");
            var provider = new AndroidCertificateProvider(Android.App.Application.Context);
            await provider.Init("eet-xml");
            var signer = new AndroidSigner();
            await signer.Init(provider);
            var xmlSigner = new XmlSigner(provider, signer, new AndroidHashGenerator());
            XNamespace eet = "http://fs.mfcr.cz/eet/schema/v3";
            var serializer = new EetXmlSerializer();
            var body = serializer.CreateSoapBody(new XElement(eet + "Trzba", new XElement(eet + "Data", new XAttribute("celk_trzba", "34113.00"))), "Body-1");
            var envelope = serializer.CreateSoapEnvelope(serializer.CreateSoapHeader(), body);

            // The signature is added first, so tampering afterwards changes the total inside the
            // already signed body.
            serializer.AddSignature(envelope, xmlSigner.CreateSignatureElement(body));
            if (tamper)
                body.Descendants(eet + "Data").Single().SetAttributeValue("celk_trzba", "1.00");

            // The envelope is written without formatting and parsed again, so verification reads
            // the same text a receiver would.
            Assert.Equal(!tamper, xmlSigner.VerifySignature(XDocument.Parse(envelope.ToString(SaveOptions.DisableFormatting))));
        }

        [Fact]
        public async Task RefusesACertificateProviderWithoutADeviceKey()
        {
            var provider = new AndroidCertificateProvider(Android.App.Application.Context);
            // A provider that was never given an alias reports no chosen certificate.
            Assert.False(provider.GetCertificateInfo().IsChosen);

            // A provider of another type is refused with ArgumentException.
            await Assert.ThrowsAsync<ArgumentException>(() => new AndroidSigner().Init(new OtherProvider()));
        }

        /// <summary>
        /// Succeeds at Init but holds no certificate.
        /// </summary>
        private class OtherProvider : ICertificateProvider
        {
            public Task<bool> Init(string certificateAlias) => Task.FromResult(true);
            public string GetBase64EncodedPublicCertificate() => null;
            public CertificateInfo GetCertificateInfo() => new CertificateInfo();
        }
    }
}
