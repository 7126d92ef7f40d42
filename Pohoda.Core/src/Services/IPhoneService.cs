/*
 * Calls numbers, starts e-mails with an optional subject, and opens the app store page.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services
{
    public interface IPhoneService
    {
        Task Call(string number);

        Task SendEmail(string email, string subject = null);

        void OpenAppStoreWithCurrentApp();
    }
}
