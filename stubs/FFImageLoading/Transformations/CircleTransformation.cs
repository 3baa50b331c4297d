// Stands in for FFImageLoading.Transformations's CircleTransformation: crops the image to a circle when drawn.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
