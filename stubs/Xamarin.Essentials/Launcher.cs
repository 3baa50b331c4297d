// Stand-in for Xamarin.Essentials' Launcher: nothing opens here, so it says on standard output what would.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Console.WriteLine($"[launcher] {uri}");
            return Task.FromResult(true);
        }
    }
}
