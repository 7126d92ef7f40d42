/*
 * Checks the server certificate validators with certificates made on the fly. Each test makes a
 * self-signed root with CA constraints, a leaf it signs, and a chain built to that root the way
 * the platform hands it to a TLS callback. The verification service is given a provider of trusted
 * roots and must accept only chains ending in one of them. The server validator has no such
 * provider and must refuse a certificate for a host it does not pin. Both record refusals through
 * the logger, whose messages the tests inspect.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Velsara.CertValidator;
using Velsara.CertValidator.Classes;
using Velsara.CertValidator.Interfaces;
using Velsara.ServerCertificateValidation.Services;
using Xunit;

namespace Enterprise.Tests.ServerCertificateValidation
{
    public class ServerCertificateValidationTests
    {
        class Logger : ICertificateErrorLogger
        {
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// Keeps only the message and drops the details, since the tests match message prefixes
            /// only.
            /// </summary>
            public void LogError(string message, string details) => Messages.Add(message);
        }

        static X509Certificate2 MakeRoot(string name)
        {
            var key = RSA.Create(2048);
            var request = new CertificateRequest($"CN={name}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // Marks the certificate as a certificate authority with no path length limit, in a
            // critical extension, so it can sign the leaf.
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            // Validity starts a day back, so the certificate is valid at once even if clocks
            // differ slightly.
            return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));
        }

        static X509Certificate2 MakeLeaf(X509Certificate2 root, string host)
        {
            var key = RSA.Create(2048);
            var request = new CertificateRequest($"CN={host}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var serial = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            // The leaf ends after 10 days, inside the root's 30, because Create refuses a
            // certificate that outlasts its issuer; the serial is fixed because Create needs one.
            return request.Create(root, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(10), serial);
        }

        /// <summary>The chain as the platform hands it to the callback: built up to a root it doesn't know.</summary>
        static X509Chain BuildChain(X509Certificate2 root, X509Certificate2 leaf)
        {
            var chain = new X509Chain();
            // Test certificates carry no revocation information, so checking it would only add
            // chain errors.
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.ExtraStore.Add(root);
            // Build returns false for the unknown root but still fills the chain elements, which
            // is what the services read, so its result is ignored.
            chain.Build(leaf);
            return chain;
        }

        [Fact]
        public void VerificationService_AcceptsAChainWhoseRootTheAppTrusts_AndRefusesAnother()
        {
            var trustedRoot = MakeRoot("Trusted Test Root");
            var otherRoot = MakeRoot("Unknown Test Root");
            // The trusted thumbprint is given in lower case, so this test passes only if the
            // provider's match accepts that form.
            var provider = new ListTrustedCertificateProvider(new List<ApiEndpointCertificate>(),
                new List<TrustedRootCertificate> { new TrustedRootCertificate(trustedRoot.Thumbprint.ToLowerInvariant()) });
            var logger = new Logger();
            var service = new ApiCertificateVerificationService(provider, logger, new NullSystemCertificateService());

            var trustedLeaf = MakeLeaf(trustedRoot, "svc.test.local");
            var otherLeaf = MakeLeaf(otherRoot, "svc.test.local");

            // RemoteCertificateChainErrors is what the platform reports for a root outside its
            // store; the service must accept the chain anyway because the provider lists its root.
            Assert.True(service.IsCertificateTrusted("https://svc.test.local/api", trustedLeaf,
                BuildChain(trustedRoot, trustedLeaf), SslPolicyErrors.RemoteCertificateChainErrors));
            Assert.False(service.IsCertificateTrusted("https://svc.test.local/api", otherLeaf,
                BuildChain(otherRoot, otherLeaf), SslPolicyErrors.RemoteCertificateChainErrors));
            // The refusal is logged, not thrown.
            Assert.Contains(logger.Messages, m => m.StartsWith("SSL verification failed"));
        }

        [Fact]
        public void ServerValidator_RefusesACertificateThatIsNeitherPinnedNorFromAnAppRoot()
        {
            var root = MakeRoot("Test Root");
            var leaf = MakeLeaf(root, "app-cz.example");
            var logger = new Logger();
            var validator = new ServerCertificateValidator(logger, new NullSystemCertificateService());

            Assert.False(validator.IsCertificateTrusted("https://app-cz.example/api", leaf, BuildChain(root, leaf),
                SslPolicyErrors.RemoteCertificateChainErrors));
            // Even with no policy errors the certificate is refused, so the platform's verdict
            // alone does not make an unpinned host trusted.
            Assert.False(validator.IsCertificateTrusted("https://app-cz.example/api", leaf, BuildChain(root, leaf),
                SslPolicyErrors.None));
            Assert.Contains(logger.Messages, m => m.StartsWith("API certificate thumbprint does not match"));
        }
    }
}
