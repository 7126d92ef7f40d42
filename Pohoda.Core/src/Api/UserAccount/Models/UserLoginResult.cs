using Pohoda.Core.Api.UserAccount.Constants;

namespace Pohoda.Core.Api.UserAccount.Models
{
    /// <summary>
    /// Outcome of a login attempt; ErrorType tells which follow-up step the app needs.
    /// </summary>
    public class UserLoginResult
    {
        /// <summary>
        /// Set only for the specific states recognised from a failed login response.
        /// </summary>
        public LoginResponseErrorTypeEnum ErrorType { get; set; }


        /// <summary>
        /// General and service communication message.
        /// </summary>
        public string? Message { get; set; }
    }
}
