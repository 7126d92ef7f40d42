/*
 * Payment reply that reuses every field and the OK check of the general M+ response base,
 * unchanged.
 */
namespace Velsara.Terminals.Models.Datas.MplusProtocol.Response
{
    internal class MplusPaymentTerminalResponseData : MplusGeneralTerminalResponseDataBase
    {
    }
}
