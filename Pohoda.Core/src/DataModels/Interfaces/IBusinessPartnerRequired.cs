/*
 * An optional partner identifier plus a read-only company-or-person name.
 */
using System;

namespace Pohoda.Core.DataModels.Interfaces
{
    public interface IBusinessPartnerRequired
    {
        Guid? BusinessPartnerGuid { get; set; }

        string CompanyNameOrName { get; }
    }
}
