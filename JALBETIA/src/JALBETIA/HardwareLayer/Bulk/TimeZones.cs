using System;

namespace JALBETIA.HardwareLayer.Bulk
{
    /// <summary>
    /// Daylight-saving table kept in the unit. Layout of the ByteArraySize bytes: [0] use daylight
    /// saving (1/0), [1..4] start month, day, hour, minute, [5..8] end month, day, hour, minute,
    /// [9..10] shift in minutes, [11..12] year, both little-endian; the rest is 0.
    /// </summary>
    public class TimeZones
    {
        public const int ByteArraySize = 16;

        private readonly byte[] mBytes;

        public TimeZones()
        {
            mBytes = new byte[ByteArraySize];
        }

        public TimeZones(byte[] bytes)
        {
            mBytes = new byte[ByteArraySize];
            Array.Copy(bytes, mBytes, Math.Min(bytes.Length, ByteArraySize));
        }

        public byte[] GetBytes()
        {
            return mBytes;
        }

        public bool getUseDaylightSaving()
        {
            return mBytes[0] != 0;
        }

        /// <summary>
        /// Fills the table with the daylight-saving change of the zone for the year. A zone without
        /// daylight saving leaves start, end and shift at 0.
        /// </summary>
        public void setTimeZones(TimeZone timeZone, int year, bool useDaylightSaving)
        {
            Array.Clear(mBytes, 0, ByteArraySize);
            mBytes[0] = (byte)(useDaylightSaving ? 1 : 0);
            System.Globalization.DaylightTime changes = timeZone.GetDaylightChanges(year);
            if (changes != null && changes.Delta != TimeSpan.Zero)
            {
                setDate(1, changes.Start);
                setDate(5, changes.End);
                BitConverter.GetBytes((ushort)changes.Delta.TotalMinutes).CopyTo(mBytes, 9);
            }
            BitConverter.GetBytes((ushort)year).CopyTo(mBytes, 11);
        }

        private void setDate(int offset, DateTime date)
        {
            mBytes[offset] = (byte)date.Month;
            mBytes[offset + 1] = (byte)date.Day;
            mBytes[offset + 2] = (byte)date.Hour;
            mBytes[offset + 3] = (byte)date.Minute;
        }
    }
}
