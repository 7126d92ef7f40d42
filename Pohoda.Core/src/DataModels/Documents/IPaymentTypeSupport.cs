/*
 * Lets a document optionally reference a payment type by identifier.
 */
using System;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IPaymentTypeSupport
    {
        Guid? PaymentTypeGuid { get; set; }
    }
}
