// Stand-in for Xamarin.Essentials' Share: nothing shares here, so it says on standard output what would.
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Share
    {
        public static Task RequestAsync(ShareMultipleFilesRequest request)
        {
            Console.WriteLine($"[share] {string.Join(", ", request.Files.Select(f => f.FullPath))}");
            return Task.CompletedTask;
        }
    }
}
