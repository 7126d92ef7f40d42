/*
 * Decides whether two company identities match by comparing PhCustomerId, DIC and IC in turn with
 * case-sensitive ordinal comparison, stopping at the first field that differs.
 */
using System;

namespace Velsara.Common.TestCompanies
{
    internal static class CompanyIdentityExtensions
    {
        /// <summary>
        /// A null other identity gives false, but the receiver itself must be non-null. When both
        /// sides have null in a field, string.Equals counts that field as equal.
        /// </summary>
        internal static bool AreCompanyIdentitiesEqual(this ICompanyIdentity companyIdentity, ICompanyIdentity otherCompanyIdentity)
        {
            if (otherCompanyIdentity == null)
            {
                return false;
            }

            if (!string.Equals(otherCompanyIdentity.PhCustomerId, companyIdentity.PhCustomerId, StringComparison.Ordinal))
            {
                return false;
            }

            if (!string.Equals(otherCompanyIdentity.DIC, companyIdentity.DIC, StringComparison.Ordinal))
            {
                return false;
            }

            return string.Equals(otherCompanyIdentity.IC, companyIdentity.IC, StringComparison.Ordinal);
        }
    }
}
