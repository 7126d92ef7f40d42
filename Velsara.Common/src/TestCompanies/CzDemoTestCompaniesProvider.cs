/*
 * Provides two company identities for the Development environment, each a single PhCustomerId, IC
 * and DIC combination. IsTestCompany in the base class checks inputs against this list, and
 * CzDemoCompaniesProvider inherits it.
 */
using System.Collections.Generic;
using Velsara.DependencyInjection;
using static Velsara.DependencyInjection.StwDi;

namespace Velsara.Common.TestCompanies
{
    [Transient(StwApplicationEnvironmentEnum.Development)]
    internal class CzDemoTestCompaniesProvider : TestCompaniesProvider
    {
        internal override List<ICompanyIdentity> Companies
        {
            get
            {
                // Returns a fresh list on every read, so callers may modify it freely.
                return new List<ICompanyIdentity>()
                {
                    new TestCompany()
                    {
                        PhCustomerId = "999999",
                        IC = "12345678",
                        DIC = "CZ12345678"
                    },
                    new TestCompany()
                    {
                        PhCustomerId = "888888",
                        IC = "87654321",
                        DIC = "CZ87654321"
                    }
                };
            }
        }
    }
}
