/*
 * Reads firmware images stored as resources and formats the version and build date kept inside
 * them. getAvailableFirmwareInfo takes the first resource whose key matches the module type. By
 * the type value, it either parses that resource as a 32 KiB hex image and reads the info near its
 * end, or passes the raw bytes to getInfo. getInfo tells ELF data from hex text by three marker
 * bytes and reads fixed offsets. initializeFirmware returns the raw flash and EEPROM resources
 * without parsing them.
 */
using System;
using System.IO;

namespace JALBETIAFirmware
{
    public class Firmware
    {
        /// <summary>
        /// The numeric values form the resource key prefix, as in _1_hex; besides CCC (100), only
        /// MM (66) and CM (22) lie above 11.
        /// </summary>
        public enum ModuleType
        {
            MM = 66,
            CM = 0x16,
            DM = 1,
            SM = 2,
            PM = 3,
            DMX = 4,
            WM = 5,
            RM6 = 6,
            IMK = 7,
            IDM = 8,
            CCC = 100,
            TTM = 10,
            NONE = 11,
        };

        public static string getAvailableFirmwareInfo(ModuleType moduleType)
        {
            foreach (System.Collections.DictionaryEntry element in Resourcen.ResourceManager.GetResourceSet((System.Globalization.CultureInfo.CurrentUICulture), true, true))
            {
                String key = (String)element.Key;
                if (key.StartsWith("_" + (int)moduleType + "_hex"))
                {
                    byte[] aa = (byte[])Resourcen.ResourceManager.GetObject(key);
                    // Values 7 to 21 and CCC read the info from the image end via getMaxAddr. CM
                    // (22), MM (66) and 1 to 6 fall outside this range and take the fixed-offset
                    // path in getInfo(byte[]).
                    if (((int)moduleType > 6 && (int)moduleType < 22) || moduleType == ModuleType.CCC)
                    {
                        Stream stream = new MemoryStream(aa);
                        StreamReader reader = new StreamReader(stream);
                        HexFileParser p = new HexFileParser(reader);
                        byte[] tmp = p.parseFile(32 * 1024);
                        reader.Close();
                        stream.Close();
                        stream.Dispose();
                        return getInfo(tmp, p.getMaxAddr());
                    }
                    return getInfo(aa);
                }
            }
            // Also the result when no resource key has the prefix.
            return "";
        }

        public static string getInfo(byte[] aa)
        {
            if (isElf(aa))
            {
                // The version is high nibble.low nibble.next byte, so 0x12 followed by 5 gives
                // 1.2.5. The date word holds the day in bits 0-4, the month in bits 5-8 and years
                // after 2000 in bits 9-15, with the low byte first here, so 0x0065 gives 5.3.2000.
                string s = ((aa[453] & 0xf0) >> 4) + "." + (aa[453] & 0xf) + "." + aa[452];
                s += "  " + ((aa[454] & 0x1f)) + "." + ((aa[454] + (aa[455] << 8)) >> 5 & 0xf) + "." + (((aa[455] & (uint)0xfe) >> 1) + 2000);
                return s;
            }
            else
            {

                Stream stream = new MemoryStream(aa);
                StreamReader reader = new StreamReader(stream);
                HexFileParser p = new HexFileParser(reader);
                // Only 10 KiB is parsed, so offsets 122 to 125 must fall inside the data records.
                // Unlike the ELF branch, the date word's high byte sits at 124 and its low byte at
                // 125.
                byte[] tmp = p.parseFile(10 * 1024);
                reader.Close();
                stream.Close();

                string s = ((tmp[122] & 0xf0) >> 4) + "." + (tmp[122] & 0xf) + "." + tmp[123];
                s += "  " + ((tmp[125] & 0x1f)) + "." + ((tmp[125] + (tmp[124] << 8)) >> 5 & 0xf) + "." + (((tmp[124] & (uint)0xfe) >> 1) + 2000);
                return s;
            }
        }

        public static void initializeFirmware(ModuleType moduleType, ref byte[] firmwareFlash, ref byte[] firmwareEeprom)
        {
            foreach (System.Collections.DictionaryEntry element in Resourcen.ResourceManager.GetResourceSet((System.Globalization.CultureInfo.CurrentUICulture), true, true))
            {
                String key = (String)element.Key;
                // Each matching key overwrites the ref argument; if no key matches, the caller's
                // arrays stay as they were passed in.
                if (key.StartsWith("_" + (int) moduleType + "_hex"))
                {
                    firmwareFlash = (byte[])Resourcen.ResourceManager.GetObject(key);
                }
                if (key.StartsWith("_" + (int) moduleType + "_eep"))
                {
                    firmwareEeprom = (byte[])Resourcen.ResourceManager.GetObject(key);
                }
            }
        }

        public static bool isElf(byte[] aa)
        {
            // Byte 0 is not checked; an array shorter than four bytes throws
            // IndexOutOfRangeException.
            if (aa[1] == (byte)'E' && aa[2] == (byte)'L' && aa[3] == (byte)'F') return true;
            else return false;
        }

        private static string getInfo(byte[] aa, int maxoffset)
        {
            // maxoffset is the even count from getMaxAddr. Stepping back six reads four info bytes
            // and leaves two after them, so 0x1010 reads 0x100A to 0x100D.
            maxoffset -= 6; // ende: ------...---####
            string s = ((aa[maxoffset] & 0xf0) >> 4) + "." + (aa[maxoffset] & 0xf) + "." + aa[maxoffset + 1];
            s += "  " + ((aa[maxoffset + 3] & 0x1f)) + "." + ((aa[maxoffset + 3] + (aa[maxoffset + 2] << 8)) >> 5 & 0xf) + "." + (((aa[maxoffset + 2] & (uint)0xfe) >> 1) + 2000);
            return s;
        }
    }
}
