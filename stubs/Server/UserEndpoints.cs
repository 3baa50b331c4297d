// Stands in for the club back end's sessions and accounts: sign-in by e-mail and password or by a
// saved token, switching to a linked account or another account of the e-mail, sign-up, password
// change and reset, sign-out, the profile (its photos uploaded as multipart parts) and its
// permissions, linked clients, pending confirmations and the wallet.
using System;
using System.Collections.Generic;
using System.Linq;
using Brasalia.Core.Api;
using Newtonsoft.Json.Linq;
using ErrorType = Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum;
using M = Member.Base.Api.Models;
using Money = App.Platform.Api.Fields.Money;
using S = Member.Base.Api.Models.Serialize;

namespace Server
{
    /// <summary>
    /// Map registers each route on the Api, and its handlers read and change member rows (JObjects)
    /// in api.State, with the caller's row as c.Me. Sign-in finds the member by saved token, or by
    /// e-mail (trimmed and matched case-insensitively) and password. Switching takes the client
    /// that state.Client gives, or another account of the caller's e-mail. Both then issue a token
    /// with state.SignIn and store it in c.Session. Failures answer with a bare status, or with
    /// field errors under 422. User and Profile turn a row into the app's models; Profile adds the
    /// linked members and permissions, which are empty lists until set.
    /// </summary>
    public static class UserEndpoints
    {
        /// <summary>
        /// Profile fields a member cannot change through a profile update.
        /// </summary>
        private static readonly string[] Fixed =
        {
            "id", "email", "credit_card", "gocardless_mandates", "linked_clients", "hashed_permissions", "is_booking_banned",
            "strike_out_till", "strike_count", "image", "cover_photo", "errors"
        };

        private const int MinimumPasswordLength = 8;

        public static void Map(Api api)
        {
            var state = api.State;
            api.Post<M.Sessions.Auth.Request>("/api/unified/sessions/auth.json", c =>
            {
                var member = c.Body.BrasaliaToken != null ? state.Member(c.Body.BrasaliaToken)
                    : Accounts(state, c.Body.Email).FirstOrDefault(m => (string)m["password"] == c.Body.Password);
                if (member == null)
                {
                    return new Reply(401, new M.Sessions.SwitchAccount.Response { Exception = "Wrong e-mail or password" });
                }
                var user = User(state, member);
                return new M.Sessions.Auth.Response
                {
                    User = user, Users = Accounts(state, (string)member["email"]).Select(m => User(state, m)).ToList(), Club = state.Data["club"].As<S.Club.Auth>(),
                    Identity = new S.Identity.Auth { BrasaliaToken = c.Session = state.SignIn(member) }
                };
            }, open: true);
            api.Post<M.Sessions.SwitchAccount.Request>("/api/unified/sessions/switch_account.json", c =>
            {
                var member = state.Client(c.Me, c.Body.UserId) ?? Accounts(state, (string)c.Me["email"]).FirstOrDefault(m => (long)m["id"] == c.Body.UserId);
                if (member == null)
                {
                    return new Reply(403, new M.Sessions.SwitchAccount.Response { Exception = "Not an account of yours" });
                }
                var user = User(state, member);
                return new M.Sessions.SwitchAccount.Response
                {
                    User = user, Users = new List<S.User.Auth> { user }, Club = state.Data["club"].As<S.Club.Auth>(),
                    Identity = new S.Identity.Auth { BrasaliaToken = c.Session = state.SignIn(member) }
                };
            });
            api.Post<M.Sessions.ForgotPassword.Request>("/api/unified/sessions/forgot_password.json", c =>
            {
                var member = ByEmail(state, c.Body.User?.Email);
                if (member == null)
                {
                    return new Reply(404);
                }
                state.Add("password_resets", new JObject { ["user_id"] = member["id"], ["at"] = state.Now });
                return new M.Sessions.ForgotPassword.Response();
            }, open: true);
            api.Post<M.Sessions.SignUp.Request>("/api/unified/sessions/sign_up.json", c =>
            {
                var asked = c.Body.User ?? new M.Sessions.SignUp.Request.UserHash();
                var error = string.IsNullOrWhiteSpace(asked.Name) ? Reply.Error("name", ErrorType.Presence)
                    : string.IsNullOrWhiteSpace(asked.Email) ? Reply.Error("email", ErrorType.Presence)
                    : ByEmail(state, asked.Email) != null ? Reply.Error("email", ErrorType.Taken)
                    : string.IsNullOrEmpty(asked.Password) ? Reply.Error("password", ErrorType.Presence) : null;
                if (error != null)
                {
                    return new Reply(422, new M.Sessions.SignUp.Response { User = new M.Sessions.SignUp.Response.UserHash { Errors = new List<Brasalia.Core.Api.Models.Serialize.Error.Index> { error } } });
                }
                state.Add("members", new JObject
                {
                    ["email"] = asked.Email.Trim(), ["password"] = asked.Password, ["name"] = asked.Name.Trim(), ["locale"] = state.Data["settings"]["locale"],
                    ["home_location_id"] = asked.HomeLocationId, ["default_location_id"] = asked.HomeLocationId, ["wallet_enabled"] = false,
                    ["wallet_balance"] = new JObject { ["amount"] = 0, ["currency_code"] = "EUR" }, ["linked"] = new JArray(), ["gocardless_mandates"] = new JArray()
                });
                return new M.Sessions.SignUp.Response();
            }, open: true);
            api.Post<M.Sessions.ChangePassword.Request>("/api/unified/sessions/change_password.json", c =>
            {
                var asked = c.Body.User ?? new S.User.Password();
                var errors = new List<Brasalia.Core.Api.Models.Serialize.Error.Index>();
                if (string.IsNullOrEmpty(asked.CurrentPassword))
                {
                    errors.Add(Reply.Error("current_password", ErrorType.Presence));
                }
                else if (asked.CurrentPassword != (string)c.Me["password"])
                {
                    errors.Add(Reply.Error("current_password", ErrorType.IsIncorrect));
                }
                if (string.IsNullOrEmpty(asked.NewPassword))
                {
                    errors.Add(Reply.Error("password", ErrorType.Presence));
                }
                else if (asked.NewPassword.Length < MinimumPasswordLength)
                {
                    errors.Add(Reply.Error("password", ErrorType.Length));
                }
                if (asked.PasswordConfirmation != asked.NewPassword)
                {
                    errors.Add(Reply.Error("password_confirmation", ErrorType.Confirmation));
                }
                if (errors.Count > 0)
                {
                    return new Reply(422, new M.Sessions.ChangePassword.Response { User = new S.User.Password { Errors = errors } });
                }
                c.Me["password"] = asked.NewPassword;
                return new M.Sessions.ChangePassword.Response();
            });
            api.Delete("/api/unified/sessions.json", c =>
            {
                state.SignOut(c.Token);
                return new ResponseMessage();
            }, open: true);

            api.Get<M.Profile.Show.Request>("/api/unified/users/profile.json", c => new M.Profile.Show.Response { User = Profile(state, c.Me) });
            api.Put<M.Profile.Update.Request>("/api/unified/users/profile.json", c =>
            {
                var changes = (c.Body.User ?? new S.Profile.Form()).Json();
                foreach (var key in Fixed)
                {
                    changes.Remove(key);
                }
                if (changes["name"] != null && string.IsNullOrWhiteSpace((string)changes["name"]))
                {
                    var errors = new List<Brasalia.Core.Api.Models.Serialize.Error.Index> { Reply.Error("name", ErrorType.Presence) };
                    return new Reply(422, new M.Profile.Update.Response { User = new S.Profile.Form { Errors = errors } });
                }
                c.Me.Merge(changes);
                Photo(state, c, c.Body.User?.Image, "image");
                Photo(state, c, c.Body.User?.CoverPhoto, "cover_photo");
                return new M.Profile.Update.Response { User = Profile(state, c.Me) };
            });
            api.Put<M.Profile.Permissions.Request>("/api/unified/users/profile/permissions.json", c =>
            {
                var user = state.Client(c.Me, c.Body.User?.Id);
                if (user == null)
                {
                    return new Reply(404);
                }
                user["hashed_permissions"] = (JToken)c.Body.User?.HashedPermissions?.Client?.Json() ?? new JObject();
                return new M.Profile.Permissions.Response { User = Profile(state, user) };
            });
            api.Get<M.Clients.Linked.Request>("/api/unified/users/clients/linked.json", c =>
            {
                var clients = (c.Body.IncludeSelf ? new[] { c.Me } : new JObject[0]).Concat(Linked(state, c.Me)).Select(m => m.As<S.Client.Index>()).ToList();
                return new M.Clients.Linked.Response { Clients = Api.Page(clients, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = clients.Count };
            });

            api.Get<M.Confirmations.Index.Request>("/api/unified/users/confirmations.json", c => new M.Confirmations.Index.Response
            {
                Confirmations = state.Mine("confirmations", c.MyId).Select(r => r.As<S.Confirmation.Index>()).ToList()
            });
            // Confirms by id, or by type where none is sent; the club type answers the home location
            // confirmation, its id being the location picked, which becomes the member's home.
            api.Post<M.Confirmations.Confirm.Request>("/api/unified/users/confirmations/confirm.json", c =>
            {
                var asked = c.Body.Confirmation ?? new M.Confirmations.Confirm.Request.ConfirmationHash();
                var club = asked.Type == M.Confirmations.Confirm.Request.ConfirmationHash.TypeEnum.Club;
                var row = state.Mine("confirmations", c.MyId).FirstOrDefault(r => club ? (string)r["type"] == "home_location"
                    : asked.Id != null ? (long)r["id"] == asked.Id
                    : r.As<S.Confirmation.Index>().Type.ToString() == asked.Type.ToString());
                if (row == null || club && state.Row("locations", asked.Id) == null)
                {
                    return new Reply(404);
                }
                if (club)
                {
                    c.Me["home_location_id"] = asked.Id;
                }
                row.Remove();
                return new M.Confirmations.Confirm.Response();
            });

            api.Get<JObject>("/api/unified/users/wallets.json", c =>
            {
                var balance = c.Me["wallet_balance"].As<Money>();
                var settings = state.Data["settings"]["wallet_settings"];
                var wallet = new S.Wallet.Index
                {
                    Id = c.MyId, UserId = c.MyId, Name = (string)settings["wallet_name"],
                    Amount = balance.Amount, WalletBalance = balance, Disabled = (bool?)c.Me["wallet_disabled"] ?? false,
                    IsAmountExpirable = (int)settings["wallet_balance_expiry_after"] > 0, ExpiresAt = WalletExpiry(state, c.MyId, settings)
                };
                return new S.Users.Wallets.Response { Wallets = new List<S.Wallet.Index> { wallet } };
            });
        }

        /// <summary>
        /// The balance lapses the set time after the last top-up; none before the first.
        /// </summary>
        private static DateTime? WalletExpiry(ClubState state, long memberId, JToken settings)
        {
            var last = state.Rows("orders").Where(o => (long)o["user_id"] == memberId && (string)o["status"] == "paid" && o["lines"].Any(l => (string)l["product_type"] == "TopupProduct"))
                .Select(o => (DateTime?)o["paid_at"]).Max();
            var after = (int)settings["wallet_balance_expiry_after"];
            var unit = (string)settings["wallet_balance_expiry_after_unit"];
            return last == null || after <= 0 ? null : unit == "days" ? last.Value.AddDays(after) : unit == "weeks" ? last.Value.AddDays(7 * after)
                : unit == "years" ? last.Value.AddYears(after) : last.Value.AddMonths(after);
        }

        /// <summary>
        /// A photo sent as null is removed; one sent as "multipart://uid" with a part of that name
        /// is stored and the member's photo becomes its URL (an empty part removes it); one with no
        /// part stays as it is.
        /// </summary>
        private static void Photo<T>(ClubState state, Call<T> c, App.Platform.Api.Fields.Attachment sent, string key)
        {
            var file = c.Files?.GetFile(sent?.Url?.Replace("multipart://", "") ?? "");
            if (sent != null && (sent.Url == null || file?.Length == 0))
            {
                c.Me[key] = null;
            }
            else if (file != null)
            {
                using (var data = new System.IO.MemoryStream())
                {
                    file.CopyTo(data);
                    var upload = state.Add("uploads", new JObject { ["user_id"] = c.MyId, ["content_type"] = file.ContentType, ["data"] = data.ToArray() });
                    c.Me[key] = $"https://garlezo.example/uploads/{upload["id"]}{System.IO.Path.GetExtension(file.FileName)}";
                }
            }
        }

        private static JObject ByEmail(ClubState state, string email) => Accounts(state, email).FirstOrDefault();

        /// <summary>
        /// The accounts signed in with one e-mail address.
        /// </summary>
        private static IEnumerable<JObject> Accounts(ClubState state, string email)
        {
            return state.Rows("members").Where(m => string.Equals((string)m["email"], email?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        private static IEnumerable<JObject> Linked(ClubState state, JObject member) => member["linked"].Values<long>().Select(id => state.Row("members", id));

        private static S.User.Auth User(ClubState state, JObject member)
        {
            var user = member.As<S.User.Auth>();
            user.Type = S.User.Auth.TypeEnum.Client;
            user.ClubId = (long)state.Data["club"]["id"];
            user.ClubName = (string)state.Data["club"]["name"];
            return user;
        }

        private static S.Profile.Form Profile(ClubState state, JObject member)
        {
            var profile = member.As<S.Profile.Form>();
            profile.HashedPermissions = Permissions(member);
            profile.LinkedClients = Linked(state, member).Select(m =>
            {
                var client = m.As<S.Client.Index>();
                client.HashedPermissions = Permissions(m);
                return client;
            }).ToList();
            return profile;
        }

        /// <summary>
        /// Whom the member may book for and get e-mails of; no one until the member sets it.
        /// </summary>
        private static S.Client.Index.HashedPermissionsHash Permissions(JObject member)
        {
            return member["hashed_permissions"]?.As<S.Client.Index.HashedPermissionsHash>()
                ?? new S.Client.Index.HashedPermissionsHash { BookFor = new List<long>(), EmailRedirectionFor = new List<long>() };
        }
    }
}
