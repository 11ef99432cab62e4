/*
 * Models the control module that watches break-glass units and smoke detector lines. The
 * constructor records the module type and stores default settings for the notification relay, line
 * surveillance, reset behaviour, signal lines and vent modes. It registers four sensors and fills
 * placeholder readings only when no live data is supplied. getSensor lets callers find one of
 * those sensors by event group and sensor type; smoke detectors are further selected by line
 * number.
 */
using System.Collections.Generic;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIA.Resources;
using JALBETIA.Resources.Languages;
using JALBETIALIB.Konfig;

namespace JALBETIA.ManagerLayer.Models.Modules
{
  [System.Serializable]
  public class SensorModule : StandardModuleModel
  {
    #region Konstruktor

    public SensorModule(string name, byte id, ModuleType moduleType, byte canId,
      Dictionary<string, Dictionary<ConfigItems.MODULE, dynamic>> liveData = null) : base(name, id, canId, liveData)
    {
      mType = moduleType;

      // By default permanent switching is on and timed switching is off; the duration of 1M is
      // stored as a decimal.
      mSpecificValues.Add(ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_TRIGGER, RelaisTrigger.SWITCHED_WHEN_IS_SHEV);
      mSpecificValues.Add(ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_DURATION, 1M);
      mSpecificValues.Add(ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_PERMANENT, true);
      mSpecificValues.Add(ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_TIMED, false);

      // All four surveillance settings start at SHOW_FAILURE.
      mSpecificValues.Add(ConfigItems.MODULE.CM_BREAK_GLASS_UNIT_OPEN_SURVEILLANCE, Surveillance.SHOW_FAILURE);
      mSpecificValues.Add(ConfigItems.MODULE.CM_BREAK_GLASS_UNIT_RESET_SURVEILLANCE, Surveillance.SHOW_FAILURE);

      mSpecificValues.Add(ConfigItems.MODULE.CM_SMOKE_DETECTOR_LINE_1_SURVEILLANCE, Surveillance.SHOW_FAILURE);
      mSpecificValues.Add(ConfigItems.MODULE.CM_SMOKE_DETECTOR_LINE_2_SURVEILLANCE, Surveillance.SHOW_FAILURE);

      mSpecificValues.Add(ConfigItems.MODULE.CM_SHEV_RESET_SMDL_ON_RESET, false);
      mSpecificValues.Add(ConfigItems.MODULE.CM_FRONT_BTN_DOES_RESET, true);
      mSpecificValues.Add(ConfigItems.MODULE.CM_SHEV_10_SEC_OVERRIDE, false);
      mSpecificValues.Add(ConfigItems.MODULE.CM_BMZ_SIGNAL_LINE_1, false);
      mSpecificValues.Add(ConfigItems.MODULE.CM_BMZ_SIGNAL_LINE_2, false);

      mSpecificValues.Add(ConfigItems.MODULE.CM_VENT_MODE_OPEN_SUSTAIN, true);
      mSpecificValues.Add(ConfigItems.MODULE.CM_VENT_MODE_OPEN_SUSTAIN_W_STOP, false);
      mSpecificValues.Add(ConfigItems.MODULE.CM_VENT_MODE_OPEN_DEADMAN, false);
      mSpecificValues.Add(ConfigItems.MODULE.CM_VENT_MODE_CLOSE_SUSTAIN, true);
      mSpecificValues.Add(ConfigItems.MODULE.CM_VENT_MODE_CLOSE_SUSTAIN_W_STOP, false);
      mSpecificValues.Add(ConfigItems.MODULE.CM_VENT_MODE_CLOSE_DEADMAN, false);

      // Two smoke detector sensors with line ids 1 and 2. SmokeDetectorSensor maps them to
      // SMOKE_DETECTOR_ONE and SMOKE_DETECTOR_TWO, and getSensor also checks the line id.
      mSensors.Add(new BreakingGlassUnitOpenSensor(this));
      mSensors.Add(new SmokeDetectorSensor(this, 1));
      mSensors.Add(new SmokeDetectorSensor(this, 2));
      mSensors.Add(new VentSwitchSensor(this, VentSwitchSensor.Function.OPEN, VentSwitchSensor.ButtonType.EXTERNAL));

      // When liveData is given, this constructor leaves mLiveValues untouched.
      if (liveData == null)
      mLiveValues = new Dictionary<string, Dictionary<ConfigItems.MODULE, dynamic>>
      {
        {
          "_INPUTS",
          new Dictionary<ConfigItems.MODULE, dynamic>
          {
            { ConfigItems.MODULE.CM_CONTROL_VOLTAGE, "24V" },
            { ConfigItems.MODULE.CM_CURRENT_BGU_OPEN, "24V" },
            { ConfigItems.MODULE.CM_CURRENT_SMOKE_DETECTOR_1, "24V" },
            { ConfigItems.MODULE.CM_CURRENT_SMOKE_DETECTOR_2, "24V" },
            { ConfigItems.MODULE.CM_CURRENT_BGU_CLOSE, "24V" },
            { ConfigItems.MODULE.CM_STATE_SWITCHES, "24V" },
            { ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_SIGNAL_BEHAVIOUR, strings._OFF }
          }
        },
        {
          "_OUTPUTS",
          new Dictionary<ConfigItems.MODULE, dynamic>
          {
            { ConfigItems.MODULE.CM_OUTPUT_ALARM, strings._OFF },
            { ConfigItems.MODULE.CM_OUTPUT_WINDOW_OPEN, strings._OFF },
            { ConfigItems.MODULE.CM_OUTPUT_OPERATION, strings._OFF },
            { ConfigItems.MODULE.CM_OUTPUT_ERROR, strings._OFF }
          }
        },
        {
          "_LEDS",
          new Dictionary<ConfigItems.MODULE, dynamic>
          {
            { ConfigItems.MODULE.CM_ALARM, strings._OFF },
            { ConfigItems.MODULE.CM_OPERATION, strings._OFF },
            { ConfigItems.MODULE.CM_ERROR, strings._OFF }
          }
        }
      };
    }

    #endregion

    /// <summary>
    /// Linear search that returns the first sensor whose event group and sensor type both match. A
    /// smoke detector must also have lineId equal to smokeDetectorId. Matching sensors of any class
    /// other than smoke detectors, break-glass units and vent switches are skipped. Returns null
    /// when nothing qualifies.
    /// </summary>
    public IAuSensorActor getSensor(EventGroupController.Type type, AuSensorActorType sensorActorType,
      int smokeDetectorId = -1)
    {
      foreach (var sensor in sensors)
      {
        if (sensor.getEventGroupType() == type &&
            sensor.getSensorActorType() == sensorActorType)
        {
          // With the default smokeDetectorId of -1, no smoke detector here matches, since their
          // lines are 1 and 2. So getSensor(SHEV, SMOKE_DETECTOR_TWO) returns null, while passing
          // 2 returns the second detector.
          if (sensor is SmokeDetectorSensor)
          {
            if (((SmokeDetectorSensor) sensor).lineId == smokeDetectorId)
              return sensor;
          }
          else if (sensor is BreakingGlassUnitCloseSensor || sensor is BreakingGlassUnitOpenSensor ||
                   sensor is VentSwitchSensor)
            return sensor;
        }
      }

      return null;
    }
  }
}
