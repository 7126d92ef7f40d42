/*
 * Resets every business partner field of an IBusinessPartnerDetailsSupport object to null, so one
 * call drops the partner link together with all its name, identification, address and contact
 * data.
 */
namespace Pohoda.Core.DataModels.Extensions
{
    public static class BusinessPartnerDetailsSupportExtensions
    {
        #region  Public methods
        public static void ClearBusinessPartnerInfo(this IBusinessPartnerDetailsSupport businessPartnerDetailsSupport)
        {
            // The partner Guid is cleared along with the descriptive fields. Only the properties
            // listed here are reset, so a partner property added to the interface stays set unless
            // it is added to this list.
            businessPartnerDetailsSupport.BusinessPartnerGuid = null;
            businessPartnerDetailsSupport.City = null;
            businessPartnerDetailsSupport.CompanyName = null;
            // Both normalized name variants are cleared as well, so they cannot hold stale values
            // once CompanyName and Name are null.
            businessPartnerDetailsSupport.CompanyNameNormalized = null;
            businessPartnerDetailsSupport.CompanyNameOrNameNormalized = null;
            businessPartnerDetailsSupport.Country = null;
            businessPartnerDetailsSupport.DIC = null;
            businessPartnerDetailsSupport.ICDPH = null;
            businessPartnerDetailsSupport.Division = null;
            businessPartnerDetailsSupport.Email = null;
            businessPartnerDetailsSupport.Fax = null;
            businessPartnerDetailsSupport.IC = null;
            businessPartnerDetailsSupport.Name = null;
            businessPartnerDetailsSupport.MobilePhone = null;
            businessPartnerDetailsSupport.Phone = null;
            businessPartnerDetailsSupport.Street = null;
            businessPartnerDetailsSupport.ZIP = null;
        }
        #endregion
    }
}
