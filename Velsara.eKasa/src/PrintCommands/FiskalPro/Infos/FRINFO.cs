using Velsara.eKasa.Enums;
using Velsara.eKasa.PrintResponses.FiskalPro;

// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Infos
{
    /// <summary>
    /// Reads printer info: serial number, five payment names, five VAT rates, application status
    /// and version.
    /// </summary>
    internal class FRINFO : FiskalProCommandBase
    {
        /// <summary>
        /// Printer serial number
        /// </summary>
        public string PrinterSerialNumber { get; set; }

        /// <summary>
        /// Payment type name 1
        /// </summary>
        public string PaymentTypeName1 { get; set; }
        
        /// <summary>
        /// Payment type name 2
        /// </summary>
        public string PaymentTypeName2 { get; set; }

        /// <summary>
        /// Payment type name 3
        /// </summary>
        public string PaymentTypeName3 { get; set; }

        /// <summary>
        /// Payment type name 4
        /// </summary>
        public string PaymentTypeName4 { get; set; }

        /// <summary>
        /// Payment type name 5
        /// </summary>
        public string PaymentTypeName5 { get; set; }

        /// <summary>
        /// VAT rate 1
        /// </summary>
        public decimal VatValue1 { get; set; }

        /// <summary>
        /// VAT rate 2
        /// </summary>
        public decimal VatValue2 { get; set; }

        /// <summary>
        /// VAT rate 3
        /// </summary>
        public decimal VatValue3 { get; set; }

        /// <summary>
        /// VAT rate 4
        /// </summary>
        public decimal VatValue4 { get; set; }

        /// <summary>
        /// VAT rate 5
        /// </summary>
        public decimal VatValue5 { get; set; }

        /// <summary>
        /// Fiscal application status
        /// </summary>
        public FiscalApplicationStatusEnum FiscalApplicationStatus { get; set; }

        /// <summary>
        /// Fiscal application version
        /// </summary>
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Parse response data for FiskalPro
        /// </summary>
        /// <param name="responseData">Response data for FiskalPro</param>
        /// <returns>Printer return code</returns>
        public override FiskalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            var responseWithCode = CheckIfContainsResponseCode(responseData);

            if (responseWithCode != null)
            {
                return responseWithCode;
            }

            // Exactly 13 newline-separated fields are required, in the order assigned below. Any
            // other count throws.
            var splittedData = SplitResponseData(responseData, 13, '\n');

            PrinterSerialNumber = ConvertResponseValueToString(splittedData[0]);
            PaymentTypeName1 = ConvertResponseValueToString(splittedData[1]);
            PaymentTypeName2 = ConvertResponseValueToString(splittedData[2]);
            PaymentTypeName3 = ConvertResponseValueToString(splittedData[3]);
            PaymentTypeName4 = ConvertResponseValueToString(splittedData[4]);
            PaymentTypeName5 = ConvertResponseValueToString(splittedData[5]);
            // An empty VAT field throws here; it does not become zero.
            VatValue1 = ConvertResponseValueToDecimal(splittedData[6]);
            VatValue2 = ConvertResponseValueToDecimal(splittedData[7]);
            VatValue3 = ConvertResponseValueToDecimal(splittedData[8]);
            VatValue4 = ConvertResponseValueToDecimal(splittedData[9]);
            VatValue5 = ConvertResponseValueToDecimal(splittedData[10]);
            // The status number must be an integer. Values not in the enum map to Unknown rather
            // than throwing.
            FiscalApplicationStatus = ConvertResponseDataToFiscalApplicationStatusEnum(ConvertResponseValueToInt(splittedData[11]));
            ApplicationVersion = ConvertResponseValueToString(splittedData[12]);

            return new FiskalProResponseWithData() { FiskalProReturnCode = FiskalProReturnCode.Ok, Data = this };
        }

        /// <summary>
        /// Response data convert to fiscal application status enumeration
        /// </summary>
        /// <param name="responseData">Response data for convert</param>
        /// <returns>Fiscal application status enumeration</returns>
        private FiscalApplicationStatusEnum ConvertResponseDataToFiscalApplicationStatusEnum(int responseData)
        {
            // Undefined values are mapped to Unknown instead of throwing, unlike return codes.
            if (!System.Enum.IsDefined(typeof(FiscalApplicationStatusEnum), responseData))
            {
                return FiscalApplicationStatusEnum.Unknown;
            }
            return (FiscalApplicationStatusEnum) responseData;
        }
    }
}
