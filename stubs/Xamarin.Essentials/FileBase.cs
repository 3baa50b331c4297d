// Stand-in for Xamarin.Essentials' FileBase: a file by its full path.
namespace Xamarin.Essentials
{
    public class FileBase
    {
        public FileBase(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}
