/*
 * Builds the status and properties screens for a module with six relays. initializeUi fills the
 * status tab with static hardware data, a firmware update entry and live data. It then fills the
 * properties tab with one mode group and one fault-evaluation group per relay. Every input control
 * is stored in the shared mCommonValuesUiElements dictionary under its MODULE key. Each relay's
 * timed radio button has its own handler, and all of these pass the relay's timer key to
 * timedOptionChanged, which enables or disables that relay's timer input.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using JALBETIA.PresentationLayer.Gui.CustomUIElements;

namespace JALBETIA.PresentationLayer.Views.Modules.RM
{
    public class RelaisModuleView : StandardModuleView
    {
        public RelaisModuleView() : base(true, true)
        {
        }

        /// <summary>
        /// moduleId is only used for the hardware info, and liveValues only for the live data box.
        /// Because every control is registered with Dictionary.Add, running this twice on the same
        /// dictionary would throw on the first duplicate key.
        /// </summary>
        public override void initializeUi(byte moduleId, Dictionary<string, Dictionary<MODULE, object>> liveValues)
        {
            AuFlowLayoutGroupBox hwInfoBox = mStatusTabPage.getNewFlowLayoutGroupBox("_STATIC_DATA");
            addHardwareInfos(hwInfoBox, moduleId);
            addFirmwareUpdate(hwInfoBox, false);

            AuFlowLayoutGroupBox liveDataBox = mStatusTabPage.getNewFlowLayoutGroupBox("_LIVE_DATA");
            addLiveData(liveDataBox, liveValues, true);

            AuFlowLayoutGroupBox relaisoptionbox = mPropertiesTabPage.getNewFlowLayoutGroupBox("_RELAIS_MODES", 2, 900);
            // Each call registers four keys for one relay and uses the index as a label suffix, so
            // relay 1 gets "_RELAIS1", "_NONE1", "_COLLECTED1", "_TIMED1" and "_TIMER_DURATION1".
            relaisoptionbox.addControlToFlowLayout(addRelais(1, ref mCommonValuesUiElements, MODULE.RM_R1_NONE, MODULE.RM_R1_COLLECTED_SIGNAL, MODULE.RM_R1_TIMED_SIGNAL, MODULE.RM_R1_TIMER));
            relaisoptionbox.addControlToFlowLayout(addRelais(2, ref mCommonValuesUiElements, MODULE.RM_R2_NONE, MODULE.RM_R2_COLLECTED_SIGNAL, MODULE.RM_R2_TIMED_SIGNAL, MODULE.RM_R2_TIMER));
            relaisoptionbox.addControlToFlowLayout(addRelais(3, ref mCommonValuesUiElements, MODULE.RM_R3_NONE, MODULE.RM_R3_COLLECTED_SIGNAL, MODULE.RM_R3_TIMED_SIGNAL, MODULE.RM_R3_TIMER));
            relaisoptionbox.addControlToFlowLayout(addRelais(4, ref mCommonValuesUiElements, MODULE.RM_R4_NONE, MODULE.RM_R4_COLLECTED_SIGNAL, MODULE.RM_R4_TIMED_SIGNAL, MODULE.RM_R4_TIMER));
            relaisoptionbox.addControlToFlowLayout(addRelais(5, ref mCommonValuesUiElements, MODULE.RM_R5_NONE, MODULE.RM_R5_COLLECTED_SIGNAL, MODULE.RM_R5_TIMED_SIGNAL, MODULE.RM_R5_TIMER));
            relaisoptionbox.addControlToFlowLayout(addRelais(6, ref mCommonValuesUiElements, MODULE.RM_R6_NONE, MODULE.RM_R6_COLLECTED_SIGNAL, MODULE.RM_R6_TIMED_SIGNAL, MODULE.RM_R6_TIMER));

            AuFlowLayoutGroupBox relaisFaultEvalution = mPropertiesTabPage.getNewFlowLayoutGroupBox("_RELAIS_FAULT_EVALUATION", 1, 900);
            // The return value is not used, because the method already adds its group to
            // relaisFaultEvalution itself.
            getRelaisFaultEvalutationBox("_RELAIS1", MODULE.RM_R1_FAULT_EVALUATION, MODULE.RM_R1_FAULT_TARGETS, ref relaisFaultEvalution);
            getRelaisFaultEvalutationBox("_RELAIS2", MODULE.RM_R2_FAULT_EVALUATION, MODULE.RM_R2_FAULT_TARGETS, ref relaisFaultEvalution);
            getRelaisFaultEvalutationBox("_RELAIS3", MODULE.RM_R3_FAULT_EVALUATION, MODULE.RM_R3_FAULT_TARGETS, ref relaisFaultEvalution);
            getRelaisFaultEvalutationBox("_RELAIS4", MODULE.RM_R4_FAULT_EVALUATION, MODULE.RM_R4_FAULT_TARGETS, ref relaisFaultEvalution);
            getRelaisFaultEvalutationBox("_RELAIS5", MODULE.RM_R5_FAULT_EVALUATION, MODULE.RM_R5_FAULT_TARGETS, ref relaisFaultEvalution);
            getRelaisFaultEvalutationBox("_RELAIS6", MODULE.RM_R6_FAULT_EVALUATION, MODULE.RM_R6_FAULT_TARGETS, ref relaisFaultEvalution);
        }

        /// <summary>
        /// No items of this module are reported as dependent on other values.
        /// </summary>
        protected override List<MODULE> setDependentValues(StandardModuleModel model)
        {
            return new List<MODULE>();
        }

        /// <summary>
        /// Adds through the ref parameter but reads mCommonValuesUiElements directly, so the caller
        /// must pass that same field, as initializeUi does. Duplicate keys make Add throw.
        /// </summary>
        private Control addRelais(int index, ref Dictionary<MODULE, Control> commonValuesUiElements, MODULE noneOption, MODULE collectedOption, MODULE timedOption, MODULE timerOption)
        {
            AuCheckBoxGroupBox groupSettings = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_RELAIS" + index, borderColor: AuColors.ventColorLight);
            // "None" starts selected, which matches the timer input being disabled below.
            commonValuesUiElements.Add(noneOption, AuUiElementFactory.addNewRadioButton(groupSettings, "_NONE" + index, isSelected: true));
            commonValuesUiElements.Add(collectedOption, AuUiElementFactory.addNewRadioButton(groupSettings, "_COLLECTED" + index, onCollectedChanged));
            // getTimedHandler picks the handler bound to this relay's timer key. A key outside
            // RM_R1 to RM_R6_TIMED_SIGNAL gives a null handler.
            commonValuesUiElements.Add(timedOption, AuUiElementFactory.addNewRadioButton(groupSettings, "_TIMED" + index, getTimedHandler(timedOption)));
            commonValuesUiElements.Add(timerOption, AuUiElementFactory.addNewAuNumericPanel(groupSettings, "_TIMER_DURATION" + index, 255, 0, 0, "sec"));
            // The duration input stays disabled until the timed option is checked.
            mCommonValuesUiElements[timerOption].Enabled = false;
            return groupSettings;
        }

        /// <summary>
        /// Pairs the byte key of each entry with the name of every MM-type module listed under it.
        /// A key holding three modules yields three pairs with the same byte. If no MM modules
        /// exist, the list is empty.
        /// </summary>
        private List<KeyValuePair<byte, string>> getJalbeTiaNames()
        {
            List<KeyValuePair<byte, string>> jalbetias = new List<KeyValuePair<byte, string>>();
            foreach (KeyValuePair<byte, List<StandardModuleModel>> entry in ModuleManager.getInstance().getAllModsFromType(StandardModuleModel.ModuleType.MM))
            {
                foreach (StandardModuleModel mod in entry.Value)
                {
                    jalbetias.Add(new KeyValuePair<byte, string>(entry.Key, mod.name));
                }
            }
            return jalbetias;
        }

        /// <summary>
        /// Builds a new array on each call, so every relay's combo box gets its own option objects.
        /// The eight options range from no evaluation to all three collective fault kinds combined.
        /// </summary>
        private object[] getFaultEvaulationOptions()
        {
            return new object[]{
                new RelaisModule.FaultEvaluationOption(RelaisModule.RelaisOption.NONE),
                new RelaisModule.FaultEvaluationOption(RelaisModule.RelaisOption.COLLECTIVE_FAULT_DMS),
                new RelaisModule.FaultEvaluationOption(RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS),
                new RelaisModule.FaultEvaluationOption(RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_DMS),
                new RelaisModule.FaultEvaluationOption(RelaisModule.RelaisOption.COLLECTIVE_FAULT_PMS),
                new RelaisModule.FaultEvaluationOption(RelaisModule.RelaisOption.COLLECTIVE_FAULT_DMS_PMS),
                new RelaisModule.FaultEvaluationOption(RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_PMS),
                new RelaisModule.FaultEvaluationOption(RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_DMS_PMS)
            };
        }

        /// <summary>
        /// name serves as the group title and as the combo box's Name. The checkbox combo is named
        /// name + "checkcombo". Both controls are registered in mCommonValuesUiElements, one under
        /// the evaluation key and one under the targets key.
        /// </summary>
        private Control getRelaisFaultEvalutationBox(string name, MODULE fault_evaluation, MODULE targets, ref AuFlowLayoutGroupBox faultEvaluation)
        {
            AuCheckBoxGroupBox r1 = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, name, borderColor: AuColors.ventColorLight);
            faultEvaluation.addControlToFlowLayout(r1);

            Control comboBox = AuUiElementFactory.addNewComboBox(r1, "", getFaultEvaulationOptions());
            comboBox.Name = name;

            mCommonValuesUiElements.Add(fault_evaluation, comboBox);
            // The target list is read from ModuleManager when the box is built, so MM modules
            // added later do not show up here.
            Control c1 = AuUiElementFactory.addNewCheckBoxComboBox(r1, "r1FaultEvaluation", getJalbeTiaNames());
            c1.Name = name + "checkcombo";
            mCommonValuesUiElements.Add(targets, c1);

            return r1;
        }

        /// <summary>
        /// Maps each relay's timed-signal key to a handler that knows that relay's timer key. Any
        /// other key returns null.
        /// </summary>
        private EventHandler getTimedHandler(MODULE item)
        {
            switch (item)
            {
                case MODULE.RM_R1_TIMED_SIGNAL:
                    return new EventHandler(onTimedOption1Changed);
                case MODULE.RM_R2_TIMED_SIGNAL:
                    return new EventHandler(onTimedOption2Changed);
                case MODULE.RM_R3_TIMED_SIGNAL:
                    return new EventHandler(onTimedOption3Changed);
                case MODULE.RM_R4_TIMED_SIGNAL:
                    return new EventHandler(onTimedOption4Changed);
                case MODULE.RM_R5_TIMED_SIGNAL:
                    return new EventHandler(onTimedOption5Changed);
                case MODULE.RM_R6_TIMED_SIGNAL:
                    return new EventHandler(onTimedOption6Changed);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Selecting the collected option needs no UI change.
        /// </summary>
        private void onCollectedChanged(object sender, EventArgs e) { }

        private void onTimedOption1Changed(object sender, EventArgs e)
        {
            timedOptionChanged(MODULE.RM_R1_TIMER, sender);
        }

        private void onTimedOption2Changed(object sender, EventArgs e)
        {
            timedOptionChanged(MODULE.RM_R2_TIMER, sender);
        }

        private void onTimedOption3Changed(object sender, EventArgs e)
        {
            timedOptionChanged(MODULE.RM_R3_TIMER, sender);
        }

        private void onTimedOption4Changed(object sender, EventArgs e)
        {
            timedOptionChanged(MODULE.RM_R4_TIMER, sender);
        }

        private void onTimedOption5Changed(object sender, EventArgs e)
        {
            timedOptionChanged(MODULE.RM_R5_TIMER, sender);
        }

        private void onTimedOption6Changed(object sender, EventArgs e)
        {
            timedOptionChanged(MODULE.RM_R6_TIMER, sender);
        }

        /// <summary>
        /// Syncs one relay's duration input with the Checked state of the timed radio button that
        /// raised the event. When the button is checked, the input is enabled and a zero duration
        /// becomes 1. When it is unchecked, the input is disabled and reset to 0. For example,
        /// checking with value 0 gives 1, checking with value 5 keeps 5, and unchecking gives 0.
        /// </summary>
        private void timedOptionChanged(MODULE item, object sender)
        {
            RadioButton timed = sender as RadioButton;
            // Does nothing if the sender is not a RadioButton or the timer key was never
            // registered.
            if (timed != null && mCommonValuesUiElements.ContainsKey(item))
            {
                // The as-cast means that a stored control of another type is silently ignored.
                AuNumericInput uiElement = mCommonValuesUiElements[item] as AuNumericInput;
                if (uiElement != null)
                {
                    uiElement.Enabled = timed.Checked;
                    if (timed.Checked)
                    {
                        // A selected timed mode is never left with a zero duration. If the value
                        // is already nonzero, the user's choice is kept.
                        if (uiElement.value == 0)
                        {
                            uiElement.value = 1;
                        }
                    }
                    else
                    {
                        // Clearing the value to 0 matches the state of a relay that is not timed.
                        uiElement.value = 0;
                    }
                }
            }
        }
    }
}
