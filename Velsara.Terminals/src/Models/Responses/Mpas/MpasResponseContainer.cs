/*
 * Response container for M-pas replies with an extra reversal-transaction flag.
 */
namespace Velsara.Terminals.Models.Responses.Mpas
{
    internal class MpasResponseContainer : ResponseContainerBase<MpasTerminalResponseBase>
    {
        public bool IsNeedReversalTransaction { get; set; }
    }
}
