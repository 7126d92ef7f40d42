/*
 * Checks EET certificate validity dates and informs the user asynchronously; one overload takes
 * certificate details explicitly.
 */
using Velsara.Eet.Models;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.EetCertificateChecker
{
    public interface IEetCertificateChecker
    {
        Task CheckEetCertificateExpirationAndInformUser(bool shouldShowOpenSettingsChoice);
        Task CheckEetCertificateExpirationAndInformUser(bool shouldShowOpenSettingsChoice, CertificateInfo certificateInfo);
        /// <summary>
        /// Returns a validity class for the given date range directly, without a Task.
        /// </summary>
        EetCertificateValidityEnum CheckEetCertificateExpiration(DateTime validFromDate, DateTime validToDate);
    }
}
