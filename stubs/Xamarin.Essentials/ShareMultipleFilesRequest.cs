// Stand-in for Xamarin.Essentials' ShareMultipleFilesRequest: the files to share.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public class ShareMultipleFilesRequest
    {
        public List<ShareFile> Files { get; set; }
    }
}
