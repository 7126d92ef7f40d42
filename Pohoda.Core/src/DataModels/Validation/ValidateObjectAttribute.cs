/*
 * Validates a nested object by running Validator over all its properties. If any property fails,
 * every result is gathered into one CompositeValidationResult for the outer member.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.DataModels.Validation
{
    public class ValidateObjectAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var results = new List<ValidationResult>();
            var context = new ValidationContext(value, null, null);

            Validator.TryValidateObject(value, context, results, validateAllProperties: true);

            if (results.Count == 0)
            {
                return ValidationResult.Success;
            }

            // The composite's message names the outer member's display name; each inner result is
            // added to it through AddResult together with the outer context.
            var compositeResults = new CompositeValidationResult($"Validation for {validationContext.DisplayName} failed!");

            foreach (var validationResult in results)
            {
                compositeResults.AddResult(validationResult, validationContext);
            }

            return compositeResults;
        }
    }
}
