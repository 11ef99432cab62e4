/*
 * Models the MM module. On construction it adds default entries for logging, CAN address, date,
 * daylight saving time and maintenance to the specific values, and sets placeholder live values
 * for date and time. Its name falls back to a localized control unit label with the CAN id. The
 * nested LogLevel and MaintenanceBehavior wrap an enum, so a stored value compares by that enum
 * and displays as localized text.
 */
using System;
using System.Collections.Generic;
using JALBETIA.Resources.Languages;

namespace JALBETIA.ManagerLayer.Models.Modules {
    [Serializable]
    public class MetaModule : StandardModuleModel{

        public MetaModule(string name, byte id, byte canId, Dictionary<string, Dictionary<ConfigItems.MODULE, object>> liveData = null)
            : base(name, id, canId, liveData){
            // Runs after the base constructor, so this type replaces the base default, and the
            // entries are added to a specific values dictionary that is still empty; Add would
            // throw on a duplicate key.
            mType = ModuleType.MM;

            mSpecificValues.Add(ConfigItems.MODULE.MM_LOGFILTER, new LogLevel(LoggingLevels.LOG_ALARM));
            mSpecificValues.Add(ConfigItems.MODULE.MM_LOGGING_TEXT, "");
            mSpecificValues.Add(ConfigItems.MODULE.MM_CAN_ADDRESS, decimal.Zero);
            mSpecificValues.Add(ConfigItems.MODULE.MM_CAN_LAST_ADDRESS, decimal.Zero);
            mSpecificValues.Add(ConfigItems.MODULE.MM_DATETIME_DATE, decimal.Zero);
            mSpecificValues.Add(ConfigItems.MODULE.MM_CONSIDER_DAYLIGHT_SAVING_TIME, true);
            mSpecificValues.Add(ConfigItems.MODULE.MM_MAINTENANCE_ENABLED, false);
            mSpecificValues.Add(ConfigItems.MODULE.MM_MAINTENANCE_DATE_TIME, (Int64)0);
            mSpecificValues.Add(ConfigItems.MODULE.MM_MAINTENANCE_PAST_BEHAVIOUR, new MaintenanceBehavior(Maintenance.WARNING_LED_FLASHES));
            mSpecificValues.Add(ConfigItems.MODULE.MM_ENABLE_DM_AFTERCLOCKING, true);

            // Replaces whatever live values the base constructor stored with one group under an
            // empty key, holding the _NA text for both date and time.
            mLiveValues = new Dictionary<string, Dictionary<ConfigItems.MODULE, object>>{{"", new Dictionary<ConfigItems.MODULE, object>{
                {ConfigItems.MODULE.MM_DATETIME_DATE, strings._NA},
                {ConfigItems.MODULE.MM_DATETIME_TIME, strings._NA}
            }}};
        }

        #region Properties

        /// <summary>
        /// Unlike the base, a set name is returned as it is, without the _MM suffix; an empty one
        /// gives the localized _CONTROL_UNIT label and the CAN id, e.g. canId 5 gives the label
        /// followed by " 5".
        /// </summary>
        public override string name
        {
            get
            {
                if (mCommonValues[ConfigItems.MODULE.NAME].Equals("")) {
                    return Languages.getString("_CONTROL_UNIT") + " " + canId;
                }
                return (string) mCommonValues[ConfigItems.MODULE.NAME];
            }
            set
            {
                mCommonValues[ConfigItems.MODULE.NAME] = value;
            }
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Wraps a LoggingLevels value so it can be stored among the specific values and shown by
        /// its localized text.
        /// </summary>
        [Serializable]
        public class LogLevel
        {
            private LoggingLevels mLogLevel;

            #region Constructors and Destructors

            public LogLevel(LoggingLevels level)
            {
                mLogLevel = level;
            }

            #endregion

            #region Public Methods and Operators            

            public override bool Equals(object obj)
            {
                // Two LogLevel objects are equal when they hold the same level; anything else
                // falls back to reference equality.
                var level = obj as LogLevel;
                if (level != null) {
                    return mLogLevel == level.logLevel;
                }

                return base.Equals(obj);
            }            

            public override string ToString()
            {
                // Looks up the level's enum name with a leading underscore; a null result falls
                // back to the type name from object.ToString.
                return Languages.getString("_" + mLogLevel) ?? base.ToString();
            }

            #endregion

            public LoggingLevels logLevel
            {
                get
                {
                    return mLogLevel;
                }
            }
        }

        [Serializable]
        public class MaintenanceBehavior
        {
            private Maintenance mMaintenanceBehavior;

            #region Constructors and Destructors

            public MaintenanceBehavior(Maintenance behavior)
            {
                mMaintenanceBehavior = behavior;
            }

            #endregion

            public Maintenance behavior
            {
                get
                {
                    return mMaintenanceBehavior;
                }
            }

            #region Public Methods and Operators            

            /// <summary>
            /// Same pattern as LogLevel: equal when both hold the same Maintenance value, reference
            /// equality otherwise.
            /// </summary>
            public override bool Equals(object obj)
            {
                var behavior = obj as MaintenanceBehavior;
                if (behavior != null) {
                    return mMaintenanceBehavior == behavior.behavior;
                }

                return base.Equals(obj);
            }            

            public override string ToString()
            {
                return Languages.getString("_" + mMaintenanceBehavior) ?? base.ToString();
            }

            #endregion
        }

        #endregion

    }
}
