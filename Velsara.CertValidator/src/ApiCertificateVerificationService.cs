/*
 * Decides whether a server's TLS certificate is accepted, with the signature of a remote
 * certificate validation callback. IsCertificateTrusted first rejects a missing certificate. It
 * also rejects any chain failure except a lone untrusted-root or partial-chain status. It then
 * takes the host from the sender and checks the name against the subject alternative names. A
 * certificate is accepted from a cache keyed by host and thumbprint, or by the per-host thumbprint
 * read from the provider at construction. Failing both, it is accepted when the chain's root
 * thumbprint is in the app trust store. Chain checks may rebuild the caller's chain in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;
using Velsara.CertValidator.Interfaces;
using Velsara.CertValidator.Classes;
using Velsara.CertValidator.Util;

namespace Velsara.CertValidator
{
    public class ApiCertificateVerificationService : IApiCertificateVerificationService
    {
        private ITrustedCertificateProvider CertificateProvider { get; set; }
        private ICertificateErrorLogger ErrorLogger { get; set; }
        private ICertificateTrustStoreService AppCertificateTrustStoreService { get; set; }
        /// <summary>
        /// Configured thumbprint per host, built once in the constructor; keys use the default
        /// case-sensitive string comparison, so a host matches only its exact configured spelling.
        /// </summary>
        private Dictionary<string, ApiEndpointCertificate> AllowedEndpointCertificates { get; set; }
        /// <summary>
        /// Host-and-thumbprint pairs already accepted; code here only adds entries, so once cached
        /// a pair skips the configured-thumbprint and trust-store checks for the life of this
        /// instance.
        /// </summary>
        private readonly ConcurrentDictionary<string, ApiEndpointCertificate> trustedCertificateCache = new ConcurrentDictionary<string, ApiEndpointCertificate>();
        /// <summary>
        /// May be null; RebuildChainIfNeeded then never tries to extend a chain.
        /// </summary>
        private readonly ISystemCertificateService systemCertificateService;
        /// <summary>
        /// Compared with the extension OID's friendly name, not its dotted OID value.
        /// </summary>
        private const string SubjectAlternativeNameCertificateFieldName = "Subject Alternative Name";

        public ApiCertificateVerificationService(ITrustedCertificateProvider certificateProvider, ICertificateErrorLogger logger, ISystemCertificateService systemCertificateService)
        {
            ErrorLogger = logger;
            CertificateProvider = certificateProvider;
            // The trust store is built here from the same provider rather than injected, so root
            // thumbprints are read once per construction.
            AppCertificateTrustStoreService = new AppCertificateTrustStoreService(certificateProvider);
            this.systemCertificateService = systemCertificateService;

            // ToDictionary throws on two entries with the same host name or on a null host, so a
            // bad provider list fails construction rather than validation.
            InitializeAllowedEndpointCertificates(CertificateProvider);
        }

        private void InitializeAllowedEndpointCertificates(ITrustedCertificateProvider certificateProvider) =>
            AllowedEndpointCertificates = certificateProvider
                .GetApiEndpointCertificates()
                .ToDictionary(c => c.EndpointHostName, c => c);

        public bool IsCertificateTrusted(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Without a certificate nothing else can be checked, so this is always a rejection.
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) > 0)
            {
                LogSslPolicyError(GetHostName(sender), certificate, sslPolicyErrors);
                return false;
            }

            // Only a single status of UntrustedRoot or PartialChain can be recovered from, by
            // finding the root in the app trust store. Two statuses, for example UntrustedRoot
            // plus NotTimeValid, go to the strict branch and are rejected.
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) > 0)
            {
                if (chain.ChainStatus.Length == 1 && (chain.ChainStatus[0].Status == X509ChainStatusFlags.UntrustedRoot || chain.ChainStatus[0].Status == X509ChainStatusFlags.PartialChain))
                {
                    var chainVerifyResult = VerifyApiCertificateChainByAppTrustStore(chain);
                    if (!chainVerifyResult.IsOk)
                    {
                        LogSslPolicyError(GetHostName(sender), certificate, sslPolicyErrors, chainVerifyResult.Message);
                        return false;
                    }

                    // OK - can continue tests
                }
                else
                {
                    // strict
                    string chainErrors = $"Chain errors:\n";
                    // The logged text is the header followed by one status name per line.
                    for (int i = 0; i < chain.ChainStatus.Length; i++)
                        chainErrors += $"{chain.ChainStatus[i].Status}\n";
                    LogSslPolicyError(GetHostName(sender), certificate, sslPolicyErrors, chainErrors);
                    return false;
                }
            }

            // An unrecognised sender gives no host, so no name, cache, thumbprint or trust-store
            // check can run; the result then depends only on whether the platform reported a name
            // mismatch.
            string hostName = GetHostName(sender);
            if (hostName == null)
                return (sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) == 0;

            // The platform's name mismatch is re-checked against the SAN DNS entries; the raw
            // bytes are wrapped in X509Certificate2 because that type exposes Extensions.
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) > 0)
                if (!IsHostNameMatchingAccordingToAlternativeCertificateNames(hostName, new X509Certificate2(certificate.GetRawCertData())))
                {
                    LogSslPolicyError(hostName, certificate, sslPolicyErrors);
                    return false;
                }

            // look for certificate thumbprint in cache
            if (VerifyApiCertificateThumbprintInCache(hostName, certificate).IsOk)
                return true;

            // look for certificate thumbprint in configuration 
            CommonOperationResult verifyResult = VerifyApiCertificateThumbprint(hostName, certificate);
            if (verifyResult.IsOk)
            {
                // cache trusted certificate
                CacheTrustedCertificate(hostName, certificate);
                return true;
            }

            // This is logged even when the trust-store fallback below then accepts the
            // certificate, so a log entry here does not by itself mean the connection was refused.
            ErrorLogger.LogError($"API certificate thumbprint does not match expected for host: {hostName}", verifyResult.Message ?? "");
            // trust certificate by this whole app trust store of certificates
            verifyResult = VerifyApiCertificateChainByAppTrustStore(chain);
            // Also reached when the platform reported no chain errors: a certificate whose host
            // has no matching configured thumbprint is accepted only if its chain's root is in the
            // app trust store.
            if (!verifyResult.IsOk)
            {
                ErrorLogger.LogError($"SSL verification failed for host: {hostName}", verifyResult.Message ?? "");
                return false;
            }
            // cache trusted certificate
            CacheTrustedCertificate(hostName, certificate);

            return true;
        }

        /// <summary>
        /// additionalInfo goes on a new line after host, subject and thumbprint; a null host prints
        /// as empty. The F format writes each set flag by name, e.g. RemoteCertificateNameMismatch,
        /// RemoteCertificateChainErrors.
        /// </summary>
        private void LogSslPolicyError(string hostName, X509Certificate certificate, SslPolicyErrors sslPolicyErrors, string additionalInfo = "")
        {
            string certThumbprint = GetCertificateThumbprint(certificate);
            ErrorLogger.LogError($"SSL verification failed with errors: {sslPolicyErrors:F}", $"Host: {hostName}. Certificate description: {certificate.Subject}. Certificate thumbprint: {certThumbprint}.\n{additionalInfo}");
        }

        /// <summary>
        /// A string sender is parsed as a URI and kept as is when parsing fails; request objects
        /// give their target host; any other sender yields null.
        /// </summary>
        private string GetHostName(object sender)
        {
            switch (sender)
            {
                case string s:
                    return ParseHost(s);
                case HttpWebRequest request:
                    return ParseHost(request);
                case HttpRequestMessage requestMessage:
                    return ParseHost(requestMessage.RequestUri.ToString());
                default:
                    return null;
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison with each DNS entry; a wildcard entry such as
        /// *.example.com matches only that literal text.
        /// </summary>
        private bool IsHostNameMatchingAccordingToAlternativeCertificateNames(string hostName, X509Certificate2 certificate) =>
            GetCertificateAlternativeSubjectNames(certificate).Contains(hostName);

        private IEnumerable<string> GetCertificateAlternativeSubjectNames(X509Certificate2 certificate)
        {
            string certificateSans = GetCertificateAlternativeSubjectNameString(certificate);
            return (certificateSans == null) ? Enumerable.Empty<string>() : ParseCertificateAlternativeSubjectNames(certificateSans);
        }

        /// <summary>
        /// Returns the first extension whose friendly name matches, formatted over multiple lines,
        /// or null when the certificate has none.
        /// </summary>
        private string GetCertificateAlternativeSubjectNameString(X509Certificate2 certificate)
        {
            X509ExtensionEnumerator enumerator = certificate.Extensions.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var extension = enumerator.Current;
                if (extension.Oid.FriendlyName == SubjectAlternativeNameCertificateFieldName)
                    return extension.Format(true);
            }
            return null;
        }

        /// <summary>
        /// Each line beginning with "DNS Name=" yields the rest of that line; other entry kinds are
        /// skipped. The sequence is lazy, so matching runs only as far as Contains reads.
        /// </summary>
        private IEnumerable<string> ParseCertificateAlternativeSubjectNames(string subjectAlternativeNameString)
        {
            string pattern = @"^DNS Name=(?<hostName>.*?)$";
            var match = Regex.Match(subjectAlternativeNameString, pattern, RegexOptions.Multiline);

            while (match.Success)
            {
                yield return match.Groups["hostName"].Value;
                match = match.NextMatch();
            }
        }

        private string ParseHost(String url)
        {
            try
            {
                var uri = new Uri(url);
                return uri.Host;
            }
            catch (Exception)
            {
                return url;
            }
        }

        private string ParseHost(HttpWebRequest request) => request.Address.Host;

        /// <summary>
        /// Hits only when CacheTrustedCertificate stored the same host and thumbprint earlier.
        /// </summary>
        private CommonOperationResult VerifyApiCertificateThumbprintInCache(string hostName, X509Certificate certificate) =>
            trustedCertificateCache.ContainsKey(GetCacheKey(hostName, GetCertificateThumbprint(certificate)))
            ? CommonOperationResult.Ok()
            : CommonOperationResult.Error("Certificate is not cached.");

        /// <summary>
        /// TryAdd leaves an existing entry in place, so concurrent callers accepting the same pair
        /// do not conflict.
        /// </summary>
        private void CacheTrustedCertificate(string hostName, X509Certificate certificate)
        {
            string certificateThumbprint = GetCertificateThumbprint(certificate);
            var certificateRecord = new ApiEndpointCertificate(hostName, certificateThumbprint);
            trustedCertificateCache.TryAdd(GetCacheKey(hostName, certificateThumbprint), certificateRecord);
        }

        /// <summary>
        /// The host is lower-cased so cache hits ignore host case, e.g. API.Example.com and
        /// api.example.com with one thumbprint share the key api.example.com|thumbprint.
        /// </summary>
        private static string GetCacheKey(string hostName, string certificateThumbprint) =>
            $"{hostName?.ToLowerInvariant()}|{certificateThumbprint}";

        /// <summary>
        /// Fails when the host has no configured entry or the thumbprints differ; the comparison is
        /// ordinal against lower-case hex, so a configured value matches only when written in lower
        /// case without separators.
        /// </summary>
        private CommonOperationResult VerifyApiCertificateThumbprint(string hostName, X509Certificate certificate)
        {
            if (!AllowedEndpointCertificates.TryGetValue(hostName, out ApiEndpointCertificate certificateInfo))
                return CommonOperationResult.Error($"Cannot determine expected certificate thumbprint for host: {hostName}");

            string certThumbprint = GetCertificateThumbprint(certificate);
            if (certThumbprint != certificateInfo.CertificateThumbprint)
                return CommonOperationResult.Error($"Certificate description: {certificate.Subject}. Certificate thumbprint: {certThumbprint}.");

            return CommonOperationResult.Ok();
        }

        /// <summary>
        /// GetCertHashString gives the SHA-1 hash as upper-case hex; lower-casing makes it
        /// comparable with cache keys and configured values.
        /// </summary>
        private string GetCertificateThumbprint(X509Certificate certificate) => certificate.GetCertHashString()?.ToLowerInvariant();

        /// <summary>
        /// The last element is read as the root only after RebuildChainIfNeeded, which can replace
        /// the chain's elements; reading it earlier would check the old end of the chain.
        /// </summary>
        private CommonOperationResult VerifyApiCertificateChainByAppTrustStore(X509Chain chain)
        {
            if (chain.ChainElements.Count == 0)
                return CommonOperationResult.Error("No elements in certificate chain.");

            var rebuildChainResult = RebuildChainIfNeeded(chain);
            if (!rebuildChainResult.IsOk)
                return rebuildChainResult;

            X509ChainElement rootCAChainElement = GetRootChainElement(chain);
            X509Certificate2 rootCertificate = rootCAChainElement.Certificate;

            if (!AppCertificateTrustStoreService.IsCertificateTrusted(rootCertificate))
                return CommonOperationResult.Error($"Root certificate is not trusted by app trust store. Description: {rootCertificate.SubjectName.Name}, Thumbprint: {rootCertificate.Thumbprint?.ToLowerInvariant()}.");

            return CommonOperationResult.Ok();
        }

        /// <summary>
        /// Leaves the chain alone when its last element is self-issued (subject and issuer equal
        /// byte for byte), when there is no system service, or when that service finds no issuer.
        /// Otherwise the issuer goes into the extra store, unknown authorities are allowed, and the
        /// chain the caller holds is rebuilt from its first element. The new root may then carry
        /// only UntrustedRoot or NoError statuses.
        /// </summary>
        private CommonOperationResult RebuildChainIfNeeded(X509Chain chain)
        {
            X509ChainElement rootCAChainElement = GetRootChainElement(chain);

            if (rootCAChainElement.Certificate.SubjectName.RawData.SequenceEqual(rootCAChainElement.Certificate.IssuerName.RawData) || systemCertificateService == null)
                return CommonOperationResult.Ok();

            X509Certificate2 certificateForRebuilding = systemCertificateService.FindIssuerCertificateFor(rootCAChainElement.Certificate, ErrorLogger);
            if (certificateForRebuilding == null)
                return CommonOperationResult.Ok();

            chain.ChainPolicy.ExtraStore.Add(certificateForRebuilding);
            chain.ChainPolicy.VerificationFlags |= X509VerificationFlags.AllowUnknownCertificateAuthority;

            if (!chain.Build(chain.ChainElements[0].Certificate))
                return CommonOperationResult.Error(CreateChainErrorMessage(chain));

            rootCAChainElement = GetRootChainElement(chain);

            if (rootCAChainElement.ChainElementStatus.Any(s => s.Status.NotIn(X509ChainStatusFlags.UntrustedRoot, X509ChainStatusFlags.NoError)))
                return CommonOperationResult.Error(CreateChainElementErrorMessage(rootCAChainElement));

            return CommonOperationResult.Ok();
        }

        /// <summary>
        /// One bracketed entry per element that has any status, joined with spaces, e.g. [info:
        /// UntrustedRoot text] [info: NotTimeValid text].
        /// </summary>
        private string CreateChainErrorMessage(X509Chain chain)
        {
            var messages = new List<string>();

            foreach (var chainElement in chain.ChainElements)
            {
                if (chainElement.ChainElementStatus.Any())
                {
                    string message = CreateChainElementErrorMessage(chainElement);
                    messages.Add(message);
                }
            }

            return messages.JoinStringsWith(" ");
        }

        private string CreateChainElementErrorMessage(X509ChainElement chainElement)
        {
            var statusMessage = chainElement.ChainElementStatus.Select(s => $"{s.Status:G} {s.StatusInformation}").JoinStringsWith(", ");
            return $"[{chainElement.Information}: {statusMessage}]";
        }

        /// <summary>
        /// Needs at least one element; VerifyApiCertificateChainByAppTrustStore checks that before
        /// anything here is called.
        /// </summary>
        private X509ChainElement GetRootChainElement(X509Chain chain) => chain.ChainElements[chain.ChainElements.Count - 1];
    }
}
