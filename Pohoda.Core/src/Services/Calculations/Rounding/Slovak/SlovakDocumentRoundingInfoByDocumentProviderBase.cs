/*
 * Decides which document and VAT rounding a Slovak document may use, and which one is chosen
 * automatically. The allowed lists depend on the licence's MphVariant and, for the None variant,
 * on the payment type. The automatic choice is 5-cent rounding only for a domestic-currency
 * document whose decisive date is on or after the 5-cent start date and whose payment type is
 * cash; otherwise it is none. Subclasses tighten the checks by overriding the virtual methods and
 * combining them with the base result using &&. Every rounding info returned comes from a
 * per-instance cache keyed by the rounding pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Calculations.Rounding.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Licencing.Enums;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Extensions;
using Pohoda.Core.Util;
using MvvmCross;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    /// <summary>
    /// Class providing (supported) document rounding types for Slovak version
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Slovak)]
    public abstract class SlovakDocumentRoundingInfoByDocumentProviderBase<TDocument, TDocumentItem> : DocumentRoundingInfoByDocumentProviderBase<TDocument, TDocumentItem>
        where TDocument : Document<TDocumentItem>
        where TDocumentItem : DocumentItem, new()
    {
        /// <summary>
        /// Maps each (document rounding, VAT rounding) pair to the info CreateRoundingInfo built
        /// for it; entries are added but never removed, so later calls reuse the first result.
        /// </summary>
        private Dictionary<RoundingInfoKey, DocumentRoundingInfo> Cache { get; } =
            new Dictionary<RoundingInfoKey, DocumentRoundingInfo>();

        /// <summary>
        /// Answers from the currency, date and subclass checks only; payment type and licence
        /// variant are not consulted. Example: a domestic document dated on or after the start date
        /// allows Math5Cent and None, while Math10X yields false.
        /// </summary>
        public override bool CanUseDocumentRoundingType(TDocument document, SupportedDocumentRoundingTypeEnum roundingType)
        {
            if (document == null) throw new ArgumentNullException(nameof(document), "Document has to be specified");

            if (CanSetMath5CentRounding(document))
            {
                return roundingType.In(SupportedDocumentRoundingTypeEnum.Math5Cent, SupportedDocumentRoundingTypeEnum.None);
            }

            return roundingType == SupportedDocumentRoundingTypeEnum.None;
        }

        /// <summary>
        /// Without a document, CanSetMath5CentRounding(null) is false, so the document rounding is
        /// None; the VAT rounding is None unless a subclass overrides GetVatRoundingType.
        /// </summary>
        public override DocumentRoundingInfo DetermineRoundingInfo()
        {
            var documentRoundingType = GetDocumentRoundingType();
            var vatRoundingType = GetVatRoundingType();

            return GetFromCache(documentRoundingType, vatRoundingType);
        }

        public override DocumentRoundingInfo DetermineRoundingInfo(TDocument document)
        {
            // Example: a domestic-currency document dated on or after Math5CentStartDate whose
            // payment type code is cash gets Math5Cent; failing any one of these gives None.
            var documentRoundingType = GetDocumentRoundingType(document);
            var vatRoundingType = GetVatRoundingType(document);

            return GetFromCache(documentRoundingType, vatRoundingType);
        }

        /// <summary>
        /// Rebuilds the info from the values stored on the document instead of deciding anew, so it
        /// reflects what was saved, not the current rules.
        /// </summary>
        public override DocumentRoundingInfo GetRoundingInfoUsedOnDocument(TDocument document)
        {
            if (document == null) throw new ArgumentNullException(nameof(document), "Document has to be specified");
            // Each of the three checks throws ArgumentNullException naming document, even when
            // only RoundingDocument or RoundingVAT is null.
            if (document.RoundingDocument == null) throw new ArgumentNullException(nameof(document), "Rounding on document has to be specified");
            if (document.RoundingVAT == null) throw new ArgumentNullException(nameof(document), "Vat rounding has to be specified");
            return GetFromCache((SupportedDocumentRoundingTypeEnum)document.RoundingDocument, (SupportedVatRoundingTypeEnum)document.RoundingVAT);
        }

        protected override List<SupportedDocumentRoundingTypeEnum> GetAllowedDocumentRoundingList(TDocument newDocument)
        {
            var allowedDocumentRoundingTypes = new List<SupportedDocumentRoundingTypeEnum>();
            // Licences with a variant other than None get every rounding type; None gets exactly
            // one, chosen by payment type.
            if (App.Session.LicenceInfo.MphVariant != MphVariantEnum.None)
            {
                allowedDocumentRoundingTypes.Add(SupportedDocumentRoundingTypeEnum.None);
                allowedDocumentRoundingTypes.Add(SupportedDocumentRoundingTypeEnum.Math5Cent);
                allowedDocumentRoundingTypes.Add(SupportedDocumentRoundingTypeEnum.Math2Half);
                allowedDocumentRoundingTypes.Add(SupportedDocumentRoundingTypeEnum.Mathematics_1h);
                allowedDocumentRoundingTypes.Add(SupportedDocumentRoundingTypeEnum.Math10X);
                allowedDocumentRoundingTypes.Add(SupportedDocumentRoundingTypeEnum.Math50X);
                allowedDocumentRoundingTypes.Add(SupportedDocumentRoundingTypeEnum.Math2One);
                allowedDocumentRoundingTypes.Add(SupportedDocumentRoundingTypeEnum.Math100X);
                allowedDocumentRoundingTypes.Add(SupportedDocumentRoundingTypeEnum.Math500X);
                allowedDocumentRoundingTypes.Add(SupportedDocumentRoundingTypeEnum.Math2X);
                allowedDocumentRoundingTypes.Add(SupportedDocumentRoundingTypeEnum.Math10X50);                
            }
            else
            {
                // With the None variant, a document type without IPaymentTypeSupport gets an empty
                // list, so no rounding type is offered.
                if (!(newDocument is IPaymentTypeSupport documentWithPaymentType)) return allowedDocumentRoundingTypes;
                var paymentType = documentWithPaymentType.GetPaymentType();
                var generalPaymentTypeService = Mvx.IoCProvider.Resolve<GeneralPaymentTypeService>();
                // Example: a cash payment type yields only Math5Cent and any other yields only
                // None; here cash is decided by GeneralPaymentTypeService from GetPaymentType, not
                // by the session lookup.
                allowedDocumentRoundingTypes.Add(generalPaymentTypeService.IsCashPaymentType(paymentType.GeneralPaymentTypeCode) ? SupportedDocumentRoundingTypeEnum.Math5Cent : SupportedDocumentRoundingTypeEnum.None);
            }
            return allowedDocumentRoundingTypes;
        }

        /// <summary>
        /// None is always offered; only a variant other than None adds Mathematics_10ths_Cents.
        /// </summary>
        protected override List<SupportedVatRoundingTypeEnum> GetAllowedVatRoundingList()
        {
            var allowedVatRoundingTypes = new List<SupportedVatRoundingTypeEnum> { SupportedVatRoundingTypeEnum.None };
            if (App.Session.LicenceInfo.MphVariant != MphVariantEnum.None)
            {
                allowedVatRoundingTypes.Add(SupportedVatRoundingTypeEnum.Mathematics_10ths_Cents);
            }
            return allowedVatRoundingTypes;
        }

        protected override bool CanCopyRoundingAccordingToPaymentType(TDocument newDocument, TDocument originalDocument)
        {
            // issued documents can't be created as cash, but incoming documents can, so we have to perform control search if any of documents doesn't contain cash payment type
            if (!(newDocument is IPaymentTypeSupport newDocumentWithPaymentType)) return false;
            if (!(originalDocument is IPaymentTypeSupport originalDocumentWithPaymentType)) return false;

            var newPaymentType = newDocumentWithPaymentType.GetPaymentType();
            var originalPaymentType = originalDocumentWithPaymentType.GetPaymentType();

            var generalPaymentTypeService = Mvx.IoCProvider.Resolve<GeneralPaymentTypeService>();
            // Returns true only when both documents carry payment types and neither is cash;
            // example: copying from a cash original into a non-cash document returns false.
            if (generalPaymentTypeService.IsCashPaymentType(newPaymentType.GeneralPaymentTypeCode)) return false;
            if (generalPaymentTypeService.IsCashPaymentType(originalPaymentType.GeneralPaymentTypeCode)) return false;

            return true;
        }

        /// <summary>
        /// The VAT rounding type chosen automatically is none, whatever the allowed list holds,
        /// unless a document type's provider chooses by the document.
        /// </summary>
        protected virtual SupportedVatRoundingTypeEnum GetVatRoundingType(TDocument document = null)
        {
            return SupportedVatRoundingTypeEnum.None;
        }
        
        /// <summary>
        /// Yields only Math5Cent or None; the other types in the allowed list are never chosen
        /// automatically.
        /// </summary>
        private SupportedDocumentRoundingTypeEnum GetDocumentRoundingType(TDocument document = null)
        {
            if (!CanAutomaticallySetMath5CentRounding(document)) return SupportedDocumentRoundingTypeEnum.None;            
            return SupportedDocumentRoundingTypeEnum.Math5Cent;
        }
        
        /// <summary>
        /// The payment-type test runs second, after a check that is false for null, so overrides
        /// that dereference the document never see null on this path.
        /// </summary>
        private bool CanAutomaticallySetMath5CentRounding(TDocument document)
        {
            return CanSetMath5CentRounding(document) && CanSetMath5CentRoundingAccordingToPaymentType(document);
        }

        /// <summary>
        /// Subclasses extend this with &amp;&amp;, so each added condition can only narrow the
        /// result.
        /// </summary>
        protected virtual bool CanSetMath5CentRounding(TDocument document)
        {
            return CanSetMath5CentRoundingAccordingToCurrency(document) && CanSetMath5CentRoundingAccordingToDecisiveDate(document);
        }
        
        private bool CanSetMath5CentRoundingAccordingToCurrency(TDocument document)
        {
            // Returning false for null also short-circuits the date check, which would otherwise
            // dereference the document.
            if (document == null) return false;
            // Passes when the document does not implement IForeignCurrencyDocument (null is not
            // true) or when it reports false; only a foreign-currency document fails.
            return (document as IForeignCurrencyDocument)?.IsDocumentInForeignCurrency != true;
        }

        private bool CanSetMath5CentRoundingAccordingToDecisiveDate(TDocument document)
        {
            // A date equal to Math5CentStartDate passes.
            return GetMath5CentRoundingDecisiveDate(document) >= AppFeatureDetection.Math5CentStartDate;
        }

        protected virtual DateTime GetMath5CentRoundingDecisiveDate(TDocument document)
        {
            return document.Date;
        }

        protected virtual bool CanSetMath5CentRoundingAccordingToPaymentType(TDocument document)
        {
            if (!(document is IPaymentTypeSupport documentWithPaymentType)) return false;
            // Looks the payment type up by Guid in the session list; an unknown Guid leaves
            // paymentType null, and the comparison below then yields false.
            var paymentType = App.Session.PaymentTypes.FirstOrDefault(pt => pt.Guid == documentWithPaymentType.PaymentTypeGuid);
            // The code must equal cash exactly, because string == is an ordinal, case-sensitive
            // comparison.
            return paymentType?.GeneralPaymentTypeCode == "cash";
        }
        
        private DocumentRoundingInfo GetFromCache(SupportedDocumentRoundingTypeEnum documentRoundingType, SupportedVatRoundingTypeEnum vatRoundingType = SupportedVatRoundingTypeEnum.None)
        {
            var key = new RoundingInfoKey(documentRoundingType, vatRoundingType);
            if (Cache.TryGetValue(key, out DocumentRoundingInfo documentRoundingInfo)) return documentRoundingInfo;
            var newDocumentRoundingInfo = CreateRoundingInfo(documentRoundingType, vatRoundingType);
            
            Cache.Add(key, newDocumentRoundingInfo);
            return newDocumentRoundingInfo;
        }
    }
}
