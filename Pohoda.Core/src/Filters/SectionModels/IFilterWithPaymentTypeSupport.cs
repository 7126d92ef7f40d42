/*
 * Exposes an optional payment type ID on a filter; null means none is set.
 */
using System;

namespace Pohoda.Core.Filters.SectionModels
{
    public interface IFilterWithPaymentTypeSupport
    {
        Guid? PaymentTypeId { get; set; }
    }
}
