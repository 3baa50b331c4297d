/*
 * Holds the app settings, and the constructor overwrites them from a JSON resource. It reads the
 * embedded Configuration.json from the app assembly, and Newtonsoft.Json's PopulateObject copies
 * each matching key onto this instance. Properties that are missing from the JSON keep their
 * initial values, so AllowPDFSharing stays true unless the resource sets it.
 */
using App.Platform.Forms;
using App.Platform.Services;
using Newtonsoft.Json;

namespace Member.Base.Api
{
    public class Configuration : IConfiguration
    {
        public bool AllowPDFSharing { get; set; } = true;

        public Configuration(AppDomain appDomain)
        {
            using (var stream =
                appDomain.AppAssembly.GetManifestResourceStream("Configuration.json"))
            {
                // With no such resource the object keeps its defaults: every string property stays
                // null and AllowPDFSharing stays true.
                if (stream == null) { return; }

                using (var reader = new System.IO.StreamReader(stream))
                    JsonConvert
                        .PopulateObject(
                            reader.ReadToEnd(),
                            this);
            }
        }

        #region IRestConfig

        public string BaseUrl { get; set; }
        public string AccessControlSecureKey { get; set; }

        #endregion

        #region IConfiguration

        public string Version { get; set; }
        public string App { get; set; }
        public string OAuthURL { get; set; }
        public OnPlatform AppCenter { get; set; }
        public StripeSettings Stripe { get; set; }
        public OnPlatform RateMe { get; set; }
        public bool UseNativeInApps { get; set; }
        public bool AllowOfflineMode { get; set; }
        public string UrlScheme { get; set; }

        #endregion
    }
}
