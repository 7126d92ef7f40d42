/*
 * Outcome of a permission check. The Granted and Denied factories each return a new instance with
 * IsGranted set to true or false.
 */
namespace Pohoda.Core.Services.Permissions
{
    public class PermissionResult
    {
        public static PermissionResult Granted()
        {
            return new PermissionResult()
            {
                IsGranted = true
            };
        }

        public static PermissionResult Denied()
        {
            return new PermissionResult()
            {
                IsGranted = false
            };
        }

        public bool IsGranted { get; set; }

    }
}
