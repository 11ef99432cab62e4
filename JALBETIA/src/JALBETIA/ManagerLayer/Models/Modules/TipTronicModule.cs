/*
 * Builds the default model of a TipTronic module, typed ModuleType.TTM. The constructor seeds
 * mSpecificValues with the expected window count and power management. For each of four
 * ventilation switches it adds a behavior value plus open and close self-sustain/dead-man flags.
 * It then creates open and close sensors per switch, and TipTronicActor instances numbered 1 to 30
 * for the VENT group and again for the WEATHER group.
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
    public class TipTronicModule : StandardModuleModel
    {
        /// <summary>
        /// Both counts are inclusive upper bounds of 1-based id loops. The per-switch settings
        /// below are written out for exactly four switches and do not follow TT_VENT_SWITCH_COUNT.
        /// </summary>
        private static int TT_ACTOR_COUNT = 30;
        private static int TT_VENT_SWITCH_COUNT = 4;

        public TipTronicModule(string name, byte id, byte canId, Dictionary<string, Dictionary<ConfigItems.MODULE, Object>> liveData = null) : base(name, id, canId, liveData)
        {
            mType = ModuleType.TTM;

            // Counts and behavior codes are boxed as decimal and the flags as bool, so readers
            // must unbox to those exact types.
            mSpecificValues.Add(ConfigItems.MODULE.TTM_EXPECTED_WINDOW_COUNT, (decimal)0);
            mSpecificValues.Add(ConfigItems.MODULE.TTM_POWER_MANAGEMENT, (decimal)3);

            mSpecificValues.Add(ConfigItems.MODULE.TTM_VENTILATION_SWITCHE_ONE_BEHAVIOR, (decimal)0);
            mSpecificValues.Add(ConfigItems.MODULE.TTM_SWITCH_ONE_SELFSUSTAIN_DEADMAN_OPEN, true);
            mSpecificValues.Add(ConfigItems.MODULE.TTM_SWITCH_ONE_SELFSUSTAIN_DEADMAN_CLOSE, true);

            mSpecificValues.Add(ConfigItems.MODULE.TTM_VENTILATION_SWITCHE_TWO_BEHAVIOR, (decimal)0);
            mSpecificValues.Add(ConfigItems.MODULE.TTM_SWITCH_TWO_SELFSUSTAIN_DEADMAN_OPEN, true);
            mSpecificValues.Add(ConfigItems.MODULE.TTM_SWITCH_TWO_SELFSUSTAIN_DEADMAN_CLOSE, true);

            mSpecificValues.Add(ConfigItems.MODULE.TTM_VENTILATION_SWITCHE_THREE_BEHAVIOR, (decimal)0);
            mSpecificValues.Add(ConfigItems.MODULE.TTM_SWITCH_THREE_SELFSUSTAIN_DEADMAN_OPEN, true);
            mSpecificValues.Add(ConfigItems.MODULE.TTM_SWITCH_THREE_SELFSUSTAIN_DEADMAN_CLOSE, true);

            mSpecificValues.Add(ConfigItems.MODULE.TTM_VENTILATION_SWITCHE_FOUR_BEHAVIOR, (decimal)0);
            mSpecificValues.Add(ConfigItems.MODULE.TTM_SWITCH_FOUR_SELFSUSTAIN_DEADMAN_OPEN, true);
            mSpecificValues.Add(ConfigItems.MODULE.TTM_SWITCH_FOUR_SELFSUSTAIN_DEADMAN_CLOSE, true);

            // Create vent switch sensors
            for (int i = 1; i < TT_VENT_SWITCH_COUNT + 1; i++)
            {
                // Each switch id gets an open sensor followed by a close sensor, giving eight
                // sensors in the order 1-open, 1-close, 2-open and so on.
                mSensors.Add(new TipTronicVentSwitchOpenSensor(this, i));
                mSensors.Add(new TipTronicVentSwitchCloseSensor(this, i));
            }

            // Create vent actors
            for (int i = 1; i < TT_ACTOR_COUNT + 1; i++)
            {
                // All 30 VENT actors are added first, then all 30 WEATHER actors, so each id
                // appears twice and only the event group tells the pair apart.
                mActors.Add(new TipTronicActor(this, i, EventGroupController.Type.VENT));
            }

            // Create weather actors
            for (int i = 1; i < TT_ACTOR_COUNT + 1; i++)
            {
                mActors.Add(new TipTronicActor(this, i, EventGroupController.Type.WEATHER));
            }
        }
    }
}
