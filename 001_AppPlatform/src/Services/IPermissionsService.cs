/*
 * Checks and requests Xamarin.Essentials permissions, either one at a time or as a batch that
 * returns a status for each permission.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace App.Platform.Services
{
    /// <summary>
    /// Permissions service.
    /// </summary>
    public interface IPermissionsService
    {
        /// <summary>
        /// The generic parameter lets callers pass an instance of any concrete BasePermission
        /// subclass.
        /// </summary>
        Task<PermissionStatus> CheckPermissionAsync<T>(T permission) where T : BasePermission;

        Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission) where T : BasePermission;

        /// <summary>
        /// The result dictionary is keyed by each BasePermission passed in.
        /// </summary>
        Task<Dictionary<BasePermission, PermissionStatus>> CheckAndRequestPermissionsAsync<T>(T[] permissions) where T : BasePermission;

        Task<PermissionStatus> RequestPermissionAsync<T>(T permission) where T : BasePermission;
    }
}
