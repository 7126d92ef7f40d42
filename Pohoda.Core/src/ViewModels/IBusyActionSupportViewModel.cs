/*
 * Exposes a settable busy-action flag together with a loading text.
 */
namespace Pohoda.Core.ViewModels
{
    public interface IBusyActionSupportViewModel
    {
        bool IsBusyActionRunning { get; set; }

        string LoadingText { get; set; }
    }
}
