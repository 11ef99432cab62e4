/*
 * Builds a Windows Forms view for one module: a logging tab with a log text box, a log filter and
 * log action buttons, plus properties-tab groups for address range, date and time, maintenance and
 * drive-module settings. initializeUi registers each editable control in mCommonValuesUiElements
 * and each display-only label in mLiveValuesUiElements, keyed by ConfigItems.MODULE. The event
 * handlers read controls back through those keys, so they only work after initializeUi has added
 * them. LogTabPage stacks its group boxes top-down in one auto-sized panel inside a scrolling tab.
 */
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.PresentationLayer.Gui.CustomUIElements;
using JALBETIA.Resources.Languages;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.MetaModule;
using System.Collections.Generic;
using System.Windows.Forms;
using System;

namespace JALBETIA.PresentationLayer.Views.Modules.MM
{
    public class MetaModuleView : StandardModuleView
    {
        /// <summary>
        /// Created when the field is initialised, so the constructor can add the tab before
        /// initializeUi fills it with group boxes.
        /// </summary>
        protected LogTabPage mLogTabPage = new LogTabPage();
        public List<string> mMessage;

        public MetaModuleView() : base(true, false)
        {
            // The tab is added here, empty; initializeUi later places the logging group box into
            // it.
            TabPages.Add(mLogTabPage);
        }

        public override void initializeUi(byte moduleId, Dictionary<string, Dictionary<ConfigItems.MODULE, object>> liveValues)
        {
            // The log group shows one control per row at width 450, narrower than the 900-wide
            // properties groups.
            AuFlowLayoutGroupBox groupBox = mLogTabPage.getNewFlowLayoutGroupBox("_LOGGING", 1, 450);

            TextBox textBox = AuUiElementFactory.getNewTextBox("Log", 0, 0, 400);
            mCommonValuesUiElements.Add(ConfigItems.MODULE.MM_LOGGING_TEXT, textBox);
            groupBox.addControlToFlowLayout(textBox);

            AuCheckBoxGroupBox checkBoxGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_OPTIONS", AuColors.ventColorLight);
            AuCheckBoxGroupBox panelWrapper = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "", AuColors.white);
            // The filter offers four levels in the order fine, info, alarm, error, each wrapped in
            // a LogLevel item.
            mCommonValuesUiElements.Add(ConfigItems.MODULE.MM_LOGFILTER, AuUiElementFactory.addNewComboBox(checkBoxGroupBox, "_LOG_FILTER",
                new object[] { new LogLevel(LoggingLevels.LOG_FINE),
                               new LogLevel(LoggingLevels.LOG_INFO),
                               new LogLevel(LoggingLevels.LOG_ALARM),
                               new LogLevel(LoggingLevels.LOG_ERROR) }));
            checkBoxGroupBox.addControl(panelWrapper, true, true);
            // These buttons pass no click handler and are tied to a UiEvents value instead, so a
            // press is handled through that event rather than in this class.
            AuUiElementFactory.addNewTextButton(checkBoxGroupBox, "_CLEAR_LOG_MEMORY", null, AuEvents.UiEvents.USER_PRESSED_CLEAR_LOG_MEMORY);
            AuUiElementFactory.addNewTextButton(checkBoxGroupBox, "_EXPORT_TXT", null, AuEvents.UiEvents.USER_PRESSED_EXPORT_LOG_AS_TXT);
            AuUiElementFactory.addNewTextButton(checkBoxGroupBox, "_READ_LOG", null, AuEvents.UiEvents.USER_PRESSED_READ_LOG);
            AuUiElementFactory.addNewTextButton(checkBoxGroupBox, "_READ_COMPLETE_LOG", null, AuEvents.UiEvents.USER_PRESSED_READ_COMPLETE_LOG);
            groupBox.addControlToFlowLayout(checkBoxGroupBox);

            groupBox = mPropertiesTabPage.getNewFlowLayoutGroupBox("_GENERAL", 2, 900);
            checkBoxGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_BASIC_SETTINGS", AuColors.ventColorLight);
            // Both address inputs get handlers that keep the first address no greater than the
            // last address, whichever of the two the user edits.
            mCommonValuesUiElements.Add(ConfigItems.MODULE.MM_CAN_ADDRESS, AuUiElementFactory.addNewAuNumericPanel(checkBoxGroupBox, "_ADDRESS", 30, 0, 0, "", new EventHandler(onCanAdressChanged)));
            mCommonValuesUiElements.Add(ConfigItems.MODULE.MM_CAN_LAST_ADDRESS, AuUiElementFactory.addNewAuNumericPanel(checkBoxGroupBox, "_FROM", 30, 0, 0, "", new EventHandler(onMaxCanAdressChanged)));
            groupBox.addControlToFlowLayout(checkBoxGroupBox);

            checkBoxGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_DATE_TIME", AuColors.ventColorLight);
            // Date and time are display labels kept in the live-values map, apart from the
            // editable settings.
            mLiveValuesUiElements.Add(ConfigItems.MODULE.MM_DATETIME_DATE, AuUiElementFactory.addNewLabel(checkBoxGroupBox, "_SYSTEM_DATE_TIME"));
            mLiveValuesUiElements.Add(ConfigItems.MODULE.MM_DATETIME_TIME, AuUiElementFactory.addNewLabel(checkBoxGroupBox, "#systemDateTimeTime"));
            mCommonValuesUiElements.Add(ConfigItems.MODULE.MM_CONSIDER_DAYLIGHT_SAVING_TIME, AuUiElementFactory.addNewCheckBox(checkBoxGroupBox, "_CONSIDER_DAYLIGHT_SAVING", null));
            AuUiElementFactory.addNewTextButton(checkBoxGroupBox, "_SYNCHRONIZE", null, AuEvents.UiEvents.USER_PRESSED_SYNCHRONIZE_CLOCK);
            groupBox.addControlToFlowLayout(checkBoxGroupBox);

            groupBox = mPropertiesTabPage.getNewFlowLayoutGroupBox("_MAINTENANCE", 2, 900);
            checkBoxGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_OPTIONS", AuColors.ventColorLight);
            mCommonValuesUiElements.Add(ConfigItems.MODULE.MM_MAINTENANCE_ENABLED, AuUiElementFactory.addNewCheckBox(checkBoxGroupBox, "_ENABLE_MAINTENANCE", new EventHandler(onMaintenanceEnabledChanged), null));
            // The time picker and the behaviour combo start disabled and are enabled only when
            // onMaintenanceEnabledChanged runs for a checked box.
            mCommonValuesUiElements.Add(ConfigItems.MODULE.MM_MAINTENANCE_DATE_TIME, AuUiElementFactory.addTimePicker(checkBoxGroupBox, false));
            mCommonValuesUiElements[ConfigItems.MODULE.MM_MAINTENANCE_DATE_TIME].Enabled = false;
            // Nine maintenance behaviours are listed, each wrapped in a MaintenanceBehavior item.
            mCommonValuesUiElements.Add(ConfigItems.MODULE.MM_MAINTENANCE_PAST_BEHAVIOUR, AuUiElementFactory.addNewComboBox(checkBoxGroupBox, "_BEHAVIOUR",

                new object[] {new MaintenanceBehavior(Maintenance.WARNING_LED_FLASHES),
                              new MaintenanceBehavior(Maintenance.WARNING_LED_FLASHES_AND_CM_NOTIFICATION_RELAIS_ACTS),
                              new MaintenanceBehavior(Maintenance.VENTILATION_OPEN_BLOCKED),
                              new MaintenanceBehavior(Maintenance.VENTILATION_OPEN_BLOCKED_AND_FLASHING),
                              new MaintenanceBehavior(Maintenance.VENTILATION_OPEN_BLOCKED_FLASHING_NOTIFICATION_RELAIS),
                              new MaintenanceBehavior(Maintenance.VENTILATION_OPEN_BLOCKED_AND_ALTERNATIVE_FLASHING),
                              new MaintenanceBehavior(Maintenance.VENTILATION_OPEN_BLOCKED_ALTERNATIVE_FLASHING_NOTIFICATION_RELAIS),
                              new MaintenanceBehavior(Maintenance.ALTERNATIVE_OPERATION_FLASHES),
                              new MaintenanceBehavior(Maintenance.ALTERNATIVE_OPERATION_FLASHES_AND_NOTIFICATION_RELAIS_ACTS)}, null));
            mCommonValuesUiElements[ConfigItems.MODULE.MM_MAINTENANCE_PAST_BEHAVIOUR].Enabled = false;
            groupBox.addControlToFlowLayout(checkBoxGroupBox);

            groupBox = mPropertiesTabPage.getNewFlowLayoutGroupBox("_SYSTEM_WIDE_BEHAVIOR", 2, 900);
            checkBoxGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_DRIVE_MODULES",AuColors.ventColorLight);
            mCommonValuesUiElements.Add(ConfigItems.MODULE.MM_ENABLE_DM_AFTERCLOCKING, AuUiElementFactory.addNewCheckBox(checkBoxGroupBox, "_AFTERCLOCKING", null));
            groupBox.addControlToFlowLayout(checkBoxGroupBox);
        }

        /// <summary>
        /// Returns a new empty list, so no config item of this module is reported as dependent; the
        /// model argument is not read.
        /// </summary>
        protected override List<ConfigItems.MODULE> setDependentValues(StandardModuleModel model)
        {
            return new List<ConfigItems.MODULE>();
        }

        /// <summary>
        /// Raising the first address above the last drags the last one up: address 12 with last 10
        /// sets last to 12. If that assignment fires onMaxCanAdressChanged, the two values are then
        /// equal and nothing more changes.
        /// </summary>
        private void onCanAdressChanged(object sender, EventArgs e)
        {
            AuNumericInput can_address = ((AuNumericInput)mCommonValuesUiElements[ConfigItems.MODULE.MM_CAN_ADDRESS]);
            AuNumericInput can_max = ((AuNumericInput)mCommonValuesUiElements[ConfigItems.MODULE.MM_CAN_LAST_ADDRESS]);

            if (can_address.value > can_max.value)
            {
                can_max.value = can_address.value;
            }
        }

        private void onMaintenanceEnabledChanged(object sender, EventArgs e)
        {
            // The sender is cast to CheckBox, so this handler must only be attached to a check
            // box; both maintenance controls follow its Checked state together.
            mCommonValuesUiElements[ConfigItems.MODULE.MM_MAINTENANCE_DATE_TIME].Enabled = ((CheckBox)sender).Checked;
            mCommonValuesUiElements[ConfigItems.MODULE.MM_MAINTENANCE_PAST_BEHAVIOUR].Enabled = ((CheckBox)sender).Checked;
        }

        /// <summary>
        /// Mirror of onCanAdressChanged: lowering the last address below the first pulls the first
        /// down, so last 5 with address 8 sets address to 5.
        /// </summary>
        private void onMaxCanAdressChanged(object sender, EventArgs e)
        {
            AuNumericInput can_address = ((AuNumericInput)mCommonValuesUiElements[ConfigItems.MODULE.MM_CAN_ADDRESS]);
            AuNumericInput can_max = ((AuNumericInput)mCommonValuesUiElements[ConfigItems.MODULE.MM_CAN_LAST_ADDRESS]);

            if (can_address.value > can_max.value)
            {
                can_address.value = can_max.value;
            }
        }
    }

    /// <summary>
    /// Tab page that holds the logging controls; its content comes from getNewFlowLayoutGroupBox
    /// calls.
    /// </summary>
    public class LogTabPage : AuTabPage
    {
        private FlowLayoutPanel mFlowLayoutWrapper;

        public LogTabPage() : base()
        {
            // The visible caption is localized, while Name keeps the raw resource key.
            Text = strings._LOGGING;
            Name = "_LOGGING";

            AutoScroll = true;
            BackColor = secondaryColor;

            // AutoSize with top-down flow lets the panel grow with each added group, and the tab's
            // AutoScroll scrolls once it outgrows the page.
            mFlowLayoutWrapper = new FlowLayoutPanel();
            mFlowLayoutWrapper.AutoSize = true;
            mFlowLayoutWrapper.FlowDirection = FlowDirection.TopDown;
            Controls.Add(mFlowLayoutWrapper);
        }

        /// <summary>
        /// The title is translated through Languages.getString, while the group's Name keeps the
        /// untranslated key. Each group is appended below the previous one, so the call order sets
        /// the on-screen order.
        /// </summary>
        internal AuFlowLayoutGroupBox getNewFlowLayoutGroupBox(string name, int controlsInRow = 2, int width = 900)
        {
            AuFlowLayoutGroupBox groupBox = new AuFlowLayoutGroupBox(ManagerLayer.Languages.getString(name), controlsInRow, width);
            groupBox.Name = name;
            mFlowLayoutWrapper.Controls.Add(groupBox);
            return groupBox;
        }
    }
}
