/*
 * Stores and checks a password inside the operation-parameter byte array. Byte 87 holds a flag
 * that marks a password as set, and bytes 88–97 hold up to ten ASCII characters, with 0xFF in
 * unused slots. setPassword either clears that area or asks for a new password through a dialog
 * and writes it. hasPassword and isPasswordValid read the stored bytes back from a
 * HardwareLayer.Configuration.
 */
using System.Windows.Forms;
using JALBETIA.PresentationLayer.CustomUiElements;

namespace JALBETIA.ManagerLayer
{
    public static class Password
    {
        private static byte PW_FLAG = 10;

        private static byte PW_FLAG_ADRESS = 87;

        public static void deletePassword(byte[] parameters)
        {
            // Fills bytes 87 through 97 with 0xFF, which clears both the flag and all ten
            // character slots.
            for (var i = PW_FLAG_ADRESS; i < 98; i++)
            {
                parameters[i] = 0xFF;
            }
        }

        public static bool hasPassword(HardwareLayer.Configuration configuration)
        {
            return configuration.operationParameters[PW_FLAG_ADRESS] == PW_FLAG;
        }

        public static bool isPasswordValid(HardwareLayer.Configuration config, string password)
        {
            // Rejects empty input and input longer than the ten slots before any comparison.
            if (password.Length > 10 || password.Length == 0)
            {
                return false;
            }

            int passwordCounter = 0;
            // Compares one character at a time and succeeds when the input ends exactly where a
            // 0xFF slot begins, or when all ten slots match. For example, with "abc" stored: "abc"
            // passes at slot 91, "ab" fails because slot 90 still holds 'c', and "abcd" fails when
            // 'd' is compared with 0xFF.
            for (var i = 88; i <= 97; i++)
            {
                if (config.operationParameters[i] == 0xFF && password.Length == passwordCounter)
                {
                    break;
                }

                if (password.Length == passwordCounter)
                {
                    return false;
                }

                if (config.operationParameters[i] != (byte)password[passwordCounter])
                {
                    return false;
                }

                passwordCounter++;
            }

            return true;
        }

        public static void setPassword(byte[] parameters, bool reset)
        {
            var isSuccessfull = true;
            if (reset)
            {
                deletePassword(parameters);
            }
            else
            {
                var view = new ProductRegistration.SetPw();
                var result = view.ShowDialog();

                if (view.DialogResult == DialogResult.OK)
                {
                    writePassword(parameters, view.getPw());
                }

                isSuccessfull = result == DialogResult.OK;
            }

            // The reminder to save appears after a reset or an accepted dialog, never after a
            // cancel.
            if (isSuccessfull)
            {
                MessageBox.Show(Languages.getString("_SAVE_FOR_ACTIVATION"),
                    Languages.getString("_INFORMATION"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public static void writePassword(byte[] parameters, string password)
        {
            ProductRegistration.Registration.setPassword(password);
            // Clearing first means no characters from a longer previous password remain after the
            // new one.
            deletePassword(parameters);
            byte[] arrPw = new System.Text.ASCIIEncoding().GetBytes(password);
            parameters[87] = PW_FLAG;
            for (int i = 0; i < arrPw.Length; i++)
            {
                parameters[88 + i] = arrPw[i];
            }
        }

        internal static bool showPasswordValidationDialog(HardwareLayer.Configuration config)
        {
            var passwordView = new CheckPw(config);
            return passwordView.ShowDialog() == DialogResult.OK;
        }
    }
}
