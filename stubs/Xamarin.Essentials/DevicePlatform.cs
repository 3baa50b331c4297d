// Stand-in for Xamarin.Essentials' DevicePlatform, DeviceIdiom and DeviceType: the values DeviceInfo reports here.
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

    public enum DeviceType
    {
        Physical,
        Virtual
    }
}
