/*
 * Business partner fields held on the entity itself: an optional partner Guid and the IC, DIC and
 * ICDPH ids. It also carries the company name and name with normalized forms, the address, and
 * phone, email and fax contacts. All are settable strings apart from the Guid.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public interface IBusinessPartnerDetailsSupport
    {
        Guid? BusinessPartnerGuid { get; set; }

        string IC { get; set; }

        string DIC { get; set; }

        string ICDPH { get; set; }

        string CompanyName { get; set; }

        string CompanyNameNormalized { get; set; }

        string CompanyNameOrNameNormalized { get; set; }

        string Name { get; set; }

        string Country { get; set; }

        string City { get; set; }

        string ZIP { get; set; }

        string Street { get; set; }

        string Division { get; set; }

        string MobilePhone { get; set; }

        string Phone { get; set; }

        string Email { get; set; }

        string Fax { get; set; }
    }
}
