using System;
using System.Threading.Tasks;
using Android.App;
using Velsara.Eet.Clients;

namespace Velsara.Eet.Droid.Security
{
    /// <summary>
    /// Lets the user pick the EET signing certificate from the device's key chain, or install one.
    /// </summary>
    public interface ICertificateManager
    {
        Task<string> RequestCertificateAccess(EetConfiguration config, Activity activity);

        Task<bool> SelectAndInstallCertificateToSystem(Activity activity, Func<TaskCompletionSource<bool>> getInstallCertificateTaskCompletionSource);
    }
}
