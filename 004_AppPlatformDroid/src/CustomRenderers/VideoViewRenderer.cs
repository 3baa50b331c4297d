/*
 * Plays video for the app's VideoView element through an Android VideoView placed inside a
 * RelativeLayout, and gives itself to the element as its IPlayback. Playback can start from a URL,
 * a file path, or an embedded resource that IResourceMaterializer first writes out. Each start
 * raises Loading, and Playing follows once OnPrepared receives the MediaPlayer. Volume, loop and
 * mute are kept in fields and applied to the player when it exists and again in OnPrepared, so
 * they can be set before playback starts. With PlayFullscreen set, the VideoView moves into a
 * black container on the activity's decor view and goes back to the inline layout through
 * DisableFullscreen or the back key.
 */
using Android.Media;
using Android.Net;
using Android.Views;
using Android.Widget;
using App.Platform.Droid.Platform;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Resources;
using App.Platform.Ioc;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidApplication = Android.App.Application;
using AndroidMediaPlayer = Android.Media.MediaPlayer;
using XFApplication = App.Platform.Forms.Application;
using Color = Android.Graphics.Color;
using Net = Android.Net;
using VideoView = App.Platform.Forms.Controls.VideoView;

[assembly: ExportRenderer(typeof(App.Platform.Forms.Controls.VideoView), typeof(App.Platform.Droid.CustomRenderers.VideoViewRenderer))]

namespace App.Platform.Droid.CustomRenderers
{
    public class VideoViewRenderer : ViewRenderer<VideoView, ViewGroup>, AndroidMediaPlayer.IOnPreparedListener, VideoView.IPlayback
    {
        /// <summary>
        /// The volume kept from one player to the next; 1.0 is full volume, and it is the level
        /// restored when mute is turned off.
        /// </summary>
        protected float currentVolume = 1.0f;
        protected bool looping = false;
        /// <summary>
        /// Assigned only in OnPrepared and set back to null at the start of each play call, so a
        /// non-null value means the current source has been prepared.
        /// </summary>
        protected AndroidMediaPlayer mediaPlayer;
        protected ViewGroup layout;
        protected Android.Widget.VideoView VideoView;

        /// <summary>
        /// Each event starts with an empty delegate, so it can be raised without a null check.
        /// </summary>
        public event Action Loading = () => { };
        public event Action Playing = () => { };
        public event Action Error = () => { };

        protected FrameLayout mDecorView = null;
        protected FrameLayout mFullscreenContainer = null;
        protected StatusBarVisibility normalSystemUIVisibility;
        protected FrameLayout.LayoutParams COVER_SCREEN_PARAMS = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        protected FrameLayout.LayoutParams WRAP_PARAMS = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public VideoViewRenderer(Android.Content.Context context) : base(context)
        {
        }

        public VideoViewRenderer(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        public void OnPrepared(AndroidMediaPlayer mp)
        {
            this.mediaPlayer = mp;
            // The stored settings are applied to the new player. When Muted is set, the
            // SetVolume(0, 0) below replaces this level.
            mediaPlayer.SetVolume(currentVolume, currentVolume);
            // A new Error handler is added to the player each time OnPrepared runs.
            mp.Error += (sender, e) =>
            {
                this.Error();
            };
            mp.Looping = looping;


            if (Muted)
            {
                mediaPlayer.SetVolume(0, 0);
            }

            Playing();
        }

        public void Play(string url)
        {
            Loading();
            // With the player cleared, Volume, Loop and Muted only store their values until
            // OnPrepared runs for the new source.
            mediaPlayer = null;

            if (this.Element.PlayFullscreen)
            {
                GoFullscreen();
            }

            // OnPrepared then receives the new MediaPlayer, applies the stored settings and raises
            // Playing.
            VideoView.SetOnPreparedListener(this);

            VideoView.SetVideoURI(Net.Uri.Parse(url));
            VideoView.Start();
        }

        public void PlayResource(string resourceName, Assembly assembly)
        {
            Loading();
            mediaPlayer = null;

            // The resource is written out asynchronously, and the resulting path is played only if
            // the task ran to completion, on the main thread because the continuation may run on
            // another thread. A faulted or cancelled task raises no further event, so Loading
            // stays the last one raised.
            Ioc.Resolver.Resolve<IResourceMaterializer>().MaterializeResourceAsync(resourceName, assembly).ContinueWith((result) =>
            {
                if (result.Status == TaskStatus.RanToCompletion)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.PlayFile(result.Result);
                    });
                }
            });
        }

        public void PlayFile(string path)
        {
            Loading();
            mediaPlayer = null;

            if (this.Element.PlayFullscreen)
            {
                GoFullscreen();
            }

            VideoView.SetOnPreparedListener(this);

            VideoView.SetVideoPath(path);
            VideoView.Start();
        }

        public void Pause()
        {
            VideoView.Pause();
        }

        public void Resume()
        {
            VideoView.Start();
        }

        public void Stop()
        {
            VideoView.StopPlayback();
        }

        public float Volume
        {
            get { return currentVolume; }
            set
            {
                // The level is always stored, but it reaches the player only while a player exists
                // and mute is off; a muted player stays silent and gets this level when Muted is
                // cleared.
                currentVolume = value;
                if (mediaPlayer != null && !Muted)
                {
                    this.mediaPlayer.SetVolume(currentVolume, currentVolume);
                }
            }
        }

        public bool Loop
        {
            get { return looping; }
            set
            {
                looping = value;
                if (mediaPlayer != null)
                {
                    this.mediaPlayer.Looping = value;
                }
            }
        }

        private bool muted;

        public bool Muted
        {
            get { return muted; }
            set
            {
                muted = value;
                if (mediaPlayer != null)
                {
                    // Unmuting restores currentVolume, so a level of 0.4 set while muted is what
                    // the player gets at this point.
                    float volume = muted ? 0 : currentVolume;
                    this.mediaPlayer.SetVolume(volume, volume);
                }
            }
        }


        /// <summary>
        /// Both values come from mediaPlayer once OnPrepared has run; before that mediaPlayer
        /// is null and 0 is returned. Values are in milliseconds.
        /// </summary>
        public double CurrentTime => this.mediaPlayer?.CurrentPosition ?? 0;

        public double Duration => this.mediaPlayer?.Duration ?? 0;

        /// <summary>
        /// Any earlier fullscreen container is taken down first, so only one is ever attached to
        /// the decor view.
        /// </summary>
        protected void GoFullscreen()
        {
            DisableFullscreen();

            Android.App.Activity activity = this.Context as Android.App.Activity;

            // Sets a callback method to dismiss the fullscreen take the precendece over the app backbutton handling
            if (activity is MainActivity)
            {
                (activity as MainActivity).BackButtonCallback = HandleBackButton;
            }

            // The orientation switches to the app's fullscreen-video setting, resolved through
            // Ioc; DisableFullscreen switches back to the supported orientations.
            activity.RequestedOrientation = Droid.Utils.OrientationUtils.ToNative(Ioc.Resolver.Resolve<XFApplication>().InterfaceOrientationsForFullscreenVideoPlayback);
            mDecorView = activity.Window.DecorView as FrameLayout;

            mFullscreenContainer = new FrameLayout(activity);
            // Clickable makes the container take taps, so they do not reach the views beneath it.
            mFullscreenContainer.Clickable = true;
            mFullscreenContainer.SetBackgroundColor(Color.Black);
            // The VideoView is detached from the inline layout first, because a view can have only
            // one parent.
            this.VideoView.RemoveFromParent();
            FrameLayout.LayoutParams layoutParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            {
                Gravity = GravityFlags.Center
            };
            layoutParams.Gravity = GravityFlags.Center;
            mFullscreenContainer.AddView(VideoView, layoutParams);
            mDecorView.AddView(mFullscreenContainer, COVER_SCREEN_PARAMS);

            // Only LayoutStable and Fullscreen are set, so the navigation bar stays visible; the
            // earlier flags are saved for DisableFullscreen.
            SystemUiFlags uiFlags = SystemUiFlags.LayoutStable | SystemUiFlags.Fullscreen;
            normalSystemUIVisibility = activity.Window.DecorView.SystemUiVisibility;
            activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiFlags;
        }

        protected void DisableFullscreen()
        {
            // Returns at once when no fullscreen container exists, so repeated calls do nothing.
            if (mFullscreenContainer == null)
            {
                return;
            }

            // The activity comes from Xamarin.Essentials, not from this renderer's context as in
            // GoFullscreen.
            Android.App.Activity activity = Xamarin.Essentials.Platform.CurrentActivity;

            activity.RequestedOrientation = Droid.Utils.OrientationUtils.ToNative(Ioc.Resolver.Resolve<XFApplication>().SupportedIntefaceOrientations);

            // Detaches the VideoView from the container and puts it back into the inline layout.
            mFullscreenContainer.RemoveAllViews();
            // The VideoView is added back at full size, without the four AlignParent rules used
            // when it was first created.
            layout.AddView(VideoView, new Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            mDecorView.RemoveView(mFullscreenContainer);
            mDecorView.SystemUiVisibility = normalSystemUIVisibility;

            mFullscreenContainer = null;
            activity.Window.DecorView.SystemUiVisibility = normalSystemUIVisibility;
        }

        /// <summary>
        /// Each new element gets a new layout and VideoView. The renderer becomes the element's
        /// Playback before NotifyPlayerReady, so the element can start playback as soon as it is
        /// notified.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<VideoView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
            {
                return;
            }

            layout = new Android.Widget.RelativeLayout(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };

            VideoView = new Android.Widget.VideoView(this.Context);

            var layoutParams = new Android.Widget.RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            // Together with the match-parent size, these rules fix all four edges of the VideoView
            // to the layout.
            layoutParams.AddRule(LayoutRules.AlignParentLeft);
            layoutParams.AddRule(LayoutRules.AlignParentRight);
            layoutParams.AddRule(LayoutRules.AlignParentTop);
            layoutParams.AddRule(LayoutRules.AlignParentBottom);

            layout.AddView(VideoView, layoutParams);

            if (this.Element.ShowControls)
            {
                MediaController mc = new MediaController(this.Context);
                // The controller's minimum height is 200 pixels; the controller drives the
                // VideoView it is attached to.
                mc.SetMinimumHeight(200);
                mc.SetMediaPlayer(VideoView);
                VideoView.SetMediaController(mc);
            }

            SetNativeControl(layout);

            e.NewElement.Playback = this;
            e.NewElement.NotifyPlayerReady();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
        }

        /// <summary>
        /// Fullscreen dismissal handling with higher priority than the activity backbutton handling.
        /// Called via an activity callback registered for fullscreen mode.
        /// </summary>
        /// <returns><c>true</c>, if the back key should be consumed, <c>false</c> otherwise.</returns>
        private bool HandleBackButton()
        {
            // Not in fullscreen: the back key goes on to the app's own back handling.
            if (mFullscreenContainer == null)
            {
                return false;
            }

            DisableFullscreen();
            return true;
        }
    }
}
