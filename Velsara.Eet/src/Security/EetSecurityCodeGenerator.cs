/*
 * Builds the two receipt codes: a signature code made by signing a pipe-joined UTF-8 string of six
 * sale fields and encoding the signature as Base64, and a security code made by hashing that
 * signature's bytes and writing the digest as dash-separated hex groups. Signing goes through the
 * injected ISigner and hashing through IHashGenerator. GenerateTaxPayerSecurityCode expects the
 * Base64 output of GenerateTaxPayerSignatureCode as its input.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Velsara.Common.Util;
using Velsara.Eet.Clients;
using Velsara.Eet.Models;

namespace Velsara.Eet.Security
{
    public class EetSecurityCodeGenerator
    {
        ISigner signer;
        IHashGenerator hashGenerator;

        private EetConfiguration EetConfiguration { get; set; }

        public EetSecurityCodeGenerator(ISigner signer, EetConfiguration eetConfiguration, IHashGenerator hashGenerator)
        {
            this.signer = signer;
            this.hashGenerator = hashGenerator;
            EetConfiguration = eetConfiguration;
        }

        public TaxPayerSignatureCodeResult GenerateTaxPayerSignatureCode(TaxPayerSignatureCodeItemStringData saleData)
        {
            string plainText = GenerateTaxPayerSignatureCodePlainText(saleData);
            return GenerateTaxPayerSignatureCode(plainText);
        }

        /// <summary>
        /// Returns the Base64 signature together with diagnostic copies of the input: the plain
        /// text, plus its UTF-8 bytes and the raw signature as BitConverter hex with dashes, e.g.
        /// "41-42".
        /// </summary>
        public TaxPayerSignatureCodeResult GenerateTaxPayerSignatureCode(string plainText)
        {
            (byte[] plainTextBytes, byte[] signature) data = GenerateSignatureFromPlainText(plainText);

            byte[] plainTextBytes = data.plainTextBytes;
            byte[] signature = data.signature;

            string taxPayerSignatureCode = Convert.ToBase64String(signature);

            TaxPayerSignatureCodeDiagnosticData diagnosticData = new TaxPayerSignatureCodeDiagnosticData()
            {
                PlainText = plainText,
                PlainTextHexadecimalString = BitConverter.ToString(plainTextBytes),
                TaxPayerSignatureCodeHexadecimalString = BitConverter.ToString(signature)
            };

            return new TaxPayerSignatureCodeResult
            {
                TaxPayerSignatureCode = taxPayerSignatureCode,
                DiagnosticData = diagnosticData
            };
        }

        /// <summary>
        /// The field order is fixed and is part of the signed input, so reordering changes every
        /// signature; string.Join writes a null field as empty, e.g. fields A to F give
        /// "A|B|C|D|E|F".
        /// </summary>
        private string GenerateTaxPayerSignatureCodePlainText(TaxPayerSignatureCodeItemStringData taxPayerSignatureCodeItemStringData)
        {
            IEnumerable<string> fields = Enumerables.Create(
                taxPayerSignatureCodeItemStringData.TaxIdentificationNumber,
                taxPayerSignatureCodeItemStringData.BusinessPremisesId,
                taxPayerSignatureCodeItemStringData.CashRegisterId,
                taxPayerSignatureCodeItemStringData.ReceiptSerialNumber,
                taxPayerSignatureCodeItemStringData.SaleDate,
                taxPayerSignatureCodeItemStringData.SaleTotalAmount);

            return string.Join("|", fields);
        }


        private (byte[] plainTextBytes, byte[] signature) GenerateSignatureFromPlainText(string plainText)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            var signature = signer.SignData(plainTextBytes);
            return (plainTextBytes, signature);
        }

        public string GenerateTaxPayerSecurityCode(string taxPayerSignatureCode)
        {
            // Throws FormatException if the input is not valid Base64.
            var signatureBytes = Convert.FromBase64String(taxPayerSignatureCode);

            
            // BitConverter gives uppercase byte pairs split by dashes, and removing them leaves
            // plain hex: 40 characters for a 20-byte digest.
            string hashString = BitConverter.ToString(hashGenerator.GenerateSha1(signatureBytes)).Replace("-", "");
            
            List<string> parts = new List<string>(5);
            // Cuts the hex into 8-character groups, so 40 characters give five groups; the hex
            // length must be a multiple of 8 for Substring to stay in range.
            for (int i = 0; i < hashString.Length; i += 8)
            {
                parts.Add(hashString.Substring(i, 8));
            }

            return String.Join("-", parts);
        }
    }
}
