/*
 * Fills a Xamarin.Forms ResourceDictionary with styles from embedded resources chosen by a list of
 * names, one name or a page type, and reads or writes global resources.
 */
using Xamarin.Forms;
using System.Collections.Generic;

namespace App.Platform.Services.ResourceService
{
    public interface IResourceDictionaryService
    {
        void ApplyStylesFromEmbedded(ResourceDictionary dictionary, IEnumerable<string> collection);
        void ApplyStylesFromEmbedded(ResourceDictionary dictionary, string embeddedName);
        void ApplyStylesFromEmbedded(ResourceDictionary dictionary, System.Type pageType);

        T GetGlobalResource<T>(string key, T defaultValue = default(T));
        void SetGlobalResource(string key, object value);
    }
}
