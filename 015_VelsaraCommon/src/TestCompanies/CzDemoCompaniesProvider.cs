using Velsara.DependencyInjection;
using static Velsara.DependencyInjection.AlredorDi;

namespace Velsara.Common.TestCompanies
{
    /// <summary>
    /// Adds nothing. It returns the same two companies as CzDemoTestCompaniesProvider.
    /// </summary>
    [Transient(AlredorApplicationEnvironmentEnum.AlredorCzDemo)]
    internal class CzDemoCompaniesProvider : CzDemoTestCompaniesProvider
    {
    }
}
