using System;
using Velsara.eKasa.PrintResponses.FiskalPro;


// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Infos 
{
    /// <summary>
    /// Reads journal number, fiscal day, date, eKasa number, OKP and UID of a document.
    /// </summary>
    internal class FTDOCINFO : FiskalProCommandBase
    {
        /// <summary>
        /// Document number in journal
        /// </summary>
        public int JournalDocumentNumber { get; set; }

        /// <summary>
        /// number of day when document was created
        /// </summary>
        public int FiscalDayNumber { get; set; }

        /// <summary>
        /// Document creating date
        /// </summary>
        public DateTime FiscalDate { get; set; }

        /// <summary>
        /// Ekasa sequence number
        /// </summary>
        public int EkasaDocumentNumber { get; set; }

        /// <summary>
        /// OKP of the issued document
        /// </summary>
        public string DocumentOkp { get; set; }

        /// <summary>
        /// return UID document
        /// </summary>
        public string DocumentUid { get; set; }

        public FTDOCINFO()
        {
            // Empty strings, so reading these before a successful parse never gives null.
            DocumentOkp = string.Empty;
            DocumentUid = string.Empty;
        }

        public override FiskalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            var responseWithCode = CheckIfContainsResponseCode(responseData);

            if (responseWithCode != null)
            {
                return responseWithCode;
            }

            // Six newline-separated fields are expected, in the order assigned below.
            var splittedData = SplitResponseData(responseData, 6, '\n');

            JournalDocumentNumber = ConvertResponseValueToInt(splittedData[0]);
            FiscalDayNumber = ConvertResponseValueToInt(splittedData[1]);
            // The date field must be present. An empty field throws, unlike FTEKASASTATE's
            // nullable date.
            FiscalDate = ConvertResponseValueToDate(splittedData[2]);
            EkasaDocumentNumber = ConvertResponseValueToInt(splittedData[3]);
            DocumentOkp = ConvertResponseValueToString(splittedData[4]);
            DocumentUid = ConvertResponseValueToString(splittedData[5]);

            return new FiskalProResponseWithData() { FiskalProReturnCode = FiskalProReturnCode.Ok, Data = this};
        }
    }
}
