/*
 * Provides no test companies for BetaSk, so IsTestCompany always returns its error result here.
 * SkTestCompaniesProvider appends to this empty list.
 */
using System.Collections.Generic;
using Velsara.DependencyInjection;
using static Velsara.DependencyInjection.StwDi;

namespace Velsara.Common.TestCompanies
{
    [Transient(StwApplicationEnvironmentEnum.BetaSk)]
    public class SkBetaTestCompaniesProvider : TestCompaniesProvider
    {
        internal override List<ICompanyIdentity> Companies => new List<ICompanyIdentity>();
    }
}
