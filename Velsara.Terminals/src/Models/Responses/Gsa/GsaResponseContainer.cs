/*
 * Response container for G-sa replies with an extra reversal-transaction flag.
 */
namespace Velsara.Terminals.Models.Responses.Gsa
{
    internal class GsaResponseContainer : ResponseContainerBase<GsaTerminalResponseBase>
    {
        public bool IsNeedReversalTransaction { get; set; }
    }
}
