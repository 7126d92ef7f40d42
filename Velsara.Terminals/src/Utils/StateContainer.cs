/*
 * Abstract base pairing a UdpClient with a TaskCompletionSource created per instance, so each
 * derived container carries its own completion signal.
 */
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Velsara.Terminals.Utils
{
    internal abstract class StateContainer
    {
        internal UdpClient Client { get; }

        internal TaskCompletionSource<object> TaskCompletionSource { get; }

        internal StateContainer(UdpClient client)
        {
            Client = client;
            TaskCompletionSource = new TaskCompletionSource<object>();
        }
    }
}
