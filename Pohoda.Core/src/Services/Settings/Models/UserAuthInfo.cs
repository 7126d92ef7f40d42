/*
 * Plain holder for the user's login data and auth cookie, with no logic of its own.
 */
namespace Pohoda.Core.Services.Settings.Models
{
    public class UserAuthInfo
    {
        public string Login { get; set; }

        public string Password { get; set; }

        public string LoginCode { get; set; }

        public string AuthCookie { get; set; }

        public string LorbeVikId { get; set; }
    }
}
