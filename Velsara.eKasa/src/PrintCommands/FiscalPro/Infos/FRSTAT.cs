/*
 * Parses the printer's status reply, which must be exactly six newline-separated fields, into this
 * command's properties and returns the command itself as the response Data.
 */
using System;
using Velsara.eKasa.Enums;
using Velsara.eKasa.PrintResponses.FiscalPro;

namespace Velsara.eKasa.PrintCommands.FiscalPro.Infos
{
    internal class FRSTAT : FiscalProCommandBase
    {
        //DFRSTA 
        public DocumentStatusEnum DocumentStatus { get; set; }
        //PZNEED 
        public bool IsPrintZreportNeeded { get; set; }
        //TRAIN 
        public bool IsInTrainingMode { get; set; }
        //ISNOPAPER 
        public bool IsPaperOut { get; set; }
        //UIDURECPT 
        public string UidBlockingDocument { get; set; }
        //STOP 
        public int EkasaErrorCode { get; set; }

        public override FiscalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            // A single-character reply is a return code and leaves the properties unchanged.
            var errorResponse = CheckIfContainsResponseCode(responseData);
            if (errorResponse != null)
            {
                return errorResponse;
            }

            // Exactly six fields are required, so five or seven throw ErrorParseResponse.
            var responseValues = SplitResponseData(responseData, 6, 6);

            // Status numbers that the enum does not define become Unknown.
            DocumentStatus = ConvertResponseDataToDocumentStatusEnum(ConvertResponseValueToInt(responseValues[0]));
            // The three flags accept only 0 or 1; any other number throws
            // ErrorConvertResponseData.
            IsPrintZreportNeeded = ConvertResponseValueToBool(responseValues[1]);
            IsInTrainingMode = ConvertResponseValueToBool(responseValues[2]);
            IsPaperOut = ConvertResponseValueToBool(responseValues[3]);
            // The blocking document UID may be empty, since the string converter rejects only
            // null.
            UidBlockingDocument = ConvertResponseValueToString(responseValues[4]);
            // The error code must be a non-empty integer.
            EkasaErrorCode = ConvertResponseValueToInt(responseValues[5]);

            return new FiscalProResponseWithData
            {
                FiscalProReturnCode = FiscalProReturnCode.Ok,
                Data = this
            };
        }

        private DocumentStatusEnum ConvertResponseDataToDocumentStatusEnum(int responseData)
        {
            return Enum.IsDefined(typeof(DocumentStatusEnum), responseData)
                ? (DocumentStatusEnum)responseData
                : DocumentStatusEnum.Unknown;
        }
    }
}
