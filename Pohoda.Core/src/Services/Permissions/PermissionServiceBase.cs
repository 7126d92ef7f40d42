/*
 * Public entry point for the Bluetooth connect permission. It awaits the platform-specific
 * check-and-request step that each subclass supplies, and is registered in IoC as a singleton with
 * its interfaces.
 */
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.Permissions.Interfaces;
using Pohoda.Core.Util;
using Velsara.Common.Util;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Permissions
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class PermissionServiceBase : IPermissionService
    {
        protected abstract Task<PermissionResult> CheckAndRequestBluetoothConnectPermission();

        public async Task<PermissionResult> ResolveBluetoothConnectPermission()
        {
            return await CheckAndRequestBluetoothConnectPermission();
        }
    }
}
