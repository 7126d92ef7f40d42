/*
 * Specializes the generic response container for Mplus responses, adding no members.
 */
using Velsara.Terminals.Models;
using Velsara.Terminals.Models.Responses;
using Velsara.Terminals.Models.Responses.Mplus;

namespace Velsara.Terminals.Models.Responses.Mplus
{
    internal class MplusResponseContainer : ResponseContainerBase<MplusTerminalResponseBase>
    {
    }
}
