using Pohoda.Core.DataModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Services
{
    public interface IBusinessPartnerExternalDataService
    {
        /// <summary>
        /// Allows to fetch external system data. Filtering rules are directed by the A.Res API
        /// </summary>
        /// <param name="ic">the IC</param>
        /// <param name="companyName">name of the company</param>
        /// <returns>data or throw</returns>
        Task<List<SubjectExternalSystemData>> GetSubjectExternalSystemDataList(string ic, string companyName);

        /// <summary>
        /// Checks the tax id format locally, without the external query above.
        /// </summary>
        bool IsValidTaxId(string taxId);
    }
}
