// Stand-in for Plugin.Permissions (3.x enum API): the statuses are Stubs.Phone.Permissions, and a request
// gets Stubs.Phone.PermissionAnswer from the user. Every task completes at once.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using Stubs;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Camera, Location, Storage }

    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    public class PermissionsImplementation : IPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        internal static PermissionStatus Status(Permission permission)
        {
            // A permission not listed in Phone.Permissions counts as Granted, so nothing is asked
            // for it; Plugin.Permissions on Android reports Denied for a permission the user has
            // not granted.
            lock (Phone.Permissions) return Phone.Permissions.TryGetValue(permission, out var status) ? status : PermissionStatus.Granted;
        }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(Status(permission));

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) => Task.FromResult(Status(permission) == PermissionStatus.Denied);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                if (Status(permission) != PermissionStatus.Granted)
                {
                    lock (Phone.Permissions) Phone.Permissions[permission] = Phone.PermissionAnswer;
                    Phone.Tell("permission asked: " + permission + " -> " + Phone.PermissionAnswer);
                }
                results[permission] = Status(permission);
            }
            return Task.FromResult(results);
        }

        /// <summary>Android hands the system dialog's answers here; the stand-in's requests are answered already.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, object grantResults) { }
    }
}
