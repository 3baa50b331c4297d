/*
 * Defines the intent object passed to payment pages and an empty page base bound to it. Subclasses
 * such as WalletPaymentPage read the order, product, discount and callbacks from Intent.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using App.Platform.Api;
using App.Platform.Commands.Navigation;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using App.Platform.Providers;
using Member.Base.Api.Controllers.Shop.Payments;
using Member.Base.Api.Models;
using Brasalia.Core.Api;
using Member.Base.Api.Models.Serialize.ServicePackage;
using App.Platform.Forms.Controls;
using App.Platform.Services.PaymentsService;
using Newtonsoft.Json;
using Member.Base.Api.Models.Serialize.Purchase;
using App.Platform.Forms.Helpers;

namespace Member.Base.Pages.Payment
{
    public class PaymentPageIntent : App.Platform.Forms.Pages.EmptyIntent
    {
        public PaymentIntent PaymentIntent { get; set; }

        public PaymentLayout PaymentLayout { get; set; }

        /// <summary>
        /// Called with the purchased order on success; the hosted-card flow passes null because it
        /// gets no order back.
        /// </summary>
        public Action<Api.Models.Serialize.Order.Purchased> OnSuccess { get; set; }

        public List<Form> Purchases { get; set; }

        public Show Product { get; set; }

        /// <summary>
        /// Subtracted from the product price when the wallet page shows the price and the remaining
        /// balance.
        /// </summary>
        public App.Platform.Api.Fields.Money MoneyOff { get; set; }

        /// <summary>
        /// Receives the calling page and the new mandate id once a direct-debit mandate has been
        /// created.
        /// </summary>
        public Action<Page, String> PayWithMandateCallback { get; set; }

        public bool Subscribable { get; set; }
    }

	public class PaymentPage : AsyncContentPageWithIntent<PaymentPageIntent>
    {
    }
}
