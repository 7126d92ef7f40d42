/*
 * Empty abstract layer between FiscalProResponseBase and FiscalProResponseWithData that adds no
 * members.
 */
namespace Velsara.eKasa.PrintResponses.FiscalPro
{
    internal abstract class FiscalProResponse : FiscalProResponseBase
    {
    }
}
