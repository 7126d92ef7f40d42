/*
 * Signs data with SHA256withRSA using the private key held by an AndroidCertificateProvider, and
 * verifies such signatures against a Base64 X.509 certificate. Init must be called first with an
 * already initialized provider, because SignData reads the key from it on every call. Two private
 * helpers check a certificate against a root certificate embedded as an assembly resource. One
 * uses the .NET X509Chain; the other uses Java PKIX validation together with an embedded CRL.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Java.Security;
using Java.Security.Cert;
using Velsara.DependencyInjection;
using Velsara.Eet.Security;
using Certificate = Java.Security.Cert.Certificate;

namespace Velsara.Eet.Droid.Security
{
	[StwDi.Transient]
	public class AndroidSigner : ISigner
	{
		private AndroidCertificateProvider certificateProvider;

		public async Task Init(ICertificateProvider certificateProvider)
		{
			// Only the Android provider is accepted, since signing needs its Java IPrivateKey; any
			// other provider, or null, throws.
			this.certificateProvider = certificateProvider as AndroidCertificateProvider;
			if (this.certificateProvider == null)
			{
				throw new ArgumentException("Unsupported certificate provider");
			}

			await Task.CompletedTask;
		}

		/// <summary>
		/// Each call creates its own Signature, so calls share no signing state.
		/// </summary>
		public byte[] SignData(byte[] data)
		{
			using (var signer = Signature.GetInstance("SHA256WithRSA"))
			{
				signer.InitSign(certificateProvider.PrivateKey);
				signer.Update(data);
				var signatureBytes = signer.Sign();

				return signatureBytes;
			}
		}

		/// <summary>
		/// Decodes the Base64 certificate, builds a Java X.509 certificate from it and checks the
		/// signature over data with its public key. A non-matching signature returns false.
		/// </summary>
		public bool VerifySignature(string certificate, byte[] data, byte[] signature)
		{
			var certBytes = Convert.FromBase64String(certificate);
			var cert = CertificateFactory.GetInstance("X.509").GenerateCertificate(new MemoryStream(certBytes));

			using (var verifier = Signature.GetInstance("SHA256WithRSA"))
			{
				verifier.InitVerify(cert);
				verifier.Update(data);

				return verifier.Verify(signature);
			}
		}

		private bool ValidateCertificateWithX509Chain(string certificate)
		{
			var xcert = new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(certificate));
			xcert.Verify();

			var chain = new System.Security.Cryptography.X509Certificates.X509Chain();

			var rootCertificateStream = typeof(ISigner).GetTypeInfo().Assembly.GetManifestResourceStream("Velsara.Eet.Cert.qica_root_key_20090901.der");
			var memoryStream = new MemoryStream();
			rootCertificateStream.CopyTo(memoryStream);
			var rootCert = new System.Security.Cryptography.X509Certificates.X509Certificate2(memoryStream.ToArray());
			// The embedded root is offered as an extra store so chain building can locate the
			// issuer; revocation is not checked.
			chain.ChainPolicy.ExtraStore.Add(rootCert);

			chain.ChainPolicy.RevocationMode = System.Security.Cryptography.X509Certificates.X509RevocationMode.NoCheck;
			chain.Build(xcert);

			return true;
		}

		private bool ValidateCertificate(string cer)
		{
			var certificateFactory = CertificateFactory.GetInstance("X.509");

			var cert = certificateFactory.GenerateCertificate(new MemoryStream(Convert.FromBase64String(cer)));

			var resourceStream = typeof(ISigner).GetTypeInfo().Assembly.GetManifestResourceStream("Velsara.Eet.Cert.qica_root_key_20090901.der");
			var signerCert = certificateFactory.GenerateCertificate(resourceStream);

			resourceStream = typeof(ISigner).GetTypeInfo().Assembly.GetManifestResourceStream("Velsara.Eet.Cert.ca.crl");
			var certCrl = certificateFactory.GenerateCRL(resourceStream);

			// The root certificate and the CRL go into a collection store so the PKIX validator
			// can consult the CRL. The root also serves as the only trust anchor.
			var certStore = CertStore.GetInstance("Collection", new CollectionCertStoreParameters(new object[] { signerCert, certCrl }));

			var anchor = new TrustAnchor((Java.Security.Cert.X509Certificate)signerCert, null);

			var pkixParameters = new PKIXParameters(new[] { anchor });
			pkixParameters.CertStores.Add(certStore);

			var validatorInstance = CertPathValidator.GetInstance(CertPathValidator.DefaultType);
			try
			{
				// The path holds just the checked certificate, so it must be issued directly by
				// the embedded root. Any exception during validation yields false.
				validatorInstance.Validate(certificateFactory.GenerateCertPath(new[] { cert }), pkixParameters);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
