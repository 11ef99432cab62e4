/*
 * Base model of a hardware module. It holds the id and CAN id, the actors and sensors that belong
 * to it, and three dictionaries keyed by ConfigItems.MODULE: common values every module gets,
 * type-specific values that subclasses add, and live values grouped under string keys. getNewModel
 * picks the concrete subclass for a ModuleType; a subclass constructor sets mType and fills its
 * own values after this constructor has set the common defaults. Reads and writes by config key go
 * through @get and set, which look in the specific values before the common ones. equals compares
 * two models by structure, not by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIALIB.Konfig;

namespace JALBETIA.ManagerLayer.Models.Modules {
    [Serializable]
    public abstract class StandardModuleModel {

        /// <summary>
        /// The actors and sensors properties expose these lists directly, so callers change them in
        /// place; equals compares them by position.
        /// </summary>
        protected List<IAuSensorActor> mActors = new List<IAuSensorActor>();

        private byte mCanId;

        protected Dictionary<ConfigItems.MODULE, object> mCommonValues = new Dictionary<ConfigItems.MODULE, object>();

        private byte mId;

        /// <summary>
        /// Replaced by the liveData argument when one is passed, so the module then holds the
        /// caller's dictionary itself.
        /// </summary>
        protected Dictionary<string, Dictionary<ConfigItems.MODULE, object>> mLiveValues = new Dictionary<string, Dictionary<ConfigItems.MODULE, object>>();

        protected List<IAuSensorActor> mSensors = new List<IAuSensorActor>();

        protected Dictionary<ConfigItems.MODULE, object> mSpecificValues = new Dictionary<ConfigItems.MODULE, object>();

        /// <summary>
        /// Defaults to MM; subclass constructors overwrite it, e.g. CCCModule sets CCC.
        /// </summary>
        protected ModuleType mType = ModuleType.MM;

        /// <summary>
        /// Fills the six common values with placeholder defaults; from here on these keys exist,
        /// and set relies on that because it never adds keys.
        /// </summary>
        protected StandardModuleModel(string name, byte id, byte canId, Dictionary<string, Dictionary<ConfigItems.MODULE, object>> liveData)
        {
            mId = id;
            mCanId = canId;

            mCommonValues.Add(ConfigItems.MODULE.NAME, name);
            mCommonValues.Add(ConfigItems.MODULE.HARDWARE_REVISION, "0");
            mCommonValues.Add(ConfigItems.MODULE.FIRMWARE_VERSION, "0.0.0");
            mCommonValues.Add(ConfigItems.MODULE.AVAILABLE_FIRMWARE_VERSION, "0.0.0");
            mCommonValues.Add(ConfigItems.MODULE.FIRMWARE_DATE, "1.01.2000");
            mCommonValues.Add(ConfigItems.MODULE.AVAILABLE_FIRMWARE_DATE, "1.01.2000");

            if (liveData != null) {
                mLiveValues = liveData;
            }
        }

        /// <summary>
        /// Same defaults as the other constructor, but keeps the empty live values dictionary.
        /// </summary>
        protected StandardModuleModel(string name, byte id, byte canId) {
            mId = id;
            mCanId = canId;

            mCommonValues.Add(ConfigItems.MODULE.NAME, name);
            mCommonValues.Add(ConfigItems.MODULE.HARDWARE_REVISION, "0");
            mCommonValues.Add(ConfigItems.MODULE.FIRMWARE_VERSION, "0.0.0");
            mCommonValues.Add(ConfigItems.MODULE.AVAILABLE_FIRMWARE_VERSION, "0.0.0");
            mCommonValues.Add(ConfigItems.MODULE.FIRMWARE_DATE, "1.01.2000");
            mCommonValues.Add(ConfigItems.MODULE.AVAILABLE_FIRMWARE_DATE, "1.01.2000");
        }

        public event EventHandler mHandler;

        #region ModuleType enum

        /// <summary>
        /// Members carry explicit values, so their numeric order differs from declaration order,
        /// e.g. MM is 66 and CCC is 0x64, that is 100.
        /// </summary>
        public enum ModuleType {

            MM = 66,
            CM = 22,
            DM = 1,
            SM = 2,
            PM = 3,
            DMX = 4,
            WM = 5,
            RM6 = 6,
            IMK = 7,
            IDM = 8,
            CCC = 0x64,
            TTM = 10,
            NONE = 11
        }

        #endregion

        #region Properties

        public List<IAuSensorActor> actors
        {
            get
            {
                return mActors;
            }
        }

        public byte canId
        {
            get
            {
                return mCanId;
            }
        }

        public Dictionary<ConfigItems.MODULE, object> commonValues
        {
            get
            {
                return mCommonValues;
            }
        }

        public byte id
        {
            get
            {
                return mId;
            }
        }

        public Dictionary<string, Dictionary<ConfigItems.MODULE, object>> liveValues
        {
            get
            {
                return mLiveValues;
            }
        }

        /// <summary>
        /// An empty NAME gives just the type name; otherwise the type is appended after an
        /// underscore, e.g. NAME "Hall" on a DM gives "Hall_DM".
        /// </summary>
        public virtual string name
        {
            get
            {
                if (mCommonValues[ConfigItems.MODULE.NAME].Equals(""))
                {
                    return mType.ToString();
                }
                return (string)mCommonValues[ConfigItems.MODULE.NAME] + "_" + mType;
            }
            set
            {
                mCommonValues[ConfigItems.MODULE.NAME] = value;
            }
        }

        public List<IAuSensorActor> sensors
        {
            get
            {
                return mSensors;
            }
        }

        public Dictionary<ConfigItems.MODULE, object> specificValues
        {
            get
            {
                return mSpecificValues;
            }
        }

        public ModuleType type
        {
            get
            {
                return mType;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Maps each type to its subclass: CM and SM share SensorModule, and DM and DMX share
        /// DriveModule, each with the type passed along. NONE and any unlisted value return null,
        /// so the result can be null.
        /// </summary>
        public static StandardModuleModel getNewModel(ModuleType type, string name, byte id, byte canId, Dictionary<string, Dictionary<ConfigItems.MODULE, object>> liveData = null)
        {
            StandardModuleModel moduleModel;
            switch (type)
            {
                case ModuleType.PM:
                    // Passes null instead of liveData, so live data given for a power module is
                    // not used here.
                    moduleModel = new PowerModule(name, id, canId, null);
                    break;
                case ModuleType.CM:
                    moduleModel = new SensorModule(name, id, ModuleType.CM, canId, liveData);
                    break;

                case ModuleType.SM:
                    moduleModel = new SensorModule(name, id, ModuleType.SM, canId, liveData);
                    break;

                case ModuleType.DM:
                    moduleModel = new DriveModule(name, id, ModuleType.DM, canId, liveData);
                    break;

                case ModuleType.DMX:
                    moduleModel = new DriveModule(name, id, ModuleType.DMX, canId, liveData);
                    break;

                case ModuleType.IDM:
                    moduleModel = new IntelligentDriveModule(name, id, canId, liveData);
                    break;

                case ModuleType.RM6:
                    moduleModel = new RelaisModule(name, id, canId, liveData);
                    break;

                case ModuleType.WM:
                    moduleModel = new WeatherModule(name, id, canId, liveData);
                    break;

                case ModuleType.IMK:
                    moduleModel = new KnxModule(name, id, canId, liveData);
                    break;

                case ModuleType.TTM:
                    moduleModel = new TipTronicModule(name, id, canId, liveData);
                    break;

                case ModuleType.CCC:
                    moduleModel = new CCCModule(name, id, canId, liveData);
                    break;

                case ModuleType.MM:
                    moduleModel = new MetaModule(name, id, canId, liveData);
                    break;

                default:
                    moduleModel = null;
                    break;
            }

            return moduleModel;
        }

        /// <summary>
        /// Each call adds another subscriber to the multicast event; adding the same handler twice
        /// makes it run twice per raise.
        /// </summary>
        public void addHandler(EventHandler handler)
        {
            mHandler += handler;
        }

        /// <summary>
        /// Counts, type and id are checked first, then actors and sensors by position with their
        /// own equals, so the same items in another order count as different. Only the keys of this
        /// model's common values are checked, so the comparison runs one way; CAN id, specific
        /// values and live values are not compared.
        /// </summary>
        public bool equals(StandardModuleModel model)
        {
            // first check if object was not changed
            if (mActors.Count != model.actors.Count || mSensors.Count != model.sensors.Count)
            {
                return false;
            }

            if (mType != model.type)
            {
                return false;
            }

            if (mId != model.id)
            {
                return false;
            }

            for (var i = 0; i < mActors.Count; i++)
            {
                if (!mActors[i].equals(model.actors[i]))
                {
                    return false;
                }
            }

            for (var i = 0; i < mSensors.Count; i++)
            {
                if (!mSensors[i].equals(model.sensors[i]))
                {
                    return false;
                }
            }

            foreach (var pair in mCommonValues)
            {
                if (!model.commonValues.ContainsKey(pair.Key))
                {
                    return false;
                }
                // The static object.Equals tolerates null values and otherwise uses the stored
                // objects' own Equals, e.g. string content for names.
                if (!Equals(model.commonValues[pair.Key], pair.Value))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the first actor with the given event group type, so later actors of the same
        /// type are never reached; null when none matches.
        /// </summary>
        public IAuSensorActor getActor(EventGroupController.Type type)
        {
            foreach (IAuSensorActor actor in mActors)
            {
                if (actor.getEventGroupType() == type)
                {
                    return actor;
                }
            }

            return null;
        }

        public IAuSensorActor getSensor(EventGroupController.Type type, AuSensorActorType sensorActorType)
        {
            foreach (IAuSensorActor sensor in mSensors)
            {

                // The cast assumes every sensor entry is an AuSensor; any other IAuSensorActor in
                // the list makes it throw InvalidCastException.
                if (sensor.getEventGroupType() == type && ((AuSensor)sensor).getSensorActorType() == sensorActorType)
                {
                    return sensor;
                }
            }

            return null;
        }

        /// <summary>
        /// An empty NAME makes the name getter fall back to the type name, or to MetaModule's
        /// control unit label.
        /// </summary>
        public void resetName()
        {
            mCommonValues[ConfigItems.MODULE.NAME] = "";
        }

        /// <summary>
        /// Goes through set, so each value lands in the common entry created by the constructor,
        /// unless a subclass keeps the same key among its specific values, which set checks first.
        /// </summary>
        public void setHardwareInfos(string firmwareVersion, string availableFirmwareVersion, string firmwareDate,
            string availableFirmwareDate, string hardwareRevision)
        {
            set(ConfigItems.MODULE.FIRMWARE_VERSION, firmwareVersion);
            set(ConfigItems.MODULE.AVAILABLE_FIRMWARE_VERSION, availableFirmwareVersion);
            set(ConfigItems.MODULE.FIRMWARE_DATE, firmwareDate);
            set(ConfigItems.MODULE.AVAILABLE_FIRMWARE_DATE, availableFirmwareDate);
            set(ConfigItems.MODULE.HARDWARE_REVISION, hardwareRevision);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Specific values win over common ones for the same key; a key in neither dictionary gives
        /// null, not an exception.
        /// </summary>
        internal object @get(ConfigItems.MODULE configItem)
        {
            if (mSpecificValues.ContainsKey(configItem))
            {
                return mSpecificValues[configItem];
            }
            if (mCommonValues.ContainsKey(configItem))
            {
                return mCommonValues[configItem];
            }

            return null;
        }

        /// <summary>
        /// Only updates keys that already exist; a key in neither dictionary is ignored without
        /// error, so new entries have to be added in a constructor.
        /// </summary>
        internal virtual void set(ConfigItems.MODULE configItem, object value)
        {
            if (mSpecificValues.ContainsKey(configItem))
            {
                mSpecificValues[configItem] = value;
                return;
            }
            if (mCommonValues.ContainsKey(configItem))
            {
                mCommonValues[configItem] = value;
            }
        }

        #endregion
    }
}
