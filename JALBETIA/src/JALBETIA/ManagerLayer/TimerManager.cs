/*
 * Builds SET_TMR bulk entries that start or stop a timer, and hands out timer indices from a
 * shared static counter that counts down from 255.
 */
using JALBETIA.HardwareLayer.Bulk.Models;

namespace JALBETIA.ManagerLayer
{
    internal class TimerManager
    {
        private static int max = 255;

        /// <summary>
        /// The counter is decremented before it is returned, so successive calls yield 254, 253, …
        /// 0, then -1 on every later call because it stops at -1.
        /// </summary>
        public static int GetTimer()
        {
            if (max > -1)
            {
                max--;
            }

            return max;
        }

        internal static Entry getActivationEntry(int timerIndex, int delay)
        {
            // The parameters are timer index, delay and command SET_IF_IDLE (6), each cast to
            // ushort and sent as a 16-bit word.
            return new Entry(Entry.Functions.SET_TMR,
                new System.Collections.Generic.List<Parameter>
                {
                    new Parameter(ParamTypeEnum.U16Word,(ushort)timerIndex),
                    new Parameter(ParamTypeEnum.U16Word,(ushort)delay),
                    new Parameter(ParamTypeEnum.U16Word, (ushort)Commands.SET_IF_IDLE)
                });
        }

        internal static Entry getDeaktivationEntry(int timerIndex)
        {
            // Stopping a timer sends its index with both delay and command set to OFF (0);
            // getResetTimer builds an identical entry for the index it is given.
            return new Entry(Entry.Functions.SET_TMR,
                new System.Collections.Generic.List<Parameter>
                {
                    new Parameter(ParamTypeEnum.U16Word,(ushort)timerIndex),
                    new Parameter(ParamTypeEnum.U16Word,(ushort)Values.OFF),
                    new Parameter(ParamTypeEnum.U16Word, (ushort)Values.OFF)
                });
        }

        internal static Entry getResetTimer(int t2)
        {
            return new Entry(Entry.Functions.SET_TMR,
                new System.Collections.Generic.List<Parameter>
                {
                    new Parameter(ParamTypeEnum.U16Word,(ushort)t2),
                    new Parameter(ParamTypeEnum.U16Word,(ushort)Values.OFF),
                    new Parameter(ParamTypeEnum.U16Word, (ushort)Values.OFF)
                });
        }

        public enum Commands
        {
            SET = 0,
            SET_IF_IDLE = 6
        }

        public enum Values
        {
            OFF = 0
        }
    }
}
