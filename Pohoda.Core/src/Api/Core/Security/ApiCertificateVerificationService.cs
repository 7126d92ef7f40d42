/*
 * Decides whether a server certificate is accepted. IsCertificateTrusted takes the parameters of
 * the RemoteCertificateValidationCallback delegate. It rejects platform policy errors other than a
 * name mismatch and accepts a thumbprint already in the per-instance cache. Otherwise it pins the
 * certificate against a host-keyed thumbprint table, taking the host from a URL string or
 * HttpWebRequest sender. If pinning fails, it falls back to checking the chain's top certificate
 * against the app trust store, first extending a non-self-signed chain with an issuer from an
 * optional system certificate service. Accepted certificates are cached by thumbprint, and failure
 * paths log an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using ConcurrentCollections;
using MvvmCross;
using Pohoda.Core.Api.Core.Security.Constants;
using Pohoda.Core.Logging;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Api.Core.Security
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class ApiCertificateVerificationService : IApiCertificateVerificationService
    {
        /// <summary>
        /// Pinned thumbprints keyed by host name with the default ordinal, case-sensitive comparer,
        /// so a host must equal a key exactly. Values are compared with the lowercased output of
        /// GetCertificateThumbprint.
        /// </summary>
        private static readonly Dictionary<string, string> ApiCertificateThumbprintsByHostName = new Dictionary<string, string>
        {
            { "mph.velsara.cz", ApiCertificateThumbprintConstants.MphTest },
            { "beta.mpohoda.cz", ApiCertificateThumbprintConstants.MphCzBeta },
            { "app.mpohoda.cz", ApiCertificateThumbprintConstants.MphCzProd },
            { "app.mpohoda.sk", ApiCertificateThumbprintConstants.MphSkProd },
            { "pg.eet.cz", ApiCertificateThumbprintConstants.EetPg },
            { "prod.eet.cz", ApiCertificateThumbprintConstants.EetProd },
            { "dev-ops", ApiCertificateThumbprintConstants.DevOps }
        };

        /// <summary>
        /// Compared with the extension OID's friendly name rather than its numeric value, so the
        /// lookup depends on the text the platform reports for that OID.
        /// </summary>
        private const string SubjectAlternativeNameCertificateFieldName = "Subject Alternative Name";

        /// <summary>
        /// Resolved from the MvvmCross container on first use rather than at construction, so the
        /// service only needs to be registered by the time a chain check actually runs.
        /// </summary>
        private readonly Lazy<IAppCertificateTrustStoreService> lazyAppCertificateTrustStoreService = new Lazy<IAppCertificateTrustStoreService>(() => Mvx.IoCProvider.Resolve<IAppCertificateTrustStoreService>());
        /// <summary>
        /// Thumbprints of certificates this instance has already accepted. The concurrent set lets
        /// simultaneous validations read and add without extra locking. Entries are never removed.
        /// </summary>
        private readonly ConcurrentHashSet<string> trustedCertificateCache = new ConcurrentHashSet<string>();

        private IAppCertificateTrustStoreService AppCertificateTrustStoreService => lazyAppCertificateTrustStoreService.Value;

        public bool IsCertificateTrusted(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Only a value equal to None or to RemoteCertificateNameMismatch passes on. A missing
            // certificate, chain errors, or a mismatch combined with another flag all end here.
            if (sslPolicyErrors.NotIn(SslPolicyErrors.None, SslPolicyErrors.RemoteCertificateNameMismatch))
            {
                LogSslPolicyError(GetHostName(sender), certificate, sslPolicyErrors);
                return false;
            }

            // The cache is keyed by thumbprint alone, not by host, so it is consulted only when
            // the platform reported no policy errors.
            CommonOperationResult verificationResult = VerifyApiCertificateThumbprintInCache(certificate);
            // A cached thumbprint that comes with a name mismatch still goes through the
            // alternative-name and pinning checks below.
            if (verificationResult.IsOk && sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            } 

            string hostName = GetHostName(sender);
            // With no usable sender there is no host to match or pin against, so the platform's
            // verdict decides and a name mismatch alone is rejected.
            if (hostName == null)
            {
                return sslPolicyErrors == SslPolicyErrors.None;
            }

            // The certificate is rebuilt as X509Certificate2 to reach its extensions. The host
            // must appear verbatim among its DNS alternative names, so a wildcard entry does not
            // match a concrete host name.
            if (sslPolicyErrors == SslPolicyErrors.RemoteCertificateNameMismatch &&
                !IsHostNameMatchingAccordingToAlternativeCertificateNames(hostName, new X509Certificate2(certificate.GetRawCertData())))
            {
                LogSslPolicyError(hostName, certificate, sslPolicyErrors);
                return false;
            }

            // Succeeds only for a host present in the table whose certificate thumbprint equals
            // the pinned value.
            verificationResult = VerifyApiCertificateThumbprint(hostName, certificate);
            if (verificationResult.IsOk)
            {
                CacheTrustedCertificate(certificate);
                return true;
            }

            // An unknown host or a thumbprint mismatch is logged but is not final; the app trust
            // store check below can still accept the certificate.
            LogProvider.ErrorLog.LogError(Logging.Models.LoggedError
                .Create($"API certificate thumbprint does not match expected for host: {hostName}", nameof(ApiCertificateVerificationService) + "." + nameof(VerifyApiCertificateThumbprint))
                .WithAdditionalData(verificationResult.Message));

            verificationResult = VerifyApiCertificateChainByAppTrustStore(chain);
            if (!verificationResult.IsOk)
            {
                LogProvider.ErrorLog.LogError(Logging.Models.LoggedError
                    .Create($"SSL verification failed for host: {hostName}.", nameof(ApiCertificateVerificationService) + "." + nameof(IsCertificateTrusted))
                    .WithAdditionalData(verificationResult.Message));

                return false;
            }

            CacheTrustedCertificate(certificate);
            return true;
        }

        private void LogSslPolicyError(string hostName, X509Certificate certificate, SslPolicyErrors sslPolicyErrors)
        {
            string certificateThumbprint = GetCertificateThumbprint(certificate);
            LogProvider.ErrorLog.LogError(Logging.Models.LoggedError
                .Create($"SSL verification failed with errors: [{sslPolicyErrors:F}]", nameof(ApiCertificateVerificationService) + "." + nameof(IsCertificateTrusted))
                .WithAdditionalData($"Host: {hostName}. Certificate description: {certificate?.Subject}. Certificate thumbprint: {certificateThumbprint}."));
        }

        /// <summary>
        /// Only a string or an HttpWebRequest yields a host; any other sender, including null,
        /// gives null.
        /// </summary>
        private string GetHostName(object sender)
        {
            if (sender is string url)
            {
                return ParseHost(url);
            }

            if (sender is HttpWebRequest request)
            {
                return ParseHost(request);
            }

            return null;
        }

        private bool IsHostNameMatchingAccordingToAlternativeCertificateNames(string hostName, X509Certificate2 certificate)
        {
            return GetCertificateAlternativeSubjectNames(certificate).Contains(hostName);
        }

        private IEnumerable<string> GetCertificateAlternativeSubjectNames(X509Certificate2 certificate)
        {
            string subjectAlternativeNameString = GetCertificateAlternativeSubjectNameString(certificate);
            if (subjectAlternativeNameString == null)
            {
                return Enumerable.Empty<string>();
            }

            return ParseCertificateAlternativeSubjectNames(subjectAlternativeNameString);
        }

        /// <summary>
        /// Format(true) renders the extension as multi-line text for
        /// ParseCertificateAlternativeSubjectNames to scan. Only the first extension with that
        /// friendly name is read.
        /// </summary>
        private string GetCertificateAlternativeSubjectNameString(X509Certificate2 certificate)
        {
            foreach (X509Extension extension in certificate.Extensions)
            {
                if (extension.Oid.FriendlyName == SubjectAlternativeNameCertificateFieldName)
                {
                    return extension.Format(true);
                }
            }

            return null;
        }

        private IEnumerable<string> ParseCertificateAlternativeSubjectNames(string subjectAlternativeNameString)
        {
            // Multiline makes ^ and $ match at each line boundary, so text with two "DNS Name="
            // lines yields two names, and lines of other kinds are skipped.
            string pattern = @"^DNS Name=(?<hostName>.*?)$";
            Match match = Regex.Match(subjectAlternativeNameString, pattern, RegexOptions.Multiline);
            // Names are yielded lazily, so Contains stops scanning at the first match.
            while (match.Success)
            {
                yield return match.Groups["hostName"].Value;
                match = match.NextMatch();
            }
        }

        /// <summary>
        /// A string that is not an absolute URI makes the constructor throw, and the raw string is
        /// used as the host; for example, a sender of "app.mpohoda.cz" still finds its table entry.
        /// </summary>
        private string ParseHost(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                return uri.Host;
            }
            catch (Exception)
            {
                return url;
            }
        }

        private string ParseHost(HttpWebRequest request)
        {
            return request.Address.Host;
        }

        private CommonOperationResult VerifyApiCertificateThumbprintInCache(X509Certificate certificate)
        {
            return trustedCertificateCache.Contains(GetCertificateThumbprint(certificate))
                ? CommonOperationResult.Ok()
                : CommonOperationResult.Error("Certificate is not cached.");
        }

        private void CacheTrustedCertificate(X509Certificate certificate)
        {
            // GetCertificateThumbprint returns null for a null certificate, and this guard keeps
            // null out of the cache.
            if (certificate == null)
            {
                return;
            }

            trustedCertificateCache.Add(GetCertificateThumbprint(certificate));
        }

        private CommonOperationResult VerifyApiCertificateThumbprint(string hostName, X509Certificate certificate)
        {
            // Hosts absent from the table fail here and fall through to the trust store check.
            if (!ApiCertificateThumbprintsByHostName.TryGetValue(hostName, out string expectedThumbprint))
            {
                return CommonOperationResult.Error("Cannot determine expected certificate thumbprint for host: " + hostName);
            }

            string certificateThumbprint = GetCertificateThumbprint(certificate);
            if (certificateThumbprint != expectedThumbprint)
            {
                return CommonOperationResult.Error($"Certificate description: {certificate.Subject}. Certificate thumbprint: {certificateThumbprint}.");
            }

            return CommonOperationResult.Ok();
        }
        /// <summary>
        /// GetCertHashString gives the SHA-1 hash as hex, which is lowercased here to compare with
        /// the lowercase constants.
        /// </summary>
        private string GetCertificateThumbprint(X509Certificate certificate) => certificate?.GetCertHashString()?.ToLowerInvariant();

        private CommonOperationResult VerifyApiCertificateChainByAppTrustStore(X509Chain chain)
        {
            // Besides reporting the error, this check guards the Count - 1 index in
            // GetRootChainElement.
            if (chain.ChainElements.Count == 0)
            {
                return CommonOperationResult.Error("No elements in certificate chain.");
            }

            CommonOperationResult rebuildResult = RebuildChainIfNeeded(chain);
            if (!rebuildResult.IsOk)
            {
                return rebuildResult;
            }

            // Only the last element is checked against the app store; intermediate certificates
            // are not looked up.
            X509Certificate2 rootCertificate = GetRootChainElement(chain).Certificate;
            if (!AppCertificateTrustStoreService.IsCertificateTrusted(rootCertificate))
            {
                return CommonOperationResult.Error("Root certificate is not trusted by app trust store. Description: " + rootCertificate.SubjectName.Name + ", Thumbprint: " + rootCertificate.Thumbprint?.ToLowerInvariant() + ".");
            }

            return CommonOperationResult.Ok();
        }

        private CommonOperationResult RebuildChainIfNeeded(X509Chain chain)
        {
            X509ChainElement rootChainElement = GetRootChainElement(chain);
            // A subject equal byte for byte to the issuer means the chain already ends at a
            // self-signed certificate. With no ISystemCertificateService registered, nothing can
            // be added. In both cases the existing last element goes on to the trust store check.
            if (rootChainElement.Certificate.SubjectName.RawData.SequenceEqual(rootChainElement.Certificate.IssuerName.RawData) ||
                !Mvx.IoCProvider.TryResolve(out ISystemCertificateService systemCertificateService))
            {
                return CommonOperationResult.Ok();
            }

            X509Certificate2 missingCertificate = systemCertificateService.FindIssuerCertificateFor(rootChainElement.Certificate);
            if (missingCertificate == null)
            {
                // A missing issuer is not an error; the chain is left as it was.
                return CommonOperationResult.Ok();
            }

            // The found issuer goes into ExtraStore so that Build, starting again from the leaf at
            // element 0, can extend the chain beyond its old top element. If Build fails, every
            // element's statuses form the error message.
            chain.ChainPolicy.ExtraStore.Add(missingCertificate);
            if (!chain.Build(chain.ChainElements[0].Certificate))
            {
                return CommonOperationResult.Error(CreateChainErrorMessage(chain));
            }

            rootChainElement = GetRootChainElement(chain);
            // UntrustedRoot on the new top is tolerated because trust is decided next by the app
            // store. Any other status on it rejects the chain.
            if (rootChainElement.ChainElementStatus.Any(s => s.Status.NotIn(X509ChainStatusFlags.UntrustedRoot, X509ChainStatusFlags.NoError)))
            {
                return CommonOperationResult.Error(CreateChainElementErrorMessage(rootChainElement));
            }

            return CommonOperationResult.Ok();
        }

        /// <summary>
        /// Builds one bracketed message per element that has statuses and joins them with spaces.
        /// Elements with no statuses are left out, so a chain where every element is clean gives an
        /// empty string.
        /// </summary>
        private string CreateChainErrorMessage(X509Chain chain)
        {
            List<string> errorMessages = new List<string>();
            foreach (X509ChainElement chainElement in chain.ChainElements)
            {
                if (chainElement.ChainElementStatus.Any())
                {
                    string elementErrorMessage = CreateChainElementErrorMessage(chainElement);
                    errorMessages.Add(elementErrorMessage);
                }
            }

            return errorMessages.JoinStringsWith(" ");
        }

        private string CreateChainElementErrorMessage(X509ChainElement chainElement)
        {
            // For example, an element with two statuses yields "[info: StatusA text, StatusB
            // text]".
            string message = chainElement.ChainElementStatus.Select(s => $"{s.Status:G} {s.StatusInformation}").JoinStringsWith(", ");
            return "[" + chainElement.Information + ": " + message + "]";
        }

        private X509ChainElement GetRootChainElement(X509Chain chain)
        {
            return chain.ChainElements[chain.ChainElements.Count - 1];
        }
    }
}
