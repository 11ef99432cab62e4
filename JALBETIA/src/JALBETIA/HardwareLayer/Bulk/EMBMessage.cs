/*
 * Holds a message text with a timestamp counted in seconds since 1 January 2009, and converts that
 * count into a local DateTime.
 */
using System;

namespace JALBETIA.HardwareLayer.Bulk
{
    public class EMBMessage
    {
        private String msg;
        private UInt32 timestamp;

        public EMBMessage(String str, UInt32 tmp)
        {
            msg = str;
            timestamp = tmp;
        }

        public DateTime GetDateTime()
        {
            // Widening to long before multiplying keeps large UInt32 values from overflowing.
            long i = timestamp;
            // Seconds become 100-ns ticks: 60 gives 600000000 ticks, which is 2009-01-01 00:01:00.
            i *= 10000000;
            DateTime tmp = new DateTime(2009, 1, 1, 0, 0, 0);
            DateTime dt = new DateTime( tmp.Ticks + i);

            // hack: one hour offset during daylight saving time
            if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(dt))
            {
                dt = dt.AddHours(1);
            }

            return dt; 
        }

        public String getMessage()
        {
            return msg;
        }

        public uint getTimeStamp()
        {
            return timestamp;
        }

    }


}
