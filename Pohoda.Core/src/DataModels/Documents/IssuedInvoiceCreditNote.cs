/*
 * Concrete credit note built on SlovakIssuedInvoiceCorrectiveTaxDocumentBase. The constructor sets
 * the credit-note invoice type, DocumentType returns the credit-note type directly, and the whole
 * object is checked by IssuedInvoiceCreditNoteTotalPriceValidation.
 */
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Validation;
using Velsara.Common.Constants.Enums;
using Attributes = Velsara.Common.Attributes;
using Extensions = Velsara.Common.Extensions;
using SQLite;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.Documents
{
  /// <summary>
  /// Doklad dobropisu.
  /// </summary>
  [Table("Invoice")]
  [IssuedInvoiceCreditNoteTotalPriceValidation]
  public class IssuedInvoiceCreditNote : SlovakIssuedInvoiceCorrectiveTaxDocumentBase
  {
    public IssuedInvoiceCreditNote()
    {
      InvoiceType = InvoiceTypeEnum.IssuedInvoiceCreditNote;
    }

    #region properties

    [IgnoreDataMember]
    [RangeEnum(typeof(DocumentTypeEnum))]
    public override DocumentTypeEnum DocumentType
    {
      get
      {
        // Fixed value, independent of InvoiceType, so it never reaches the base switch.
        return DocumentTypeEnum.IssuedInvoiceCreditNote;
      }
    }

    #endregion
  }
}
