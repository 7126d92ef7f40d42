/*
 * Contract for validating one e-mail address or an address list, and for turning comma separators
 * into semicolons.
 */
namespace Velsara.Common.Services.Interfaces
{
    public interface IEmailValidationService
    {
        bool IsEmailListValid(string emails);
        bool IsEmailValid(string email);
        string ReplaceCommaSeparatorToSemicolon(string email);
    }
}
