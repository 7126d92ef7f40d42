/*
 * Supplies the two Slovak demo company identities for the Development environment, each pairing a
 * customer id with an IC and a DIC. SkTestCompaniesProvider reuses both IC and DIC pairs under
 * other customer ids.
 */
using System.Collections.Generic;
using Velsara.DependencyInjection;
using static Velsara.DependencyInjection.StwDi;

namespace Velsara.Common.TestCompanies
{
    [Transient(StwApplicationEnvironmentEnum.Development)]
    internal class SkDemoTestCompaniesProvider : TestCompaniesProvider
    {
        internal override List<ICompanyIdentity> Companies
        {
            get
            {
                // The list is built anew on every read, so a caller that modifies the returned
                // list leaves later reads unchanged.
                return new List<ICompanyIdentity>()
                {
                    new TestCompany()
                    {
                        // These IC and customer id pairs are also the ones
                        // GetLicenceVerificationStatusForDemo accepts.
                        PhCustomerId = "999999",
                        IC = "36255789",
                        DIC = "2020765512"
                    },
                    new TestCompany()
                    {
                        PhCustomerId = "777777",
                        IC = "36255984",
                        DIC = "1020589636"
                    },
                };
            }
        }
    }
}
