// Stands in for Mono.Android's Android.Views.IViewParent: what a view is attached to.
namespace Android.Views
{
    public interface IViewParent
    {
    }
}
