// Stand-in for Xamarin.Essentials' NetworkAccess: the access levels that callers compare with.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Internet
    }
}
