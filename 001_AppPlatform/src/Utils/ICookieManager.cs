/*
 * Pushes a cookie container's cookies for a URI into an untyped view.
 */
using System;
using System.Net;

namespace App.Platform.Utils
{
    public interface ICookieManager
    {
        void UpdateCookies(object view, Uri uri, CookieContainer cookies);
    }
}
