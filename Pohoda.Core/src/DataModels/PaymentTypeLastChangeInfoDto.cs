/*
 * Carries the last-change timestamp for payment types, which may be null.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public class PaymentTypeLastChangeInfoDto
    {
        public DateTimeOffset? PaymentType { get; set; }
    }
}
