/*
 * Deletes business partners and names the partner in the confirmation dialog by its company name
 * or name.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Services.DeleteEntity
{
   public class BusinessPartnerDeleteService : EntityDeleteServiceBase<BusinessPartner>
   {
      protected override string DeletedEntityDescription => Entity.CompanyNameOrName;
   }
}
