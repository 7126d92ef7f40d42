/*
 * Declares one member that clears the current filter model.
 */
namespace Pohoda.Core.ViewModels
{
    public interface IFilterableViewModel
    {
        void ClearCurrentFilterModel();
    }
}
