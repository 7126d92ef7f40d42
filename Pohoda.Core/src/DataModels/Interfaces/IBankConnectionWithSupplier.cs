/*
 * Holds the supplier's account number and bank code as strings.
 */
namespace Pohoda.Core.DataModels.Interfaces
{
    public interface IBankConnectionWithSupplier
    {        
        string SupplierAccountNumber { get; set; }

        string SupplierBankCode { get; set; }
    }
}
