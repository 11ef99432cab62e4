using System.Collections.Generic;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    /// <summary>
    /// Restore button of the backup dialog: it keeps the configuration of one unit and the whole
    /// loaded set of configurations.
    /// </summary>
    public class ConfigButton : Button
    {
        private HardwareLayer.Configuration mConfiguration;
        private Dictionary<byte, HardwareLayer.Configuration> mConfigurations;

        public HardwareLayer.Configuration configuration
        {
            get { return mConfiguration; }
            set { mConfiguration = value; }
        }

        public Dictionary<byte, HardwareLayer.Configuration> configurations
        {
            get { return mConfigurations; }
            set { mConfigurations = value; }
        }
    }
}
