using System;

namespace JALBETIA.PresentationLayer.Gui
{
    /// <summary>
    /// Immutable download outcome. Only this assembly can create it. All three values are stored
    /// exactly as passed.
    /// </summary>
    public class FileDownloadCompletedEventArgs : EventArgs
    {
        private bool canceled;
        private Exception error;
        private string result;

        internal FileDownloadCompletedEventArgs(string result, Exception error, bool canceled)
        {
            this.result = result;
            this.error = error;
            this.canceled = canceled;
        }

        public bool Canceled
        {
            get { return this.canceled; }
        }

        public Exception Error
        {
            get { return this.error; }
        }

        public string Result
        {
            get { return this.result; }
        }
    }
}
