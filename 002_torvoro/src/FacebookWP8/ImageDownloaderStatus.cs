namespace FacebookWP8
{
    /// <summary>
    /// State of one ImageDownloader. DOWNLOADING is the default, since the download starts in the
    /// constructor.
    /// </summary>
    public enum ImageDownloaderStatus
    {
        DOWNLOADING,
        DOWNLOAD_SUCESSFUL,
        DOWNLOAD_FAIL,
        DOWNLOAD_CANCELLED
    }

    /// <summary>
    /// Called once when a download ends, with its final status.
    /// </summary>
    public delegate void callbackImageDownloader(ImageDownloaderStatus status);
}
