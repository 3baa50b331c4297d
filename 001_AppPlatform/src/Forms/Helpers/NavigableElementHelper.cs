/*
 * Extension helpers that change an element's style classes by building a new list and assigning it
 * to StyleClass, plus one that gives a Span a named Style. SetStyle chooses the page to search,
 * looks in that page's resources first and falls back to a global resource service.
 */
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using App.Platform.Extensions;
using App.Platform.Ioc;
using App.Platform.Media.Audio;

namespace App.Platform.Forms.Helpers
{
    public static class NavigableElementHelper
    {
        /// <summary>
        /// If the list already holds classNames, it is left alone; otherwise the whole list becomes
        /// just that one class. Example: [A, B] with C gives [C], while [A, B] with A stays [A, B].
        /// </summary>
        public static void SetStyleClass(this NavigableElement element, string classNames)
        {
            if (element.StyleClass == null)
            {
                element.StyleClass = new List<string> { classNames };
            } else if (!element.StyleClass.ToList().Contains(classNames))
            {
                element.StyleClass = new List<string> { classNames };
            }
        }

        public static void AddStyleClass(this NavigableElement element, string className)
        {
            // Each helper copies the list and assigns a new one, which makes the element apply its
            // styles again. A null StyleClass starts from an empty list here.
            var oldStyles = element.StyleClass?.ToList() ?? new List<string>();
            oldStyles.Add(className);
            element.StyleClass = oldStyles;
        }

        public static void DeleteStyleClass(this NavigableElement element, string className)
        {
            var oldStyles = element.StyleClass.ToList();
            // RemoveAll drops every copy, so a class that was added twice is gone after one call.
            oldStyles.RemoveAll(x => x == className);
            element.StyleClass = oldStyles;
        }

        public static void ReplaceStyleClass(this NavigableElement element, string removeClassName, string addClassName)
        {
            var oldStyles = element.StyleClass?.ToList() ?? new List<string>();
            // Removal runs before the add, so when both names are equal the class ends up once, at
            // the end of the list.
            oldStyles.RemoveAll(x => x == removeClassName);
            oldStyles.Add(addClassName);
            element.StyleClass = oldStyles;
        }

        public static void ReloadStyleClass(this NavigableElement element)
        {
            element.StyleClass = element.StyleClass.ToList();
        }

        public static void SetStyle(this Span element, string styoeNames, ContentPage page = null)
        {
            // Without an explicit page, the top page is searched only if it is a ContentPage; any
            // other top page leaves the Span's style unchanged.
            if (page == null)
            {
                if (Resolver.Resolve<Services.Navigation.INavigationService>().TopPage is ContentPage topPage)
                {
                    page = topPage;
                }
                else
                {
                    return;
                }
            }


            // Only the page's own dictionary is checked here. A key that is missing, or that holds
            // something other than a Style, falls through to the global lookup.
            page.Resources.TryGetValue(styoeNames, out var resource);
            if (resource is Style style)
            {
                element.Style = style;
            } else
            {
                var resourceService = Resolver.Resolve<Services.ResourceService.IResourceDictionaryService>();
                element.Style = resourceService.GetGlobalResource<Style>(styoeNames);
            }
        }
    }
}
