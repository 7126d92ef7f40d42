/*
 * Settings bound from the configuration section named by CertificateValidationSectionName;
 * nullable members let an unset value be told apart from zero or false.
 */
namespace Velsara.CertValidator.Configuration
{
    public class CertificateValidationOptions
    {
        public bool? CertValidationEnabled { get; set; }
        public string ErrorEmailRecipient { get; set; }
        public string SmtpHost { get; set; }
        public int? SmtpPort { get; set; }
        public string CertValidatorWebsite { get; set; }

        public int? ExceptionLoggingInterval { get; set; }
        public int? ExceptionLoggingLimit { get; set; }
        public int? ExceptionLoggingLimitMultiplier { get; set; }

        public static string CertificateValidationSectionName = "CertificateValidation";
    }
}
