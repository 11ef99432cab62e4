/*
 * Searches for the control unit on a background thread by repeatedly trying to open a
 * BulkConnection. Any exception means another try after 500 ms. The first success stores the
 * connection in mDevice and reports CONTROL_UNIT_FOUND to the receiver. The search begins as soon
 * as the listener is constructed.
 */
using System;
using System.Threading;
using System.Security.Cryptography;



namespace JALBETIA.HardwareLayer.Bulk
{
    public class BulkDeviceListener : TorteDexListener
    {
        public BulkDeviceListener(IAuEventsReceiver receiver)
            : base(receiver)
        {
            start();
        }

        public override void start()
        {
            // A new search thread is created only when isSearching() returns false.
            if (!isSearching())
            {
                // creates new thread which looks for the control unit
                mListeningThread = new Thread(delegate()
                {
                    bool isRunning = true;

                    while (isRunning)
                    {
                        try
                        {
                            mDevice = new BulkConnection(mHardwareEventReceiver);
                            mHardwareEventReceiver.hardwareListenerEventHappened(AuEvents.HardwareEvents.CONTROL_UNIT_FOUND, this);
                            isRunning = false;
                        }
                        catch (Exception)
                        {
                            // Any failure leads to another try, not only a missing device. The
                            // loop has no limit, so the thread runs until a connection opens.
                            Thread.Sleep(500); // wait for 500 ms
                        }
                    }
                });

                // start new thread
                mListeningThread.Start();
            }
        }

        internal static BulkConnection getBulkConnection(IAuEventsReceiver receiver = null)
        {
            return new BulkConnection(receiver);
        }


    }

}
