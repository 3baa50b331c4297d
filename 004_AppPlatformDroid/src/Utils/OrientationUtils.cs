/*
 * Translates the shared code's set of allowed interface orientations into the one Android activity
 * orientation that allows that same set, as an extension method on the flags value.
 */
using Android.Content.PM;
using App.Platform.Forms;

namespace App.Platform.Droid.Utils
{
    public static class OrientationUtils
    {
        /// <summary>
        /// The activity orientation that allows exactly the given orientations where Android has
        /// one; any other mix follows the sensor in all four.
        /// </summary>
        public static ScreenOrientation ToNative(this InterfaceOrientations orientations)
        {
            // The switch compares the whole combined value, so a mix such as Portrait |
            // LandscapeLeft matches no case and falls to FullSensor, which also allows landscape
            // right and upside down.
            switch (orientations)
            {
                // No orientation asked for leaves the choice to the system.
                case InterfaceOrientations.None:
                    return ScreenOrientation.Unspecified;
                case InterfaceOrientations.Portrait:
                    return ScreenOrientation.Portrait;
                case InterfaceOrientations.PortraitUpsideDown:
                    return ScreenOrientation.ReversePortrait;
                case InterfaceOrientations.LandscapeLeft:
                    return ScreenOrientation.Landscape;
                case InterfaceOrientations.LandscapeRight:
                    return ScreenOrientation.ReverseLandscape;
                case InterfaceOrientations.Portrait | InterfaceOrientations.PortraitUpsideDown:
                    return ScreenOrientation.SensorPortrait;
                case InterfaceOrientations.LandscapeLeft | InterfaceOrientations.LandscapeRight:
                    return ScreenOrientation.SensorLandscape;
                default:
                    return ScreenOrientation.FullSensor;
            }
        }
    }
}
