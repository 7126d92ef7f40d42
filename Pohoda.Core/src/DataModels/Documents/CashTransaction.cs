/*
 * Holds a cash-register document, either a receipt or an expense, as a model that is generic over
 * its item type, stored in the CashTransaction table and bindable through change notifications.
 * Each settable property keeps a private field, and its setter calls RaisePropertyChanged. Most
 * setters return early on an unchanged value, but the date setters and Number notify on every
 * assignment. DocumentType is derived from TransactionType. Cloning is allowed only when the item
 * list exists and no item links to an advance invoice, invoice or received invoice, so a null list
 * gives false and an empty list gives true. Foreign-currency fields feed extension methods that
 * compute the currency flag and the grid price, and every notification is also passed to the
 * foreign-currency handler.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using ComponentModel = System.ComponentModel;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.Documents;
using Velsara.Common.Constants.Enums;
using Pohoda.Core.DataModels.Interfaces;
using SQLite;
using Attributes = Velsara.Common.Attributes;
using Pohoda.Core.DataModels.Validation.Common;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Pohoda.Core.DataModels.Documents
{
  /// <summary>
  /// Doklad pokladne.
  /// </summary>
  [Table("CashTransaction")]

  public class CashTransaction<TItem> : AccountableDocument<TItem>, ICashTransaction, IForeignCurrencyDocument where TItem : CashTransactionItem, new()
  {
    #region Properties

    /// <summary>
    /// Not serialized; recomputed from TransactionType on each read. Receipt gives
    /// ReceiptCashTransaction and Issue gives ExpenseCashTransaction. Any other value falls out of
    /// the switch and throws ArgumentOutOfRangeException, so TransactionType must hold one of those
    /// two before this is read.
    /// </summary>
    [IgnoreDataMember]
    public override DocumentTypeEnum DocumentType
    {
      get
      {
        switch (TransactionType)
        {
          case TransactionTypeEnum.Receipt:
            return DocumentTypeEnum.ReceiptCashTransaction;

          case TransactionTypeEnum.Issue:
            return DocumentTypeEnum.ExpenseCashTransaction;
        }
        throw new ArgumentOutOfRangeException();
      }
    }

    private Guid? bankAccountGuid;

    /// <summary>
    /// Pokladní transakce může být přenesena na bankovní účet. Pole obsahuje guid bankovního účtu.
    /// </summary>
    [Display(ResourceType = typeof (SharedStrings), Name = "DocBankAccount")]
    [Validation.BankAccount.BankAccountValidation]
    public Guid? BankAccountGuid
    {
      get => bankAccountGuid;
      set
      {
        // Skipping equal values stops a repeated assignment of the same account from raising a
        // notification. Null removes the link to a bank account.
        if (bankAccountGuid == value)
        {
          return;
        }
        bankAccountGuid = value;
        RaisePropertyChanged("BankAccountGuid");
      }
    }

    /// <summary>
    /// Datum, ke kterému je nutné přiznat daň z DPH.
    /// </summary>
    private DateTime? _dateTax;

    [Display(ResourceType = typeof (SharedStrings), Name = "DocDateTax")]
    public DateTime? DateTax
    {
      get => _dateTax;
      set
      {
        // AdjustKindForDate normalises the value before it is stored. There is no equality check,
        // so assigning the same date still raises DateTax.
        _dateTax = value.AdjustKindForDate();
        RaisePropertyChanged("DateTax");
      }
    }

    /// <summary>
    /// Datum zaplacení pokladní transakce
    /// </summary>
    private DateTime? _datePayment;

    [Display(ResourceType = typeof (SharedStrings), Name = "DocDatePayment")]
    public DateTime? DatePayment
    {
      get => _datePayment;
      set
      {
        // Same pattern as DateTax: normalised by AdjustKindForDate, with a notification even when
        // the date is unchanged.
        _datePayment = value.AdjustKindForDate();
        RaisePropertyChanged("DatePayment");
      }
    }

    /// <summary>
    /// (Interní číslo) Základní číslo dokladu - primární údaj, pod kterým je doklad evidován v Pohodě. Jedná se o string, maximální délka je 32 znaků.
    /// </summary>
    private string document;

    /// <summary>
    /// The 32-character limit is enforced only through validation. The setter itself stores a
    /// longer string as given.
    /// </summary>
    [StringLength(32, ErrorMessageResourceName = "FieldLengthValidation",
      ErrorMessageResourceType = typeof (SharedStrings))]
    public string Document
    {
      get => document;
      set
      {
        if (document == value)
        {
          return;
        }
        document = value;
        RaisePropertyChanged("Document");
      }
    }

    /// <summary>
    /// Typ doklad PKP.
    /// </summary>
    [RangeEnum(typeof (TransactionTypeEnum))]
    public TransactionTypeEnum TransactionType { get; set; }

    /// <summary>
    /// Zda může být doklad reálně naklonován 
    /// </summary>
    public override bool IsCloneable => Items?.Any(x => x.AdvanceInvoiceGuid.HasValue || x.InvoiceGuid.HasValue || x.ReceivedInvoiceGuid.HasValue) == false;

    #endregion

    #region currency

    /// <summary>
    /// Backing fields for the three foreign-currency totals. They start at zero, and only their
    /// setters, which skip equal values, raise notifications for them.
    /// </summary>
    private decimal totalPriceWithoutRoundingInForeignCurrency;
    private decimal totalPriceInForeignCurrency;
    private decimal roundingAmountInForeignCurrency;

    /// <summary>
    /// Celkem [cudzia] - Cena položky bez zohlednění chybějícího zaokrouhlení v cizí měně
    /// </summary>
    [Display(ResourceType = typeof (SharedStrings), Name = "DocumentPriceInForeignCurrency")]
    [Range(typeof (decimal), "-922337203685477,5808", "922337203685477,5807",
      ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof (SharedStrings))]
    public decimal TotalPriceWithoutRoundingInForeignCurrency
    {
      get => totalPriceWithoutRoundingInForeignCurrency;
      set
      {
        if (totalPriceWithoutRoundingInForeignCurrency == value)
        {
          return;
        }

        totalPriceWithoutRoundingInForeignCurrency = value;
        RaisePropertyChanged("TotalPriceWithoutRoundingInForeignCurrency");
      }
    }

    /// <summary>
    /// Celkem [vcetne dane cudzia] - Suma položek včetně zaokrouhlení v cizí měně
    /// </summary>
    [Display(ResourceType = typeof (SharedStrings), Name = "DocumentTotalPriceWithVatInForeignCurrency")]
    [Range(typeof (decimal), "-922337203685477,5808", "922337203685477,5807",
      ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof (SharedStrings))]
    public decimal TotalPriceInForeignCurrency
    {
      get => totalPriceInForeignCurrency;
      set
      {
        if (totalPriceInForeignCurrency == value)
        {
          return;
        }

        totalPriceInForeignCurrency = value;
        RaisePropertyChanged("TotalPriceInForeignCurrency");
      }
    }

    /// <summary>
    /// Chybějící zaokrouhlení v cizí měně
    /// </summary>
    [Display(ResourceType = typeof (SharedStrings), Name = "DocumentRoundingAmountInForeignCurrency")]
    [Range(typeof (decimal), "-922337203685477,5808", "922337203685477,5807",
      ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof (SharedStrings))]
    public decimal RoundingAmountInForeignCurrency
    {
      get => roundingAmountInForeignCurrency;
      set
      {
        if (roundingAmountInForeignCurrency == value)
        {
          return;
        }

        roundingAmountInForeignCurrency = value;
        RaisePropertyChanged("RoundingAmountInForeignCurrency");
      }
    }

    /// <summary>
    /// Non-nullable, so an unset currency holds Guid.Empty. That case is checked by the validation
    /// attribute on the property, not by the setter.
    /// </summary>
    private Guid currencyGuid;

	[Display(ResourceType = typeof (SharedStrings), Name = "DocumentCurrencyGuid")]
    [Validation.GuidNotNullOrEmptyValidation(ErrorMessageResourceName = "GuidNotNullOrEmptyValidation",
      ErrorMessageResourceType = typeof (SharedStrings))]
    public Guid CurrencyGuid
    {
      get => currencyGuid;
      set
      {
        if (currencyGuid == value)
        {
          return;
        }
        currencyGuid = value;
        RaisePropertyChanged("CurrencyGuid");
      }
    }

    /// <summary>
    /// Nullable and set on its own here. SetExchangeRateAndExchangeRateQuantity writes this field
    /// together with the quantity.
    /// </summary>
    private decimal? exchangeRate;

    [Display(ResourceType = typeof (SharedStrings), Name = "DocumentExchangeRate")]
    [Validation.ExchangeRateValidation(ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof (SharedStrings))]
    public decimal? ExchangeRate
    {
      get => exchangeRate;
      set
      {
        if (exchangeRate == value)
        {
          return;
        }

        exchangeRate = value;
        RaisePropertyChanged("ExchangeRate");
      }
    }

    private int? exchangeRateQuantity;

    [Display(ResourceType = typeof (SharedStrings), Name = "DocumentExchangeRateQuantity")]
    [Range(typeof (int), "-2147483648", "2147483647", ErrorMessageResourceName = "FieldRangeValidation",
      ErrorMessageResourceType = typeof (SharedStrings))]
    public int? ExchangeRateQuantity
    {
      get => exchangeRateQuantity;
      set
      {
        if (exchangeRateQuantity == value)
        {
          return;
        }

        exchangeRateQuantity = value;
        RaisePropertyChanged("ExchangeRateQuantity");
      }
    }

    private bool reverseCharge;

    /// <summary>
    /// Pokud je příznak reverseCharge true u dokladu, v jehož položkách jsou zadány sazby DPH, je to považováno za nesprávné.
    /// </summary>
    [Display(ResourceType = typeof (SharedStrings), Name = "DocumentReverseCharge")]
    public bool ReverseCharge
    {
      get => reverseCharge;
      set
      {
        if (reverseCharge == value)
        {
          return;
        }
        reverseCharge = value;
        RaisePropertyChanged("ReverseCharge");
      }
    }

    /// <summary>
    /// Both this flag and GridPrice are computed by extension methods on every read. [Ignore] keeps
    /// them out of the SQLite table, and [IgnoreDataMember] keeps them out of serialization.
    /// </summary>
    [IgnoreDataMember]
    [Ignore]
    public bool IsDocumentInForeignCurrency => this.GetForeignCurrencyDocumentIsDocumentInForeignCurrency();

    /// <summary>
    /// Cena pokladní položky se zohledněním kurzu
    /// </summary>
    [IgnoreDataMember]
    [Ignore]
    public override decimal GridPrice => this.GetForeignCurrencyDocumentGridPrice();

    #endregion

    #region constructors

    public CashTransaction()
    {
      // Every new cash document starts with payment type "cash". Derived constructors, such as the
      // expense one, run after this line.
      PaymentType = "cash";
    }

    #endregion

    #region property changed

    /// <summary>
    /// Awaits the base notification first and then the foreign-currency handler, so both run in
    /// that order for the same property change.
    /// </summary>
    public override async Task RaisePropertyChanged(ComponentModel.PropertyChangedEventArgs args)
    {
      await base.RaisePropertyChanged(args);
      await this.RaiseForeignCurrencyDocumentPropertyChanged(args);
    }

    #endregion

    #region methods

    /// <summary>
    /// Writes both backing fields before raising either notification, so code run by the first
    /// notification can read both new values. Because it bypasses the setters, both notifications
    /// are raised even when nothing changed. For example, (25.5, 1) stores both values, then raises
    /// ExchangeRate and then ExchangeRateQuantity.
    /// </summary>
    public void SetExchangeRateAndExchangeRateQuantity(decimal? exchangeRateToSet, int? exchangeRateQuantityToSet)
    {
      exchangeRate = exchangeRateToSet;
      exchangeRateQuantity = exchangeRateQuantityToSet;
      RaisePropertyChanged("ExchangeRate");
      RaisePropertyChanged("ExchangeRateQuantity");
    }

    #endregion

    private string sellingPriceType;

    /// <summary>
    /// The 10-character limit is checked only through validation. The setter skips equal values.
    /// </summary>
    [Display(ResourceType = typeof (SharedStrings), Name = "DocSellingPrice")]
    [StringLength(10, ErrorMessageResourceName = "FieldLengthValidation",
      ErrorMessageResourceType = typeof (SharedStrings))]
    public string SellingPriceType
    {
      get => sellingPriceType;
      set
      {
        if (sellingPriceType == value)
        {
          return;
        }
        sellingPriceType = value;
        RaisePropertyChanged("SellingPriceType");
      }
    }

    private string _number;

    public string Number
    {
      get => _number;
      set
      {
        // No equality check: every assignment, even of the same number, raises Number.
        _number = value;
        RaisePropertyChanged("Number");
      }
    }

    private DateTime? _dateAccounting;

    public DateTime? DateAccounting
    {
      get => _dateAccounting;
      set
      {
        // Normalised like DateTax and raised on every assignment.
        _dateAccounting = value.AdjustKindForDate();
        RaisePropertyChanged("DateAccounting");
      }
    }
  }
}
