/*
 * Empty abstract layer between MessageBase and the message data classes.
 */
namespace Velsara.Terminals.Models.Datas.EcrProtocol
{
    internal abstract class MessageDataBase : MessageBase
    {
    }
}
