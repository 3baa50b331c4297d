// Stand-in for Xamarin.Essentials' Permissions: nothing here asks the user, so every permission is granted.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Permissions
    {
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class CalendarRead : BasePermission
        {
        }

        public class CalendarWrite : BasePermission
        {
        }

        public class Reminders : BasePermission
        {
        }
    }
}
