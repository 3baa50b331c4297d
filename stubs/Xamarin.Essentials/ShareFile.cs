// Stand-in for Xamarin.Essentials' ShareFile: a file to share.
namespace Xamarin.Essentials
{
    public class ShareFile : FileBase
    {
        public ShareFile(string fullPath)
            : base(fullPath)
        {
        }
    }
}
