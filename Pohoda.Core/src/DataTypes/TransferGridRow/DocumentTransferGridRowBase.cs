/*
 * Common grid row for choosing documents to transfer, holding the number, date, partner, names,
 * totals and currency. Setting the document number, name or company name also stores a
 * search-normalized copy made by NormalizeForSearch. Those copies are read-only from outside, so
 * they change only with their source. CompanyNameOrName and its normalized twin fall back to the
 * name when the company name is blank. Derived rows override GridPriceColor to color the price by
 * their document status.
 */
namespace Pohoda.Core.DataTypes.TransferGridRow
{
    using System;
    using System.Drawing;
    using Pohoda.Core.Constants;
    using Velsara.Common.Extensions;

    public abstract class DocumentTransferGridRowBase : TransferGridRowBase, IDocumentTransferGridRow
    {
        private string documentNumber;
        private string name;
        private string companyName;

        public string DocumentNumber
        {
            get => documentNumber;
            set
            {
                // Only an actual change recomputes the normalized number and announces that
                // property.
                if (value != documentNumber)
                {
                    documentNumber = value;
                    DocumentNumberNormalized = documentNumber.NormalizeForSearch();
                    RaisePropertyChanged(nameof(DocumentNumberNormalized));
                }
            }
        }

        public DateTime Date { get; set; }

        public Guid? BusinessPartnerGuid { get; set; }

        public string Name
        {
            get => name;
            set
            {
                if (value != name)
                {
                    name = value;
                    NameNormalized = name.NormalizeForSearch();
                    // Recomputed here too, because while the normalized company name is blank the
                    // combined value is the normalized name. For example, a whitespace company
                    // name with the name "Shop" makes both combined values come from "Shop".
                    CompanyNameOrNameNormalized = string.IsNullOrWhiteSpace(CompanyNameNormalized) ? NameNormalized : CompanyNameNormalized;
                    RaisePropertyChanged(nameof(NameNormalized));
                    RaisePropertyChanged(nameof(CompanyNameOrNameNormalized));
                    RaisePropertyChanged(nameof(CompanyNameOrName));
                }
            }
        }

        public string CompanyName
        {
            get => companyName;
            set
            {
                if (value != companyName)
                {
                    companyName = value;
                    CompanyNameNormalized = companyName.NormalizeForSearch();
                    // Falls back to NameNormalized as it stands now. The Name setter refreshes
                    // this fallback when Name changes later.
                    CompanyNameOrNameNormalized = string.IsNullOrWhiteSpace(CompanyNameNormalized) ? NameNormalized : CompanyNameNormalized;
                    RaisePropertyChanged(nameof(CompanyName));
                    RaisePropertyChanged(nameof(CompanyNameOrName));
                    RaisePropertyChanged(nameof(CompanyNameOrNameNormalized));
                }
            }
        }

        public decimal TotalPriceWithVAT { get; set; }

        public decimal TotalPriceInForeignCurrency { get; set; }

        public Guid CurrencyGuid { get; set; }

        public DateTime? DateTo { get; set; }

        /// <summary>
        /// Black unless a derived row overrides it by status.
        /// </summary>
        public virtual Color GridPriceColor => Colors.GeneralBlackColor;

        /// <summary>
        /// The grid shows the foreign-currency total, not TotalPriceWithVAT.
        /// </summary>
        public decimal GridPrice => TotalPriceInForeignCurrency;

        public string CurrencySymbol { get; set; }

        public string DocumentNumberNormalized { get; private set; }

        /// <summary>
        /// Computed from the raw fields; its notification is raised by the Name and CompanyName
        /// setters.
        /// </summary>
        public string CompanyNameOrName => !string.IsNullOrWhiteSpace(CompanyName) ? CompanyName : Name;

        public string NameNormalized { get; private set; }

        public string CompanyNameNormalized { get; private set; }

        public string CompanyNameOrNameNormalized { get; private set; }
    }
}
