using Velsara.DependencyInjection;
using static Velsara.DependencyInjection.StwDi;

namespace Velsara.Common.TestCompanies
{
    /// <summary>
    /// Same company list as CzBetaTestCompaniesProvider.
    /// </summary>
    [Transient(StwApplicationEnvironmentEnum.AlredorCzTest)]
    internal class CzTestCompaniesProvider : CzBetaTestCompaniesProvider
    {
    }
}
