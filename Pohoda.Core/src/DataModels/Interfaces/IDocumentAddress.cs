/*
 * Address stored on a document: the names from IAddressName, the IC, ICDPH and DIC strings, the
 * postal fields, and email, phone and mobile contacts.
 */
namespace Pohoda.Core.DataModels.Interfaces
{
    public interface IDocumentAddress : IAddressName
    {
        string IC { get; set; }

        string ICDPH { get; set; }

        string DIC { get; set; }

        string Street { get; set; }

        string ZIP { get; set; }

        string City { get; set; }

        string Country { get; set; }

        string Email { get; set; }

        string Phone { get; set; }

        string MobilePhone { get; set; }
    }
}
