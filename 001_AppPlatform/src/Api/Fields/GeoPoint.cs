/*
 * Holds a latitude and longitude pair of doubles that Newtonsoft.Json maps to and from lowercase
 * JSON keys.
 */
using Newtonsoft.Json;

namespace App.Platform.Api.Fields
{
    /// <summary>
    /// GeoPoint.
    /// </summary>
    public class GeoPoint
    {
        #region Properties
        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }
        #endregion
    }
}
