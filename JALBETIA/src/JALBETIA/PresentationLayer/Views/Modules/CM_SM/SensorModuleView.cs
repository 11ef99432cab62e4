/*
 * Builds the configuration screen for a sensor module as a status tab and a properties tab. The
 * status tab shows static hardware data, a firmware update control for module 0 only, and live
 * values. The properties tab has settings for the notification relay, smoke and heat exhaust
 * ventilation (SHEV) surveillance and the vent switching modes. Each settable control is stored in
 * the inherited mCommonValuesUiElements map under its MODULE key. The change handlers find their
 * partner controls through that map, so initializeUi must fill it before any handler can fire.
 */
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.PresentationLayer.Gui.CustomUIElements;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Views.Modules.CM_SM
{

    /// <summary>
    /// Sensor-module variant of StandardModuleView that only adds its own controls and the rules
    /// linking them; layout and value handling come from the base view.
    /// </summary>
    public class SensorModuleView : StandardModuleView
    {
        public SensorModuleView() 
            : base( true, true )
        {

        }



        #region override and non-public functions


        /// <summary>
        /// Fills both tabs in a fixed order, and each group box appears in the order it is created.
        /// Every control is stored with Add, so each MODULE key may be registered only once per
        /// view instance.
        /// </summary>
        public override void initializeUi( byte moduleId, Dictionary<string, Dictionary<MODULE, object>> liveValues )
        {
            // ------------------------------- tab status -------------------------------
            AuFlowLayoutGroupBox sData = mStatusTabPage.getNewFlowLayoutGroupBox( "_STATIC_DATA" );

            // common hardware infos: boot version, firmware version and hw deviation
            addHardwareInfos( sData, moduleId );

            // add firmware update button [SensorModules, first module only]
            addFirmwareUpdate( sData, ( moduleId == (byte)0 ) ? true : false );

            // -------------------------------
            AuFlowLayoutGroupBox lifeData = mStatusTabPage.getNewFlowLayoutGroupBox( "_LIVE_DATA" );
            addLiveData( lifeData, liveValues, false );

            // ------------------------------- tab properties -------------------------------
            //2Cols
            //1 general
            AuFlowLayoutGroupBox generalData = mPropertiesTabPage.getNewFlowLayoutGroupBox( "_GENERAL", layoutColumns: 2, width: 900 );

            // notification relais trigger
            AuRadioButtonsContainer rbContainer = AuUiElementFactory.getNewRadioButtonsContainer( "_NOTIFICATON_RELAIS_TRIGGER", 1, AuColors.ventColorLight, width: 410 );
            // Each option in an id radio container gets a numeric id counting up from 0, and id 0
            // (off) is the preselected default.
            AuUiElementFactory.addNewIdRadioButton( rbContainer, "_NOT_REL_TRIGGERER_OFF", 0, isSelected: true );
            AuUiElementFactory.addNewIdRadioButton( rbContainer, "_SWITCHED_WHEN_FAULT_OF_GRUOP", 1 );
            AuUiElementFactory.addNewIdRadioButton( rbContainer, "_SWITCHED_WHEN_IS_SHEV", 2 );
            // The container itself is the registered control, not its individual buttons.
            mCommonValuesUiElements.Add( MODULE.CM_NOTIFICATION_RELAIS_TRIGGER, rbContainer );

            generalData.addControlToFlowLayout( rbContainer );

            // notification relais switching duration
            AuCheckBoxGroupBox cbGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox( 1, "_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR", AuColors.ventColorLight );


            #region notificationrelaisSwitchingBehaviourPermanent
            // The handler is attached at creation, and this option is preselected as the default.
            RadioButton b = (RadioButton)AuUiElementFactory.addNewRadioButton( cbGroupBox, "_PERMANENT", onNotificationRelaisSwitchingBehaviourPermanentChanged, isSelected: true );

            mCommonValuesUiElements.Add( MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_PERMANENT, b );
            #endregion
            #region notificationrelaisSwitchingBehaviourTimed
            // Selecting timed is the only path that re-enables the duration input, through
            // onNotificationRelaisSwitchingBehaviourTimedChanged.
            RadioButton bt = (RadioButton)AuUiElementFactory.addNewRadioButton( cbGroupBox, "_TIMED", onNotificationRelaisSwitchingBehaviourTimedChanged );

            mCommonValuesUiElements.Add( MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_TIMED, bt );
            #endregion
            #region notification Relais Duration
            // Upper bound for the relay duration in seconds, so the input accepts whole values
            // from 0 to 255.
            int maxAmySecondsValue = 255;
            AuNumericInput notRelDur = (AuNumericInput)AuUiElementFactory.addNewAuNumericPanel( cbGroupBox, "_TIMER_DURATION", maxAmySecondsValue, minValue: 0, decimalPlaces: 0, unit: "sec", newHandler: onNotificationRelaisTimeDurationChanged );
            mCommonValuesUiElements.Add( MODULE.CM_NOTIFICATION_RELAIS_DURATION, notRelDur );

            // Starts disabled to match the preselected permanent option. The duration is editable
            // only after the user switches to timed.
            mCommonValuesUiElements[MODULE.CM_NOTIFICATION_RELAIS_DURATION].Enabled = false;
            #endregion

            generalData.addControlToFlowLayout( cbGroupBox );


            //2 shev
            AuFlowLayoutGroupBox shevData = mPropertiesTabPage.getNewFlowLayoutGroupBox( "_SHEV", layoutColumns: 2 , width: 900);

            // shev surveillance

            //bgu: BGU surveillance open
            cbGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox( 1, "_BGU_BEHAVIOUR", AuColors.ventColorLight );

            // The break glass unit open surveillance offers three levels: off, show failure, or
            // show failure and trigger SHEV.
            AuRadioButtonsContainer rbContainerBgu = AuUiElementFactory.getNewRadioButtonsContainer( "_BGU_EMG_OPEN_SURVEILLANCE", 1, AuColors.ventColorLight, width: 410  );
            AuUiElementFactory.addNewIdRadioButton( rbContainerBgu, "_BGU_OFF", 0, isSelected: true );
            AuUiElementFactory.addNewIdRadioButton( rbContainerBgu, "_BGU_SHOW_FAILURE", 1 );
            AuUiElementFactory.addNewIdRadioButton( rbContainerBgu, "_BGU_SHOW_FAILURE_AND_TRIGGER_SHEV", 2 );

            mCommonValuesUiElements.Add( MODULE.CM_BREAK_GLASS_UNIT_OPEN_SURVEILLANCE, rbContainerBgu );

            cbGroupBox.addControl( rbContainerBgu, true, true );

            //bgu: BGU surveillance reset
            AuRadioButtonsContainer rbContainerBguReset = AuUiElementFactory.getNewRadioButtonsContainer( "_BGU_EMG_RESET_SURVEILLANCE", 1, AuColors.ventColorLight, width: 410 );
            // Reset surveillance adds a fourth option with id 3, which evaluates the smoke
            // detector, on top of the three levels used for open surveillance.
            AuUiElementFactory.addNewIdRadioButton( rbContainerBguReset, "_EMG_RESET_OFF", 0, isSelected: true );
            AuUiElementFactory.addNewIdRadioButton( rbContainerBguReset, "_EMG_RESET_SHOW_FAILURE", 1 );
            AuUiElementFactory.addNewIdRadioButton( rbContainerBguReset, "_EMG_RESET_SHOW_FAILURE_AND_TRIGGER_SHEV", 2 );
            AuUiElementFactory.addNewIdRadioButton( rbContainerBguReset, "_SHOW_FAILURE_AND_EVALUATE_SD", 3 );

            mCommonValuesUiElements.Add( MODULE.CM_BREAK_GLASS_UNIT_RESET_SURVEILLANCE, rbContainerBguReset );

            cbGroupBox.addControl( rbContainerBguReset, true, true );

            // shev: reset sdmls on shev close
            mCommonValuesUiElements.Add( MODULE.CM_SHEV_RESET_SMDL_ON_RESET, AuUiElementFactory.addNewCheckBox( cbGroupBox, "_RESET_SDMLS_ON_SHEV_CLOSE" ) );

            // shev: front button is reset trigger
            mCommonValuesUiElements.Add( MODULE.CM_FRONT_BTN_DOES_RESET, AuUiElementFactory.addNewCheckBox( cbGroupBox, "_FRONT_BUTTON_DOES_SHEV_CLOSE" ) );
            mCommonValuesUiElements.Add( MODULE.CM_SHEV_10_SEC_OVERRIDE, AuUiElementFactory.addNewCheckBox( cbGroupBox, "_10_SEC_OVERRIDE" ) );
            shevData.addControlToFlowLayout( cbGroupBox );

            // sd: smoke detector behaviour
            cbGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox( 1, "_SMOKE_DETECTOR_BEHAVIOUR", AuColors.ventColorLight );

            AuRadioButtonsContainer rbContainerSdns1 = AuUiElementFactory.getNewRadioButtonsContainer( "_LINE1", 1, AuColors.ventColorLight, width: 410 );
            AuUiElementFactory.addNewIdRadioButton( rbContainerSdns1, "_SD_1_OFF", 0, isSelected: true );
            AuUiElementFactory.addNewIdRadioButton( rbContainerSdns1, "_SD_1_SHOW_FAILURE", 1 );
            AuUiElementFactory.addNewIdRadioButton( rbContainerSdns1, "_SD_1_SHOW_FAILURE_AND_TRIGGER_SHEV", 2 );

            mCommonValuesUiElements.Add( MODULE.CM_SMOKE_DETECTOR_LINE_1_SURVEILLANCE, rbContainerSdns1 );
            cbGroupBox.addControl( rbContainerSdns1, true, true );

            AuRadioButtonsContainer rbContainerSdns2 = AuUiElementFactory.getNewRadioButtonsContainer( "_LINE2", 1, AuColors.ventColorLight, width: 410 );
            AuUiElementFactory.addNewIdRadioButton( rbContainerSdns2, "_SD_2_OFF", 0, isSelected: true );
            AuUiElementFactory.addNewIdRadioButton( rbContainerSdns2, "_SD_2_SHOW_FAILURE", 1 );
            AuUiElementFactory.addNewIdRadioButton( rbContainerSdns2, "_SD_2_SHOW_FAILURE_AND_TRIGGER_SHEV", 2 );

            mCommonValuesUiElements.Add( MODULE.CM_SMOKE_DETECTOR_LINE_2_SURVEILLANCE, rbContainerSdns2 );
            cbGroupBox.addControl( rbContainerSdns2, true, true );

            // sd: sd ns1 is bmz signal
            mCommonValuesUiElements.Add( MODULE.CM_BMZ_SIGNAL_LINE_1, AuUiElementFactory.addNewCheckBox( cbGroupBox, "_IS_SMOKE_DETECTOR_ONE_BMZ" ) );

            // sd: sd ns2 is bmz signal
            mCommonValuesUiElements.Add( MODULE.CM_BMZ_SIGNAL_LINE_2, AuUiElementFactory.addNewCheckBox( cbGroupBox, "_IS_SMOKE_DETECTOR_TWO_BMZ" ) );
            shevData.addControlToFlowLayout( cbGroupBox );

            //3POS
            AuFlowLayoutGroupBox posData = mPropertiesTabPage.getNewFlowLayoutGroupBox( "_VENT", layoutColumns: 2, width: 900);

            //pos: switching open
            cbGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox( 1, "_SWITCH_MODE_OPEN", AuColors.ventColorLight );

            // pos: switching open: sustain
            mCommonValuesUiElements.Add( MODULE.CM_VENT_MODE_OPEN_SUSTAIN, AuUiElementFactory.addNewRadioButton( cbGroupBox, "_SUSTAIN_OPEN" ) );

            // pos: switching open: sustain w stop
            mCommonValuesUiElements.Add( MODULE.CM_VENT_MODE_OPEN_SUSTAIN_W_STOP, AuUiElementFactory.addNewRadioButton( cbGroupBox, "_SUSTAIN_WITH_STOP_OPEN", onVentModeOpenSustainWStopChanged ) );

            // pos: switching open: deadman
            mCommonValuesUiElements.Add( MODULE.CM_VENT_MODE_OPEN_DEADMAN, AuUiElementFactory.addNewRadioButton( cbGroupBox, "_DEADMAN_OPEN" ) );
            posData.addControlToFlowLayout( cbGroupBox );

            //pos: switching close
            cbGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox( 1, "_SWITCH_MODE_CLOSE", AuColors.ventColorLight );

            // pos: switching close: sustain
            mCommonValuesUiElements.Add( MODULE.CM_VENT_MODE_CLOSE_SUSTAIN, AuUiElementFactory.addNewRadioButton( cbGroupBox, "_SUSTAIN_CLOSE" ) );

            // pos: switching close: sustain w stop
            mCommonValuesUiElements.Add( MODULE.CM_VENT_MODE_CLOSE_SUSTAIN_W_STOP, AuUiElementFactory.addNewRadioButton( cbGroupBox, "_SUSTAIN_WITH_STOP_CLOSE", onVentModeCloseSustainWStopChanged ) );

            // pos: switching close: deadman
            mCommonValuesUiElements.Add( MODULE.CM_VENT_MODE_CLOSE_DEADMAN, AuUiElementFactory.addNewRadioButton( cbGroupBox, "_DEADMAN_CLOSE" ) );
            posData.addControlToFlowLayout( cbGroupBox );



        }



        /// <summary>
        /// Checks and sets the dependen members for the actual model in relation to model setting on UI update.
        /// </summary>
        /// <param name="model"></param>
        protected override List<MODULE> setDependentValues( StandardModuleModel model )
        {
            // Returns a new empty list whatever the model holds, so this view reports no dependent
            // members.
            return new List<MODULE>();
        }


        /// <summary>
        ///  EventHandler for selecting notification relais switching behaviour permanent ( value ), 
        /// sets numeric input to 'one' an deactivate the numeric inputfield.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void onNotificationRelaisSwitchingBehaviourPermanentChanged( object sender , EventArgs e )
        {
            // The radio button is only checked for being non-null; the handler does not look at
            // whether it was checked or unchecked.
            RadioButton rb = sender as RadioButton;

            if ( rb != null )
            {
                // Looks the duration input up by key from the map filled in initializeUi; the "as"
                // cast leaves nu null if the stored control is of another type.
                AuNumericInput nu = mCommonValuesUiElements[MODULE.CM_NOTIFICATION_RELAIS_DURATION] as AuNumericInput;

                if ( nu != null )
                {
                    // A permanent relay forces the duration to 1 and locks the field, so a stale
                    // timed value is not left editable.
                    nu.value = 1;
                    nu.Enabled = false;
                }
            }

        }


        /// <summary>
        /// This is the counterpart to the onNotificationRelaisSwitchingBehaviourPermanentChanged Method. It enables
        /// the numeric input for user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void onNotificationRelaisSwitchingBehaviourTimedChanged( object sender , EventArgs e )
        {
            // Any change event coming from a radio button enables the duration input, and it is
            // never disabled here.
            RadioButton rb = sender as RadioButton;

            if ( rb != null )
                mCommonValuesUiElements[MODULE.CM_NOTIFICATION_RELAIS_DURATION].Enabled = true;

        }

        /// <summary>
        /// Method is called when the user has changed the notification relais duration.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onNotificationRelaisTimeDurationChanged( object sender , EventArgs e )
        {
            AuNumericInput nu = sender as AuNumericInput;
            if ( nu != null )
            {
                RadioButton rb = (nu.value > 0) ? mCommonValuesUiElements[MODULE.CM_NOTIFICATION_RELAIS_DURATION] as RadioButton : mCommonValuesUiElements[MODULE.CM_NOTIFICATION_RELAIS_DURATION] as RadioButton;
                if ( rb != null )
                    rb.Checked = true;
            }


        }

        /// <summary>
        /// Keeps the modes consistent: while close is sustain with stop, open cannot be deadman.
        /// The handler reads the stored close button instead of the sender, so it acts on that
        /// button's current Checked state.
        /// </summary>
        void onVentModeCloseSustainWStopChanged( object sender , EventArgs e )
        {
            // The direct cast assumes initializeUi has registered this key; otherwise the indexer
            // lookup fails.
            RadioButton r = (RadioButton)mCommonValuesUiElements[MODULE.CM_VENT_MODE_CLOSE_SUSTAIN_W_STOP];

            if ( r.Checked )
            {
                if ( mCommonValuesUiElements.ContainsKey( MODULE.CM_VENT_MODE_OPEN_DEADMAN ) )
                {
                    // If open deadman is currently selected, the selection moves to open sustain
                    // before deadman is disabled, so no disabled option stays selected.
                    if ( ( (RadioButton)mCommonValuesUiElements[MODULE.CM_VENT_MODE_OPEN_DEADMAN] ).Checked
                        && mCommonValuesUiElements.ContainsKey( MODULE.CM_VENT_MODE_OPEN_SUSTAIN ) )
                        ( (RadioButton)mCommonValuesUiElements[MODULE.CM_VENT_MODE_OPEN_SUSTAIN] ).Checked = true;

                    // Disables open deadman for as long as close sustain with stop stays checked.
                    mCommonValuesUiElements[MODULE.CM_VENT_MODE_OPEN_DEADMAN].Enabled = false;

                }

            }
            else
            {
                // When close sustain with stop is cleared, open deadman becomes selectable again.
                if ( mCommonValuesUiElements.ContainsKey( MODULE.CM_VENT_MODE_OPEN_SUSTAIN ) )
                    mCommonValuesUiElements[MODULE.CM_VENT_MODE_OPEN_DEADMAN].Enabled = true;

            }

        }


        /// <summary>
        /// Mirror image of onVentModeCloseSustainWStopChanged: while open is sustain with stop,
        /// close cannot be deadman.
        /// </summary>
        void onVentModeOpenSustainWStopChanged( object sender , EventArgs e )
        {
            RadioButton r = (RadioButton)mCommonValuesUiElements[MODULE.CM_VENT_MODE_OPEN_SUSTAIN_W_STOP];

            if ( r.Checked )
            {
                if ( mCommonValuesUiElements.ContainsKey( MODULE.CM_VENT_MODE_CLOSE_DEADMAN ) )
                {
                    // If close deadman is currently selected, the selection moves to close sustain
                    // before deadman is disabled. For example, with close deadman selected,
                    // choosing open sustain with stop leaves close sustain checked and close
                    // deadman greyed out.
                    if ( ( (RadioButton)mCommonValuesUiElements[MODULE.CM_VENT_MODE_CLOSE_DEADMAN] ).Checked
                        && mCommonValuesUiElements.ContainsKey( MODULE.CM_VENT_MODE_CLOSE_SUSTAIN ) )
                        ( (RadioButton)mCommonValuesUiElements[MODULE.CM_VENT_MODE_CLOSE_SUSTAIN] ).Checked = true;

                    // Disables close deadman until open sustain with stop is cleared again.
                    mCommonValuesUiElements[MODULE.CM_VENT_MODE_CLOSE_DEADMAN].Enabled = false;

                }

            }
            else
            {
                // Clearing open sustain with stop makes close deadman selectable again.
                if ( mCommonValuesUiElements.ContainsKey( MODULE.CM_VENT_MODE_CLOSE_SUSTAIN ) )
                    mCommonValuesUiElements[MODULE.CM_VENT_MODE_CLOSE_DEADMAN].Enabled = true;

            }

        }


        #endregion
    }

}
