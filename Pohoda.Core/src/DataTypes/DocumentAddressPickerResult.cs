/*
 * Pairs a selected business partner with a document address.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.DataTypes
{
    public class DocumentAddressPickerResult
    {
        public BusinessPartner BusinessPartner { get; set; }

        public DocumentAddress DocumentAddress { get; set; }
    }
}
