/*
 * Builds the default model of an intelligent drive module. The constructor tags the instance as
 * ModuleType.IDM and seeds mSpecificValues with one default per configuration key. It then
 * attaches a drive-line failure sensor and an external open vent switch, and adds one drive-line
 * actor for each of the SHEV, VENT and WEATHER event groups. Last, it fills mLiveValues with
 * display placeholders. All of this state lives in fields inherited from StandardModuleModel,
 * which are set up before this body runs, and options shared with the plain drive module reuse DM_
 * keys and DriveModule.NotContactOption.
 */
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIALIB.Konfig;
using System;
using System.Collections.Generic;

namespace JALBETIA.ManagerLayer.Models.Modules
{
    [Serializable()]
    public class IntelligentDriveModule : StandardModuleModel
    {
        public IntelligentDriveModule(string name, byte id, byte canId, Dictionary<string, Dictionary<ConfigItems.MODULE, Object>> liveData = null) : base(name, id, canId, liveData)
        {
            mType = ModuleType.IDM;

            // Both notification contacts start as NONE, and each gets its own NotContactOption
            // instance, so the two entries never share one object.
            mSpecificValues.Add(ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1, new DriveModule.NotContactOption(DriveModule.NotContactOption.Value.NONE));
            mSpecificValues.Add(ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2, new DriveModule.NotContactOption(DriveModule.NotContactOption.Value.NONE));



            // Values are boxed with their exact type: these percents are int, while the lock timer
            // and analog thresholds below are decimal. Code reading them back must unbox to that
            // same type, since unboxing a boxed int as decimal throws InvalidCastException.
            mSpecificValues.Add(ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_1, 0);

            mSpecificValues.Add(ConfigItems.MODULE.IDM_STROKE_EVALUATION_REACTION_1, new DriveModule.NotContactOption(DriveModule.NotContactOption.Value.NONE));

            mSpecificValues.Add(ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_2, 0);

            mSpecificValues.Add(ConfigItems.MODULE.IDM_STROKE_EVALUATION_REACTION_2, new DriveModule.NotContactOption(DriveModule.NotContactOption.Value.NONE));


            mSpecificValues.Add(ConfigItems.MODULE.IDM_ALLOWED_WIND_DIRECTION, 255);



            mSpecificValues.Add(ConfigItems.MODULE.DM_USE_IGNORE_LOCK_INPUT, false);
            mSpecificValues.Add(ConfigItems.MODULE.DM_IGNORE_LOCK_INPUT_AFTER, (decimal)0);

            mSpecificValues.Add(ConfigItems.MODULE.IDM_VENT_MODE_OPEN_SUSTAIN, true);
            mSpecificValues.Add(ConfigItems.MODULE.IDM_VENT_MODE_OPEN_SUSTAIN_W_STOP, false);
            mSpecificValues.Add(ConfigItems.MODULE.IDM_VENT_MODE_OPEN_STEP_AUTO, false);

            mSpecificValues.Add(ConfigItems.MODULE.IDM_VENT_MODE_CLOSE_SUSTAIN, true);
            mSpecificValues.Add(ConfigItems.MODULE.IDM_VENT_MODE_CLOSE_SUSTAIN_W_STOP, false);



            mSpecificValues.Add(ConfigItems.MODULE.IDM_USE_ANALOG_INPUT, false);


            // The (decimal) casts matter: without them 0 and 5 would be boxed as int and 0.333 as
            // double, and reads that unbox these keys as decimal would fail.
            mSpecificValues.Add(ConfigItems.MODULE.IDM_LOWER, (decimal)0);
            mSpecificValues.Add(ConfigItems.MODULE.IDM_HIGHER, (decimal)5);
            mSpecificValues.Add(ConfigItems.MODULE.IDM_HYSTERESE, (decimal)0.333);


            mSpecificValues.Add(ConfigItems.MODULE.IDM_USE_RUNTIME_MODE, false);

            mSpecificValues.Add(ConfigItems.MODULE.IDM_DRIVES_CLOSE_AFTER, 0);
            mSpecificValues.Add(ConfigItems.MODULE.IDM_DRIVES_CLOSE_TO_POSITION, 100);
            mSpecificValues.Add(ConfigItems.MODULE.IDM_DRIVES_CLOSE_WITH_SPEED, 80);



            // Every sensor and actor receives this module as owner. The three actors differ only
            // in event group, so the ones added here give one drive-line actor per group.
            mSensors.Add(new DriveLineFailureSensor(this, EventGroupController.Type.SHEV));
            mSensors.Add(new VentSwitchSensor(this, VentSwitchSensor.Function.OPEN, VentSwitchSensor.ButtonType.EXTERNAL));

            mActors.Add(new DriveLineActor(this, EventGroupController.Type.SHEV));
            mActors.Add(new DriveLineActor(this, EventGroupController.Type.VENT));
            mActors.Add(new DriveLineActor(this, EventGroupController.Type.WEATHER));

            // Live values are grouped by section key and hold display text: fixed readings such as
            // "24V" and "0 %", and localized not-available or off strings. This assignment runs
            // after the base constructor, so these defaults are what mLiveValues holds once
            // construction ends.
            mLiveValues = new Dictionary<string, Dictionary<ConfigItems.MODULE, object>>() {
                { "_INPUTS", new Dictionary<ConfigItems.MODULE, object>(){ { ConfigItems.MODULE.IDM_V_SUPPLY_PLUS, "24V" }, { ConfigItems.MODULE.IDM_V_SUPPLY_MINUS, "24V" }, { ConfigItems.MODULE.IDM_CONTROL_VOLTAGE, "24V" }, { ConfigItems.MODULE.IDM_CLAMP_1_DRIVE_LINE, "24V" }, { ConfigItems.MODULE.IDM_CLAMP_2_DRIVE_LINE, "24V" }, { ConfigItems.MODULE.IDM_CONTROL_INPUT_1, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.IDM_CONTROL_INPUT_2, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.IDM_STATE_SWITCH, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.IDM_STATE_END_POSITION_DRIVE, JALBETIA.Resources.Languages.strings._NA } }},
                { "_DRIVE_LINE_SYSTEM", new Dictionary<ConfigItems.MODULE, object>() { { ConfigItems.MODULE.IDM_STATE_LK3, "0 %" }, { ConfigItems.MODULE.IDM_CURRENT_SPEED, "0,0 mm/s" } }},
                { "_LEDS", new Dictionary<ConfigItems.MODULE, object>() { { ConfigItems.MODULE.IDM_OPERATION, JALBETIA.Resources.Languages.strings._OFF }, { ConfigItems.MODULE.IDM_ERROR, JALBETIA.Resources.Languages.strings._OFF }, { ConfigItems.MODULE.IDM_ALARM, JALBETIA.Resources.Languages.strings._OFF } } }
            };
        }
    }
}
