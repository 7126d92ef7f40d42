/*
 * Builds the XML for a sale registration request, wraps it in a SOAP envelope, and turns the SOAP
 * response back into success or error objects. On the request side, SerializeRequest assembles
 * Trzba from the header, data and control-code parts. SerializeRequestToSoapEnvelope places it in
 * an envelope with an empty Header and a Body that carries a new wsu:Id, and AddSignature later
 * inserts wsse:Security into that Header. On the response side, ParseResponseXml parses the text,
 * and ParseResponse finds Envelope/Body/Odpoved and chooses the success or error path. The class
 * keeps no instance state: every name it uses is a static readonly field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Velsara.Common.Extensions;
using Velsara.Eet.Constants;
using Velsara.Eet.Models;
using Velsara.Eet.Util.Extensions;

namespace Velsara.Eet.Serialization
{
    /// <summary>
    /// Builds the sale registration SOAP request and parses the service response.
    /// </summary>
    public class EetXmlSerializer
    {
        /// <summary>
        /// Four namespaces are used: one for the EET payload elements, wsu for the body Id, the
        /// SOAP envelope namespace, and wsse for the security header. The XName fields below
        /// combine them with local names.
        /// </summary>
        private static readonly XNamespace EetNamespace = "http://fs.mfcr.cz/eet/schema/v3";
        private static readonly XNamespace WsuNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private static readonly XNamespace SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace WsseNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        /// <summary>
        /// ParseResponse looks up the same Envelope and Body names, so a response that uses another
        /// SOAP envelope namespace fails the path check and throws.
        /// </summary>
        public static readonly XName SoapEnvelope = SoapNamespace + "Envelope";
        public static readonly XName SoapHeader = SoapNamespace + "Header";
        private static readonly XName WsseSecurity = WsseNamespace + "Security";
        public static readonly XName SoapBody = SoapNamespace + "Body";
        private static readonly XName SoapMustUnderstand = SoapNamespace + "mustUnderstand";
        private static readonly XName WsuId = WsuNamespace + "Id";
        private static readonly XName EetTrzba = EetNamespace + "Trzba";
        /// <summary>
        /// Hlavicka serves twice: SerializeHeader writes it into the request, and both response
        /// header parsers read it from Odpoved.
        /// </summary>
        private static readonly XName EetHlavicka = EetNamespace + "Hlavicka";
        /// <summary>
        /// Attribute names carry no namespace. Only element names use EetNamespace.
        /// </summary>
        private static readonly XName DatOdesl = "dat_odesl";
        private static readonly XName PrvniZaslani = "prvni_zaslani";
        private static readonly XName UuidZpravy = "uuid_zpravy";
        private static readonly XName Overeni = "overeni";
        private static readonly XName EetData = EetNamespace + "Data";
        private static readonly XName CelkTrzba = "celk_trzba";
        private static readonly XName CerpZuct = "cerp_zuct";
        private static readonly XName CestSluz = "cest_sluz";
        private static readonly XName Dan1 = "dan1";
        private static readonly XName Dan2 = "dan2";
        private static readonly XName Dan3 = "dan3";
        private static readonly XName DatTrzby = "dat_trzby";
        private static readonly XName DicPopl = "dic_popl";
        private static readonly XName DicPoverujiciho = "dic_poverujiciho";
        private static readonly XName IdPokl = "id_pokl";
        private static readonly XName IdProvoz = "id_provoz";
        private static readonly XName PoradCis = "porad_cis";
        private static readonly XName PouzitZboz1 = "pouzit_zboz1";
        private static readonly XName PouzitZboz2 = "pouzit_zboz2";
        private static readonly XName PouzitZboz3 = "pouzit_zboz3";
        private static readonly XName Rezim = "rezim";
        private static readonly XName UrcenoCerpZuct = "urceno_cerp_zuct";
        private static readonly XName ZaklDan1 = "zakl_dan1";
        private static readonly XName ZaklDan2 = "zakl_dan2";
        private static readonly XName ZaklDan3 = "zakl_dan3";
        private static readonly XName ZaklNepodlDph = "zakl_nepodl_dph";
        private static readonly XName EetKontrolniKody = EetNamespace + "KontrolniKody";
        private static readonly XName EetPkp = EetNamespace + "pkp";
        private static readonly XName EetBkp = EetNamespace + "bkp";
        /// <summary>
        /// This Bkp has no namespace and is the attribute read from the response header. EetBkp is
        /// the namespaced element written inside KontrolniKody.
        /// </summary>
        private static readonly XName Bkp = "bkp";
        /// <summary>
        /// Cipher, Digest and Encoding are attribute names used only on the pkp and bkp elements.
        /// </summary>
        private static readonly XName Cipher = "cipher";
        private static readonly XName Digest = "digest";
        private static readonly XName Encoding = "encoding";
        private static readonly XName EetOdpoved = EetNamespace + "Odpoved";
        private static readonly XName EetPotvrzeni = EetNamespace + "Potvrzeni";
        private static readonly XName EetVarovani = EetNamespace + "Varovani";
        private static readonly XName EetChyba = EetNamespace + "Chyba";
        private static readonly XName DatPrij = "dat_prij";
        private static readonly XName DatOdmit = "dat_odmit";
        private static readonly XName Fik = "fik";
        /// <summary>
        /// Test is read as a nullable bool from both Potvrzeni and Chyba.
        /// </summary>
        private static readonly XName Test = "test";
        private static readonly XName Kod = "kod";
        private static readonly XName KodVarov = "kod_varov";

        /// <summary>
        /// Returns the bare Trzba element with no SOAP wrapping. Header, SaleData, IntegrityCodes
        /// and the prepared signature strings must all be set. A null Header, SaleData or
        /// IntegrityCodes throws NullReferenceException as soon as one of its members is read.
        /// </summary>
        public XElement SerializeRequest(SaleRegistrationRequest request)
        {
            XElement element = new XElement(EetTrzba);
            // Declares the EET namespace as the default, so the EET elements serialize without a
            // prefix.
            element.Add(new XAttribute("xmlns", EetNamespace.NamespaceName));
            // The children are written in this order: header, data, then control codes.
            element.Add(SerializeHeader(request.Header));
            element.Add(SerializeData(request));
            // The integrity codes are written as supplied. Nothing here computes or checks them
            // against the data.
            element.Add(SerializeIntegrityCodes(request.IntegrityCodes));
            return element;
        }

        private XElement SerializeHeader(SaleRegistrationRequestHeader header)
        {
            XElement element = new XElement(EetHlavicka);
            // Passed as a preformatted string that keeps the local offset.
            element.AddAttribute(DatOdesl, header.SendingDate.ToXmlString());
            element.AddAttribute(Overeni, header.IsVerificationSendingMode);
            element.AddAttribute(PrvniZaslani, header.IsFirstSending);
            element.AddAttribute(UuidZpravy, header.MessageId);
            return element;
        }

        private XElement SerializeData(SaleRegistrationRequest request)
        {
            // If SaleData is null, the first AddOptionalDecimalAttribute call below dereferences
            // it and throws.
            SaleData saleData = request.SaleData;
            XElement element = new XElement(EetData);
            // Amounts equal to zero are left out entirely rather than written as 0.00.
            element.AddOptionalDecimalAttribute(CerpZuct, saleData.SubsequentDrawingOrSettlementPaymentsTotalAmount);
            element.AddOptionalDecimalAttribute(CestSluz, saleData.TravelServiceTotalAmount);
            element.AddOptionalDecimalAttribute(Dan1, saleData.BasicVatRateTotalVat);
            element.AddOptionalDecimalAttribute(Dan2, saleData.FirstReducedVatRateTotalVat);
            element.AddOptionalDecimalAttribute(Dan3, saleData.SecondReducedVatRateTotalVat);

            // These six values come from the same prepared strings that were signed, so the sent
            // attributes match the signed text exactly. They must be prepared before
            // serialization.
            if (request.TaxPayerSignatureCodeItemStringData == null)
            {
                // This is a plain Exception, not an EetException, so GetEetMessage reports it as
                // the generic unexpected error. It is thrown before any of the signed attributes
                // are written.
                throw new Exception($"Tax payer signature code item data are not prepared.");
            }

            element.AddAttribute(DatTrzby, request.TaxPayerSignatureCodeItemStringData.SaleDate);
            element.AddAttribute(DicPopl, request.TaxPayerSignatureCodeItemStringData.TaxIdentificationNumber);
            element.AddAttribute(IdPokl, request.TaxPayerSignatureCodeItemStringData.CashRegisterId);
            element.AddAttribute(IdProvoz, request.TaxPayerSignatureCodeItemStringData.BusinessPremisesId);
            element.AddAttribute(PoradCis, request.TaxPayerSignatureCodeItemStringData.ReceiptSerialNumber);
            element.AddAttribute(CelkTrzba, request.TaxPayerSignatureCodeItemStringData.SaleTotalAmount);

            // Unlike the six attributes above, this value is read straight from SaleData and is
            // not among the prepared signed strings.
            element.AddAttribute(DicPoverujiciho, saleData.AppointingTaxPayerTaxIdentificationNumber);
            element.AddOptionalDecimalAttribute(PouzitZboz1, saleData.UsedGoodsSaleWithBasicVatRateTotalAmount);
            element.AddOptionalDecimalAttribute(PouzitZboz2, saleData.UsedGoodsSaleWithFirstReducedVatRateTotalAmount);
            element.AddOptionalDecimalAttribute(PouzitZboz3, saleData.UsedGoodsSaleWithSecondReducedVatRateTotalAmount);
            // The sale mode is always written, as the enum's integer value.
            element.AddAttribute(Rezim, (int)saleData.SaleMode);
            element.AddOptionalDecimalAttribute(UrcenoCerpZuct, saleData.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount);
            element.AddOptionalDecimalAttribute(ZaklDan1, saleData.BasicVatRateTotalTaxBase);
            element.AddOptionalDecimalAttribute(ZaklDan2, saleData.FirstReducedVatRateTotalTaxBase);
            element.AddOptionalDecimalAttribute(ZaklDan3, saleData.SecondReducedVatRateTotalTaxBase);
            element.AddOptionalDecimalAttribute(ZaklNepodlDph, saleData.TaxFreeTaxBaseTotalAmount);
            return element;
        }

        /// <summary>
        /// Writes pkp before bkp inside KontrolniKody. Each holds its code as element text and
        /// describes it through attributes.
        /// </summary>
        private XElement SerializeIntegrityCodes(SaleIntegrityCodes integrityCodes)
        {
            XElement codesElement = new XElement(EetKontrolniKody);
            XElement pkpElement = new XElement(EetPkp);
            // These are fixed algorithm labels. The text must be the base64 signature produced for
            // these settings.
            pkpElement.AddAttribute(Cipher, "RSA2048");
            pkpElement.AddAttribute(Digest, "SHA256");
            pkpElement.AddAttribute(Encoding, "base64");
            pkpElement.Add(new XText(integrityCodes.TaxPayerSignatureCode));

            codesElement.Add(pkpElement);
            XElement bkpElement = new XElement(EetBkp);
            // bkp carries only digest and encoding attributes and no cipher attribute.
            bkpElement.AddAttribute(Digest, "SHA1");
            bkpElement.AddAttribute(Encoding, "base16");
            // The text is the hyphenated hex form produced by GenerateTaxPayerSecurityCode.
            bkpElement.Add(new XText(integrityCodes.TaxPayerSecurityCode));

            codesElement.Add(bkpElement);

            return codesElement;
        }

        /// <summary>
        /// The reference id is "body-" plus Guid.ToString() in its default 8-4-4-4-12 hex form,
        /// which is 5 + 36 = 41 characters. The Header is left empty, so a signature must be added
        /// afterwards with AddSignature on the returned envelope.
        /// </summary>
        public XElement SerializeRequestToSoapEnvelope(SaleRegistrationRequest request)
        {
            XElement eetRequest = SerializeRequest(request);
            XElement soapHeaderElement = CreateSoapHeader();
            // Each envelope gets a fresh wsu:Id, so the body can be referenced by a signature
            // added later.
            XElement soapBodyElement = CreateSoapBody(eetRequest, $"body-{Guid.NewGuid()}");
            return CreateSoapEnvelope(soapHeaderElement, soapBodyElement);
        }

        /// <summary>
        /// AddSignature depends on this element being present in the envelope, even though it is
        /// created empty.
        /// </summary>
        public XElement CreateSoapHeader()
        {
            return new XElement(SoapHeader);
        }

        /// <summary>
        /// referenceId is used as given and is not checked for format or uniqueness. The caller
        /// must make it unique within the document for a signature reference to resolve.
        /// </summary>
        public XElement CreateSoapBody(XElement bodyContent, string referenceId)
        {
            XElement soapBodyElement = new XElement(SoapBody);

            // Declares the wsu prefix on the body, so the Id attribute serializes as wsu:Id.
            soapBodyElement.Add(new XAttribute(XNamespace.Xmlns + "wsu", WsuNamespace.NamespaceName));
            soapBodyElement.Add(new XAttribute(WsuId, referenceId));
            soapBodyElement.Add(bodyContent);

            return soapBodyElement;
        }

        public XElement CreateSoapEnvelope(XElement soapHeaderElement, XElement soapBodyElement)
        {
            XElement soapEnvelopeElement = new XElement(SoapEnvelope, soapHeaderElement, soapBodyElement);
            // Declaring the soap prefix on the root lets the envelope and its Header and Body
            // children serialize with the soap prefix. Header is passed before Body, which keeps
            // the SOAP child order.
            soapEnvelopeElement.Add(new XAttribute(XNamespace.Xmlns + "soap", SoapNamespace.NamespaceName));
            return soapEnvelopeElement;
        }

        /// <summary>
        /// Inserts wsse:Security as the first header child, with mustUnderstand set to 1. The
        /// envelope must already contain a soap:Header. Otherwise Element returns null and the
        /// AddFirst call throws.
        /// </summary>
        public void AddSignature(XElement soapEnvelopeElement, XElement signatureElement)
        {
            XElement securityElement = new XElement(WsseSecurity);
            securityElement.Add(new XAttribute(XNamespace.Xmlns + "wsse", WsseNamespace.NamespaceName));
            // The attribute is in the SOAP envelope namespace, so it appears as
            // soap:mustUnderstand on wsse:Security.
            securityElement.Add(new XAttribute(SoapMustUnderstand, "1"));
            securityElement.Add(signatureElement);
            soapEnvelopeElement.Element(SoapHeader).AddFirst(securityElement);
        }

        /// <summary>
        /// Malformed or empty text makes XDocument.Parse throw XmlException. The exception is not
        /// wrapped, so GetEetMessage would map it to the generic message.
        /// </summary>
        public XDocument ParseResponseXml(string xmlData)
        {
            // Whitespace is preserved, so the parsed document keeps its original text nodes.
            return XDocument.Parse(xmlData, LoadOptions.PreserveWhitespace);
        }

        /// <summary>
        /// Takes the document produced by ParseResponseXml. The result is either a success or an
        /// error response, and both carry warnings.
        /// </summary>
        public SaleRegistrationResponse ParseResponse(XDocument xml)
        {
            // Only the Envelope/Body/Odpoved structure is accepted. Anything else, including a
            // SOAP fault in the body, throws.
            var responseElement = xml.ElementWithPath(SoapEnvelope, SoapBody, EetOdpoved);
            if (responseElement == null)
            {
                // As in SerializeData, a plain Exception is thrown here, which GetEetMessage turns
                // into the generic unexpected error.
                throw new Exception($"Unexpected response XML structure.");
            }

            return ParseResponse(responseElement);
        }

        private SaleRegistrationResponse ParseResponse(XElement responseElement)
        {
            // The presence of Potvrzeni alone decides success. Without it, the error path expects
            // a Chyba element.
            if (responseElement.Element(EetPotvrzeni) == null)
            {
                return ParseErrorResponse(responseElement);
            }

            return ParseSuccessResponse(responseElement);
        }

        /// <summary>
        /// Potvrzeni is known to exist here, but a missing Hlavicka reaches
        /// ParseSuccessResponseHeader as null and throws NullReferenceException.
        /// </summary>
        private SaleRegistrationSuccessResponse ParseSuccessResponse(XElement responseElement)
        {
            var response = new SaleRegistrationSuccessResponse
            {
                IsOk = true,
                Header = ParseSuccessResponseHeader(responseElement.Element(EetHlavicka)),
                Confirmation = ParseConfirmation(responseElement.Element(EetPotvrzeni)),
                Warnings = ParseWarnings(responseElement.Elements(EetVarovani))
            };

            return response;
        }

        /// <summary>
        /// If Odpoved has neither Potvrzeni nor Chyba, ParseError receives null and throws
        /// NullReferenceException. A missing Hlavicka also throws, even though the header
        /// attributes are nullable.
        /// </summary>
        private SaleRegistrationErrorResponse ParseErrorResponse(XElement responseElement)
        {
            var response = new SaleRegistrationErrorResponse
            {
                IsOk = false,
                Header = ParseErrorResponseHeader(responseElement.Element(EetHlavicka)),
                Error = ParseError(responseElement.Element(EetChyba)),
                Warnings = ParseWarnings(responseElement.Elements(EetVarovani))
            };

            return response;
        }

        /// <summary>
        /// The non-nullable casts mean a missing uuid_zpravy or dat_prij throws
        /// ArgumentNullException. A missing bkp only yields null.
        /// </summary>
        private SaleRegistrationSuccessResponseHeader ParseSuccessResponseHeader(XElement headerElement)
        {
            var header = new SaleRegistrationSuccessResponseHeader
            {
                MessageId = (Guid)headerElement.Attribute(UuidZpravy),
                TaxPayerSecurityCode = (string)headerElement.Attribute(Bkp),
                MessageAcceptanceDate = (DateTimeOffset)headerElement.Attribute(DatPrij)
            };

            return header;
        }

        /// <summary>
        /// The nullable casts let a rejection header omit uuid_zpravy, bkp or dat_odmit: each
        /// missing attribute becomes null instead of throwing.
        /// </summary>
        private SaleRegistrationErrorResponseHeader ParseErrorResponseHeader(XElement headerElement)
        {
            var header = new SaleRegistrationErrorResponseHeader
            {
                MessageId = (Guid?)headerElement.Attribute(UuidZpravy),
                TaxPayerSecurityCode = (string)headerElement.Attribute(Bkp),
                MessageRejectionDate = (DateTimeOffset?)headerElement.Attribute(DatOdmit)
            };

            return header;
        }

        /// <summary>
        /// fik becomes null when absent. test follows XmlConvert boolean rules, so "true" or "1"
        /// gives true, "false" or "0" gives false, a missing attribute gives null, and other text
        /// throws FormatException.
        /// </summary>
        private SaleRegistrationConfirmation ParseConfirmation(XElement confirmationElement)
        {
            var confirmation = new SaleRegistrationConfirmation
            {
                FiscalIdentificationCode = (string)confirmationElement.Attribute(Fik),
                IsTesting = (bool?)confirmationElement.Attribute(Test)
            };

            return confirmation;
        }

        /// <summary>
        /// ErrorMessage joins all descendant text of Chyba. Because ParseResponseXml preserves
        /// whitespace, any leading or trailing whitespace in that text is kept.
        /// </summary>
        private SaleRegistrationError ParseError(XElement errorElement)
        {
            // A missing kod attribute throws. A code with no named ErrorType member is kept as its
            // numeric value.
            var error = new SaleRegistrationError
            {
                ErrorCode = (ErrorType)(int)errorElement.Attribute(Kod),
                ErrorMessage = errorElement.Value,
                IsTesting = (bool?)errorElement.Attribute(Test)
            };

            return error;
        }

        /// <summary>
        /// A missing kod_varov makes the int cast throw, and a code with no named WarningType
        /// member is kept as its number. The message keeps whitespace in the same way as the error
        /// text.
        /// </summary>
        private SaleRegistrationWarning ParseWarning(XElement warningElement)
        {
            var warning = new SaleRegistrationWarning
            {
                WarningCode = (WarningType)(int)warningElement.Attribute(KodVarov),
                WarningMessage = warningElement.Value
            };

            return warning;
        }

        private SaleRegistrationWarnings ParseWarnings(IEnumerable<XElement> warningElements)
        {
            // Select is deferred, so warnings are parsed whenever the sequence is enumerated.
            IEnumerable<SaleRegistrationWarning> warnings = warningElements.Select(ParseWarning);
            // Where a bad kod_varov throws depends on when SaleRegistrationWarnings enumerates the
            // sequence. With no Varovani elements, the sequence is simply empty.
            return new SaleRegistrationWarnings(warnings);
        }
    }
}
