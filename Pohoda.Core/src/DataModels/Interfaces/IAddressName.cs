/*
 * Pairs a company name with a person name for an address.
 */
namespace Pohoda.Core.DataModels.Interfaces
{
    public interface IAddressName
    {
        string CompanyName { get; set; }

        string Name { get; set; }
    }
}
