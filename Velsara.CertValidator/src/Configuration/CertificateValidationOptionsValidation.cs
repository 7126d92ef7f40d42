/*
 * Validates CertificateValidationOptions by returning the first failure among a null options
 * object and a missing or blank error recipient, SMTP host or website. The port, the logging
 * numbers, CertValidationEnabled and the options name are not checked.
 */
using Microsoft.Extensions.Options;

namespace Velsara.CertValidator.Configuration
{
    public class CertificateValidationOptionsValidation : IValidateOptions<CertificateValidationOptions>
    {
        public ValidateOptionsResult Validate(string name, CertificateValidationOptions options)
        {
            if (options == null)
                return ValidateOptionsResult.Fail("Certificate validation options have to be specified");

            if (string.IsNullOrWhiteSpace(options.ErrorEmailRecipient))
                return ValidateOptionsResult.Fail($"ErrorEmailRecipient has to be specified.");

            if (string.IsNullOrWhiteSpace(options.SmtpHost))
                return ValidateOptionsResult.Fail($"SmtpHost has to be specified.");

            if (string.IsNullOrWhiteSpace(options.CertValidatorWebsite))
                return ValidateOptionsResult.Fail($"CertValidatorWebsite has to be specified.");

            return ValidateOptionsResult.Success;
        }
    }
}
