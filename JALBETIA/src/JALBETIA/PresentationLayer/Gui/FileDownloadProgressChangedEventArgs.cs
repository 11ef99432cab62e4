using System;

namespace JALBETIA.PresentationLayer.Gui
{
    /// <summary>
    /// Download progress in percent of the file. Only this assembly can create it.
    /// </summary>
    public class FileDownloadProgressChangedEventArgs : EventArgs
    {
        private int progressPercentage;

        internal FileDownloadProgressChangedEventArgs(int progressPercentage)
        {
            this.progressPercentage = progressPercentage;
        }

        public int ProgressPercentage
        {
            get { return this.progressPercentage; }
        }
    }
}
