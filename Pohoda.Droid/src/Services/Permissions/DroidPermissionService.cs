/*
 * Checks and requests Android runtime permissions and turns the callback-based answer into a task.
 * A request stores a TaskCompletionSource under its request code, calls
 * ActivityCompat.RequestPermissions and returns the pending task. That task completes only when
 * the hosting activity forwards the system result to OnPermissionResponse. OnPermissionResponse
 * looks up the code, removes the entry and completes the task as granted or denied.
 * CheckAndRequestPermission grants at once if the permission is already held, and shows a
 * rationale dialog before requesting when Android asks for one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Pohoda.Core;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Permissions;
using Permission = Android.Content.PM.Permission;

namespace Pohoda.Droid.Services.Permissions;

public class DroidPermissionService : PermissionServiceBase
{
    /// <summary>
    /// Request codes are the keys of the pending-request cache, so each kind of request needs its
    /// own code.
    /// </summary>
    public static int VideoCallPermissionRequestCode = 1;
    public static int BluetoothConnectPermissionRequestCode = 10;

    private ICurrentActivityResolver currentActivityResolver;
    /// <summary>
    /// Resolved from the container on first access and cached afterwards.
    /// </summary>
    public ICurrentActivityResolver CurrentActivityResolver => currentActivityResolver ??= MvvmCross.Mvx.IoCProvider.Resolve<ICurrentActivityResolver>();
    /// <summary>
    /// Holds at most one pending request per code. A new request with the same code replaces the
    /// stored entry.
    /// </summary>
    private readonly Dictionary<int, PermissionRequest> permissionRequestCache;

    public DroidPermissionService()
    {
        permissionRequestCache = new Dictionary<int, PermissionRequest>();
    }

    public bool HasPermission(Android.Content.Context context, string permission)
    {
        return ContextCompat.CheckSelfPermission(context, permission) == Permission.Granted;
    }

    public bool ShouldShowPermissionRequestRationale(Android.App.Activity activity, string permission)
    {
        return ActivityCompat.ShouldShowRequestPermissionRationale(activity, permission);
    }

    public Task<PermissionResult> RequestPermission(Android.App.Activity activity, string permission, int requestCode)
    {
        return RequestPermissions(activity, new string[] {permission}, requestCode);
    }

    public Task<PermissionResult> RequestPermissions(Android.App.Activity activity,  string[] permissions, int requestCode)
    {
        var permissionRequestTask = new TaskCompletionSource<PermissionResult>();
        var permissionRequest = new PermissionRequest
        {
            RequestCode = requestCode,
            TaskCompletionSource = permissionRequestTask,
            Activity = activity
        };

        // The entry is stored before the system call, so it is already in place when the response
        // arrives.
        permissionRequestCache[requestCode] = permissionRequest;
        ActivityCompat.RequestPermissions(activity, permissions, requestCode);

        return permissionRequestTask.Task;
    }

    /// <summary>
    /// Reports granted without asking on SDK level R and lower, because BLUETOOTH_CONNECT is a
    /// runtime permission only on later levels. Reports denied when there is no top activity to
    /// request from.
    /// </summary>
    protected override async Task<PermissionResult> CheckAndRequestBluetoothConnectPermission()
    {
        if ((int) Build.VERSION.SdkInt <= (int) BuildVersionCodes.R)
        {
            return PermissionResult.Granted();
        }

        if (CurrentActivityResolver.CurrentTopActivity == null)
        {
            return PermissionResult.Denied();
        }

        return await CheckAndRequestPermission(CurrentActivityResolver.CurrentTopActivity, BluetoothConnectPermissionRequestCode,
            Manifest.Permission.BluetoothConnect, SharedStrings.BluetoothPermissionRequestRationale);
    }

    /// <summary>
    /// Video calls request the CALL_PHONE permission under VideoCallPermissionRequestCode.
    /// </summary>
    public Task<PermissionResult> CheckAndRequestVideoCallPermission(Android.App.Activity activity)
    {
        return CheckAndRequestPermission(activity, VideoCallPermissionRequestCode, Manifest.Permission.CallPhone, SharedStrings.VideoCallPemissionRequestRationale);
    }

    private async Task<PermissionResult> CheckAndRequestPermission(Android.App.Activity activity, int requestCode, string permission, string rationaleText)
    {
        if (HasPermission(activity, permission))
        {
            return PermissionResult.Granted();
        }

        // Android returns true here after the user has declined once without choosing not to be
        // asked again. The rationale dialog is awaited, so the system prompt appears only after it
        // closes.
        if (ShouldShowPermissionRequestRationale(activity, permission))
        {
            var userInteractionService = MvvmCross.Mvx.IoCProvider.Resolve<IUserInteractionService>();
            await userInteractionService.ShowAlertDialogAsync(SharedStrings.PermissionRequestRationaleTitle, rationaleText);
        }

        return await RequestPermission(activity, permission, requestCode);
    }

    /// <summary>
    /// Codes with no pending entry are ignored. The result is granted only when grantResults holds
    /// exactly one entry and that entry is Granted. An empty array, which Android returns for an
    /// interrupted request, completes as denied.
    /// </summary>
    public void OnPermissionResponse(int requestCode, string[] permissions, Permission[] grantResults)
    {
        if (!permissionRequestCache.TryGetValue(requestCode, out PermissionRequest permissionRequest))
        {
            return;
        }

        // The entry is removed before the task is completed, so the code is free for the next
        // request.
        permissionRequestCache.Remove(requestCode);

        if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
        {
            permissionRequest.TaskCompletionSource.SetResult(PermissionResult.Granted());
        }
        else
        {
            permissionRequest.TaskCompletionSource.SetResult(PermissionResult.Denied());
        }
    }

    /// <summary>
    /// Pending-request record. Only TaskCompletionSource is read back, in OnPermissionResponse.
    /// </summary>
    private class PermissionRequest
    {
        public int RequestCode { get; set; }
        public TaskCompletionSource<PermissionResult> TaskCompletionSource { get; set; }
        public Android.App.Activity Activity { get; set; }
    }
}
