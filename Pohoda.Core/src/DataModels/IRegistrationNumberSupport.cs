/*
 * Links an item to a registration number by optional Guid and name, together with the type and
 * quantity.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public interface IRegistrationNumberSupport : IRegistrationNumberTypeSupport
    {
        Guid? RegistrationNumberGuid { get; set; }

        string RegistrationNumberName { get; set; }
    }
}
