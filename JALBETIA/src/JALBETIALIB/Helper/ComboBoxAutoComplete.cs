/*
 * Declares a two-value validation mode and the handler signature for character validation failure
 * events.
 */
using System.Windows.Forms;

namespace JALBETIALIB.Helper
{
    public enum ValidationType
    {
        ValidateAgainstValid,
        ValidateAgainstInvalid
    }

    public delegate void CharValidationFailedEventHandler(
        object sender, CharValidationFailedEventArgs e);
}
