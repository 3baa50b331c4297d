// Stands in for the club's back end: an ASP.NET Core minimal API on 127.0.0.1 (port from the
// "Port" setting, default 5080) answering the paths the app's controllers call, plus the Stripe
// calls the app makes, from state seeded by data.json. Tests start one in-process per test.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Server
{
    public sealed class ClubServer
    {
        public ClubServer(params string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            Url = "http://127.0.0.1:" + builder.Configuration.GetValue("Port", 5080);
            builder.WebHost.UseUrls(Url);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            App = builder.Build();
            State = new ClubState(Path.Combine(AppContext.BaseDirectory, "data.json"));
            var api = new Api(App, State);
            UserEndpoints.Map(api);
            ScheduleEndpoints.Map(api);
            ServiceEndpoints.Map(api);
            ShopEndpoints.Map(api);
            MediaEndpoints.Map(api);
            ClubEndpoints.Map(api);
        }

        public WebApplication App { get; }
        public ClubState State { get; }
        public string Url { get; }

        public static ClubServer Start(int port)
        {
            var server = new ClubServer("--Port", port.ToString());
            server.App.StartAsync().GetAwaiter().GetResult();
            return server;
        }

        public void Stop()
        {
            App.StopAsync().GetAwaiter().GetResult();
            App.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
