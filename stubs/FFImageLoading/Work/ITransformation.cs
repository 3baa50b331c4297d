// Stands in for FFImageLoading.Work's ITransformation: a change applied to an image before it is shown.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
