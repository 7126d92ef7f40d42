/*
 * A plain company identity with settable customer ID, IC, DIC and decisive year.
 */
using System.ComponentModel.DataAnnotations;

namespace Velsara.Common.TestCompanies
{
    public class TestCompany : ICompanyIdentity
    {
        public TestCompany()
        {
        }

        public string PhCustomerId { get; set; }
        public string IC { get; set; }
        public string DIC { get; set; }
        public int DecisiveYear { get; set; }
    }
}
