/*
 * Adds street, city, ZIP and country strings to the company and person name.
 */
namespace Pohoda.Core.DataModels.Interfaces
{
    public interface IBusinessPartnerAddress : IAddressName
    {
        string Street { get; set; }

        string City { get; set; }
        
        string ZIP { get; set; }

        string Country { get; set; }
    }
}
