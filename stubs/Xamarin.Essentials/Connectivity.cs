// Stand-in for Xamarin.Essentials' Connectivity: this machine is taken to be online.
namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
