/*
 * Builds the configuration screens for an intelligent drive module, with hardware, firmware and
 * live data on the status page and the general and vent settings on the properties page. Each
 * editable control is stored in mCommonValuesUiElements under its MODULE key, the same dictionary
 * that setDependentValues and the event handlers read. Combo box choices are built from the RM6
 * modules that ModuleManager reports while initializeUi runs. Checkbox handlers set whether
 * dependent inputs are enabled and what values they hold, and setDependentValues restores the
 * analog-input checkbox from the model.
 */
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using static JALBETIA.ManagerLayer.Models.Modules.DriveModule;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.PresentationLayer.Gui.CustomUIElements;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Views.Modules.DM_DMX_IDM
{
    internal class IntelligentDriveModuleView : StandardModuleView
    {
        public IntelligentDriveModuleView() : base(true, true)
        {
            
        }
        /// <summary>
        /// Each MODULE key is registered here with Dictionary.Add, which throws ArgumentException
        /// for a key that is already present, so each key can be added only once per view instance.
        /// </summary>
        public override void initializeUi(byte moduleId, Dictionary<string, Dictionary<MODULE, object>> liveValues)
        {
            //status
            AuFlowLayoutGroupBox statusTab = mStatusTabPage.getNewFlowLayoutGroupBox("_STATIC_DATA");
            // Bestellnummer Hardware + Firmware:
            addHardwareInfos(statusTab, moduleId);
            //firmware update
            addFirmwareUpdate(statusTab, false);
            //STATUS DATA
            AuFlowLayoutGroupBox liveTab = mStatusTabPage.getNewFlowLayoutGroupBox("_LIVE_DATA");
            addLiveData(liveTab, liveValues, false);



            //general
            AuFlowLayoutGroupBox generalTab = mPropertiesTabPage.getNewFlowLayoutGroupBox("_GENERAL", 2, 900);

            AuCheckBoxGroupBox strokeEvaluationGroup = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_STROKE_EVALUATION", AuColors.ventColorLight);
            mCommonValuesUiElements.Add(MODULE.IDM_STROKE_EVALUATION_PERCENT_1,
                AuUiElementFactory.addNewAuNumericPanel(
                            strokeEvaluationGroup,
                            "_STROKE1", 100, 0, 0, "%"));
            // Each combo box calls getStrokeEvaluationReactionValues itself, so it gets its own
            // array: NONE, then one entry for each RM6 relay contact.
            mCommonValuesUiElements.Add(MODULE.IDM_STROKE_EVALUATION_REACTION_1,
                AuUiElementFactory.addNewComboBox(
                            strokeEvaluationGroup,
                            "_REACTION1",
                            getStrokeEvaluationReactionValues()));
            // An empty Panel is placed between the first and second stroke/reaction pairs.
            strokeEvaluationGroup.addControl(new Panel(), true, true);
            mCommonValuesUiElements.Add(MODULE.IDM_STROKE_EVALUATION_PERCENT_2,
                AuUiElementFactory.addNewAuNumericPanel(
                            strokeEvaluationGroup,
                            "_STROKE2", 100, 0, 0, "%"));
            mCommonValuesUiElements.Add(MODULE.IDM_STROKE_EVALUATION_REACTION_2,
                AuUiElementFactory.addNewComboBox(
                            strokeEvaluationGroup,
                            "_REACTION2",
                            getStrokeEvaluationReactionValues()));
            generalTab.addControlToFlowLayout(strokeEvaluationGroup);

            //MOTOR NOTIFIACTION CONTACTS
            AuCheckBoxGroupBox motorNotificationGroup = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_NOTIFICATION_CONTACTS", AuColors.ventColorLight);
            // Both notification contact combo boxes are given fresh lists from
            // getNotContactValues, which leave out the two end-position options.
            mCommonValuesUiElements.Add(MODULE.DM_NOTIFICATION_CONTACT_1,
                AuUiElementFactory.addNewComboBox(
                            motorNotificationGroup,
                            "_NOTIFICATION_CONTACT_1",
                            getNotContactValues()));
            mCommonValuesUiElements.Add(MODULE.DM_NOTIFICATION_CONTACT_2,
                AuUiElementFactory.addNewComboBox(
                            motorNotificationGroup,
                            "_NOTIFICATION_CONTACT_2",
                            getNotContactValues()));
            generalTab.addControlToFlowLayout(motorNotificationGroup);


            // wind direction
            AuCheckBoxGroupBox windDirGroup = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_WIND_DIRECTION", AuColors.ventColorLight);
            // The wind direction selector is stored under its key like the other inputs, so it is
            // found by the same dictionary lookup.
            mCommonValuesUiElements.Add(MODULE.IDM_ALLOWED_WIND_DIRECTION, AuUiElementFactory.addNewWindDirectionSelector(windDirGroup));
            generalTab.addControlToFlowLayout(windDirGroup);


            //VENT
            AuFlowLayoutGroupBox ventTab = mPropertiesTabPage.getNewFlowLayoutGroupBox("_VENT", 2, 900);
            // switch mode
            AuCheckBoxGroupBox switchModeOpen = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_SWITCH_MODE_OPEN", AuColors.ventColorLight);
            mCommonValuesUiElements.Add(MODULE.IDM_VENT_MODE_OPEN_SUSTAIN,
                AuUiElementFactory.addNewRadioButton(
                                switchModeOpen, "_SUSTAIN_OPEN"));
            switchModeOpen.addControl(new Panel(), true, true);
            mCommonValuesUiElements.Add(MODULE.IDM_VENT_MODE_OPEN_SUSTAIN_W_STOP,
                AuUiElementFactory.addNewRadioButton(
                                switchModeOpen, "_SUSTAIN_WITH_STOP_OPEN"));
            ventTab.addControlToFlowLayout(switchModeOpen);

            AuCheckBoxGroupBox switchModeClose = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_SWITCH_MODE_CLOSE", AuColors.ventColorLight);
            mCommonValuesUiElements.Add(MODULE.IDM_VENT_MODE_CLOSE_SUSTAIN,
                AuUiElementFactory.addNewRadioButton(
                                switchModeClose, "_SUSTAIN_CLOSE"));
            mCommonValuesUiElements.Add(MODULE.IDM_VENT_MODE_CLOSE_SUSTAIN_W_STOP,
                AuUiElementFactory.addNewRadioButton(
                                switchModeClose, "_SUSTAIN_WITH_STOP_CLOSE"));
            ventTab.addControlToFlowLayout(switchModeClose);

            //Analog Input
            AuCheckBoxGroupBox analogInputGroup = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_ANALOG_INPUT", AuColors.ventColorLight);
            // The checkbox is wired to onUseAnalagInputChanged, which turns the lower, higher and
            // hysteresis inputs below on or off together.
            mCommonValuesUiElements.Add(MODULE.IDM_USE_ANALOG_INPUT,
                AuUiElementFactory.addNewCheckBox(
                                analogInputGroup,
                                "_USE_ANALOG_INPUT",
                                onUseAnalagInputChanged));
            mCommonValuesUiElements.Add(MODULE.IDM_LOWER,
                AuUiElementFactory.addNewAuNumericPanel(
                                analogInputGroup,
                                "_LOW_THRESH", 5, 0, 2, "V"));
            mCommonValuesUiElements.Add(MODULE.IDM_HIGHER,
                AuUiElementFactory.addNewAuNumericPanel(
                                analogInputGroup,
                                "_HIGH_TRHESH", 10, 5, 2, "V"));
            mCommonValuesUiElements.Add(MODULE.IDM_HYSTERESE,
                AuUiElementFactory.addNewAuNumericPanel(
                                analogInputGroup,
                                "_HYSTERESE", 10, 0, 3, "V"));
            // The three threshold inputs start disabled and are only enabled when
            // onUseAnalagInputChanged runs with the checkbox checked. That handler resets them to
            // 0, 5 and 0.5.
            mCommonValuesUiElements[MODULE.IDM_LOWER].Enabled = false;
            mCommonValuesUiElements[MODULE.IDM_HIGHER].Enabled = false;
            mCommonValuesUiElements[MODULE.IDM_HYSTERESE].Enabled = false;
            // disable analog input --> disable options
            ventTab.addControlToFlowLayout(analogInputGroup);


            //special
            AuCheckBoxGroupBox specialOptionsGroup = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_SPECIAL_OPTIONS", AuColors.ventColorLight);
            // This checkbox and the duration input keep each other in step. The checkbox handler
            // enables the duration and forces it to at least 1, or sets it to 0. The duration
            // handler then ticks the checkbox exactly when the value is above 0.
            mCommonValuesUiElements.Add(MODULE.DM_USE_IGNORE_LOCK_INPUT,
                AuUiElementFactory.addNewCheckBox(
                                specialOptionsGroup,
                                "_USER_IGNOR_LOCK_INPUT_AT_EMERGENCY_AFTER",
                                onUseIgnoreLockInputChanged));
            mCommonValuesUiElements.Add(MODULE.DM_IGNORE_LOCK_INPUT_AFTER,
                AuUiElementFactory.addNewAuNumericPanel(
                                specialOptionsGroup,
                                "_DURATION", 65536, 0, 0, "sec",
                                onIgnoreLockInputChanged));
            // The duration starts disabled and is only enabled by onUseIgnoreLockInputChanged.
            mCommonValuesUiElements[MODULE.DM_IGNORE_LOCK_INPUT_AFTER].Enabled = false;
            ventTab.addControlToFlowLayout(specialOptionsGroup);

        }

        /// <summary>
        /// Returns the keys this view sets itself. IDM_USE_ANALOG_INPUT is always in the list, even
        /// when the guard below skips the assignment. For example, a null or non-Boolean model
        /// value leaves the checkbox unchanged but is still reported as handled.
        /// </summary>
        protected override List<MODULE> setDependentValues(StandardModuleModel model)
        {
            List<MODULE> handledValues = new List<MODULE>();
            handledValues.Add(MODULE.IDM_USE_ANALOG_INPUT);

            // The assignment happens only when the key is registered, the control is a CheckBox
            // and the model holds a boxed Boolean. A model value of true ticks the box.
            if (mCommonValuesUiElements.ContainsKey(MODULE.IDM_USE_ANALOG_INPUT) && mCommonValuesUiElements[MODULE.IDM_USE_ANALOG_INPUT] is CheckBox && model.get(MODULE.IDM_USE_ANALOG_INPUT) is Boolean)
            {
                ((CheckBox)mCommonValuesUiElements[MODULE.IDM_USE_ANALOG_INPUT]).Checked = (Boolean)model.get(MODULE.IDM_USE_ANALOG_INPUT);
            }

            return handledValues;
        }

        /// <summary>
        /// Walks every NotContactOption.Value member in enum order and leaves out END_POS_OPEN and
        /// END_POS_CLOSE. RM6_CONTACT is expanded into one option per relay on each RM6 module, and
        /// every other member gives a single option. With two RM6 modules, RM6_CONTACT adds 2 ×
        /// SIMPLE_RELAIS_COUNT entries. With no RM6 modules it adds none.
        /// </summary>
        private object[] getNotContactValues()
        {
            List<object> values = new List<object>();

            Dictionary<byte, List<StandardModuleModel>>  sensors = ModuleManager.getInstance().getAllModsFromType(StandardModuleModel.ModuleType.RM6);
            foreach (NotContactOption.Value value in Enum.GetValues(typeof(NotContactOption.Value)))
            {
                if(value == NotContactOption.Value.END_POS_OPEN || value == NotContactOption.Value.END_POS_CLOSE)
                {
                    continue;
                }

                if (value == NotContactOption.Value.RM6_CONTACT)
                {
                    foreach (KeyValuePair<byte, List<StandardModuleModel>> entry in sensors)
                    {
                        foreach (StandardModuleModel mod in entry.Value)
                        {
                            // Relay numbers run from 1 up to and including SIMPLE_RELAIS_COUNT.
                            for (ushort i = 1; i < RelaisModule.SIMPLE_RELAIS_COUNT + 1; i++)
                            {
                                // Each option carries the dictionary's byte key, the module id
                                // cast to ushort and the relay number.
                                values.Add(new NotContactOption(NotContactOption.Value.RM6_CONTACT, entry.Key, (ushort)mod.id, i));
                            }
                        }
                    }
                }
                else
                {
                    values.Add(new NotContactOption(value));
                }
            }
            return values.ToArray();
        }



        /// <summary>
        /// Unlike getNotContactValues, this list holds only NONE followed by the RM6 relay
        /// contacts. With no RM6 modules it holds just NONE.
        /// </summary>
        private object[] getStrokeEvaluationReactionValues()
        {
            List<object> values = new List<object>();
            values.Add(new NotContactOption(NotContactOption.Value.NONE));

            Dictionary<byte, List<StandardModuleModel>> relayModules = ModuleManager.getInstance().getAllModsFromType(StandardModuleModel.ModuleType.RM6);

            foreach (KeyValuePair<byte, List<StandardModuleModel>> entry in relayModules)
            {
                foreach (StandardModuleModel mod in entry.Value)
                {
                    for (ushort i = 1; i < RelaisModule.SIMPLE_RELAIS_COUNT + 1; i++)
                    {
                        values.Add(new NotContactOption(NotContactOption.Value.RM6_CONTACT, entry.Key, (ushort)mod.id, i));
                    }
                }
            }

            return values.ToArray();
        }

        /// <summary>
        /// Looks up the checkbox by Name among the direct children of the numeric input's parent
        /// (the second argument is false). A checkbox nested deeper, or named otherwise, is not
        /// found and nothing changes. For example, a duration of 30 ticks the checkbox, and 0
        /// unticks it.
        /// </summary>
        private void onIgnoreLockInputChanged(object sender, EventArgs e)
        {
            if (sender is AuNumericInput)
            {
                AuNumericInput ignoreLockTime = sender as AuNumericInput;
                Control[] controls = ignoreLockTime.Parent.Controls.Find("_USER_IGNOR_LOCK_INPUT_AT_EMERGENCY_AFTER", false);
                if (controls.Length > 0 && controls[0] is CheckBox)
                {
                    ((CheckBox)controls[0]).Checked = ignoreLockTime.value > 0;
                }
            }
        }
        /// <summary>
        /// Runs on both checking and unchecking. Either way the three thresholds are overwritten
        /// with 0, 5 and 0.5, so values typed in before are replaced. The indexer and the casts
        /// require all three keys to be registered as AuNumericInput controls.
        /// </summary>
        private void onUseAnalagInputChanged(object sender, EventArgs e)
        {
            if(sender is CheckBox)
            {
                CheckBox useAnalogInput = sender as CheckBox;
                this.mCommonValuesUiElements[MODULE.IDM_LOWER].Enabled = useAnalogInput.Checked;
                this.mCommonValuesUiElements[MODULE.IDM_HIGHER].Enabled = useAnalogInput.Checked;
                this.mCommonValuesUiElements[MODULE.IDM_HYSTERESE].Enabled = useAnalogInput.Checked;

                ((AuNumericInput)this.mCommonValuesUiElements[MODULE.IDM_LOWER]).value = 0;
                ((AuNumericInput)this.mCommonValuesUiElements[MODULE.IDM_HIGHER]).value = 5;
                ((AuNumericInput)this.mCommonValuesUiElements[MODULE.IDM_HYSTERESE]).value = 0.5M;
            }
        }

        /// <summary>
        /// When checked, the duration is enabled and a value of 0 becomes 1, while any other value
        /// is kept. When unchecked, the duration is disabled and set to 0. For example, checking
        /// with a duration of 0 gives 1, and unchecking after 45 gives 0.
        /// </summary>
        private void onUseIgnoreLockInputChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox)
            {
                CheckBox useIgnoreLockInput = sender as CheckBox;
                if (mCommonValuesUiElements.ContainsKey(MODULE.DM_IGNORE_LOCK_INPUT_AFTER))
                {
                    this.mCommonValuesUiElements[MODULE.DM_IGNORE_LOCK_INPUT_AFTER].Enabled = useIgnoreLockInput.Checked;
                    if (this.mCommonValuesUiElements[MODULE.DM_IGNORE_LOCK_INPUT_AFTER] is AuNumericInput)
                    {
                        AuNumericInput thresh = this.mCommonValuesUiElements[MODULE.DM_IGNORE_LOCK_INPUT_AFTER] as AuNumericInput;
                        if (useIgnoreLockInput.Checked)
                        {
                            if (thresh.value == 0)
                            {
                                thresh.value = 1;
                            }
                        }
                        else
                        {
                            thresh.value = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enables or disables the close-after, close-to-position and close-with-speed inputs to
        /// match the checkbox, then resets them to 0, 100 and 80. The dictionary indexer throws
        /// KeyNotFoundException if any of those keys has not been registered.
        /// </summary>
        private void onUseRuntimeModeChanged(object sender, EventArgs e)
        {
            if(sender is CheckBox)
            {
                CheckBox useRuntimebox = sender as CheckBox;
                this.mCommonValuesUiElements[MODULE.IDM_DRIVES_CLOSE_AFTER].Enabled = useRuntimebox.Checked;
                this.mCommonValuesUiElements[MODULE.IDM_DRIVES_CLOSE_TO_POSITION].Enabled = useRuntimebox.Checked;
                this.mCommonValuesUiElements[MODULE.IDM_DRIVES_CLOSE_WITH_SPEED].Enabled = useRuntimebox.Checked;

                ((AuNumericInput)this.mCommonValuesUiElements[MODULE.IDM_DRIVES_CLOSE_AFTER]).value = 0;
                ((AuNumericInput)this.mCommonValuesUiElements[MODULE.IDM_DRIVES_CLOSE_TO_POSITION]).value = 100;
                ((AuNumericInput)this.mCommonValuesUiElements[MODULE.IDM_DRIVES_CLOSE_WITH_SPEED]).value = 80;
            }
        }

    }
}
