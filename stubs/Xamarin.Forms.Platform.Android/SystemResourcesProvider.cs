// Stands in for Xamarin.Forms.Platform.Android's system resources: the device styles Xamarin.Forms
// looks up.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            // These are empty Label styles; Xamarin.Forms fills them from Android text
            // appearances.
            foreach (var key in new[] { Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.BodyStyleKey, Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                resources[key] = new Style(typeof(Label));
            return resources;
        }
    }
}
