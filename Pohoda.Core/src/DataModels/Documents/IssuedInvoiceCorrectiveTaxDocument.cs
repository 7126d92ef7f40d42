/*
 * Concrete corrective tax document. The constructor sets the corrective invoice type, and
 * DocumentType is overridden to return the corrective type directly instead of going through the
 * base switch.
 */
using Velsara.Common.Constants.Enums;
using System.Runtime.Serialization;
using Attributes = Velsara.Common.Attributes;
using SQLite;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.Documents
{
  /// <summary>
  /// Doklad opravného daňového dokladu.
  /// </summary>
  [Table("Invoice")]
  public class IssuedInvoiceCorrectiveTaxDocument : IssuedInvoiceCorrectiveTaxDocumentBase
  {
    public IssuedInvoiceCorrectiveTaxDocument()
    {
      InvoiceType = InvoiceTypeEnum.IssuedInvoiceCorrectiveTaxDocument;
    }

    #region properties

    [IgnoreDataMember]
    [RangeEnum(typeof(DocumentTypeEnum))]
    public override DocumentTypeEnum DocumentType
    {
      get
      {
        // Constant regardless of InvoiceType, so a later change of InvoiceType does not alter it.
        return DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument;
      }
    }

    #endregion
  }
}
