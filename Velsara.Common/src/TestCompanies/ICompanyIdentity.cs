/*
 * Exposes a company's identifiers: a customer id string plus its IC and DIC values.
 */
namespace Velsara.Common.TestCompanies
{
    public interface ICompanyIdentity
    {
        /// <summary>
        ///     Returns customerId like: '12345678||||||'.
        /// </summary>
        string PhCustomerId { get; }

        string IC { get; }

        string DIC { get; }
    }
}
