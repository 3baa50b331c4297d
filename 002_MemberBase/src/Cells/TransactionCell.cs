/*
 * Shows one payment transaction as three labels: product name, quantity and total amount without
 * its sign. Tapping a transaction that has a receipt URL opens that receipt in a preview page.
 * Unlike the other cells, this one builds its views in the constructor. It resolves Localization
 * lazily on first use.
 */
using System;
using App.Platform.Commands.Navigation;
using App.Platform.Forms;
using App.Platform.Forms.Pages.Documents;
using App.Platform.Ioc;
using Member.Base.Api.Models.Serialize.PaymentTransaction;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    [Provides(typeof(TransactionCell))]
    public class TransactionCell : ViewCell
    {
        private Localization _localization;
        /// <summary>
        /// Localization is resolved on first access and reused by both the tap handler and the
        /// label text.
        /// </summary>
        public Localization Localization => _localization ?? (_localization = Resolver.Resolve<Localization>());

        /// <summary>
        /// The views are built here because Name, Quantity and Total are get-only properties, which
        /// can only be assigned in the constructor.
        /// </summary>
        public TransactionCell()
        {
            Name = new Label
            {
                StyleClass = new[] { "TransactionCellStackLayoutLabel" }
            };

            Quantity = new Label
            {
                StyleClass = new[] { "TransactionCellStackLayoutLabel" }
            };

            Total = new Label
            {
                StyleClass = new[] { "TransactionCellStackLayoutLabel" }
            };

            View = new StackLayout
            {
                StyleClass = new[] { "TransactionCellStackLayout" },
                Children =
                {
                    Name,
                    Quantity,
                    Total
                }
            };
        }

        public Label Name { get; }
        public Label Quantity { get; }
        public Label Total { get; }

        protected override void OnTapped()
        {
            base.OnTapped();

            // When the binding context is not Money or has no ReceiptUrl, a tap only runs the base
            // behaviour.
            var model = BindingContext as Money;

            if (model?.ReceiptUrl != null)
            {
                // The loop walks up the visual tree until it reaches the first ContentPage and
                // navigates once through that page's Navigation. When no ContentPage is found,
                // nothing happens.
                for (Element parent = Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is ContentPage page)
                    {
                        var intent = new PreviewPageIntent
                        {
                            Title = Localization.TransactionsHistoryPage.ReceiptTitle,
                            Url = model.ReceiptUrl
                        };

                        var navigationCommand = new NavigationCommand<PreviewPageIntent, PreviewPage>(page.Navigation);
                        navigationCommand.Execute(intent);
                        break;
                    }
                }
            }
        }

        protected override void OnModelUpdated(object model)
        {
            base.OnModelUpdated(model);

            var transactionModel = model as Money;
            // The model must be a non-null Money, or this line throws.
            Name.Text = UIConfig.ToUpperIfConfigured(transactionModel.ProductName);

            Quantity.Text = $"{Localization.TransactionsHistoryPage.Quantity} {transactionModel.Quantity}";
            
            // The amount is made absolute, so a total of -25.00 displays as 25.00 in the same
            // currency.
            var totalPrice = new App.Platform.Api.Fields.Money
            {
                CurrencyCode = transactionModel.Total.CurrencyCode,
                Amount = Math.Abs(transactionModel.Total.Amount)
            };
            Total.Text = Localization.TransactionsHistoryPage.Total + " " + totalPrice?.PrettyPrice;
        }
    }
}
