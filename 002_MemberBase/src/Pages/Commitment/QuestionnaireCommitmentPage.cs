/*
 * Builds one question per norm when the page loads, keeping each norm paired with its input in
 * _answers. On Accept every pair becomes a benchmark value, and the values are posted as a new
 * benchmark for the current user and the norm set. The base confirmation is sent only when the
 * server reports success with no errors. A failure shows an error and returns false, so the page
 * stays and Accept can be tried again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Benchmarks;
using Member.Base.Services;
using Xamarin.Forms;
using BenchmarkHash = Member.Base.Api.Models.Benchmarks.Update.Request.BenchmarkHash;
using BenchmarkValue = Member.Base.Api.Models.Serialize.BenchmarkValue.Index;
using CreateRequest = Member.Base.Api.Models.Benchmarks.Create.Request;
using Norm = Member.Base.Api.Models.Serialize.NormSet.Show.Norm;

namespace Member.Base.Pages.Commitment
{
    /// <summary>
    /// Questionnaire: one question a norm of the confirmation's norm set, answered with a number
    /// or, where the norm has choices, by picking one. The answers are stored as a benchmark of
    /// the set before the confirmation is sent.
    /// </summary>
    [Provides(typeof(QuestionnaireCommitmentPage))]
    public class QuestionnaireCommitmentPage : BaseCommitmentPage
    {
        /// <summary>
        /// Pairs are kept in question order; OnAcceptAsync reads the answers back through them, so
        /// this list must be rebuilt together with QuestionsLayout.
        /// </summary>
        private readonly List<(Norm Norm, View Input)> _answers = new List<(Norm, View)>();

        public Label TextLabel { get; set; }

        protected StackLayout QuestionsLayout { get; set; }

        protected override View SetupBodyLayout()
        {
            TextLabel = new Label { StyleClass = new[] { "TextLabel" } };
            QuestionsLayout = new StackLayout { StyleClass = new[] { "QuestionsLayout" } };
            return new ScrollView { Content = new StackLayout { Children = { TextLabel, QuestionsLayout } } };
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            TextLabel.Text = HtmlUtility.ExpandHtmlEntities(Confirmation?.Text);

            // Both are cleared so that loading again neither duplicates the questions nor leaves
            // pairs that point at removed views.
            QuestionsLayout.Children.Clear();
            _answers.Clear();
            // With no confirmation, norm set or norms, the loop runs over an empty list and no
            // questions appear.
            foreach (var norm in Confirmation?.NormSet?.Norms ?? new List<Norm>())
            {
                var choices = norm.Options?.Choices;
                // For example, a norm whose choices are "Low" and "High" gets a picker with those
                // two items; a norm with null or empty choices gets a numeric entry.
                View input = choices?.Count > 0
                    ? new Picker { Title = norm.Name, ItemsSource = choices }
                    : new ExtendedEntry { Placeholder = norm.Name, Keyboard = Keyboard.Numeric };

                QuestionsLayout.Children.Add(new Label { StyleClass = new[] { "QuestionLabel" }, Text = norm.Name });
                QuestionsLayout.Children.Add(input);
                _answers.Add((norm, input));
            }
        }

        protected override async Task<bool> OnAcceptAsync()
        {
            // Unanswered questions still produce a value carrying only NormId: a picker with
            // nothing selected leaves Options unset, and entry text that is not a whole number,
            // such as "7.5" or empty, leaves Value unset.
            var values = _answers.Select(answer =>
            {
                var value = new BenchmarkValue { NormId = answer.Norm.Id };
                if (answer.Input is Picker picker)
                {
                    if (picker.SelectedItem is string choice)
                        value.Options = new BenchmarkValue.OptionsHash { Choices = new List<string> { choice } };
                }
                else if (long.TryParse(((Entry)answer.Input).Text, out var number))
                {
                    // For example, the text "42" is stored as the value 42.
                    value.Value = number;
                }
                return value;
            }).ToList();

            // A missing current user or norm set is sent as id 0, and the date is the device's
            // local time.
            var response = await new BenchmarksController().CreateAsync(new CreateRequest
            {
                Benchmark = new BenchmarkHash
                {
                    UserId = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentUser?.Id ?? 0,
                    Date = DateTime.Now,
                    SetId = Confirmation.NormSet?.Id ?? 0,
                    BenchmarkValues = values,
                }
            });

            // Errors listed in the returned benchmark count as failure even when the status code
            // reports success.
            if (!response.IsSuccessStatusCode || response.Benchmark?.Errors?.Count > 0)
            {
                await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, Localization.SettingsEditBillingAddressPage.UnknownError, Localization.SettingsEditBillingAddressPage.Ok);
                return false;
            }

            // The benchmark is already stored at this point; if the confirmation then fails, a
            // later Accept posts a new benchmark before confirming again.
            return await base.OnAcceptAsync();
        }
    }
}
