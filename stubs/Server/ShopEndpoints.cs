// Stands in for the club back end's shop and payments: top-up products, promo codes, purchases and
// subscriptions as orders with their payment choices, paying an order from the wallet, by Stripe
// or by direct debit (each delivers the order: packages to the client, top-ups into the wallet),
// the stored card, orders and the money history. It also stands in for the Stripe API the app's
// card form calls (under /stripe) with its 3-D Secure page, which declines until a test sets it to
// pay, and for the Spreedly and GoCardless web pages the app opens, which answer unpaid until a
// test sets the providers to pay.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Member.Base.Api.Models;
using Newtonsoft.Json.Linq;
using Cash = App.Platform.Api.Fields.Money;
using Error = Brasalia.Core.Api.Models.Serialize.Error.Index;
using ErrorType = Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum;
using Kind = Member.Base.Api.Models.Serialize.Purchase.Form.ProductTypeEnum;
using M = Member.Base.Api.Models;
using ProductType = Member.Base.Api.Models.ContentProviderCategories.Index.Request.UnifiedFiltersHash.TypeEnum;
using S = Member.Base.Api.Models.Serialize;
using WalletCheckout = Member.Base.Api.Models.Serialize.Shop.Payments.Wallet.Checkout;

namespace Server
{
    public static class ShopEndpoints
    {
        public static void Map(Api api)
        {
            var state = api.State;
            api.Get<S.Products.Index.Request>("/api/unified/products/products.json", c => new S.Products.Index.Response
            {
                TopupProducts = Api.Page(state.Rows("topup_products").Where(p => Api.Matches((string)p["name"], c.Body.UnifiedFilters?.Fulltext))
                    .Select(p => p.As<S.TopupProduct.Index>()), 0, c.Body.Limit?.Count)
            });
            api.Get<M.ContentProviderProductTypes.Index.Request>("/api/unified/shop/products/content_provider_product_types.json", c =>
                new M.ContentProviderProductTypes.Index.Response { ProductTypes = state.Data["product_types"].As<ProductType[]>() });
            api.Post<S.Users.Promocodes.Apply.Request>("/api/unified/users/promocodes/apply.json", c =>
            {
                var promo = Promo(state, c.Body.Promocode);
                var ids = (c.Body.Purchases ?? new List<S.Purchase.Form>()).Where(p => Applies(promo, p)).Select(p => (int)p.ProductId).ToArray();
                return ids.Length == 0 ? new Reply(404) : new S.Users.Promocodes.Apply.Response { Discount = promo.As<S.Discount.Show>(), ApplyToIds = ids };
            });
            api.Post<M.Shop.Purchase.Request>("/api/unified/shop/shop/purchase.json", c =>
                Order(state, c.Me, state.Client(c.Me, c.Body.TargetUserId), c.Body.Purchases, c.Body.Promocode, false));
            api.Post<M.Shop.Subscribe.Request>("/api/unified/shop/shop/subscribe.json", c =>
                (bool?)state.Row("service_packages", c.Body.ServicePackageId)?["subscribable"] == true
                    ? Order(state, c.Me, c.Me, new List<S.Purchase.Form> { new S.Purchase.Form { ProductType = Kind.ServicePackage, ProductId = c.Body.ServicePackageId, Quantity = 1 } }, c.Body.Promocode, true)
                    : new Reply(422));

            api.Post<WalletCheckout.Request>("/api/unified/shop/payments/wallet/checkout.json", c =>
            {
                var order = Payable(state, c.Me, c.Body.Wallet?.OrderId);
                var balance = c.Me["wallet_balance"];
                var error = order == null ? Reply.Error("order_id", ErrorType.LocalErrorNotFound)
                    : order["lines"].Any(l => (string)l["product_type"] == "TopupProduct") ? Reply.Error("order_id", ErrorType.Invalid)
                    : !(bool)c.Me["wallet_enabled"] || (long)balance["amount"] < (long)order["total"] ? Reply.Error("wallet", ErrorType.NotEnoughCredits)
                    : null;
                if (error != null)
                {
                    return new Reply(422, new WalletCheckout.Response { Errors = new[] { error } });
                }
                balance["amount"] = (long)balance["amount"] - (long)order["total"];
                state.Fulfil(order, "wallet");
                return new WalletCheckout.Response { Order = new S.Order.Purchased { Id = (long)order["id"] } };
            });
            api.Post<M.Stripe.Checkout.Request>("/api/unified/shop/payments/stripe/checkout.json", c =>
            {
                var asked = c.Body.Stripe ?? new M.Stripe.Checkout.Request.StripeHash();
                var order = Payable(state, c.Me, asked.OrderId);
                var card = asked.PaymentMethodToken != null ? state.Rows("payment_methods").FirstOrDefault(p => (string)p["token"] == asked.PaymentMethodToken)
                    : asked.CreditCardId != null && (long?)c.Me["credit_card"]?["id"] == asked.CreditCardId ? c.Me["credit_card"] : null;
                if (order == null || card == null || !state.StripePays)
                {
                    var error = new S.Error.StripeErrorIndex { On = order == null ? "order_id" : "stripe", Type = order == null ? ErrorType.LocalErrorNotFound : ErrorType.Failed };
                    return new Reply(422, new M.Stripe.Checkout.Response { Errors = new List<S.Error.StripeErrorIndex> { error } });
                }
                if ((bool?)card["three_d_secure"] == true)
                {
                    // The card's bank asks the member to confirm on its page; confirm pays once done.
                    order["payment_intent"] = "pi_" + order["id"];
                    order["authenticated"] = false;
                    var options = new S.Error.StripeErrorIndex.OptionsHash { PaymentIntentToken = (string)order["payment_intent"], StripeUrl = api.App.Urls.First() + "/stripe/3d_secure/" + order["payment_intent"] };
                    var error = new S.Error.StripeErrorIndex { On = "stripe", Type = ErrorType.RequiresAction, Options = options };
                    return new Reply(422, new M.Stripe.Checkout.Response { Errors = new List<S.Error.StripeErrorIndex> { error } });
                }
                state.Fulfil(order, "stripe");
                return new M.Stripe.Checkout.Response { Order = new S.Order.Purchased { Id = (long)order["id"] } };
            });
            api.Post<M.Stripe.Confirm.Request>("/api/unified/shop/payments/stripe/confirm.json", c =>
            {
                var order = Payable(state, c.Me, c.Body.Stripe?.OrderId);
                if (order == null || (string)order["payment_intent"] != c.Body.Stripe.PaymentIntentToken || (bool?)order["authenticated"] != true)
                {
                    return new Reply(422, new M.Stripe.Confirm.Response { Errors = new List<Error> { Reply.Error("stripe", ErrorType.Failed) } });
                }
                state.Fulfil(order, "stripe");
                return new M.Stripe.Confirm.Response { Order = new S.Order.Purchased { Id = (long)order["id"] } };
            });
            api.Post<M.Gocardless.Subscribe.Request>("/api/unified/shop/payments/gocardless/subscribe.json", c =>
            {
                var order = Payable(state, c.Me, c.Body.Gocardless?.OrderId);
                var mandate = Mandate(state, c.Me, c.Body.Gocardless?.MandateId);
                if (order == null || mandate == null || !state.ProvidersPay)
                {
                    var error = order == null ? Reply.Error("order_id", ErrorType.LocalErrorNotFound) : mandate == null ? Reply.Error("mandate_id", ErrorType.Invalid) : Reply.Error("gocardless", ErrorType.Failed);
                    return new Reply(422, new M.Gocardless.Subscribe.Response { Errors = new List<Error> { error } });
                }
                state.Fulfil(order, "gocardless");
                return new M.Gocardless.Subscribe.Response { Order = new S.Order.Purchased { Id = (long)order["id"] } };
            });
            api.Put<M.CreditCards.Update.Request>("/api/unified/shop/payments/credit_cards.json", c =>
            {
                var method = state.Rows("payment_methods").FirstOrDefault(p => (string)p["token"] == c.Body.Stripe?.Token);
                if (method == null)
                {
                    return new Reply(422, new M.CreditCards.Update.Response { Errors = new List<Error> { Reply.Error("token", ErrorType.Invalid) } });
                }
                c.Me["credit_card"] = new JObject { ["id"] = method["id"], ["title"] = method["title"] };
                return new M.CreditCards.Update.Response { CreditCard = c.Me["credit_card"].As<S.CreditCard.Index>() };
            });
            api.Put<M.Orders.Update.Request>("/api/unified/orders/orders/{id:long}.json", c => state.Row("orders", c.Id) is JObject order && Owns(order, c.MyId)
                ? new M.Orders.Update.Response { Order = new S.Order.Create { Id = c.Id } }
                : new Reply(404));
            api.Get<M.Transactions.Money.Request>("/api/unified/transactions/money.json", c =>
            {
                var f = c.Body.UnifiedFilters ?? new M.Transactions.Money.Request.UnifiedFiltersHash();
                var paid = state.Rows("orders").Where(o => Owns(o, c.MyId) && (string)o["status"] == "paid"
                    && (f.Since == null || (DateTime)o["paid_at"] >= f.Since.Value.ToUniversalTime()) && (f.Till == null || (DateTime)o["paid_at"] < f.Till.Value.ToUniversalTime()))
                    .SelectMany(o => o["lines"].Where(l => f.Income == null || f.Income == ((string)l["product_type"] == "TopupProduct")).Select(l => new S.PaymentTransaction.Money
                    {
                        ProductName = (string)l["name"], Quantity = (long)l["quantity"], PaidAt = (DateTime)o["paid_at"], Payee = (string)o["payee"],
                        Total = new Cash { Amount = (long)l["amount"], CurrencyCode = (string)o["currency_code"] }
                    }));
                var list = (c.Body.UnifiedSorting?.CreatedAt == true ? paid.OrderBy(m => m.PaidAt) : paid.OrderByDescending(m => m.PaidAt)).ToList();
                return new M.Transactions.Money.Response { Data = Api.Page(list, c.Body.Limit?.Start, c.Body.Limit?.Count), Count = list.Count };
            });

            api.App.MapPost("/stripe/v1/payment_methods", (RequestDelegate)(async context =>
            {
                var form = await context.Request.ReadFormAsync();
                JObject answer;
                lock (state)
                {
                    // Any value after "Bearer " is accepted as the key here, whereas Stripe
                    // answers 401 to a key it does not know. When StripePays is false, this stub
                    // declines the card as soon as the payment method is created. Stripe creates
                    // payment methods for its declining test cards and reports the decline only
                    // when a payment is confirmed.
                    answer = !context.Request.Headers.Authorization.ToString().StartsWith("Bearer ") ? StripeError(context, 401, "invalid_request_error", null, "No API key provided.")
                        : !state.StripePays ? StripeError(context, 402, "card_error", "card_declined", "Your card was declined.")
                        : PaymentMethod(state, ((string)form["card[number]"] ?? string.Empty).Replace(" ", string.Empty));
                }
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(answer.ToString());
            }));
            api.App.MapGet("/stripe/3d_secure/{token}", (string token) => Html("Confirm your payment",
                "<button name=\"action\" value=\"complete\">Complete authentication</button><button name=\"action\" value=\"fail\">Fail authentication</button>"));
            api.App.MapPost("/stripe/3d_secure/{token}", (string token, HttpRequest request) =>
            {
                var action = (string)request.Form["action"];
                lock (state)
                {
                    var order = state.Rows("orders").FirstOrDefault(o => (string)o["payment_intent"] == token);
                    if (order != null)
                    {
                        order["authenticated"] = action == "complete";
                    }
                }
                return Results.Redirect("https://hooks.stripe.com/3d_secure/complete/" + token);
            });

            // The Spreedly express page: card details for the order, sent back to the page's own
            // address, then back to the app's scheme with the status.
            api.App.MapGet("/api/mobile/spreedly_express/init_flow/{id:long}", (long id) => Html("Pay your order",
                "<input name=\"card_number\"><input name=\"expiry\"><input name=\"cvc\"><button name=\"action\" value=\"pay\">Pay</button><button name=\"action\" value=\"close\">Cancel</button>"));
            api.App.MapPost("/api/mobile/spreedly_express/init_flow/{id:long}", (long id, string url_schema, HttpRequest request) =>
            {
                string status;
                lock (state)
                {
                    var order = state.Row("orders", id);
                    status = (string)request.Form["action"] == "close" ? "closed"
                        : (string)order?["status"] == "pending" && !string.IsNullOrWhiteSpace(request.Form["card_number"]) && state.ProvidersPay ? "ok" : "failed";
                    if (status == "ok")
                    {
                        state.Fulfil(order, "spreedly");
                    }
                }
                return Results.Redirect(url_schema + "://payment/spreedly_express?status=" + status);
            });

            // The GoCardless redirect flow: bank details make a mandate, which the bridge page hands
            // to the app; the member who subscribes with it first takes it.
            api.App.MapGet("/api/external/gocardless/init_redirect_flow", () => Html("Set up a Direct Debit",
                "<input name=\"account_holder\"><input name=\"iban\"><button>Confirm</button>"));
            api.App.MapPost("/api/external/gocardless/init_redirect_flow", (HttpRequest request) =>
            {
                var iban = ((string)request.Form["iban"] ?? string.Empty).Replace(" ", string.Empty);
                if (iban.Length < 4 || string.IsNullOrWhiteSpace(request.Form["account_holder"]))
                {
                    return Results.BadRequest();
                }
                JObject mandate;
                lock (state)
                {
                    mandate = state.Add("mandates", new JObject { ["title"] = "Account ending " + iban.Substring(iban.Length - 4) });
                    mandate["mandate_id"] = "MD" + ((long)mandate["id"]).ToString("0000");
                }
                return Results.Redirect("/home/bridge?bridge_payload=" + Uri.EscapeDataString(new JObject { ["mandate_id"] = mandate["mandate_id"] }.ToString(Newtonsoft.Json.Formatting.None)) + "#success");
            });
        }

        private static IResult Html(string title, string form)
        {
            return Results.Content($"<html><body><h1>{title}</h1><form method=\"post\">{form}</form></body></html>", "text/html");
        }

        /// <summary>
        /// One of the member's mandates, or a new one from the redirect flow, which becomes theirs.
        /// </summary>
        private static JToken Mandate(ClubState state, JObject me, string id)
        {
            var mine = me["gocardless_mandates"].FirstOrDefault(m => (string)m["id"] == id);
            var made = state.Rows("mandates").FirstOrDefault(m => (string)m["mandate_id"] == id && m["user_id"] == null);
            if (mine == null && made != null)
            {
                made["user_id"] = me["id"];
                mine = new JObject { ["id"] = id, ["title"] = made["title"] };
                ((JArray)me["gocardless_mandates"]).Add(mine);
            }
            return mine;
        }

        private static bool Owns(JObject order, long memberId) => (long)order["user_id"] == memberId || (long?)order["payer_id"] == memberId;

        private static JObject Payable(ClubState state, JObject me, long? orderId)
        {
            return state.Row("orders", orderId) is JObject order && Owns(order, (long)me["id"]) && (string)order["status"] == "pending" ? order : null;
        }

        private static JObject Promo(ClubState state, string code)
        {
            return state.Rows("promocodes").FirstOrDefault(p => string.Equals((string)p["code"], code?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        private static bool Applies(JObject promo, S.Purchase.Form purchase)
        {
            return promo != null && purchase.ProductType == Kind.ServicePackage && promo["package_ids"].Values<long>().Contains(purchase.ProductId);
        }

        /// <summary>
        /// Prices the purchases (less the promo code) into a pending order and offers the club's
        /// ways to pay it: cards always, the wallet when it holds enough (not for top-ups), direct
        /// debit for subscriptions.
        /// </summary>
        private static object Order(ClubState state, JObject me, JObject client, List<S.Purchase.Form> purchases, string promocode, bool subscription)
        {
            var promo = Promo(state, promocode);
            var lines = new JArray();
            var currency = "EUR";
            foreach (var purchase in purchases ?? new List<S.Purchase.Form>())
            {
                var topup = purchase.ProductType == Kind.TopupProduct;
                var product = topup ? state.Row("topup_products", purchase.ProductId)
                    : purchase.ProductType == Kind.ServicePackage ? state.Row("service_packages", purchase.ProductId) : null;
                if (product == null || purchase.Quantity < 1)
                {
                    return new Reply(422);
                }
                var amount = (long)product["price"]["amount"] * purchase.Quantity;
                var off = !Applies(promo, purchase) ? 0 : (long?)promo["amount_off"] ?? amount * (long)promo["percentage_off"] / 100;
                currency = (string)product["price"]["currency_code"];
                lines.Add(new JObject
                {
                    ["product_type"] = purchase.ProductType.ToString(), ["product_id"] = purchase.ProductId, ["quantity"] = purchase.Quantity,
                    ["name"] = product["name"], ["amount"] = Math.Max(0, amount - off),
                    ["wallet_credit"] = topup ? amount + (long)product["bonus_amount"]["amount"] : 0
                });
            }
            if (client == null || lines.Count == 0 || !string.IsNullOrWhiteSpace(promocode) && promo == null)
            {
                return new Reply(422);
            }
            var total = lines.Sum(l => (long)l["amount"]);
            var order = state.Add("orders", new JObject
            {
                ["user_id"] = client["id"], ["payer_id"] = me["id"], ["status"] = "pending", ["created_at"] = state.Now,
                ["total"] = total, ["currency_code"] = currency, ["lines"] = lines
            });
            var walletPays = !lines.Any(l => (string)l["product_type"] == "TopupProduct") && (bool)me["wallet_enabled"] && (long)me["wallet_balance"]["amount"] >= total;
            var layouts = state.Rows("payment_providers").Select(p => p.As<PaymentLayout>()).ToList();
            foreach (var layout in layouts)
            {
                layout.Valid = layout.PaymentProvider == PaymentProvider.Wallet ? walletPays : layout.PaymentProvider != PaymentProvider.Gocardless || subscription;
            }
            return new M.Shop.Purchase.Response { PaymentIntent = new PaymentIntent { OrderId = (long)order["id"], Flow = PaymentFlow.Stripe, PaymentLayouts = layouts } };
        }

        private static JObject PaymentMethod(ClubState state, string number)
        {
            // The brand comes from the first digit alone, so every number starting with 3 becomes
            // Amex, and anything unmatched becomes "card". Stripe detects the brand from the
            // number's ranges and reports "unknown" for a brand it cannot tell.
            var brand = number.StartsWith("4") ? "Visa" : number.StartsWith("5") ? "Mastercard" : number.StartsWith("3") ? "Amex" : "Card";
            var last4 = number.Length > 4 ? number.Substring(number.Length - 4) : number;
            // Stripe's test card that asks for 3-D Secure.
            var method = state.Add("payment_methods", new JObject { ["title"] = brand + " " + last4, ["three_d_secure"] = number == "4000002760003184" });
            method["token"] = "pm_" + method["id"];
            // The reply carries only the id, object, type and the card's brand and last4. Stripe's
            // payment method object also includes fields such as the expiry month and year.
            return new JObject
            {
                ["id"] = method["token"], ["object"] = "payment_method", ["type"] = "card",
                ["card"] = new JObject { ["brand"] = brand.ToLowerInvariant(), ["last4"] = last4 }
            };
        }

        private static JObject StripeError(HttpContext context, int status, string type, string code, string message)
        {
            context.Response.StatusCode = status;
            return new JObject { ["error"] = new JObject { ["type"] = type, ["code"] = code, ["message"] = message } };
        }
    }
}
