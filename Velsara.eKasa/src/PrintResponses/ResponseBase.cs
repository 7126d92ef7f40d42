/*
 * Empty abstract root of the response types, from which FiscalProResponseBase derives.
 */
namespace Velsara.eKasa.PrintResponses
{
    internal abstract class ResponseBase
    {
    }
}
