using System;
using Velsara.Common.Extensions;
using Velsara.eKasa.PrintResponses.FiscalPro;

namespace Velsara.eKasa.PrintCommands.FiscalPro.Infos
{
    /// <summary>
    /// Sends the document Guid and reads the OKP and UID separated by a backslash.
    /// </summary>
    internal class FTEKASAGETOKPF : FiscalProCommandBase
    {
        public Guid DocumentId { get; set; }
        //OKP je typu string. Je vypočten pro libovolný dokument po jeho zániku. Probíhá-li zpracování jeho ukončením, pak vrátí string prázdný.
        public string DocumentOkp { get; set; }
        //UID je typu string. Je vypočten pro libovolný dokument po jeho zániku.Probíhá-li zpracování jeho ukončením, pak vrátí string prázdný.
        public string DocumentUid { get; set; }

        public FTEKASAGETOKPF()
        {
            // Starts empty so the values stay non-null when the reply carries no data.
            DocumentOkp = string.Empty;
            DocumentUid = string.Empty;
        }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertGuidToString(DocumentId);
        }

        public override FiscalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            var errorResponse = CheckIfContainsResponseCode(responseData);
            if (errorResponse != null)
            {
                // VatConflict is turned into Ok with null Data, so callers must handle null Data
                // here.
                if (errorResponse.FiscalProReturnCode.In(FiscalProReturnCode.VatConflict))
                {
                    return new FiscalProResponseWithData
                    {
                        FiscalProReturnCode = FiscalProReturnCode.Ok,
                        Data = null
                    };
                }

                return errorResponse;
            }

            // This reply separates values with a backslash, not a newline.
            var responseValues = SplitResponseData(responseData, 2, 2, '\\');

            DocumentOkp = ConvertResponseValueToString(responseValues[0]);
            DocumentUid = ConvertResponseValueToString(responseValues[1]);

            return new FiscalProResponseWithData
            {
                FiscalProReturnCode = FiscalProReturnCode.Ok,
                Data = this
            };
        }
    }
}
