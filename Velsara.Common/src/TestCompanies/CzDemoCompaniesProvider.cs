/*
 * Empty subclass tagged Transient for Development that adds nothing to its base class
 * CzDemoTestCompaniesProvider.
 */
using Velsara.DependencyInjection;
using static Velsara.DependencyInjection.StwDi;

namespace Velsara.Common.TestCompanies
{
    [Transient(StwApplicationEnvironmentEnum.Development)]
    internal class CzDemoCompaniesProvider : CzDemoTestCompaniesProvider
    {
    }
}
