using System;
using Velsara.Common.Constants.Enums;

namespace Velsara.Common.Interfaces
{
    /// <summary>
    /// A printed document item with its registration number, expiration and warranty.
    /// </summary>
    public interface IPrintableRegistrationNumberDocumentItem
    {
        string Note { get; set; }

        RegistrationNumberEnum RegistrationNumberEnum { get; set; }

        string RegistrationNumberName { get; set; }

        DateTime? ExpirationDate { get; set; }

        int? WarrantyLength { get; set; }

        WarrantyUnitEnum WarrantyUnit { get; set; }
    }
}
