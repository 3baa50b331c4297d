/*
 * Sends API requests relative to a configured base address and turns the replies into
 * ResponseMessage results. Each public SendAsync goes through ExecuteRequest, which serializes the
 * request with shared settings (tolerant enums, attachment references, nulls omitted). It switches
 * to a multipart upload when Attachment values are found, adds the auth header, If-None-Match and
 * cookies, and stores Set-Cookie values back into CookieContainer. Only the overload taking a
 * request message retries through MakeRequest and keeps an ETag cache in the repository.
 * Exceptions while sending or parsing are logged and turned into a ServerError status instead of
 * propagating.
 */
using App.Platform.Database;
using App.Platform.Ioc;
using Newtonsoft.Json;
using Polly;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using App.Platform.Api.Fields;
using App.Platform.Services;
using App.Platform.Utils;
using App.Platform.Services.DatabaseService;
using static App.Platform.Ioc.Resolver;
using App.Platform.Providers;
using Brasalia.Core.Api;
using Xamarin.Forms;
using App.Platform.Api.JsonConverters;

namespace App.Platform.Api.Network
{
    public class ModernJsonClient : IServiceClient
    {
        private readonly IConfiguration _configuration;
        private readonly IDevice _device;
        /// <summary>
        /// Resolved from the container in the constructor rather than passed in. It holds the
        /// ETagEntity rows for cached requests.
        /// </summary>
        private readonly IRepository _repository;

        /// <summary>
        /// Replaced rather than reused whenever ResetClient runs ConfigureClient.
        /// </summary>
        private HttpClient _httpClient;

        /// <summary>
        /// Header name and value come from SetAuthToken. The header is sent only while both are
        /// non-null.
        /// </summary>
        private string _authTokenKey;
        private string _authTokenValue;

        public Uri BaseUri { get; private set; }
        public string Token => _authTokenValue;
        /// <summary>
        /// When true, non-GET bodies are sent form URL-encoded by reading the serialized JSON back
        /// as a Dictionary&lt;string, string&gt;. The request must therefore serialize to a flat
        /// object of scalar values, or the send ends in ServerError.
        /// </summary>
        public bool UseFormEncoding { get; set; } = false;
        public CookieContainer CookieContainer { get; set; }

        public ModernJsonClient(IConfiguration configuration, IDevice device)
        {
            _configuration = configuration;
            _device = device;
            _repository = Resolve<IRepository>();

            // The _settings field initializer runs before this body, so the converters are added
            // to an existing instance. These settings are used for every request and response.
            _settings.Converters.Add(new TolerantEnumConverter());
            _settings.Converters.Add(new Api.Fields.Attachment.Converter());
            _settings.NullValueHandling = NullValueHandling.Ignore;

            ConfigureClient();
        }

        private readonly JsonSerializerSettings _settings = new JsonSerializerSettings();

        private void ConfigureClient()
        {
            // Called from the constructor and ResetClient. Each call builds a new cookie
            // container, so cookies set by the server are dropped and only these three seed
            // cookies remain.
            BaseUri = new Uri(_configuration.BaseUrl);
            CookieContainer = new CookieContainer();
            CookieContainer.Add(BaseUri, new System.Net.Cookie("app_id", _configuration.App) { Path = "/", HttpOnly = false });
            CookieContainer.Add(BaseUri, new System.Net.Cookie("platform", Device.RuntimePlatform.ToLower()) { Path = "/", HttpOnly = false });
            CookieContainer.Add(BaseUri, new System.Net.Cookie("visitor_uuid", _device.Id) { Path = "/", HttpOnly = false });

            // UseCookies is false, so the handler leaves cookies alone. ExecuteRequest writes the
            // Cookie header from CookieContainer itself and parses Set-Cookie replies back into
            // it. The timeout is 65 seconds.
            var httpMessageHandler = new ModernHttpClient.NativeMessageHandler()
            {
                UseCookies = false,
                CookieContainer = CookieContainer,
                DisableCaching = true,
                Timeout = TimeSpan.FromSeconds(65)
            };
            _httpClient = new HttpClient(httpMessageHandler);
        }

        public void ResetClient()
        {
            // Clearing both fields stops the auth header from being sent on later requests.
            _authTokenKey = null;
            _authTokenValue = null;
            ConfigureClient();
        }

        public void SetAuthToken(string key, string value)
        {
            _authTokenKey = key;
            _authTokenValue = value;
        }

        /// <summary>
        /// Sends no body and uses neither retries nor the ETag cache.
        /// </summary>
        public async Task<TResultMessage> SendAsync<TResultMessage>(string path, HttpMethod method, CancellationTokenSource cts = null)
            where TResultMessage : ResponseMessage, new()
        {

            string response = null;
            try
            {
                var httpResponse = await ExecuteRequest<IVoidMessage>(path, method, null, cts);

                response = await httpResponse.Content.ReadAsStringAsync();

                Resolver.Resolve<ILoggingServiceProvider>().Debug("Response::" + BaseUri.OriginalString + path, response, null);

                // A body of JSON null deserializes to null, so setting Headers below throws and
                // the catch returns ServerError.
                var result = JsonConvert.DeserializeObject<TResultMessage>(response, _settings);

                result.Headers = httpResponse.Headers;
                result.HttpStatusCode = httpResponse.StatusCode;

                // Only 200 counts as Completed; other success codes such as 201 or 204 are reported
                // as Failed.
                result.StatusCode = result.HttpStatusCode == HttpStatusCode.OK ? StatusCode.Completed : StatusCode.Failed;
                return result;
            }
            catch (Exception ex)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Debug(BaseUri.OriginalString + path, ex, response);
                // Any failure, including bad JSON or cancellation, becomes ServerError instead of an
                // exception.
                return new TResultMessage { StatusCode = StatusCode.ServerError };
            }
        }

        /// <summary>
        /// With cached set, a successful reply is stored per path with its ETag. A later 304 Not
        /// Modified is answered from that store as if it were a 200.
        /// </summary>
        public async Task<TResultMessage> SendAsync<TRequestMessage, TResultMessage>(string path, HttpMethod method, TRequestMessage requestMessage, CancellationTokenSource cts = null, bool cached = false)
            where TResultMessage : ResponseMessage, new()
        {
            ETagEntity savedETagEntity = null;
            string response = null;
            try
            {
                savedETagEntity = null;

                if (cached)
                {
                    // The filter text is built from path, so the lookup key is the path string
                    // exactly as passed, query string included.
                    savedETagEntity = _repository.GetSpecificProperties<ETagEntity>($"Url=='{path}'");
                    if (savedETagEntity == null)
                    {
                        // A fresh entity has no ETag, so the first request for this path sends no
                        // If-None-Match.
                        savedETagEntity = new ETagEntity();
                    }
                }

                // The lambda lets MakeRequest call ExecuteRequest again on each retry. That builds
                // a new HttpRequestMessage every time, since one message cannot be sent twice.
                HttpResponseMessage httpResponse = await MakeRequest(path, async () => {
                    return await ExecuteRequest(path, method, requestMessage, cts, savedETagEntity);
                });

                response = await httpResponse.Content.ReadAsStringAsync();
                var status = httpResponse.StatusCode;

                if (cached)
                {
                    // Only 2xx replies are stored. A 304 is not a success code, so it takes the
                    // next branch.
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        savedETagEntity.Url = path;
                        savedETagEntity.Etag = httpResponse.Headers.ETag?.ToString();
                        savedETagEntity.ResponseBlobbed = response;

                        _repository.Save(savedETagEntity);
                    }
                    else if (httpResponse.StatusCode == HttpStatusCode.NotModified)
                    {
                        // The stored body replaces the empty 304 body, and the status is rewritten
                        // to OK so the result below is Completed.
                        response = savedETagEntity.ResponseBlobbed;
                        status = HttpStatusCode.OK;
                    }
                }
                
                Resolver.Resolve<ILoggingServiceProvider>().Debug("Response::" + BaseUri.OriginalString + path, response, null);

                var baseType = typeof(TResultMessage).GetTypeInfo().BaseType.GetTypeInfo();
                // Applies when TResultMessage derives directly from CollectionResposeMessage<T>;
                // only its immediate base type is checked.
                if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(CollectionResposeMessage<>).GetGenericTypeDefinition())
                {
                    // An array body such as [1,2] becomes {"items":[1,2]} so it binds to the
                    // collection message. Any other body, including an error object, is replaced
                    // by an empty items list.
                    if (response.StartsWith("["))
                    {
                        response = "{\"items\":" + response + "}";
                    }
                    else
                    {
                        response = "{\"items\":[]}";
                    }
                }

                var result = JsonConvert.DeserializeObject<TResultMessage>(response, _settings);

                result.Headers = httpResponse.Headers;
                result.HttpStatusCode = status;

                result.StatusCode = result.HttpStatusCode == HttpStatusCode.OK ? StatusCode.Completed : StatusCode.Failed;
                return result;
            }
            catch (Exception ex)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Debug(BaseUri.OriginalString + path, ex, response);
                return new TResultMessage { StatusCode = StatusCode.ServerError };
            }
        }

        /// <summary>
        /// Discards the reply body apart from logging it and catches every exception, so callers
        /// get no status back.
        /// </summary>
        public async Task SendAsync(string path, HttpMethod method, CancellationTokenSource cts = null)
        {
            string response = null;
            try
            {
                HttpResponseMessage httpResponse = await ExecuteRequest<IVoidMessage>(path, method, null, cts);

                response = await httpResponse.Content.ReadAsStringAsync();
                Resolver.Resolve<ILoggingServiceProvider>().Debug("Response::" + BaseUri.OriginalString + path, response, null);
            }
            catch (Exception ex)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Debug(BaseUri.OriginalString + path, ex, response);
            }
        }

        /// <summary>
        /// Builds and sends one request and returns the raw reply, leaving exceptions to the
        /// caller. As side effects, it updates the cookies and the passed ETag entity.
        /// </summary>
        protected async Task<HttpResponseMessage> ExecuteRequest<TRequestMessage>(string path, HttpMethod method, TRequestMessage requestMessage, CancellationTokenSource cts, ETagEntity eTagEntity = null)
        {
            HttpContent content = null;
            string uri = path;

            string requestBlob = string.Empty;

            if (cts == null)
            {
                // Without a caller's source, the token created here is never cancelled, so only
                // the handler's timeout ends a stalled request.
                cts = new CancellationTokenSource();
            }

            // IVoidMessage as the type argument marks a request without a payload. Nothing is
            // serialized, and requestBlob stays empty.
            if (typeof(TRequestMessage) != typeof(IVoidMessage))
            {
                requestBlob = JsonConvert.SerializeObject(requestMessage, _settings);
                if (method != HttpMethod.Get)
                {
                    if (!UseFormEncoding)
                    {
                        content = new StringContent(requestBlob, Encoding.UTF8, "application/json");
                    }
                    else
                    {
                        content = new FormUrlEncodedContent(JsonConvert.DeserializeObject<Dictionary<string, string>>(requestBlob));
                    }
                }
                else
                {
                    // GET requests carry the JSON in a json query parameter: path /items?page=2
                    // becomes /items?page=2&json= followed by the URL-encoded text.
                    uri += uri.Contains("?") ? "&" : "?";
                    uri += "json=" + WebUtility.UrlEncode(requestBlob);
                }
                Resolver.Resolve<ILoggingServiceProvider>().Debug("Request::" + BaseUri.OriginalString + path, requestBlob);
            }

            // Uri(BaseUri, uri) follows relative URI rules, so a path starting with / replaces any
            // path part of BaseUri.
            var requestMetadata = new HttpRequestMessage
            {
                RequestUri = new Uri(BaseUri, uri),
                Content = content,
                Method = method,
            };

            // When any Attachment is found, the multipart content built below replaces the content
            // set above, for GET requests too.
            List<Api.Fields.Attachment> attachmentsForUpload = CollectAttachmentsForUpload(requestMessage);

            var streams = new HashSet<Stream>();
            if (attachmentsForUpload.Count > 0)
            {
                // In this case we send a multipart/formdata with native json and attached files 
                var multipartFormDataContent = new MultipartFormDataContent();

                // Add the file
                foreach (Api.Fields.Attachment atachment in attachmentsForUpload)
                {
                    // Attachments with no local file and no Remove flag, such as ones read back
                    // with only a Url, are left out of the upload.
                    if (!atachment.Remove && !atachment.HasFileAttached)
                    {
                        continue;
                    }

                    HttpContent attachmentContent;

                    // A removal is sent as an empty part under the attachment's Uid.
                    if (atachment.Remove)
                    {
                        attachmentContent = new StringContent("");
                    }
                    else
                    {
                        // Read the files as http streams
                        var fileStream = new FileStream(
                                atachment.Path,
                                FileMode.Open,
                                FileAccess.Read,
                                FileShare.Read);
                        // The stream is kept so it can be disposed once the send completes.
                        streams.Add(fileStream);
                        attachmentContent = new StreamContent(fileStream);
                    }

                    // Content
                    MediaTypeHeaderValue.TryParse(atachment.ContentType, out MediaTypeHeaderValue contentType);
                    attachmentContent.Headers.ContentType = contentType;
                    attachmentContent.Headers.ContentDisposition = ContentDispositionHeaderValue.Parse(
                        "form-data; name=\"" + atachment.Uid + "\"; filename=\"" + atachment.Path + "\"");

                    multipartFormDataContent.Add(attachmentContent);
                }

                // Add the json message
                var jsonContent = new StringContent(
                        JsonConvert.SerializeObject(requestMessage, _settings),
                        Encoding.UTF8,
                        "application/json");
                // The request is serialized again into a part named json, where each attachment
                // appears only as its multipart reference.
                jsonContent.Headers.ContentDisposition = ContentDispositionHeaderValue.Parse("form-data; name=\"json\"");
                multipartFormDataContent.Add(jsonContent);

                requestMetadata.Content = multipartFormDataContent;
            }

            if (_authTokenKey != null && _authTokenValue != null)
            {
                requestMetadata.Headers.Add(_authTokenKey, _authTokenValue);
            }

            // Trace for one cached path: the first call has no ETag, so no header is sent and
            // RequestBlobbed stays null when saved. On the second call the ETag exists but null
            // differs from requestBlob, so no If-None-Match is sent and requestBlob is recorded.
            // From the third call on, an unchanged request body sends If-None-Match, while a
            // changed body skips it and records the new body.
            EntityTagHeaderValue.TryParse(eTagEntity?.Etag, out EntityTagHeaderValue etag);
            if (etag != null)
            {
                if (eTagEntity == null)
                {
                    eTagEntity = new ETagEntity();
                }

                if (eTagEntity.RequestBlobbed == requestBlob)
                {
                    requestMetadata.Headers.IfNoneMatch.Add(etag);
                }

                eTagEntity.RequestBlobbed = requestBlob;
            }
            
            // CookieContainer is read and written under a lock on this instance, so concurrent
            // requests do not touch it at the same time.
            lock (this)
            {
                requestMetadata.Headers.Add("Cookie", CookieContainer.GetCookieHeader(BaseUri));
            }

            // Send to the server
            HttpResponseMessage response = await _httpClient.SendAsync(requestMetadata, cts.Token).ConfigureAwait(false);

            // Disposed only after SendAsync returns, since the content streams are read during the
            // send.
            foreach (var stream in streams)
            {
                await stream.DisposeAsync();
            }

            lock (this)
            {
                // Set-Cookie values are gathered from every header whose name matches when
                // upper-cased. They are joined with commas because SetCookies takes a
                // comma-separated list.
                List<string> cookies = response.Headers
                    .Where(kvp => kvp.Key.ToUpper() == "SET-COOKIE")
                    .SelectMany(kvp => kvp.Value)
                    .ToList();
                CookieContainer.SetCookies(BaseUri, string.Join(",", cookies));
            }
            return response;
        }

        /// <summary>
        /// Retries only HttpRequestException and WebException, up to 5 times after the first try,
        /// waiting 2^attempt seconds: 2, 4, 8, 16 and 32, about 62 seconds in all. HTTP error
        /// statuses do not throw, so they are not retried, and a cancelled or timed-out request is
        /// not retried either. After the last attempt the exception is logged and rethrown to
        /// SendAsync, which reports ServerError.
        /// </summary>
        private async Task<HttpResponseMessage> MakeRequest(string path, Func<Task<HttpResponseMessage>> loadingFunction)
        {
            var retryCount = 5;

            try
            {
                return await Policy
                    .Handle<HttpRequestException>()
                    .Or<WebException>()
                    .WaitAndRetryAsync(
                        retryCount: retryCount,
                        sleepDurationProvider: retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)),
                        onRetry: (ex, timespan, attempt, context) => {
                            Resolver.Resolve<ILoggingServiceProvider>().Debug("ModernJsonClient::MakeRequest::WaitAndRetryAsync", ex, $"Attempt: ({attempt}/{retryCount}) - Path: {path}\n");
                            Resolver.Resolve<ILoggingServiceProvider>().Error("ModernJsonClient::MakeRequest::WaitAndRetryAsync", ex, $"Attempt: ({attempt}/{retryCount}) - Path: {path}\n");
                        }
                    ).ExecuteAsync(loadingFunction);
            }
            catch (Exception ex)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Error("ModernJsonClient::MakeRequest::Exception", ex);
                throw;
            }
        }

        /// <summary>
        /// Walks the properties declared on the object's own type that carry DataMember or
        /// JsonProperty, collecting Attachment values and recursing into any other value. Inherited
        /// properties are not visited. A list of attachments yields nothing, because the list
        /// type's own properties carry neither attribute, and null values end the descent.
        /// </summary>
        private List<Api.Fields.Attachment> CollectAttachmentsForUpload(object instance)
        {
            var attachments = new List<Api.Fields.Attachment>();

            if (instance == null)
            {
                return attachments;
            }

            var type = instance.GetType();
            foreach (PropertyInfo propertyInfo in type.GetTypeInfo().DeclaredProperties)
            {
                if (propertyInfo.GetCustomAttribute<DataMemberAttribute>() != null || propertyInfo.GetCustomAttribute<JsonPropertyAttribute>() != null)
                {
                    var attachment = propertyInfo.GetValue(instance);

                    if (attachment is Api.Fields.Attachment)
                    {
                        attachments.Add((Api.Fields.Attachment)attachment);
                    }
                    else
                    {
                        attachments.AddRange(CollectAttachmentsForUpload(attachment));
                    }
                }
            }
            return attachments;
        }
    }
}
