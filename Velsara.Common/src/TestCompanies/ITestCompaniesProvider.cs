/*
 * Contract for classifying a TestCompany. One call returns a licence verification status wrapped
 * in an operation result, and two return the status directly for beta and for demo.
 */
using Velsara.Common.Licencing.Models;
using Velsara.Common.Util;

namespace Velsara.Common.TestCompanies
{
    public interface ITestCompaniesProvider
    {
        CommonOperationResult<LicenceVerificationStatus> IsTestCompany(TestCompany testCompany);
        LicenceVerificationStatus GetLicenceVerificationStatusForBeta(TestCompany testCompany);
        LicenceVerificationStatus GetLicenceVerificationStatusForDemo(TestCompany testCompany);
    }
}
