/*
 * A flag marking that the user edited the VAT amount.
 */
namespace Pohoda.Core.DataModels
{
    public interface IVatModifiedByUserSupport
    {
        bool IsVatModifiedByUser { get; set; }
    }
}
