/*
 * Returns a progress indicator handler, with an optional message that defaults to null.
 */
using Pohoda.Core.Helpers;

namespace Pohoda.Core.ViewModels
{
    public interface IProgressIndicatorViewModel
    {
        ViewModelProgressIndicatorHandler DoWithProgressIndicator(string message = null);
    }
}
