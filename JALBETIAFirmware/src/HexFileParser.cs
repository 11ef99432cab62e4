/*
 * Converts between Intel HEX text and a flat byte image whose bytes are swapped within each
 * even/odd pair. parseFile reads lines from the StreamReader given to the constructor and checks
 * every record's checksum. It copies only data records into a 0xFF-filled buffer and keeps the
 * highest index written in maxAdr, which getMaxAddr reports. writeHexFile swaps the pairs back and
 * writes 16-byte data records, then an end-of-file record. calcInvertCRC16 uses only its
 * arguments.
 */
using System;
using System.IO;

namespace JALBETIAFirmware
{
    public class HexFileParser
    {
        private const byte DATA_RECORD = 0;
        private const byte EOF_RECORD = 1;
        private const int MAX_CODE_LENGTH = 32768;
        private const int RADIX = 16;
        private StreamReader br;
        /// <summary>
        /// Highest romData index written so far; nothing resets it, so it carries over between
        /// parseFile calls on the same parser.
        /// </summary>
        private int maxAdr;
        public HexFileParser(StreamReader file)
        {
            br = file;
        }
        /// <summary>
        /// CRC-16 with reflected polynomial 0xA001 and start value 0xFFFF over the first i-2 bytes,
        /// read in swapped pair order (arr[1], arr[0], arr[3], ...). The result goes into the same
        /// array, high byte at i-2 and low byte at i-1, and that array is returned.
        /// </summary>
        public byte[] calcInvertCRC16(byte[] arr, int i)
        {
            ushort crc = 0xffff;
            for (int c = 0; c < i - 2; c++)
            {
                if (c % 2 == 1)
                {
                    crc = (ushort)(crc ^ arr[c - 1]);
                }
                else
                {
                    crc = (ushort)(crc ^ arr[c + 1]);
                }
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 1) != 0)
                    {
                        crc = (ushort)((crc >> 1) ^ 0xa001);
                    }
                    else
                    {
                        crc = (ushort)(crc >> 1);
                    }
                }
            }
            arr[i - 1] = (byte)(crc & 0xff);
            arr[i - 2] = (byte)(crc >> 8);
            return arr;
        }
        public int getMaxAddr()
        {
            // Rounds an odd highest index up to even: one 4-byte record at address 0 sets maxAdr
            // to 3, which is returned as 4.
            if (maxAdr % 2 == 1)
            {
                return maxAdr + 1;
            }
            return maxAdr;
        }
        public byte[] parseFile(int byteLen)
        {
            String line = "";
            byte dataLen = 0;
            short addr = 0;
            byte[] dataArr = null;
            byte crcTmp;
            byte[] lineData = null;
            int dataCRC = 0;
            byte fileCRC = 0;
            int lineLen = 0;
            byte endAddr;
            int arrayIndex = 0;
            int dataIndex = 0;
            int j = 0;
            int recordCounter = 0;
            byte[] romData = new byte[byteLen];
            // Lengths above 32768 give null instead of an image; bytes that no data record covers
            // stay 0xFF.
            if (byteLen > MAX_CODE_LENGTH) return null;
            for (int i = 0; i < romData.Length; i++)
            {
                romData[i] = 0xff;
            }
            while ((line = br.ReadLine()) != null)
            {
                recordCounter++;
                // A line is ':' followed by the length (2 hex digits), address (4), type (2), data
                // and a 2-digit checksum, so the fields start at offsets 1, 3, 7 and 9.
                lineLen = line.Length;
                lineData = new byte[lineLen / 2];
                // extrahiere aktuelle Länge
                dataLen = (byte)int.Parse(line.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                dataArr = new byte[dataLen];
                // lies startadresse
                addr = (short)int.Parse(line.Substring(3, 4), System.Globalization.NumberStyles.AllowHexSpecifier);
                // wir lesen nur Daten ein
                if ((byte)int.Parse(line.Substring(7, 2), System.Globalization.NumberStyles.AllowHexSpecifier) == DATA_RECORD)
                {
                    endAddr = (byte)(9 + 2 * dataLen);
                    j = 9;
                    dataIndex = 0;
                    arrayIndex = addr;
                    while (j < endAddr)
                    {
                        // addr is the record's start address and is not advanced inside this loop,
                        // so only records starting at 0x7FFF are rejected.
                        if (addr == short.MaxValue)
                        {
                            throw new Exception("invalid address in record " + recordCounter);
                        }
                        dataArr[dataIndex] = (byte)int.Parse(line.Substring(j, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                        if (dataIndex > maxAdr) maxAdr = dataIndex;
                        // Bytes are pair-swapped on the way in: address 0x10 lands at index 0x11
                        // and 0x11 at 0x10. Each target index must be below byteLen, or the write
                        // throws.
                        if (arrayIndex % 2 == 1)
                        {
                            romData[arrayIndex - 1] = dataArr[dataIndex];
                            if (arrayIndex - 1 > maxAdr) maxAdr = arrayIndex - 1;
                        }
                        else
                        {
                            romData[arrayIndex + 1] = dataArr[dataIndex];
                            if (arrayIndex + 1 > maxAdr) maxAdr = arrayIndex + 1;
                        }
                        j += 2;
                        dataIndex++;
                        arrayIndex++;
                    }
                }
                // bau eine Byte-Folge aus dem Text
                j = 0;
                dataCRC = 0;
                // Sums every byte from the length field up to, but not including, the checksum
                // digits, for records of every type.
                for (int i = 1; i < lineLen - 2; i = i + 2)
                {
                    lineData[j] = (byte)int.Parse(line.Substring(i, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                    // baue checksumme auf
                    dataCRC += lineData[j];
                    j++;
                }
                // Multiplying by 255 equals negating modulo 256, which gives the two's-complement
                // checksum. For :00000001FF the sum is 1, and 255 as a byte is 0xFF, which
                // matches.
                crcTmp = (byte)(((dataCRC % 256)) * 255);
                fileCRC = (byte)int.Parse(line.Substring(lineLen - 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                if (crcTmp != fileCRC)
                {
                    throw new Exception("invalid checksum in record " + recordCounter);
                }
            }
            return romData;
        }
        public void writeHexFile(StreamWriter OS, byte[] data)
        {
            // data.Length must be even, because the last even index writes to i+1.
            byte[] swappedData = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                if (i % 2 == 1)
                {
                    swappedData[i - 1] = data[i];
                }
                else
                {
                    swappedData[i + 1] = data[i];
                }
            }
            writeHexFileHeader(OS);
            writeHexFileData(OS, swappedData);
            writeHexFileTrailer(OS);
            OS.Flush();
        }
        private void writeByte(StreamWriter writer, byte i)
        {
            writer.Write(i.ToString("X2"));
        }
        private void writeHexFileData(StreamWriter writer, byte[] data)
        {
            // One record per 16 bytes, with the offset into data as its address and always type
            // 00; the last record holds the remainder.
            for (int mem_len = data.Length, i = 0; i < mem_len; i += RADIX)
            {
                int c = 0;
                int chunk_length = Math.Min(mem_len - i, RADIX);
                c += chunk_length;
                writer.Write(":");
                writeByte(writer, (byte)chunk_length);
                writeInt16(writer, (int) i);
                // c adds up the length, both address bytes and the data bytes for the record
                // checksum.
                c += i & 0xff;
                c += ((i & 0xff00) >> 8);
                writer.Write("00"); // record type
                // write data bytes
                for (int j = 0; j < chunk_length; j++)
                {
                    writeByte(writer, (data[i + j]));
                    c += ((data[i + j]) & 0xFF);
                }
                // 1 % 256 is 1, so this is -c cut to a byte. Sixteen zero bytes at offset 0x10
                // give c = 32 and a checksum of 0xE0.
                writeByte(writer, (byte)(~c + 1 % 256));
                writer.WriteLine();
            }
        }
        /// <summary>
        /// Writes nothing, so the output starts directly with data records.
        /// </summary>
        private void writeHexFileHeader(StreamWriter printwriter)
        {
        }
        private void writeHexFileTrailer(StreamWriter writer)
        {
            // End-of-file record: length 0, address 0, type 01, checksum FF.
            writer.WriteLine(":00000001FF");
        }
        private void writeInt16(StreamWriter writer, int i)
        {
            writer.Write(i.ToString("X4"));
        }
    }
}
