// Stands in for FFImageLoading.Forms's CachedImage: an Image (Source, Aspect, sizes) that also carries the transformations to apply.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}
