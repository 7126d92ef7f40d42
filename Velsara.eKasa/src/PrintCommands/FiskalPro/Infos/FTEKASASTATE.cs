using System;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.PrintResponses.FiskalPro;


// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Infos 
{
    /// <summary>
    /// Reads eKasa module state, certificate expiry, TIN, portability, offline count and free
    /// memory.
    /// </summary>
    internal class FTEKASASTATE : FiskalProCommandBase
    {
        /// <summary>
        /// Ekasa module status
        /// </summary>
        public EkasaModuleStatusEnum EkasaModuleStatusType { get; set; }

        /// <summary>
        /// Number of days until certificate for ekasa module expire
        /// </summary>
        public int? NumberDaysUntilCertificateExpire { get; set; }

        /// <summary>
        /// Certificate expiration date for ekasa module
        /// </summary>
        public DateTime? CertificateExpirationDate { get; set; }

        /// <summary>
        /// Company TIN number
        /// </summary>
        public string CompanyTin { get; set; }

        /// <summary>
        /// Indicates whether cash register is portable
        /// </summary>
        public bool IsPortable { get; set; }

        /// <summary>
        /// Quantity of offline documents
        /// </summary>
        public int QuantityOfflineDocument { get; set; }

        /// <summary>
        /// Quantity of free memory block
        /// </summary>
        public int QuantityFreeMemoryBlock { get; set; }

        public override FiskalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            var responseWithCode = CheckIfContainsResponseCode(responseData);

            if (responseWithCode != null)
            {
                return responseWithCode;
            }

            // This reply is split on backslash rather than newline and must have exactly 7 fields.
            var splitData = SplitResponseData(responseData, 7, '\\');

            EkasaModuleStatusType = ConvertResponseDataToEkasaModuleStatusType(ConvertResponseValueToInt(splitData[0]));
            // The days and date fields may be empty and then become null.
            NumberDaysUntilCertificateExpire = ConvertResponseValueToNullableInt(splitData[1]);
            CertificateExpirationDate = ConvertResponseValueToNullableDate(splitData[2]);
            CompanyTin = ConvertResponseValueToString(splitData[3]);
            // Only the exact, case-sensitive text "PORTABLE" gives true; anything else, empty
            // included, gives false.
            IsPortable = ConvertResponseValueToIsPortable(splitData[4]);
            QuantityOfflineDocument = ConvertResponseValueToInt(splitData[5]);
            QuantityFreeMemoryBlock = ConvertResponseValueToInt(splitData[6]);

            return new FiskalProResponseWithData() { FiskalProReturnCode = FiskalProReturnCode.Ok, Data = this};
        }

        /// <summary>
        /// Convert response data to ekasa module status type
        /// </summary>
        /// <param name="responseValue">Response data</param>
        /// <returns>Ekasa module status type</returns>
        private EkasaModuleStatusEnum ConvertResponseDataToEkasaModuleStatusType(int responseValue)
        {
            // Undefined module status values map to Unknown.
            if (!System.Enum.IsDefined(typeof(EkasaModuleStatusEnum), responseValue))
            {
                return EkasaModuleStatusEnum.Unknown;
            }
            return (EkasaModuleStatusEnum) responseValue;
        }

        private bool ConvertResponseValueToIsPortable(string responseValue)
        {
            return responseValue == "PORTABLE";
        }
    }
}
