/*
 * Loads XAML resource dictionaries embedded in two assemblies and merges them into a target
 * dictionary, base assembly first and app assembly over it. When a style key already exists, the
 * incoming style replaces the old one but first inherits every setter whose property it does not
 * set. It inherits from both the style already in the target and the same-keyed style in the
 * application's global resources. Lists of styles under one key are collapsed into one style
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using App.Platform.Forms;
using App.Platform.Ioc;
using App.Platform.Providers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App.Platform.Services.ResourceService
{
    public class ResourceDictionaryService: IResourceDictionaryService
    {
        /// <summary>
        /// Supplies the base and app assemblies whose manifest resources are searched.
        /// </summary>
        private readonly App.Platform.Forms.AppDomain _appDomain;

        public ResourceDictionaryService(App.Platform.Forms.AppDomain appDomain)
        {
            _appDomain = appDomain;
        }

        /// <inheritdoc cref="IResourceDictionaryService" />
        public void ApplyStylesFromEmbedded(ResourceDictionary dictionary,
            IEnumerable<string> collection)
        {
            foreach (var name in collection)
            {
                ApplyStylesFromEmbedded(dictionary, name);
            }
        }

        /// <inheritdoc cref="IResourceDictionaryService" />
        public void ApplyStylesFromEmbedded(ResourceDictionary dictionary,
            string embeddedName)
        {
            // Matching is by substring, so "Buttons" matches a resource such as
            // "My.App.Styles.Buttons.xaml"; only the first match in each assembly is used.
            string baseXamlStyleName = _appDomain.BaseAssembly.GetManifestResourceNames()
                .FirstOrDefault(x => x.Contains($".{embeddedName}.xaml"));
            string appXamlStyleName = _appDomain.AppAssembly.GetManifestResourceNames()
                .FirstOrDefault(x => x.Contains($".{embeddedName}.xaml"));

            try
            {
                // Base styles are merged before app styles, so for a shared key the app entry is
                // written last and wins. An exception in either step is logged and stops the rest
                // of the merging.
                if (!string.IsNullOrEmpty(baseXamlStyleName))
                {
                    var baseStyles = ReadXaml(_appDomain.BaseAssembly, baseXamlStyleName);
                    MergeDictionares(dictionary, baseStyles);
                }

                if (!string.IsNullOrEmpty(appXamlStyleName))
                {
                    var appStyles = ReadXaml(_appDomain.AppAssembly, appXamlStyleName);
                    MergeDictionares(dictionary, appStyles);
                }
            }
            catch (Exception ex)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Error(ex.Message, ex);
            }
        }

        /// <inheritdoc cref="IResourceDictionaryService" />
        public void ApplyStylesFromEmbedded(ResourceDictionary dictionary, Type pageType)
        {
            string xamlName = pageType.Name;
            // The attribute is looked up with inheritance, so a page subclass uses its base
            // class's XamlRef name; without one the type's short name is used.
            var attribute = pageType.GetCustomAttribute<XamlRefAttribute>(true);

            if (attribute != null)
            {
                xamlName = attribute.XamlName;
            }

            ApplyStylesFromEmbedded(dictionary, xamlName);
        }

        /// <inheritdoc cref="IResourceDictionaryService" />
        public T GetGlobalResource<T>(string key, T defaultValue = default)
        {
            App.Platform.Forms.Application.Instanse.Resources.TryGetValue(key, out object value);
            // A missing key leaves value null, which fails the type test, as does a value of
            // another type; both cases return defaultValue.
            if (value is T converted)
            {
                defaultValue = converted;
            }
            
            return defaultValue;
        }

        /// <inheritdoc cref="IResourceDictionaryService" />
        public void SetGlobalResource(string key, object value)
        {
            // Any exception thrown by the assignment is caught and dropped.
            try
            {
                App.Platform.Forms.Application.Instanse.Resources[key] = value;
            }
            catch
            {
            }
        }

        private ResourceDictionary ReadXaml(Assembly assembly, string xamlName)
        {
            var xaml = new ResourceDictionary();
            using (var stream = assembly.GetManifestResourceStream(xamlName))
            {
                // A resource name with no stream yields an empty dictionary rather than an error.
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        xaml.LoadFromXaml(reader.ReadToEnd());
                    }
                }
            }

            return xaml;
        }

        /// <summary>
        /// Collapses a list into its first style. Setters from every style are applied to it in
        /// list order, adding new properties and overwriting values of existing ones, so later
        /// styles win. E.g. [A: Color=Red, B: Color=Blue, FontSize=12] gives A with Color=Blue and
        /// FontSize=12.
        /// </summary>
        private Style MergeStyles(List<Style> styles)
        {
            var setters = styles.SelectMany(x => x.Setters);
            var mergedStyle = styles.ToList().FirstOrDefault();

            foreach (var setter in setters)
            {
                var existingSetter = mergedStyle.Setters.FirstOrDefault(x => x.Property == setter.Property);

                if (existingSetter == null)
                {
                    mergedStyle.Setters.Add(setter);
                }
                else
                {
                    existingSetter.Value = setter.Value;
                }
            }

            return mergedStyle;
        }

        private void MergeDictionares(ResourceDictionary target,
            ResourceDictionary source)
        {
            // Entries from merged dictionaries are read through a non-public property by
            // reflection, copied into a new dictionary and then merged into source itself, so
            // they are also processed as ordinary keys below.
            if (source.MergedDictionaries.Any())
            {
                var mergedResourcesProperty = typeof(ResourceDictionary).GetProperty(
                    "MergedResources", BindingFlags.Instance | BindingFlags.NonPublic);
                var resourcesDict = new ResourceDictionary();

                foreach (var (key, value) in (IEnumerable<KeyValuePair<String, Object>>)mergedResourcesProperty.GetValue(source))
                {
                    resourcesDict.TryAdd(key, value);
                }

                // resourcesDict has no merged dictionaries of its own, so this call copies the
                // flattened entries into source without recursing further.
                MergeDictionares(source, resourcesDict);
            }

            foreach (var key in source.Keys)
            {
                var value = source[key];

                // The list is changed in place, so the source dictionary also ends up holding the
                // single merged style.
                if (value is List<Style> styles)
                {
                    var mergedStyle = MergeStyles(styles);
                    styles.Clear();
                    styles.Add(mergedStyle);
                }

                Style newStyle = null;
                Style baseStyle = null;

                // A new key is copied as is; a non-style value under an existing key is simply
                // replaced.
                if (target.ContainsKey(key) == false)
                {
                    target.Add(key, value);
                }
                else
                {
                    if (value is Style st)
                    {
                        newStyle = st;
                        baseStyle = (Style)target[key];
                    }

                    if (value is List<Style> styles1)
                    {
                        newStyle = styles1.FirstOrDefault();
                        baseStyle = (target[key] as List<Style>)?.FirstOrDefault();
                    }

                    // Setters are gathered first and added afterwards, so the new style keeps its
                    // own values and gains only the properties it lacks. E.g. base {Color=Red,
                    // Margin=4} and new {Color=Blue} give new {Color=Blue, Margin=4}.
                    if (baseStyle != null)
                    {
                        var setters = new List<Setter>();

                        foreach (var setter in baseStyle.Setters)
                        {
                            if (newStyle?.Setters.FirstOrDefault(x => x.Property == setter.Property) == null)
                            {
                                setters.Add(setter);
                            }
                        }

                        foreach (var setter in setters)
                        {
                            newStyle?.Setters.Add(setter);
                        }
                    }

                    // The incoming value replaces the target entry, carrying the inherited setters
                    // with it.
                    target[key] = value;
                }

                newStyle = null;
                baseStyle = null;


                // A second pass applies the same fill-in rule against the application's global
                // resource with the same key, for new and existing keys alike.
                if (value is Style st1)
                {
                    newStyle = st1;
                    baseStyle = GetGlobalResource<Style>(key);
                }

                if (value is List<Style> styles2)
                {
                    newStyle = styles2.FirstOrDefault();
                    baseStyle = GetGlobalResource<List<Style>>(key)?.FirstOrDefault();
                }

                if (baseStyle != null)
                {
                    var setters = new List<Setter>();

                    foreach (var setter in baseStyle.Setters)
                    {
                        if (newStyle?.Setters.FirstOrDefault(x => x.Property == setter.Property) == null)
                        {
                            setters.Add(setter);
                        }
                    }

                    foreach (var setter in setters)
                    {
                        newStyle?.Setters.Add(setter);
                    }
                }
            }
        }
    }
}
