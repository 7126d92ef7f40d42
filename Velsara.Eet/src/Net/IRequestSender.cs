/*
 * Sends request text to a URL and returns response text, optionally cancellable.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Velsara.Eet.Net
{
    public interface IRequestSender
    {
        Task<string> Send(string url, string requestData);

        Task<string> Send(string url, string requestData, CancellationToken cancellationToken);
    }
}
