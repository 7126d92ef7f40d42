/*
 * An internal contract for a view model with a settable Title.
 */
namespace Pohoda.Core.ViewModels
{
    internal interface ITitleViewModel
    {
        string Title { get; set; }
    }
}
