/*
 * Builds the TipTronic module's settings screen. The status tab gets hardware, firmware and live
 * data. The properties tab gets a general section with the expected window count and power
 * management time, plus four identical ventilation switch groups, each holding a deadman/sustain
 * combo box and open and close checkboxes. All four combo handlers delegate to
 * setVentilationSwitchesValues with their own pair of MODULE keys, and that method relabels that
 * group's checkboxes to match the chosen mode. Every control is registered in
 * mCommonValuesUiElements, the shared lookup the relabelling reads back from.
 */
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.Resources.Languages;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Views.Modules.TTM
{
    class TipTronicModuleView : StandardModuleView
    {
        public TipTronicModuleView() : base(true, true)
        {
        }

        /// <summary>
        /// Builds the status tab, then the general and vent sections; the four switch groups are
        /// added to the vent layout in order one to four.
        /// </summary>
        public override void initializeUi(byte moduleId, Dictionary<string, Dictionary<MODULE, object>> liveValues)
        {
            //add first or static tab elements
            AuFlowLayoutGroupBox flowLayoutStatusPage = mStatusTabPage.getNewFlowLayoutGroupBox("_STATIC_DATA");

            this.addHardwareInfos(flowLayoutStatusPage, moduleId);
            addFirmwareUpdate(flowLayoutStatusPage, false);

            //add second or live data tab elements
            AuFlowLayoutGroupBox flowLayoutLiveData = mStatusTabPage.getNewFlowLayoutGroupBox("_LIVE_DATA");
            addLiveData(flowLayoutLiveData, liveValues, false);

            // add third or controll properties elements
            AuFlowLayoutGroupBox flowLayout = mPropertiesTabPage.getNewFlowLayoutGroupBox("_GENERAL", 2, 900);

            var windowCount = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_EXPECTED_WINDOW_COUNT", AuColors.ventColorLight);
            mCommonValuesUiElements.Add(MODULE.TTM_EXPECTED_WINDOW_COUNT, AuUiElementFactory.addNewAuNumericPanel(windowCount, "", 30, 0, 0, ""));
            flowLayout.addControlToFlowLayout(windowCount);

            var powerManagement = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_TORREDEX_POWER_MANAGEMENT", AuColors.ventColorLight);
            mCommonValuesUiElements.Add(MODULE.TTM_POWER_MANAGEMENT, AuUiElementFactory.addNewAuNumericPanel(powerManagement, "", 25, 0, 0, "sec."));
            flowLayout.addControlToFlowLayout(powerManagement);

            AuFlowLayoutGroupBox flowLayoutVent = mPropertiesTabPage.getNewFlowLayoutGroupBox("_VENT", 2, 900);

            //ventilation switch one values
            var switch1 = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_SWITCH_ONE", AuColors.ventColorLight);
            // Item order matters: index 0 is _DEADMAN and index 1 is _SUSTAIN, and
            // setVentilationSwitchesValues treats index 0 as deadman.
            mCommonValuesUiElements.Add(MODULE.TTM_VENTILATION_SWITCHE_ONE_BEHAVIOR, AuUiElementFactory.addNewComboBox(switch1, "_VENT_MODE", new Object[]
            {
                strings._DEADMAN, strings._SUSTAIN
            }, onVentilationSwitchesOneBehaviorSelectedIndexChanged));

            // The open and close checkboxes must be registered before this combo's handler first
            // runs, because the handler looks them up by key without checking.
            mCommonValuesUiElements.Add(MODULE.TTM_SWITCH_ONE_SELFSUSTAIN_DEADMAN_OPEN, AuUiElementFactory.addNewCheckBox(switch1, "_OPEN"));
            mCommonValuesUiElements.Add(MODULE.TTM_SWITCH_ONE_SELFSUSTAIN_DEADMAN_CLOSE, AuUiElementFactory.addNewCheckBox(switch1, "_CLOSE"));

            flowLayoutVent.addControlToFlowLayout(switch1);

            //ventilation switch two values
            var switch2 = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_SWITCH_TWO", AuColors.ventColorLight);
            // Same layout as switch one, tied to the TWO keys; the handler passed here must name
            // the same keys as the checkboxes added just below, or the wrong group gets
            // relabelled.
            mCommonValuesUiElements.Add(MODULE.TTM_VENTILATION_SWITCHE_TWO_BEHAVIOR, AuUiElementFactory.addNewComboBox(switch2, "_VENT_MODE", new Object[]
            {
                strings._DEADMAN, strings._SUSTAIN
            }, onVentilationSwitchesTwoBehaviorSelectedIndexChanged));

            mCommonValuesUiElements.Add(MODULE.TTM_SWITCH_TWO_SELFSUSTAIN_DEADMAN_OPEN, AuUiElementFactory.addNewCheckBox(switch2, "_OPEN"));
            mCommonValuesUiElements.Add(MODULE.TTM_SWITCH_TWO_SELFSUSTAIN_DEADMAN_CLOSE, AuUiElementFactory.addNewCheckBox(switch2, "_CLOSE"));

            flowLayoutVent.addControlToFlowLayout(switch2);

            //ventilation switch three values
            var switch3 = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_SWITCH_THREE", AuColors.ventColorLight);
            // Switch three repeats the pattern, and its handler passes the THREE checkbox keys
            // registered below.
            mCommonValuesUiElements.Add(MODULE.TTM_VENTILATION_SWITCHE_THREE_BEHAVIOR, AuUiElementFactory.addNewComboBox(switch3, "_VENT_MODE", new Object[]
            {
                strings._DEADMAN, strings._SUSTAIN
            }, onVentilationSwitchesThreeBehaviorSelectedIndexChanged));

            mCommonValuesUiElements.Add(MODULE.TTM_SWITCH_THREE_SELFSUSTAIN_DEADMAN_OPEN, AuUiElementFactory.addNewCheckBox(switch3, "_OPEN"));
            mCommonValuesUiElements.Add(MODULE.TTM_SWITCH_THREE_SELFSUSTAIN_DEADMAN_CLOSE, AuUiElementFactory.addNewCheckBox(switch3, "_CLOSE"));

            flowLayoutVent.addControlToFlowLayout(switch3);

            //ventilation switch four values
            var switch4 = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_SWITCH_FOUR", AuColors.ventColorLight);
            // Switch four repeats the pattern with the FOUR keys.
            mCommonValuesUiElements.Add(MODULE.TTM_VENTILATION_SWITCHE_FOUR_BEHAVIOR, AuUiElementFactory.addNewComboBox(switch4, "_VENT_MODE", new Object[]
            {
                strings._DEADMAN, strings._SUSTAIN
            }, onVentilationSwitchesFourBehaviorSelectedIndexChanged));

            mCommonValuesUiElements.Add(MODULE.TTM_SWITCH_FOUR_SELFSUSTAIN_DEADMAN_OPEN, AuUiElementFactory.addNewCheckBox(switch4, "_OPEN"));
            mCommonValuesUiElements.Add(MODULE.TTM_SWITCH_FOUR_SELFSUSTAIN_DEADMAN_CLOSE, AuUiElementFactory.addNewCheckBox(switch4, "_CLOSE"));

            flowLayoutVent.addControlToFlowLayout(switch4);
        }

        /// <summary>
        /// Always returns a new empty list and ignores the model.
        /// </summary>
        protected override List<MODULE> setDependentValues(StandardModuleModel model)
        {
            return new List<MODULE>();
        }
        
        //Vent switch four
        private void onVentilationSwitchesFourBehaviorSelectedIndexChanged(object sender, EventArgs e)
        {
            // The four handlers differ only in the pair of checkbox keys they pass, and that pair
            // is what ties a switch's combo box to its own checkboxes.
            setVentilationSwitchesValues(sender, MODULE.TTM_SWITCH_FOUR_SELFSUSTAIN_DEADMAN_OPEN, MODULE.TTM_SWITCH_FOUR_SELFSUSTAIN_DEADMAN_CLOSE);
        }

        //Vent switch one
        private void onVentilationSwitchesOneBehaviorSelectedIndexChanged(object sender, EventArgs e)
        {
            setVentilationSwitchesValues(sender, MODULE.TTM_SWITCH_ONE_SELFSUSTAIN_DEADMAN_OPEN, MODULE.TTM_SWITCH_ONE_SELFSUSTAIN_DEADMAN_CLOSE);
        }

        //Vent switch three
        private void onVentilationSwitchesThreeBehaviorSelectedIndexChanged(object sender, EventArgs e)
        {
            setVentilationSwitchesValues(sender, MODULE.TTM_SWITCH_THREE_SELFSUSTAIN_DEADMAN_OPEN, MODULE.TTM_SWITCH_THREE_SELFSUSTAIN_DEADMAN_CLOSE);
        }

        //Vent switch two
        private void onVentilationSwitchesTwoBehaviorSelectedIndexChanged(object sender, EventArgs e)
        {
            setVentilationSwitchesValues(sender, MODULE.TTM_SWITCH_TWO_SELFSUSTAIN_DEADMAN_OPEN, MODULE.TTM_SWITCH_TWO_SELFSUSTAIN_DEADMAN_CLOSE);
        }

        /// <summary>
        /// Relabels one switch group's open and close checkboxes from the combo box that raised the
        /// event; a sender that is not a ComboBox is ignored.
        /// </summary>
        private void setVentilationSwitchesValues(object sender, MODULE open, MODULE close)
        {
            ComboBox com = sender as ComboBox;
            if (com != null)
            {
                // Only index 0 (_DEADMAN) gives the plain labels; index 1 (_SUSTAIN) and -1, when
                // nothing is selected, both fall through to the start/stop labels.
                if (com.SelectedIndex == 0)
                {
                    // Only the captions change here; the checked state of both checkboxes is left
                    // as it was.
                    mCommonValuesUiElements[open].Text = strings._OPEN;
                    mCommonValuesUiElements[close].Text = strings._CLOSE;
                }
                else
                {
                    // Example: choosing _SUSTAIN on switch three sets
                    // TTM_SWITCH_THREE_SELFSUSTAIN_DEADMAN_OPEN to _START_STOP_OPEN and the CLOSE
                    // key to _START_STOP_CLOSE.
                    mCommonValuesUiElements[open].Text = strings._START_STOP_OPEN;
                    mCommonValuesUiElements[close].Text = strings._START_STOP_CLOSE;
                }
            }
        }
    }
}
