/*
 * Carries the printer's return code, which starts at None. ResponseHasError counts only Ok and
 * CardPaymentAccepted as success, so a code still at None also counts as an error.
 */
using Velsara.Common.Extensions;

namespace Velsara.eKasa.PrintResponses.FiscalPro
{
    internal abstract class FiscalProResponseBase : ResponseBase
    {
        public FiscalProReturnCode FiscalProReturnCode { get; set; }

        protected FiscalProResponseBase()
        {
            FiscalProReturnCode = FiscalProReturnCode.None;
        }

        public bool ResponseHasError()
        {
            return FiscalProReturnCode
                .NotIn(FiscalProReturnCode.Ok, FiscalProReturnCode.CardPaymentAccepted);
        }
    }
}
