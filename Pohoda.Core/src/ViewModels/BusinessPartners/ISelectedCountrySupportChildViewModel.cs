/*
 * Declares one check for whether the selected country is Czech or Slovak.
 */
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.ViewModels.BusinessPartners
{
    public interface ISelectedCountrySupportChildViewModel
    {
        bool IsSelectedCountryCzechOrSlovak();
    }
}
