using Ares.PCL;
using FluentResults;
using System;
using System.Threading;
using System.Threading.Tasks;
using Velsara.AresClient.Model;

namespace Velsara.AresClient.Services
{
    /// <summary>
    /// Reads a subject from the business register through <see cref="AresService"/> (its address is
    /// <see cref="AresService.BasicDataUrl"/>).
    /// </summary>
    public class AresClient
    {
        public const string NotFoundMessage = "Not found!";

        private readonly AresService aresService = new AresService();

        /// <summary>
        /// Fails with <see cref="NotFoundMessage"/> when the register knows no subject of this
        /// number; other failures (no answer, an empty answer) are thrown.
        /// </summary>
        public async Task<IResult<AresContactInfo>> GetSubjectInfoByIdentificationNumber(string identificationNumber, CancellationToken cancellationToken)
        {
            AresBasicResponse response;
            try
            {
                response = await aresService.AresCompanyByIC_Basic(identificationNumber).WaitAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (CompanyNotExistingException)
            {
                return Result.Fail<AresContactInfo>(NotFoundMessage);
            }

            return Result.Ok(new AresContactInfo
            {
                TaxId = response.IC,
                VatId = response.DIC,
                BusinessName = response.Obchodni_firma,
                StreetName = response.Nazev_ulice,
                HouseNumber = int.TryParse(response.Cislo_domovni, out var houseNumber) ? houseNumber : (int?)null,
                OrientationNumber = response.Cislo_orientacni,
                Zip = response.PSC,
                City = response.Nazev_obce,
            });
        }
    }
}
