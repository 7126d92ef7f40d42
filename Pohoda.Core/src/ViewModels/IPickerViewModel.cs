/*
 * Declares the single command that confirms a picker.
 */
using System.Windows.Input;

namespace Pohoda.Core.ViewModels
{
    public interface IPickerViewModel
    {
        ICommand ConfirmCommand { get; }
    }
}
