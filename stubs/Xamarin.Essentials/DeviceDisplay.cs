// Stand-in for Xamarin.Essentials' DeviceDisplay: a plain phone-sized main display.
namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        /// <summary>
        /// 1080 x 1920 pixels at density 3, that is 360 x 640 device-independent units.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920, 3);
    }
}
