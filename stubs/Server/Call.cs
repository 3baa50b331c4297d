// Stands in for one request to the club back end: the request model the app sent, the signed-in
// member behind its token, the values in its path, the host it was sent to and the files sent
// with it.
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Server
{
    public sealed class Call<T>
    {
        private readonly RouteValueDictionary _route;

        public Call(T body, RouteValueDictionary route, string token, JObject me, string host)
        {
            Body = body;
            Host = host;
            _route = route;
            Token = token;
            Me = me;
        }

        public T Body { get; }

        /// <summary>
        /// The multipart parts beside the "json" one, named by the uid of the attachment they fill.
        /// </summary>
        public IFormFileCollection Files { get; set; }

        /// <summary>
        /// A token the answer sets as the session cookie.
        /// </summary>
        public string Session { get; set; }

        public string Token { get; }
        public string Host { get; }
        public JObject Me { get; }
        public long MyId => (long)Me["id"];
        public long Id => long.Parse((string)_route["id"]);
        public string Action => (string)_route["action"];
    }
}
