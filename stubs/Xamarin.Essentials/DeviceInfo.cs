// Stand-in for Xamarin.Essentials' DeviceInfo: this machine, seen as the phone the Android head runs on.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Model => "AndroidHost";

        public static string Manufacturer => Environment.MachineName;

        public static string VersionString => Environment.OSVersion.Version.ToString();

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        /// <summary>
        /// The host is the device itself, not an emulator of one.
        /// </summary>
        public static DeviceType DeviceType => DeviceType.Physical;
    }
}
