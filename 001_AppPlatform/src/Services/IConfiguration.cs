/*
 * Holds app settings as mutable properties: server URLs, keys, version and app name, per-platform
 * values, payment settings and feature flags.
 */
namespace App.Platform.Services
{
    /// <summary>
    /// Configuration.
    /// </summary>
    public interface IConfiguration
    {
        string BaseUrl { get; set; }

        string AccessControlSecureKey { get; set; }

        string Version { get; set; }

        string App { get; set; }

        string OAuthURL { get; set; }

        OnPlatform AppCenter { get; set; }

        StripeSettings Stripe { get; set; }

        OnPlatform RateMe { get; set; }

        /// <summary>
        /// Boolean switches for native in-app purchases, offline mode and PDF sharing.
        /// </summary>
        bool UseNativeInApps { get; set; }

        bool AllowOfflineMode { get; set; }

        bool AllowPDFSharing { get; set; }

        string UrlScheme { get; set; }
    }
}
