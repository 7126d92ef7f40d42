using System.Security.Cryptography.X509Certificates;
using Javax.Net.Ssl;

namespace Pohoda.Droid.Lib.ModernHttpClient
{
	/// <summary>
	/// Accepts a host only when the server's own certificate (the first of the peer's chain) names
	/// it, by its subject alternative names or common name, wildcards included.
	/// </summary>
	public class HostnameVerifier : Java.Lang.Object, IHostnameVerifier
	{
		public bool Verify(string hostname, ISSLSession session)
		{
			var peerCertificates = session?.GetPeerCertificates();
			if (peerCertificates == null || peerCertificates.Length == 0)
			{
				return false;
			}

			using (var certificate = X509CertificateLoader.LoadCertificate(peerCertificates[0].GetEncoded()))
			{
				return certificate.MatchesHostname(hostname, allowWildcards: true, allowCommonName: true);
			}
		}
	}
}
