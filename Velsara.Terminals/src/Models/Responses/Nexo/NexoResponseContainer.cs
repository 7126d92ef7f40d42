/*
 * Specializes the generic response container for Nexo responses, adding no members.
 */
using Velsara.Terminals.Models.Responses;

namespace Velsara.Terminals.Models.Responses.Nexo
{
    internal class NexoResponseContainer : ResponseContainerBase<NexoTerminalResponse>
    {
    }
}
