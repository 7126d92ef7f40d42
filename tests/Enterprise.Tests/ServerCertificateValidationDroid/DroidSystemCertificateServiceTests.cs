/*
 * Checks that the Android system certificate service finds, among the system's authorities, the
 * one that signed a given certificate. It must find none for an unknown certificate, and it must
 * log no error in either case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Velsara.CertValidator.Interfaces;
using Velsara.ServerCertificateValidation.Droid.Services;
using Xunit;

namespace Enterprise.Tests.ServerCertificateValidationDroid
{
    public class DroidSystemCertificateServiceTests
    {
        class Logger : ICertificateErrorLogger
        {
            public readonly List<string> Messages = new List<string>();
            public void LogError(string message, string details) => Messages.Add(message);
        }

        [Fact]
        public void FindsTheSystemAuthorityThatSignedACertificate()
        {
            using var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            // A self-signed root is its own issuer, so the service should return a certificate
            // whose subject equals this root's issuer. The algorithm filter picks a root with one
            // fixed signature algorithm.
            var root = store.Certificates.Cast<X509Certificate2>()
                .FirstOrDefault(c => c.Subject == c.Issuer && c.SignatureAlgorithm.Value == "1.2.840.113549.1.1.11");
            Assert.NotNull(root);
            var logger = new Logger();

            var issuer = new DroidSystemCertificateService().FindIssuerCertificateFor(root, logger);

            Assert.NotNull(issuer);
            Assert.Equal(root.Issuer, issuer.Subject);
            Assert.Empty(logger.Messages);
        }

        [Fact]
        public void FindsNoAuthorityForACertificateNoSystemAuthoritySigned()
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest("CN=Unknown Issuer", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // It is made fresh with a new key, so no system authority can have signed it.
            using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
            var logger = new Logger();

            Assert.Null(new DroidSystemCertificateService().FindIssuerCertificateFor(certificate, logger));
            // A miss is reported by null alone, not through the logger.
            Assert.Empty(logger.Messages);
        }
    }
}
