/*
 * Creates and checks license keys for the application. A key is the user code, a random code and
 * ten check characters. E0M hashes a fixed product string and the user code with SerialMath,
 * hashes the digest 50 more times, and uses it to key Encryption over the padded random code. A0M
 * turns the first ten result bytes into the check characters and groups the key by dashes.
 * Checking reads a .LIC file from the common application data folder. It splits the dash-free key
 * into a 30-character user code and a 10-character random code and rebuilds the key with E0M then
 * A0M; E0M must come first because A0M reads the keyBytes it fills. It then decodes an expiry
 * date, a volume serial and a level marker from shifted characters of the user code. CheckLicense
 * stores the level and type it finds in instance fields.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace ProductRegistration
{
    public class SerialCode
    {
        /// <summary>
        /// Fills a caller-supplied buffer with the path of the special folder whose CSIDL number is
        /// passed; GetCsidlValue is its only caller here.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetSpecialFolderPath")]
        private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);

        /// <summary>
        /// Encoding P1 value.
        /// </summary>
        internal static readonly string I0 = "RFDDC";
        /// <summary>
        /// Encoding P2 value.
        /// </summary>
        internal static readonly string J0 = "EMM63";

        /// <summary>
        /// Stays temporarily unless CheckLicense finds its marker, and CheckRegistration() lets a
        /// temporarily result pass.
        /// </summary>
        private LicenseType licType = LicenseType.temporarily;
        /// <summary>
        /// A 35-character alphabet with no I, used to shift the date, serial and level characters.
        /// The largest shift used anywhere is 25, so adding 35 once always gives a valid index.
        /// </summary>
        private static string _allowedChars = "ABCDEFGHJKLMNOPQRSTUVWXYZ0123456789";
        /// <summary>
        /// Shift base for the date field in GetDate and for the first level offset.
        /// </summary>
        private static int DateDisPlace = 13;
        private static List<HardDrive> HDListCache = null;
        /// <summary>
        /// Shift base for the serial field in CheckSerial.
        /// </summary>
        private static int SerDisPlace = 7;
        // P1 RFDDC, P2 EMM63

        /// <summary>
        /// Maximum Length for Password.
        /// </summary>
        internal readonly int MaxPasswordStrLength = 32;

        /// <summary>
        /// PadString copies bytes from the start of this table after the string's own bytes, so
        /// every padded buffer holds exactly 32 bytes.
        /// </summary>
        private readonly byte[] passwordPadding =
        {
            40, 191, 78, 94, 78, 117, 138, 65, 100, 0, 78, 86, 255, 250, 1, 8,
            46, 46, 0, 182, 208, 104, 62, 128, 47, 12, 169, 254, 100, 83, 105, 122
        };

        /// <summary>
        /// Static, so across all instances at most one expiry message is shown per process.
        /// </summary>
        private static bool oneNotification = true;
        /// <summary>
        /// A 32-character alphabet without I, O, 0 and 1, used for random codes and check
        /// characters.
        /// </summary>
        private readonly char[] keyChars =
        {
            'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'J', 'K', 'L', 'M', 'N', 'P', 'Q', 'R',
            'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', '2', '3', '4', '5', '6', '7', '8', '9',
        };

        /// <summary>
        /// Filled by E0M. Only the first ten bytes become check characters.
        /// </summary>
        private byte[] keyBytes = new byte[32];
        private byte[] reservedBytes = new byte[32];
        private byte[] productBytes = new byte[32];
        private byte[] userBytes = new byte[32];
        private string userCode;
        private string randomCode;
        /// <summary>
        /// Set by CheckLicense(string, int): View on every try, Basic when the marker is found.
        /// </summary>
        private LicenseLevel licLevel;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SerialCode()
        {
            // Starts with the default user code and a new 10-character random code, so E0M can
            // derive a fresh key for this instance.
            userCode = J0;
            randomCode = CreateRandomCode(10);
        }

        /// <summary>
        /// Gets the Registrationcode
        /// </summary>
        internal string CCKey
        {
            // Reads keyBytes, so E0M must have run for the current user and random codes.
            get { return A0M(); }
        }

        /// <summary>
        /// Gets the user key string.
        /// </summary>
        internal string UserKey
        {
            get
            {
                string str = userCode;
                // Pads a short user code on the left with zeros to at least five characters.
                for (; str.Length < 5; str = "0" + str)
                { }
                str = str + randomCode;
                for (int i = 0; i < 10; i++)
                {
                    // GetUpperBound(0) is 31, so each byte maps to keyChars index 0..30. For
                    // example, byte 200 gives 200 % 31 = 14, which is 'Q'.
                    str = str + keyChars[keyBytes[i] % keyChars.GetUpperBound(0)].ToString();
                }
                StringBuilder builder = new StringBuilder(str);
                // Only four dashes go in, at 5, 11, 17 and 23; each position counts the dashes
                // already inserted. The characters after the fourth group stay ungrouped.
                for (int j = 1; j < 5; j++)
                {
                    builder.Insert((j * 5) + (j - 1), "-");
                }
                return builder.ToString();
            }
        }
        public static string GetCsidlValue(SpecialFolder csidl)
        {
            // 260 characters is the Windows MAX_PATH buffer size the shell call writes into.
            StringBuilder lpszPath = new StringBuilder(260);
            SHGetSpecialFolderPath(IntPtr.Zero, lpszPath, (int)csidl, false);
            return lpszPath.ToString();
        }

        /// <summary>
        /// Gets the license for this program.
        /// </summary>
        /// <returns></returns>
        public static LicenseLevel getLicenseLevel()
        {
            // ChangeExtension adds .LIC to the name with no extension, giving the same file that
            // SaveToFile writes by default.
            string filename = System.IO.Path.ChangeExtension(GetMyAppDataFolder() + @"//RWAKonfig//RWAKonfig", ".LIC") ;
            if (File.Exists(filename))
            {
                string code = "";
                FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                try
                {
                    // Reads the whole file and strips line breaks, so a key saved with trailing
                    // newlines still decodes.
                    StreamReader reader = new StreamReader(filename);
                    char[] buffer = new char[(int)reader.BaseStream.Length];
                    reader.Read(buffer, 0, buffer.Length);
                    code = new string(buffer);
                    code = code.Replace("\r", "");
                    code = code.Replace("\n", "");
                    reader.Close();
                }
                finally
                {
                    stream.Close();
                    stream = null;
                }
                // GetLicense indexes characters 25 to 29 of the dash-free text, so a file shorter
                // than 30 key characters throws here.
                return GetLicense(code);
            }
            // With no license file the level is View.
            return LicenseLevel.View;
        }
        /// <summary>
        /// Gets the common application data folder.
        /// </summary>
        /// <returns></returns>
        public static string GetMyAppDataFolder()
        {
            return GetCsidlValue(SpecialFolder.CommonApplicationData);
        }
        public static string GetMyDocumentsAppFolder()
        {
            return GetCsidlValue(SpecialFolder.MyDocuments);
        }
        public bool CheckDate(string str2, bool isVerbose)
        {
            DateTime lastDate = GetDate(str2);
            // An expiry date already passed makes the check fail. A message appears only when
            // verbose and only if no expiry message has been shown yet.
            if (lastDate < DateTime.Now)
            {
                if (oneNotification)
                {
                    oneNotification = false;
                    if (isVerbose)
                    {
                        MessageBox.Show("Die Lizenz ist am " + lastDate.ToShortDateString() + " abgelaufen."
            + "\nDas Programm wird im View Level ausgeführt.", "Lizenz abgelaufen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                return false;
            }
            // Within 28 days of expiry the check passes but warns once when verbose. Here the flag
            // is cleared only when a message is actually shown.
            if (lastDate < DateTime.Now.AddDays(28))
            {
                if (oneNotification)
                {
                    if (isVerbose)
                    {
                        oneNotification = false;
                        MessageBox.Show("Die Lizenz wird am " + lastDate.ToShortDateString() + " ablaufen."
                        + "\nBitte die Lizenz aktualisieren.", "Lizenz läuft ab", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Überprüft die Lizenz mit allen Offsets: DateDisPlace, 6, 7, 12, 19, 20 und 21.
        /// Retourns true, wenn die Lizenz mit einem dieser Offsets passt.
        /// </summary>
        /// <param name="license"></param>
        /// <returns></returns>
        public bool CheckLicense(string license)
        {
            if (CheckLicense(license, DateDisPlace) == false && CheckLicense(license, 6) == false && CheckLicense(license, 7) == false &&
                CheckLicense(license, 12) == false && CheckLicense(license, 19) == false && CheckLicense(license, 20) == false)
            { CheckLicense(license, 21); }
            // Passes if the level marker decodes to 'T' under any of the seven offsets. The first
            // success stops the chain and leaves Basic and permanent set; if every offset fails,
            // licLevel ends as View and licType is unchanged.
            return CheckLicense(license, DateDisPlace) || CheckLicense(license, 6) || CheckLicense(license, 7) ||
                CheckLicense(license, 12) || CheckLicense(license, 19) || CheckLicense(license, 20) || CheckLicense(license, 21);
        }
        /// <summary>
        /// Überprüft ob die Lizenz, mit dem angegebenen offset dekodiert, die Kennung 'T' enthält.
        /// Retourns true, wenn die Kennung existiert.
        /// </summary>
        /// <param name="str2"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public bool CheckLicense(string str2, int offset)
        {
            string str3 = "";
            // Dashes are removed so positions count only key characters.
            str2 = str2.Replace("-", "");
            for (int i = 0; i < 5; i++)
            {
                // Characters 25 to 29 of the dash-free key hold the level field, and each is
                // shifted back by its position plus offset. With offset 13, a first character 'C'
                // (index 2) becomes 2 - 13 + 35 = 24, which is 'Z'.
                int num2 = _allowedChars.IndexOf(str2[(i + 8) + 17]);
                num2 -= i + offset;
                if (num2 < 0)
                {
                    num2 = _allowedChars.Length + num2;
                }
                str3 = str3 + _allowedChars[num2].ToString();
            }
            // Reset on every try, so a failed offset overwrites a level set by an earlier call.
            licLevel = LicenseLevel.View;
            // Only the fourth decoded character is tested.
            if (str3[3] == 'T')
            {
                licLevel = LicenseLevel.Basic;
                licType = LicenseType.permanent;
            }
            else
            {
                return false;
            }
            return true;
        }
        public bool CheckRegistration(string license, bool isVerbose, string key = "")
        {
            // Steps run in order: check characters, expiry, volume serial, level marker. The first
            // failure returns false.
            if (license.Length == 0)
            {
                return false;
            }
            // Dashes and spaces are dropped so a pasted grouped key yields its 50 payload
            // characters.
            string s = license.Replace("-", "");
            s = s.Replace(" ", "");
            if (s.Length < 50)
            {
                return false;
            }
            // E0M recomputes keyBytes from these two parts so that A0M can rebuild the whole key
            // for comparison. Input longer than 50 characters cannot match the 50-character
            // rebuild.
            userCode = new string(s.ToCharArray(0, 30));
            randomCode = new string(s.ToCharArray(30, 10));
            E0M();
            if (s.ToUpper() != A0M().Replace("-", ""))
            {
                return false;
            }
            // The dashed text is passed on, and each decoder removes the dashes itself.
            if (!CheckDate(license, isVerbose))
            {
                return false;
            }
            if (!CheckSerial(license, key))
            {
                return false;
            }
            if (!CheckLicense(license))
            {
                return false;
            }
            return true;
        }
        public bool CheckSerial(string license, string key)
        {
            string str2 = "";
            license = license.Replace("-", "");
            // Characters 8 to 17 of the dash-free key hold the serial field, each shifted back by
            // its position plus SerDisPlace.
            for (int i = 0; i < 10; i++)
            {
                int num2 = _allowedChars.IndexOf(license[i + 8]);
                num2 -= i + SerDisPlace;
                if (num2 < 0)
                {
                    num2 = _allowedChars.Length + num2;
                }
                str2 = str2 + _allowedChars[num2].ToString();
            }
            // An empty key means this machine's C: volume serial.
            if (key.Equals(""))
            {
                key = GetVolumeSerial("C");
            }
            // Only the first nine characters are compared, so a key shorter than nine throws from
            // Substring.
            if (str2.Substring(0, 9) == key.Substring(0, 9))
            {
                return true;
            }
            return false;
        }
        public LicenseLevel getLicLevel()
        {
            return this.licLevel;
        }
        public LicenseType getLicType()
        {
            return this.licType;
        }
        public string GetMACAddress()
        {
            // Takes the MAC of the first IP-enabled adapter that WMI returns and strips the
            // colons; the result is empty when no adapter is enabled. Every object is disposed,
            // including those after the match.
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");//get managemnet class object 
            ManagementObjectCollection moc = mc.GetInstances();
            String macAddress = String.Empty;
            foreach (ManagementObject mo in moc)
            {
                if (macAddress == String.Empty)
                {
                    if ((bool)mo["IPEnabled"] == true) macAddress = mo["MacAddress"].ToString();
                }

                mo.Dispose();
            }

            macAddress = macAddress.Replace(":", "");
            return macAddress;
        }
        public string GetVolumeSerial(string strDriveLetter)
        {
            try
            {
                return GetVolumeSerialo(strDriveLetter);
            }
            catch
            {
                return GetVolumeSerialo(strDriveLetter).Replace("i", "j").Replace("I", "J");
            }
        }

        public string GetVolumeSerialo(string strDriveLetter)
        {
            // A null or empty drive letter falls back to C.
            if (strDriveLetter == "" || strDriveLetter == null) strDriveLetter = "C";
            ManagementObject disk = new ManagementObject(@"win32_logicaldisk.deviceid=""" + strDriveLetter + @":""");
            disk.Get();
            String strVolumeSerial = disk["VolumeSerialNumber"].ToString();
            String strPattern;

            // Characters outside 0-9, A-F and '^' are replaced with 'A' before the hex parse; this
            // includes lower-case hex letters.
            strPattern = "[^A-F^0-9]";
            String strReplace = "A";
            ////Replace all of the characters in reFax that aren't A-F 0-9 with A
            Regex reFax = new Regex(strPattern);
            String s = reFax.Replace(strVolumeSerial, strReplace);
            // The hex serial is printed in decimal, zero-padded to at least ten digits. For
            // example, 1A2B3C4D gives 439041101, printed as 0439041101. CheckSerial compares the
            // first nine digits.
            return String.Format("{0:0000000000}", Convert.ToInt64(s, 16));
        }
        /// <summary>
        /// Decodes the level field with the fixed DateDisPlace offset and maps its fourth
        /// character: L to View, M to Basic, N to All, anything else to View.
        /// </summary>
        internal static LicenseLevel GetLicense(string str2)
        {
            string str3 = "";
            str2 = str2.Replace("-", "");
            for (int i = 0; i < 5; i++)
            {
                int num2 = _allowedChars.IndexOf(str2[(i + 8) + 17]);
                num2 -= i + DateDisPlace;
                if (num2 < 0)
                {
                    num2 = _allowedChars.Length + num2;
                }
                str3 = str3 + _allowedChars[num2].ToString();
            }
            if (str3[3] == 'L') { return LicenseLevel.View; }
            if (str3[3] == 'M') { return LicenseLevel.Basic; }
            if (str3[3] == 'N') { return LicenseLevel.All; }
            return LicenseLevel.View;
        }
        /// <summary>
        /// Builds the whole key from the user code (zero-padded to five), the random code and ten
        /// check characters from keyBytes. With a 30-character user code this gives 50 characters
        /// in ten dashed groups.
        /// </summary>
        internal string A0M()
        {
            string str = this.userCode;
            for (; str.Length < 5; str = "0" + str)
            { }
            str = str + this.randomCode;
            for (int i = 0; i < 10; i++)
            {
                str = str + this.keyChars[this.keyBytes[i] % this.keyChars.GetUpperBound(0)];
            }
            StringBuilder builder = new StringBuilder(str);
            // Nine dashes go in, at 5, 11, 17 and so on up to 53, each position counting the
            // dashes already inserted.
            for (int j = 1; j < 10; j++)
            {
                builder.Insert((j * 5) + (j - 1), "-");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Check the registration file to see if is valid.
        /// </summary>
        /// <returns></returns>
        internal bool CheckRegistration()
        {
            string filename = System.IO.Path.ChangeExtension(GetMyAppDataFolder() + @"//RWAKonfig//RWAKonfig", ".LIC");
            bool result = true;
            if (File.Exists(filename))
            {
                string license = "";
                FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                try
                {
                    StreamReader reader = new StreamReader(filename);
                    char[] buffer = new char[(int)reader.BaseStream.Length];
                    reader.Read(buffer, 0, buffer.Length);
                    license = new string(buffer);
                    license = license.Replace("\r", "");
                    license = license.Replace("\n", "");
                    reader.Close();
                }
                finally
                {
                    stream.Close();
                    stream = null;
                }
                // If the file's last-write time is more than a minute in the future, the file is
                // deleted and success is reported without any check. Otherwise the file is stamped
                // with the current time after checking.
                if (DateTime.Now.AddMinutes(1) < File.GetLastWriteTime(filename))
                {
                    File.Delete(filename);
                    return true;
                }
                // Verbose, so expiry messages may appear.
                result = CheckRegistration(license, true, "");
                // licType becomes permanent only when CheckLicense finds its marker; while it
                // stays temporarily, the result is forced to true.
                if (getLicType() == LicenseType.temporarily)
                {
                    result = true;
                }
                try
                {
                    // Failures to re-stamp the file are ignored.
                    File.SetLastWriteTime(filename, DateTime.Now);
                }
                catch (Exception) { }
            }
            return result;
        }
        internal void E0M()
        {
            // Holds the padded random code, the data that Encryption turns into keyBytes.
            byte[] destinationArray = new byte[32];
            this.PadString(I0.ToUpper(), this.productBytes);
            this.PadString(this.userCode.ToUpper(), this.userBytes);
            this.PadString(this.randomCode.ToUpper(), destinationArray);

            // First hashes the padded product string followed by the padded user code (64 bytes).
            // The digest then goes through a fresh SerialMath 50 more times, and the final 16
            // bytes key Encryption.
            SerialMath math = new SerialMath();
            math.Update(this.productBytes, this.productBytes.Length);
            math.Update(this.userBytes, this.userBytes.Length);
            byte[] hash = math.ComputeHash();
            for (int i = 1; i <= 50; i++)
            {
                SerialMath math2 = new SerialMath();
                math2.Update(hash, hash.Length);
                hash = math2.ComputeHash();
            }
            Encryption encryption = new Encryption();
            encryption.Init(hash, hash.Length);
            // Writes 32 bytes into keyBytes, of which A0M and UserKey use the first ten.
            encryption.Crypt(destinationArray, this.keyBytes, destinationArray.Length);
        }
        internal DateTime GetDate(string str2)
        {
            string str3 = "";
            str2 = str2.Replace("-", "");
            // The first eight characters of the dash-free key hold the date, each shifted back by
            // its position plus DateDisPlace.
            for (int i = 0; i < 8; i++)
            {
                int num2 = _allowedChars.IndexOf(str2[i]);
                num2 -= i + DateDisPlace;
                if (num2 < 0)
                {
                    num2 = _allowedChars.Length + num2;
                }
                str3 = str3 + _allowedChars[num2].ToString();
            }
            // The decoded text is read as a hexadecimal count of seconds, and a decoded character
            // outside 0-9 and A-F throws FormatException. The count times 10,000,000 ticks per
            // second is added to the base date below; for example, 0000003C is 60 seconds after
            // it.
            long num3 = long.Parse(str3, System.Globalization.NumberStyles.AllowHexSpecifier);
            num3 *= 10000000L;
            DateTime time = new DateTime(2009, 1, 1, 0, 0, 0);
            return new DateTime(time.Ticks + num3);
        }

        internal string GetDate()
        {
            string filename = System.IO.Path.ChangeExtension(GetMyAppDataFolder() + @"//RWAKonfig//RWAKonfig", ".LIC");
            if (File.Exists(filename))
            {
                string code = "";
                FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                try
                {
                    StreamReader reader = new StreamReader(filename);
                    char[] buffer = new char[(int)reader.BaseStream.Length];
                    reader.Read(buffer, 0, buffer.Length);
                    code = new string(buffer);
                    code = code.Replace("\r", "");
                    code = code.Replace("\n", "");
                    reader.Close();
                }
                finally
                {
                    stream.Close();
                    stream = null;
                }
                // Builds display text. A key under 50 characters reports View and never expires;
                // otherwise the text carries the GetLicense level and the GetDate expiry.
                string license = code.Replace("-", "").Replace(" ", "");

                if (license.Length < 50)
                {
                    return LicenseLevel.View.ToString() + " Lizenz läuft niemals ab.";
                }
                else
                    return GetLicense(code).ToString() + " Lizenz läuft ab am " +
                        GetDate(code).ToShortDateString();
            }
            return LicenseLevel.View.ToString() + " Lizenz läuft niemals ab.";
        }
        /// <summary>
        /// Speichert ein den Lizenzschlüssel in eine Datei. CCKey
        /// </summary>
        /// <param name="fileName">Dateiname des Lizenzfiles</param>
        internal void SaveToFile(string fileName)
        {
            // An empty name selects the default license file that the readers load.
            if (fileName.Length == 0)
            {
                fileName = GetMyAppDataFolder() + @"//RWAKonfig//RWAKonfig.LIC";
            }
            // Any existing file is deleted and recreated.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                // Writes the A0M key as ASCII with no line break.
                byte[] bytes = encoding.GetBytes(A0M()); //CCKey
                stream.Write(bytes, 0, bytes.Length);
            }
            finally
            {
                stream.Close();
                stream = null;
            }
        }
        private void PadString(string s, byte[] dest)
        {
            // Copies at most 32 ASCII bytes of s and fills the rest from the start of
            // passwordPadding, so dest must hold at least 32 bytes. For example, a 5-character
            // string takes 27 padding bytes.
            int num = s.Length;
            if (num > this.MaxPasswordStrLength)
            {
                num = this.MaxPasswordStrLength;
            }
            new ASCIIEncoding().GetBytes(s, 0, num, dest, 0);
            Array.Copy(this.passwordPadding, 0, dest, num, this.MaxPasswordStrLength - num);
        }

        private string CreateRandomCode(int length)
        {
            string str = "";
            int index = 0;
            Random random = new Random();
            // First draws between 10 and 998 throwaway values, since Next's upper bound is
            // exclusive; only the last one is kept as the starting index.
            int num2 = random.Next(10, 0x3e7);
            for (int i = 0; i < num2; i++)
            {
                index = random.Next(this.keyChars.Length - 2);
            }
            for (int j = 0; j < length; j++)
            {
                // Indexes are offset by one, so the first character comes from keyChars 1..30 and
                // later ones from 1..31; keyChars[0] is never chosen.
                str = str + this.keyChars[index + 1];
                index = random.Next(this.keyChars.Length - 1);
            }
            return str;
        }
    }

    /// <summary>
    /// Plain holder for a drive's model, serial number and type.
    /// </summary>
    internal class HardDrive
    {
        private string model;
        private string serialNo;
        private string type;

        public string Model
        {
            get { return model; }
            set { model = value; }
        }

        public string SerialNo
        {
            get { return serialNo; }
            set { serialNo = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
