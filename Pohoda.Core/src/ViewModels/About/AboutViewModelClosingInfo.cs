/*
 * Holds the flag placed in the navigation cache after a complete synchronization starts.
 */
namespace Pohoda.Core.ViewModels.About
{
    public class AboutViewModelClosingInfo
    {
        public bool WasCompleteSyncStarted { get; set; }
    }
}
