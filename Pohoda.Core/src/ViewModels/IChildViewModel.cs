/*
 * A child view model contract with one async step that loads additional data.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels
{
    public interface IChildViewModel
    {
        Task LoadAdditionalData();
    }
}
