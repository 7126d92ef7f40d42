/*
 * Asks for Bluetooth connect permission and returns a PermissionResult.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Permissions.Interfaces
{
    public interface IPermissionService
    {
        Task<PermissionResult> ResolveBluetoothConnectPermission();
    }
}
