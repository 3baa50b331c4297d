/*
 * Drives an in-app checkout. The public entry points turn service packages, content provider
 * products or top-ups into a list of purchase forms and pass it to Purchase. Purchase may ask for
 * a promocode, then posts a subscribe or purchase request and filters the returned payment
 * layouts. It then uses the only layout left or lets the user choose one, and BuyWithPaymentLayout
 * opens the payment page for that layout's flow. Product, MainPaymentProvider and SuccessCallback
 * are shared state: they must be set before Purchase runs, and they are passed into the page
 * intent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Member.Base.Api.Controllers.Services;
using Member.Base.Api.Controllers.Shop;
using Member.Base.Api.Controllers.Shop.Payments;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Serialize.Purchase;
using Member.Base.Api.Models.ServicePackages.Index;
using Member.Base.Pages.Payment;
using Member.Base.Popups;
using Member.Base.Services;
using Newtonsoft.Json;
using Xamarin.Forms;

using App.Platform;
using App.Platform.Api.Fields;
using App.Platform.Commands.Navigation;
using App.Platform.Ioc;
using App.Platform.Providers;
using App.Platform.Services.Navigation;
using App.Platform.Utils;
using App.Platform.Forms.Popups;
using static App.Platform.Api.RequestHelper;


namespace Member.Base
{
    [Provides(typeof(PurchaseHelper))]
    public class PurchaseHelper
    {
        private IRuntimeSettingsService _runtimeSettings;
        private INavigationService _navigationService;
        private Localization _localization;

        /// <summary>
        /// Passed to the payment pages through the page intent. The GoCardless mandate callback
        /// also invokes it directly with the order it gets back.
        /// </summary>
        public Action<Member.Base.Api.Models.Serialize.Order.Purchased> SuccessCallback { get; set; }

        /// <summary>
        /// Set only by PurchaseServicePackageProduct; content provider and top-up purchases do not
        /// set it. Purchase gives it to the promocode popup and to the payment page intent.
        /// </summary>
        public Member.Base.Api.Models.Serialize.ServicePackage.Show Product { get; set; }

        /// <summary>
        /// Limits which payment layouts Purchase offers. None means any layout marked Valid; any
        /// other value keeps only that provider's layouts. OneClickPurchase sets it, and PaidBy
        /// uses it for the promocode popup text.
        /// </summary>
        public PaymentProvider MainPaymentProvider { get; set; }

        public PurchaseHelper(
            IRuntimeSettingsService runtimeSettings,
            INavigationService navigationService,
            Localization localization)
        {
            _runtimeSettings = runtimeSettings;
            _navigationService = navigationService;
            _localization = localization;
        }

        /// <summary>
        /// Unwraps the client's package. A null client or a null package reaches the null check of
        /// the overload below, so nothing is bought.
        /// </summary>
        public async Task PurchaseServicePackageProduct(Member.Base.Api.Models.Serialize.ClientServicePackage.Show product)
        {
            await PurchaseServicePackageProduct(product?.ServicePackage);
        }

        public async Task PurchaseServicePackageProduct(Member.Base.Api.Models.Serialize.ServicePackage.Show product)
        {
            if (product == null)
            {
                return;
            }

            // Stored so the promocode popup and the payment page see the package being bought.
            Product = product;

            var purchases = new List<Form>
            {
                new Form
                {
                    Quantity = 1,
                    ProductType = Form.ProductTypeEnum.ServicePackage,
                    ProductId = product.Id
                }
            };

            // Subscribable packages take the subscribe request. The promocode popup is shown here
            // because usePromocode keeps its default of true.
            await Purchase(purchases, product.Subscribable);
        }

        public async Task PurchaseContentProviderProduct(params Member.Base.Api.Models.Serialize.ContentProviderProduct.Index[] products)
        {
            // Quantities of zero or below are sent as 1, so -2 becomes 1. An empty array still
            // reaches Purchase, with an empty list.
            var purchases = products.Select(
                x => new Form
                {
                    Quantity = x.Quantity <= 0 ? 1 : x.Quantity,
                    ProductType = Form.ProductTypeEnum.ContentProviderProduct,
                    ProductId = x.Id
                })
                .ToList();

            // These products never get the promocode popup and never use the subscribe request.
            await Purchase(purchases, false, false);
        }

        public async Task PurchaseTopupProduct(Member.Base.Api.Models.Serialize.TopupProduct.Index topup, int quantity = 1)
        {
            if (topup == null)
            {
                return;
            }
            var purchases = new List<Form>
            {
                new Form
                {
                    // The quantity is passed as given, with no lower bound, unlike content
                    // provider products.
                    Quantity = quantity,
                    ProductType = Form.ProductTypeEnum.TopupProduct,
                    ProductId = topup.Id
                }
            };

            await Purchase(purchases, false, false);
        }

        /// <summary>
        /// Runs in a fixed order: optional promocode, then the server request that returns the
        /// PaymentIntent, then layout filtering and choice. Returning early at any step means no
        /// payment page is opened.
        /// </summary>
        private async Task Purchase(List<Form> purchases, bool subscribable = false, bool usePromocode = true)
        {
            string promocode = null;
            Money moneyOff = null;

            // Cancelling the popup stops the flow before any request is sent. Otherwise the code
            // goes to the server and the discount goes to the payment page.
            if (usePromocode)
            {
                var popup = new PromocodePopup(Product)
                {
                    Purchases = purchases,
                    PaidByText = PaidBy(MainPaymentProvider)
                };

                var popupResult = await popup.Show(_navigationService.TopPage);
                if (popupResult != PopupResult.OK)
                {
                    return;
                }

                promocode = popup.PromocodeText;
                moneyOff = popup.MoneyOff;
            }

            PaymentIntent intent;

            if (subscribable)
            {
                // Only the first form's product id is sent, as the package id, so a subscription
                // covers one package. Target user, location and redirect URLs are not sent on this
                // path.
                var purchaseRequest = new Member.Base.Api.Models.Shop.Subscribe.Request
                {
                    ServicePackageId = purchases.First().ProductId,
                    Promocode = promocode
                };

                var response = await new ShopController().SubscribeAsync(purchaseRequest);
                intent = response.PaymentIntent;
            }
            else
            {
                // Buys for the currently linked client at the current location. The web view
                // page's success and failure URLs are passed for redirect flows.
                var purchaseRequest = new Member.Base.Api.Models.Shop.Purchase.Request
                {
                    Purchases = purchases,
                    TargetUserId = _runtimeSettings.LinkedClients.Current.Id,
                    SuccessUrl = WebViewPaymentPage.SuccessUrl,
                    FailureUrl = WebViewPaymentPage.FailureUrl,
                    LocationId = _runtimeSettings.Locations.Current.Id,
                    Promocode = promocode
                };

                var response = await new ShopController().PurchaseAsync(purchaseRequest);
                intent = response.PaymentIntent;
            }

            // Without an intent there are no layouts to offer, so the error is logged, shown to
            // the user and the flow stops.
            if (intent == null)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Error("PurchaseHelper::Purchase::PurchaseAsync", null, "PaymentIntent == null");

                await _navigationService.TopPage.DisplayAlert(_localization.SettingsEditBillingAddressPage.Error, _localization.ServicePackagePage.ErrorPurchaseAsyncFailed, _localization.SettingsEditBillingAddressPage.Ok);
                return;
            }

            // Offline and None layouts are never offered. With MainPaymentProvider set to None,
            // layouts marked Valid remain. Otherwise only that provider's layouts remain, whatever
            // their Valid flag; Wallet, for example, keeps just wallet layouts.
            var paymentLayouts = intent.PaymentLayouts

                .Where(x =>
                    x.PaymentProvider != PaymentProvider.Offline &&
                    x.PaymentProvider != PaymentProvider.None &&
                    (MainPaymentProvider == PaymentProvider.None ? x.Valid : x.PaymentProvider == MainPaymentProvider)
                )
                .ToList();

            // Keyed by the title from PaymentLayoutTitle, so each action sheet label maps back to
            // its layout.
            var choicesDictionary = paymentLayouts.ToDictionaryEx(PaymentLayoutTitle, x => x);

            // A single choice opens its payment page at once, with no action sheet and no terms
            // prompt.
            if (choicesDictionary.Count == 1)
            {
                BuyWithPaymentLayout(purchases, intent, choicesDictionary.Values.First(), subscribable, moneyOff);
            }
            else if (choicesDictionary.Count > 1)
            {
                var userChoice = await _navigationService.TopPage.DisplayActionSheet(
                    _localization.CreditCardPage.ChoosePaymentProvider,
                    _localization.Cancel,
                    null,
                    choicesDictionary.Keys.ToArray());

                // The flow ends if the user picks the cancel label or dismisses the sheet, which
                // gives null.
                if (userChoice != _localization.Cancel && userChoice != null)
                {
                    // A layout with terms must be accepted first, in an alert that shows the terms
                    // with HTML entities expanded. Declining ends the flow.
                    if (!string.IsNullOrEmpty(choicesDictionary[userChoice].Tos))
                    {
                        if (!await _navigationService.TopPage.DisplayAlert(string.Empty, HtmlUtility.ExpandHtmlEntities(choicesDictionary[userChoice].Tos), "I AGREE", "Cancel"))
                        {
                            return;
                        }
                    }

                    BuyWithPaymentLayout(purchases, intent, choicesDictionary[userChoice], subscribable, moneyOff);
                }
            }
            else
            {
                // No usable layout remains: the user sees the generic error, and the filtered
                // layout list is logged as JSON.
                await _navigationService.TopPage.DisplayAlert(_localization.SettingsEditBillingAddressPage.Error, _localization.ServicePackagePage.ErrorPurchaseAsyncFailed, _localization.SettingsEditBillingAddressPage.Ok);

                string layouts = JsonConvert.SerializeObject(paymentLayouts);
                Resolver.Resolve<ILoggingServiceProvider>().Error("PurchaseHelper::Purchase::PurchaseAsync", null, layouts);
            }
        }

        /// <summary>
        /// Builds one PaymentPageIntent from the purchase state and navigates to the page for the
        /// layout's flow. It is async void, so Purchase does not await it and carries on once this
        /// method reaches its first await.
        /// </summary>
        private async void BuyWithPaymentLayout(
            List<Form> purchases,
            PaymentIntent paymentIntent,
            PaymentLayout paymentLayout,
            bool subscribable,
            Money moneyOff)
        {
            var pageIntent = new PaymentPageIntent
            {
                OnSuccess = SuccessCallback,
                Product = Product,
                MoneyOff = moneyOff,
                Purchases = purchases,
                PaymentIntent = paymentIntent,
                PaymentLayout = paymentLayout,
                Subscribable = subscribable
            };

            switch (paymentLayout.Flow)
            {
                case PaymentFlow.Api:
                    {
                        // Among API flows only the wallet has a page; any other API provider opens
                        // nothing.
                        if (paymentLayout.PaymentProvider == PaymentProvider.Wallet)
                        {
                            var command = new NavigationCommand<PaymentPageIntent, WalletPaymentPage>(_navigationService.TopPage.Navigation);
                            command.Execute(pageIntent);
                        }

                        break;
                    }

                case PaymentFlow.Stripe:
                    {
                        var command = new NavigationCommand<PaymentPageIntent, CreditCardPage>(_navigationService.TopPage.Navigation);
                        command.Execute(pageIntent);
                        break;
                    }

                case PaymentFlow.Redirect:
                    {
                        var command = new NavigationCommand<PaymentPageIntent, WebViewPaymentPage>(_navigationService.TopPage.Navigation);
                        command.Execute(pageIntent);
                        break;
                    }
                case PaymentFlow.Gocardless:
                    {

                        var loc = Resolver.Resolve<Localization>();
                        // Mandates stored on the user's profile; each one can pay the order
                        // directly.
                        var mandates = _runtimeSettings.Session.CurrentUserProfile.GocardlessMandates;
                        var action = loc.PurchaseHelper.CreateNewMandate;

                        if (mandates.Any())
                        {
                            // The options are the upper-cased mandate titles plus the create-new
                            // entry. Union also drops duplicate titles.
                            var choices = mandates
                                                .Select(x => x.Title.ToUpper())
                                                .Union(Enumerable.Repeat(action, 1)).ToArray();

                            var choice = await _navigationService.TopPage.DisplayActionSheet("GoCardless", null, null, choices);
                            action = choice;
                        }

                        // Dismissing the sheet gives an empty or null choice, which cancels the
                        // purchase.
                        if (string.IsNullOrWhiteSpace(action))
                        {
                            return;
                        }

                        // Pays the order with the given mandate id through the GoCardless
                        // subscribe call. On success it shows a confirmation on the given page and
                        // passes the returned order to SuccessCallback; otherwise it logs the
                        // errors. It is an async lambda stored in an Action, so callers do not
                        // await it.
                        Action<Page, string> payWithMandateCallback = (async (page, mandateId) =>
                        {
                            var gocardlessEntity = new Member.Base.Api.Models.Gocardless.Subscribe.Request
                            {
                                Gocardless = new Member.Base.Api.Models.Gocardless.Subscribe.Request.GocardlessHash
                                {
                                    MandateId = mandateId,
                                    OrderId = paymentIntent.OrderId
                                }
                            };

                            var resp = await new GocardlessController().SubscribeAsync(gocardlessEntity);

                            if (resp.IsSuccessStatusCode)
                            {
                                await page.DisplayAlert(loc.CreditCardPage.CheckoutSuccessfullAlertTitle, loc.CreditCardPage.CheckoutSuccessfullAlertText, loc.CreditCardPage.OkAnswer);

                                SuccessCallback?.Invoke(resp.Order);
                            }
                            else
                            {
                                var error = JsonConvert.SerializeObject(resp.Errors);
                                Resolver.Resolve<ILoggingServiceProvider>().Error("Payment::GoCardless::PayWithMandateCallback", null, error);
                            }
                        });



                        // An existing mandate was picked. Its title was upper-cased for the sheet,
                        // so the lookup compares case-insensitively, and its id pays at once
                        // without opening a page.
                        if (action != loc.PurchaseHelper.CreateNewMandate)
                        {
                            payWithMandateCallback?.Invoke(
                                _navigationService.TopPage,
                                mandates
                                    .FirstOrDefault(x => x.Title.Equals(action, StringComparison.OrdinalIgnoreCase))
                                    ?.Id
                                    ?.ToString());

                            return;
                        }

                        // Choosing a new mandate, or having no mandates, opens the GoCardless
                        // page, which pays through this same callback.
                        pageIntent.PayWithMandateCallback = payWithMandateCallback;
                        var command = new NavigationCommand<PaymentPageIntent, GoCardlessPaymentPage>(_navigationService.TopPage.Navigation);
                        command.Execute(pageIntent);

                        break;
                    }

                case PaymentFlow.Spreedly:
                    {
                        var command = new NavigationCommand<PaymentPageIntent, SpreedlyPaymentPage>(_navigationService.TopPage.Navigation);
                        command.Execute(pageIntent);
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns the label shown for a layout in the payment choice sheet, or null when its flow
        /// or provider has no label.
        /// </summary>
        protected string PaymentLayoutTitle(PaymentLayout paymentLayout)
        {
            string title = null;

            switch (paymentLayout.Flow)
            {
                case PaymentFlow.Stripe:
                    title = $"{_localization.PayByCreditCard} (Stripe)";
                    break;
                case PaymentFlow.Gocardless:
                    title = _localization.PayByDirectDebit;
                    break;
                case PaymentFlow.Spreedly:
                    // Only these two Spreedly providers get a label; any other stays null.
                    title = paymentLayout.PaymentProvider switch
                    {
                        PaymentProvider.SpreedlyTest => "Spreedly Test",
                        PaymentProvider.SpreedlyGlobalpayments => $"{_localization.PayByCreditCard} (Globalpayments)",
                        _ => null,
                    };

                    break;
                case PaymentFlow.Api:
                    {
                        // The wallet gets a label only when both the club settings and the user
                        // profile enable it. A missing wallet section counts as disabled.
                        if ((_runtimeSettings.Session.CurrentClubSettings.WalletSettings?.WalletEnabled ?? false)
                            && _runtimeSettings.Session.CurrentUserProfile.WalletEnabled == true)
                        {
                            title = paymentLayout.PaymentProvider == PaymentProvider.Wallet
                                ? "Wallet"
                                : null;
                        }
                    }
                    break;

            }

            // A redirect URL overrides the flow-based title, and it is the only source of a title
            // for flows with no case above, such as Redirect. For example, a URL containing
            // "paypal" gives PayPal.
            if (!string.IsNullOrEmpty(paymentLayout.RedirectUrl))
            {
                if (paymentLayout.RedirectUrl.Contains("paypal"))
                {
                    title = "PayPal";
                }
                else if (paymentLayout.RedirectUrl.Contains("barclaycardsmartpay"))
                {
                    title = "SmartPay";
                }
            }

            return title;
        }

        private string PaidBy(PaymentProvider provider)
        {
            // The wallet text names the club's wallet; any other provider, including None, reads
            // as a stored card.
            return provider == PaymentProvider.Wallet ? $"Paid by {_runtimeSettings.Session.CurrentClubSettings.WalletSettings?.WalletName} balance" : "Paid by stored card";
        }

        /// <summary>
        /// Buys the first package by position that offers the given credit service. It prefers the
        /// wallet when the user has the wallet enabled and a wallet exists.
        /// </summary>
        public async Task OneClickPurchase(long serviceId)
        {
            var request = new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    CreditServiceIds = App.Platform.Api.RequestHelper.NullOrArray(serviceId)
                },
                UnifiedSorting = new Request.UnifiedSortingHash
                {
                    Position = true
                },
                Limit = new Request.LimitHash
                {
                    Count = 1
                }
            };

            var response = await new ServicePackagesController().IndexAsync(request);

            if (response.IsSuccessStatusCode)
            {
                var singlePackage = response.ServicePackages.FirstOrDefault();

                if (singlePackage != null)
                {
                    var wallet = (await new WalletsController().IndexAsync()).Wallets.FirstOrDefault();
                    var provider = PaymentProvider.None;

                    if (_runtimeSettings.Session.CurrentUserProfile.WalletEnabled == true && wallet != null)
                    {
                        provider = PaymentProvider.Wallet;

                        // Example: a balance of 5 and a price of 12 give -7, so a top-up is
                        // offered. Declining the top-up falls through and still purchases with the
                        // wallet provider.
                        if (wallet.Amount - singlePackage.Price.Amount < 0)
                        {
                            if (await new TopUpPopup().Show(_navigationService.TopPage) == PopupResult.OK)
                            {
                                // After a top-up the whole method starts over, re-reading the
                                // package and the balance. The restart is not awaited, so this
                                // call returns before it finishes.
                                OneClickPurchase(serviceId);
                                return;
                            }
                        }
                    }

                    // The package is fetched again by id because PurchaseServicePackageProduct
                    // takes the detailed package model, not the index one.
                    var packageById = await new ServicePackagesController().ShowAsync(singlePackage.Id);

                    if (packageById.ServicePackage != null)
                    {
                        // Set just before purchasing, so Purchase filters layouts and builds the
                        // PaidBy text for this provider.
                        MainPaymentProvider = provider;
                        await PurchaseServicePackageProduct(packageById.ServicePackage);
                    }
                }
            }
        }

        /// <summary>
        /// Always returns a new Money, so the package's own price objects are left unchanged.
        /// </summary>
        public Money GetCorrectPrice(Member.Base.Api.Models.Serialize.ServicePackage.Index servicePackage)
        {
            // Starts from the custom price, else the list price; amount 0 and a null currency when
            // there is neither.
            var price = servicePackage.CustomPrice ?? servicePackage.Price;
            var result = new Money
            {
                Amount = price?.Amount ?? 0,
                CurrencyCode = price?.CurrencyCode
            };

            if (servicePackage.Subscribable && servicePackage.SubscriptionPaymentType == Api.Models.Serialize.ServicePackage.Index.PaymentType.Installment)
            {
                // Installment subscriptions are priced as the sum of their service prices, for
                // example 10 + 15 = 25; the currency still comes from that price.
                result.Amount = servicePackage.ServicePackageServices.Sum(x => x.Price);
            }

            return result;
        }
    }
}
