/*
 * Supplies per-document rounding settings for Czech-locale documents; it is registered as a
 * singleton together with its interfaces for the Czech locale only. The rounding type comes from a
 * single document check: such documents get AutoSignificant, all others None. Settings are built
 * by CreateRoundingInfo and cached per instance by the pair of document and VAT rounding types.
 * The offered rounding choices depend on whether the licence has an MphVariant other than None,
 * and on the document's payment type.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Extensions;
using Pohoda.Core.Util;
using Velsara.Calculations.Rounding.Enums;
using Velsara.Common.Licencing.Enums;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    [IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
    public abstract class CzechDocumentRoundingInfoByDocumentProviderBase<TDocument, TDocumentItem> : DocumentRoundingInfoByDocumentProviderBase<TDocument, TDocumentItem>
        where TDocument : Document<TDocumentItem> where TDocumentItem : DocumentItem, new()
    {
        /// <summary>
        /// Returns true only when the document's stored RoundingDocument equals the type
        /// DetermineDocumentRoundingType picks now. A null RoundingDocument never matches, so it
        /// returns false. For example, a document the check marks for rounding gets
        /// AutoSignificant, so if it stores None the result is false.
        /// </summary>
        public override bool CanUseDocumentRoundingType(TDocument document, SupportedDocumentRoundingTypeEnum roundingType)
        {
            if (document is null) throw new ArgumentNullException(nameof(document), "Document has to be specified");

            var determinedByDefaultRoundingType = DetermineDocumentRoundingType(document);
            return ((int)determinedByDefaultRoundingType == document.RoundingDocument);
        }

        /// <summary>
        /// Uses the default value of both rounding enums as the cache key.
        /// </summary>
        public override DocumentRoundingInfo DetermineRoundingInfo() => GetFromCache();

        /// <summary>
        /// Only the document rounding type depends on the document; the VAT rounding type stays at
        /// its enum default.
        /// </summary>
        public override DocumentRoundingInfo DetermineRoundingInfo(TDocument document)
        {
            var documentRoundingType = DetermineDocumentRoundingType(document);

            return GetFromCache(documentRoundingType);
        }

        protected override List<SupportedDocumentRoundingTypeEnum> GetAllowedDocumentRoundingList(TDocument newDocument)
        {
            var allowedDocumentRoundingList = new List<SupportedDocumentRoundingTypeEnum>();
            // With an MphVariant other than None, all four document rounding types are offered
            // whatever the document.
            if (App.Session.LicenceInfo.MphVariant != MphVariantEnum.None)
            {
                allowedDocumentRoundingList.Add(SupportedDocumentRoundingTypeEnum.None);
                allowedDocumentRoundingList.Add(SupportedDocumentRoundingTypeEnum.Significant);
                allowedDocumentRoundingList.Add(SupportedDocumentRoundingTypeEnum.Whole);
                allowedDocumentRoundingList.Add(SupportedDocumentRoundingTypeEnum.AutoSignificant);
            }
            else
            {
                // A document without payment type support gets an empty list.
                if (!(newDocument is IPaymentTypeSupport paymentTypeSupport)) return allowedDocumentRoundingList;

                var paymentType = paymentTypeSupport.GetPaymentType();
                var generalPaymentTypeService = Mvx.IoCProvider.Resolve<GeneralPaymentTypeService>();
                // Cash payment types get AutoSignificant and every other type gets None, so
                // exactly one choice is offered.
                allowedDocumentRoundingList.Add(generalPaymentTypeService.IsCashPaymentType(paymentType.GeneralPaymentTypeCode)
                    ? SupportedDocumentRoundingTypeEnum.AutoSignificant
                    : SupportedDocumentRoundingTypeEnum.None);
            }
            return allowedDocumentRoundingList;
        }

        protected override List<SupportedVatRoundingTypeEnum> GetAllowedVatRoundingList()
        {
            // None is always allowed; AutomaticCalculation is added only when the licence has an
            // MphVariant other than None.
            var allowedNonHomeCurrencyRoundingList = new List<SupportedVatRoundingTypeEnum>
            {
                SupportedVatRoundingTypeEnum.None
            };
            if (App.Session.LicenceInfo.MphVariant != MphVariantEnum.None)
            {
                allowedNonHomeCurrencyRoundingList.Add(SupportedVatRoundingTypeEnum.AutomaticCalculation);
            }
            return allowedNonHomeCurrencyRoundingList;
        }

        protected override bool CanCopyRoundingAccordingToPaymentType(TDocument newDocument, TDocument originalDocument)
        {
            // If either document lacks a payment type, rounding is not copied.
            if (!(newDocument is IPaymentTypeSupport newPaymentTypeSupport) ||
                !(originalDocument is IPaymentTypeSupport originalPaymentTypeSupport))
            {
                return false;
            }

            var newPaymentType = newPaymentTypeSupport.GetPaymentType();
            var originalPaymentType = originalPaymentTypeSupport.GetPaymentType();
            var generalPaymentTypeService = Mvx.IoCProvider.Resolve<GeneralPaymentTypeService>();
            // Copying is allowed unless the payment type moves between cash and non-cash.
            return !generalPaymentTypeService.IsSwitchingCashAndNonCashPaymentType(newPaymentType.GeneralPaymentTypeCode,
                originalPaymentType.GeneralPaymentTypeCode);
        }

        private SupportedDocumentRoundingTypeEnum DetermineDocumentRoundingType(TDocument document)
        {
            if (!document.ShouldRoundDocumentByCashConsideredPaymentTypeOrForeignCurrency())
            {
                return SupportedDocumentRoundingTypeEnum.None;
            }

            return SupportedDocumentRoundingTypeEnum.AutoSignificant;
        }

        /// <summary>
        /// Unlike DetermineRoundingInfo, this reads the rounding types stored on the document. It
        /// throws ArgumentNullException when either stored value is null.
        /// </summary>
        public override DocumentRoundingInfo GetRoundingInfoUsedOnDocument(TDocument document)
        {
            if (document is null) throw new ArgumentNullException(nameof(document), "Document has to be specified");

            if (!document.RoundingDocument.HasValue) throw new ArgumentNullException(nameof(document), "Rounding on document has to be specified");
            if (!document.RoundingVAT.HasValue) throw new ArgumentNullException(nameof(document), "Vat rounding has to be specified");

            return GetFromCache((SupportedDocumentRoundingTypeEnum)document.RoundingDocument.Value,
                (SupportedVatRoundingTypeEnum)document.RoundingVAT.Value);
        }

        /// <summary>
        /// Looks the pair up in the cache and only builds settings on a miss, so later calls with
        /// the same pair get the cached value.
        /// </summary>
        private DocumentRoundingInfo GetFromCache(SupportedDocumentRoundingTypeEnum documentRoundingType = default,
            SupportedVatRoundingTypeEnum vatRoundingType = default)
        {
            var key = new RoundingInfoKey(documentRoundingType, vatRoundingType);
            if (Cache.TryGetValue(key, out var roundingInfo))
            {
                return roundingInfo;
            }

            roundingInfo = CreateRoundingInfo(documentRoundingType, vatRoundingType);
            Cache.Add(key, roundingInfo);
            return roundingInfo;
        }

        /// <summary>
        /// Kept per provider instance; under the singleton registration one provider serves every
        /// caller.
        /// </summary>
        private readonly Dictionary<RoundingInfoKey, DocumentRoundingInfo> Cache =
            new Dictionary<RoundingInfoKey, DocumentRoundingInfo>();
    }
};
