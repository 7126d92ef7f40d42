using System;
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Interfaces;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.DataModels.Documents
{
  /// <summary>
  /// Abstraktní třída pro Pohoda.Core.DataModels.Documents.InvoiceBase.
  /// </summary>
  /// <typeparam name="TDocumentItem">Konkrétní typ položky, která se bude ukládat do kolekce položek documentu Faktury vystavené.</typeparam>
  public abstract class InvoiceBase<TDocumentItem> : DocumentWithLiquidations<TDocumentItem>, IDateTaxSupport, IDocumentSymbols
    where TDocumentItem : DocumentItem, new()
  {
    /// <summary>
    /// Protected, so only derived invoice types can construct it.
    /// </summary>
    protected InvoiceBase() { }

    private InvoiceTypeEnum invoiceType;

    /// <summary>
    /// Typ fakturace.
    /// </summary>
    [Display(ResourceType = typeof(SharedStrings), Name = "InvoiceType")]
    public InvoiceTypeEnum InvoiceType
    {
      get => invoiceType;
      set
      {
        if (invoiceType == value)
        {
          return;
        }
        invoiceType = value;
        RaisePropertyChanged("InvoiceType");
      }
    }

    /// <summary>
    /// Datum, ke kterému je nutné přiznat daň z DPH.
    /// </summary>
    private DateTime? _dateTax;

    [Display(ResourceType = typeof(SharedStrings), Name = "DocDateTax")]
    public DateTime? DateTax
    {
      get => _dateTax;
      set
      {
        // The comparison uses the incoming value before AdjustKindForDate. A value that differs
        // only in Kind still passes and is stored normalised.
        if (_dateTax == value)
        {
          return;
        }
        // This stores the normalised date, not the raw value that was compared above.
        _dateTax = value.AdjustKindForDate();
        RaisePropertyChanged("DateTax");
      }
    }

    /// <summary>
    /// Both invoice types and CashTransaction keep a separate copy of this flag with the same
    /// notification name.
    /// </summary>
    private bool reverseCharge;

    /// <summary>
    /// Pokud je příznak reverseCharge true u dokladu, v jehož položkách jsou zadány sazby DPH, je to považováno za nesprávné.
    /// </summary>
    [Display(ResourceType = typeof(SharedStrings), Name = "DocumentReverseCharge")]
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
  }
}
