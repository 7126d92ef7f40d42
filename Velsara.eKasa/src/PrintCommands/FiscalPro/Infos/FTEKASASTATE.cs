/*
 * Parses the module state reply, seven fields separated by backslashes, into this command's
 * properties and returns the command itself as the response Data. The certificate day count and
 * the expiry date may be empty and then become null, while the other numeric fields must be
 * present.
 */
using Velsara.eKasa.PrintResponses.FiscalPro;
using System;
using Velsara.eKasa.DataModels.Enums;

namespace Velsara.eKasa.PrintCommands.FiscalPro.Infos
{
    /// <summary>
    /// Získání informací ze zařízení.
    /// </summary>
    internal class FTEKASASTATE : FiscalProCommandBase
    {
        //ESTATTYPE - Informace o stavu modulu
        public EkasaModuleStatusEnum EkasaModuleStatusType { get; set; }
        //Počet dní do vypršení platnosti certifikátu
        public int? NumberDaysUntilCertificateExpire { get; set; }
        //Datum expirace certifikátu
        public DateTime? CertificateExpirationDate { get; set; }
        //DIC – DIČ v certifikátu
        public string CompanyTin { get; set; }
        //Indikuje, jestli server je v režimu portable.
        public bool IsPortable { get; set; }
        //Počet offline účtenek
        public int QuantityOfflineDocument { get; set; }
        //Počet dostupných bloků, které jsou v paměti volné bez jakékoliv nutnosti čištění.
        public int QuantityFreeMemoryBlock { get; set; }

        /// <summary>
        /// Properties keep their defaults, such as a null CompanyTin, until ParseFiscalProResponse
        /// fills them.
        /// </summary>
        public FTEKASASTATE()
        {
        }

        public override FiscalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            var errorResponse = CheckIfContainsResponseCode(responseData);
            if (errorResponse != null)
            {
                return errorResponse;
            }

            // Backslash, not newline, divides the fields here, and exactly seven are required.
            var responseValues = SplitResponseData(responseData, 7, 7, '\\');

            // Status numbers that EkasaModuleStatusEnum does not define map to Unknown instead of
            // throwing.
            EkasaModuleStatusType = ConvertResponseDataToEkasaModuleStatusType(ConvertResponseValueToInt(responseValues[0]));
            NumberDaysUntilCertificateExpire = ConvertResponseValueToNullableInt(responseValues[1]);
            // An eight-character value is read as yyyyMMdd; values of other lengths go through
            // parsing that depends on the current culture.
            CertificateExpirationDate = ConvertResponseValueToNullableDate(responseValues[2]);
            CompanyTin = ConvertResponseValueToString(responseValues[3]);
            IsPortable = ConvertResponseValueToIsPortable(responseValues[4]);
            // Both counts must be non-empty integers, otherwise ErrorEmptyResponse or
            // ErrorConvertResponseData is thrown.
            QuantityOfflineDocument = ConvertResponseValueToInt(responseValues[5]);
            QuantityFreeMemoryBlock = ConvertResponseValueToInt(responseValues[6]);

            return new FiscalProResponseWithData
            {
                FiscalProReturnCode = FiscalProReturnCode.Ok,
                Data = this
            };
        }

        private EkasaModuleStatusEnum ConvertResponseDataToEkasaModuleStatusType(int responseValue)
        {
            return Enum.IsDefined(typeof(EkasaModuleStatusEnum), responseValue)
                ? (EkasaModuleStatusEnum)responseValue
                : EkasaModuleStatusEnum.Unknown;
        }

        /// <summary>
        /// Only the exact, case-sensitive text PORTABLE gives true; portable, an empty field or
        /// anything else gives false.
        /// </summary>
        private bool ConvertResponseValueToIsPortable(string responseValue)
        {
            return responseValue == "PORTABLE";
        }
    }
}
