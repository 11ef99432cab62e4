/*
 * Builds the default model of a power module, typed ModuleType.PM. The constructor seeds
 * mSpecificValues with battery, charger, surveillance and power-fail defaults. It then sets
 * mLiveValues to three display sections: input readings, module state flags and LEDs. It adds no
 * sensors or actors of its own.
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
    public class PowerModule : StandardModuleModel
    {
        

        public PowerModule(string name, byte id, byte canId, Dictionary<string, Dictionary<ConfigItems.MODULE, Object>> liveData = null) : base(name, id, canId)
        {
            mType = ModuleType.PM;

            // PM_PME_COUNT and PM_POWER_FAIL_DELAY_TIME are boxed as decimal, while the charger
            // currents and the charge-phase duration are boxed as int. Readers must unbox each key
            // to its matching type.
            mSpecificValues.Add(ConfigItems.MODULE.PM_PME_COUNT, (decimal)0);
            // The battery default is stored as the object returned by Akku.getAkku for these
            // arguments, not as the three numbers themselves.
            mSpecificValues.Add(ConfigItems.MODULE.PM_BATTERY_TYPE, Akku.getAkku(1000, 700, 960));

            mSpecificValues.Add(ConfigItems.MODULE.PM_CHARGER_CONSTANTSTROM_1, 220);
            mSpecificValues.Add(ConfigItems.MODULE.PM_CHARGER_CONSTANTSTROM_2, 154);


            mSpecificValues.Add(ConfigItems.MODULE.PM_DURATION_CHARGE_PHASE, 960);

            // Battery and power surveillance default to different Surveillance members:
            // SHOW_FAILURE for the battery and POWER_SAVING_MODE for the supply.
            mSpecificValues.Add(ConfigItems.MODULE.PM_AKKU_SURVEILLANCE, Surveillance.SHOW_FAILURE);
            
            mSpecificValues.Add(ConfigItems.MODULE.PM_POWER_SURVEILLANCE, Surveillance.POWER_SAVING_MODE);
            mSpecificValues.Add(ConfigItems.MODULE.PM_POWER_FAIL_DELAY_TIME, (decimal)7);

            // Readings start as fixed text such as "24V" and "23°C", and state flags and LEDs
            // start as localized not-available and off strings. All of them are display strings,
            // not numbers.
            mLiveValues = new Dictionary<string, Dictionary<ConfigItems.MODULE, object>>() {
                { "_INPUTS", new Dictionary<ConfigItems.MODULE, object>() { { ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_ONE, "24V" }, { ConfigItems.MODULE.PM_VOLTAGE_BATTERY, "24V" }, { ConfigItems.MODULE.PM_VOLTAGE_UNIT, "24V" }, { ConfigItems.MODULE.PM_CURRENT_CONTROL_VOLTAGE, "24V" }, { ConfigItems.MODULE.PM_CURRENT_BATTERY_CHARGE, "24V" }, { ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_TWO, "24V" }, { ConfigItems.MODULE.PM_VOLTAGE_POWER_SUPPLY_THREE, "24V" }, { ConfigItems.MODULE.PM_TEMPERATURE, "23°C" } }},
                { "_STATE_POWER_MODULE", new Dictionary<ConfigItems.MODULE, object>() { { ConfigItems.MODULE.PM_BATTERY_STATE, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.PM_POWER_SUPPLY_STATE, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.PM_FUSE_ONE, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.PM_FUSE_TWO, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.PM_TEMPERATURE_SENSOR, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.PM_CONTROL_SYSTEM_VOLTAGE, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.PM_CONTROL_CHARGE_CONTROLLER, JALBETIA.Resources.Languages.strings._NA }, { ConfigItems.MODULE.PM_POWER_SYSTEM_VOLTAGE, JALBETIA.Resources.Languages.strings._NA } }},
                { "_LEDS", new Dictionary<ConfigItems.MODULE, object>() { { ConfigItems.MODULE.PM_STATUS,JALBETIA.Resources.Languages.strings._OFF }, { ConfigItems.MODULE.PM_OPERATION,JALBETIA.Resources.Languages.strings._OFF }, { ConfigItems.MODULE.PM_ERROR,JALBETIA.Resources.Languages.strings._OFF } } }
            };
        }
    }
}
