/*
 * Holds the outcome of a permission request as one flag, built through the Granted and Denied
 * factory methods.
 */
namespace Pohoda.Droid.Services.Permissions
{
    public class PermissionResult
    {
        public static PermissionResult Granted()
        {
            return new PermissionResult() {IsGranted = true};
        }

        public static PermissionResult Denied()
        {
            return new PermissionResult() {IsGranted = false};
        }

        /// <summary>
        /// The setter is public, so a result can be changed after a factory creates it.
        /// </summary>
        public bool IsGranted { get; set; }
    }
}
