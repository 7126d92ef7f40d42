/*
 * Loads a KeyChain certificate's private key and the first entry of its chain under an alias. It
 * exposes them, with a readable summary, to signing and display code. Init must succeed before
 * PrivateKey, PublicCertificate or GetBase64EncodedPublicCertificate are used, since the fields
 * stay null until then. Init sets CertificateAlias only after both lookups return, and
 * GetCertificateInfo uses a null alias to report that no certificate is chosen.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.Security;
using Java.Security;
using Java.Security.Cert;
using Velsara.DependencyInjection;
using Velsara.Eet.Models;
using Velsara.Eet.Security;
using Velsara.Common.Exceptions;
using System.Security.Cryptography.X509Certificates;

namespace Velsara.Eet.Droid.Security
{
	[StwDi.Transient]
	public class AndroidCertificateProvider : CertificateProvider, ICertificateProvider
	{
		private readonly Context applicationContext;

		private IPrivateKey privateKey;
		private Certificate publicCertificate;

		public override string CertificateAlias { get; set; }

		public IPrivateKey PrivateKey => privateKey;

		public Certificate PublicCertificate => publicCertificate;

		public AndroidCertificateProvider(Context applicationContext)
		{
			this.applicationContext = applicationContext;
		}

		public async Task<bool> Init(string certificateAlias)
		{
			if (applicationContext == null)
			{
				throw new Exception("Application context cannot be resolved.");
			}

			try
			{
				// KeyChain lookups run on a thread-pool thread because Android forbids them on the
				// main thread.
				await Task.Run(() =>
				{
					return privateKey = KeyChain.GetPrivateKey(applicationContext, certificateAlias);
				});

				await Task.Run(() =>
				{
					// Index 0 of the returned chain is the certificate belonging to the alias
					// itself.
					return publicCertificate = KeyChain.GetCertificateChain(applicationContext, certificateAlias)[0];
				});

				CertificateAlias = certificateAlias;

				return true;
			}
			catch (KeyChainException e)
			{
				throw new AppException("EetCertificateAccessDenied", $"Application cannot access certificate with alias {certificateAlias}.", e);
			}
		}

		public string GetBase64EncodedPublicCertificate()
		{
			return Convert.ToBase64String(publicCertificate.GetEncoded());
		}

		public CertificateInfo GetCertificateInfo()
		{
			if (CertificateAlias == null)
			{
				// certificate not chosen
				return new CertificateInfo() { IsChosen = false };
			}
			var cert = new X509Certificate2(PublicCertificate.GetEncoded());

			// The label is the CN value up to the first non-word character, so "CN=Shop1 Test,
			// O=X" gives "Shop1". Without a CN match, the whole subject name is used.
			var match = Regex.Match(cert.SubjectName.Name, "CN=(?<name>[\\w]+)");
			var certificate = new CertificateInfo() { IsChosen = true };
			certificate.CertificateAlias = CertificateAlias;
			certificate.Label = match.Success ? match.Groups["name"].Value : cert.SubjectName.Name;
			certificate.Thumbprint = cert.Thumbprint;
			certificate.ValidFrom = cert.NotBefore;
			certificate.ValidTo = cert.NotAfter;

			return certificate;
		}
	}
}
