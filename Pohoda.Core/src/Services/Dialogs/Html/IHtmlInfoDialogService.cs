/*
 * Offers one asynchronous call that shows the HTML info dialog if needed.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs.Html
{
    public interface IHtmlInfoDialogService
    {
        Task ShowDialogIfNeeded();
    }
}
