using System;
using System.Collections.Generic;
using System.Linq;
using App.Platform.Ioc;
using App.Platform.Ioc.SimpleDI;
using App.Platform.Utils;
using Member.Base;
using Member.Base.Services;
using Xamarin.Forms;

namespace Member.Tests
{
    /// <summary>
    /// What the views need to be built and tapped in a test: Forms started, and a container with
    /// the texts, the club's clock set to a given time and fresh runtime settings.
    /// </summary>
    internal static class ViewSupport
    {
        public static SimpleContainer Start(DateTime now)
        {
            if (!Forms.IsInitialized)
            {
                Forms.Init(new Android.App.Activity(), null);
            }

            var clock = new Clock();
            clock.Set(now);
            var container = new SimpleContainer();
            container.RegisterSingle(new Localization());
            container.RegisterSingle(clock);
            container.RegisterSingle<IRuntimeSettingsService>(new RuntimeSettingsService());
            Resolver.SetResolver(container.GetResolver());
            return container;
        }

        public static IEnumerable<Element> Descendants(this Element element)
        {
            return ((IElementController)element).LogicalChildren.SelectMany(child => child.Descendants().Prepend(child));
        }

        /// <summary>
        /// Taps the view as the platform does: its tap gestures, or its click when it is a button.
        /// </summary>
        public static void Tap(this View view)
        {
            if (view is Button button)
            {
                button.SendClicked();
            }

            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                tap.SendTapped(view);
            }
        }

        public static T Find<T>(this Element root, Func<T, bool> match) where T : Element
        {
            return root.Descendants().OfType<T>().Single(match);
        }
    }
}
