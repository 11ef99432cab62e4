using System;

namespace JALBETIALIB.Helper
{
    /// <summary>
    /// Arguments of CharValidationFailedEventHandler.
    /// </summary>
    public class CharValidationFailedEventArgs : EventArgs
    {
    }
}
