// Stand-in for Xamarin.Essentials' FileResult: a file a picker gave back.
namespace Xamarin.Essentials
{
    public class FileResult : FileBase
    {
        public FileResult(string fullPath)
            : base(fullPath)
        {
        }
    }
}
