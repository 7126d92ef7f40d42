/*
 * Validation attribute that checks that a corrective tax document is not dated before the invoice
 * it corrects. The corrected invoice is fetched by CorrectedDocumentGuid through the
 * issued-invoice repository resolved from the IoC container. Both dates are normalized before
 * comparison, and the failure message shows the original invoice's date. Objects that do not
 * implement the corrective-document interface pass unchecked.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.DataModels
{
    public class IssuedInvoiceCorrectiveTaxDocumentDateDueValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid( object? value, ValidationContext validationContext )
        {
            if ( !( validationContext.ObjectInstance is IIssuedInvoiceCorrectiveTaxDocument doc ) )
            {
                return ValidationResult.Success;
            }

            DateTime correctiveInvoiceDate = doc.Date.NormalizeTimeZone();
            // First throws if no invoice matches the corrected Guid, so the corrected invoice must
            // exist in the repository. AsEnumerable makes the Date projection run in memory rather
            // than in the query.
            DateTime issuedInvoiceDate     = Mvx.IoCProvider.Resolve<IssuedInvoiceRepository>().GetQuery()
                                                .Where( x => x.Guid == doc.CorrectedDocumentGuid )
                                                .AsEnumerable()
                                                .Select( x => x.Date )
                                                .First()
                                                .NormalizeTimeZone();

            // Both dates are cut to midnight, so only the calendar day is compared.
            // An invoice at 14:00 and a correction later that same day therefore pass.
            if ( !( issuedInvoiceDate.Date <= correctiveInvoiceDate.Date ) )
            {
                // For example, an invoice dated the 10th and a correction dated the 9th fail, and
                // the error names the invoice date in dd.MM.yyyy form and is attached to the
                // validated member.
                return new ValidationResult(
                    string.Format( SharedStrings.IssuedInvoiceCorrectiveTaxDocumentDateCannotByBiggerThenIssuedInvoiceDate,
                        issuedInvoiceDate.ToString("dd.MM.yyyy")),
                    new[] { validationContext.MemberName} );
            }

            return ValidationResult.Success;
        }
    }
}
