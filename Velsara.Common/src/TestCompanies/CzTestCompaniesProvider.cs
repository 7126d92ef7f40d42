/*
 * Empty subclass tagged Transient for TestCz that reuses the CzBeta list, wrong-combination
 * entries included.
 */
using Velsara.DependencyInjection;
using static Velsara.DependencyInjection.StwDi;

namespace Velsara.Common.TestCompanies
{
    [Transient(StwApplicationEnvironmentEnum.TestCz)]
    internal class CzTestCompaniesProvider : CzBetaTestCompaniesProvider
    {
    }
}
