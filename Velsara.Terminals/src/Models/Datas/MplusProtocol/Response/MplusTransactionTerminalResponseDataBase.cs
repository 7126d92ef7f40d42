/*
 * Abstract M+ reply base that adds nothing to MplusTerminalResponseDataBase, so subclasses must
 * still supply UnitedResponseCode.
 */
namespace Velsara.Terminals.Models.Datas.MplusProtocol.Response
{
    internal abstract class MplusTransactionTerminalResponseDataBase : MplusTerminalResponseDataBase
    {
    }
}
