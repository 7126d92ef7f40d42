using Velsara.eKasa.Enums;
using Velsara.eKasa.PrintResponses.FiskalPro;


// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Infos 
{
    /// <summary>
    /// Reads document and printer status flags, the blocking document UID and the eKasa error code.
    /// </summary>
    internal class FRSTAT : FiskalProCommandBase
    {
        /// <summary>
        /// Document status
        /// </summary>
        public DocumentStatusEnum DocumentStatus { get; set; }
        
        /// <summary>
        /// indicates whether you need to make print out of zero report
        /// </summary>
        public bool IsPrintZreportNeeded { get; set; }

        /// <summary>
        /// Indicates whether printer is in training mode
        /// </summary>
        public bool IsInTrainingMode { get; set; }

        /// <summary>
        /// Indicates whether printer run out of paper
        /// </summary>
        public bool IsPaperOut { get; set; }

        /// <summary>
        /// UID of blocking document
        /// </summary>
        public string UidBlockingDocument { get; set; }

        /// <summary>
        /// eKasa error code
        /// </summary>
        public int EkasaErrorCode { get; set; }

        /// <summary>
        /// Parse response data for FiskalPro
        /// </summary>
        /// <param name="responseData">Response data for FiskalPro</param>
        /// <returns>Printer return code of printer with data of printer</returns>
        public override FiskalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            var responseWithCode = CheckIfContainsResponseCode(responseData);

            if (responseWithCode != null)
            {
                return responseWithCode;
            }

            // Six newline-separated fields are expected, in the order assigned below.
            var splittedData = SplitResponseData(responseData, 6, '\n');

            DocumentStatus = ConvertResponseDataToDocumentStatusEnum(ConvertResponseValueToInt(splittedData[0]));
            // The three flags must each be exactly 0 or 1, or the whole parse throws.
            IsPrintZreportNeeded = ConvertResponseValueToBool(splittedData[1]);
            IsInTrainingMode = ConvertResponseValueToBool(splittedData[2]);
            IsPaperOut = ConvertResponseValueToBool(splittedData[3]);
            // This field may be empty, and the result is then an empty string.
            UidBlockingDocument = ConvertResponseValueToString(splittedData[4]);
            EkasaErrorCode = ConvertResponseValueToInt(splittedData[5]);

            return new FiskalProResponseWithData() { FiskalProReturnCode = FiskalProReturnCode.Ok, Data = this};
        }

        /// <summary>
        /// Response data convert to document status enumeration
        /// </summary>
        /// <param name="responseData">Response data for convert</param>
        /// <returns>Document status enumeration</returns>
        private DocumentStatusEnum ConvertResponseDataToDocumentStatusEnum(int responseData)
        {
            // Undefined status values map to Unknown.
            if (!System.Enum.IsDefined(typeof(DocumentStatusEnum), responseData))
            {
                return DocumentStatusEnum.Unknown;
            }
            return (DocumentStatusEnum) responseData;
        }
    }
}
