/*
 * Reversal-by-id reply with exactly the general M+ response fields and the same success rule.
 */
namespace Velsara.Terminals.Models.Datas.MplusProtocol.Response
{
    internal class MplusReversalByIdTerminalResponseData : MplusGeneralTerminalResponseDataBase
    {
    }
}
