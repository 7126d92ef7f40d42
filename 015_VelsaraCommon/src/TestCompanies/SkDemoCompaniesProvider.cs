using Velsara.DependencyInjection;
using static Velsara.DependencyInjection.AlredorDi;

namespace Velsara.Common.TestCompanies
{
    /// <summary>
    /// Adds nothing. It returns the same two companies as SkDemoTestCompaniesProvider.
    /// </summary>
    [Transient(AlredorApplicationEnvironmentEnum.AlredorSkDemo)]
    internal class SkDemoCompaniesProvider : SkDemoTestCompaniesProvider
    {
    }
}
