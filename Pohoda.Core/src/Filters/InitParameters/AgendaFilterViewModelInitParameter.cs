/*
 * Carries no data; it gives agenda filter view models their own initialization parameter type.
 */
using Pohoda.Core.ViewModels.InitParameters;

namespace Pohoda.Core.Filters.InitParameters
{
    public class AgendaFilterViewModelInitParameter : ViewModelInitParameterBase
    {
    }
}
