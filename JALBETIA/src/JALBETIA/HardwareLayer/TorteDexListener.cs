/*
 * Base for control-unit search listeners: registerFoundDevice stores a found device and announces
 * it to the receiver, which then takes it once through device. isSearching depends on
 * mListeningThread, which this base never creates.
 */
using System.Threading;

namespace JALBETIA.HardwareLayer
{
    public abstract class TorteDexListener
    {
        protected IAuDevice mDevice;
        protected IAuEventsReceiver mHardwareEventReceiver;
        protected Thread mListeningThread;

        protected TorteDexListener(IAuEventsReceiver receiver)
        {
            mHardwareEventReceiver = receiver;
        }

        /// <summary>
        /// Reading consumes the device: it returns it and clears the field, so later reads give
        /// null until another registration.
        /// </summary>
        public IAuDevice device
        {
            get
            {
                IAuDevice dev = mDevice;
                mDevice = null;
                return dev;
            }
        }

        public bool isSearching()
            => mListeningThread != null && mListeningThread.IsAlive;

        public void registerFoundDevice(IAuDevice device)
        {
            mDevice = device;
            // The device is stored before the notification so the receiver can fetch it while
            // handling the event.
            mHardwareEventReceiver.hardwareListenerEventHappened(AuEvents.HardwareEvents.CONTROL_UNIT_FOUND, this);
        }

        public virtual void start()
        {
        }

        /// <summary>
        /// Drops the receiver and any pending device before aborting the thread.
        /// </summary>
        public void stop()
        {
            mHardwareEventReceiver = null;
            mDevice = null;
            mListeningThread?.Abort();
        }
    }
}
