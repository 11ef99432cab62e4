/*
 * Defines the drive module model. The constructor records the module type and stores default
 * settings in the inherited mSpecificValues: delays, the two notification contacts, lock-input
 * handling, operation mode, vent modes and vent runtime. It then registers the module's sensors
 * and actors and fills mLiveValues with placeholder readings grouped by section. The nested
 * NotContactOption says what a notification contact reports and, for an RM6 contact, which CAN
 * unit, RM6 module and output it refers to.
 */
using System;
using System.Collections.Generic;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIA.Resources;
using JALBETIA.Resources.Languages;

namespace JALBETIA.ManagerLayer.Models.Modules
{
  [System.Serializable]
  public class DriveModule : StandardModuleModel
  {
    /// <summary>
    /// Operation modes as stored in DM_OPERATION_MODE: standard, magnet, pressure gas.
    /// </summary>
    public enum VentilationModes
    {
      /// <summary>
      /// These numbers are the int values stored in the setting, so the constructor's default
      /// DM_OPERATION_MODE of 0 corresponds to Raflamat.
      /// </summary>
      Raflamat = 0,
      RaflamatMagnet = 1,
      Rda = 2
    }

    /// <summary>
    /// Immutable value object: the constructors set every field, and the properties only expose
    /// them.
    /// </summary>
    [System.Serializable]
    public class NotContactOption
    {
      public enum Value
      {
        NONE,
        END_POS_OPEN,
        END_POS_CLOSE,
        LOCK_SIG_OPEN,
        LOCK_SIG_CLOSE,
        LOCK_SIG_OPEN_AND_CLOSE,
        RM6_CONTACT
      }

      #region Instanzvariablen

      private ushort mCanId;
      private ushort mModuleId;
      private ushort mRelaisId;
      private Value mValue;

      #endregion

      #region Konstruktoren

      public NotContactOption(Value value, ushort canId, ushort moduleId, ushort relaisId)
      {
        mValue = value;
        mCanId = canId;
        mModuleId = moduleId;
        mRelaisId = relaisId;
      }

      /// <summary>
      /// Leaves the CAN, module and relay ids at 0, so any two options built this way with NONE
      /// compare equal.
      /// </summary>
      public NotContactOption(Value value)
      {
        mValue = value;
      }

      #endregion

      #region Getter / Setter

      public ushort canId
      {
        get { return mCanId; }
      }

      public ushort moduleId
      {
        get { return mModuleId; }
      }

      public ushort relaisId
      {
        get { return mRelaisId; }
      }

      public Value value
      {
        get { return mValue; }
      }

      #endregion

      #region Methoden

      /// <summary>
      /// Compares all four fields. An argument that is not a NotContactOption, including null, goes
      /// to object equality, which then yields false.
      /// </summary>
      public override bool Equals(object obj)
      {
        var other = obj as NotContactOption;
        if (other != null)
        {
          if (mCanId == other.canId &&
              mValue == other.value &&
              mModuleId == other.moduleId &&
              mRelaisId == other.relaisId)
            return true;
        }
        else
          return base.Equals(obj);
        return false;
      }

      public override string ToString()
      {
        // An RM6 contact gets a label built from localized strings and the three ids; for example
        // canId 2, moduleId 1, relaisId 3 gives "<_CU> 2 RM6 1 <_OUTP> 3". Every other value is
        // looked up under resource key "_" plus the enum name, such as "_END_POS_OPEN".
        switch (mValue)
        {
          case(Value.RM6_CONTACT):
          {
            var str = strings._CU;
            str += " " + mCanId;
            str += " RM6 " + mModuleId;
            str += " " + strings._OUTP + " " + mRelaisId;
            return str;
          }
          default:
            return Languages.getString("_" + mValue.ToString());
        }
      }

      #endregion
    }

    #region Konstruktor

    public DriveModule(string name, byte id, ModuleType moduleType, byte canId,
      Dictionary<string, Dictionary<ConfigItems.MODULE, dynamic>> liveData = null) : base(name, id, canId, liveData)
    {
      // The caller chooses the module type, because the base constructor receives only name, id,
      // CAN id and live data.
      mType = moduleType;

      // Values are stored as dynamic, so the literal types are what readers later get: 0.0 and 0.2
      // are double, 300M and the other M literals are decimal, and 255 and the operation mode are
      // int.
      mSpecificValues.Add(ConfigItems.MODULE.DM_ON_DELAY, 0.0);
      mSpecificValues.Add(ConfigItems.MODULE.DM_TURN_DELAY, 0.2);
      mSpecificValues.Add(ConfigItems.MODULE.DM_OFF_DELAY, 300M);
      mSpecificValues.Add(ConfigItems.MODULE.DM_ALLOWED_WIND_DIRECTION, 255);

      // Both notification contacts default to NONE with all ids at 0.
      mSpecificValues.Add(ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1,
        new NotContactOption(NotContactOption.Value.NONE));
      mSpecificValues.Add(ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2,
        new NotContactOption(NotContactOption.Value.NONE));

      mSpecificValues.Add(ConfigItems.MODULE.DM_USE_IGNORE_LOCK_INPUT, false);
      mSpecificValues.Add(ConfigItems.MODULE.DM_IGNORE_LOCK_INPUT_AFTER, 0M);
      mSpecificValues.Add(ConfigItems.MODULE.DM_OPERATION_MODE, 0);
      mSpecificValues.Add(ConfigItems.MODULE.DM_DGB_DURATION, 0M);

      // For both opening and closing, only the sustain variant is enabled by default.
      mSpecificValues.Add(ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN, true);
      mSpecificValues.Add(ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN_W_STOP, false);
      mSpecificValues.Add(ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN, false);
      mSpecificValues.Add(ConfigItems.MODULE.DM_VENT_MODE_OPEN_STEP_AUTO, false);

      mSpecificValues.Add(ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN, true);
      mSpecificValues.Add(ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN_W_STOP, false);
      mSpecificValues.Add(ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN, false);

      mSpecificValues.Add(ConfigItems.MODULE.DM_VENT_RUNTIME, 0M);
      mSpecificValues.Add(ConfigItems.MODULE.DM_VENT_DURATION, 0M);
      mSpecificValues.Add(ConfigItems.MODULE.DM_USE_VENT_RUNTIME, false);
      mSpecificValues.Add(ConfigItems.MODULE.DM_USE_VENT_DURATION, false);

      // Registers one drive-line failure sensor in the SHEV group and one external open vent
      // switch. The three actors below give the drive line one actor for each event group: SHEV,
      // VENT and WEATHER.
      mSensors.Add(new DriveLineFailureSensor(this, EventGroupController.Type.SHEV));
      mSensors.Add(new VentSwitchSensor(this, VentSwitchSensor.Function.OPEN, VentSwitchSensor.ButtonType.EXTERNAL));

      mActors.Add(new DriveLineActor(this, EventGroupController.Type.SHEV));
      mActors.Add(new DriveLineActor(this, EventGroupController.Type.VENT));
      mActors.Add(new DriveLineActor(this, EventGroupController.Type.WEATHER));

      // Placeholder display strings grouped under "_INPUTS", "_OUTPUTS" and "_LEDS". Every value
      // is text, so DM_CYCLES holds the string "512", not a number.
      mLiveValues = new Dictionary<string, Dictionary<ConfigItems.MODULE, dynamic>>
      {
        {
          "_INPUTS",
          new Dictionary<ConfigItems.MODULE, dynamic>
          {
            { ConfigItems.MODULE.DM_V_SUPPLY_PLUS, "24V" },
            { ConfigItems.MODULE.DM_V_SUPPLY_MINUS, "24V" },
            { ConfigItems.MODULE.DM_CONTROL_VOLTAGE, "24V" },
            { ConfigItems.MODULE.DM_CLAMP_1_DRIVE_LINE, "24V" },
            { ConfigItems.MODULE.DM_CLAMP_2_DRIVE_LINE, "24V" },
            { ConfigItems.MODULE.DM_DRIVE_MONITORING, "24V" },
            { ConfigItems.MODULE.DM_STATE_SWITCH, strings._NA },
            { ConfigItems.MODULE.DM_STATE_END_POSITION_DRIVE, strings._NA },
            { ConfigItems.MODULE.DM_CYCLES, "512" }
          }
        },
        {
          "_OUTPUTS",
          new Dictionary<ConfigItems.MODULE, dynamic>
          {
            { ConfigItems.MODULE.DM_OUTPUT_CLOSE, strings._OFF },
            { ConfigItems.MODULE.DM_OUTPUT_OPEN, strings._OFF },
            { ConfigItems.MODULE.DM_DRIVE_LINE, strings._OFF }
          }
        },
        {
          "_LEDS",
          new Dictionary<ConfigItems.MODULE, dynamic>
          {
            { ConfigItems.MODULE.DM_OPERATION, strings._OFF },
            { ConfigItems.MODULE.DM_ERROR, strings._OFF },
            { ConfigItems.MODULE.DM_ALARM, strings._OFF }
          }
        }
      };
    }

    #endregion
  }
}
