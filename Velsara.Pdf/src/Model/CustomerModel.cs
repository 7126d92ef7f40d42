/*
 * Holds customer billing data plus an optional separate delivery address, with a flag and a
 * derived check that decide which address is shown.
 */
namespace Velsara.Pdf.Model
{
    public class CustomerModel
    {
        public string IC { get; set; }
        public string DIC { get; set; }
        public string ICDPH { get; set; }
        public string CompanyName { get; set; }
        public string Division { get; set; }
        public string Name { get; set; }
        public string Street { get; set; }
        public string ZIP { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string MobilePhone { get; set; }
        public string Country { get; set; }

        public string DeliveryCompanyName { get; set; }
        public string DeliveryDivision { get; set; }
        public string DeliveryName { get; set; }
        public string DeliveryStreet { get; set; }
        public string DeliveryZIP { get; set; }
        public string DeliveryCity { get; set; }
        public string DeliveryCountry { get; set; }

        public bool ShowOnlyCustomerMainAddress { get; set; }

        /// <summary>
        /// True when either the delivery company name or the delivery name is non-empty. The other
        /// delivery fields are not checked, so a delivery street or city alone does not make the
        /// address settable.
        /// </summary>
        public bool IsSetableDeliveryAddress => !string.IsNullOrEmpty(this.DeliveryCompanyName) || !string.IsNullOrEmpty(this.DeliveryName);
    }
}
