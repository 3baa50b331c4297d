/*
 * Wraps Xamarin.Essentials permission checks and requests. A permission is requested only when its
 * current status is not Granted, and a batch is processed one permission after another, collecting
 * each final status.
 */
using App.Platform.Ioc;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace App.Platform.Services
{
    [Provides(typeof(IPermissionsService))]
    public class PermissionsService : IPermissionsService
    {
        public async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission) where T : BasePermission
        {
            var status = await permission.CheckStatusAsync();
            if (status != PermissionStatus.Granted)
            {
                status = await permission.RequestAsync();
            }

            return status;
        }

        public async Task<Dictionary<BasePermission, PermissionStatus>> CheckAndRequestPermissionsAsync<T>(T[] permissions) where T : BasePermission
        {
            var result = new Dictionary<BasePermission, PermissionStatus>();
            // Each call is awaited in turn, so prompts appear one at a time; an empty array gives
            // an empty dictionary.
            foreach (var permission in permissions)
            {
                var status = await CheckAndRequestPermissionAsync(permission);

                // Add throws if the same permission object appears twice in the array.
                result.Add(permission, status);
            }

            return result;
        }

        public async Task<PermissionStatus> CheckPermissionAsync<T>(T permission) where T : BasePermission => await permission.CheckStatusAsync();

        public async Task<PermissionStatus> RequestPermissionAsync<T>(T permission) where T : BasePermission => await permission.RequestAsync();
    }
}
