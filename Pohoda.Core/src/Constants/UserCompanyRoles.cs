/*
 * Lowercase role strings for a user's relation to a company.
 */
namespace Pohoda.Core.Constants
{
    public static class UserCompanyRoles
    {
        public const string Owner = "owner";
        public const string Host = "host";
    }
}
