/*
 * Parse overrides set Data to the parsing command object itself, so callers cast it back to that
 * command type.
 */
namespace Velsara.eKasa.PrintResponses.FiscalPro
{
    internal class FiscalProResponseWithData : FiscalProResponse
    {
        public object Data { get; set; }
    }
}
