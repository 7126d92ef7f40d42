/*
 * Common navigation parameter object for detail screens. It is a bag of settable flags and
 * identifiers, plus a static slot for handing an object to the next screen. Two defaults differ
 * from the type defaults: the constructor sets DisplayedTabIndex to -1, and Editable starts as
 * true.
 */
using System;
using Pohoda.Core.ViewModels.InitParameters;

namespace Pohoda.Core.ViewModels.Messaging
{
    public class NavigationParentItemDetail : DetailViewModelInitParameterBase
    {
        public NavigationParentItemDetail()
        {
            DisplayedTabIndex = -1;
        }

		public bool Editable { get; set; } = true;
        public bool IsInEditMode { get; set; }
        public Guid? BusinessPartnerGuid { get; set; }
        public Guid CurrencyGuid { get; set; }
        public string BusinessPartnerCountryCode { get; set; }
		public bool IsOpenedFromLiquidation { get; set; }
		public bool IsStartupAgenda { get; set; }
		public bool IsItemTemplateQuantityCheckEnabled { get; set; }
		public bool IsOpenedAfterTransfer { get; set; }
		public bool IsOpeningFromTemplate { get; set; }
		public bool ReloadNumericalSerie { get; set; }
		public bool IsExchangeRateFixed { get; set; }
		public bool IsCompanyBeingOpened { get; set; }
		public bool SingleItemSelectionMode { get; set; }
		public decimal OriginalItemQuantity { get; set; }
		public Guid OriginalItemId { get; set; }
		public bool IsDocumentVariableSymbolSetFromBusinessPartner { get; set; }
		public string DocumentTypeAssemblyQualifiedName { get; set; }
		public bool IsOpenedFromErrorCloning { get; set; }
		public bool IsOpenedFromEetAgenda { get; set; }
		public bool ShouldCheckEetCertificate { get; set; }
	}

    public static class NavigationStaticCache
    {
        /// <summary>
        /// A single process-wide slot. Each store overwrites the previous value, and nothing here
        /// clears it.
        /// </summary>
        public static object CachedObject { get; set; }
    }
}
