/*
 * Pairs a check on whether a URL can be navigated to with navigation to that URL.
 */
namespace Pohoda.Core.Services.Dialogs.Html
{
    public interface IDialogNavigationService
    {
        bool CanNavigate(string url);

        void Navigate(string url);
    }
}
