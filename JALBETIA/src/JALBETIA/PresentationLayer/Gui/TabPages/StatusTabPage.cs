namespace JALBETIA.PresentationLayer.Gui.TabPages
{
    /// <summary>
    /// Tab of a module view with its static data and live readings, laid out as the properties tab.
    /// </summary>
    public class StatusTabPage : PropertiesTabPage
    {
        public StatusTabPage() : base("_STATUS")
        {
        }
    }
}
