/*
 * Gives derived packet services a settable list of command strings that starts empty.
 */
using System.Collections.Generic;

namespace Velsara.eKasa.Services
{
    internal abstract class PacketServiceBase
    {
        public List<string> CommandList { get; set; } = new List<string>();

    }

}
