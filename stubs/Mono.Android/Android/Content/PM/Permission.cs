// Stands in for Mono.Android's Android.Content.PM.Permission: whether a runtime permission was granted.
namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
        Denied = -1
    }
}
