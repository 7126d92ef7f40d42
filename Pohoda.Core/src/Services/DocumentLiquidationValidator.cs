/*
 * Validates a liquidation with DataAnnotations and puts the document date in the validation
 * context items under "Date", where attributes can compare the liquidation against it. On failure
 * every error message is shown in one alert, one per line, and false is returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DocumentLiquidationValidator
    {
        public async Task<bool> ValidateDocumentLiquidation(DateTime documentDate, ILiquidation liquidation)
        {
            var documentContext = new Dictionary<object, object> { { "Date", documentDate } };
            var validationContext = new ValidationContext(liquidation, documentContext);
            var results = new List<ValidationResult>();
            // Passing true checks every validation attribute on every property, not only the
            // required ones, so the alert lists all problems at once.
            if (Validator.TryValidateObject(liquidation, validationContext, results, true))
            {
                return true;
            }

            await Mvx.IoCProvider.Resolve<IUserInteractionService>()
                .ShowAlertAsync(results.Select(x => x.ErrorMessage).JoinStringsWith(Environment.NewLine));
            // Returned only after the alert task completes, so the caller resumes after the
            // dialog.
            return false;
        }
    }
}
