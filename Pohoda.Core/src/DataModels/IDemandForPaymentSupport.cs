/*
 * Lets an entity reference a demand for payment by Guid; null means none.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public interface IDemandForPaymentSupport
    {
        Guid? DemandForPaymentGuid { get; set; }
    }
}
