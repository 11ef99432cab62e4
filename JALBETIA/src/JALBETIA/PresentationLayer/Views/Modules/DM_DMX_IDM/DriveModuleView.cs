/*
 * Builds the settings screen for a drive module: a status page with hardware, firmware and live
 * data, and a properties page split into general, SHEV and vent sections. Every editable control
 * is stored in mCommonValuesUiElements under its ConfigItems.MODULE key, and the event handlers
 * later in the class find their partner controls through those same keys. Several numeric inputs
 * start disabled and are switched on only by their paired checkbox, so enabled state and value
 * move together. The operation-mode radio buttons clear or lock related settings and rebuild both
 * notification-contact lists. The vent-mode handlers keep the open and close switch modes
 * consistent with each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.PresentationLayer.Gui.CustomUIElements;

namespace JALBETIA.PresentationLayer.Views.Modules.DM_DMX_IDM
{
    /// <summary>
    /// View for a drive module built on StandardModuleView; all of its behaviour lies in UI
    /// construction and in keeping the controls consistent with each other.
    /// </summary>
    public class DriveModuleView : StandardModuleView
    {
        public DriveModuleView() : base( true, true ) { }

        /// <summary>
        /// Fills the tab pages owned by the base class. This must run before any handler fires,
        /// because every handler indexes mCommonValuesUiElements by keys that only this method
        /// adds.
        /// </summary>
        public override void initializeUi( byte moduleId, Dictionary<string, Dictionary<ConfigItems.MODULE, object>> liveValues )
        {
            // STATUS PAGE
            AuFlowLayoutGroupBox hardwareStatusContainer = mStatusTabPage.getNewFlowLayoutGroupBox( "_STATIC_DATA" );
            // The static-data group gets the hardware information for this module id, followed by
            // the firmware-update controls.
            addHardwareInfos( hardwareStatusContainer, moduleId );
            addFirmwareUpdate( hardwareStatusContainer, false );

            AuFlowLayoutGroupBox liveStatusContainer = mStatusTabPage.getNewFlowLayoutGroupBox( "_LIVE_DATA" );
            // Live values are keyed first by a string and then by config item; they are passed
            // straight to the base helper, which renders them in the live-data group.
            addLiveData( liveStatusContainer, liveValues, false );

            // PROPERTIES PAGE -> GENERAL
            AuFlowLayoutGroupBox propGeneralContainer = mPropertiesTabPage.getNewFlowLayoutGroupBox( "_GENERAL", 2, 900 );

            // OPTIONS
            AuCheckBoxGroupBox generalOptions = AuUiElementFactory.getNewAuCheckBoxGroupBox( 2, "_OPTIONS", AuColors.ventColorLight );

            // Each checkbox is created with its handler attached, and its numeric partner is added
            // directly after it, so the handler can always find the partner by key.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_USE_VENT_RUNTIME,
                AuUiElementFactory.addNewCheckBox( generalOptions, "_USE_VENT_RUN_TIME", onUseVentRuntimeChanged )
                );

            // Vent runtime is a whole number of seconds; the paired checkbox handler resets it to
            // 1 when it is switched on at 0, and to 0 when it is switched off.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_VENT_RUNTIME,
                AuUiElementFactory.addNewAuNumericPanel(
                    generalOptions,
                    "_VENT_RUN_TIME",
                    300m,
                    decimal.One,
                    0,
                    "sec" )
                );

            // Starts disabled to match its unchecked checkbox; from here on, only
            // onUseVentRuntimeChanged enables it.
            mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_RUNTIME].Enabled = false;

            // Vent duration follows the same checkbox-plus-input pattern as vent runtime, with a
            // larger value bound of 43200.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_USE_VENT_DURATION,
                AuUiElementFactory.addNewCheckBox( generalOptions, "_USE_VENT_DURATION_TIME", onUseVentDurationTime )
                );

            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_VENT_DURATION,
                AuUiElementFactory.addNewAuNumericPanel(
                    generalOptions,
                    "_VENT_DURATION",
                    43200m,
                    decimal.One,
                    0,
                    "sec" )
                );

            // Starts disabled until onUseVentDurationTime enables it.
            mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_DURATION].Enabled = false;

            // The text key passed here is also the key that onIgnoreLockInputChanged searches its
            // parent's controls for, so the two strings must stay identical.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_USE_IGNORE_LOCK_INPUT,
                AuUiElementFactory.addNewCheckBox( generalOptions, "_USER_IGNOR_LOCK_INPUT_AT_EMERGENCY_AFTER", onUseIgnoreLockInputChanged )
                );

            // Unlike the other numeric inputs, this one has a change handler, which checks or
            // unchecks the paired checkbox based on whether the value is above zero. A loaded
            // non-zero value therefore ticks the box, and a value of 0 clears it.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_IGNORE_LOCK_INPUT_AFTER,
                AuUiElementFactory.addNewAuNumericPanel(
                    generalOptions,
                    "_DURATION",
                    120m,
                    decimal.One,
                    0,
                    "sec",
                    onIgnoreLockInputChanged )
                );

            // Starts disabled until onUseIgnoreLockInputChanged enables it from the checkbox.
            mCommonValuesUiElements[ConfigItems.MODULE.DM_IGNORE_LOCK_INPUT_AFTER].Enabled = false;

            // The group box is added to the general container before generalOptions is reused for
            // the next group. Reassigning it first would lose the options group.
            propGeneralContainer.addControlToFlowLayout( generalOptions );


            // DELAYS
            generalOptions = AuUiElementFactory.getNewAuCheckBoxGroupBox( 1, "_DELAYS", AuColors.ventColorLight );

            // On and turn delays allow two decimal places, so fractions of a second can be
            // entered. onOperationModeChanged overwrites both whenever a mode other than standard
            // is chosen.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_ON_DELAY,
                AuUiElementFactory.addNewAuNumericPanel(
                    generalOptions,
                    "_DELAY_ON",
                    2m,
                    decimal.Zero,
                    2,
                    "sec" )
                );


            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_TURN_DELAY,
                AuUiElementFactory.addNewAuNumericPanel(
                    generalOptions,
                    "_DELAY_TURN",
                    2m,
                    decimal.Zero,
                    2,
                    "sec" )
                );

            // The off delay takes whole seconds and is forced to 0 by onOperationModeChanged for
            // magnet and pressure-gas modes.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_OFF_DELAY,
                AuUiElementFactory.addNewAuNumericPanel(
                    generalOptions,
                    "_OFF_DELAY",
                    60000m,
                    decimal.Zero,
                    0,
                    "sec" )
                );

            propGeneralContainer.addControlToFlowLayout( generalOptions );



            // NOTIFICATION
            generalOptions = AuUiElementFactory.getNewAuCheckBoxGroupBox( 1, "_NOTIFICATION_CONTACTS", AuColors.ventColorLight );

            // Both contact combo boxes are first filled with the unrestricted option list;
            // onOperationModeChanged later rebuilds them with the relay-only list when a mode
            // other than standard is chosen.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1,
                AuUiElementFactory.addNewComboBox(
                    generalOptions,
                    "_NOTIFICATION_CONTACT_1",
                    getNotContactValues() )
                );

            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2,
                AuUiElementFactory.addNewComboBox(
                    generalOptions,
                    "_NOTIFICATION_CONTACT_2",
                    getNotContactValues() )
                );

            propGeneralContainer.addControlToFlowLayout( generalOptions );



            // WIND DIRECTION
            generalOptions = AuUiElementFactory.getNewAuCheckBoxGroupBox( 1, "_WIND_DIRECTION", AuColors.ventColorLight );

            // The wind-direction selector is stored as the value element for the allowed wind
            // direction, so whatever the base class reads from it becomes that config value.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_ALLOWED_WIND_DIRECTION,
                AuUiElementFactory.addNewWindDirectionSelector( generalOptions )
                );

            propGeneralContainer.addControlToFlowLayout( generalOptions );



            // PROPERTIES PAGE -> SHEV
            AuFlowLayoutGroupBox propshevContainer = mPropertiesTabPage.getNewFlowLayoutGroupBox( "_SHEV", 2, 900 );

            // OPERATION MODE
            AuRadioButtonsContainer operationMode = AuUiElementFactory.getNewRadioButtonsContainer( "_OPERATION_MODE", 2, AuColors.ventColorLight );

            // All three mode buttons share onOperationModeChanged, which reads the sender's type
            // to decide what to reset, enable or restrict.
            AuUiElementFactory.addNewOperationModeRadioButton(
                operationMode,
                "_STANDARD",
                AuOperationModeRadioButton.Type.STANDARD,
                onOperationModeChanged );

            AuUiElementFactory.addNewOperationModeRadioButton(
                operationMode,
                "_MAGNET",
                AuOperationModeRadioButton.Type.MAGNET,
                onOperationModeChanged );

            AuUiElementFactory.addNewOperationModeRadioButton(
                operationMode,
                "_PRESSURE_GAS",
                AuOperationModeRadioButton.Type.PRESSURE_GAS,
                onOperationModeChanged );

            // The whole radio container, not a single button, is registered as the value element
            // for the operation mode.
            mCommonValuesUiElements.Add( ConfigItems.MODULE.DM_OPERATION_MODE, operationMode );

            propshevContainer.addControlToFlowLayout( operationMode );


            // SPECIAL SETTINGS
            generalOptions = AuUiElementFactory.getNewAuCheckBoxGroupBox( 1, "_SPECIAL_OPTIONS", AuColors.ventColorLight );

            // The gas duration is only meaningful in pressure-gas mode: it starts disabled, and
            // onOperationModeChanged enables it for that mode and zeroes it for any other.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_DGB_DURATION,
                AuUiElementFactory.addNewAuNumericPanel(
                    generalOptions,
                    "_GAS_DURATION",
                    99m,
                    decimal.Zero,
                    0,
                    "sec" )
                );

            mCommonValuesUiElements[ConfigItems.MODULE.DM_DGB_DURATION].Enabled = false;

            propshevContainer.addControlToFlowLayout( generalOptions );



            // PROPERTIES PAGE -> VENT
            AuFlowLayoutGroupBox propVentContainer = mPropertiesTabPage.getNewFlowLayoutGroupBox( "_VENT", 2, 900 );

            // VENT MODE OPEN
            generalOptions = AuUiElementFactory.getNewAuCheckBoxGroupBox( 1, "_SWITCH_MODE_OPEN", AuColors.ventColorLight );

            // The open-mode radio buttons share one group box, so checking one of them unchecks
            // the others. Only the sustain-with-stop button has a handler, which reaches across to
            // the close-mode group.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN,
                AuUiElementFactory.addNewRadioButton( generalOptions, "_SUSTAIN_OPEN" )
                );

            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN_W_STOP,
                AuUiElementFactory.addNewRadioButton( generalOptions, "_SUSTAIN_WITH_STOP_OPEN", this.onVentModeOpenSustainWStopChanged )
                );

            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN,
                AuUiElementFactory.addNewRadioButton( generalOptions, "_DEADMAN_OPEN" )
                );

            propVentContainer.addControlToFlowLayout( generalOptions );

            // VENT MODE CLOSE
            generalOptions = AuUiElementFactory.getNewAuCheckBoxGroupBox( 1, "_SWITCH_MODE_CLOSE", AuColors.ventColorLight );

            // The close-mode group mirrors the open-mode group; its sustain-with-stop handler in
            // turn restricts the open-mode deadman button.
            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN,
                AuUiElementFactory.addNewRadioButton( generalOptions, "_SUSTAIN_CLOSE" )
                );

            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN_W_STOP,
                AuUiElementFactory.addNewRadioButton( generalOptions, "_SUSTAIN_WITH_STOP_CLOSE", this.onVentModeCloseSustainWStopChanged )
                );

            mCommonValuesUiElements.Add(
                ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN,
                AuUiElementFactory.addNewRadioButton( generalOptions, "_DEADMAN_CLOSE" )
                );

            propVentContainer.addControlToFlowLayout( generalOptions );
        }

        /// <summary>
        /// Returns a new, empty list, so this module reports no config items as changed by
        /// dependency rules when the model is applied.
        /// </summary>
        protected override List<ConfigItems.MODULE> setDependentValues( StandardModuleModel model )
        {
            List<ConfigItems.MODULE> changedItems = new List<ConfigItems.MODULE>();
            return changedItems;
        }

        /// <summary>
        /// Builds the option list for a notification-contact combo box by walking every
        /// NotContactOption value in enum order. When onlyRelais is true, NONE and the RM6 relay
        /// entries are the only values kept.
        /// </summary>
        private object[] getNotContactValues( bool onlyRelais = false )
        {
            List<object> values = new List<object>();

            // get all RM modules
            Dictionary<byte, List<StandardModuleModel>> rm6Mods = ModuleManager.getInstance().getAllModsFromType( StandardModuleModel.ModuleType.RM6 );

            foreach ( DriveModule.NotContactOption.Value status in Enum.GetValues( typeof( DriveModule.NotContactOption.Value ) ) )
            {
                // RM6_CONTACT is never added on its own; instead it expands into one option for
                // each relay port of each RM6 module. With two modules and a relay count of 4, for
                // example, eight entries are produced. With no RM6 modules, nothing is added for
                // this value.
                if ( status == DriveModule.NotContactOption.Value.RM6_CONTACT )
                {
                    foreach ( KeyValuePair<byte, List<StandardModuleModel>> item in rm6Mods )
                    {
                        foreach ( StandardModuleModel rm in item.Value )
                        {
                            // Ports are numbered from 1, and the bound of count + 1 makes the last
                            // port equal to SIMPLE_RELAIS_COUNT.
                            for ( ushort port = 1; port < RelaisModule.SIMPLE_RELAIS_COUNT + 1; port++ )
                            {
                                values.Add( new DriveModule.NotContactOption( status, item.Key, rm.id, port ) );
                            }
                        }
                    }
                }
                else
                {
                    // In relay-only mode, NONE survives so the user can still choose no contact.
                    if ( onlyRelais == false || status == DriveModule.NotContactOption.Value.NONE )
                    {
                        values.Add( new DriveModule.NotContactOption( status ) );
                    }
                }
            }


            // Returns a fresh array of new option objects on every call, so each combo box gets
            // its own instances.
            return values.ToArray();
        }

        /// <summary>Gets called when the value of the numric input has changed</summary>
        private void onIgnoreLockInputChanged( object sender, EventArgs e )
        {
            // If the sender is not an AuNumericInput, the event is ignored.
            AuNumericInput sendingInput = sender as AuNumericInput;

            if ( sendingInput != null )
            {
                // Controls.Find matches on control Name and, with false, looks only at the input's
                // direct siblings. The checkbox is found only if the factory named it with its
                // text key and placed it in the same parent.
                Control[] checkBoxes = sendingInput.Parent.Controls.Find( "_USER_IGNOR_LOCK_INPUT_AT_EMERGENCY_AFTER", false );

                // A value above 0 checks the box and 0 unchecks it. Unchecking in turn lets
                // onUseIgnoreLockInputChanged disable this input.
                if ( checkBoxes.Length > 0 && checkBoxes[0] is CheckBox )
                {
                    ( checkBoxes[0] as CheckBox ).Checked = sendingInput.value > decimal.Zero;
                }
            }
        }

        /// <summary>Gets called when the operation mode radio button has changed</summary>
        private void onOperationModeChanged( object sender, EventArgs e )
        {
            // A direct cast, so this handler expects only the operation-mode buttons added in
            // initializeUi as senders.
            AuOperationModeRadioButton modeButton = (AuOperationModeRadioButton) sender;

            // uncheck quick start settings
            if ( modeButton.type != AuOperationModeRadioButton.Type.STANDARD )
            {
                ( mCommonValuesUiElements[ConfigItems.MODULE.DM_ON_DELAY] as AuNumericInput ).value = decimal.Zero;
                ( mCommonValuesUiElements[ConfigItems.MODULE.DM_TURN_DELAY] as AuNumericInput ).value = 0.2m;

                ( mCommonValuesUiElements[ConfigItems.MODULE.DM_ON_DELAY] as AuNumericInput ).value = decimal.Zero;
                ( mCommonValuesUiElements[ConfigItems.MODULE.DM_USE_VENT_RUNTIME] as CheckBox ).Checked = false;
                ( mCommonValuesUiElements[ConfigItems.MODULE.DM_USE_VENT_DURATION] as CheckBox ).Checked = false;
                ( mCommonValuesUiElements[ConfigItems.MODULE.DM_TURN_DELAY] as AuNumericInput ).value = decimal.One;
                ( mCommonValuesUiElements[ConfigItems.MODULE.DM_OFF_DELAY] as AuNumericInput ).value = decimal.Zero;


                // disable
                mCommonValuesUiElements[ConfigItems.MODULE.DM_USE_VENT_DURATION].Enabled = false;
                // Disabling both vent checkboxes stops them from being re-enabled while a
                // non-standard mode is active; only the STANDARD case below turns them back on.
                mCommonValuesUiElements[ConfigItems.MODULE.DM_USE_VENT_RUNTIME].Enabled = false;
            }

            // The current selections are saved before Items.Clear, because clearing the lists
            // would lose them. Whether the old selection is found again depends on how AuComboBox
            // and NotContactOption match items, since the rebuilt list contains new objects.
            var oldValues = new Dictionary<ConfigItems.MODULE, object>
            {
                { ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1, ( mCommonValuesUiElements[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1] as AuComboBox ).selectedItem },
                { ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2, ( mCommonValuesUiElements[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2] as AuComboBox ).selectedItem }
            };

            ( mCommonValuesUiElements[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1] as AuComboBox ).Items.Clear();
            ( mCommonValuesUiElements[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1] as AuComboBox ).Items.AddRange(
                this.getNotContactValues( modeButton.type != AuOperationModeRadioButton.Type.STANDARD )
            );

            ( mCommonValuesUiElements[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1] as AuComboBox ).selectedItem = oldValues[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1];

            ( mCommonValuesUiElements[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2] as AuComboBox ).Items.Clear();
            ( mCommonValuesUiElements[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2] as AuComboBox ).Items.AddRange(
                this.getNotContactValues( modeButton.type != AuOperationModeRadioButton.Type.STANDARD )
            );

            ( mCommonValuesUiElements[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2] as AuComboBox ).selectedItem = oldValues[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2];


            // special
            if ( modeButton.type != AuOperationModeRadioButton.Type.PRESSURE_GAS )
            {
                mCommonValuesUiElements[ConfigItems.MODULE.DM_DGB_DURATION].Enabled = false;
                ( mCommonValuesUiElements[ConfigItems.MODULE.DM_DGB_DURATION] as AuNumericInput ).value = decimal.Zero;
            }

            // Runs after the shared resets above, so the STANDARD case can undo the disabling of
            // the vent checkboxes without their values being cleared again.
            switch ( modeButton.type )
            {
                case AuOperationModeRadioButton.Type.STANDARD:
                    {
                        // enable
                        mCommonValuesUiElements[ConfigItems.MODULE.DM_USE_VENT_DURATION].Enabled = true;
                        mCommonValuesUiElements[ConfigItems.MODULE.DM_USE_VENT_RUNTIME].Enabled = true;
                    }
                    break;
                case AuOperationModeRadioButton.Type.MAGNET:
                    {
                        // nothing to do
                    }
                    break;
                // Only pressure gas turns the gas duration input on; its value remains whatever it
                // was before.
                case AuOperationModeRadioButton.Type.PRESSURE_GAS:
                    {
                        if ( mCommonValuesUiElements.ContainsKey( ConfigItems.MODULE.DM_DGB_DURATION ) )
                        {
                            mCommonValuesUiElements[ConfigItems.MODULE.DM_DGB_DURATION].Enabled = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>Gets called when the value of the ignore lock input checkbox has changed</summary>
        private void onUseIgnoreLockInputChanged( object sender, EventArgs e )
        {
            // Enables the ignore-lock duration input only while its checkbox is checked. The key
            // and type checks make this a no-op if the input is missing or is not an
            // AuNumericInput.
            CheckBox checkBox = sender as CheckBox;

            if ( checkBox != null )
            {
                // search for the partner
                if ( mCommonValuesUiElements.ContainsKey( ConfigItems.MODULE.DM_IGNORE_LOCK_INPUT_AFTER ) &&
                    mCommonValuesUiElements[ConfigItems.MODULE.DM_IGNORE_LOCK_INPUT_AFTER] is AuNumericInput )
                {
                    ( mCommonValuesUiElements[ConfigItems.MODULE.DM_IGNORE_LOCK_INPUT_AFTER] as AuNumericInput ).Enabled = checkBox.Checked;
                }
            }
        }

        /// <summary>Gets called when the value of the vent duration time checkbox has changed</summary>
        private void onUseVentDurationTime( object sender, EventArgs e )
        {
            // Enabling or disabling this checkbox keeps the duration input in step with it.
            CheckBox checkBox = sender as CheckBox;

            if ( checkBox != null )
            {
                AuNumericInput ventDurationInput = mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_DURATION] as AuNumericInput;

                if ( checkBox.Checked == true )
                {
                    // enable vent duration time
                    ventDurationInput.Enabled = true;

                    // Raises a 0 to 1 so an enabled duration never stays at 0. Leaving 0 would
                    // read the same as switched off, since disabling writes 0.
                    if ( ventDurationInput.value == decimal.Zero )
                    {
                        ventDurationInput.value = decimal.One;
                    }
                }
                else
                {
                    // disable vent duration time
                    ventDurationInput.Enabled = false;
                    // Disabling resets the value to 0, so the stored duration shows the feature as
                    // unused.
                    ventDurationInput.value = decimal.Zero;
                }
            }
        }

        /// <summary>Gets called when the value of the vent runtime checkbox has changed</summary>
        private void onUseVentRuntimeChanged( object sender, EventArgs e )
        {
            CheckBox checkBox = sender as CheckBox;

            if ( checkBox != null )
            {
                // Works the same way as onUseVentDurationTime, but for the vent runtime input.
                AuNumericInput ventRuntimeInput = mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_RUNTIME] as AuNumericInput;

                if ( checkBox.Checked == true )
                {
                    // enable vent runtime time
                    ventRuntimeInput.Enabled = true;

                    // A checked box with a runtime of 0 becomes 1 second, so the feature is never
                    // on with a value of 0.
                    if ( ventRuntimeInput.value == decimal.Zero )
                    {
                        ventRuntimeInput.value = decimal.One;
                    }
                }
                else
                {
                    // disable vent runtime time
                    ventRuntimeInput.Enabled = false;
                    // Switching off stores 0 as well as disabling the input.
                    ventRuntimeInput.value = decimal.Zero;
                }
            }
        }

        /// <summary>Gets called when the vent close mode 'Sustain with Stop' radio button has changed</summary>
        private void onVentModeCloseSustainWStopChanged( object sender, EventArgs e )
        {
            // Reads the button's state from the dictionary rather than the sender, so it acts on
            // both checking and unchecking. When close mode is sustain with stop, deadman is not
            // allowed for open mode.
            if ( ( mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN_W_STOP] as RadioButton ).Checked == true )
            {
                if ( mCommonValuesUiElements.ContainsKey( ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN ) )
                {
                    // If open mode is currently deadman, the selection moves to sustain first, so
                    // no disabled button is left selected.
                    if ( ( mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN] as RadioButton ).Checked == true &&
                        mCommonValuesUiElements.ContainsKey( ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN ) )
                    {
                        ( mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN] as RadioButton ).Checked = true;
                    }

                    // Disabling comes after the reselection, so the deadman button is unchecked by
                    // the time it is greyed out.
                    mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN].Enabled = false;
                }
            }
            else
            {
                if ( mCommonValuesUiElements.ContainsKey( ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN ) )
                {
                    // Once close mode leaves sustain with stop, deadman is offered again for open
                    // mode.
                    mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN].Enabled = true;
                }
            }
        }

        /// <summary>Gets called when the vent open mode 'Sustain with Stop' radio button has changed</summary>
        private void onVentModeOpenSustainWStopChanged( object sender, EventArgs e )
        {
            // Mirror of onVentModeCloseSustainWStopChanged: when open mode is sustain with stop,
            // close mode may not be deadman.
            if ( ( mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN_W_STOP] as RadioButton ).Checked == true )
            {
                if ( mCommonValuesUiElements.ContainsKey( ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN ) )
                {
                    // A selected close-mode deadman moves to close sustain before it is disabled.
                    if ( ( mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN] as RadioButton ).Checked == true &&
                        mCommonValuesUiElements.ContainsKey( ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN ) )
                    {
                        ( mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN] as RadioButton ).Checked = true;
                    }

                    mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN].Enabled = false;
                }
            }
            else
            {
                // Once open mode leaves sustain with stop, the close-mode deadman button is
                // enabled again.
                if ( mCommonValuesUiElements.ContainsKey( ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN ) )
                {
                    mCommonValuesUiElements[ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN].Enabled = true;
                }
            }
        }
    }
}
