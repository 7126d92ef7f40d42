using System.Linq;
using System.Text.RegularExpressions;
using Velsara.Common.Extensions;
using Velsara.Common.Services.Interfaces;
using static Velsara.DependencyInjection.StwDi;

namespace Velsara.Common.Services
{
    [Singleton]
    public class EmailValidationService : IEmailValidationService
    {
        private static readonly Regex EmailRegex = new Regex(@"^[^@\s;,]+@[^@\s;,]+\.[^@\s;,.]+$");

        /// <summary>
        /// Every address of a semicolon separated list must be valid; a list without addresses
        /// passes.
        /// </summary>
        public bool IsEmailListValid(string emails) => emails.SplitEmailsSeparatedWithSemicolon().All(IsEmailValid);

        public bool IsEmailValid(string email) => email != null && EmailRegex.IsMatch(email.Trim());

        public string ReplaceCommaSeparatorToSemicolon(string email) => email?.Replace(',', ';');
    }
}
