/*
 * Looks up Slovak companies by identification number or company name through the SkAutoformService
 * singleton and maps at most five results to SubjectExternalSystemData. Failures return null. An
 * empty result alerts the user only when no company name was given, and an exception is logged and
 * then alerted. Tax IDs are not checked here.
 */
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.SkAutoformService;
using Pohoda.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Slovak)]
    public class BusinessPartnerExternalDataSkService : IBusinessPartnerExternalDataService
    {
        private const int NumberOfMaximumResults = 5;

        public async Task<List<SubjectExternalSystemData>> GetSubjectExternalSystemDataList(string ic, string companyName)
        {
            try
            {
                var searchResults = await SkAutoformService.SkAutoformService.GetInstance().QueryInfoAboutCompany(ic, companyName).ConfigureAwait(false);
                // Null, empty, or a list whose first element is null all count as no result.
                if (searchResults?.Any() != true || searchResults[0] == null)
                {
                    // When a company name was given, an empty result returns null without any
                    // alert.
                    if (string.IsNullOrWhiteSpace(companyName) == true)
                    {
                        await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(SharedStrings.AresNotFound);
                    }
                }
                else
                {
                    return GetSubjectExternalSystemDataListFromSkAutoformDto(searchResults);
                }
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, nameof(BusinessPartnerExternalDataSkService) + "." + nameof(GetSubjectExternalSystemDataList)));
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(SharedStrings.AresError);
            }
            return null;
        }

        public bool IsValidTaxId(string taxId)
        {
            // Accepts every input, including null and empty strings.
            return true;
        }

        #region Private methods

        private List<SubjectExternalSystemData> GetSubjectExternalSystemDataListFromSkAutoformDto(List<SkAutoformDto> skAutoformDtos)
        {
            if (skAutoformDtos == null)
            {
                return null;
            }

            var externalSystemDataList = new List<SubjectExternalSystemData>();
            foreach (var skAutoformDto in skAutoformDtos)
            {
                // Fields are copied one to one, including the DTO's own Id.
                externalSystemDataList.Add(new SubjectExternalSystemData
                {
                    Id = skAutoformDto.Id,
                    Cin = skAutoformDto.Cin,
                    Tin = skAutoformDto.Tin,
                    Vatin = skAutoformDto.Vatin,
                    Name = skAutoformDto.Name,
                    Street = skAutoformDto.Street,
                    StreetNumber = skAutoformDto.StreetNumber,
                    PostalCode = skAutoformDto.PostalCode,
                    Municipality = skAutoformDto.Municipality,
                });
                // The count is checked after adding, so the loop stops right after the fifth item
                // and the remaining results are dropped.
                if (externalSystemDataList.Count >= NumberOfMaximumResults)
                {
                    break;
                }
            }

            return externalSystemDataList;
        }
        #endregion
    }
}
