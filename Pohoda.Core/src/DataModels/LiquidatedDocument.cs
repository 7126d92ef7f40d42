/*
 * Models for documents in a liquidation list. LiquidatedDocumentGridRow carries one document's
 * number, partner, dates and amounts for a selectable grid, and builds its text properties from
 * resource labels with culture-dependent currency and short-date formatting.
 * LiquidatedDocumentInfo pairs a document Guid and type with an amount. Computed properties raise
 * nothing themselves, so the setters of RestToPay, IsSelected, AmountToPay and VariableSymbol also
 * notify the text properties derived from them. Most other members are plain auto-properties
 * without notifications, and members marked IgnoreDataMember are left out of serialization.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Validation;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    public class LiquidatedDocumentGridRow : DataMemberWithGuid
    {
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Recomputed on every read, so it always reflects the current DocumentNumber.
        /// </summary>
        public string DocumentNumberNormalized => DocumentNumber.NormalizeForSearch();

        /// <summary>
        /// Falls back to Name when CompanyName is null, empty or whitespace only. For example, a
        /// CompanyName of two spaces yields Name.
        /// </summary>
        public string CompanyNameOrName => !string.IsNullOrWhiteSpace(CompanyName) ? CompanyName : Name;

        public string CompanyNameOrNameNormalized => CompanyNameOrName.NormalizeForSearch();


        [RangeEnum(typeof(DocumentTypeEnum))]
        public DocumentTypeEnum DocumentType { get; set; }
        public DateTime Date { get; set; }

        [IgnoreDataMember]
        public string DateText => SharedStrings.PaymentDocDate + " " + Date.ToString("d");

        public string CompanyName { get; set; }
        public string Name { get; set; }

        public decimal TotalPriceWithVAT { get; set; }

        [IgnoreDataMember]
        public string TotalPriceWithVATText => TotalPriceWithVAT.ToString("C");
        public DateTime DateDue { get; set; }

        [IgnoreDataMember]
        public string DateDueText => SharedStrings.PaymentDocDue + " " + DateDue.ToString("d");
        public decimal AmountPaid { get; set; }

        private decimal restToPay;

        [IgnoreDataMember]
        public decimal RestToPayWithoutCurrentLiquidations { get; set; }

        public decimal RestToPay
        {
            get => restToPay;
            // There is no equality check, so every assignment raises both notifications even when
            // the value is unchanged.
            set
            {
                restToPay = value;
                RaisePropertyChanged(nameof(RestToPay));
                RaisePropertyChanged(nameof(RestToPayText));
            }
        }

        [IgnoreDataMember]
        public string RestToPayText => RestToPay.ToString("C");
        public Guid? BusinessPartnerGuid { get; set; }
        public int PaymentStatus { get; set; }

        private bool isSelected;

        [IgnoreDataMember]
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
                // AmountToPayText depends on IsSelected, so a selection change must refresh it as
                // well.
                RaisePropertyChanged(nameof(AmountToPayText));
            }
        }

        private decimal amountToPay;

        [IgnoreDataMember, Range(typeof(decimal), "-999999999999999999,9999999999", "999999999999999999,9999999999",
         ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal AmountToPay
        {
            // Rounding happens on read only, and the field keeps full precision. Banker's rounding
            // turns 10.125 into 10.12 and 10.135 into 10.14.
            get => Math.Round(amountToPay, 2, MidpointRounding.ToEven);
            set
            {
                amountToPay = value;
                RaisePropertyChanged(nameof(AmountToPay));
                RaisePropertyChanged(nameof(AmountToPayText));
            }
        }

        [IgnoreDataMember]
        public string AmountToPayText => (AmountToPay != 0 && IsSelected) ? AmountToPay.ToString("C") : string.Empty;

        private bool canEditLiquidatedAmount;

        [IgnoreDataMember]
        public bool CanEditLiquidatedAmount
        {
            get => canEditLiquidatedAmount;
            set
            {
                canEditLiquidatedAmount = value;
                RaisePropertyChanged(nameof(CanEditLiquidatedAmount));
            }
        }

        private string variableSymbol;

        public string VariableSymbol
        {
            get => variableSymbol;
            set
            {
                // Unlike the other notifying setters in this row, this one skips notification when
                // the value is unchanged.
                if (variableSymbol == value)
                    return;

                variableSymbol = value;
                RaisePropertyChanged(nameof(VariableSymbol));
                RaisePropertyChanged(nameof(VariableSymbolText));
            }
        }

        [IgnoreDataMember]
        public string VariableSymbolText => SharedStrings.VariableSymbolLabelText + " " + VariableSymbol;
    }

    public class LiquidatedDocumentInfo : DataMemberWithGuid
    {
        [RangeEnum(typeof(DocumentTypeEnum))]
        public DocumentTypeEnum DocumentType { get; set; }
        public decimal Amount { get; set; }

        public LiquidatedDocumentInfo() { }

        /// <summary>
        /// The document id becomes this object's Guid, so the Guid identifies the liquidated
        /// document itself.
        /// </summary>
        public LiquidatedDocumentInfo(Guid documentId, DocumentTypeEnum documentType, decimal amount)
        {
            Guid = documentId;
            DocumentType = documentType;
            Amount = amount;
        }
    }
}
