/*
 * Empty common base type for view model initialization parameters.
 */
namespace Pohoda.Core.ViewModels.InitParameters
{
    public abstract class ViewModelInitParameterBase
    {
    }
}
