/*
 * Supplier details printed on documents: an address with a separate street number, tax and company
 * identifiers, contacts, and logo and stamp images.
 */
namespace Velsara.Pdf.Model
{
    public class SupplierModel
    {
        public string Street { get; set; }

        public string StreetNumber { get; set; }

        /// <summary>
        /// Logo and Stamp carry bytes with their ImageType and, as reference types, may be null.
        /// </summary>
        public ImageSupport Logo { get; set; }

        public ImageSupport Stamp { get; set; }

        public string CompanyName { get; set; }

        public string ZIP { get; set; }

        public string City { get; set; }

        public string DIC { get; set; }
        public string IC { get; set; }
        public string ICDPH { get; set; }
        public string Phone { get; set; }
        public string MobilePhone { get; set; }
        public string Email { get; set; }
        public string Web { get; set; }
    }
}
