/*
 * Supplies rounding rules for one document type: subclasses decide the rounding for a document and
 * which roundings are allowed, while this base decides whether an original document's document or
 * VAT rounding may be copied to a new document. Both copy checks run in the same order: the
 * original must hold a rounding that is in the allowed list, must not have CalculateVAT set to
 * true, and must then pass the subclass's payment-type check. CreateRoundingInfo builds the
 * default precisions, and RoundingInfoKey pairs the two rounding types as an equatable key.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.RoundingResolver;
using Velsara.Common.Extensions;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.Calculations.Rounding
{
    /// <summary>
    /// Service providing rounding info by document using existing data
    /// </summary>
    public abstract class
        DocumentRoundingInfoByDocumentProviderBase<TDocument, TDocumentItem> : IDocumentRoundingInfoByDocumentProvider<
            TDocument, TDocumentItem> where TDocument : Document<TDocumentItem>
        where TDocumentItem : DocumentItem, new()
    {
        public abstract bool CanUseDocumentRoundingType(TDocument document,
            SupportedDocumentRoundingTypeEnum roundingType);

        public abstract DocumentRoundingInfo DetermineRoundingInfo();

        public abstract DocumentRoundingInfo DetermineRoundingInfo(TDocument document);

        public abstract DocumentRoundingInfo GetRoundingInfoUsedOnDocument(TDocument document);

        /// <summary>
        /// Each check returns early, so the subclass payment-type check runs only after the
        /// original's rounding has passed the allowed list and the CalculateVAT test. The allowed
        /// list is built from the new document, so one original can be copyable to one target and
        /// not to another.
        /// </summary>
        public bool CanCopyDocumentRounding(TDocument newDocument, TDocument originalDocument)
        {
            var allowedRounding = GetAllowedDocumentRoundingList(newDocument);

            // A rounding missing from the original or not allowed for the new document cannot be
            // copied.
            if (!originalDocument.RoundingDocument.HasValue
                || originalDocument.RoundingDocument.Value.NotIn(allowedRounding.ConvertToInt()))
            {
                return false;
            }

            // Originals with CalculateVAT set never pass their rounding on.
            if (originalDocument.CalculateVAT is true)
            {
                return false;
            }

            return CanCopyRoundingAccordingToPaymentType(newDocument, originalDocument);
        }

        /// <summary>
        /// Follows the same order as CanCopyDocumentRounding, but the allowed VAT list takes no
        /// document, so it is the same for every target.
        /// </summary>
        public bool CanCopyVatRounding(TDocument newDocument, TDocument originalDocument)
        {
            var allowedRounding = GetAllowedVatRoundingList();

            if (!originalDocument.RoundingVAT.HasValue
                || originalDocument.RoundingVAT.Value.NotIn(allowedRounding.ConvertToInt()))
            {
                return false;
            }

            // A null CalculateVAT does not match is true, so it lets the check go on to the
            // payment type.
            if (originalDocument.CalculateVAT is true)
            {
                return false;
            }

            return CanCopyRoundingAccordingToPaymentType(newDocument, originalDocument);
        }

        /// <summary>
        /// Called last by both copy checks, and only when the earlier tests have passed.
        /// </summary>
        protected abstract bool CanCopyRoundingAccordingToPaymentType(TDocument newDocument, TDocument originalDocument);

        protected abstract List<SupportedDocumentRoundingTypeEnum> GetAllowedDocumentRoundingList(TDocument newDocument);
        protected abstract List<SupportedVatRoundingTypeEnum> GetAllowedVatRoundingList();

        /// <summary>
        /// Fixed precisions: 4 decimals for quantity and unit price, 2 for discount, amount, VAT
        /// and foreign total; only Document comes from the resolver.
        /// </summary>
        protected static DocumentRoundingInfo CreateRoundingInfo(SupportedDocumentRoundingTypeEnum documentRoundingType,
            SupportedVatRoundingTypeEnum vatRoundingType = default)
        {
            // The rounding type resolver is looked up on every call. When vatRoundingType is
            // omitted, the info carries that enum's default value.
            var info = new DocumentRoundingInfo
            {
                Quantity = new RoundingInfo(RoundingMethod.Mathematical, 0.0001m),
                UnitPrice = new RoundingInfo(RoundingMethod.Mathematical, 0.0001m),
                DiscountPercentage = new RoundingInfo(RoundingMethod.Mathematical, 0.01m),
                Amount = new RoundingInfo(RoundingMethod.Mathematical, 0.01m),
                Vat = new RoundingInfo(RoundingMethod.Mathematical, 0.01m),
                Document = Mvx.IoCProvider.Resolve<IRoundingTypeResolver>()
                    .GetRoundingInfoByDocumentRoundingType(documentRoundingType),
                ForeignCurrencyDocument = new RoundingInfo(RoundingMethod.Mathematical, 0.01m),
                DocumentRoundingType = documentRoundingType,
                VatRoundingType = vatRoundingType,
                IsVatCalculatedFromRounding = false
            };

            return info;
        }

        /// <summary>
        /// Equality uses both rounding types; the hash uses only the document type, which keeps
        /// equal keys on equal hashes.
        /// </summary>
        protected class RoundingInfoKey : IEquatable<RoundingInfoKey>
        {
            public RoundingInfoKey(SupportedDocumentRoundingTypeEnum documentRoundingType,
                SupportedVatRoundingTypeEnum vatRoundingType)
            {
                VatRoundingType = vatRoundingType;
                DocumentRoundingType = documentRoundingType;
            }

            /// <summary>
            /// Private, so keys are compared only through Equals and GetHashCode.
            /// </summary>
            private SupportedDocumentRoundingTypeEnum DocumentRoundingType { get; }

            private SupportedVatRoundingTypeEnum VatRoundingType { get; }

            public bool Equals(RoundingInfoKey other)
            {
                if (other is null)
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                return VatRoundingType == other.VatRoundingType && DocumentRoundingType == other.DocumentRoundingType;
            }

            public override bool Equals(object obj)
            {
                if (obj is null)
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                // Exact type check, so a subclass instance never equals a base key.
                if (obj.GetType() != GetType())
                {
                    return false;
                }

                // The cast cannot fail here because the exact type has already matched.
                return Equals((RoundingInfoKey)obj);
            }

            public override int GetHashCode()
            {
                // Keys that differ only in VAT rounding type share a hash and land in the same
                // bucket, but Equals still tells them apart.
                return (int)DocumentRoundingType;
            }
        }
    }
}
