/*
 * Builds the sign-in screens: an email-and-password login page, a page that lists several accounts
 * and hands back the one the user picks, and a page that sends the user to an external OAuth
 * address. LoginPage creates its controls in SetupControls and arranges them in SetupLayout. Its
 * LogIn method checks connectivity, clears the stored account, calls the sessions API and hands
 * the response to the base class's success or failure hooks. MultipleUserLoginPage is filled
 * through SetLogin, and a caller awaits WaitForResult until one tapped row has switched accounts.
 * Both login pages show their busy state through a LoadingStackLayout that wraps the login button.
 */
using System;
using App.Platform.Commands.Navigation;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using App.Platform.Services;
using App.Platform.Services.LauncherService;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Brasalia.Core.Api;
using Member.Base.Api.Controllers;
using Member.Base.Api.Controllers.Stats;
using Member.Base.Services.SettingsService;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using NavigationPage = Xamarin.Forms.NavigationPage;
using App.Platform.Forms.Effects;
using App.Platform.Forms.Helpers;
using AuthRequest = Member.Base.Api.Models.Sessions.Auth.Request;
using ForgotPasswordRequest = Member.Base.Api.Models.Sessions.ForgotPassword.Request;
using SwitchAccount = Member.Base.Api.Models.Sessions.SwitchAccount;

namespace Member.Base.Pages.Auth
{
    /// <summary>
    /// Email-and-password login page; subclasses change it through the virtual
    /// ShowPoweredByBrasaliaLogo, ShowJoinNowButton, ApplyStartAnimation and OnEntryFocusChanged
    /// members.
    /// </summary>
    [Provides(typeof(LoginPage))]
    public class LoginPage : BaseLoginPage
    {     
        /// <summary>
        /// Root grid built in SetupLayout and kept so subclasses can add or reorder children after
        /// the base layout exists.
        /// </summary>
        protected Grid _pageLayout;
        public StackLayout InnerStackLayout { get; set; }
        public Image BackgroundImageControl { get; set; }
        public Image BlurredBackgroundImageControl { get; set; }
        public Image ClubLogoImage { get; set; }
        public Image LogoImage { get; set; }
        public ExtendedEntry LoginEntry { get; set; }
        public ExtendedEntry PasswordEntry { get; set; }
        public Button LoginButton { get; set; }
        public LoadingStackLayout LoginButtonLoadingStackLayout { get; set; }
        public Button ForgotPasswordButton { get; set; }
        public Button JoinButton { get; set; }
        public Image PoweredByBrasaliaImage { get; set; }
        
        /// <summary>
        /// Starts the fade-in of the blurred background image as soon as the page is constructed.
        /// </summary>
        public LoginPage ()
        {
            ApplyStartAnimation();
        }

        protected override void SetupControls()
        {
            LoginEntry = new ExtendedEntry
            {
                AutomationId = "LoginEntryId",
                StyleClass = new[]
                {
                    "RelativeLayoutStackLayoutStackLayoutExtendedEntry"
                },
                Placeholder = Localization.LoginPage.UsernamePlaceholder,
                Keyboard = Keyboard.Email,
                StyleId = "LoginEntry",
                IOSReturnKey = ExtendedEntry.IOSReturnKeyEnum.Next,
            };
            // Matches the Next return key: finishing the username moves the cursor to the password
            // field instead of submitting.
            LoginEntry.Completed += (sender, e) => 
            { 
                PasswordEntry.Focus ();
            };

            PasswordEntry = new ExtendedEntry
            {
                AutomationId = "PassEntryId",
                StyleClass = new[]
                {
                    "RelativeLayoutStackLayoutStackLayoutExtendedEntry"
                },
                Placeholder = Localization.LoginPage.PasswordPlaceholder,
                IsPassword = true,
                StyleId = "PasswordEntry",
                IOSReturnKey = ExtendedEntry.IOSReturnKeyEnum.Go,
            };
            // The Go return key submits the form by running the login button's command, which is
            // LogIn. LoginButton is created further down this method, but it exists by the time
            // the user can finish editing.
            PasswordEntry.Completed += (sender, e) => 
            { 
                LoginButton.Command.Execute(null);
            };

            LoginButton = new Button
            {
                AutomationId = "LoginButtonId",
                StyleClass = new[]
                {
                    "RelativeLayoutStackLayoutStackLayoutLoadingStackLayoutLoginButton"
                },
                Text = Localization.LoginPage.LoginButtonText,
                Command = new Command(LogIn),
                ClassId = "LoginButton",
            };
            // Wraps the login button so LockScreen and UnlockScreen can show a busy state by
            // toggling IsLoading.
            LoginButtonLoadingStackLayout = new LoadingStackLayout
            {
                Children =
                {
                    LoginButton
                }
            };

            ForgotPasswordButton = new Button()
            {
                StyleClass = new[]
                {
                    "RelativeLayoutStackLayoutStackLayoutButtonForgotButton"
                },
                Text = Localization.LoginPage.ForgotPasswordButtonText,
                Command = new Command (ForgotPassword),
                ClassId = "ForgotButton",
            };

            JoinButton = new Button
            {
                StyleClass = new[]
                {
                    "RelativeLayoutStackLayoutStackLayoutButtonJoinButton"
                },
                Text = Localization.LoginPage.JoinButtonText,
                Command = new RootNavigationCommand<EmptyIntent, JoinPage>(),
                ClassId = "JoinButton",
            };

            BackgroundImageControl = new Image()
            {
                StyleClass = new[]
                {
                    "BackgroundImageControl"
                },
            };

            BlurredBackgroundImageControl = new Image()
            {
                StyleClass = new[]
                {
                    "BlurredBackgroundImage"
                },
                ClassId = "BlurredBackgroundImage",
            };

            ClubLogoImage = new Image()
            {
                StyleClass = new[]
                {
                    "ClubLogo"
                },
                ClassId = "ClubLogo"
            };

            PoweredByBrasaliaImage = new Image
            {
                StyleClass = new[]
                {
                    "ImagePoweredByBrasalia"
                },
                ClassId = "PoweredByBrasalia",
            };

            // One handler is attached to focus and unfocus on both entries; the base handler does
            // nothing, so only an override reacts to these events.
            LoginEntry.Focused += OnEntryFocusChanged;
            PasswordEntry.Focused += OnEntryFocusChanged;
            LoginEntry.Unfocused += OnEntryFocusChanged;
            PasswordEntry.Unfocused += OnEntryFocusChanged;
        }

        protected override void SetupLayout()
        {
            // Hides the bar both through the Xamarin.Forms attached property and through the base
            // page's own HideNavigationBar.
            NavigationPage.SetHasNavigationBar(this, false);
            HideNavigationBar();

            var buttonsStackLayout = new StackLayout()
            {
                ClassId = "Buttons",
                Children =
                {
                    ForgotPasswordButton
                },
            };
            NavigableElementHelper.SetStyleClass(buttonsStackLayout, 
                "ButtonsStackLayout");

            // ShowJoinNowButton returns false here, so by default only the forgot-password button
            // is shown; a subclass must override it to get the join button.
            if (ShowJoinNowButton())
            {
                buttonsStackLayout.Children.Add(JoinButton);
            }

            InnerStackLayout = new StackLayout()
            {
                StyleClass = new[]
                {
                    "RelativeLayoutStackLayoutStackLayout"
                },
                Children =
                {
                    LoginEntry,
                    PasswordEntry,
                    LoginButtonLoadingStackLayout,
                    buttonsStackLayout
                }
            };

            // Grid children with no row or column all share the same cell and stack in the order
            // they are added, so the background goes in first and sits behind the form.
            _pageLayout = new Grid();
            _pageLayout.Children.Add(BackgroundImageControl);
            _pageLayout.Children.Add(InnerStackLayout);
            // LoginPage never assigns LogoImage itself, so the logo is added only when other code
            // sets it before the layout is built.
            if (LogoImage != null)
            {
                _pageLayout.Children.Add(LogoImage);
            }
            if (ShowPoweredByBrasaliaLogo())
            {
                switch (Device.Idiom)
                {
                    default:
                        _pageLayout.Children.Add(PoweredByBrasaliaImage);
                        break;
                }
            }

            Content = _pageLayout;
        }

        /// <summary>
        /// Hook for subclasses; returning false leaves the footer image out of the grid.
        /// </summary>
        protected virtual bool ShowPoweredByBrasaliaLogo()
        {
            return true;
        }

        protected virtual bool ShowJoinNowButton()
        {
            return false;
        }
        
        /// <summary>
        /// Runs on the main thread because the keyboard event may arrive from another thread, and
        /// forces a relayout inside an iOS animation.
        /// </summary>
        public override void OnKeyboardShown()
        {
            Device.BeginInvokeOnMainThread(() => {
                IOSAnimate(() => {
                    if (Content is RelativeLayout p){
                        p.ForceLayout ();
                    }
                });
            });
        }
        
        /// <summary>
        /// The callback's t moves from 0 to 1 in 16 ms steps over 1000 ms, so the blurred image
        /// fades in over one second.
        /// </summary>
        protected virtual void ApplyStartAnimation()
        {
            BlurredBackgroundImageControl.Animate ("StartAnimation", t => {
                BlurredBackgroundImageControl.Opacity = t;
            }, 16, 1000);
        }

        /// <summary>
        /// Handles submit from both the button and the password field's Go key. The prefix check
        /// runs first, so the request carries the stripped email and goes to the base URL it
        /// selects. On success the method returns without UnlockScreen, leaving the button busy
        /// while OnLoginSucceeded runs. Any other status unlocks the screen, calls OnLoginFailed
        /// and records a failed login event.
        /// </summary>
        public async void LogIn()
        {
            HandleLoginToDemo();
     
            var request = new AuthRequest()
            {
                Email = LoginEntry.Text,
                Password = PasswordEntry.Text,
                Roles = new List<string>{ "client" },
            };

            // When offline, a retry alert is pushed whose command runs LogIn again; nothing is
            // locked or cleared before this return.
            if (ShouldCheckInternetAvailability && !Resolver.Resolve<ConnectivityService>().IsInternetAvailable)
            {
                var alert = Resolver.Resolve<AlertPage>();
                alert.TryAgainCommand = new Command(LogIn);
                await NavigationProxy.PushModalAsync(alert);

                return;
            }
            
            LockScreen();
            
            // Clears the previously stored account before authenticating, so a failed attempt also
            // leaves no earlier account in place.
            await Resolver.Resolve<UserConfigService>().CleanAccountAsync();

            var response = await new SessionsController().AuthAsync(request);
            if (response.StatusCode == StatusCode.Completed)
            {
                await OnLoginSucceeded(response);
                return;
            }

            UnlockScreen();

            OnLoginFailed();

            // The event text carries the status code and the exception from the response.
            StatsController.TrackLogInEvent(false, null, $"LogIn::login.StatusCode{response.StatusCode}::login.Exception{response.Exception}");
        }

        private void HandleLoginToDemo()
        {
            var configuration = Resolver.Resolve<IConfiguration>();
            if (LoginEntry?.Text != null)
            {
                if(LoginEntry.Text.StartsWith("@@"))        
                {                    
                    configuration.BaseUrl = "https://uat.sample-gym.example";
                    LoginEntry.Text = LoginEntry.Text.Remove(0,2);    
                } else if (LoginEntry.Text.StartsWith("@")) {
                    configuration.BaseUrl = "https://staging.sample-gym.example";
                    LoginEntry.Text = LoginEntry.Text.Remove(0,1);
                }
            }
        }
        
        /// <summary>
        /// Fills the username with the given email and an empty password, then runs the normal
        /// LogIn path, prefix handling included.
        /// </summary>
        public override void BackdoorLoginAsUser(string email)
        {
            LoginEntry.Text = email;
            PasswordEntry.Text = "";
            LogIn();
        }
        
        protected virtual string TestUserAccount => "member@sample-gym.example";

        /// <summary>
        /// Uses the username field as the email for the reset request.
        /// </summary>
        protected async void ForgotPassword()
        {
            // Empty or whitespace-only input shows an alert and sends no request.
            if(string.IsNullOrWhiteSpace(LoginEntry.Text))
            {
				await DisplayAlert(Localization.LoginPage.NoEmailForPasswordResetAlert);
                return;
            }

            var forgotRequest = new ForgotPasswordRequest()
            {
                User = new ForgotPasswordRequest.UserHash()
                {
                    Email = LoginEntry.Text
                },
            };

            var response = await new SessionsController().ForgotPasswordAsync(forgotRequest);
            // Only a Completed status counts as success; any other status shows the failure alert.
            if (response.StatusCode == StatusCode.Completed)
            {
                await DisplayAlert(Localization.LoginPage.SuccessfullPasswordResetAlert);
            }
            else
            {
                await DisplayAlert(Localization.LoginPage.FailedForPasswordResetAlert);
            }
        }

        /// <summary>
        /// Called for both focus gains and losses on either entry; empty here so subclasses can
        /// react, for example by changing the layout.
        /// </summary>
        protected virtual void OnEntryFocusChanged(object sender, FocusEventArgs args)
        {
            
        }
        
        public override void LockScreen()
        {
            LoginButtonLoadingStackLayout.IsLoading = true;
        }

        public override void UnlockScreen()
        {
            LoginButtonLoadingStackLayout.IsLoading = false;
        }
    }

    /// <summary>
    /// Page that shows one row per account and completes a task with the API's answer for the row
    /// the user taps. A caller pushes the page, calls SetLogin and awaits WaitForResult.
    /// </summary>
    [Provides(typeof(MultipleUserLoginPage))]
    public class MultipleUserLoginPage : AsyncContentPage
    {
        /// <summary>
        /// Completed at most once, by the first account switch to finish; WaitForResult hands its
        /// result to the caller.
        /// </summary>
        protected TaskCompletionSource<SwitchAccount.Response> taskSource;

        /// <summary>
        /// Made with the page, before its layout is built, so the scroll view holds the layout that
        /// SetLogin fills.
        /// </summary>
        protected StackLayout accountsLayout = new StackLayout
        {
            StyleClass = new[]
            {
                "StackLayoutAccountsLayout"
            },
            VerticalOptions = LayoutOptions.CenterAndExpand,
            StyleId = "AccountsLayout"
        };

        /// <summary>
        /// Hides the bottom tab bar while an account is being chosen.
        /// </summary>
        protected override bool IsBottomTabBarEnabled => false;

        protected Image BlurredBackgroundImage { get; set; }

        /// <summary>
        /// Does not finish until a row tap has received a switch response; no other code in this
        /// class completes or cancels the task.
        /// </summary>
        public async Task<SwitchAccount.Response> WaitForResult()
        {
            return await taskSource.Task;
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            NavigationPage.SetHasNavigationBar(this, false);
            HideNavigationBar();

            BlurredBackgroundImage = new Image()
            {
                StyleClass = new[]
                {
                    "BlurredBackgroundImage"
                },
                ClassId = "BlurredBackgroundImage",
            };

            // Both children fill the whole parent, so the scrolling account list is drawn over the
            // blurred background.
            Content = new RelativeLayout
            {
                Children =
                {
                    {
                        BlurredBackgroundImage,
                        Constraint.RelativeToParent(p => 0),
                        Constraint.RelativeToParent(p => 0),
                        Constraint.RelativeToParent(p => p.Width),
                        Constraint.RelativeToParent(p => p.Height)
                    },
                    {
                        new ScrollView
                        {
                            Content = accountsLayout,
                        },
                        Constraint.RelativeToParent(p => 0),
                        Constraint.RelativeToParent(p => 0),
                        Constraint.RelativeToParent(p => p.Width),
                        Constraint.RelativeToParent(p => p.Height)
                    }
                }
            };
        }

        /// <summary>
        /// Clears the rows first, so calling it again replaces the list instead of appending to it.
        /// login and login.Users must not be null, because foreach over a null collection throws.
        /// </summary>
        public virtual void SetLogin(SwitchAccount.Response login)
        {
            accountsLayout.Children.Clear();

            foreach (var user in login.Users)
            {
                // Each row shows the user's image cropped to a circle, name and club name stacked
                // vertically, and an arrow, inside a rounded gray border.
                var container = new StackLayout
                {
                    StyleClass = new[] 
                    {
                        "StackLayoutAccountsLayoutStackLayout"
                    },
                    Orientation = StackOrientation.Horizontal,
                    Children = 
                    {
                        new CachedImage
                        {
                            StyleClass = new[]
                            {
                                "StackLayoutAccountsLayoutStackLayoutCachedImage"
                            },
                            Transformations = { new CircleTransformation() },
                            Source = user.ImageUrl,
                        },
                        new StackLayout
                        {
                            Spacing = 0,
                            Orientation = StackOrientation.Vertical,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            Children =
                            {
                                new Label
                                {
                                    Text = user.Name,
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                },
                                new Label
                                {
                                    Text = user.ClubName,
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                }
                            }
                        },
                        new TintImage
                        {
                            StyleClass = new[]
                            {
                                "StackLayoutAccountsLayoutStackLayoutTintImage"
                            },
                            Source = "right_arrow",
                        }
                    },
                    Effects =
                    {
                        new BorderEffect{ BorderColor = Color.FromHex("#939393"), BorderRadius = 10, BorderWidth = 1 }
                    },
                    GestureRecognizers =
                    {
                        new TapGestureRecognizer
                        {
                            // Each iteration's user variable is separate, so every row switches to
                            // its own user's Id. IsCompleted is checked before the call so no
                            // request is sent once an account has been chosen, and again after the
                            // await because another tap may have finished first; calling SetResult
                            // on a completed source throws InvalidOperationException.
                            Command = new Command (async param => 
                            {
                                if(taskSource.Task.IsCompleted)
                                {
                                    return;
                                }

                                var switchResponse = await new SessionsController().SwitchAccountAsync(new SwitchAccount.Request
                                {
                                    UserId = user.Id
                                });

                                if (taskSource.Task.IsCompleted)
                                {
                                    return;
                                }

                                taskSource.SetResult(switchResponse);
                            })
                        }
                    }
                };

                accountsLayout.Children.Add(container);
            }
        }

        /// <summary>
        /// A new source is made for each page, so each instance delivers only one result.
        /// </summary>
        public MultipleUserLoginPage()
        {
            taskSource = new TaskCompletionSource<SwitchAccount.Response>();
        }
    }

    /// <summary>
    /// Login page whose button opens the configured OAuth address through the launcher service
    /// instead of sending credentials from the app.
    /// </summary>
    [Provides(typeof(OAuthLoginPage))]
    public class OAuthLoginPage : BaseLoginPage
    {
        protected override bool IsBottomTabBarEnabled => false;

        public Button LoginButton { get; set; }
        public LoadingStackLayout LoginButtonLoadingStackLayout { get; set; }

        public OAuthLoginPage()
        {
        }

        protected override void SetupControls()
        {
            LoginButton = new Button
            {
                Text = Localization.GettingStartedPage.GettingStartedButtonText,
                Command = new Command(LogIn),
            };
            LoginButtonLoadingStackLayout = new LoadingStackLayout
            {
                Children =
                {
                    LoginButton
                }
            };
        }

        protected override void SetupLayout()
        {
            // An empty Image fills the parent behind the stack that holds the login button; both
            // children span the whole parent.
            Content = new RelativeLayout
            {
                Children =
                {
                    {
                        new Image(),
                        Constraint.RelativeToParent(p => 0),
                        Constraint.RelativeToParent(p => 0),
                        Constraint.RelativeToParent(p => p.Width),
                        Constraint.RelativeToParent(p => p.Height)
                    },
                    {
                        new StackLayout
                        {
                            Children =
                            {
                                LoginButtonLoadingStackLayout
                            }
                        },
                        Constraint.RelativeToParent(p => 0),
                        Constraint.RelativeToParent(p => 0),
                        Constraint.RelativeToParent(p => p.Width),
                        Constraint.RelativeToParent(p => p.Height)
                    }
                }
            };
        }

        /// <summary>
        /// Only asks the launcher to open the OAuth URL from the configuration; it neither locks
        /// the screen nor reads the launcher's result.
        /// </summary>
        protected async void LogIn()
        {
            await Resolver.Resolve<ILauncherService>().TryOpenAsync(Resolver.Resolve<IConfiguration>().OAuthURL);
        }

        /// <summary>
        /// Same busy-state toggle as LoginPage, applied to this page's own button wrapper.
        /// </summary>
        public override void LockScreen()
        {
            LoginButtonLoadingStackLayout.IsLoading = true;
        }

        public override void UnlockScreen()
        {
            LoginButtonLoadingStackLayout.IsLoading = false;
        }
    }
}
