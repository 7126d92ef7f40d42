/*
 * A child view model for an address that holds the subject's external system data list and a
 * selected entry. It also has an async hook for when the user changes the company name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.ViewModels.DocumentAddresses
{
    public interface IAddressChildDetail : IChildViewModel
    {
        List<SubjectExternalSystemData> SubjectExternalSystemDataList { get; set; }

        SubjectExternalSystemData SelectedSubjectExternalSystemData { get; set; }

        Task UserChangedCompanyName();
    }
}
