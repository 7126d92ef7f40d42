/*
 * Adds an optional expiration date to a registration number link.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public interface IRegistrationNumberWithExpirationSupport : IRegistrationNumberSupport, IRegistrationNumberTypeSupport
    {
        DateTime? ExpirationDate { get; set; }
    }
}
