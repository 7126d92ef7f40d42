using Velsara.DependencyInjection;
using static Velsara.DependencyInjection.AlredorDi;

namespace Velsara.Common.TestCompanies
{
    /// <summary>
    /// Same company list as CzBetaTestCompaniesProvider.
    /// </summary>
    [Transient(AlredorApplicationEnvironmentEnum.AlredorCzTest)]
    internal class CzTestCompaniesProvider : CzBetaTestCompaniesProvider
    {
    }
}
