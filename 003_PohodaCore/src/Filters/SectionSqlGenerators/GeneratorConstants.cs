using Pohoda.Core.DataModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    /// <summary>
    /// Column names of the tables that the filter section generators query.
    /// </summary>
    public static class GeneratorConstants
    {
        public static class BusinessPartnerTable
        {
            public static class Columns
            {
                public const string ActivityGuid = nameof(BusinessPartner.ActivityGuid);
                public const string CentreGuid = nameof(BusinessPartner.CentreGuid);
                public const string City = nameof(BusinessPartner.City);
                public const string CompanyName = nameof(BusinessPartner.CompanyName);
                public const string Contract = nameof(BusinessPartner.Contract);
                public const string IC = nameof(BusinessPartner.IC);
                public const string IsCustomer = nameof(BusinessPartner.IsCustomer);
                public const string IsSupplier = nameof(BusinessPartner.IsSupplier);
                public const string Number = nameof(BusinessPartner.Number);
                public const string Street = nameof(BusinessPartner.Street);
                public const string ZIP = nameof(BusinessPartner.ZIP);
            }
        }
    }
}
