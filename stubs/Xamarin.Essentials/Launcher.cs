// Stand-in for Xamarin.Essentials' Launcher: nothing opens here, so it says on standard output what
// would, and records it (Opened) for tests to read.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static ConcurrentQueue<Uri> Opened { get; } = new ConcurrentQueue<Uri>();

        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Console.WriteLine($"[launcher] {uri}");
            Opened.Enqueue(uri);
            return Task.FromResult(true);
        }
    }
}
