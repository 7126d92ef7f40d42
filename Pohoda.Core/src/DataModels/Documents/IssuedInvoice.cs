/*
 * Models an issued invoice, stored in the shared invoice table. It adds a print template link and
 * advance-invoice deductions, split into tax and non-tax parts, each in domestic and foreign
 * currency. Each deduction setter skips equal values, then raises its own notification and those
 * of the computed totals that read it. This way, bound views of the totals refresh even though the
 * totals have no setters. The computed totals carry [Ignore] and [IgnoreDataMember], so they are
 * neither stored nor serialized and are recalculated on each read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Interfaces;
using Velsara.Common.Constants.Enums;
using SQLite;

namespace Pohoda.Core.DataModels.Documents
{
  /// <summary>
  /// Doklad vystavené faktury.
  /// </summary>
  [Table(TableName)]
  public class IssuedInvoice : IssuedInvoiceBase<IssuedInvoiceItem>, IAdvanceInvoiceDeductionPriceSupport, ISellingPriceSupport
  {
    #region constructors

    /// <summary>
    /// Sets InvoiceType so that the DocumentType inherited from IssuedInvoiceBase resolves to
    /// IssuedInvoice instead of throwing.
    /// </summary>
    public IssuedInvoice()
    {
      InvoiceType = InvoiceTypeEnum.IssuedInvoice;
    }

    #endregion

    #region properties

    /// <summary>
    /// Nastavení šablony a formuláře tisku pro doklad.
    /// </summary>
    private Guid? documentTemplateGuid;

    [Display(ResourceType = typeof (SharedStrings), Name = "DocumentTemplate")]
    public Guid? DocumentTemplateGuid
    {
      get => documentTemplateGuid;
      set
      {
        // Equal values return early, so re-selecting the same template raises nothing. Null leaves
        // the template unset.
        if (documentTemplateGuid == value)
        {
          return;
        }
        documentTemplateGuid = value;
        RaisePropertyChanged("DocumentTemplateGuid");
      }
    }

    private decimal taxAdvanceInvoiceDeductionPriceInForeignCurrency;

    [Display(ResourceType = typeof (SharedStrings), Name = "TaxAdvanceInvoiceDeductionPriceInForeignCurrency")]
    [Range(typeof (decimal), "-922337203685477,5808", "922337203685477,5807",
      ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof (SharedStrings))]
    public decimal TaxAdvanceInvoiceDeductionPriceInForeignCurrency
    {
      get => taxAdvanceInvoiceDeductionPriceInForeignCurrency;
      set
      {
        if (taxAdvanceInvoiceDeductionPriceInForeignCurrency == value)
        {
          return;
        }

        // HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency and
        // AdvanceInvoiceDeductionInForeignCurrency both read this value, so their notifications
        // follow the field update. Dropping them would leave bound totals showing the old amounts.
        taxAdvanceInvoiceDeductionPriceInForeignCurrency = value;
        RaisePropertyChanged("TaxAdvanceInvoiceDeductionPriceInForeignCurrency");
        RaisePropertyChanged("HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency");
        RaisePropertyChanged("AdvanceInvoiceDeductionInForeignCurrency");
      }
    }

    private decimal taxAdvanceInvoiceDeductionPrice;

    [Display(ResourceType = typeof (SharedStrings), Name = "TaxAdvanceInvoiceDeductionPrice")]
    [Range(typeof (decimal), "-922337203685477,5808", "922337203685477,5807",
      ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof (SharedStrings))]
    public decimal TaxAdvanceInvoiceDeductionPrice
    {
      get => taxAdvanceInvoiceDeductionPrice;
      set
      {
        if (taxAdvanceInvoiceDeductionPrice == value)
        {
          return;
        }

        // Only AdvanceInvoiceDeduction depends on this domestic part, so it is the only extra
        // notification raised.
        taxAdvanceInvoiceDeductionPrice = value;
        RaisePropertyChanged("TaxAdvanceInvoiceDeductionPrice");
        RaisePropertyChanged("AdvanceInvoiceDeduction");
      }
    }

    private decimal nonTaxAdvanceInvoiceDeductionPrice;

    [Display(ResourceType = typeof (SharedStrings), Name = "NonTaxAdvanceInvoiceDeductionPrice")]
    [Range(typeof (decimal), "-922337203685477,5808", "922337203685477,5807",
      ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof (SharedStrings))]
    public decimal NonTaxAdvanceInvoiceDeductionPrice
    {
      get => nonTaxAdvanceInvoiceDeductionPrice;
      set
      {
        if (nonTaxAdvanceInvoiceDeductionPrice == value)
        {
          return;
        }

        // Mirrors the domestic tax setter: besides itself, only AdvanceInvoiceDeduction is raised.
        nonTaxAdvanceInvoiceDeductionPrice = value;
        RaisePropertyChanged("NonTaxAdvanceInvoiceDeductionPrice");
        RaisePropertyChanged("AdvanceInvoiceDeduction");
      }
    }

    private decimal nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency;

    [Display(ResourceType = typeof (SharedStrings), Name = "NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency")]
    [Range(typeof (decimal), "-922337203685477,5808", "922337203685477,5807",
      ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof (SharedStrings))]

    public decimal NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency
    {
      get => nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency;
      set
      {
        if (nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency == value)
        {
          return;
        }

        // Raises the same two dependent properties as the foreign-currency tax setter, because
        // both computed values read this field as well.
        nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency = value;
        RaisePropertyChanged("NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency");
        RaisePropertyChanged("HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency");
        RaisePropertyChanged("AdvanceInvoiceDeductionInForeignCurrency");
      }
    }

    /// <summary>
    /// True when either foreign-currency part is nonzero, even if the parts cancel out. For
    /// example, tax 100 and non-tax -100 sum to 0 but still give true.
    /// </summary>
    [IgnoreDataMember]
    [Ignore]
    public bool HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency =>
      NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency != decimal.Zero ||
      TaxAdvanceInvoiceDeductionPriceInForeignCurrency != decimal.Zero;

    /// <summary>
    /// Foreign-currency sum: tax 40 plus non-tax 10 gives 50.
    /// </summary>
    [IgnoreDataMember]
    [Ignore]
    public decimal AdvanceInvoiceDeductionInForeignCurrency =>
      TaxAdvanceInvoiceDeductionPriceInForeignCurrency + NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency;

    /// <summary>
    /// Domestic sum: tax 100 plus non-tax 50 gives 150.
    /// </summary>
    [IgnoreDataMember]
    [Ignore]
    public decimal AdvanceInvoiceDeduction => TaxAdvanceInvoiceDeductionPrice + NonTaxAdvanceInvoiceDeductionPrice;

    #endregion
  }
}
