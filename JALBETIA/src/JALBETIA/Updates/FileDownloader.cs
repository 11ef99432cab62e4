using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Cache;
using JALBETIA.PresentationLayer.Gui;

namespace JALBETIA.Updates
{
    /// <summary>
    /// Downloads one file in the background and reports status, progress and completion.
    /// </summary>
    public class FileDownloader
    {
        private WebClient mClient;

        public event EventHandler<FileDownloadCompletedEventArgs> DownloadCompleted;
        public event EventHandler<FileDownloadProgressChangedEventArgs> DownloadProgressChanged;
        public event EventHandler<FileDownloadStatusChangedEventArgs> DownloadStatusChanged;

        /// <summary>
        /// Starts downloading the file at uri to path; its folder is created if missing.
        /// </summary>
        public void DownloadAsync(Uri uri, string path)
        {
            // Bypassing the cache makes every download fetch the current server file instead of a
            // copy an intermediate cache may hold.
            mClient = new WebClient() { CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache) };
            mClient.DownloadProgressChanged += onClientProgressChanged;
            mClient.DownloadFileCompleted += onClientDownloadFileCompleted;
            // The folder is created first because DownloadFileAsync does not create missing
            // directories.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            onStatusChanged("Downloading " + uri);
            // The target path is passed as user state so the completion handler can report it back
            // through e.UserState.
            mClient.DownloadFileAsync(uri, path, path);
        }

        /// <summary>
        /// Cancels a running download; DownloadCompleted then reports it as canceled.
        /// </summary>
        public void DownloadAsyncCancel()
        {
            // Canceling before any DownloadAsync call does nothing.
            if (mClient != null)
            {
                mClient.CancelAsync();
            }
        }

        private void onClientProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DownloadProgressChanged?.Invoke(this, new FileDownloadProgressChangedEventArgs(e.ProgressPercentage));
        }

        private void onClientDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            onStatusChanged(e.Cancelled ? "Download canceled" : e.Error != null ? "Download failed: " + e.Error.Message : "Download completed");
            // The client is disposed before DownloadCompleted is raised, so handlers must not use
            // it.
            mClient.Dispose();
            DownloadCompleted?.Invoke(this, new FileDownloadCompletedEventArgs((string)e.UserState, e.Error, e.Cancelled));
        }

        private void onStatusChanged(string message)
        {
            DownloadStatusChanged?.Invoke(this, new FileDownloadStatusChangedEventArgs(message));
        }
    }
}
