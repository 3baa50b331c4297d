using System.Collections.Generic;
using System.Net;
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Web view that sends the given cookies with its requests.
    /// </summary>
    public class CookieWebView : WebView
    {
        private List<Cookie> _customCookies;

        /// <summary>
        /// Setting the list replaces the view's cookies with its cookies.
        /// </summary>
        public List<Cookie> CustomCookies
        {
            get => _customCookies;
            set
            {
                _customCookies = value;
                var container = new CookieContainer();
                foreach (var cookie in value)
                {
                    container.Add(cookie);
                }

                Cookies = container;
            }
        }
    }
}
