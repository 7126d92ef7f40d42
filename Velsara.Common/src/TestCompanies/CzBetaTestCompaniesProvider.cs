/*
 * Supplies the fixed list of company identities that the base class's IsTestCompany accepts in the
 * BetaCz environment. CzTestCompaniesProvider inherits the same list unchanged.
 */
using System.Collections.Generic;
using Velsara.DependencyInjection;
using static Velsara.DependencyInjection.StwDi;

namespace Velsara.Common.TestCompanies
{
    /// <summary>
    /// Tagged Transient for BetaCz. CzTestCompaniesProvider derives from this class, so any edit to
    /// this list also changes the TestCz list.
    /// </summary>
    [Transient(StwApplicationEnvironmentEnum.BetaCz)]
    internal class CzBetaTestCompaniesProvider : TestCompaniesProvider
    {
        internal override List<ICompanyIdentity> Companies
        {
            get
            {
                // A new list is built on every read, so one caller changing the returned list has
                // no effect on later reads.
                return new List<ICompanyIdentity>()
                {
                    new TestCompany()
                    {
                        // IsTestCompany matches every entry exactly on all three fields, including
                        // the entries below marked as wrong combinations. An entry with a null
                        // PhCustomerId matches only an input whose PhCustomerId is also null. For
                        // example, 999999 with 12345678 and CZ00000019 matches this first entry.
                        PhCustomerId = "999999",
                        IC = "12345678",
                        DIC = "CZ00000019"
                    },
                    new TestCompany()
                    {
                        PhCustomerId = "888888",
                        IC = "98765432",
                        DIC = "CZ1212121218"
                    },
                    // wrong combinations:
                    new TestCompany()
                    {
                        PhCustomerId = null,
                        IC = "12345678",
                        DIC = "CZ1212121218"
                    },
                    new TestCompany()
                    {
                        PhCustomerId = "999999",
                        IC = "12345678",
                        DIC = "CZ12345678"
                    },
                    new TestCompany()
                    {
                        PhCustomerId = null,
                        IC = "12345678",
                        DIC = "CZ00000019"
                    },
                    new TestCompany()
                    {
                        PhCustomerId = null,
                        IC = "98765432",
                        DIC = "CZ1212121218"
                    },
                    new TestCompany()
                    {
                        PhCustomerId = null,
                        IC = "12345678",
                        DIC = "CZ12345678"
                    }
                };
            }
        }
    }
}
