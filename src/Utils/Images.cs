using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Utils
{
    /// <summary>
    /// Makes the thumbnails of the libraries and timelines.
    /// </summary>
    public static class Images
    {
        private const int ThumbnailWidth = 160;
        private const int ThumbnailHeight = 90;
        private static BitmapSource m_missingFileThumbnail;

        /// <summary>
        /// Gets a picture decoded at thumbnail size.
        /// </summary>
        public static BitmapSource GetImageThumbnail(string path)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(path, UriKind.Absolute);
            image.DecodePixelWidth = ThumbnailWidth;
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            image.Freeze();
            return image;
        }

        /// <summary>
        /// Gets the frame of a video at a position; the missing-file picture when the video can't be opened.
        /// </summary>
        public static BitmapSource GetVideoThumbnail(string path, TimeSpan position)
        {
            MediaPlayer player = new MediaPlayer();
            try
            {
                player.ScrubbingEnabled = true;
                player.IsMuted = true;
                player.Open(new Uri(path, UriKind.Absolute));
                player.Pause();
                player.Position = position;

                // The player opens and seeks on its own thread: wait up to five seconds for it to open,
                // then a moment for the frame at the position.
                for (int i = 0; i < 50 && player.NaturalVideoWidth == 0; i++)
                {
                    Thread.Sleep(100);
                }

                if (player.NaturalVideoWidth == 0)
                {
                    return GetMissingFileThumbnail();
                }

                Thread.Sleep(200);
                int height = Math.Max(1, ThumbnailWidth * player.NaturalVideoHeight / player.NaturalVideoWidth);
                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext context = visual.RenderOpen())
                {
                    context.DrawVideo(player, new Rect(0, 0, ThumbnailWidth, height));
                }

                RenderTargetBitmap bitmap = new RenderTargetBitmap(ThumbnailWidth, height, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(visual);
                bitmap.Freeze();
                return bitmap;
            }
            finally
            {
                player.Close();
            }
        }

        /// <summary>
        /// Gets the blank placeholder shown for a file that is missing.
        /// </summary>
        public static BitmapSource GetMissingFileThumbnail()
        {
            if (m_missingFileThumbnail == null)
            {
                byte[] pixels = new byte[ThumbnailWidth * ThumbnailHeight];
                for (int i = 0; i < pixels.Length; i++)
                {
                    pixels[i] = 0x80;
                }

                BitmapSource thumbnail = BitmapSource.Create(ThumbnailWidth, ThumbnailHeight, 96, 96, PixelFormats.Gray8, null, pixels, ThumbnailWidth);
                thumbnail.Freeze();
                m_missingFileThumbnail = thumbnail;
            }

            return m_missingFileThumbnail;
        }
    }
}
