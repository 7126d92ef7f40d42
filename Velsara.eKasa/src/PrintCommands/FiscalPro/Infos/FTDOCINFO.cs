using System;
using Velsara.eKasa.PrintResponses.FiscalPro;

namespace Velsara.eKasa.PrintCommands.FiscalPro.Infos
{
    /// <summary>
    /// Reply is exactly six newline-separated values.
    /// </summary>
    internal class FTDOCINFO : FiscalProCommandBase
    {
        //IDDOC - Číslo záznamu v jurnálu(počítáno od zapnutí daného jurnálu), nemusí odpovídat číslu na dokumentu, bude navíc odpovídat v několika jurnálech. (číslo počítadla JREC)
        public int JournalDocumentNumber { get; set; }
        //FDAYNO - Fiskální den, kdy byl dokument zakázán, v době zákázání mohl být Z report již proveden a fiskální den se neshoduje s datem posledního uzavření.
        public int FiscalDayNumber { get; set; }
        //FDAY - Datum zakázání dokumentu v aktivním jurnálu
        public DateTime FiscalDate { get; set; }
        //FREC – efektivní číslo dokumentu, které je přidělováno elektronicky systémem pouze v režimu fišek. V ostatních režimech je 0.
        public int EkasaDocumentNumber { get; set; }
        //OKPF – efektivní identifikační kód provozovny v režimu fišky, v ostatních režimech “”.
        public string DocumentOkp { get; set; }
        //UIDF  - efektivní identifikátor účtenky v režimu fišky, v ostatních režimech ””.
        public string DocumentUid { get; set; }

        public FTDOCINFO()
        {
            // Starts empty so the values are never null before a parse.
            DocumentOkp = string.Empty;
            DocumentUid = string.Empty;
        }

        public override FiscalProResponseWithData ParseFiscalProResponse(string responseData)
        {
            // A one-character reply is a return code and is returned unparsed.
            var errorResponse = CheckIfContainsResponseCode(responseData);
            if (errorResponse != null)
            {
                return errorResponse;
            }

            var responseValues = SplitResponseData(responseData, 6, 6);

            JournalDocumentNumber = ConvertResponseValueToInt(responseValues[0]);
            FiscalDayNumber = ConvertResponseValueToInt(responseValues[1]);
            // The date must be present; an empty value throws, unlike the nullable parse.
            FiscalDate = ConvertResponseValueToDate(responseValues[2]);
            // Holds 0 for the values outside the receipt mode, per the field comment above.
            EkasaDocumentNumber = ConvertResponseValueToInt(responseValues[3]);
            DocumentOkp = ConvertResponseValueToString(responseValues[4]);
            DocumentUid = ConvertResponseValueToString(responseValues[5]);

            return new FiscalProResponseWithData
            {
                FiscalProReturnCode = FiscalProReturnCode.Ok,
                Data = this
            };
        }
    }
}
