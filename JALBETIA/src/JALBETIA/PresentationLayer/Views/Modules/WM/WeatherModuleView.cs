/*
 * Builds the weather module's settings screen. The status tab gets hardware, firmware and weather
 * live data. The properties tab gets groups for sensors, wind speed thresholds and delay values.
 * The wind and rain sensor checkboxes each switch their own mode combo box on and off. The wind
 * direction indicator checkbox clears both sensor checkboxes and locks them while it is ticked.
 * All three checkboxes share onWindDirectionIndicatorChanged, which tells them apart by comparing
 * the sender with the controls stored in mCommonValuesUiElements.
 */
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Gui;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using JALBETIA.ManagerLayer.Models.Modules;

namespace JALBETIA.PresentationLayer.Views.Modules.WM
{
    public class WeatherModuleView : StandardModuleView
    {
        public WeatherModuleView() : base(true, true)
        {
        }

        public override void initializeUi(byte moduleId, Dictionary<string, Dictionary<MODULE, Object>> liveValues)
        {
            // first tabpage what to display
            AuFlowLayoutGroupBox flowLayoutStatusPage = mStatusTabPage.getNewFlowLayoutGroupBox("_STATIC_DATA");

            this.addHardwareInfos(flowLayoutStatusPage, moduleId);
            addFirmwareUpdate(flowLayoutStatusPage, false);

            AuFlowLayoutGroupBox flowLayoutLiveData = mStatusTabPage.getNewFlowLayoutGroupBox("_LIVE_DATA");

            // Live data here goes through addLiveDataWeather rather than the addLiveData call the
            // other module views use.
            addLiveDataWeather(flowLayoutLiveData, liveValues);

            // second tabpage which values can be changed
            AuFlowLayoutGroupBox flowLayout = mPropertiesTabPage.getNewFlowLayoutGroupBox("_GENERAL", 2, 900);

            var sensorGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_SENSORS", AuColors.ventColorLight);

            mCommonValuesUiElements.Add(MODULE.WM_WIND_SENSOR_ACTIVE, AuUiElementFactory.addNewCheckBox(sensorGroupBox, "_WIND_SENSOR_ACTIVE", onWindDirectionIndicatorChanged));
            mCommonValuesUiElements.Add(MODULE.WM_WIND_SENSOR_MODE, AuUiElementFactory.addNewComboBox(sensorGroupBox, new string[] { "_SWITCH_CONTACT_CLOSER", "_PULSE_MEASUREMENT" }, "windSensorActive"));
            // The mode combo starts disabled; within this view only the wind sensor checkbox's
            // handler enables it.
            mCommonValuesUiElements[MODULE.WM_WIND_SENSOR_MODE].Enabled = false;

            mCommonValuesUiElements.Add(MODULE.WM_RAIN_SENSOR_ACTIVE, AuUiElementFactory.addNewCheckBox(sensorGroupBox, "_RAIN_SENSOR_ACTIVE", onWindDirectionIndicatorChanged));
            mCommonValuesUiElements.Add(MODULE.WM_RAIN_SENSOR_MODE, AuUiElementFactory.addNewComboBox(sensorGroupBox, new string[] { "_SUPPLIED_ON_BATTERY", "_NOT_SUPPLIED_ON_BATTERY" }, "rainSensorActive"));
            // The rain mode combo likewise starts disabled until its sensor checkbox is ticked.
            mCommonValuesUiElements[MODULE.WM_RAIN_SENSOR_MODE].Enabled = false;

            // The indicator shares the sensors' handler, which branches on which of the three
            // checkboxes sent the event.
            mCommonValuesUiElements.Add(MODULE.WM_USE_WIND_DIRECTION_INDICATOR, AuUiElementFactory.addNewCheckBox(sensorGroupBox, "_WIND_DIRECTION_INDICATOR", onWindDirectionIndicatorChanged));

            flowLayout.addControlToFlowLayout(sensorGroupBox);

            var windSpeed = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_WIND_SPEED", AuColors.ventColorLight);

            mCommonValuesUiElements.Add(MODULE.WM_HIGH_THRESHOLD, AuUiElementFactory.addNewAuNumericPanel(windSpeed, "_HIGH_THRESHOLD", 20, 0.2M, 1, "m/s"));
            mCommonValuesUiElements.Add(MODULE.WM_MIDDLE_THRESHOLD, AuUiElementFactory.addNewAuNumericPanel(windSpeed, "_MEAN_THRESHOLD", 19.9M, 0.1M, 1, "m/s"));
            mCommonValuesUiElements.Add(MODULE.WM_LOWER_THRESHOLD, AuUiElementFactory.addNewAuNumericPanel(windSpeed, "_LOW_THRESHOLD", 19.8M, 0M, 1, "m/s"));
            // Index 0 is the low threshold, 1 the mean and 2 the high one, following the combo's
            // item order.
            mCommonValuesUiElements.Add(MODULE.WM_THRESHOLD_SELECTED, AuUiElementFactory.addNewComboBox(windSpeed, new string[] { "_LOW_THRESHOLD", "_MEAN_THRESHOLD", "_HIGH_THRESHOLD" }, "thresholdSelection"));
            flowLayout.addControlToFlowLayout(windSpeed);

            var delayValues = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_DELAY_VALUES", AuColors.ventColorLight);

            mCommonValuesUiElements.Add(MODULE.WM_SWITCH_ON_DELAY, AuUiElementFactory.addNewAuNumericPanel(delayValues, "_WIND_SWITCH_OFF_DELAY", 100, 0, 0, "s"));
            mCommonValuesUiElements.Add(MODULE.WM_SWITCH_OFF_DELAY, AuUiElementFactory.addNewAuNumericPanel(delayValues, "_WIND_SWITCH_ON_DELAY", 5000, 0, 0, "s"));

            flowLayout.addControlToFlowLayout(delayValues);
        }

        protected override List<MODULE> setDependentValues(StandardModuleModel model)
        {
            return new List<MODULE>();
        }

        /// <summary>
        /// The lookups and casts here are unchecked, so all five sensor keys must be registered and
        /// the three checkbox entries must be CheckBoxes. A sender that matches none of the three
        /// is ignored.
        /// </summary>
        private void onWindDirectionIndicatorChanged(object sender, EventArgs e)
        {
            if(sender == mCommonValuesUiElements[MODULE.WM_WIND_SENSOR_ACTIVE])
            {
                // Ticking _WIND_SENSOR_ACTIVE enables WM_WIND_SENSOR_MODE, and unticking disables
                // it again; the rain branch below works the same way.
                mCommonValuesUiElements[MODULE.WM_WIND_SENSOR_MODE].Enabled = ((CheckBox) sender).Checked;
            } else if(sender == mCommonValuesUiElements[MODULE.WM_RAIN_SENSOR_ACTIVE])
            {
                mCommonValuesUiElements[MODULE.WM_RAIN_SENSOR_MODE].Enabled = ((CheckBox) sender).Checked;
            } else if(sender == mCommonValuesUiElements[MODULE.WM_USE_WIND_DIRECTION_INDICATOR])
            {
                ((CheckBox) mCommonValuesUiElements[MODULE.WM_WIND_SENSOR_ACTIVE]).Checked = false;
                // Both sensor boxes are cleared whatever the indicator's new state. With the
                // indicator ticked they are also disabled; unticking it re-enables them, but they
                // stay unticked.
                mCommonValuesUiElements[MODULE.WM_WIND_SENSOR_ACTIVE].Enabled = !((CheckBox) sender).Checked;

                ((CheckBox) mCommonValuesUiElements[MODULE.WM_RAIN_SENSOR_ACTIVE]).Checked = false;
                mCommonValuesUiElements[MODULE.WM_RAIN_SENSOR_ACTIVE].Enabled = !((CheckBox) sender).Checked;
            }
        }
    }
}
