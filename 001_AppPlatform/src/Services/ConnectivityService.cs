/*
 * Answers two connectivity questions: whether the device reports any network access, and whether
 * the service base URI answers with a success status. The server check creates a new HttpClient
 * and resolves IServiceClient from the container on every read of the property.
 */
using System.Net.Http;
using System.Threading.Tasks;
using App.Platform.Api.Network;
using App.Platform.Ioc;
using Xamarin.Essentials;

namespace App.Platform.Services
{
    public class ConnectivityService
    {
        public bool IsInternetAvailable
		{
			get
			{
				return !(Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.None);
            }
        }

        public Task<bool> IsServierAvailable
        {
            get { 
                return CheckIsServerAvailable();
            }
        }

        private async Task<bool> CheckIsServerAvailable()
        {
            try
            {
                // Only the response headers are awaited, so the body is not downloaded; any
                // exception, such as a DNS failure or timeout, yields false.
                using (var client = new HttpClient())
                using (HttpResponseMessage response = await client.GetAsync(
                    Resolver.Resolve<IServiceClient>().BaseUri,
                    HttpCompletionOption.ResponseHeadersRead))
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
