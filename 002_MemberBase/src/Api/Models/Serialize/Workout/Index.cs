/*
 * Two JSON models for a workout, a list entry (Index) and a detail record (Show). Index has no
 * exercise data of its own, so DownloadContent and ContentDownloaded fetch the detail through
 * WorkoutsController.ShowAsync and cache it in showModel; a failed fetch leaves the cache null,
 * and the next call tries again. Show.ContentUrls supplies the media URLs, which FileDownloader
 * then downloads or looks up in its cache. Both classes round TotalTime, which is in seconds, up
 * to whole minutes and build localized duration labels from it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Xamarin.Forms;
using App.Platform.Utils;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Media;
using System.Threading.Tasks;
using Member.Base.Api.Models.Serialize.Tag;

namespace Member.Base.Api.Models.Serialize.Workout
{
    public class Index
    {
        /// <summary>
        /// The EnumMember attributes give the lowercase wire names. None is 0, so an unset or
        /// default value reads as None.
        /// </summary>
        public enum ItemTypeEnum
        {
            [EnumMember(Value = "none")]
            None = 0,

            [EnumMember(Value = "timer")]
            Timer = 1,

            [EnumMember(Value = "preview")]
            Preview = 2,

            [EnumMember(Value = "video")]
            Video = 3

        }

        public enum VisibilityEnum
        {
            [EnumMember(Value = "none")]
            None = 0,

            [EnumMember(Value = "public")]
            Public = 1,

            [EnumMember(Value = "private")]
            Private = 2,

        }

        [JsonProperty("id")]
        public Int64 Id { get; set; }

        [JsonProperty("title")]
        public String Title { get; set; }

        [JsonProperty("sub_title")]
        public String SubTitle { get; set; }

        [JsonProperty("category_name")]
        public String CategoryName { get; set; }

        [JsonProperty("item_type")]
        public ItemTypeEnum ItemType { get; set; }

        [JsonProperty("description")]
        public String Description { get; set; }

        [JsonProperty("visibility")]
        public VisibilityEnum Visibility { get; set; }

        [JsonProperty("starred")]
        public Boolean Starred { get; set; }

        [JsonProperty("logo_url")]
        public String LogoUrl { get; set; }

        [JsonProperty("landing_image_url")]
        public String LandingImageUrl { get; set; }

        [JsonProperty("tags")]
        public List<Tag.Index> Tags { get; set; }

        [JsonProperty("total_time")]
        public Int64? TotalTime { get; set; }

        /// <summary>
        /// Cached detail model, filled lazily by DownloadContent and ContentDownloaded.
        /// SQLite.Ignore keeps it out of the local table mapping.
        /// </summary>
        [SQLite.Ignore]
        public Serialize.Workout.Show showModel { get; set; }

        /// <summary>
        /// Returns at once and does the work on a background task. If the detail fetch does not
        /// complete, nothing is downloaded and progressCallback is never called; otherwise
        /// progressCallback must be non-null.
        /// </summary>
        public void DownloadContent(Action<double> progressCallback)
        {
            Task.Run(async () =>
            {
                if (showModel == null)
                {
                    var controller = new WorkoutsController();

                    var response = await controller.ShowAsync(Id, null);

                    if (response.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
                    {
                        showModel = response.Workout;
                    }

                }

                if (showModel != null)
                {
                    var fileDownlader = Resolver.Resolve<FileDownloader>();

                    // Distinct drops repeats such as two exercises sharing one audio file, so each
                    // file is downloaded only once.
                    var urls = showModel
                        .ContentUrls()
                        .Distinct()
                        .ToList();
                    
                    fileDownlader.DownloadFileCollection(urls, (double progress) =>
                    {
                        // Each progress value is posted to the main thread, so the callback can
                        // update UI directly.
                        Device.BeginInvokeOnMainThread(() => progressCallback.Invoke(progress));
                    });
                }
            });
        }

        // NOTE: Query if related content has successfully been downloaded.
        public async Task<bool> ContentDownloaded()
        {
            // Uses the same lazy fetch as DownloadContent. Unlike that method it does not apply
            // Distinct, so a repeated URL is simply checked again.
            var fileDownlader = Resolver.Resolve<FileDownloader>();

            if (showModel == null)
            {
                var controller = new WorkoutsController();

                var response = await controller.ShowAsync(Id, null);

                if (response.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
                {
                    showModel = response.Workout;
                }

            }
                
            // If the detail model could not be fetched, no URLs are checked and the method
            // returns false.
            if (showModel != null)
            {
                IList<String> urls = showModel.ContentUrls();

                foreach (String url in urls)
                {
                    // An empty or null path means the file is not cached, so the loop stops at the
                    // first miss.
                    String path = fileDownlader.CheckCachedVersionOfFile(url);

                    if (String.IsNullOrEmpty(path))
                    {
                        return false;
                    }
                }
            }


            // True only when the detail exists and every URL resolved to a cached path. A workout
            // with no content URLs counts as downloaded.
            return showModel != null;
        }

        [SQLite.Ignore]
        public Xamarin.Forms.ImageSource LandingImageSource
        {
            get
            {
                // A null or empty URL falls back to the bundled placeholder image. new Uri expects
                // an absolute URI string and throws on anything else.
                if (!String.IsNullOrEmpty(LandingImageUrl))
                {
                    return Xamarin.Forms.ImageSource.FromUri(new Uri(LandingImageUrl));
                }

                return Xamarin.Forms.ImageSource.FromFile("workout_landing_placeholder");
            }
        }

        [SQLite.Ignore]
        public Int64 TotalTimeInMins
        {
            get
            {
                // Rounds seconds up to whole minutes. For 125 s, DivRem gives 2 with remainder 5,
                // Sign(5) is 1, so the result is 3. For 120 s the remainder is 0, giving 2, and
                // null counts as 0.
                return System.Math.DivRem(TotalTime ?? 0, 60, out var remainder) + System.Math.Sign(remainder);
            }
        }

        [SQLite.Ignore]
        public String TotalTimeInMinsString
        {
            get
            {
                // With no duration the label is empty rather than "0" followed by a unit.
                if (TotalTime == null || TotalTime == 0)
                    return String.Empty;

                var localization = Resolver.Resolve<Localization>().ServicePage;

                // Uses the singular unit at one minute or less: 45 s rounds to 1, giving "1" plus
                // the lowercased Min label, with no space between them.
                var minString = (TotalTimeInMins <= 1 ? localization.Min : localization.Mins).ToLower();

                return $"{TotalTimeInMins}{minString}";
            }
        }

        [SQLite.Ignore]
        public String TotalTimeInMinsTimeString
        {
            get
            {
                if (TotalTime == null || TotalTime == 0)
                    return String.Empty;

                // Prefixes the uppercased Time label and a space, so 150 s gives the label, a
                // space, then "3" and the lowercased Mins text.
                return Resolver.Resolve<Localization>().PreviewExercisesPage.Time.ToUpper() + " " + TotalTimeInMinsString;
            }
        }
    }

    /// <summary>
    /// Detail model returned by ShowAsync. It adds the video URL and the exercise list, and it
    /// repeats Index's enums and duration helpers. Its enums are separate types from Index's, so
    /// converting between them needs a cast.
    /// </summary>
    public class Show
    {
        public enum ItemTypeEnum
        {
            [EnumMember(Value = "none")]
            None = 0,

            [EnumMember(Value = "timer")]
            Timer = 1,

            [EnumMember(Value = "preview")]
            Preview = 2,

            [EnumMember(Value = "video")]
            Video = 3

        }

        public enum VisibilityEnum
        {
            [EnumMember(Value = "none")]
            None = 0,

            [EnumMember(Value = "public")]
            Public = 1,

            [EnumMember(Value = "private")]
            Private = 2,

        }

        [JsonProperty("id")]
        public Int64 Id { get; set; }

        [JsonProperty("title")]
        public String Title { get; set; }

        [JsonProperty("sub_title")]
        public String SubTitle { get; set; }

        [JsonProperty("category_name")]
        public String CategoryName { get; set; }

        [JsonProperty("item_type")]
        public ItemTypeEnum ItemType { get; set; }

        [JsonProperty("description")]
        public String Description { get; set; }

        [JsonProperty("visibility")]
        public VisibilityEnum Visibility { get; set; }

        [JsonProperty("starred")]
        public Boolean Starred { get; set; }

        [JsonProperty("logo_url")]
        public String LogoUrl { get; set; }

        [JsonProperty("landing_image_url")]
        public String LandingImageUrl { get; set; }

        [JsonProperty("video_url")]
        public String VideoUrl { get; set; }

        [JsonProperty("total_time")]
        public Int64? TotalTime { get; set; }

        [JsonProperty("tags")]
        public List<Tag.Index> Tags { get; set; }

        [JsonProperty("excercises")]
        public List<Serialize.Excercise.Show> Excercises { get; set; }

        /// <summary>
        /// Groups URLs by kind: every loop video first, then prepare, work and rest audio, skipping
        /// nulls but keeping empty strings and duplicates. Excercises must be non-null, because
        /// Select throws on a null source.
        /// </summary>
        public IList<string> ContentUrls()
        {
            var ret = new List<string>();

            // The null-conditional skips exercises that have no loop video, instead of throwing.
            ret.AddRange(Excercises.Select(x => x.LoopVideo?.FileUrl).Where(x => x != null));
            ret.AddRange(Excercises.Select(x => x.PrepareAudioFileUrl).Where(x => x != null));
            ret.AddRange(Excercises.Select(x => x.WorkAudioFileUrl).Where(x => x != null));
            ret.AddRange(Excercises.Select(x => x.RestAudioFileUrl).Where(x => x != null));

            return ret;
        }

        [SQLite.Ignore]
        public Xamarin.Forms.ImageSource LandingImageSource
        {
            get
            {
                if (!String.IsNullOrEmpty(LandingImageUrl))
                {
                    return Xamarin.Forms.ImageSource.FromUri(new Uri(LandingImageUrl));
                }

                return Xamarin.Forms.ImageSource.FromFile("workout_landing_placeholder");
            }
        }

        [SQLite.Ignore]
        public Int64 TotalTimeInMins
        {
            get
            {
                // Same round-up as in Index: 61 s gives 1 plus Sign(1), which is 2.
                return Math.DivRem(TotalTime ?? 0, 60, out var remainder) + Math.Sign(remainder);
            }
        }

        [SQLite.Ignore]
        public String TotalTimeInMinsString
        {
            get
            {
                if (TotalTime == null || TotalTime == 0)
                    return String.Empty;

                var localization = Resolver.Resolve<Localization>().ServicePage;

                var minString = (TotalTimeInMins <= 1 ? localization.Min : localization.Mins).ToLower();

                return $"{TotalTimeInMins}{minString}";
            }
        }

        [SQLite.Ignore]
        public String TotalTimeInMinsTimeString
        {
            get
            {
                if (TotalTime == null || TotalTime == 0)
                    return String.Empty;

                return Resolver.Resolve<Localization>().PreviewExercisesPage.Time.ToUpper() + " " + TotalTimeInMinsString;
            }
        }
    }

}
