namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    /// <summary>
    /// Column names of the tables that the filter section generators query (those of
    /// <c>BusinessPartner</c> for its table).
    /// </summary>
    public static class GeneratorConstants
    {
        public static class BusinessPartnerTable
        {
            public static class Columns
            {
                public const string ActivityGuid = "ActivityGuid";
                public const string CentreGuid = "CentreGuid";
                public const string City = "City";
                public const string CompanyName = "CompanyName";
                public const string Contract = "Contract";
                public const string IC = "IC";
                public const string IsCustomer = "IsCustomer";
                public const string IsSupplier = "IsSupplier";
                public const string Number = "Number";
                public const string Street = "Street";
                public const string ZIP = "ZIP";
            }
        }
    }
}
