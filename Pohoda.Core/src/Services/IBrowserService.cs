/*
 * Attempts to open a given URL in a browser, as a task.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services
{
    public interface IBrowserService
    {
        Task TryOpenBrowser(string url);
    }
}
