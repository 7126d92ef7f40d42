/*
 * Looks up a Czech company by identification number through the ARES client and maps the answer
 * into a one-element list of SubjectExternalSystemData. It also validates such numbers with a
 * mod-11 checksum. Lookup failures are not thrown: a not-found or invalid answer, or any
 * exception, shows an alert and returns null. The client is created on first access and then
 * reused.
 */
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Velsara.AresClient.Model;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
    public class BusinessPartnerExternalDataCzService : IBusinessPartnerExternalDataService
    {
        private const string ErrorMessageNotFound = "Not found!";
        private Velsara.AresClient.Services.AresClient aresClient;
        public Velsara.AresClient.Services.AresClient AresClient => aresClient ?? (aresClient = new Velsara.AresClient.Services.AresClient());

        public async Task<List<SubjectExternalSystemData>> GetSubjectExternalSystemDataList(string ic, string companyName)
        {
            try
            {
                var resultAres = await AresClient.GetSubjectInfoByIdentificationNumber(ic, CancellationToken.None).ConfigureAwait(false);

                // Counts as not found when ARES reports the "Not found!" error or when the value
                // is missing or not marked valid. Only the positive case reaches the mapping,
                // which reads Value without null checks.
                if (resultAres.Errors.Any(x => x.Message.Equals(ErrorMessageNotFound)) || resultAres.Value?.IsValid != true)
                {
                    await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(SharedStrings.AresNotFound);
                }
                else
                {
                    return GetSubjectExternalSystemDataListFromAresBasicResponse(resultAres);
                }
            }
            catch (Exception)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(SharedStrings.AresError);
            }
            return null;
        }

        public bool IsValidTaxId(string taxId)
        {
            if (string.IsNullOrEmpty(taxId) || taxId.Length != 8 || !long.TryParse(taxId, out _))
            {
                return false;
            }

            var sum = 0;
            // The first seven digits are weighted 8 down to 2. For "12345679":
            // 1·8+2·7+3·6+4·5+5·4+6·3+7·2 = 112, and 112 % 11 = 2. The last digit must then be 11
            // − 2 = 9, so it is valid.
            for (var i = 0; i < 7; i++)
            {
                sum += (taxId[i] - '0') * (8 - i);
            }

            var mod11 = sum % 11;
            var checkNumber = taxId[7] - '0';

            // Remainders 0 and 1 would give check values 11 and 10, which are not digits, so they
            // map to 1 and 0 instead. A remainder of 0 with any other last digit falls through and
            // fails below.
            switch (mod11)
            {
                case 0 when checkNumber == 1:
                case 1 when checkNumber == 0:
                case 10 when checkNumber == 1:
                    return true;
            }

            return checkNumber == 11 - mod11;
        }

        #region Private methods

        private List<SubjectExternalSystemData> GetSubjectExternalSystemDataListFromAresBasicResponse(FluentResults.IResult<AresContactInfo> aresContactInfoResult)
        {
            var externalSystemDataList = new List<SubjectExternalSystemData>();
            // Joins the house and orientation numbers with a slash and drops blank parts, e.g.
            // "123/4a", or just "123" when there is no orientation number.
            var streetNumber = Enumerables.Create(
                    aresContactInfoResult.Value.HouseNumber.ToString(),
                    aresContactInfoResult.Value.OrientationNumber)
                .WhereNotNullOrWhitespace()
                .JoinStringsWith("/");

            externalSystemDataList.Add(new SubjectExternalSystemData
            {
                Id = Guid.NewGuid().ToString(),
                Cin = aresContactInfoResult.Value.TaxId,
                Tin = aresContactInfoResult.Value.VatId,
                Vatin = string.Empty,
                Name = aresContactInfoResult.Value.BusinessName,
                Street = aresContactInfoResult.Value.StreetName,
                StreetNumber = streetNumber,
                PostalCode = aresContactInfoResult.Value.Zip,
                Municipality = aresContactInfoResult.Value.City,
            });

            return externalSystemDataList;
        }
        #endregion
    }
}
