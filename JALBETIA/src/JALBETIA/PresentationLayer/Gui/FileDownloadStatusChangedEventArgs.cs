/*
 * Event data carrying one status message, which only code in this assembly can create and which
 * handlers can read but not replace.
 */
using System;

namespace JALBETIA.PresentationLayer.Gui {
  public class FileDownloadStatusChangedEventArgs : EventArgs {


    // Fields------------------------------------------------------

    private readonly string message;


    // Constructor-------------------------------------------------

    internal FileDownloadStatusChangedEventArgs(string message) {
      // The text is stored as given, null included, with no checks.
      this.message = message;
    }


    // Properties--------------------------------------------------

    public string Message {
      get {
        return message;
      }
    }
  }
}
