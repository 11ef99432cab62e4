namespace JALBETIA.PresentationLayer.Gui
{
    /// <summary>
    /// Receiver of events of the main window.
    /// </summary>
    public interface IConfigurationViewEventReceiver
    {
    }
}
