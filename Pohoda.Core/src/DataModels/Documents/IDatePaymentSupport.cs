/*
 * Exposes a nullable payment date for documents that record one.
 */
using System;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IDatePaymentSupport
    {
        DateTime? DatePayment { get; set; }
    }
}
