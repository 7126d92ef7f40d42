/*
 * Builds the TestSk company list by taking the list from SkBetaTestCompaniesProvider, which is
 * empty, and appending two fixed identities.
 */
using System.Collections.Generic;
using Velsara.DependencyInjection;
using static Velsara.DependencyInjection.StwDi;

namespace Velsara.Common.TestCompanies
{
    [Transient(StwApplicationEnvironmentEnum.TestSk)]
    public class SkTestCompaniesProvider : SkBetaTestCompaniesProvider
    {
        internal override List<ICompanyIdentity> Companies
        {
            get
            {
                // base.Companies returns a new list on each read, so appending to it here does not
                // change what SkBetaTestCompaniesProvider itself returns.
                var companies = base.Companies;
                companies.AddRange(new List<ICompanyIdentity>()
                {
                    new TestCompany()
                    {
                        PhCustomerId = "777777",
                        IC = "36255789",
                        DIC = "2020765512"
                    },
                    new TestCompany()
                    {
                        PhCustomerId = "666666",
                        IC = "36255984",
                        DIC = "1020589636"
                    },
                });
                return companies;
            }
        }
    }
}
