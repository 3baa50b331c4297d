/*
 * Implements IServiceClient without any network traffic. Both typed SendAsync overloads complete
 * at once with a new result whose StatusCode is ServerError, so callers take their failure path,
 * while the untyped SendAsync throws at call time. The token is always empty, SetAuthToken and
 * ResetClient change nothing, BaseUri is fixed, and the cookie container starts empty.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;
using Brasalia.Core.Api;

namespace App.Platform.Api.Network
{
    public class DummyServiceClient : IServiceClient
    {
        public string Token => string.Empty;

        public Uri BaseUri { get; } = new Uri("https://staging.backend.example");

        public CookieContainer CookieContainer { get; set; } = new CookieContainer();

        public void SetAuthToken(string key, string value)
        {
            //stub
        }


        public Task<TResultMessage> SendAsync<TRequestMessage, TResultMessage>(string path, HttpMethod method, TRequestMessage requestMessage, CancellationTokenSource cts = null, bool cached = false)
            where TResultMessage : ResponseMessage, new()
        {
            // The path, method, request and cached flag are ignored, and nothing is read from or
            // written to any cache.
            var result = new TResultMessage { StatusCode = StatusCode.ServerError };
            return Task.FromResult(result);
        }

        public Task<TResultMessage> SendAsync<TResultMessage>(string path, HttpMethod method, CancellationTokenSource cts = null)
            where TResultMessage : ResponseMessage, new()
        {
            var result = new TResultMessage { StatusCode = StatusCode.ServerError };
            return Task.FromResult(result);
        }

        public Task SendAsync(string path, HttpMethod method, CancellationTokenSource cts = null)
        {
            throw new Exception();
        }

        public void ResetClient()
        {

        }
    }
}
