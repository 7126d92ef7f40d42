/*
 * Extends issued invoices with corrective-document items and a link to the document being
 * corrected, and marks the type with UseClassNameAsEntityDescriptionForSyncKeys.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.Attributes;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.DataModels.Documents
{
  /// <summary>
  /// Základní třída pro Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocumentBase.
  /// </summary>
  [UseClassNameAsEntityDescriptionForSyncKeys]
  public class IssuedInvoiceCorrectiveTaxDocumentBase : IssuedInvoiceBase<IssuedInvoiceCorrectiveTaxDocumentItem>, IIssuedInvoiceCorrectiveTaxDocument
  {
    #region properties

    /// <summary>
    /// Interní číslo dokladu, který je opravován.
    /// </summary>
    private Guid correctedDocumentGuid;

    /// <summary>
    /// Non-nullable, so a corrective document without a link holds Guid.Empty. No attribute here
    /// checks for that. The setter skips equal values before notifying.
    /// </summary>
    [Display(ResourceType = typeof(SharedStrings), Name = "CorrectedDocumentGuid")]
    public Guid CorrectedDocumentGuid
    {
      get => correctedDocumentGuid;
      set
      {
        if (correctedDocumentGuid == value)
        {
          return;
        }
        correctedDocumentGuid = value;
        RaisePropertyChanged("CorrectedDocumentGuid");
      }
    }
    #endregion
  }
}
