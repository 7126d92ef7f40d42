/*
 * Adds a string payment type beside the inherited optional payment type identifier.
 */
#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface ILegacyPaymentTypeSupport :
        IPaymentTypeSupport
    {
        string PaymentType { get; set; }
    }
}
