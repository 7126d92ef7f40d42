using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Util;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Továrna na DocumentAddress (a její atributy) a další třídy, které slouží pro aplikování DocumentAddress na dokumenty.
    /// </summary>
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class DocumentAddressFactory
    {
        /// <summary>
        /// Vytvoří a vrátí prázdný DocumentAddress. 
        /// Na novém DocumentAddress je nastavena zem "CZ", ostatní hodnoty nezapsány.
        /// </summary>
        public DocumentAddress Create()
        {
            // Only the country gets a default, other fields stay unset.
            return new DocumentAddress()
            {
                Country = "CZ"
            };
        }

        /// <summary>
        /// Vytvoří DocumentAddress na základě dokumentu.
        /// </summary>
        /// <param name="document">Dokument, ze kterého se čerpají všechny atributy pro vytvoření DocumentAddress.</param>
        /// <returns>Nově vytvořený DocumentAddress.</returns>
        public DocumentAddress CreateDocumentAddress(IDocument document)
        {
            // The delivery address is always created, even when every delivery field on the
            // document is empty, so callers get a non-null DeliveryAddress. The document must not
            // be null.
            return new DocumentAddress()
            {
                IC = document.IC,
                DIC = document.DIC,
                ICDPH = document.ICDPH,
                CompanyName = document.CompanyName,
                Name = document.Name,
                Division = document.Division,
                Street = document.Street,
                ZIP = document.ZIP,
                City = document.City,
                Country = document.Country,
                Email = document.Email,
                Phone = document.Phone,
                MobilePhone = document.MobilePhone,
                DeliveryAddress = new DocumentDeliveryAddress()
                {
                    City = document.DeliveryCity,
                    CompanyName = document.DeliveryCompanyName,
                    Name = document.DeliveryName,
                    Street = document.DeliveryStreet,
                    ZIP = document.DeliveryZIP,
                    Phone = document.DeliveryPhone,
                    Email = document.DeliveryEmail,
                    Country = document.DeliveryCountry
                }
            };
        }
    }

}
