using JALBETIA.HardwareLayer;

namespace JALBETIA
{
    /// <summary>
    /// Receives the events of the user interface, the hardware layer and the device listeners.
    /// </summary>
    public interface IAuEventsReceiver
    {
        void uiEventHappened(AuEvents.UiEvents auEvent, object value);

        void hardwareEventHappened(AuEvents.HardwareEvents auEvent, string message = "", bool value = false);

        void hardwareListenerEventHappened(AuEvents.HardwareEvents auEvent, TorteDexListener sender);
    }
}
