/*
 * Shows a URL in a CookieWebView with a centered spinner over it that is hidden once the view
 * reports a navigation. SetupControls builds the view and spinner, SetupLayout stacks them in an
 * AbsoluteLayout, and OnIntentSet copies the title, cookies and URL from the intent. Cookies reach
 * the view in one of two ways: on Android the list is handed over as is, and on other platforms it
 * is packed into a CookieContainer. Source is assigned after the cookies.
 */
using System.Collections.Generic;
using System.Net;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Xamarin.Forms;

namespace Member.Base.Pages.Web
{
    [ProvidesAttribute(typeof(CookieWebViewPage))]
    public class CookieWebViewPage : AsyncContentPageWithIntent<CookieWebViewIntent>
    {
        public CookieWebView WebView { get; set; }
        public ActivityIndicator Spinner { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            Spinner = new ActivityIndicator()
            {
                IsRunning = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            WebView = new CookieWebView();
            // Runs on every navigation, but after the first one the spinner is already stopped and
            // hidden, so later runs change nothing.
            WebView.Navigated += (sender, e) =>
            {
                Spinner.IsRunning = false;
                Spinner.IsVisible = false;
            };
        }


        protected override void SetupLayout()
        {
            base.SetupLayout();

            AbsoluteLayout layout = new AbsoluteLayout();
            // With AbsoluteLayoutFlags.All the bounds are proportional, so 0,0,1,1 makes the web
            // view fill the whole layout.
            layout.Children.Add(WebView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            // Added after the web view so it draws on top; the position 0.5,0.5 is proportional
            // (centered), and the -1 width and height ask the layout to use the spinner's own
            // size.
            layout.Children.Add(Spinner, new Rectangle(0.5, 0.5, -1, -1), AbsoluteLayoutFlags.PositionProportional);

            Content = layout;
        }

        protected override void OnIntentSet()
        {
            base.OnIntentSet();
            Title = Intent.Title;
            if (Device.RuntimePlatform == "Android")
            {
                WebView.CustomCookies = Intent.Cookies;
            }
            else
            {

                // Non-Android platforms take cookies as a CookieContainer, so the intent's list is
                // copied into a new one; CookieContainer.Add throws for a cookie with an empty
                // Domain.
                CookieContainer container = new CookieContainer();
                foreach (var cookie in Intent.Cookies)
                {
                    container.Add(cookie);
                }

                WebView.Cookies = container;
            }

            WebView.Source = Intent.SourceUrl;
        }
    }

    public sealed class CookieWebViewIntent : EmptyIntent
    {
        public string SourceUrl { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Starts as an empty list, so the loop in OnIntentSet runs zero times unless a caller adds
        /// cookies or sets it to null.
        /// </summary>
        public List<Cookie> Cookies { get; set; } = new List<Cookie>();
    }
}
