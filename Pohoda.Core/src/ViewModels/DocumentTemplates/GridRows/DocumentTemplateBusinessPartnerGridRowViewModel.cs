/*
 * Grid row wrapping a DocumentTemplateBusinessPartner. It holds two settable display names that
 * notify only on a real change, plus a variable-symbol label computed from the wrapped data.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.ViewModels.DocumentTemplates.GridRows
{
    public class DocumentTemplateBusinessPartnerGridRowViewModel : EntityGridRowViewModelBase<DocumentTemplateBusinessPartner>
    {
        private string companyName;

        private string deliveryAddressCompanyName;

        public string CompanyName
        {
            // Null is returned as an empty string here, whereas DeliveryAddressCompanyName returns
            // null as it is.
            get => companyName ?? string.Empty;
            set
            {
                if (companyName == value)
                {
                    return;
                }

                companyName = value;
                RaisePropertyChanged(() => CompanyName);
            }
        }

        public string DeliveryAddressCompanyName
        {
            get => deliveryAddressCompanyName;
            set
            {
                if (deliveryAddressCompanyName == value)
                {
                    return;
                }

                deliveryAddressCompanyName = value;
                RaisePropertyChanged(() => DeliveryAddressCompanyName);
            }
        }

        /// <summary>
        /// Shortcut text, a space, then Data.VariableSymbol. It is recomputed on every read and
        /// raises no change notification. A null symbol leaves the text ending in the space.
        /// </summary>
        public string VariableSymbolWithShortcut => $"{SharedStrings.VariableSymbolShortcut} {Data.VariableSymbol}";

        public DocumentTemplateBusinessPartnerGridRowViewModel(DocumentTemplateBusinessPartner documentTemplateBusinessPartner) : base(documentTemplateBusinessPartner) { }
    }
}
