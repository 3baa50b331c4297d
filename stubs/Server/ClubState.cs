// Stands in for the club back end's database: the seed data file beside the server read into
// memory (day offsets and times turned into dates, the timetable into classes), and what the calls
// change: sessions, bookings and wait lists, packages and their credits, orders and wallets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public sealed class ClubState
    {
        private static readonly Dictionary<string, string> DateFields = new Dictionary<string, string>
        {
            ["client_service_packages"] = "assigned_at", ["orders"] = "paid_at", ["announcements"] = "timestamp",
            ["door_access_logs"] = "at", ["feed_items"] = "at", ["diaries"] = "created_at", ["benchmarks"] = "date"
        };

        private readonly Dictionary<string, long> _tokens = new Dictionary<string, long>();

        public ClubState(string file)
        {
            using (var reader = new JsonTextReader(File.OpenText(file)) { DateParseHandling = DateParseHandling.None })
            {
                Data = JObject.Load(reader);
            }
            foreach (var name in new[] { "occurrences", "payment_methods", "stars", "stats", "password_resets", "uploads", "mandates" })
            {
                Data[name] = new JArray();
            }
            foreach (var pair in DateFields)
            {
                foreach (var row in Rows(pair.Key))
                {
                    row[pair.Value] = At((int)row["day"], (string)row["time"] ?? "00:00");
                }
            }
            foreach (var package in Rows("client_service_packages"))
            {
                Grant(package);
            }
            foreach (var timetable in Rows("classes"))
            {
                foreach (int day in timetable["days"])
                {
                    var capacity = (long)Row("services", (long)timetable["service_id"])["group_size"];
                    var occurrence = AddOccurrence(timetable, At(day, (string)timetable["time"]), capacity, false);
                    foreach (var key in new[] { "attendees", "requested", "spots", "book_in_advance_hours" }.Where(key => timetable[key] != null))
                    {
                        occurrence[key] = timetable[key].DeepClone();
                    }
                }
            }
        }

        public JObject Data { get; }
        public DateTime Now => DateTime.UtcNow;

        /// <summary>
        /// The Stripe stand-in declines until a test's own call sets this.
        /// </summary>
        public bool StripePays { get; set; }

        /// <summary>
        /// The Spreedly and GoCardless stand-ins answer unpaid until a test's own call sets this.
        /// </summary>
        public bool ProvidersPay { get; set; }

        public IEnumerable<JObject> Rows(string name) => ((JArray)Data[name]).Cast<JObject>();

        public JObject Row(string name, long? id) => Rows(name).FirstOrDefault(row => (long)row["id"] == id);

        public IEnumerable<JObject> Mine(string name, long userId) => Rows(name).Where(row => (long)row["user_id"] == userId);

        public JObject Add(string name, JObject row)
        {
            row["id"] = Rows(name).Select(r => (long)r["id"]).DefaultIfEmpty().Max() + 1;
            ((JArray)Data[name]).Add(row);
            return row;
        }

        /// <summary>
        /// The club's time zone: the seed's days and times, and the times the app sends without a
        /// zone, are on its clock.
        /// </summary>
        public TimeZoneInfo Zone => TimeZoneInfo.FindSystemTimeZoneById((string)Data["club"]["time_zone"]);

        public DateTime Today => TimeZoneInfo.ConvertTimeFromUtc(Now, Zone).Date;

        public DateTime At(int day, string time) => TimeZoneInfo.ConvertTimeToUtc(Today.AddDays(day).Add(TimeSpan.Parse(time)), Zone);

        public static void Drop(JToken list, long id) => list.FirstOrDefault(t => (long)t == id)?.Remove();

        public JObject Member(string token) => token != null && _tokens.TryGetValue(token, out var id) ? Row("members", id) : null;

        public string SignIn(JObject member)
        {
            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = (long)member["id"];
            return token;
        }

        public void SignOut(string token) => _tokens.Remove(token ?? string.Empty);

        /// <summary>
        /// The member themselves (no id or their own) or one of their linked clients; null for
        /// anyone else.
        /// </summary>
        public JObject Client(JObject me, long? id)
        {
            return id == null || id == (long)me["id"] ? me : me["linked"].Values<long>().Contains(id.Value) ? Row("members", id) : null;
        }

        public bool Starred(JObject me, string type, long id)
        {
            return Rows("stars").Any(s => (long)s["user_id"] == (long)me["id"] && (string)s["type"] == type && (long)s["starrable_id"] == id);
        }

        /// <summary>
        /// Fills in a client's package from the package sold: its credits and its expiry.
        /// </summary>
        public JObject Grant(JObject package)
        {
            var sold = Row("service_packages", (long)package["service_package_id"]);
            package["total_credits"] = sold["credits"];
            package["used_credits"] = package["used_credits"] ?? 0;
            package["expires_at"] = ((DateTime)package["assigned_at"]).AddDays((long)sold["expires_in"]);
            package["refunded"] = false;
            package["paused"] = false;
            return package;
        }

        public bool Active(JObject package)
        {
            return !(bool)package["refunded"] && (DateTime)package["expires_at"] > Now && (long)package["used_credits"] < (long)package["total_credits"];
        }

        public static bool Covers(JObject sold, long serviceId) => sold["service_package_services"].Any(s => (long)s["service"]["id"] == serviceId);

        /// <summary>
        /// The client's active package that covers the service; a booking takes a credit from it.
        /// </summary>
        public JObject Credit(long clientId, long serviceId)
        {
            return Rows("client_service_packages").FirstOrDefault(p => (long)p["client_id"] == clientId && Active(p)
                && Covers(Row("service_packages", (long)p["service_package_id"]), serviceId));
        }

        public JObject AddOccurrence(JObject what, DateTime startsAt, long capacity, bool individual)
        {
            var service = Row("services", (long)what["service_id"]);
            return Add("occurrences", new JObject
            {
                ["service_id"] = what["service_id"], ["trainer_id"] = what["trainer_id"], ["location_id"] = what["location_id"],
                ["starts_at"] = startsAt,
                ["ends_at"] = startsAt.AddHours((long)service["duration_in_hours"]).AddMinutes((long)service["duration_in_minutes"]),
                ["capacity"] = capacity, ["individual"] = individual,
                ["attendees"] = new JArray(), ["waiting"] = new JArray(), ["requested"] = new JArray(), ["charged"] = new JObject()
            });
        }

        public bool TrainerFree(long trainerId, DateTime since, DateTime till)
        {
            return Rows("occurrences").All(o => (long)o["trainer_id"] != trainerId || (DateTime)o["ends_at"] <= since || (DateTime)o["starts_at"] >= till);
        }

        /// <summary>
        /// Takes a spot and a credit of the client's package; the client leaves the wait list.
        /// </summary>
        public void Book(JObject occurrence, long clientId)
        {
            var credit = Credit(clientId, (long)occurrence["service_id"]);
            credit["used_credits"] = (long)credit["used_credits"] + 1;
            occurrence["charged"][clientId.ToString()] = credit["id"];
            ((JArray)occurrence["attendees"]).Add(clientId);
            Drop(occurrence["waiting"], clientId);
        }

        /// <summary>
        /// Frees the client's place (and room spot) and, unless the cancel is late, gives back
        /// the credit it took; the first waiting client with a credit takes the place.
        /// </summary>
        public void Unbook(JObject occurrence, long clientId, bool refund = true)
        {
            Drop(occurrence["attendees"], clientId);
            (occurrence["spots"]?.FirstOrDefault(spot => (long?)spot["client_id"] == clientId) as JObject)?.Remove("client_id");
            var charged = (JObject)occurrence["charged"];
            var package = Row("client_service_packages", (long?)charged[clientId.ToString()]);
            if (package != null && refund)
            {
                package["used_credits"] = (long)package["used_credits"] - 1;
                charged.Remove(clientId.ToString());
            }
            var next = occurrence["waiting"].Values<long>().FirstOrDefault(id => Credit(id, (long)occurrence["service_id"]) != null);
            if (next != 0)
            {
                Book(occurrence, next);
            }
        }

        /// <summary>
        /// Marks the order paid and delivers it: packages go to the client, top-ups into the
        /// wallet.
        /// </summary>
        public void Fulfil(JObject order, string payee)
        {
            order["status"] = "paid";
            order["payee"] = payee;
            order["paid_at"] = Now;
            foreach (var line in order["lines"])
            {
                if ((string)line["product_type"] == "TopupProduct")
                {
                    var balance = Row("members", (long)order["user_id"])["wallet_balance"];
                    balance["amount"] = (long)balance["amount"] + (long)line["wallet_credit"];
                    continue;
                }
                for (var i = 0; i < (long)line["quantity"]; i++)
                {
                    Grant(Add("client_service_packages", new JObject
                    {
                        ["client_id"] = order["user_id"], ["service_package_id"] = line["product_id"], ["assigned_at"] = Now
                    }));
                }
            }
        }
    }
}
