using System;
using System.Globalization;
using App.Platform.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Platform.Droid.Utils
{
    public class AndroidDevice : IDevice
    {
        private const string IdKey = "device_id";

        /// <summary>
        /// A UUID made on first use and kept in the preferences, so it lasts as long as the app's
        /// data.
        /// </summary>
        public string Id
        {
            get
            {
                var id = Preferences.Get(IdKey, null);
                if (id == null)
                {
                    id = Guid.NewGuid().ToString();
                    Preferences.Set(IdKey, id);
                }

                return id;
            }
        }

        /// <summary>
        /// The activity lays out below the status bar and above the navigation bar, so no inset
        /// is left to pad.
        /// </summary>
        public Thickness SafeArea => new Thickness(0);

        public string Language => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        public float FontSizeFactor => Android.App.Application.Context.Resources.Configuration.FontScale;

        public bool IsSimulator() => DeviceInfo.DeviceType == DeviceType.Virtual;
    }
}
