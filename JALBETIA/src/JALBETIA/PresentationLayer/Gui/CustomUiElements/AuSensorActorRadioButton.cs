using System;
using System.Windows.Forms;
using JALBETIALIB.Konfig;

namespace JALBETIA.PresentationLayer.Gui.CustomUiElements
{
    /// <summary>
    /// Radio button for a sensor or actor of which only one of its container may be chosen.
    /// </summary>
    public class AuSensorActorRadioButton : RadioButton
    {
        private IAuSensorActor mSensorActor;

        public AuSensorActorRadioButton(IAuSensorActor sensorActor)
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
    }
}
