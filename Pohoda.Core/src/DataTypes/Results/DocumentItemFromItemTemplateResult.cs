/*
 * Document item built from an item template, plus a flag telling whether its VAT rate was changed.
 */
namespace Pohoda.Core.DataTypes.Results
{
    using Pohoda.Core.DataModels;

    public class DocumentItemFromItemTemplateResult<TDocumentItem> where TDocumentItem : DocumentItem, new()
    {
        public TDocumentItem DocumentItem { get; set; }

        public bool WasVatRateChanged { get; set; }
    }
}
