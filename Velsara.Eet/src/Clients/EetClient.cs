/*
 * Registers sales with the Eet web service. The client first computes the signature and security
 * codes for a sale, then builds and signs a SOAP request, validates it, sends it and checks the
 * response signature. Init must succeed before anything else: it prepares the certificate and
 * signer and creates the code generator, serializer and XML signer that every other method uses.
 * Integrity-code generation also re-hashes a modified plain text, and when the signature comes out
 * unchanged it switches the sale date to its UTC form.
 */
using Velsara.Eet.Constants;
using Velsara.Eet.Exceptions;
using Velsara.Eet.Models;
using Velsara.Eet.Net;
using Velsara.Eet.Resources;
using Velsara.Eet.Security;
using Velsara.Eet.Security.XmlSigning;
using Velsara.Eet.Serialization;
using Velsara.Eet.Util.Extensions;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace Velsara.Eet.Clients
{
    /// <summary>
    /// Provides basic and common API for Eet Web Service (Evidence Tržeb).
    /// </summary>
    [Velsara.DependencyInjection.StwDi.Transient]
    public class EetClient
    {
        /// <summary>
        /// Injected dependencies; they stay the same for the whole life of the client.
        /// </summary>
        private readonly ICertificateProvider certificateProvider;
        private readonly ISigner signer;
        private readonly IRequestSender requestSender;
        private readonly IEetXmlValidator eetXmlValidator;
        private readonly IHashGenerator hashGenerator;
        /// <summary>
        /// These remain null until Init succeeds, so calling the other methods before that fails on
        /// a null reference.
        /// </summary>
        private EetSecurityCodeGenerator securityCodeGenerator;
        private EetXmlSerializer xmlSerializer;
        private XmlSigner xmlSigner;

        /// <summary>
        /// Replaced on every Init call, even when Init then returns false.
        /// </summary>
        private EetConfiguration configuration;

        public EetClient(
                ICertificateProvider certificateProvider,
                ISigner signer,
                IRequestSender requestSender,
                IEetXmlValidator eetXmlValidator,
                IHashGenerator hashGenerator
            )
        {
            this.certificateProvider = certificateProvider;
            this.signer = signer;
            this.requestSender = requestSender;
            this.eetXmlValidator = eetXmlValidator;
            this.hashGenerator = hashGenerator;
        }

#pragma warning disable CA1068

        /// <summary>
        /// Prepares the certificate and signer for the configured alias. It returns false only when
        /// the certificate provider cannot initialise.
        /// </summary>
        public async Task<bool> Init(EetConfiguration config)
        {
            var prevConfig = this.configuration;
            this.configuration = config;

            // When the alias is unchanged and the helpers already exist, the certificate and
            // signer are not initialised again; only the stored configuration changes.
            if (prevConfig?.CertificateAlias == config.CertificateAlias && securityCodeGenerator != null)
                return true;

            // The certificate provider must be ready first, because the signer is initialised from
            // it.
            if (!await certificateProvider.Init(config.CertificateAlias))
                return false;

            // The signer must be ready before the generators that wrap it are built below.
            await signer.Init(certificateProvider);

            // The generator is given the configuration current at this call.
            securityCodeGenerator = new EetSecurityCodeGenerator(signer, configuration, hashGenerator);
            xmlSerializer = new EetXmlSerializer();
            xmlSigner = new XmlSigner(certificateProvider, signer, hashGenerator);

            return true;
        }

        public CertificateInfo CertificateInfo => certificateProvider.GetCertificateInfo();

        /// <summary>
        /// Register sale with specified sales data.
        /// </summary>
        /// <param name="request">Sales data of every product and sum total with appropriate VAT.</param>
        /// <returns>Information about the result of request.</returns>
        public Task<SaleRegistrationResponse> RegisterSale(SaleRegistrationRequest request)
        {
            return RegisterSale(request, CancellationToken.None);
        }

        /// <inheritdoc cref="RegisterSale(SaleRegistrationRequest)" />
        /// <param name="cancellationToken">Canceling token</param>
        public async Task<SaleRegistrationResponse> RegisterSale(SaleRegistrationRequest request, CancellationToken cancellationToken)
        {
            // Codes are ensured before the XML is built, because serialization and signing need
            // the final request contents.
            EnsureIntegrityCodesGenerated(request);
            EnsureIntegrityCodePlainTextDataDetermined(request);
            await CreateRequestXml(request);
            // Throws for any environment other than Playground or Production.
            var serviceUrl = EetServiceUrlProvider.GetUrl(configuration.Environment);
            var responseXml = await this.requestSender.Send(serviceUrl, request.RequestXml, cancellationToken);
            var responseDocument = xmlSerializer.ParseResponseXml(responseXml);
            var responseResult = xmlSerializer.ParseResponse(responseDocument);
            responseResult.ResponseXml = responseXml;

            // Error responses are returned with their raw XML and are not signature-checked. Only
            // successful responses have their signature verified.
            if (!responseResult.IsOk)
                return responseResult;

            // A successful response with an invalid signature throws instead of being returned.
            if (!this.xmlSigner.VerifySignature(responseDocument))
                throw new Exception("Invalid xml signature in response");

            return responseResult;
        }

        /// <summary>
        /// Records the string data the signature code was computed from. When
        /// EnsureIntegrityCodesGenerated has just generated the codes, this is already set and the
        /// method returns at once.
        /// </summary>
        private void EnsureIntegrityCodePlainTextDataDetermined(SaleRegistrationRequest request)
        {
            if (request.TaxPayerSignatureCodeItemStringData != null)
                return;  // Request was manually constructed, so we don't have any information about correct PlainText.

            var signatureCodeItems = CreateTaxPayerSignatureCodeItems(request);
            var integrityCodeResult = GenerateIntegrityCodes(signatureCodeItems);

            // Regenerating from the sale data reproduces the caller's code only if the same string
            // data, including any UTC date change, was used. In that case the regenerated data is
            // kept.
            if (integrityCodeResult.IntegrityCodes.TaxPayerSignatureCode == request.IntegrityCodes.TaxPayerSignatureCode)
            {
                request.TaxPayerSignatureCodeItemStringData = integrityCodeResult.TaxPayerSignatureCodeItemStringData;
                return; // Integrity codes equals => correct TaxPayerSignatureCodeItemStringData
            }

            // When the codes do not match, the plain string forms of the sale data are recorded,
            // without the UTC date change.
            request.TaxPayerSignatureCodeItemStringData = CreateTaxPayerSignatureCodeItemStringData(signatureCodeItems);
        }

        /// <summary>
        /// Missing codes are generated from the request's sale data. Codes that are already present
        /// are never replaced.
        /// </summary>
        private void EnsureIntegrityCodesGenerated(SaleRegistrationRequest request)
        {
            // A missing signature code causes both codes and the string data to be regenerated.
            if (request.IntegrityCodes is null || request.IntegrityCodes.TaxPayerSignatureCode is null)
            {
                var signatureCodeItems = CreateTaxPayerSignatureCodeItems(request);
                var integrityCodeResult = GenerateIntegrityCodes(signatureCodeItems);
                request.TaxPayerSignatureCodeItemStringData = integrityCodeResult.TaxPayerSignatureCodeItemStringData;
                request.IntegrityCodes = integrityCodeResult.IntegrityCodes;
            }
            else if (request.IntegrityCodes.TaxPayerSecurityCode is null)
            {
                // Only the security code is missing here, so it is derived from the existing
                // signature code.
                request.IntegrityCodes.TaxPayerSecurityCode =
                    securityCodeGenerator.GenerateTaxPayerSecurityCode(request.IntegrityCodes.TaxPayerSignatureCode);
            }
        }

        private TaxPayerSignatureCodeItems CreateTaxPayerSignatureCodeItems(SaleRegistrationRequest request)
        {
            return new TaxPayerSignatureCodeItems
            {
                TaxIdentificationNumber = request.SaleData.TaxIdentificationNumber,
                BusinessPremisesId = request.SaleData.BusinessPremisesId,
                CashRegisterId = request.SaleData.CashRegisterId,
                ReceiptSerialNumber = request.SaleData.ReceiptSerialNumber,
                SaleTotalAmount = request.SaleData.SaleTotalAmount,
                SaleDate = request.SaleData.SaleDate
            };
        }

        /// <summary>
        /// The amount is formatted with two decimals and the invariant culture, so 1234.5 becomes
        /// "1234.50" whatever the current culture.
        /// </summary>
        public TaxPayerSignatureCodeItemStringData CreateTaxPayerSignatureCodeItemStringData(TaxPayerSignatureCodeItems items)
        {
            return new TaxPayerSignatureCodeItemStringData
            {
                TaxIdentificationNumber = items.TaxIdentificationNumber,
                BusinessPremisesId = items.BusinessPremisesId.ToString(),
                CashRegisterId = items.CashRegisterId,
                ReceiptSerialNumber = items.ReceiptSerialNumber,
                SaleTotalAmount = items.SaleTotalAmount.ToString("F2", System.Globalization.CultureInfo.InvariantCulture),
                SaleDate = items.SaleDate.ToXmlString()
            };
        }

        /// <summary>
        /// Generates Tax Payer Signature Code and Tax Payer Security Code for given items.
        /// </summary>
        /// <param name="saleItems"></param>
        /// <returns> Result of Integrity Codes and diagnostic data (PlainText, hash value)
        /// as well as string representation of Sale Item which was used.</returns>
        public SaleIntegrityCodesResult GenerateIntegrityCodes(TaxPayerSignatureCodeItems saleItems)
        {
            // Computes codes for the plain string forms first, then checks whether the date must
            // be changed.
            var taxPayerSignatureCodeItemStringData = CreateTaxPayerSignatureCodeItemStringData(saleItems);
            var taxPayerSignatureCodeResult = GenerateIntegrityCodes(taxPayerSignatureCodeItemStringData);

            var integrityCodeResult = new SaleIntegrityCodesResult
            {
                TaxPayerSignatureCodeItemStringData = taxPayerSignatureCodeItemStringData,
                IntegrityCodes = taxPayerSignatureCodeResult
            };

            // The string data object passed here is changed in place when the fix applies, so
            // integrityCodeResult already refers to the changed data.
            var fixResult = FixIntegrityCodeDuplicateGenerationWhenNeeded(
                saleItems,
                taxPayerSignatureCodeItemStringData,
                taxPayerSignatureCodeResult
            );

            // When the fix applies, the first codes are replaced by codes computed from the UTC
            // date.
            if (fixResult.WasFixApplied)
            {
                integrityCodeResult.TaxPayerSignatureCodeItemStringData = fixResult.FixedTaxPayerSignatureCodeItemStringData;
                integrityCodeResult.IntegrityCodes = fixResult.FixedSaleIntegrityCodes;
            }

            return integrityCodeResult;
        }

        /// <summary>
        /// Generates Tax Payer Signature Code and Tax Payer Security Code for given items.
        /// </summary>
        /// <param name="taxPayerSignatureCodeItemStringData"></param>
        /// <returns> Result of Integrity Codes and diagnostic data (PlainText, hash value).</returns>
        public SaleIntegrityCodes GenerateIntegrityCodes(TaxPayerSignatureCodeItemStringData taxPayerSignatureCodeItemStringData)
        {
            // The security code is always derived from the signature code just computed, so the
            // two stay consistent.
            var integrityCodes = new SaleIntegrityCodes();
            var data = securityCodeGenerator.GenerateTaxPayerSignatureCode(taxPayerSignatureCodeItemStringData);
            integrityCodes.TaxPayerSignatureCode = data.TaxPayerSignatureCode;
            integrityCodes.TaxPayerSecurityCode = securityCodeGenerator.GenerateTaxPayerSecurityCode(integrityCodes.TaxPayerSignatureCode);
            integrityCodes.DiagnosticData = data.DiagnosticData;
            return integrityCodes;
        }

        /// <summary>
        /// Computes a second signature over the plain text with every "|" replaced. If that
        /// signature equals the first one, the sale date is rewritten to its UTC form and the codes
        /// are recomputed.
        /// </summary>
        private TaxPayerSignatureCodePlainTextFixResult FixIntegrityCodeDuplicateGenerationWhenNeeded(
            TaxPayerSignatureCodeItems signatureCodeItems,
            TaxPayerSignatureCodeItemStringData signatureCodeItemStringData,
            SaleIntegrityCodes integrityCodes
        )
        {
            // Uses the plain text recorded in the diagnostic data of the first generation.
            var modifiedPlainText = ModifyPlainTextDataForSignatureTest(integrityCodes.DiagnosticData.PlainText);
            var result = securityCodeGenerator.GenerateTaxPayerSignatureCode(modifiedPlainText);

            // A different signature for the changed text means no change is needed, and the
            // original codes stand.
            if (integrityCodes.TaxPayerSignatureCode != result.TaxPayerSignatureCode)
            {
                return new TaxPayerSignatureCodePlainTextFixResult
                {
                    WasFixApplied = false
                };
            }

            // Changes only SaleDate on the given object. The recomputation below uses the overload
            // that does not check again, so this happens at most once.
            FixTaxPayerSignatureCodeItemStringDataForDuplicateSignature(signatureCodeItems, signatureCodeItemStringData);
            var fixedIntegrityCodes = GenerateIntegrityCodes(signatureCodeItemStringData);

            return new TaxPayerSignatureCodePlainTextFixResult
            {
                WasFixApplied = true,
                FixedTaxPayerSignatureCodeItemStringData = signatureCodeItemStringData,
                FixedSaleIntegrityCodes = fixedIntegrityCodes
            };
        }

        /// <summary>
        /// Replaces the sale date of the string data with its UTC XML representation.
        /// </summary>
        /// <param name="signatureCodeItems"></param>
        /// <param name="signatureCodeItemStringData"></param>
        private void FixTaxPayerSignatureCodeItemStringDataForDuplicateSignature(
            TaxPayerSignatureCodeItems signatureCodeItems,
            TaxPayerSignatureCodeItemStringData signatureCodeItemStringData
        )
        {
            signatureCodeItemStringData.SaleDate = signatureCodeItems.SaleDate.ToUtcXmlString();
        }

        /// <summary>
        /// For example, "a|b|c" becomes "a/b/c".
        /// </summary>
        private string ModifyPlainTextDataForSignatureTest(string plainText)
        {
            return plainText.Replace("|", "/");
        }

        public string GenerateTaxPayerSecurityCode(string taxPayerSignatureCode)
        {
            return securityCodeGenerator.GenerateTaxPayerSecurityCode(taxPayerSignatureCode);
        }

        /// <summary>
        /// Builds the SOAP envelope and signs its Body. It then adds the signature, validates the
        /// document and stores the serialized XML on the request.
        /// </summary>
        private async Task CreateRequestXml(SaleRegistrationRequest request)
        {
            var envelope = xmlSerializer.SerializeRequestToSoapEnvelope(request);
            var soapBody = envelope.Element(EetXmlSerializer.SoapBody);
            // The Body is signed before the signature is attached to the envelope.
            var signatureElement = xmlSigner.CreateSignatureElement(soapBody);
            xmlSerializer.AddSignature(envelope, signatureElement);

            var settings = new XmlWriterSettings
            {
                Indent = false,
                OmitXmlDeclaration = false,
            };

            var doc =
                new XDocument(
                    new XDeclaration("1.0", "utf-8", "yes"),
                    envelope
                );

            // Validation runs on a thread-pool thread so that the caller is not blocked.
            var result = await Task.Run(() =>
            {
                return eetXmlValidator.ValidateRequest(doc);
            });

            // The XML is serialized whether or not validation passed.
            var memoryStream = new MemoryStream();
            using (var xmlWriter = XmlWriter.Create(memoryStream, settings))
            {
                doc.WriteTo(xmlWriter);
            }

            var messageBytes = memoryStream.ToArray();
            request.RequestXml = Encoding.UTF8.GetString(messageBytes, 0, messageBytes.Length);

            // RequestXml is already set when this throws, so the caller can inspect the invalid
            // XML.
            if (!result.IsOk)
            {
                throw new EetException(ErrorType.RequestXmlValidationError, $"{Strings.XmlValidationError}\n{result.Message}");
            }
        }
#pragma warning restore CA1068
    }
}
