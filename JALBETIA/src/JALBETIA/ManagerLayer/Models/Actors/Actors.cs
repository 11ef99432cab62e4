/*
 * Defines the actor objects that stand for controllable outputs of a module. Each actor wraps a
 * StandardModuleModel, returns the event group type it was built with and reports a fixed
 * AuSensorActorType. AuActor holds the module and a state, supplies equality and builds the
 * default display name from the module's name, its id and a usage count from the EventGroupManager
 * singleton. The subclasses differ in the extra identity they carry (an enum member, an output
 * number or an element number) and in how they build their names. SimpleRelaisActor also reads and
 * writes per-output timer values directly in its module's specificValues, so actor and module
 * share that state.
 */
using System;
using JALBETIALIB.Konfig;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.Resources.Languages;

namespace JALBETIA.ManagerLayer.Models.Actors
{
    /// <summary>
    /// Actor for a weather module output, identified by one of its own Type members together with
    /// the event group type given at construction.
    /// </summary>
    [Serializable]
    public class WeatherModuleActor : AuActor
    {
        private readonly EventGroupController.Type mEventGroupControllerType;

        private readonly Type mType;

        public WeatherModuleActor(StandardModuleModel module, Type type, EventGroupController.Type eventGroupControllerType)
            : base(module)
        {
            mType = type;
            mEventGroupControllerType = eventGroupControllerType;
        }

        #region Enumerations

        /// <summary>
        /// Member names appear in the text built by getName, so renaming one changes what is
        /// displayed.
        /// </summary>
        public enum Type
        {
            FRONT_PANEL_LEDS,
            SENSOR_SUPPLY,
            NOTIFICATION_RELAIS,
            POWER_SAVING_MODE
        }

        #endregion

        #region Properties

        public override EventGroupController.Type getEventGroupType()
        {
            return mEventGroupControllerType;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The base is always called with true, so the usage count is part of the result whatever
        /// showUsage holds; the enum member name follows after a space, e.g. the base text then "
        /// SENSOR_SUPPLY".
        /// </summary>
        public override string getName(bool showUsage = true)
        {
            return base.getName(true) + " " + mType;
        }

        public override AuSensorActorType getSensorActorType()
        {
            return AuSensorActorType.WEATHER_MODULE;
        }

        #endregion
    }

    /// <summary>
    /// Actor for a control module output, shaped like WeatherModuleActor, but its Type enum has a
    /// SHEV_LEDS member and the member is exposed through the type property.
    /// </summary>
    [Serializable]
    public class ControlModuleActor : AuActor
    {
        private EventGroupController.Type mEventGroupControllerType;

        private Type mType;

        public ControlModuleActor(StandardModuleModel module, Type type, EventGroupController.Type eventGroupControllerType)
            : base(module)
        {
            mType = type;
            mEventGroupControllerType = eventGroupControllerType;
        }

        #region Enumerations

        /// <summary>
        /// The members are declared in a different order than in WeatherModuleActor.Type, so a cast
        /// between the two enums maps by number, not by name: NOTIFICATION_RELAIS is 0 here and 2
        /// there.
        /// </summary>
        public enum Type
        {
            NOTIFICATION_RELAIS,
            FRONT_PANEL_LEDS,
            SHEV_LEDS,
            POWER_SAVING_MODE
        }

        #endregion

        #region Properties

        public Type type
        {
            get
            {
                return mType;
            }
        }

        public override EventGroupController.Type getEventGroupType()
        {
            return mEventGroupControllerType;
        }

        #endregion

        #region Public Methods and Operators

        public override string getName(bool showUsage = true)
        {
            return base.getName(true) + " " + mType;
        }

        public override AuSensorActorType getSensorActorType()
        {
            return AuSensorActorType.CONTROL_MODULE;
        }

        #endregion
    }

    /// <summary>
    /// Common base of the actors: keeps the owning module and a State, and leaves the event group
    /// type and the sensor/actor kind to the subclasses.
    /// </summary>
    [Serializable]
    public abstract class AuActor : IAuSensorActor
    {
        protected StandardModuleModel mModule;

        protected State mState;

        /// <summary>
        /// Every subclass shown passes only the module, so each of them ends up with State.dual.
        /// </summary>
        protected AuActor(StandardModuleModel module, State state = State.dual)
        {
            mModule = module;
            mState = state;
        }

        #region Properties

        public StandardModuleModel module
        {
            get
            {
                return mModule;
            }
        }

        public State state
        {
            get
            {
                return mState;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Two actors match when their modules have the same type, CAN id and id, and when they
        /// share state, event group type and sensor/actor kind; the modules are compared by these
        /// fields, not by reference. When both actors are SimpleRelaisActor, the output number and
        /// function must match as well; for any other pair the flag stays true and only the shared
        /// checks decide.
        /// </summary>
        public bool equals(IAuSensorActor sensorActor)
        {
            var state = true;
            if (sensorActor is SimpleRelaisActor && this is SimpleRelaisActor)
            {
                state = ((SimpleRelaisActor)sensorActor).outputId == ((SimpleRelaisActor)this).outputId &&
                        ((SimpleRelaisActor)sensorActor).function == ((SimpleRelaisActor)this).function;
            }

            return state && mModule.type == sensorActor.module.type && mModule.canId == sensorActor.module.canId
                   && mModule.id == sensorActor.module.id && mState == sensorActor.state
                   && getEventGroupType() == sensorActor.getEventGroupType()
                   && getSensorActorType() == sensorActor.getSensorActorType();
        }

        public override bool Equals(object obj)
        {
            return equals((IAuSensorActor)obj);
        }

        public abstract EventGroupController.Type getEventGroupType();

        /// <summary>
        /// Joins the module's name property (which a module subclass may override), the module id
        /// and, when showUsage is set, this actor's usage count from the EventGroupManager
        /// singleton; e.g. a DM module with an empty NAME and id 3 gives "DM3" plus the usage text.
        /// </summary>
        public virtual string getName(bool showUsage = true)
        {
            return mModule.name + mModule.id + (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
        }

        public abstract AuSensorActorType getSensorActorType();

        #endregion
    }

    #region Class DriveLineActor

    /// <summary>
    /// Actor for a drive line; it adds only its event group type and keeps the base name.
    /// </summary>
    [Serializable]
    public class DriveLineActor : AuActor
    {
        private EventGroupController.Type mEventGroupType;

        public DriveLineActor(StandardModuleModel module, EventGroupController.Type type)
            : base(module)
        {
            mEventGroupType = type;
        }

        #region Public Methods and Operators

        public override EventGroupController.Type getEventGroupType()
        {
            return mEventGroupType;
        }

        public override AuSensorActorType getSensorActorType()
        {
            return AuSensorActorType.DRIVE_LINE;
        }

        #endregion
    }

    #endregion

    #region Class SimpleRelaisActor

    /// <summary>
    /// Actor for one numbered relay output of a module, with a RelaisActorFunction that changes how
    /// it is named.
    /// </summary>
    [Serializable]
    public class SimpleRelaisActor : AuActor
    {
        private readonly EventGroupController.Type mEventGroupType;

        private readonly int mOutputId;

        private RelaisActorFunction mFunction;

        public SimpleRelaisActor(
            StandardModuleModel module, int outputId, EventGroupController.Type eventGroupType, RelaisActorFunction function)
            : base(module)
        {
            mEventGroupType = eventGroupType;
            mOutputId = outputId;
            mFunction = function;
        }

        #region Properties

        public RelaisActorFunction function
        {
            get
            {
                return mFunction;
            }
        }

        public int outputId
        {
            get
            {
                return mOutputId;
            }
        }

        /// <summary>
        /// Maps output numbers 1 to 6 onto the RM_R1_TIMER to RM_R6_TIMER entries of the module's
        /// specificValues, so the value lives in the module, not in the actor; e.g. outputId 3
        /// reads and writes RM_R3_TIMER. Any other output number reads as 0, and writes to it are
        /// dropped.
        /// </summary>
        public int timeout
        {
            get
            {
                // Convert.ToUInt16 throws when the stored value is negative or above 65535, and
                // the dictionary indexer throws when the module has no entry for the key.
                switch (mOutputId)
                {
                    case 1:
                        return Convert.ToUInt16(mModule.specificValues[ConfigItems.MODULE.RM_R1_TIMER]);
                    case 2:
                        return Convert.ToUInt16(mModule.specificValues[ConfigItems.MODULE.RM_R2_TIMER]);
                    case 3:
                        return Convert.ToUInt16(mModule.specificValues[ConfigItems.MODULE.RM_R3_TIMER]);
                    case 4:
                        return Convert.ToUInt16(mModule.specificValues[ConfigItems.MODULE.RM_R4_TIMER]);
                    case 5:
                        return Convert.ToUInt16(mModule.specificValues[ConfigItems.MODULE.RM_R5_TIMER]);
                    case 6:
                        return Convert.ToUInt16(mModule.specificValues[ConfigItems.MODULE.RM_R6_TIMER]);
                    default:
                        return 0;
                }
            }

            // Stores the int as given; the getter converts it through Convert.ToUInt16 on every
            // read.
            set
            {
                switch (mOutputId)
                {
                    case 1:
                        mModule.specificValues[ConfigItems.MODULE.RM_R1_TIMER] = value;
                        break;
                    case 2:
                        mModule.specificValues[ConfigItems.MODULE.RM_R2_TIMER] = value;
                        break;
                    case 3:
                        mModule.specificValues[ConfigItems.MODULE.RM_R3_TIMER] = value;
                        break;
                    case 4:
                        mModule.specificValues[ConfigItems.MODULE.RM_R4_TIMER] = value;
                        break;
                    case 5:
                        mModule.specificValues[ConfigItems.MODULE.RM_R5_TIMER] = value;
                        break;
                    case 6:
                        mModule.specificValues[ConfigItems.MODULE.RM_R6_TIMER] = value;
                        break;
                }
            }
        }

        #endregion

        #region Public Methods and Operators

        public override EventGroupController.Type getEventGroupType()
        {
            return mEventGroupType;
        }

        /// <summary>
        /// The module type is cut to its first two letters, then the module id follows; e.g. type
        /// RM6, id 1, output 2 and function NONE give "RM1 ", the localized output label, " 2" and,
        /// when asked, the usage count.
        /// </summary>
        public override string getName(bool showUsage = true)
        {
            if (mFunction != RelaisActorFunction.POWER_SAVING_MODE)
            {
                // A function other than NONE is looked up in the language table under its enum
                // name with a leading underscore and appended after a space.
                return mModule.type.ToString().Substring(0, 2) + mModule.id + " " + strings._OUTP + " " + mOutputId
                       + (mFunction == RelaisActorFunction.NONE ? "" : " " + Languages.getString("_" + mFunction))
                       + (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
            }

            // POWER_SAVING_MODE names only the module and the raw enum name, with no output
            // number, e.g. "RM1 POWER_SAVING_MODE".
            return mModule.type.ToString().Substring(0, 2) + mModule.id + " " + mFunction
                   + (showUsage ? EventGroupManager.getInstance().getUsageCount(this) : "");
        }

        public override AuSensorActorType getSensorActorType()
        {
            return AuSensorActorType.RELAIS;
        }

        #endregion
    }

    #endregion

    #region Class TipTronicActor

    /// <summary>
    /// Actor for a numbered TipTronic element.
    /// </summary>
    [Serializable]
    public class TipTronicActor : AuActor
    {
        private int mElementId;

        private EventGroupController.Type mEventGroupType;

        public TipTronicActor(StandardModuleModel module, int elementId, EventGroupController.Type type)
            : base(module)
        {
            mElementId = elementId;
            mEventGroupType = type;
        }

        #region Public Methods and Operators

        public override EventGroupController.Type getEventGroupType()
        {
            return mEventGroupType;
        }

        /// <summary>
        /// Returns only the localized element label and the element number; showUsage is not read,
        /// and neither module text nor usage count is included.
        /// </summary>
        public override string getName(bool showUsage = true)
        {
            return strings._ELEMENT + " " + mElementId;
        }

        public override AuSensorActorType getSensorActorType()
        {
            return AuSensorActorType.TIPTRONIC_ELEMENT;
        }

        #endregion
    }

    #endregion
}
