/*
 * Downloads one image from a URL and keeps it three ways: as a BitmapImage, as the response
 * stream, and as JPEG bytes. The constructor stores the URL and the optional callback, then starts
 * the download at once. The WebClient request is created on MainPage's dispatcher.
 * wc_OpenReadCompleted decodes the result, sets download_status and then calls the callback if one
 * was given. Callers read getStatus, GetImage or GetImageAsBytes afterwards, and the last two
 * return null unless the status is DOWNLOAD_SUCESSFUL.
 */
using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Windows.Media.Imaging;


namespace FacebookWP8
{
    public class ImageDownloader
    {
        #region Variables Declaration
        private string imageUrl = null;
        private BitmapImage bitmap = null;
        private Stream stream = null;
        private byte[] bytes = null;
        private ImageDownloaderStatus download_status;
        private callbackImageDownloader callbackFunction = null;
        #endregion

        public ImageDownloader(String image_Url, callbackImageDownloader callbackFun = null)
        {
            callbackFunction = callbackFun;
            imageUrl = image_Url;
            webDownloader();
        }

        public async void webDownloader()
        {
            // BeginInvoke only queues this work on the UI thread, so the constructor returns
            // before the status becomes DOWNLOADING. A getStatus call made straight after
            // construction can still see the enum's default value.
            torvoro.MainPage.getInstance().Dispatcher.BeginInvoke(() =>
                {
                    download_status = ImageDownloaderStatus.DOWNLOADING;
                    WebClient client = new WebClient();
                    client.OpenReadCompleted += new OpenReadCompletedEventHandler(wc_OpenReadCompleted);
                    client.OpenReadAsync(new Uri(imageUrl), client);
                }
            );
        }

        void wc_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // An error and a cancellation both end up as DOWNLOAD_CANCELLED; DOWNLOAD_FAIL is kept
            // for decode or encode problems.
            if (e.Error == null && !e.Cancelled)
            {
                try
                {
                    stream = e.Result;
                    BitmapImage image = new BitmapImage();
                    image.SetSource(stream);
                    bitmap = image;
                    // The bytes are re-encoded as JPEG at quality 100, not the bytes that were
                    // downloaded, so a PNG source comes back as JPEG data.
                    bytes = ConvertToByteArray(new WriteableBitmap(bitmap));
                    if (bitmap != null && bytes != null)
                    {
                        download_status = ImageDownloaderStatus.DOWNLOAD_SUCESSFUL;
                    }
                    else
                    {
                        download_status = ImageDownloaderStatus.DOWNLOAD_FAIL;
                    }
                }
                catch (Exception ex)
                {
                    download_status = ImageDownloaderStatus.DOWNLOAD_FAIL;
                    ex.ToString();
                }
            }
            else
            {
                download_status = ImageDownloaderStatus.DOWNLOAD_CANCELLED;
            }

            // The status is set before this call, so the callback can call GetImage or
            // GetImageAsBytes straight away.
            if (callbackFunction != null)
            {
                callbackFunction(download_status);
            }
        }

        public ImageDownloaderStatus getStatus()
        {
            return download_status;
        }

        public BitmapImage GetImage()
        {
            if (download_status == ImageDownloaderStatus.DOWNLOAD_SUCESSFUL)
            {
                return bitmap;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The stream is returned whatever the status is, so after a failed decode it still holds
        /// the response stream.
        /// </summary>
        public Stream GetImageAsStream()
        {
            return stream;
        }

        public byte[] GetImageAsBytes()
        {
            if (download_status == ImageDownloaderStatus.DOWNLOAD_SUCESSFUL)
            {
                return bytes;
            }
            else
            {
                return null;
            }
        }

        public static byte[] ConvertToByteArray(WriteableBitmap writeableBitmap)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                writeableBitmap.SaveJpeg(ms, writeableBitmap.PixelWidth, writeableBitmap.PixelHeight, 0, 100);
                return ms.ToArray();
            }
        }

    }
}
