// Stands in for Xamarin.Forms.Platform.Android's device info: the screen of the stand-in device.
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal class AndroidDeviceInfo : DeviceInfo
    {
        private readonly Context _context;

        public AndroidDeviceInfo(Context context)
        {
            _context = context;
            // Orientation stays portrait here, while Xamarin.Forms follows the device
            // configuration.
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        private global::Android.Util.DisplayMetrics Metrics => _context.Resources.DisplayMetrics;

        public override Size PixelScreenSize => new Size(Metrics.WidthPixels, Metrics.HeightPixels);

        public override Size ScaledScreenSize => new Size(Metrics.WidthPixels / Metrics.Density, Metrics.HeightPixels / Metrics.Density);

        public override double ScalingFactor => Metrics.Density;
    }
}
