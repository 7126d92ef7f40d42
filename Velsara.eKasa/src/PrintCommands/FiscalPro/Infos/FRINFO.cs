/*
 * Parses the printer's information reply into this command's properties: a serial number, five
 * payment type names, five VAT values, a fiscal application status, an application version and an
 * optional payment-application flag. These arrive as thirteen or fourteen newline-separated
 * fields. The parsed command object itself is returned as the response Data, so parsing with the
 * same instance again overwrites its earlier values.
 */
using System;
using Velsara.eKasa.Enums;
using Velsara.eKasa.PrintResponses.FiscalPro;

namespace Velsara.eKasa.PrintCommands.FiscalPro.Infos
{
    internal class FRINFO : FiscalProCommandBase
    {
        //UID 
        public string PrinterSerialNumber { get; set; }
        //SHR 
        public string PaymentTypeName1 { get; set; }
        //SRR 
        public string PaymentTypeName2 { get; set; }
        //NAR 
        public string PaymentTypeName3 { get; set; }
        //SRON 
        public string PaymentTypeName4 { get; set; }
        //NAV 
        public string PaymentTypeName5 { get; set; }
        //VATEXR 
        public decimal VatValue1 { get; set; }
        //VATEXR 
        public decimal VatValue2 { get; set; }
        //VATEXR 
        public decimal VatValue3 { get; set; }
        //VATEXR 
        public decimal VatValue4 { get; set; }
        //VATEXR 
        public decimal VatValue5 { get; set; }
        //FISSTS 
        public FiscalApplicationStatusEnum FiscalApplicationStatus { get; set; }
        //APPVER 
        public string ApplicationVersion { get; set; }
        //ISPA		Status platební aplikace (instrukce FPAYA, FPAYB, FPAYC, FPAYD, FPAYE, FPAYI, FPAYR) je-li vrácená hodnota 1, pak je platební aplikace aktivní.
        public bool IsPaymentApplicationActive { get; set; }

        /// <summary>
        /// A one-character reply is a return code and is passed back without touching any property.
        /// </summary>
        public override FiscalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            var errorResponse = CheckIfContainsResponseCode(responseData);
            if (errorResponse != null)
            {
                return errorResponse;
            }

            // Thirteen fields are the minimum and the fourteenth is optional; any other count
            // throws ErrorParseResponse.
            var responseValues = SplitResponseData(responseData, 13, 14);

            PrinterSerialNumber = ConvertResponseValueToString(responseValues[0]);
            PaymentTypeName1 = ConvertResponseValueToString(responseValues[1]);
            PaymentTypeName2 = ConvertResponseValueToString(responseValues[2]);
            PaymentTypeName3 = ConvertResponseValueToString(responseValues[3]);
            PaymentTypeName4 = ConvertResponseValueToString(responseValues[4]);
            PaymentTypeName5 = ConvertResponseValueToString(responseValues[5]);
            // Each VAT field must be a non-empty number, and an empty one throws
            // ErrorEmptyResponse. This differs from the name fields above, which may be empty.
            VatValue1 = ConvertResponseValueToDecimal(responseValues[6]);
            VatValue2 = ConvertResponseValueToDecimal(responseValues[7]);
            VatValue3 = ConvertResponseValueToDecimal(responseValues[8]);
            VatValue4 = ConvertResponseValueToDecimal(responseValues[9]);
            VatValue5 = ConvertResponseValueToDecimal(responseValues[10]);
            // A number outside FiscalApplicationStatusEnum maps to Unknown instead of failing, but
            // a field that is not a number still throws.
            FiscalApplicationStatus = ConvertResponseDataToFiscalApplicationStatusEnum(ConvertResponseValueToInt(responseValues[11]));
            ApplicationVersion = ConvertResponseValueToString(responseValues[12]);
            // When the fourteenth field is present it must be 0 or 1; any other value throws
            // ErrorConvertResponseData.
            IsPaymentApplicationActive = responseValues.Length == 14
                ? ConvertResponseValueToBool(responseValues[13])
                : true; //pokud je parametr useven, je vždy platební aplikace aktivní

            // Ok is set explicitly because this reply carried data, not a return code.
            return new FiscalProResponseWithData
            {
                FiscalProReturnCode = FiscalProReturnCode.Ok,
                Data = this
            };
        }

        private FiscalApplicationStatusEnum ConvertResponseDataToFiscalApplicationStatusEnum(int responseData)
        {
            return Enum.IsDefined(typeof(FiscalApplicationStatusEnum), responseData)
                ? (FiscalApplicationStatusEnum)responseData
                : FiscalApplicationStatusEnum.Unknown;
        }
    }
}
