using System;
using System.Windows.Forms;
using JALBETIALIB.Konfig;

namespace JALBETIA.PresentationLayer.Gui.CustomUiElements
{
    /// <summary>
    /// Check box for one sensor or actor of an event group. Its text is the sensor's name with
    /// the number of groups that use it.
    /// </summary>
    public class AuCheckBox : CheckBox
    {
        private IAuSensorActor mSensorActor;

        public AuCheckBox(IAuSensorActor sensorActor)
        {
            mSensorActor = sensorActor;
            Text = mSensorActor.getName();
        }

        public IAuSensorActor sensorActor
        {
            get { return mSensorActor; }
        }

        public void addMonitoringHandler(EventHandler handler)
        {
            CheckedChanged += handler;
        }

        /// <summary>
        /// Reads the name again, so a changed usage count is shown.
        /// </summary>
        public void rename()
        {
            Text = mSensorActor.getName();
        }
    }
}
