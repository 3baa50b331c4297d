/*
 * Declares an HTTP client contract built on a base address, an auth token and a shared cookie
 * container, with generic send methods.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using App.Platform.Utils;
using Brasalia.Core.Api;

namespace App.Platform.Api.Network
{
    public interface IServiceClient
    {
        Uri BaseUri { get; }

        string Token { get; }

        CookieContainer CookieContainer { get; }

        void SetAuthToken(string key, string value);

        /// <summary>
        /// The request type is unconstrained, while the result type must derive from
        /// ResponseMessage and have a parameterless constructor; the cancellation source and cache
        /// flag are optional.
        /// </summary>
        Task<TResultMessage> SendAsync<TRequestMessage, TResultMessage>(string path, HttpMethod method, TRequestMessage requestMessage,
            System.Threading.CancellationTokenSource cts = null,
            bool cached = false)
            where TResultMessage : ResponseMessage, new();

        Task<TResultMessage> SendAsync<TResultMessage>(string path, HttpMethod method, System.Threading.CancellationTokenSource cts = null)
            where TResultMessage : ResponseMessage, new();

        /// <summary>
        /// Variant with neither a request body nor a typed result.
        /// </summary>
        Task SendAsync(string path, HttpMethod method, System.Threading.CancellationTokenSource cts = null);

        void ResetClient();
    }
}
