// Stand-in for Xamarin.Essentials' Connectivity: this machine is taken to be online, unless
// DEVICE_OFFLINE=1 says the device has lost its network (tests switch it).
using System;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => Environment.GetEnvironmentVariable("DEVICE_OFFLINE") == "1" ? NetworkAccess.None : NetworkAccess.Internet;
    }
}
