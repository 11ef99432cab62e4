namespace JALBETIA.PresentationLayer.CustomUiElements
{
    /// <summary>
    /// Control that takes the interface events raised by its child controls.
    /// </summary>
    public interface IAuControlEventHandler
    {
        void eventHappend(AuEvents.UiEvents eventType, object sender);
    }
}
