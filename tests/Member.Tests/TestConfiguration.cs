/*
 * Implements IConfiguration with plain settable properties, so a test fills in only the settings
 * it needs. Any property left unset keeps its default of null or false.
 */
using App.Platform.Services;

namespace Member.Tests
{
    /// <summary>
    /// The app's settings as a test sets them.
    /// </summary>
    public class TestConfiguration : IConfiguration
    {
        public string BaseUrl { get; set; }
        public string AccessControlSecureKey { get; set; }
        public string Version { get; set; }
        public string App { get; set; }
        public string OAuthURL { get; set; }
        public OnPlatform AppCenter { get; set; }
        public StripeSettings Stripe { get; set; }
        public OnPlatform RateMe { get; set; }
        public bool UseNativeInApps { get; set; }
        public bool AllowOfflineMode { get; set; }
        public bool AllowPDFSharing { get; set; }
        public string UrlScheme { get; set; }
    }
}
