/*
 * Holds the input for one PDF generator run: the typed document in Data, the company, bank
 * account, cash register, VAT items and language, and a string-keyed Context dictionary for other
 * values. Every member is a plain settable property with no default, so reference members stay
 * null unless a caller sets them.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using System.Collections.Generic;
using Pohoda.Core.Util;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;

namespace Pohoda.Core.Print.Pdf
{
    public class PdfGeneratorParams<TData>
    {
        public TData Data { get; set; }

        public BankAccount BankAccount { get; set; }

        public CashRegister CashRegister { get; set; }

        public Company Company { get; set; }

        public List<VatRateItem> VatRateItems { get; set; }

        public PdfAdditionalData AdditionalData { get; set; }

        public Dictionary<string, object> Context { get; set; }

        public LanguageTypeEnum Language { get; set; }

        public bool IsVatPayer { get; set; }

        public bool HasVatItems { get; set; }
    }
}
