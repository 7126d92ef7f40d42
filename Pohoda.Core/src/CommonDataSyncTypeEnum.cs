/*
 * Kinds of shared company data that can be synced, with explicit values and None at 0 as the
 * default.
 */
namespace Pohoda.Core
{
    public enum CommonDataSyncTypeEnum
    {
        None = 0,
        CompanySettings = 1,
        CompanyLogo = 2,
        CompanyStamp = 3,
        CompaniesList = 4
    }
}
