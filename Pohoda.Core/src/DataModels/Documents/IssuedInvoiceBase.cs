/*
 * Base model for issued invoices of a given item type, stored in the Invoice table, whose name
 * subclasses can reuse through TableName. DocumentType is derived from the InvoiceType that
 * subclass constructors set. This base constructor runs first and presets the due and tax dates.
 * The class adds links to a demand for payment and a bank account, plus the selling price type,
 * the internal number and the accounting date. Each of these raises a change notification from its
 * setter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Interfaces;
using Velsara.Common.Constants.Enums;
using Attributes = Velsara.Common.Attributes;
using Velsara.Common.Extensions;
using SQLite;
using Pohoda.Core.DataModels.Validation.Common;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using InvoiceTypeEnum = Velsara.Common.Constants.Enums.InvoiceTypeEnum;

namespace Pohoda.Core.DataModels.Documents
{
  /// <summary>
  /// Základní třída pro Pohoda.Core.DataModels.Documents.IssuedInvoiceBase.
  /// </summary>
  /// <typeparam name="TDocumentItem">Konkrétní typ položky, která se bude ukládat do kolekce položek documentu Faktury vystavené.</typeparam>
  [Table(TableName)]
  public class IssuedInvoiceBase<TDocumentItem> : InvoiceBase<TDocumentItem>, IIssuedInvoice, IDocumentSymbols, IDateAccountingSupport, IBankAccountSupport
    where TDocumentItem : IssuedInvoiceItemBase, new()
  {
    /// <summary>
    /// Shared table name used by the class-level Table attribute here and on IssuedInvoice.
    /// </summary>
    public const string TableName = "Invoice";

    [IgnoreDataMember]
    [RangeEnum(typeof (DocumentTypeEnum))]
    public override DocumentTypeEnum DocumentType
    {
      get
      {
        // Four invoice types map one-to-one to document types. Any other InvoiceType throws
        // ArgumentOutOfRangeException. Subclasses must therefore set one of the listed types in
        // their constructor or override this property, as the corrective and credit-note documents
        // do.
        switch (InvoiceType)
        {
          case InvoiceTypeEnum.IssuedInvoice:
            return DocumentTypeEnum.IssuedInvoice;

          case InvoiceTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
            return DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument;

          case InvoiceTypeEnum.IssuedInvoiceCreditNote:
            return DocumentTypeEnum.IssuedInvoiceCreditNote;

          case InvoiceTypeEnum.IssuedInvoiceDebitNote:
            return DocumentTypeEnum.IssuedInvoiceDebitNote;
        }
        throw new ArgumentOutOfRangeException();
      }
    }

    #region constructors

    public IssuedInvoiceBase()
    {
      // DateTime.Today is local midnight, and ToUniversalTime shifts it by the local offset. In
      // UTC+2, for example, local 00:00 becomes 22:00 UTC on the previous day. DateTax then passes
      // through its setter, where AdjustKindForDate normalises it.
      DateDue = DateTime.Today.ToUniversalTime();
      DateTax = DateTime.Today.ToUniversalTime();
    }

    #endregion

    #region properties

    private Guid? demandForPaymentGuid;

    /// <summary>
    /// Interní číslo výzvy k uhrazení.
    /// </summary>
    [Display(ResourceType = typeof (SharedStrings), Name = "DemandForPayment")]
    public Guid? DemandForPaymentGuid
    {
      get => demandForPaymentGuid;
      set
      {
        if (demandForPaymentGuid == value)
        {
          return;
        }
        // Null removes the link. Equal values return early without a notification.
        demandForPaymentGuid = value;
        RaisePropertyChanged("DemandForPaymentGuid");
      }
    }

    private Guid? bankAccountGuid;

    /// <summary>
    /// Obsahuje interní číslo účtu z číselníku bankovních účtů.
    /// </summary>
    [Display(ResourceType = typeof (SharedStrings), Name = "DocBankAccount")]
    [Validation.BankAccount.BankAccountValidation]
    public Guid? BankAccountGuid
    {
      get => bankAccountGuid;
      set
      {
        if (bankAccountGuid == value)
        {
          return;
        }
        // Same early-return pattern as the other link fields. The BankAccountValidation attribute
        // checks the value, not the setter.
        bankAccountGuid = value;
        RaisePropertyChanged("BankAccountGuid");
      }
    }

    private string sellingPriceType;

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
        // The 10-character limit is checked only through validation. The setter stores any string.
        sellingPriceType = value;
        RaisePropertyChanged("SellingPriceType");
      }
    }

    private string _number;
    /// <summary>
    /// Interní číslo
    /// </summary>
    public string Number
    {
      get => _number;
      set
      {
        // No equality check, so every assignment raises Number.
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
        // AdjustKindForDate normalises the date, and the notification is raised even when the
        // value is unchanged.
        _dateAccounting = value.AdjustKindForDate();
        RaisePropertyChanged("DateAccounting");
      }
    }
    #endregion
  }

}
