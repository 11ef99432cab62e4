/*
 * Builds the default model of a KNX interface module, typed ModuleType.IMK. The constructor adds a
 * rain sensor and a wind sensor, then one KnxSensor per switch object. It then sets mLiveValues to
 * two sections of empty placeholders: the basis data points for fault, SHEV, service, rain and
 * wind, and the linked switch objects. It seeds no entries in mSpecificValues.
 */
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIALIB.Konfig;
using System;
using System.Collections.Generic;

namespace JALBETIA.ManagerLayer.Models.Modules
{
    [Serializable()]
    public class KnxModule : StandardModuleModel
    {
        /// <summary>
        /// Number of switch objects. The loop below and the sixteen hand-written IMK_SWITCH_OBJECT
        /// keys both rely on this being 16, so changing it means editing the live-value table as
        /// well.
        /// </summary>
        private static int KNX_SWITCHES_COUNT = 16;

        public KnxModule(string name, byte id, byte canId, Dictionary<string, Dictionary<ConfigItems.MODULE, Object>> liveData = null) : base(name, id, canId, liveData)
        {
            mType = ModuleType.IMK;

            mSensors.Add(new KNXRainSensor(this));
            mSensors.Add(new KNXWindSensor(this));

            // Ids run from 1 up to and including KNX_SWITCHES_COUNT. This gives sixteen VENT
            // notification-relay sensors whose 1-based ids line up with IMK_SWITCH_OBJECT_1 to
            // _16.
            for (int i = 1; i < KNX_SWITCHES_COUNT + 1; i++)
            {
                mSensors.Add(new KnxSensor(this, i, EventGroupController.Type.VENT, KnxSensor.Type.NOTIFICATION_RELAIS));
            }

            // Every data point starts as an empty string, not as the localized not-available text
            // the other modules use for unknown values.
            mLiveValues = new Dictionary<string, Dictionary<ConfigItems.MODULE, object>>() {
                { "_LINKED_BASIS_DATA_POINTS", new Dictionary<ConfigItems.MODULE, object>(){
                    { ConfigItems.MODULE.IMK_OUTPUT_FAULT, "" },
                    { ConfigItems.MODULE.IMK_OUTPUT_SHEV, "" },
                    { ConfigItems.MODULE.IMK_OUTPUT_SERVICE, "" },
                    { ConfigItems.MODULE.IMK_OUTPUT_RAIN, "" },
                    { ConfigItems.MODULE.IMK_INPUT_RAIN, "" },
                    { ConfigItems.MODULE.IMK_OUTPUT_WIND_THRESHOLD, "" },
                    { ConfigItems.MODULE.IMK_INPUT_WIND, "" },
                    { ConfigItems.MODULE.IMK_OUTPUT_WIND_SPEED, "" }
                }},
                { "_LINKED_DATA_POINTS", new Dictionary<ConfigItems.MODULE, object>(){
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_1, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_2, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_3, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_4, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_5, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_6, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_7, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_8, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_9, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_10, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_11, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_12, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_13, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_14, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_15, "" },
                    { ConfigItems.MODULE.IMK_SWITCH_OBJECT_16, "" }
                }}
            };
        }
    }
}
