/*
 * Turns Vimeo and YouTube page URLs into player URLs or into full HTML pages for a web view.
 * ConvertVideoUrlToPlayer rewrites a URL to an embed address with autoplay off. EmbedVideoCode
 * fills a template's placeholders with the video id and loop flag and can add iframe size
 * attributes. Both pick the service by substring match on the URL, and a null url throws
 * NullReferenceException.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace App.Platform.Utils
{
    public class VideoNetworks
    {
        public const string AutoplayJS = @"
//                var video = document.getElementsByTagName('video')[0];
//                if (video) {
//                  video.play();
//                } else {
//                  var d = document;
//                  setTimeout(function() {
//                      if (d.getElementsByTagName('video').length == 0) {
//                          var b = d.getElementsByTagName('button')[2];
//                          if (b) { b.click() };
//                      }
//                  }, 1000);
//                }
        ";

        /// <summary>
        /// A full-page HTML document holding one borderless iframe sized to the whole viewport,
        /// with user scaling disabled; EmbedVideoCode replaces ___VIDEO_ID___.
        /// </summary>
        public const string YoutubeEmbedTemplate = @"
            <!DOCTYPE html>
            <html>
                <head>
                    <style type=""text/css"">
                        html { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                        body { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                        iframe { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                    </style>
                    <meta name=""viewport"" content=""user-scalable=no"" />
                </head>

                <body>
                    <iframe src=""https://www.youtube.com/embed/___VIDEO_ID___"" class=""youtube-player"" type=""text/html"" frameborder=""0"" webkitAllowFullScreen mozallowfullscreen allowFullScreen>
                    </iframe>
                </body>
            </html>
        ";

        public const string VimeoEmbedTemplate = @"
            <!DOCTYPE html>
            <html>
                <head>
                    <style type=""text/css"">
                        html { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                        body { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                        iframe { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                    }
                    </style>
                    <meta name=""viewport"" content=""width=device-width, user-scalable=no"">
                </head>

                <body>
                    <iframe src=""https://player.vimeo.com/video/___VIDEO_ID___?autoplay=1&loop=___LOOP___"" class=""vimeo-player"" type=""text/html"" frameborder=""0"" webkitAllowFullScreen mozallowfullscreen allowFullScreen>
                    </iframe>

                    <script src=""https://player.vimeo.com/api/player.js""></script>
                        <script>
                            var iframe = document.querySelector('iframe');
                            var player = new Vimeo.Player(iframe);
                            var firstStart = false;
                            var isPause = true;

                            setInterval(function()
                            {
                                if(!isPause)
                                {
                                    getCurrentTime();
                                }
                            }, 1000);

                            player.on('loaded', function(id) {
                                firstStart = false;

                                window.location.href = 'player://loaded/?id=' + id;
                            });

                            player.on('play', function(data) {
                                isPause = false;
                                if(!firstStart)
                                {
                                    firstStart = true;
                                    window.location.href = 'player://start?duration=' + data.duration + '&percent=' + data.percent + '&seconds=' + data.seconds;
                                }
                                else
                                {
                                    window.location.href = 'player://play?duration=' + data.duration + '&percent=' + data.percent + '&seconds=' + data.seconds;
                                }
                            });

                            player.on('pause', function(data) {
                            isPause = true;
                                window.location.href = 'player://pause?duration=' + data.duration + '&percent=' + data.percent + '&seconds=' + data.seconds;
                            });
                            
                            player.on('ended', function(data) {
                                window.location.href = 'player://ended?data=' + data;
                            });

                            function getCurrentTime()
                            {
                                player.getCurrentTime().then(function(seconds) {
                                    window.location.href = 'player://getcurrenttime?time='+ seconds;
                                });
                            }

                            function getDuration()
                            {
                                player.getDuration().then(function(duration) {
                                    window.location.href = 'player://duration?time='+ duration;
                                });
                            }
                        </script>
                </body>
            </html>
        ";

        public static string ConvertVideoUrlToPlayer(string url)
        {
            if (url.Contains("vimeo.com/"))
            {
                url = string.Format("http://player.vimeo.com/video/{0}?autoplay=0", url.Split('/').Last());
            }

            // A URL already rewritten for Vimeo no longer contains "youtube.com/", so it is not
            // rewritten again.
            if (url.Contains("youtube.com/"))
            {
                url = string.Format("http://www.youtube.com/embed/{0}?autoplay=0", url.Split('=').Last());
            }

            return url;
        }

        /// <summary>
        /// Returns an empty string for a URL of neither service, since the size insert then has
        /// nothing to replace.
        /// </summary>
        public static string EmbedVideoCode(string url, float? width = null, float? height = null, bool isLoop = false)
        {
            var result = "";
            if (url.Contains("vimeo.com/"))
            {
                long.TryParse(Regex.Match(url, @".*(player\.|)vimeo.com\/(video\/|)([0-9]+)").Groups[3].Value, out var videoId);

                // The loop flag becomes the lowercase text "true" or "false" in the player URL.
                result = VimeoEmbedTemplate
                            .Replace("___VIDEO_ID___", videoId.ToString())
                            .Replace("___LOOP___", isLoop.ToString().ToLower());
            }

            if (url.Contains("youtube.com/"))
            {
                result = YoutubeEmbedTemplate.Replace("___VIDEO_ID___", url.Split('=').Last());
            }

            // Size attributes are added only when both values are given, and two negative values
            // mean full size. E.g. 320 and 180 insert width="320" height="180" into the template's
            // one <iframe tag, while -1 and -1 insert 100% for each.
            if (width != null && height != null)
            {
                if (width < 0 && height < 0)
                {
                    result = result.Replace("<iframe", $"<iframe width=\"100%\" height=\"100%\"");
                }
                else
                {
                    // A mix of a negative and a non-negative value, such as -1 and 200, is written
                    // as given, with the numbers formatted in the current culture.
                    result = result.Replace("<iframe", $"<iframe width=\"{width}\" height=\"{height}\"");
                }
            }

            return result;
        }
    }
}
