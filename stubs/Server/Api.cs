// Stands in for the club back end's web layer: maps each path the app's controllers call to its
// handler, reads the request as ModernJsonClient sends it (GET bodies in the "json" query
// parameter, others as JSON or a multipart "json" part), checks the X-Brasalia-Token session (or the
// session cookie a sign-in sets) and writes the answer as JSON. Handlers run one at a time against
// the state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public sealed class Api
    {
        public Api(WebApplication app, ClubState state)
        {
            App = app;
            State = state;
        }

        /// <summary>
        /// The cookie a sign-in sets, which stands for the token where a call sends no header.
        /// </summary>
        public const string Session = "_brasalia_session";

        public WebApplication App { get; }
        public ClubState State { get; }

        /// <summary>
        /// Paths are signed-in only unless open is set; a call without a live token answers 401.
        /// </summary>
        public void Get<T>(string path, Func<Call<T>, object> handle, bool open = false) where T : new() => Map("GET", path, handle, open);

        public void Post<T>(string path, Func<Call<T>, object> handle, bool open = false) where T : new() => Map("POST", path, handle, open);

        public void Put<T>(string path, Func<Call<T>, object> handle) where T : new() => Map("PUT", path, handle, false);

        public void Delete(string path, Func<Call<JObject>, object> handle, bool open = false) => Map("DELETE", path, handle, open);

        public static List<T> Page<T>(IEnumerable<T> items, long? start, long? count)
        {
            return items.Skip((int)(start ?? 0)).Take(count > 0 ? (int)count : int.MaxValue).ToList();
        }

        public static bool Matches(string text, string query)
        {
            return string.IsNullOrWhiteSpace(query) || (text ?? string.Empty).Contains(query.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A filter of ids: no ids asked for, or one of them is there.
        /// </summary>
        public static bool Any(IEnumerable<long> wanted, params long[] there) => wanted == null || !wanted.Any() || wanted.Intersect(there).Any();

        private void Map<T>(string method, string path, Func<Call<T>, object> handle, bool open) where T : new()
        {
            App.MapMethods(path, new[] { method }, (RequestDelegate)(async context =>
            {
                var request = context.Request;
                var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
                string text = method == "GET" ? request.Query["json"]
                    : form != null ? form["json"]
                    : await new StreamReader(request.Body).ReadToEndAsync();
                var body = string.IsNullOrEmpty(text) ? new T() : JsonConvert.DeserializeObject<T>(text, Wire.Settings) ?? new T();
                string token = request.Headers["X-Brasalia-Token"].FirstOrDefault() ?? request.Cookies[Session];
                object answer;
                lock (State)
                {
                    var call = new Call<T>(body, request.RouteValues, token, State.Member(token), request.Host.Value) { Files = form?.Files };
                    answer = call.Me == null && !open ? new Reply(401) : handle(call);
                    if (call.Session != null)
                        context.Response.Cookies.Append(Session, call.Session);
                }
                var reply = answer as Reply ?? new Reply(200, answer);
                context.Response.StatusCode = reply.Code;
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(JsonConvert.SerializeObject(reply.Body ?? new JObject(), Wire.Settings));
            }));
        }
    }
}
