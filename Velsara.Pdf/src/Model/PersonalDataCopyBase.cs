/*
 * Fields of a personal data copy: the person's identity and contact data, the data manager's
 * identity, the protection officer, and free note and notice texts. All are plain strings with no
 * checks, so null and empty values pass through as given.
 */
namespace Velsara.Pdf.Model
{
    public class PersonalDataCopyBase
    {
        public string CompanyName { get; set; }

        public string Division { get; set; }

        public string Name { get; set; }

        public string Street { get; set; }

        public string ZIP { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string IC { get; set; }

        public string DIC { get; set; }

        public string ICDPH { get; set; }

        public string Phone { get; set; }

        public string MobilePhone { get; set; }

        public string Email { get; set; }

        public string Web { get; set; }

        public string DataProtectionOfficer { get; set; }

        public string DataManagerCompanyName { get; set; }

        public string DataManagerName { get; set; }

        public string DataManagerIC { get; set; }

        public string Note { get; set; }

        public string Notice { get; set; }
    }
}
