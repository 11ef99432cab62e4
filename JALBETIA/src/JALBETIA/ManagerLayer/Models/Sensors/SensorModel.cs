/*
 * Defines the sensor hierarchy rooted at AuSensor, which holds the owning module and a state and
 * implements IAuSensorActor. Each subclass either fixes its event group or takes it from the
 * constructor, and it reports its own sensor type. Most subclasses build a display name from the
 * module name and id, a label, and, when showUsage is true, the usage count that the
 * EventGroupManager singleton reports for that sensor. AuSensor.equals compares sensors by module
 * identity, state, event group and sensor type; switch ids tell KNX sensors apart.
 */
using System;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.Resources.Languages;
using JALBETIALIB.Konfig;

namespace JALBETIA.ManagerLayer.Models.Sensors
{
  /// <summary>
  /// Its overrides return the same event group, sensor type and name format as RainSensor, so it
  /// differs only as a runtime type.
  /// </summary>
  [System.Serializable]
  public class KNXRainSensor : RainSensor
  {
    public KNXRainSensor(StandardModuleModel module) : base(module)
    {
    }

    public override EventGroupController.Type getEventGroupType()
    {
      return EventGroupController.Type.WEATHER;
    }

    public override string getName(bool showUsage = true)
    {
      // The label comes from resource key "_" plus the enum name, e.g. "_RAIN". With showUsage
      // false, the usage count is left off.
      return mModule.name + mModule.id + " " + Languages.getString("_" + getSensorActorType().ToString()) +
             (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
    }

    public override AuSensorActorType getSensorActorType()
    {
      return AuSensorActorType.RAIN;
    }
  }

  /// <summary>
  /// Mirrors KNXRainSensor for wind: WEATHER group, WIND type and a localized label.
  /// </summary>
  [System.Serializable]
  public class KNXWindSensor : WindSensor
  {
    public KNXWindSensor(StandardModuleModel module) : base(module)
    {
    }

    public override EventGroupController.Type getEventGroupType()
    {
      return EventGroupController.Type.WEATHER;
    }

    public override string getName(bool showUsage = true)
    {
      return mModule.name + mModule.id + " " + Languages.getString("_" + getSensorActorType().ToString()) +
             (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
    }

    public override AuSensorActorType getSensorActorType()
    {
      return AuSensorActorType.WIND;
    }
  }

  /// <summary>
  /// Break-glass open sensor in the SHEV group; SensorModule registers one per module.
  /// </summary>
  [System.Serializable]
  public class BreakingGlassUnitOpenSensor : AuSensor
  {
    public BreakingGlassUnitOpenSensor(StandardModuleModel module) : base(module)
    {
    }

    public override EventGroupController.Type getEventGroupType()
    {
      return EventGroupController.Type.SHEV;
    }

    public override string getName(bool showUsage = true)
    {
      return mModule.name + mModule.id + " " + Languages.getString("_" + getSensorActorType().ToString()) +
             (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
    }

    public override AuSensorActorType getSensorActorType()
    {
      return AuSensorActorType.BREAKING_GLASS_UNIT_OPEN;
    }
  }

  [System.Serializable]
  public class TipTronicVentSwitchCloseSensor : AuSensor
  {
    private readonly int mSwitchId;

    public TipTronicVentSwitchCloseSensor(StandardModuleModel module, int switchId) : base(module)
    {
      mSwitchId = switchId;
    }

    public override EventGroupController.Type getEventGroupType()
    {
      return EventGroupController.Type.VENT;
    }

    /// <summary>
    /// Unlike the other sensors, the name is only the localized switch word and the id, with no
    /// module and no usage count.
    /// </summary>
    public override string getName(bool showUsage = true)
    {
      return strings._SWITCH + " " + mSwitchId;
    }

    public override AuSensorActorType getSensorActorType()
    {
      // Switch ids 1 to 4 map to their own close type. Any other id, such as 0 or 5, falls back to
      // TIPTRONIC_SWITCH_ONE_CLOSE.
      switch (mSwitchId)
      {
        case 1:
          return AuSensorActorType.TIPTRONIC_SWITCH_ONE_CLOSE;
        case 2:
          return AuSensorActorType.TIPTRONIC_SWITCH_TWO_CLOSE;
        case 3:
          return AuSensorActorType.TIPTRONIC_SWITCH_THREE_CLOSE;
        case 4:
          return AuSensorActorType.TIPTRONIC_SWITCH_FOUR_CLOSE;
      }
      return AuSensorActorType.TIPTRONIC_SWITCH_ONE_CLOSE;
    }
  }

  /// <summary>
  /// Every instance reports the KNX sensor type, so its switch id and event group are what set
  /// instances apart.
  /// </summary>
  [System.Serializable]
  public class KnxSensor : AuSensor
  {
    public enum Type
    {
      NOTIFICATION_RELAIS,
      POWER_SAVING_MODE
    }

    private readonly EventGroupController.Type mEventGroupControllerType;
    private readonly int mSwichtId;
    private readonly Type mType;

    public KnxSensor(StandardModuleModel module, int switchId, EventGroupController.Type eventGroupControllerType,
      Type type = Type.NOTIFICATION_RELAIS) : base(module)
    {
      mSwichtId = switchId;
      mType = type;
      mEventGroupControllerType = eventGroupControllerType;
    }

    public int switchId
    {
      get { return mSwichtId; }
    }

    public override EventGroupController.Type getEventGroupType()
    {
      return mEventGroupControllerType;
    }

    /// <summary>
    /// Notification relays are named by module type, module id, the localized button word and the
    /// switch id. Other types use the raw enum name, so POWER_SAVING_MODE appears untranslated.
    /// </summary>
    public override string getName(bool showUsage = true)
    {
      if (mType == Type.NOTIFICATION_RELAIS)
        return mModule.type.ToString() + mModule.id + " " + JALBETIA.Resources.Languages.strings._BUTTON + " " +
               mSwichtId + (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");

      return mModule.type.ToString() + mModule.id + " " + mType + (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
    }

    public override AuSensorActorType getSensorActorType()
    {
      return AuSensorActorType.KNX;
    }
  }

  /// <summary>
  /// Mit dieser Klasse wird ein Sensor repräsentiert. Dieser Sensor kann an ein oder aus sein.
  /// Es gibt ihn in verschiedenen AuSensorActorTypes und EventGroupControllerTypes.
  /// </summary>
  [System.Serializable]
  public abstract class AuSensor : IAuSensorActor
  {
    #region Methoden

    public abstract EventGroupController.Type getEventGroupType();
    public abstract AuSensorActorType getSensorActorType();

    #endregion

    #region Instanzvariablen

    protected StandardModuleModel mModule;
    protected State mState;

    #endregion

    #region Konstruktoren

    /// <summary>
    /// The module is stored as given; equals and the module-based names read from it.
    /// </summary>
    protected AuSensor(StandardModuleModel module)
    {
      mModule = module;
    }

    #endregion

    #region Eigenschaften und Attribute

    public StandardModuleModel module
    {
      get { return mModule; }
    }

    public State state
    {
      get { return mState; }
    }

    #endregion

    #region Methoden

    /// <summary>
    /// Returns false when this sensor has no module. Otherwise two sensors are equal when their
    /// modules agree on type, CAN id and id, their states match, and both report the same event
    /// group and sensor type. Only when both are KnxSensor must their switch ids also match, since
    /// every KnxSensor reports type KNX.
    /// </summary>
    public bool equals(IAuSensorActor sensorActor)
    {
      if (mModule == null)
        return false;

      bool areEqual = true;

      if (sensorActor is KnxSensor && this is KnxSensor)
        areEqual = ((KnxSensor) sensorActor).switchId == ((KnxSensor) this).switchId;
      return (areEqual &&
              mModule.type == sensorActor.module.type &&
              mModule.canId == sensorActor.module.canId &&
              mModule.id == sensorActor.module.id &&
              mState == sensorActor.state &&
              getEventGroupType() ==
              sensorActor.getEventGroupType() && getSensorActorType() == sensorActor.getSensorActorType());
    }

    /// <summary>
    /// Default name: module name and id, then the usage count when showUsage is true. Subclasses
    /// that add a label override this.
    /// </summary>
    public virtual string getName(bool showUsage = true)
    {
      return mModule.name + mModule.id +
             (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
    }

    #endregion
  }

  [System.Serializable]
  public class BreakingGlassUnitCloseSensor : AuSensor
  {
    public BreakingGlassUnitCloseSensor(StandardModuleModel module) : base(module)
    {
    }

    public override EventGroupController.Type getEventGroupType()
    {
      return EventGroupController.Type.SHEV;
    }

    public override string getName(bool showUsage = true)
    {
      // Uses the enum name directly, with no localization, so the name ends in
      // BREAKING_GLASS_UNIT_CLOSE.
      return mModule.name + mModule.id + " " + getSensorActorType() +
             (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
    }

    public override AuSensorActorType getSensorActorType()
    {
      return AuSensorActorType.BREAKING_GLASS_UNIT_CLOSE;
    }
  }

  [System.Serializable]
  public class DriveLineFailureSensor : AuSensor
  {
    /// <summary>
    /// The owner chooses the event group; DriveModule passes SHEV.
    /// </summary>
    private readonly EventGroupController.Type mType;

    public DriveLineFailureSensor(StandardModuleModel module, EventGroupController.Type type) : base(module)
    {
      mType = type;
    }

    public override EventGroupController.Type getEventGroupType()
    {
      return mType;
    }

    public override string getName(bool showUsage = true)
    {
      // The label is the localized error word, not the sensor type.
      return mModule.name + mModule.id + " " + JALBETIA.Resources.Languages.strings._ERROR +
             (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
    }

    public override AuSensorActorType getSensorActorType()
    {
      return AuSensorActorType.DRIVE_LINE_FAILURE;
    }
  }

  /// <summary>
  /// Base class of KNXRainSensor; reports the WEATHER group and the RAIN type.
  /// </summary>
  [System.Serializable]
  public class RainSensor : AuSensor
  {
    public RainSensor(StandardModuleModel module) : base(module)
    {
    }

    public override EventGroupController.Type getEventGroupType()
    {
      return EventGroupController.Type.WEATHER;
    }

    public override string getName(bool showUsage = true)
    {
      return mModule.name + mModule.id + " " + Languages.getString("_" + getSensorActorType().ToString()) +
             (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
    }

    public override AuSensorActorType getSensorActorType()
    {
      return AuSensorActorType.RAIN;
    }
  }

  [System.Serializable]
  public class SmokeDetectorSensor : AuSensor
  {
    private int mLineId;

    public SmokeDetectorSensor(StandardModuleModel module, int lineId) : base(module)
    {
      mLineId = lineId;
    }


    public int lineId
    {
      get { return mLineId; }
    }

    public override EventGroupController.Type getEventGroupType()
    {
      return EventGroupController.Type.SHEV;
    }

    public override string getName(bool showUsage = true)
    {
      return mModule.name + mModule.id + " " + Languages.getString("_" + getSensorActorType().ToString()) +
             (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
    }

    public override AuSensorActorType getSensorActorType()
    {
      return mLineId == 1 ? AuSensorActorType.SMOKE_DETECTOR_ONE : AuSensorActorType.SMOKE_DETECTOR_TWO;
    }
  }
}
