/*
 * Builds the power module's settings screen. The status tab gets hardware data, firmware update
 * and live values. The properties tab gets a battery section with two surveillance radio groups
 * and a general box for PME count, battery type and power fail delay. Each editable control is
 * registered in mCommonValuesUiElements under its MODULE key, and that lookup is how the event
 * handler later finds the delay input. Choosing a power surveillance mode drives the delay input:
 * the allow-vent modes zero and disable it, and the other modes enable it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.PresentationLayer.CustomUiElements;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;

namespace JALBETIA.PresentationLayer.Views.Modules.PM
{
    public class PowerModuleView : StandardModuleView
    {
        public PowerModuleView() : base(true, true)
        {
        }

        /// <summary>
        /// Fills the status tab first, then the properties tab; the three groups are added to the
        /// battery flow layout in the order they are created.
        /// </summary>
        public override void initializeUi(byte moduleId, Dictionary<string, Dictionary<MODULE, Object>> liveValues)
        {
            //add first or static tab elements
            AuFlowLayoutGroupBox flowLayoutStatusPage = mStatusTabPage.getNewFlowLayoutGroupBox("_STATIC_DATA");

            this.addHardwareInfos(flowLayoutStatusPage, moduleId);
            addFirmwareUpdate(flowLayoutStatusPage, true);

            //add second or live data tab elements
            AuFlowLayoutGroupBox flowLayoutLiveData = mStatusTabPage.getNewFlowLayoutGroupBox("_LIVE_DATA");
            addLiveData(flowLayoutLiveData, liveValues, false);

            // add third or controll properties elements
            AuFlowLayoutGroupBox flowLayout = mPropertiesTabPage.getNewFlowLayoutGroupBox("_BATTERY", 2, 900);

            //add power surveillance radio button container
            AuRadioButtonsContainer powerSurveillanceContainer = AuUiElementFactory.getNewRadioButtonsContainer("_POWER_SURVEILLANCE", 1, AuColors.ventColorLight, 410);
            // Every power surveillance button shares onPowerSurveillanceSet, which reads the
            // button's id back as a Surveillance value to decide whether the delay input applies.
            AuUiElementFactory.addNewIdRadioButton(powerSurveillanceContainer, "_POWER_SAVING_MODE", (byte) Surveillance.POWER_SAVING_MODE, onPowerSurveillanceSet);
            AuUiElementFactory.addNewIdRadioButton(powerSurveillanceContainer, "_OPEN_WINDOWS", (byte) Surveillance.OPEN_WINDOWS, onPowerSurveillanceSet);
            AuUiElementFactory.addNewIdRadioButton(powerSurveillanceContainer, "_CLOSE_WINDOWS", (byte) Surveillance.CLOSE_WINDOWS, onPowerSurveillanceSet);
            AuUiElementFactory.addNewIdRadioButton(powerSurveillanceContainer, "_ALLOW_VENT", (byte) Surveillance.ALLOW_VENT, onPowerSurveillanceSet);
            AuUiElementFactory.addNewIdRadioButton(powerSurveillanceContainer, "_ALLOW_VENT_OPEN", (byte) Surveillance.ALLOW_VENT_OPEN, onPowerSurveillanceSet);
            AuUiElementFactory.addNewIdRadioButton(powerSurveillanceContainer, "_ALLOW_VENT_CLOSE", (byte) Surveillance.ALLOW_VENT_CLOSE, onPowerSurveillanceSet);

            // The whole container, not the single buttons, is stored under PM_POWER_SURVEILLANCE,
            // so one entry stands for the group.
            mCommonValuesUiElements.Add(MODULE.PM_POWER_SURVEILLANCE, powerSurveillanceContainer);

            flowLayout.addControlToFlowLayout(powerSurveillanceContainer);

            //add akku surveillance radio button container
            AuRadioButtonsContainer akkuSurveillanceContainer = AuUiElementFactory.getNewRadioButtonsContainer("_AKKU_SURVEILLANCE", 1, AuColors.ventColorLight, 410);
            // The akku buttons get no change handler, so picking an akku mode never touches the
            // delay input; the first button is passed null and true.
            AuUiElementFactory.addNewIdRadioButton(akkuSurveillanceContainer, "_OFF", (byte) Surveillance.OFF, null, true);
            AuUiElementFactory.addNewIdRadioButton(akkuSurveillanceContainer, "_SHOW_FAILURE", (byte) Surveillance.SHOW_FAILURE);
            AuUiElementFactory.addNewIdRadioButton(akkuSurveillanceContainer, "_SHOW_FAILURE_AND_CLOSE_WINDOWS", (byte) Surveillance.SHOW_FAILURE_AND_CLOSE_WINDOWS);
            AuUiElementFactory.addNewIdRadioButton(akkuSurveillanceContainer, "_SHOW_FAILURE_AND_OPEN_WINDOWS", (byte) Surveillance.SHOW_FAILURE_AND_OPEN_WINDOWS);

            mCommonValuesUiElements.Add(MODULE.PM_AKKU_SURVEILLANCE, akkuSurveillanceContainer);

            flowLayout.addControlToFlowLayout(akkuSurveillanceContainer);

            //add general battery values
            AuCheckBoxGroupBox groupBoxVent = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_BATTERY_GENERAL", AuColors.ventColorLight);

            mCommonValuesUiElements.Add(MODULE.PM_PME_COUNT, AuUiElementFactory.addNewComboBox(groupBoxVent, "_PME_COUNT", new Object[] { "0", "1", "2" }));

            // Akku entries are copied into an object list so the combo box gets them as an
            // Object[], in the order getAllAkkus yields them.
            List<Object> akkuList = new List<Object>();

            foreach (Akku a in Akku.getAllAkkus())
                akkuList.Add(a);

            mCommonValuesUiElements.Add(MODULE.PM_BATTERY_TYPE, AuUiElementFactory.addNewComboBox(groupBoxVent, "_BATTERY_TYPE", akkuList.ToArray()));

            // The delay input is registered last, after the radio buttons whose handler uses it,
            // which is why onPowerSurveillanceSet checks for its key before reading it.
            mCommonValuesUiElements.Add(MODULE.PM_POWER_FAIL_DELAY_TIME, AuUiElementFactory.addNewAuNumericPanel(groupBoxVent, "_POWER_FAIL_DELAY_TIME", 300, 0, 0, "s"));

            flowLayout.addControlToFlowLayout(groupBoxVent);
        }

        protected override List<MODULE> setDependentValues(StandardModuleModel model)
        {
            return new List<MODULE>();
        }

        /// <summary>
        /// Enables or clears the power fail delay to match the chosen power surveillance mode. It
        /// does nothing if the sender is not an AuIdRadioButton, if the delay key is not yet
        /// registered, or if the stored element is not an AuNumericInput.
        /// </summary>
        private void onPowerSurveillanceSet(Object sender, EventArgs e)
        {
            AuIdRadioButton rb = sender as AuIdRadioButton;

            if (rb != null && mCommonValuesUiElements.ContainsKey(MODULE.PM_POWER_FAIL_DELAY_TIME))
            {
                AuNumericInput ni = mCommonValuesUiElements[MODULE.PM_POWER_FAIL_DELAY_TIME] as AuNumericInput;

                if (ni != null)
                {
                    // Example: picking _ALLOW_VENT_OPEN gives id ALLOW_VENT_OPEN, so the delay is
                    // set to 0 and disabled. Switching back to _OPEN_WINDOWS enables it again but
                    // keeps the 0 until the user changes it.
                    switch ((Surveillance) rb.id)
                    {
                        case Surveillance.SHOW_FAILURE_AND_OPEN_WINDOWS:
                        case Surveillance.SHOW_FAILURE_AND_CLOSE_WINDOWS:
                        case Surveillance.POWER_SAVING_MODE:
                        case Surveillance.OPEN_WINDOWS:
                        case Surveillance.CLOSE_WINDOWS:
                            ni.Enabled = true;
                            break;

                        case Surveillance.ALLOW_VENT:
                        case Surveillance.ALLOW_VENT_OPEN:
                        case Surveillance.ALLOW_VENT_CLOSE:
                            // The value is zeroed before the input is disabled, so a disabled
                            // delay never keeps the last number entered.
                            ni.value = 0;
                            ni.Enabled = false;
                            break;

                        // Any other id leaves the delay as it is.
                        default:
                            break;
                    }
                }

            }
        }
    }
}
