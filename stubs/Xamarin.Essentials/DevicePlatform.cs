// Stand-in for Xamarin.Essentials' DevicePlatform and DeviceIdiom: the values DeviceInfo reports here.
namespace Xamarin.Essentials
{
    public enum DevicePlatform
    {
        Android
    }

    public enum DeviceIdiom
    {
        Phone
    }
}
